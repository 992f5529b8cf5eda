/*
 * Models a dictionary with a type name, a subtype name, an ID string, an array of elements, an
 * array of SourceInformationElement items and two optional strings. The name and string properties
 * read and write the dictionary on every access, while the two arrays are cached and reset by
 * ClearCache. GetRequiredEntries, GetEntryVersion and Validate describe the same keys from three
 * angles: which keys must be present, which PDF version each belongs to, and which values are
 * accepted. Validate sends missing or wrong entries to the Validation object, recurses into each
 * array item, and catches exceptions from the checks and reports them. WebCaptureImageSetElement
 * and WebCapturePageSetElement derive from it and call its Validate first.
 */
#region Using

using System.Collections.Generic;
using System.Text;
using System.IO;
using WebAlvetor.ABCpdf13.Objects;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Playables;
using WebAlvetor.ABCpdf13.Operators;
using WebAlvetor.ABCpdf13.Xps.Serializers;

#endregion

namespace WebAlvetor.ABCpdf13.Elements
{
    public class WebCaptureContentSetElement : Element
    {
        #region Object Model

        public WebCaptureContentSetElement()
        {
        }
        
        public WebCaptureContentSetElement(WebAlvetor.ABCpdf13.Atoms.Atom atom, WebAlvetor.ABCpdf13.Objects.IndirectObject host)
            : this()
        {
            // Failure throws with a message built from am.bkh(-420744256), the same argument used
            // by the other elements' atom constructors.
            if (!this.Assign(atom, host))
            {
                throw new System.ArgumentException(am.bkh(-420744256));
            }
        }
        
        public WebCaptureContentSetElement(WebAlvetor.ABCpdf13.Objects.IndirectObject obj)
            : this()
        {
            // This overload binds through Assign(IndirectObject). The dictionary check in the
            // Assign override here applies to the atom-and-host form.
            if (!this.Assign(obj))
            {
                throw new System.ArgumentException(am.bkh(-420744436));
            }
        }
        
        public WebCaptureContentSetElement(Element relation, CreationOptions options = CreationOptions.Default)
            : this()
        {
            // Only Indirect and Direct change the flag. Any other option, including the default,
            // leaves Indirect as the default constructor set it before Create runs in relation's
            // host.
            if (options == CreationOptions.Indirect)
            {
                this.Indirect = true;
            }

            if (options == CreationOptions.Direct)
            {
                this.Indirect = false;
            }
            this.Create(relation.Host);
        }

        #endregion

        #region Standard Methods

        public override bool Assign(WebAlvetor.ABCpdf13.Atoms.Atom atom, WebAlvetor.ABCpdf13.Objects.IndirectObject host)
        {
            // The derived set classes do not override Assign, so they inherit this requirement
            // that the atom be a DictAtom.
            return base.Assign(atom, host) && this.Atom is WebAlvetor.ABCpdf13.Atoms.DictAtom;
        }
        
        #endregion
        
        #region Miscellaneous

        public override object Clone()
        {
            return WebAlvetor.ABCpdf13.Elements.Element.Clone(this, this.Indirect);
        }

        internal override void GetRequiredEntries(System.Collections.Generic.List<string> entries)
        {
            base.GetRequiredEntries(entries);
            // Four keys are added after the base's keys. They are the keys read by EntryS,
            // EntryID, EntryO and EntrySI, the same four that Validate reports as missing when
            // absent.
            entries.AddRange(new string[] { am.bkh(-420750033), am.bkh(-420805436), am.bkh(-420747089), am.bkh(-420789957) });
        }

