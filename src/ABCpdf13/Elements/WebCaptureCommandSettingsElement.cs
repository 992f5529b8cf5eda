/*
 * Wraps a PDF dictionary and exposes two of its entries, EntryG and EntryC, as child elements that
 * are loaded lazily. A constructor either binds to an existing atom or indirect object, throwing
 * ArgumentException when Assign rejects it, or creates a new object in the host of a related
 * element. Assign accepts only dictionary atoms. The children are cached on the first read,
 * replaced by the setters, and dropped by ClearCache so that the next read goes back to the
 * dictionary. Validate checks this element and then each child that is present, and it reports
 * exceptions to the Validation object instead of letting them escape.
 */
#region Using

using System.IO;
using WebAlvetor.ABCpdf13.Objects;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Playables;
using WebAlvetor.ABCpdf13.Operators;
using WebAlvetor.ABCpdf13.Xps.Serializers;

#endregion

namespace WebAlvetor.ABCpdf13.Elements
{
    public class WebCaptureCommandSettingsElement : Element
    {
        #region Object Model

        public WebCaptureCommandSettingsElement()
        {
        }
        
        public WebCaptureCommandSettingsElement(WebAlvetor.ABCpdf13.Atoms.Atom atom, WebAlvetor.ABCpdf13.Objects.IndirectObject host)
            : this()
        {
            // Assign signals a bad atom by returning false rather than by throwing, so the failure
            // becomes an exception here. With this class's Assign override, any atom that is not a
            // DictAtom is rejected.
            if (!this.Assign(atom, host))
            {
                throw new System.ArgumentException(am.bkh(-420744256));
            }
        }
        
        public WebCaptureCommandSettingsElement(WebAlvetor.ABCpdf13.Objects.IndirectObject obj)
            : this()
        {
            if (!this.Assign(obj))
            {
                throw new System.ArgumentException(am.bkh(-420744436));
            }
        }
        
        public WebCaptureCommandSettingsElement(Element relation, CreationOptions options = CreationOptions.Default)
            : this()
        {
            // With CreationOptions.Default neither branch runs, so Indirect keeps the value the
            // default constructor left. Create then builds the new object in relation's host, so
            // relation must not be null.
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
            // Order matters here. base.Assign binds first, and only after that does this.Atom hold
            // the atom to test. A non-dictionary atom makes the result false after base.Assign has
            // already run.
            return base.Assign(atom, host) && this.Atom is WebAlvetor.ABCpdf13.Atoms.DictAtom;
        }
        
        #endregion
        
        #region Miscellaneous
        
        public override object Clone()
        {
            return WebAlvetor.ABCpdf13.Elements.Element.Clone(this, this.Indirect);
        }

        public override PDFVersion GetEntryVersion(string entry)
        {
            PDFVersion rc = base.GetEntryVersion(entry);
            // A version the base class knows takes precedence. This class's two keys are checked
            // only when the base returns None, and any other key stays None.
            if (rc != WebAlvetor.ABCpdf13.PDFVersion.None)
            {
                return rc;
            }
            if (entry == am.bkh(-420764192) || entry == am.bkh(-420743548))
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
                // When Start(this) returns false, the checks for this element are skipped. The
                // finally block still calls Finish(this), so every Start is paired with a Finish.
                if (!validation.Start(this))
                {
                    return;
                }
                base.Validate(validation);
                // ValidationContext is set only while the checks run. It is cleared in finally
                // even when a check throws and the exception is reported instead.
                this.ValidationContext = validation;
                validation.Start(am.bkh(-420764192));
                Element entryG = this.EntryG;
                if (entryG != null)
                {
                    entryG.Validate(validation);
                }                
                validation.Start(am.bkh(-420743548));
                Element entryC = this.EntryC;
                if (entryC != null)
                {
                    entryC.Validate(validation);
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
        protected Element mEntryG;
        public Element EntryG
        {
            get
            {
                // A lookup happens only while the cache is null, so a found child is reused until
                // ClearCache or the setter replaces it. A missing entry leaves the cache null, and
                // each later read looks again.
                if (mEntryG == null)
                {
                    mEntryG = this.GetElement<Element>(am.bkh(-420764192), false, null);
                }
                
                if (mEntryG != null)
                {
                    // AnyEntryOK is set again on every read, whether the child came from the cache
                    // or a fresh lookup.
                    mEntryG.AnyEntryOK = true;
                }

                return mEntryG;
            }
            set
            {
                // The cache stores what SetElement returns, not value itself, so it stays in step
                // with what was written.
                mEntryG = this.SetElement<Element>(am.bkh(-420764192), false, null, value);
            }
        }
                
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected Element mEntryC;
        public Element EntryC
        {
            get
            {
                if (mEntryC == null)
                {
                    mEntryC = this.GetElement<Element>(am.bkh(-420743548), false, null);
                }
                
                if (mEntryC != null)
                {
                    mEntryC.AnyEntryOK = true;
                }

                return mEntryC;
            }
            set
            {
                mEntryC = this.SetElement<Element>(am.bkh(-420743548), false, null, value);
            }
        }

        #endregion

        public override void ClearCache()
        {
            base.ClearCache();
            // After base.ClearCache, both child caches are cleared so that the next EntryG and
            // EntryC reads fetch from the dictionary again.
            this.mEntryG = null;
            this.mEntryC = null;
        }
    }
}
