/*
 * Narrows WebCaptureContentSetElement to one of its two subtype names and adds a required array of
 * integers, EntryR. Assign and the inherited entries come unchanged from the base class. Validate
 * runs every base check first, then accepts only one subtype name and requires EntryR. EntryR is
 * cached like the base arrays, and ClearCache resets it along with the base caches.
 */
#region Using

using System.Collections.Generic;
using System.IO;
using WebAlvetor.ABCpdf13.Objects;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Playables;
using WebAlvetor.ABCpdf13.Operators;
using WebAlvetor.ABCpdf13.Xps.Serializers;

#endregion

namespace WebAlvetor.ABCpdf13.Elements
{
    public class WebCaptureImageSetElement : WebCaptureContentSetElement
    {
        #region Object Model

        public WebCaptureImageSetElement()
        {
        }
        
        public WebCaptureImageSetElement(WebAlvetor.ABCpdf13.Atoms.Atom atom, WebAlvetor.ABCpdf13.Objects.IndirectObject host)
            : this()
        {
            // Assign here is the one inherited from WebCaptureContentSetElement, so an atom that
            // is not a DictAtom makes this constructor throw.
            if (!this.Assign(atom, host))
            {
                throw new System.ArgumentException(am.bkh(-420744256));
            }
        }
        
        public WebCaptureImageSetElement(WebAlvetor.ABCpdf13.Objects.IndirectObject obj)
            : this()
        {
            if (!this.Assign(obj))
            {
                throw new System.ArgumentException(am.bkh(-420744436));
            }
        }
        
        public WebCaptureImageSetElement(Element relation, CreationOptions options = CreationOptions.Default)
            : this()
        {
            // The default option leaves Indirect as it was, and Create places the new object in
            // relation's host.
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

        #region Miscellaneous
        
        public override object Clone()
        {
            // Clone goes through the shared Element.Clone with this element's own Indirect
            // setting.
            return WebAlvetor.ABCpdf13.Elements.Element.Clone(this, this.Indirect);
        }

        internal override void GetRequiredEntries(System.Collections.Generic.List<string> entries)
        {
            base.GetRequiredEntries(entries);
            // The base already adds the EntryS key, so after this call the list holds that key
            // twice. Nothing here removes the duplicate.
            entries.AddRange(new string[] { am.bkh(-420750033), am.bkh(-420750981) });
        }

        public override PDFVersion GetEntryVersion(string entry)
        {
            PDFVersion rc = base.GetEntryVersion(entry);
            // A key that WebCaptureContentSetElement already versions returns here. Only the
            // remaining keys reach the two comparisons below.
            if (rc != WebAlvetor.ABCpdf13.PDFVersion.None)
            {
                return rc;
            }
            if (entry == am.bkh(-420750033) || entry == am.bkh(-420750981))
            {
                rc = WebAlvetor.ABCpdf13.PDFVersion.PDF10;
            }
            
            return rc;
        }
        
        #endregion

        #region Validation
        
        public override void Validate(Validation validation)
        {
            try 
            {
                if (!validation.Start(this))
                {
                    return;
                }
                // base.Validate performs every content-set check, including the broader subtype
                // test. A missing subtype is therefore reported there and again below.
                base.Validate(validation);
                // The context is set after base.Validate because that method's finally block sets
                // ValidationContext to null before returning.
                this.ValidationContext = validation;
                validation.Start(am.bkh(-420750033));
                string entryS = this.EntryS;
                if (entryS == null)
                {
                    validation.ReportMissingRequiredEntry();
                }
                // Only one of the two names the base accepts passes here. A subtype the base
                // allows but this class does not is reported once, by this test.
                if (entryS != am.bkh(-420793478) && entryS != null)
                {
                    validation.ReportIncorrectEntryValue(entryS);
                }
                validation.Start(am.bkh(-420750981));
                System.Collections.Generic.IList<int> entryRList = this.EntryR;
                if (entryRList == null)
                {
                    validation.ReportMissingRequiredEntry();
                }
                if (entryRList != null)
                {
                    int entryRCount = entryRList.Count;
                    try
                    {
                        // mEntryR is non-null here, because reading EntryR just cached this same
                        // array. finally resets its context even if reading an item throws.
                        this.mEntryR.ValidationContext = this.ValidationContext;
                        for (int eachEntryRIndex = 0; eachEntryRIndex < entryRCount; eachEntryRIndex++)
                        {
                            int entryRItem = entryRList[eachEntryRIndex];
                        }
                    }
                    finally
                    {
                        this.mEntryR.ValidationContext = null;
                    }
                }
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
        
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<int> mEntryR;
        public System.Collections.Generic.IList<int> EntryR
        {
            get
            {
                if (mEntryR == null)
                {
                    // The array is fetched with the true flag and AtomicTypes.Numbers, and its
                    // items come back as int values.
                    mEntryR = this.GetAtomicArrayElement<int>(am.bkh(-420750981), true, WebAlvetor.ABCpdf13.Objects.AtomicTypes.Numbers);
                }
                return mEntryR;
            }
            set
            {
                // Unlike the base array setters, this setter passes the current cache to
                // SetAtomicArrayElement along with the new value and keeps the result.
                mEntryR = this.SetAtomicArrayElement<int>(am.bkh(-420750981), WebAlvetor.ABCpdf13.Objects.AtomicTypes.Numbers, mEntryR, value);
            }
        }

        #endregion

        public override void ClearCache()
        {
            base.ClearCache();
            // base.ClearCache resets the two arrays held by WebCaptureContentSetElement, and this
            // line adds EntryR.
            this.mEntryR = null;
        }
    }
}
