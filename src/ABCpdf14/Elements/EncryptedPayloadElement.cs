/*
 * Wraps a dictionary with three name entries, one of them listed as required, and checks them
 * during validation. Binding constructors throw ArgumentException for non-dictionary objects, and
 * the relation constructor creates a new dictionary in the related element's host. Each entry
 * reports PDF 2.0 unless the base class already gives a version.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Elements
{
    public class EncryptedPayloadElement : Element
    {
        // Construction

        public EncryptedPayloadElement() : base()
        {
        }

        public EncryptedPayloadElement(Atom atom, IndirectObject host)
            : this()
        {
            if (!Assign(atom, host))
                throw new System.ArgumentException(am.bkh(-420744256));
        }

        public EncryptedPayloadElement(IndirectObject obj)
            : this()
        {
            if (!Assign(obj))
                throw new System.ArgumentException(am.bkh(-420744436));
        }

        public EncryptedPayloadElement(Element relation, CreationOptions options = CreationOptions.Default)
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
            // The subtype key is appended after the base class's required keys, so the list
            // accumulates down the hierarchy.
            entries.AddRange(new string[] { am.bkh(-420772616) });
        }

        // Entries

        /// <summary>
        /// The type of PDF object that this dictionary describes;
        /// shall be EncryptedPayload for an encrypted payload dictionary.
        /// </summary>
        public string EntryType
        {
            get { return GetName(am.bkh(-420760090)); }
            set { SetName(am.bkh(-420760090), value); }
        }

        /// <summary>
        /// A name specifying the format of the encrypted payload data.
        /// </summary>
        public string EntrySubtype
        {
            get { return GetName(am.bkh(-420772616)); }
            set { SetName(am.bkh(-420772616), value); }
        }

        /// <summary>
        /// The version of the encrypted payload format.
        /// </summary>
        public string EntryVersion
        {
            get { return GetName(am.bkh(-420746712)); }
            set { SetName(am.bkh(-420746712), value); }
        }

        // Reporting

        public override PDFVersion GetEntryVersion(string entry)
        {
            var version = base.GetEntryVersion(entry);
            if (version != PDFVersion.None) return version;

            if (entry == am.bkh(-420760090)) return PDFVersion.PDF20;
            if (entry == am.bkh(-420772616)) return PDFVersion.PDF20;
            if (entry == am.bkh(-420746712)) return PDFVersion.PDF20;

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

                validation.Start(am.bkh(-420760090));
                var vType = EntryType;
                // An absent type is allowed, and only a present name other than the single
                // expected one is reported.
                if (vType != null
                    && vType != am.bkh(-420792659)) validation.ReportIncorrectEntryValue(vType);

                validation.Start(am.bkh(-420772616));
                // The subtype is mandatory, so a null value is reported as a missing required
                // entry.
                if (EntrySubtype == null) validation.ReportMissingRequiredEntry();

                validation.Start(am.bkh(-420746712));
                // Any version value is accepted. The read only lets an exception thrown by GetName
                // reach the catch below.
                _ = EntryVersion;
            }
            catch (System.Exception vException)
            {
                validation.ReportException(this, vException);
            }
            finally
            {
                // This finally runs on every path, including the early return when Start declines,
                // so the context is cleared and Finish is called.
                ValidationContext = null;
                validation.Finish(this);
            }
        }

        // Cache

        public override void ClearCache()
        {
            // This class caches no entries, so only the base cache is cleared.
            base.ClearCache();
        }
    }
}