        public override PDFVersion GetEntryVersion(string entry)
        {
            PDFVersion rc = base.GetEntryVersion(entry);
            if (rc != WebAlvetor.ABCpdf13.PDFVersion.None)
            {
                return rc;
            }
            // A null entry skips the switch and is returned as None.
            if (entry != null)
            {
                // The switch uses length and first character to pick one comparison at most. A
                // one-character key starting with 'O' or 'S' gets PDF10 with no string comparison
                // at all. A two-character key starting with 'C' must also equal the EntryCT key. A
                // key whose length is not 1, 2 or 4 stays None.
                switch (entry.Length)
                {
                    case 1:
                        switch (entry[0])
                        {
                            case 'O':
                            case 'S':
                                rc = WebAlvetor.ABCpdf13.PDFVersion.PDF10;
                                break;
                        }
                        break;
                    case 2:
                        switch (entry[0])
                        {
                            case 'C':
                                if (entry == am.bkh(-420798058))
                                {
                                    rc = WebAlvetor.ABCpdf13.PDFVersion.PDF10;
                                }
                                break;
                            case 'I':
                                if (entry == am.bkh(-420805436))
                                {
                                    rc = WebAlvetor.ABCpdf13.PDFVersion.PDF10;
                                }
                                break;
                            case 'S':
                                if (entry == am.bkh(-420789957))
                                {
                                    rc = WebAlvetor.ABCpdf13.PDFVersion.PDF10;
                                }
                                break;
                            case 'T':
                                if (entry == am.bkh(-420804876))
                                {
                                    rc = WebAlvetor.ABCpdf13.PDFVersion.PDF10;
                                }
                                break;
                        }
                        break;
                    case 4:
                        if (entry == am.bkh(-420760090))
                        {
                            rc = WebAlvetor.ABCpdf13.PDFVersion.PDF10;
                        }
                        break;
                }
            }
            return rc;
        }
        
        #endregion

        #region Validation
        
        public override void Validate(Validation validation)
        {
            try 
            {
                // If Start(this) refuses, nothing is checked. The finally block still clears
                // ValidationContext and calls Finish(this).
                if (!validation.Start(this))
                {
                    return;
                }
                base.Validate(validation);
                // The context is set only after base.Validate returns, so it stays in place for
                // all the entry checks below.
                this.ValidationContext = validation;
                validation.Start(am.bkh(-420760090));
                string entryType = this.EntryType;
                // A missing type passes. Only a present name that differs from the expected one is
                // reported.
                if (entryType != am.bkh(-420789968) && entryType != null)
                {
                    validation.ReportIncorrectEntryValue(entryType);
                }
                validation.Start(am.bkh(-420750033));
                string entryS = this.EntryS;
                // A missing subtype is reported once as missing. The next test excludes null, so
                // the same gap is not also reported as a wrong value.
                if (entryS == null)
                {
                    validation.ReportMissingRequiredEntry();
                }
                // Two subtype names pass here. WebCaptureImageSetElement and
                // WebCapturePageSetElement each run this check through base.Validate and then
                // apply a narrower check of their own that accepts only one of the two names.
                if (entryS != am.bkh(-420793588) && entryS != am.bkh(-420793478) && entryS != null)
                {
                    validation.ReportIncorrectEntryValue(entryS);
                }
                validation.Start(am.bkh(-420805436));
                string entryID = this.EntryID;
                // EntryID is required but has no value test, so any string, including an empty
                // one, passes.
                if (entryID == null)
                {
                    validation.ReportMissingRequiredEntry();
                }
                validation.Start(am.bkh(-420747089));
                ArrayElement<Element> entryOList = this.EntryO;
                if (entryOList == null)
                {
                    validation.ReportMissingRequiredEntry();
                }
                // A present but empty array passes, because the loop body never runs.
                if (entryOList != null)
                {
                    int entryOCount = entryOList.Count;
                    try
                    {
                        // mEntryO cannot be null here, because reading EntryO just cached this
                        // same array. The array shares this element's context while its items are
                        // checked, and finally resets it even if an item throws.
                        this.mEntryO.ValidationContext = this.ValidationContext;
                        for (int eachEntryOIndex = 0; eachEntryOIndex < entryOCount; eachEntryOIndex++)
                        {
                            Element entryOItem = entryOList[eachEntryOIndex];
                            // Null items are skipped rather than reported.
                            if (entryOItem != null)
                            {
                                entryOItem.Validate(validation);
                            }
                        }
                    }
                    finally
                    {
                        this.mEntryO.ValidationContext = null;
                    }
                }                
                validation.Start(am.bkh(-420789957));
                ArrayElement<SourceInformationElement> entrySIList = this.EntrySI;
                if (entrySIList == null)
                {
                    validation.ReportMissingRequiredEntry();
                }
                // This array gets the same treatment as the one above: the required entry is
                // reported when missing, an empty array passes, and null items are skipped.
                if (entrySIList != null)
                {
                    int entrySICount = entrySIList.Count;
                    try
                    {
                        this.mEntrySI.ValidationContext = this.ValidationContext;
                        for (int eachEntrySIIndex = 0; eachEntrySIIndex < entrySICount; eachEntrySIIndex++)
                        {
                            SourceInformationElement entrySIItem = entrySIList[eachEntrySIIndex];
                            if (entrySIItem != null)
                            {
                                entrySIItem.Validate(validation);
                            }
                        }
                    }
                    finally
                    {
                        this.mEntrySI.ValidationContext = null;
                    }
                }                
                validation.Start(am.bkh(-420798058));
                string entryCT = this.EntryCT;
                validation.Start(am.bkh(-420804876));
                string entryTS = this.EntryTS;
            }
            catch (System.Exception e)
            {
                validation.ReportException(this, e);
            }
            finally
            {
                this.ValidationContext = null;
                validation.Finish(this);
            }
        }

