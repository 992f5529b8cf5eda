/*
 * Wraps a PDF dictionary of a widget annotation's appearance characteristics and exposes its
 * rotation, border and background colours, captions, icons, icon fit and caption position as typed
 * properties. The scalar entries (R, CA, RC, AC, TP) are read from and written to the dictionary
 * on every access. The array and sub-element entries (BC, BG, I, RI, IX, IF) are wrapped once and
 * kept in protected fields until ClearCache drops them. Validate walks the keys in a fixed order:
 * it checks colour components against 0 to 1, reports icon streams that are not indirect and
 * recurses into child elements. GetEntryVersion tags each key with the PDF version it belongs to.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Elements
{
    public partial class AppearanceCharacteristicsElement : Element
    {
        #region Instance Members

        /// <summary>
        /// Cached wrapper for the BC array, filled lazily by EntryBC and replaced by its setter.
        /// When the lookup yields null the field stays null, so the next read repeats the lookup.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<double> mEntryBC;
        /// <summary>
        /// Cached wrapper for the BG array, managed the same way as mEntryBC.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<double> mEntryBG;
        /// <summary>
        /// Cached wrapper for the normal icon, filled on first read of EntryI and reset by
        /// ClearCache.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected FormXObjectElement mEntryI;
        /// <summary>
        /// Cached wrapper for the rollover icon, managed like mEntryI.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected FormXObjectElement mEntryRI;
        /// <summary>
        /// Cached wrapper for the down icon, managed like mEntryI.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected FormXObjectElement mEntryIX;
        /// <summary>
        /// Cached icon fit sub-element, filled on first read of EntryIF.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected IconFitElement mEntryIF;

        #endregion

        #region Construction

        /// <summary>
        /// Constructs an empty object.
        /// </summary>
        public AppearanceCharacteristicsElement()
        {
        }
       
        /// <summary>
        /// Constructs an object from an existing element.
        /// </summary>
        /// <param name="atom">The element's underlying atom.</param>
        /// <param name="host">Document containing the atom.</param>
        public AppearanceCharacteristicsElement(Atom atom, IndirectObject host)
            : this()
        {
            // Assign reports false for any atom that is not a dictionary, so a mismatched atom
            // ends in an ArgumentException instead of a half-built element.
            if (!Assign(atom, host))
            {
                throw new ArgumentException(LocalizableText.mDocumentDataCorrupt);
            }
        }

        /// <summary>
        /// Constructs an object of the appropriate subtype based on the contents of an object.
        /// </summary>     
        /// <param name="obj">The object to represent.</param>           
        public AppearanceCharacteristicsElement(IndirectObject obj)
            : this()
        {
            // Construction fails with ArgumentException whenever Assign reports false for the
            // given object.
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
        public AppearanceCharacteristicsElement(Element relation, CreationOptions options = CreationOptions.Default)
            : this()
        {
            // CreationOptions.Default matches neither test, so Indirect keeps the value the base
            // class starts with. Only Indirect and Direct set the flag before the dictionary is
            // created.
            if (options == CreationOptions.Indirect)
            {
                Indirect = true;
            }
            if (options == CreationOptions.Direct)
            {
                Indirect = false;
            }
            // Only the relation's Host is used, so relation must be non-null. The new dictionary
            // is created in that host after the Indirect flag is settled.
            Create(relation.Host);
        }
        #endregion

        #region Interface

        public override bool Assign(Atom atom, IndirectObject host)
        {
            // Succeeds only if the base accepts the atom and the resulting Atom is a dictionary.
            // The constructors that take existing data rely on a false result here to throw.
            return (base.Assign(atom, host) && Atom is DictAtom);
        }

        public override object Clone()
        {
            // Passes the current Indirect flag to the generic Clone helper, typed to this class.
            return AppearanceCharacteristicsElement.Clone<AppearanceCharacteristicsElement>(this, Indirect);
        }

        #endregion
        
        #region Versions

        public override PDFVersion GetEntryVersion(string entry)
        {
            // The base class is asked first and its answer wins. The switch only supplies versions
            // for keys the base reports as Invalid.
            PDFVersion entryVer = base.GetEntryVersion(entry);
            if (entryVer != PDFVersion.Invalid)
            {
                return entryVer;
            }
            // Each of the eleven keys maps to PDF10, so "TP" yields PDF10. An unlisted key such as
            // "XY" leaves entryVer at the Invalid value returned by the base call.
            switch (entry)
            {
                case "R": entryVer = PDFVersion.PDF10; break;
                case "BC": entryVer = PDFVersion.PDF10; break;
                case "BG": entryVer = PDFVersion.PDF10; break;
                case "CA": entryVer = PDFVersion.PDF10; break;
                case "RC": entryVer = PDFVersion.PDF10; break;
                case "AC": entryVer = PDFVersion.PDF10; break;
                case "I": entryVer = PDFVersion.PDF10; break;
                case "RI": entryVer = PDFVersion.PDF10; break;
                case "IX": entryVer = PDFVersion.PDF10; break;
                case "IF": entryVer = PDFVersion.PDF10; break;
                case "TP": entryVer = PDFVersion.PDF10; break;
            }
            return entryVer;
        }
        
        #endregion

        #region Validation

        public override void Validate(Validation validation)
        {
            try
            {
                // When Start declines this element the method returns early, but the finally block
                // still runs. ValidationContext is therefore cleared and Finish called on every
                // path.
                if (!validation.Start(this))
                {
                    return;
                }

                base.Validate(validation);
                // ValidationContext is set only after base validation, so base.Validate runs
                // without it. The finally block clears it again.
                ValidationContext = validation;
                
                // Each key is announced to validation with Start before its value is read. For R
                // the read is the whole check, since no range test follows.
                validation.Start(Keys.R);
                int? EntryR = this.EntryR;
                
                validation.Start(Keys.BC);
                IList<double> EntryBC = this.EntryBC;
                if (EntryBC != null)
                {
                    // A component below 0.0 or above 1.0 triggers exactly one report, for example
                    // -0.2 or 1.5. NaN fails both comparisons and is not reported.
                    int cnt = EntryBC.Count;
                    try
                    {
                        // A non-null EntryBC means mEntryBC is non-null, because the getter
                        // returns that field. The array holds the context only for this loop, and
                        // the finally block clears it even if a read throws.
                        mEntryBC.ValidationContext = ValidationContext;
                        for (int n = 0; n < cnt; ++n)
                        {
                            double val = EntryBC[n];
                            if (val < 0.0)
                            {
                                validation.ReportIncorrectEntryValue(val.ToString());
                            }
                            if (val > 1.0)
                            {
                                validation.ReportIncorrectEntryValue(val.ToString());
                            }
                        }
                    }
                    finally
                    {
                        mEntryBC.ValidationContext = null;
                    }
                }

                validation.Start(Keys.BG);
                IList<double> EntryBG = this.EntryBG;
                if (EntryBG != null)
                {
                    // The same 0 to 1 check as BC is applied, with the context lent to mEntryBG
                    // for the loop only.
                    int cnt = EntryBG.Count;
                    try
                    {
                        mEntryBG.ValidationContext = ValidationContext;
                        for (int n = 0; n < cnt; ++n)
                        {
                            double val = EntryBG[n];
                            if (val < 0.0)
                            {
                                validation.ReportIncorrectEntryValue(val.ToString());
                            }
                            if (val > 1.0)
                            {
                                validation.ReportIncorrectEntryValue(val.ToString());
                            }
                        }
                    }
                    finally
                    {
                        mEntryBG.ValidationContext = null;
                    }
                }
                
                // The caption strings CA, RC and AC are read but not checked further.
                validation.Start(Keys.CA);
                String EntryCA = this.EntryCA;
                
                validation.Start(Keys.RC);
                String EntryRC = this.EntryRC;
                
                validation.Start(Keys.AC);
                String EntryAC = this.EntryAC; 
                
                validation.Start(Keys.I);
                FormXObjectElement EntryI = this.EntryI;
                if (EntryI != null)
                {
                    // An icon stream with a null Ref is reported as not indirect through the
                    // context. The stream is then validated recursively in either case.
                    if ((object)EntryI.Ref == null && ValidationContext != null)
                    {
                        ValidationContext.ReportNotIndirectObject();
                    }
                    EntryI.Validate(validation);
                }

                validation.Start(Keys.RI);
                FormXObjectElement EntryRI = this.EntryRI;
                if (EntryRI != null)
                {
                    // The rollover icon gets the same indirectness report and recursion as I.
                    if ((object)EntryRI.Ref == null && ValidationContext != null)
                    {
                        ValidationContext.ReportNotIndirectObject();
                    }
                    EntryRI.Validate(validation);
                }

                validation.Start(Keys.IX);
                FormXObjectElement EntryIX = this.EntryIX;
                if (EntryIX != null)
                {
                    // The down icon gets the same indirectness report and recursion as I.
                    if ((object)EntryIX.Ref == null && ValidationContext != null)
                    {
                        ValidationContext.ReportNotIndirectObject();
                    }
                    EntryIX.Validate(validation);
                }
                
                validation.Start(Keys.IF);
                IconFitElement EntryIF = this.EntryIF;
                // The icon fit element gets no indirectness check, only recursive validation.
                if (EntryIF != null)
                {
                    EntryIF.Validate(validation);
                }

                // TP, like R, is only read after its Start call.
                validation.Start(Keys.TP);
                int ? EntryTP = this.EntryTP;
            }
            catch (Exception ex)
            {
                // An exception from any read or nested validation is reported against this element
                // and skips all remaining keys. It is not rethrown.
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
        /// The number of degrees by which the widget annotation is rotated counterclockwise relative to the page.
        /// </summary>
        public int? EntryR
        {
            // Not cached: each get and set goes to the dictionary through GetNum and SetNum.
            get
            {
                return GetNum(Keys.R);
            }
            set
            {
                SetNum(Keys.R, value);
            }
        }
        
        /// <summary>
        /// An array of numbers in the range 0.0 to 1.0 specifying the colour of the widget annotation's border.
        /// </summary>
        public IList<double> EntryBC
        {
            get
            {
                // Wrapped on first read. Later reads return the same wrapper until ClearCache or
                // the setter replaces it.
                if (mEntryBC == null)
                {
                    mEntryBC = GetAtomicArrayElement<double>(Keys.BC, false, AtomicTypes.Numbers);
                }
                return mEntryBC;
            }
            set
            {
                // The old wrapper and the new values go to SetAtomicArrayElement, and the wrapper
                // it returns becomes the new cache.
                mEntryBC = SetAtomicArrayElement(Keys.BC, AtomicTypes.Numbers, mEntryBC, value);
            }
        }
        
        /// <summary>
        /// An array of numbers in the range 0.0 to 1.0 specifying the colour of the widget annotation's background.
        /// </summary>
        public IList<double> EntryBG
        {
            get
            {
                // Same lazy wrapping as EntryBC, against the BG key.
                if (mEntryBG == null)
                {
                    mEntryBG = GetAtomicArrayElement<double>(Keys.BG, false, AtomicTypes.Numbers);
                }
                return mEntryBG;
            }
            set
            {
                // As with BC, the cache takes the wrapper returned by SetAtomicArrayElement.
                mEntryBG = SetAtomicArrayElement(Keys.BG, AtomicTypes.Numbers, mEntryBG, value);
            }
        }
        
        /// <summary>
        /// The widget annotation's normal caption.
        /// </summary>
        public String EntryCA
        {
            get
            {
                // Read fresh on each call. Only the element-valued entries use a cached field.
                return GetString(Keys.CA);
            }
            set
            {
                SetString(Keys.CA, value);
            }
        }
        
        /// <summary>
        /// The widget annotation's rollover caption.
        /// </summary>
        public String EntryRC
        {
            get
            {
                return GetString(Keys.RC);
            }
            set
            {
                SetString(Keys.RC, value);
            }
        }
        
        /// <summary>
        /// The widget annotation's alternate (down) caption.
        /// </summary>
        public String EntryAC
        {
            get
            {
                return GetString(Keys.AC);
            }
            set
            {
                SetString(Keys.AC, value);
            }
        }
        
        /// <summary>
        /// A form XObject defining the widget annotation's normal icon.
        /// </summary>
        public FormXObjectElement EntryI
        {
            get
            {
                if (mEntryI == null)
                {
                    // Wrapped as a FormXObjectElement with no factory on first read, then cached.
                    mEntryI = GetElement<FormXObjectElement>(Keys.I, true, null);
                }
                return mEntryI;
            }
            set
            {
                // The cache takes the element returned by SetElement rather than value itself.
                mEntryI = SetElement<FormXObjectElement>(Keys.I, true, null, value);
            }
        }

        /// <summary>
        /// A form XObject defining the widget annotation's rollover icon.
        /// </summary>
        public FormXObjectElement EntryRI
        {
            get
            {
                if (mEntryRI == null)
                {
                    // Same lazy wrapping as EntryI, against the RI key.
                    mEntryRI = GetElement<FormXObjectElement>(Keys.RI, true, null);
                }
                return mEntryRI;
            }
            set
            {
                mEntryRI = SetElement<FormXObjectElement>(Keys.RI, true, null, value);
            }
        }

        /// <summary>
        /// A form XObject defining the widget annotation's alternate (down) icon.
        /// </summary>
        public FormXObjectElement EntryIX
        {
            get
            {
                if (mEntryIX == null)
                {
                    // Same lazy wrapping as EntryI, against the IX key.
                    mEntryIX = GetElement<FormXObjectElement>(Keys.IX, true, null);
                }
                return mEntryIX;
            }
            set
            {
                mEntryIX = SetElement<FormXObjectElement>(Keys.IX, true, null, value);
            }
        }

        /// <summary>
        /// Specifies how the widget annotation's icon is displayed within its annotation rectangle.
        /// </summary>
        public IconFitElement EntryIF
        {
            get
            {
                if (mEntryIF == null)
                {
                    // Wrapped once as an IconFitElement with no factory and cached like the icon
                    // entries.
                    mEntryIF = GetElement<IconFitElement>(Keys.IF, false, null);
                }
                return mEntryIF;
            }
            set
            {
                mEntryIF = SetElement<IconFitElement>(Keys.IF, false, null, value);
            }
        }

        /// <summary>
        /// A code specifying where to position the caption relative to the icon.
        /// </summary>
        public int? EntryTP
        {
            get
            {
                // Like R, TP is read and written directly with no cache.
                return GetNum(Keys.TP);
            }
            set
            {
                SetNum(Keys.TP, value);
            }
        }
        #endregion

        #region Backing
        /// <summary>
        /// Clears the base cache, then drops every cached wrapper so the next read rebuilds it from
        /// the dictionary. The scalar entries need nothing here because they are never cached.
        /// </summary>
        public override void ClearCache()
        {
            base.ClearCache();
            mEntryBC = null;
            mEntryBG = null;
            mEntryI = null;
            mEntryRI = null;
            mEntryIX = null;
            mEntryIF = null;
        }
        #endregion
        #region Keys
        /// <summary>
        /// Hides the base Keys class. Each constant is the dictionary key name the properties read
        /// and write.
        /// </summary>
        public new class Keys
        {
                public const string R = "R";
                public const string BC = "BC";
                public const string BG = "BG";
                public const string CA = "CA";
                public const string RC = "RC";
                public const string AC = "AC";
                public const string I = "I";
                public const string RI = "RI";
                public const string IX = "IX";
                public const string IF = "IF";
                public const string TP = "TP";
        }
        #endregion
    }
}
