/*
 * Narrows WebCaptureContentSetElement to the other subtype name the base accepts, and adds two
 * optional string entries, EntryT and EntryTID. Validate runs all the base checks, then requires
 * EntryS again and accepts only one name for it. The two new strings are read straight from the
 * dictionary, so there is no new cache and ClearCache just calls the base.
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
    public class WebCapturePageSetElement : WebCaptureContentSetElement
    {
        #region Object Model

        public WebCapturePageSetElement()
        {
        }
        
        public WebCapturePageSetElement(WebAlvetor.ABCpdf13.Atoms.Atom atom, WebAlvetor.ABCpdf13.Objects.IndirectObject host)
            : this()
        {
            // Assign is the one inherited from WebCaptureContentSetElement, so an atom that is not
            // a DictAtom makes this constructor throw.
            if (!this.Assign(atom, host))
            {
                throw new System.ArgumentException(am.bkh(-420744256));
            }
        }
        
        public WebCapturePageSetElement(WebAlvetor.ABCpdf13.Objects.IndirectObject obj)
            : this()
        {
            if (!this.Assign(obj))
            {
                throw new System.ArgumentException(am.bkh(-420744436));
            }
        }
        
        public WebCapturePageSetElement(Element relation, CreationOptions options = CreationOptions.Default)
            : this()
        {
            // Indirect changes only for the Indirect or Direct option, and Create then runs in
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
            return WebAlvetor.ABCpdf13.Elements.Element.Clone(this, this.Indirect);
        }

        internal override void GetRequiredEntries(System.Collections.Generic.List<string> entries)
        {
            base.GetRequiredEntries(entries);
            // The base already adds this same key, so the list ends up holding it twice.
            entries.AddRange(new string[] { am.bkh(-420750033) });
        }

        public override PDFVersion GetEntryVersion(string entry)
        {
            PDFVersion rc = base.GetEntryVersion(entry);
            // The base result is returned whenever it is not Unknown. A None from
            // WebCaptureContentSetElement is therefore returned directly, and the three
            // comparisons below run only for Unknown.
            if (rc != WebAlvetor.ABCpdf13.PDFVersion.Unknown)
            {
                return rc;
            }
            if (entry == am.bkh(-420750033) || entry == am.bkh(-420746848) || entry == am.bkh(-420789989))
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
                // This runs every content-set check, so a missing subtype is reported both there
                // and below.
                base.Validate(validation);
                // The context is set after base.Validate, whose finally block has already set
                // ValidationContext to null.
                this.ValidationContext = validation;
                validation.Start(am.bkh(-420750033));
                string entryS = this.EntryS;
                if (entryS == null)
                {
                    validation.ReportMissingRequiredEntry();
                }
                // Only the first of the base's two accepted names passes. The name that
                // WebCaptureImageSetElement requires is reported here as an incorrect value.
                if (entryS != am.bkh(-420793588) && entryS != null)
                {
                    validation.ReportIncorrectEntryValue(entryS);
                }
                // EntryT and EntryTID are optional. They are read under their own keys, but
                // neither their absence nor their value is reported.
                validation.Start(am.bkh(-420746848));
                string entryT = this.EntryT;
                validation.Start(am.bkh(-420789989));
                string entryTID = this.EntryTID;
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
        
        public string EntryT
        {
            get
            {
                // The value is read with GetString on every access, so there is no field to reset
                // in ClearCache.
                return this.GetString(am.bkh(-420746848));
            }
            set
            {
                this.SetString(am.bkh(-420746848), value);
            }
        }
                
        public string EntryTID
        {
            get
            {
                return this.GetString(am.bkh(-420789989));
            }
            set
            {
                this.SetString(am.bkh(-420789989), value);
            }
        }
        #endregion

        public override void ClearCache()
        {
            // This class caches nothing of its own. base.ClearCache resets the two arrays from
            // WebCaptureContentSetElement.
            base.ClearCache();
        }
    }
}
