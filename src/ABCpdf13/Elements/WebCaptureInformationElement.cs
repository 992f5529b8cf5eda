/*
 * Models a dictionary with a required real number, EntryV, and an optional array of
 * WebCaptureCommandElement items, EntryC. Construction follows the same pattern as the
 * neighbouring elements: bind to an existing dictionary atom, or create a new object in a related
 * element's host. Validate requires EntryV and, when EntryC is present, validates each non-null
 * command in order, sending problems to the Validation object. Only the command array is cached,
 * so ClearCache resets just that.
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
    public class WebCaptureInformationElement : Element
    {
        #region Object Model

        public WebCaptureInformationElement()
        {
        }
        
        public WebCaptureInformationElement(WebAlvetor.ABCpdf13.Atoms.Atom atom, WebAlvetor.ABCpdf13.Objects.IndirectObject host)
            : this()
        {
            // Failure of Assign, for example because the atom is not a DictAtom, becomes an
            // ArgumentException.
            if (!this.Assign(atom, host))
            {
                throw new System.ArgumentException(am.bkh(-420744256));
            }
        }
        
        public WebCaptureInformationElement(WebAlvetor.ABCpdf13.Objects.IndirectObject obj)
            : this()
        {
            if (!this.Assign(obj))
            {
                throw new System.ArgumentException(am.bkh(-420744436));
            }
        }
        
        public WebCaptureInformationElement(Element relation, CreationOptions options = CreationOptions.Default)
            : this()
        {
            // Only the Indirect and Direct options change the flag before Create builds the object
            // in relation's host.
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
            // Both conditions must hold: base.Assign must succeed, and the bound atom must be a
            // DictAtom.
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
            // Only EntryV's key is required. The EntryC key appears in GetEntryVersion but not
            // here, which matches Validate not reporting a missing EntryC.
            entries.AddRange(new string[] { am.bkh(-420746856) });
        }

        public override PDFVersion GetEntryVersion(string entry)
        {
            PDFVersion rc = base.GetEntryVersion(entry);
            if (rc != WebAlvetor.ABCpdf13.PDFVersion.None)
            {
                return rc;
            }
            // These keys are reached only when the base returns None, and both map to PDF10.
            if (entry == am.bkh(-420746856) || entry == am.bkh(-420743548))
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
                base.Validate(validation);
                this.ValidationContext = validation;
                validation.Start(am.bkh(-420746856));
                // A null EntryV, as when the entry is absent, is reported as missing. Any present
                // number passes, including 0 or a negative value.
                if (!this.EntryV.HasValue)
                {
                    validation.ReportMissingRequiredEntry();
                }
                validation.Start(am.bkh(-420743548));
                ArrayElement<WebCaptureCommandElement> entryCList = this.EntryC;
                // A missing array is not reported here, unlike in the content-set classes. An
                // empty array validates nothing.
                if (entryCList != null)
                {
                    int entryCCount = entryCList.Count;
                    try
                    {
                        // mEntryC was cached by the EntryC read above. It shares this element's
                        // context during the loop and is reset in finally even if a command
                        // throws.
                        this.mEntryC.ValidationContext = this.ValidationContext;
                        for (int eachEntryCIndex = 0; eachEntryCIndex < entryCCount; eachEntryCIndex++)
                        {
                            WebCaptureCommandElement entryCItem = entryCList[eachEntryCIndex];
                            // Null commands are skipped silently.
                            if (entryCItem != null)
                            {
                                entryCItem.Validate(validation);
                            }
                        }
                    }
                    finally
                    {
                        this.mEntryC.ValidationContext = null;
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
        
        public double? EntryV
        {
            get
            {
                // The value is read on every access with no cache, so ClearCache has nothing to
                // reset for it.
                return this.GetReal(am.bkh(-420746856));
            }
            set
            {
                this.SetReal(am.bkh(-420746856), value);
            }
        }

        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected ArrayElement<WebCaptureCommandElement> mEntryC;
        public ArrayElement<WebCaptureCommandElement> EntryC
        {
            get
            {
                if (mEntryC == null)
                {
                    // The first flag is true and no factory is passed. The generic argument types
                    // each item as WebCaptureCommandElement for the Validate loop.
                    mEntryC = this.GetArrayElement<WebCaptureCommandElement>(am.bkh(-420743548), true, false, false, null);
                }
                
                return mEntryC;
            }
            set
            {
                mEntryC = this.SetArrayElement<WebCaptureCommandElement>(am.bkh(-420743548), true, false, false, null, value);
            }
        }        
        
        #endregion

        public override void ClearCache()
        {
            base.ClearCache();
            // After base.ClearCache, the command array cache is dropped so that the next EntryC
            // read reloads it.
            this.mEntryC = null;
        }
    }
}
