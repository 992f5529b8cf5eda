/*
 * Extends a crypt filter dictionary with a Recipients array of strings and an EncryptMetadata
 * flag, on top of the entries the base class handles. The getter wraps Recipients once in
 * mEntryRecipients, the setter replaces that wrapper and ClearCache drops it, while
 * EncryptMetadata goes straight to the dictionary on each access. Validate requires Recipients and
 * reports any exception instead of throwing it.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;

namespace WebAlvetor.ABCpdf11.Elements
{
    public class PublicKeyCryptFilterElement : CryptFilterElement
    {
        /// <summary>
        /// Lazy wrapper over the Recipients array. The Validate loop relies on the EntryRecipients
        /// getter having filled it before it sets the wrapper's ValidationContext.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<string> mEntryRecipients;
        public PublicKeyCryptFilterElement()
        {
        }

        public PublicKeyCryptFilterElement(Atom atom, IndirectObject host)
        : this()
        {
            if (!Assign(atom, host))
            {
                throw new ArgumentException("atom");
            }
        }

        public PublicKeyCryptFilterElement(IndirectObject obj)
        : this()
        {
            if (!Assign(obj))
            {
                throw new ArgumentException("obj");
            }
        }

        /// <summary>
        /// Creates the filter dictionary in the host of relation; Default keeps whatever Indirect
        /// setting the parameterless constructor and base class leave.
        /// </summary>
        public PublicKeyCryptFilterElement(Element relation, CreationOptions options = CreationOptions.Default)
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
            // Recipients is appended after the base's required entries.
            base.GetRequiredEntries(entries);
            entries.AddRange(new[]
            {
                "Recipients"
            });
        }


        public override PDFVersion GetEntryVersion(string entry)
        {
            // The base version wins when it differs from PDFEarlyVersions. Otherwise CFM,
            // Recipients and EncryptMetadata map to PDF10, and unlisted keys keep
            // PDFEarlyVersions.
            PDFVersion version = base.GetEntryVersion(entry);
            if (version != PDFVersion.PDFEarlyVersions)
            {
                return version;
            }

            switch (entry)
            {
                case "CFM": version = PDFVersion.PDF10; break;
                case "Recipients": version = PDFVersion.PDF10; break;
                case "EncryptMetadata": version = PDFVersion.PDF10; break;
            }

            return version;
        }

        public override void Validate(Validation validation)
        {
            try
            {
                // An early return still runs the finally block, so Finish is called for every
                // Start.
                if (!validation.Start(this))
                {
                    return;
                }

                base.Validate(validation);

                ValidationContext = validation;

                {
                    validation.Start("Recipients");
                    IList<string> value = EntryRecipients;
                    // A missing Recipients array is reported as a missing required entry. A
                    // present but empty one passes, since the loop below then runs zero times.
                    if (value == null)
                    {
                        validation.ReportMissingRequiredEntry();
                    }

                    if (value != null)
                    {
                        int count = value.Count;
                        try
                        {
                            // Lends this element's context to the array wrapper while the items
                            // are read, and the finally block takes it back even if a read throws.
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
                    validation.Start("EncryptMetadata");
                    bool? value = EntryEncryptMetadata;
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
                        true,
                        AtomicTypes.Strings
                    );
                }

                return mEntryRecipients;
            }
            set
            {
                // The current wrapper is handed to the helper, and the helper's result replaces
                // the cache.
                mEntryRecipients = SetAtomicArrayElement(
                    "Recipients",
                    AtomicTypes.Strings,
                    mEntryRecipients,
                    value
                );
            }
        }

        public bool? EntryEncryptMetadata
        {
            get
            {
                return GetBool("EncryptMetadata");
            }
            set
            {
                SetBool("EncryptMetadata", value);
            }
        }

        public override void ClearCache()
        {
            base.ClearCache();
            // The next EntryRecipients read rebuilds the wrapper from the dictionary.
            mEntryRecipients = null;
        }
    }
}