        #endregion

        #region ISO Entries
        
        public string EntryType
        {
            get
            {
                // This is read as a name on every access with no cache, so a change made elsewhere
                // in the dictionary shows up at once.
                return this.GetName(am.bkh(-420760090));
            }
            set
            {
                this.SetName(am.bkh(-420760090), value);
            }
        }
                
        public string EntryS
        {
            get
            {
                return this.GetName(am.bkh(-420750033));
            }
            set
            {
                this.SetName(am.bkh(-420750033), value);
            }
        }
                
        public string EntryID
        {
            get
            {
                // EntryID is read with GetString, not GetName, unlike EntryType and EntryS.
                return this.GetString(am.bkh(-420805436));
            }
            set
            {
                this.SetString(am.bkh(-420805436), value);
            }
        }

        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected ArrayElement<Element> mEntryO;
        public ArrayElement<Element> EntryO
        {
            get
            {
                if (mEntryO == null)
                {
                    // Items here are typed only as Element and are built through
                    // ElementFactories.AutodetectFactory. EntrySI passes no factory and sets the
                    // second flag instead.
                    mEntryO = this.GetArrayElement<Element>(am.bkh(-420747089), false, false, false, ElementFactories.AutodetectFactory);
                }
                
                return mEntryO;
            }
            set
            {
                // The cache takes the array returned by SetArrayElement, so later reads and
                // Validate see what was stored.
                mEntryO = this.SetArrayElement<Element>(am.bkh(-420747089), false, false, false, ElementFactories.AutodetectFactory, value);
            }
        }        
        
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected ArrayElement<SourceInformationElement> mEntrySI;
        public ArrayElement<SourceInformationElement> EntrySI
        {
            get
            {
                if (mEntrySI == null)
                {
                    // The generic argument types the items as SourceInformationElement, so
                    // Validate can call each item's own Validate.
                    mEntrySI = this.GetArrayElement<SourceInformationElement>(am.bkh(-420789957), false, true, false, null);
                }
                
                return mEntrySI;
            }
            set
            {
                mEntrySI = this.SetArrayElement<SourceInformationElement>(am.bkh(-420789957), false, true, false, null, value);
            }
        }        
        
        public string EntryCT
        {
            get
            {
                return this.GetString(am.bkh(-420798058));
            }
            set
            {
                this.SetString(am.bkh(-420798058), value);
            }
        }
                
        public string EntryTS
        {
            get
            {
                return this.GetString(am.bkh(-420804876));
            }
            set
            {
                this.SetString(am.bkh(-420804876), value);
            }
        }
        #endregion

        public override void ClearCache()
        {
            base.ClearCache();
            // Only the two arrays are cached. The name and string properties read the dictionary
            // each time, so there is nothing else to reset.
            this.mEntryO = null;
            this.mEntrySI = null;
        }
    }
}
