using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Elements
{
    /// <summary>
    /// Wraps an encryption dictionary; Filter and V are required, and the version reported for V
    /// depends on its value.
    /// </summary>
    public class EncryptionElement : Element
    {
        // Construction

        public EncryptionElement() : base()
        {
        }

        public EncryptionElement(Atom atom, IndirectObject host)
            : this()
        {
            // Rejects atoms that are not dictionaries by throwing instead of binding.
            if (!Assign(atom, host))
                throw new System.ArgumentException(am.bkh(-420744256));
        }

        public EncryptionElement(IndirectObject obj)
            : this()
        {
            if (!Assign(obj))
                throw new System.ArgumentException(am.bkh(-420744436));
        }

        /// <summary>
        /// Placement changes only for the explicit Indirect or Direct options.
        /// </summary>
        public EncryptionElement(Element relation, CreationOptions options = CreationOptions.Default)
            : this()
        {
            if (options == CreationOptions.Indirect) Indirect = true;
            if (options == CreationOptions.Direct) Indirect = false;
            Create(relation.Host);
        }

        public override bool Assign(Atom atom, IndirectObject host)
        {
            return base.Assign(atom, host)
                && Atom is DictAtom;
        }

        public override object Clone()
        {
            return Clone(this, Indirect);
        }

        // Required

        internal override void GetRequiredEntries(List<string> entries)
        {
            base.GetRequiredEntries(entries);
            // Filter and V are the required keys, matching the missing-entry check for Filter in
            // Validate.
            entries.AddRange(new string[] { am.bkh(-420792930), am.bkh(-420746856) });
        }

        // Entries

        /// <summary>
        /// The name of the standard security handler or of the handler
        /// contained in the encryption dictionary may appear as the value of
        /// the Filter entry. If the document includes permissions (as described in 7.6.3.2, "Standard security handler"),
        /// the conforming reader shall enforce them based on the values in the document’s encryption dictionary,
        /// regardless of whether the actual security handler(s) have implemented the permissions.
        /// If the permissions cannot be enforced, the conforming reader shall refuse to open the document,
        /// particularly if it is able to alter the document content in any way that defeats permissions or usage rights.
        /// The following standard value is defined:
        /// Standard: The built-in password-based security handler. PDF defines standard security,
        /// a password-based mechanism, which uses the Standard security handler.
        ///
        /// Other entry values specify names of additional security handlers owned by third-party vendors.
        /// A valid security handler is one that is defined by Adobe or registered with Adobe for use with PDF documents.
        /// </summary>
        public string EntryFilter
        {
            get { return GetName(am.bkh(-420792930)); }
            set { SetName(am.bkh(-420792930), value); }
        }

        public string EntrySubFilter
        {
            get { return GetName(am.bkh(-420792684)); }
            set { SetName(am.bkh(-420792684), value); }
        }

        /// <summary>
        /// A code specifying the algorithm to be used in encrypting and decrypting the document.
        /// </summary>
        public int? EntryV
        {
            get { return GetNum(am.bkh(-420746856)); }
            set { SetNum(am.bkh(-420746856), value); }
        }

        /// <summary>
        /// The length of the encryption key.
        /// </summary>
        public int? EntryLength
        {
            get { return GetNum(am.bkh(-420805511)); }
            set { SetNum(am.bkh(-420805511), value); }
        }

        /// <summary>
        /// A dictionary whose keys shall be crypt filter names and whose values identify crypt filters.
        /// </summary>
        public Element EntryCF
        {
            get
            {
                if (mEntryCF == null)
                    mEntryCF = GetElement<Element>(am.bkh(-420792700), false, null);
                return mEntryCF;
            }
            set
            {
                mEntryCF = SetElement<Element>(am.bkh(-420792700), false, null, value);
            }
        }

        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected Element mEntryCF;

        /// <summary>
        /// The name of the crypt filter that shall be used when encrypting streams.
        /// The name shall match a key in the CF dictionary.
        /// </summary>
        public string EntryStmF
        {
            get { return GetName(am.bkh(-420792579)); }
            set { SetName(am.bkh(-420792579), value); }
        }

        /// <summary>
        /// The name of the crypt filter that shall be used when encrypting strings.
        /// The name shall match a key in the CF dictionary.
        /// </summary>
        public string EntryStrF
        {
            get { return GetName(am.bkh(-420792600)); }
            set { SetName(am.bkh(-420792600), value); }
        }

        /// <summary>
        /// The name of the crypt filter that shall be used by the conforming reader when decrypting EFs.
        /// The name shall match a key in the CF dictionary.
        /// </summary>
        public string EntryEFF
        {
            get { return GetName(am.bkh(-420792601)); }
            set { SetName(am.bkh(-420792601), value); }
        }

        // Reporting

        public override PDFVersion GetEntryVersion(string entry)
        {
            var version = base.GetEntryVersion(entry);
            if (version != PDFVersion.None) return version;

            if (entry == am.bkh(-420792930)) return PDFVersion.PDF10;
            if (entry == am.bkh(-420792684)) return PDFVersion.PDF13;
            // V's version depends on its current value rather than the key alone, for example V =
            // 4 gives PDF 1.5 deprecated in 2.0 and a missing V is treated as 0.
            if (entry == am.bkh(-420746856)) return GetAlgorithmVersion(EntryV);
            // Flags are combined, so Length is reported as both introduced in 1.4 and deprecated
            // in 2.0.
            if (entry == am.bkh(-420805511)) return PDFVersion.PDF14 | PDFVersion.PDF20Deprecated;
            if (entry == am.bkh(-420792700)) return PDFVersion.PDF15;
            if (entry == am.bkh(-420792579)) return PDFVersion.PDF15;
            if (entry == am.bkh(-420792600)) return PDFVersion.PDF15;
            if (entry == am.bkh(-420792601)) return PDFVersion.PDF16;

            return PDFVersion.None;
        }

        public override void Validate(Validation validation)
        {
            try
            {
                if (!validation.Start(this))
                    return;

                base.Validate(validation);
                ValidationContext = validation;

                validation.Start(am.bkh(-420792930));
                // Filter is required, so its absence is reported here.
                if (EntryFilter == null) validation.ReportMissingRequiredEntry();

                validation.Start(am.bkh(-420792684));
                var vSubFilter = EntrySubFilter;
                // A SubFilter is accepted only as one of three names; an absent one passes.
                if (vSubFilter != null
                    && vSubFilter != am.bkh(-420776167)
                    && vSubFilter != am.bkh(-420776179)
                    && vSubFilter != am.bkh(-420776079)) validation.ReportIncorrectEntryValue(vSubFilter.ToString());

                validation.Start(am.bkh(-420746856));
                var vV = EntryV;
                // With a null V both lifted comparisons are false, so a missing V is not flagged
                // here. Values 0 to 5 pass, matching the cases in GetAlgorithmVersion.
                if (vV < 0 || vV > 5) validation.ReportIncorrectEntryValue(vV.ToString());

                validation.Start(am.bkh(-420805511));
                // Length, StmF, StrF and EFF are only read so that read errors are reported under
                // their own entry; their values are not checked against CF.
                _ = EntryLength;

                validation.Start(am.bkh(-420792700));
                var vCF = EntryCF;
                // CF is validated as a generic element, so its inner filter dictionaries get no
                // typed checks here.
                if (vCF != null)
                    vCF.Validate(validation);

                validation.Start(am.bkh(-420792579));
                _ = EntryStmF;

                validation.Start(am.bkh(-420792600));
                _ = EntryStrF;

                validation.Start(am.bkh(-420792601));
                _ = EntryEFF;
            }
            catch (System.Exception vException)
            {
                validation.ReportException(this, vException);
            }
            finally
            {
                ValidationContext = null;
                validation.Finish(this);
            }
        }

        static PDFVersion GetAlgorithmVersion(int? algorithm)
        {
            // A null algorithm is treated as 0; any value outside 0 to 5 gives None.
            switch (algorithm ?? 0)
            {
                case 0: return PDFVersion.PDF10 | PDFVersion.PDF17Obsolescent | PDFVersion.PDF20Deprecated;
                case 1: return PDFVersion.PDF10 | PDFVersion.PDF20Deprecated;
                case 2: return PDFVersion.PDF14 | PDFVersion.PDF20Deprecated;
                case 3: return PDFVersion.PDF14 | PDFVersion.PDF17Obsolescent | PDFVersion.PDF20Deprecated;
                case 4: return PDFVersion.PDF15 | PDFVersion.PDF20Deprecated;
                // V = 5 is the only case that is not deprecated: it comes from extension level 3
                // of 1.7 and is standard in 2.0.
                case 5: return PDFVersion.PDF17Extension3 | PDFVersion.PDF20;
            }

            return PDFVersion.None;
        }

        // Cache

        public override void ClearCache()
        {
            base.ClearCache();
            // Forgetting the cached CF wrapper makes the next read re-fetch it.
            mEntryCF = null;
        }
    }
}
