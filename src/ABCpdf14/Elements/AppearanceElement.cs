/*
 * Wraps a PDF appearance dictionary whose N, R and D entries give the normal, rollover and down
 * appearances. Each entry may hold either a single form XObject or a dictionary of form XObjects.
 * The getters resolve the raw value through the host and pick the wrapper by whether the
 * dictionary carries the key named by Element.Keys.EntrySubtype, then cache it in a protected
 * field. The setters dispatch on the runtime type of the value, and Validate recurses into each
 * entry that exists. N is declared required, and all three keys are tagged PDF10.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Elements
{
    public partial class AppearanceElement : Element
    {
        #region Instance Members

        /// <summary>
        /// Cached wrapper for N. It is a FormXObjectElement or a
        /// DictElement&lt;FormXObjectElement&gt;, depending on what the getter found, or null when
        /// unread or not a dictionary.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected Element mEntryN;
        /// <summary>
        /// Cached wrapper for R, typed the same way as mEntryN.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected Element mEntryR;
        /// <summary>
        /// Cached wrapper for D, typed the same way as mEntryN.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected Element mEntryD;

        #endregion

        #region Construction

        /// <summary>
        /// Constructs an empty object.
        /// </summary>
        public AppearanceElement()
        {
        }
       
        /// <summary>
        /// Constructs an object from an existing element.
        /// </summary>
        /// <param name="atom">The element's underlying atom.</param>
        /// <param name="host">Document containing the atom.</param>
        public AppearanceElement(Atom atom, IndirectObject host)
            : this()
        {
            // Construction fails with ArgumentException when the atom is not a dictionary or the
            // base rejects it.
            if (!Assign(atom, host))
            {
                throw new ArgumentException(LocalizableText.mDocumentDataCorrupt);
            }
        }

        /// <summary>
        /// Constructs an object of the appropriate subtype based on the contents of an object.
        /// </summary>     
        /// <param name="obj">The object to represent.</param>           
        public AppearanceElement(IndirectObject obj)
            : this()
        {
            if (!Assign(obj))
            {
                throw new ArgumentException(LocalizableText.mDocumentDataCorrupt);
            }
        }

        /// <summary>
        /// Constructs a new object.
        /// </summary>
        /// <param name="relation">Element from which this new one may inherit characteristics</param>
        /// <param name="options">Creation options such as direct or indirect.</param>
        public AppearanceElement(Element relation, CreationOptions options = CreationOptions.Default)
            : this()
        {
            // CreationOptions.Default leaves Indirect at the base class's value. Only the explicit
            // options change it.
            if (options == CreationOptions.Indirect)
            {
                Indirect = true;
            }
            if (options == CreationOptions.Direct)
            {
                Indirect = false;
            }
            // Only the relation's Host is read, so relation must be non-null.
            Create(relation.Host);
        }
        #endregion

        #region Interface

        public override bool Assign(Atom atom, IndirectObject host)
        {
            // Accepts only dictionary atoms, which the entry getters rely on when they index
            // DictAtom.
            return (base.Assign(atom, host) && Atom is DictAtom);
        }

        public override object Clone()
        {
            return AppearanceElement.Clone<AppearanceElement>(this, Indirect);
        }
        #endregion
        
        #region Versions

        internal override void GetRequiredEntries(List<String> entries)
        {
            base.GetRequiredEntries(entries);
            // N is appended after the base class's required keys, while R and D stay optional.
            entries.AddRange(new String[] { Keys.N });
        }

        public override PDFVersion GetEntryVersion(string entry)
        {
            // A non-Invalid answer from the base takes precedence over the switch.
            PDFVersion entryVer = base.GetEntryVersion(entry);
            if (entryVer != PDFVersion.Invalid)
            {
                return entryVer;
            }

            // All three keys map to PDF10. Any other key keeps the Invalid result from the base.
            switch (entry)
            {
                case Keys.N: entryVer = PDFVersion.PDF10; break;
                case Keys.R: entryVer = PDFVersion.PDF10; break;
                case Keys.D: entryVer = PDFVersion.PDF10; break;
            }
            return entryVer;
        }
        
        #endregion

        #region Validation

        public override void Validate(Validation validation)
        {
            try
            {
                // An early return still passes through finally, so the context is cleared and
                // Finish is called.
                if (!validation.Start(this))
                {
                    return;
                }

                base.Validate(validation);
                ValidationContext = validation;
                
                validation.Start(Keys.N);
                // Validate is virtual, so this reaches whichever wrapper the getter chose, either
                // a single form XObject or a dictionary of them. No indirectness check is made
                // here.
                Element EntryN = this.EntryN;
                if (EntryN != null)
                {
                    EntryN.Validate(validation);
                }
                
                validation.Start(Keys.R);
                Element EntryR = this.EntryR;
                if (EntryR != null)
                {
                    EntryR.Validate(validation);
                }
                
                validation.Start(Keys.D);
                Element EntryD = this.EntryD;
                if (EntryD != null)
                {
                    EntryD.Validate(validation);
                }                
            }
            catch (Exception ex)
            {
                // The exception is reported against this element, any entries not yet checked are
                // skipped, and nothing is rethrown.
                validation.ReportException(this, ex);
            }
            finally
            {
                ValidationContext = null;
                validation.Finish(this);
            }
        }

        #endregion

        #region Entries
        
        /// <summary>
        /// Normal appearance.
        /// </summary>
        public Element EntryN
        {
            get
            {
                if (mEntryN == null)
                {
                    // The raw entry may be a reference, so it is resolved through the host before
                    // its type is examined.
                    Atom raw = this.DictAtom[Keys.N];
                    Atom resolved = Host.Resolve(raw);
                    DictAtom dict = resolved as DictAtom;
                    // A missing or non-dictionary entry yields null. Because the cache stays null,
                    // the next read repeats the resolve.
                    if (dict == null)
                    {
                        mEntryN = null;
                    }
                    else if (dict.Contains(Element.Keys.EntrySubtype))
                    {
                        // A dictionary carrying the subtype key is wrapped as one form XObject.
                        // Without that key it is wrapped as a dictionary of form XObjects.
                        mEntryN = GetElement<FormXObjectElement>(Keys.N, true, ElementFactories.AutodetectFactory);
                    }
                    else
                    {
                        mEntryN = GetDictElement<FormXObjectElement>(Keys.N, true, ElementFactories.AutodetectFactory);
                    }
                }
                return mEntryN;
            }
            set
            {
                // FormXObjectElement is tested before DictElement<FormXObjectElement>, so a value
                // matching both takes the first branch. Any other non-null Element is stored
                // through the generic SetElement, and null is passed with no factory.
                if (value is FormXObjectElement)
                {
                    mEntryN = SetElement<FormXObjectElement>(Keys.N, true, ElementFactories.AutodetectFactory, (FormXObjectElement)value);
                }
                else if (value is DictElement<FormXObjectElement>)
                {
                    mEntryN = SetDictElement<FormXObjectElement>(Keys.N, true, ElementFactories.AutodetectFactory, (DictElement<FormXObjectElement>)value);
                }
                else if (value != null)
                {
                    mEntryN = SetElement<Element>(Keys.N, true, ElementFactories.AutodetectFactory, value);
                }
                else
                {
                    mEntryN = SetElement<Element>(Keys.N, true, null, null);
                }
            }
        }
        
        /// <summary>
        /// Rollover appearance.
        /// </summary>
        public Element EntryR
        {
            get
            {
                if (mEntryR == null)
                {
                    // Same resolve-and-detect sequence as EntryN, applied to the R key.
                    Atom raw = this.DictAtom[Keys.R];
                    Atom resolved = Host.Resolve(raw);
                    DictAtom dict = resolved as DictAtom;
                    if (dict == null)
                    {
                        mEntryR = null;
                    }
                    else if (dict.Contains(Element.Keys.EntrySubtype))
                    {
                        mEntryR = GetElement<FormXObjectElement>(Keys.R, true, ElementFactories.AutodetectFactory);
                    }
                    else
                    {
                        mEntryR = GetDictElement<FormXObjectElement>(Keys.R, true, ElementFactories.AutodetectFactory);
                    }
                }
                return mEntryR;
            }
            set
            {
                // Same type dispatch as the EntryN setter, applied to the R key.
                if (value is FormXObjectElement)
                {
                    mEntryR = SetElement<FormXObjectElement>(Keys.R, true, ElementFactories.AutodetectFactory, (FormXObjectElement)value);
                }
                else if (value is DictElement<FormXObjectElement>)
                {
                    mEntryR = SetDictElement<FormXObjectElement>(Keys.R, true, ElementFactories.AutodetectFactory, (DictElement<FormXObjectElement>)value);
                }
                else if (value != null)
                {
                    mEntryR = SetElement<Element>(Keys.R, true, ElementFactories.AutodetectFactory, value);
                }
                else
                {
                    mEntryR = SetElement<Element>(Keys.R, true, null, null);
                }
            }
        }
        
        /// <summary>
        /// Down appearance.
        /// </summary>
        public Element EntryD
        {
            get
            {
                if (mEntryD == null)
                {
                    // Same resolve-and-detect sequence as EntryN, applied to the D key.
                    Atom raw = this.DictAtom[Keys.D];
                    Atom resolved = Host.Resolve(raw);
                    DictAtom dict = resolved as DictAtom;
                    if (dict == null)
                    {
                        mEntryD = null;
                    }
                    else if (dict.Contains(Element.Keys.EntrySubtype))
                    {
                        mEntryD = GetElement<FormXObjectElement>(Keys.D, true, ElementFactories.AutodetectFactory);
                    }
                    else
                    {
                        mEntryD = GetDictElement<FormXObjectElement>(Keys.D, true, ElementFactories.AutodetectFactory);
                    }
                }
                return mEntryD;
            }
            set
            {
                // Same type dispatch as the EntryN setter, applied to the D key.
                if (value is FormXObjectElement)
                {
                    mEntryD = SetElement<FormXObjectElement>(Keys.D, true, ElementFactories.AutodetectFactory, (FormXObjectElement)value);
                }
                else if (value is DictElement<FormXObjectElement>)
                {
                    mEntryD = SetDictElement<FormXObjectElement>(Keys.D, true, ElementFactories.AutodetectFactory, (DictElement<FormXObjectElement>)value);
                }
                else if (value != null)
                {
                    mEntryD = SetElement<Element>(Keys.D, true, ElementFactories.AutodetectFactory, value);
                }
                else
                {
                    mEntryD = SetElement<Element>(Keys.D, true, null, null);
                }
            }
        }
        #endregion

        #region Backing
        /// <summary>
        /// After the base cache is cleared, all three appearance wrappers are dropped so the next
        /// read resolves and detects the entry types again.
        /// </summary>
        public override void ClearCache()
        {
            base.ClearCache();
            mEntryN = null;
            mEntryR = null;
            mEntryD = null;
        }
        #endregion
        #region Keys
        /// <summary>
        /// Hides the base Keys class with the three appearance key names.
        /// </summary>
        public new class Keys
        {
                public const string N = "N";
                public const string R = "R";
                public const string D = "D";
        }
        #endregion
    }
}
