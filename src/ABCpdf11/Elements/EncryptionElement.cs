/*
 * Wraps a PDF encryption dictionary, exposing its name and number entries plus a lazily cached CF
 * element. The constructors follow the same wrap-or-create pattern as other elements and accept
 * only dictionary atoms. GetEntryVersion answers per key, and for V it derives the version from
 * the dictionary's own V value through VersionForV. Validate reports a missing Filter, reads the
 * remaining entries under their own validation sections, and recursively validates CF when it is
 * present. ClearCache drops the cached CF, so it is re-read on next access.
 */
namespace WebAlvetor.ABCpdf11.Elements
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using WebAlvetor.ABCpdf11;
    using WebAlvetor.ABCpdf11.Atoms;
    using WebAlvetor.ABCpdf11.Objects;

    #region EncryptionElement

    /// <summary>
    /// Encryption Dictionary.
    /// </summary>
    public class EncryptionElement: Element
    {
        #region Public Instance Constructors
        
        /// <overloads/>
        /// <summary>
        /// Creates a new instance of EncryptionElement.
        /// </summary>
        /// <seealso cref="Element.Factory"/>
        /// <seealso cref="Element.Assign(Atom, IndirectObject)"/>
        public EncryptionElement()
        {
        }
        
        /// <summary>
        /// Creates an instance of <see cref="EncryptionElement"/> from an illegal <paramref name="atom"/>.
        /// </summary>
        /// <param name="atom">An illegal atom.</param>
        /// <param name="host">The atom's host.</param>
        public EncryptionElement(Atom atom, IndirectObject host)
            : this()
        {
            // Assign returns false either when the base rejects the atom or when the atom is not a
            // dictionary, and that case becomes an ArgumentException.
            if (!Assign(atom, host))
                throw new ArgumentException("Illegal assignment.");
        }


        /// <summary>
        /// Creates an instance of <see cref="EncryptionElement"/> from an indirect <paramref name="obj"/>.
        /// </summary>
        /// <param name="obj">A legal indirect object.</param>
        /// <remarks>The created element is always indirect.</remarks>
        public EncryptionElement(IndirectObject obj)
            : this()
        {
            // Same rejection rule, applied to an indirect object.
            if (!Assign(obj))
                throw new ArgumentException("Illegal assignment.");
        }

        /// <summary>
        /// Creates an instance of <see cref="EncryptionElement"/> from a legal <paramref name="relation"/>.
        /// </summary>
        /// <param name="relation">The relation in which the element should be created.</param>
        /// <param name="options">The creation <paramref name="options"/>.</param>
        public EncryptionElement(Element relation, CreationOptions options = CreationOptions.Default)
            : this()
        {
            // Only explicit Indirect or Direct change the property; Default leaves it untouched
            // before Create runs in the relation's host.
            if (options==CreationOptions.Indirect)
                Indirect = true;
            if (options==CreationOptions.Direct)
                Indirect = false;
            Create(relation.Host);
        }
        #endregion

        #region Public Instance Methods
       
        /// <inherit />
        public override bool Assign(Atom atom, IndirectObject host)
        {
            // Atom is inspected only after the base assignment has succeeded.
            return base.Assign(atom, host) && (Atom is DictAtom);
        }


        /// <inherit />
        public override object Clone()
        {
            // The clone keeps the same directness as this element.
            return Clone(this, Indirect);
        }


        /// <summary>
        /// Adds Filter and V to whatever required keys the base class already supplies.
        /// </summary>
        internal override void GetRequiredEntries(List<string> entries)
        {
            base.GetRequiredEntries(entries);

            entries.AddRange(new string[]
            {
                "Filter",
                "V",
            });
        }


        /// <inherit />
        public override PDFVersion GetEntryVersion(string entry)
        {
            // A non-None answer from the base class wins over the table below.
            PDFVersion v = base.GetEntryVersion(entry);
            if (v != PDFVersion.None) return v;

            // Without this guard, entry.Length in the switch below would throw on null.
            if (entry == null) return PDFVersion.None;

            // Dispatching first on length and then on a single character keeps the number of full
            // string compares to at most one. For example, "StrF" has length 4 and entry[2] is
            // 'r', so it returns PDF15. "Length" and "Filter" share length 6 and are told apart by
            // their first letter.
            switch (entry.Length)
            {
                case 6:
                    switch (entry[0])
                    {
                        case 'F':
                            if (entry == "Filter")
                                return PDFVersion.PDF10;
                            break;
                        case 'L':
                            if (entry == "Length")
                                return PDFVersion.PDF14 | PDFVersion.PDF20Deprecated;
                            break;
                    }
                    break;
                case 4:
                    switch (entry[2])
                    {
                        case 'm':
                            if (entry == "StmF")
                                return PDFVersion.PDF15;
                            break;
                        case 'r':
                            if (entry == "StrF")
                                return PDFVersion.PDF15;
                            break;
                    }
                    break;
                case 9:
                    if (entry == "SubFilter")
                        return PDFVersion.PDF13;
                    break;
                case 1:
                    // V is the only key whose version depends on the data: it passes the current V
                    // value to VersionForV.
                    if (entry == "V")
                        return VersionForV(this.EntryV);
                    break;
                case 2:
                    if (entry == "CF")
                        return PDFVersion.PDF15;
                    break;
                case 3:
                    if (entry == "EFF")
                        return PDFVersion.PDF16;
                    break;
            }

            // Names that match no case, including wrong-case spellings, return None.
            return PDFVersion.None;
        }


        /// <inherit />
        public override void Validate(Validation validation)
        {
            try
            {
                // Returning here still runs the finally block, which clears the context and calls
                // Finish.
                if (!validation.Start(this))
                    return;

                base.Validate(validation);

                this.ValidationContext = validation;

                //Filter

                validation.Start("Filter");

                // Filter is the only entry whose absence is reported here.
                if (this.EntryFilter==null)
                    validation.ReportMissingRequiredEntry();


                //SubFilter

                validation.Start("SubFilter");

                // This and the following reads only fetch values under their own section; a fetch
                // that throws ends in the catch and is reported against this element.
                string sobsubFilter=this.EntrySubFilter;


                //V

                validation.Start("V");

                int? iobjV=this.EntryV;
                

                //Length                

                validation.Start("Length");

                int? iobjLength=this.EntryLength;


                //CF

                validation.Start("CF");

                Element eobjCF=this.EntryCF;

                // CF is validated recursively only when present.
                if (eobjCF!=null)
                    eobjCF.Validate(validation);


                //StmF

                validation.Start("StmF");

                string sobjStmF=this.EntryStmF;


                //StrF

                validation.Start("StrF");

                string sobjStrF=this.EntryStrF;


                //EFF

                validation.Start("EFF");

                string sobjEFF=this.EntryEFF;
            }
            catch (Exception ex)
            {
                // Exceptions are reported instead of propagating, so validation of the enclosing
                // structure continues.
                validation.ReportException(this, ex);
            }
            finally
            {
                this.ValidationContext = null;

                validation.Finish(this);
            }
        }

        #endregion

        #region Private Instance Methods

        /// <summary>
        /// A missing V is treated as 0. For example, null or 0 gives
        /// PDF10|PDF17Obsolescent|PDF20Deprecated, 4 gives PDF15|PDF20Deprecated, and 5 gives
        /// PDF17Extension3|PDF20. Any value outside 0 to 5, including negative values, yields None.
        /// The results combine flag values with |.
        /// </summary>
        static private PDFVersion VersionForV(int? value)
        {
            switch (value.HasValue ? value.Value : 0)
            {
                case 0: return PDFVersion.PDF10 | PDFVersion.PDF17Obsolescent | PDFVersion.PDF20Deprecated;
                case 1: return PDFVersion.PDF10 | PDFVersion.PDF20Deprecated;
                case 2: return PDFVersion.PDF14 | PDFVersion.PDF20Deprecated;
                case 3: return PDFVersion.PDF14 | PDFVersion.PDF17Obsolescent | PDFVersion.PDF20Deprecated;
                case 4: return PDFVersion.PDF15 | PDFVersion.PDF20Deprecated;
                case 5: return PDFVersion.PDF17Extension3 | PDFVersion.PDF20;
                default: return PDFVersion.None;
            }
        }
        #endregion

        #region Public Instance Properties

        /// <summary>
        /// Gets or sets the <see cref="EncryptionElement"/>'s <c>Filter</c> entry.
        /// </summary>
        public string EntryFilter
        {
            get
            {
                return GetName("Filter");
            }
            set
            {
                SetName("Filter", value);
            }
        }


        /// <summary>
        /// Gets or sets the <see cref="EncryptionElement"/>'s <c>SubFilter</c> entry.
        /// </summary>
        public string EntrySubFilter
        {
            get
            {
                return GetName("SubFilter");
            }
            set
            {
                SetName("SubFilter", value);
            }
        }


        /// <summary>
        /// Gets or sets the <see cref="EncryptionElement"/>'s <c>V</c> entry.
        /// </summary>
        public int? EntryV
        {
            get
            {
                return GetNum("V");
            }
            set
            {
                SetNum("V", value);
            }
        }


        /// <summary>
        /// Gets or sets the <see cref="EncryptionElement"/>'s <c>Length</c> entry.
        /// </summary>
        public int? EntryLength
        {
            get
            {
                return GetNum("Length");
            }
            set
            {
                SetNum("Length", value);
            }
        }


        /// <summary>
        /// Gets or sets the <see cref="EncryptionElement"/>'s <c>CF</c> entry.
        /// </summary>
        public Element EntryCF
        {
            get
            {
                // CF is fetched once with no factory and then cached until the setter or
                // ClearCache replaces it.
                if (this.mEntryCF==null)
                    this.mEntryCF = base.GetElement<Element>("CF", false, null);

                return this.mEntryCF;
            }
            set
            {
                // The cache stores what SetElement returns, keeping it in step with the
                // dictionary.
                this.mEntryCF = base.SetElement("CF", false, null, value);
            }
        }


        /// <summary>
        /// Gets or sets the <see cref="EncryptionElement"/>'s <c>StmF</c> entry.
        /// </summary>
        public string EntryStmF
        {
            get
            {
                return GetName("StmF");
            }
            set
            {
                SetName("StmF", value);
            }
        }


        /// <summary>
        /// Gets or sets the <see cref="EncryptionElement"/>'s <c>StrF</c> entry.
        /// </summary>
        public string EntryStrF
        {
            get
            {
                return GetName("StrF");
            }
            set
            {
                SetName("StrF", value);
            }
        }


        /// <summary>
        /// Gets or sets the <see cref="EncryptionElement"/>'s <c>EFF</c> entry.
        /// </summary>
        public string EntryEFF
        {
            get
            {
                return GetName("EFF");
            }
            set
            {
                SetName("EFF", value);
            }
        }


        #endregion

        #region Protected Instance Fields

        /// <summary>
        /// Backing cache for EntryCF, shared by the getter, the setter and ClearCache.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] protected Element mEntryCF;

        #endregion

        #region Public Instance Methods

        /// <inherit />
        public override void ClearCache()
        {
            base.ClearCache();

            // Runs after the base clear; dropping the cached CF forces the next EntryCF read to go
            // back to the dictionary.
            this.mEntryCF = null;
        }

        #endregion
    }
    #endregion
}
