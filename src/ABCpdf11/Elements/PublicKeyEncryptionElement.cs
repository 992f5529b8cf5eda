/*
 * Extends an encryption dictionary with a Recipients string array and an integer P entry.
 * Recipients is read through a cached wrapper, mEntryRecipients, while P is read and written
 * directly on each access. Validate is guarded by a Start/Finish pair and reports exceptions
 * instead of throwing. It reports a missing P and only walks the Recipients items when they are
 * present.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;

namespace WebAlvetor.ABCpdf11.Elements
{
    public class PublicKeyEncryptionElement : EncryptionElement
    {
        /// <summary>
        /// Cache for the Recipients wrapper. It is non-null whenever EntryRecipients has returned a
        /// non-null list, and Validate depends on that.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<string> mEntryRecipients;
        public PublicKeyEncryptionElement()
        {
        }

        public PublicKeyEncryptionElement(Atom atom, IndirectObject host)
        : this()
        {
            if (!Assign(atom, host))
            {
                throw new ArgumentException("atom");
            }
        }

        public PublicKeyEncryptionElement(IndirectObject obj)
        : this()
        {
            if (!Assign(obj))
            {
                throw new ArgumentException("obj");
            }
        }

        /// <summary>
        /// relation supplies only the host; its own content is not used.
        /// </summary>
        public PublicKeyEncryptionElement(Element relation, CreationOptions options = CreationOptions.Default)
        : this()
        {
            if (options == CreationOptions.Indirect) { Indirect = true; }
            if (options == CreationOptions.Direct) { Indirect = false; }
            Create(relation.Host);
        }

        public override object Clone()
        {
            return Element.Clone(this, Indirect);
        }

        internal override void GetRequiredEntries(List<string> entries)
        {
            base.GetRequiredEntries(entries);
            // Both names are appended after the base class's required entries.
            entries.AddRange(new[]
            {
                "Recipients",
                "P"
            });
        }


        public override PDFVersion GetEntryVersion(string entry)
        {
            PDFVersion version = base.GetEntryVersion(entry);
            // The base version takes precedence. Otherwise Recipients maps to PDF13 and P to
            // PDF10, and any other key stays PDFEarlyVersions.
            if (version != PDFVersion.PDFEarlyVersions)
            {
                return version;
            }

            switch (entry)
            {
                case "Recipients": version = PDFVersion.PDF13; break;
                case "P": version = PDFVersion.PDF10; break;
            }

            return version;
        }

        public override void Validate(Validation validation)
        {
            try
            {
                if (!validation.Start(this))
                {
                    return;
                }

                base.Validate(validation);

                ValidationContext = validation;

                {
                    validation.Start("Recipients");
                    IList<string> value = EntryRecipients;
                    // An absent Recipients is not reported here, unlike P below.
                    if (value != null)
                    {
                        int count = value.Count;
                        try
                        {
                            // The context is lent to the wrapper only while the items are read,
                            // and the finally block clears it even when a read throws.
                            mEntryRecipients.ValidationContext = ValidationContext;
                            for (int i = 0; i < count; ++i)
                            {
                                string element = value[i];
                            }
                        }
                        finally
                        {
                            mEntryRecipients.ValidationContext = null;
                        }
                    }
                }

                {
                    validation.Start("P");
                    int? value = EntryP;
                    // Absence of P is reported, while any integer value, negative included,
                    // passes.
                    if (value == null)
                    {
                        validation.ReportMissingRequiredEntry();
                    }
                }
            }
            catch (Exception ex)
            {
                validation.ReportException(this, ex);
            }
            finally
            {
                ValidationContext = null;
                validation.Finish(this);
            }
        }

        public IList<string> EntryRecipients
        {
            get
            {
                if (mEntryRecipients == null)
                {
                    // Built on first read and reused until the setter or ClearCache replaces it.
                    mEntryRecipients = GetAtomicArrayElement(
                        "Recipients",
                        false,
                        AtomicTypes.Strings
                    );
                }

                return mEntryRecipients;
            }
            set
            {
                mEntryRecipients = SetAtomicArrayElement(
                    "Recipients",
                    AtomicTypes.Strings,
                    mEntryRecipients,
                    value
                );
            }
        }

        public int? EntryP
        {
            get
            {
                // Read from the dictionary on every access; nothing is cached for P.
                return GetNum("P");
            }
            set
            {
                SetNum("P", value);
            }
        }

        public override void ClearCache()
        {
            base.ClearCache();
            // Forces the next EntryRecipients read to rebuild the wrapper from the dictionary.
            mEntryRecipients = null;
        }
    }
}
