/*
 * Wraps a dictionary that accepts keys beyond those declared, with a type name and one
 * developer-extension sub-element that is cached and validated recursively. Binding constructors
 * throw ArgumentException for non-dictionary objects, and the relation constructor creates a new
 * dictionary in the relation's host. Validation checks the type name and then hands the
 * sub-element to its own Validate.
 */
using System;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Elements
{
    public class ExtensionsElement : Element
    {
        // Construction

        public ExtensionsElement() : base()
        {
            // Every other constructor chains here, so AnyEntryOK is already true before any Assign
            // or Create runs.
            AnyEntryOK = true;
        }

        public ExtensionsElement(Atom atom, IndirectObject host)
            : this()
        {
            if (!Assign(atom, host))
                throw new System.ArgumentException(am.bkh(-420744256));
        }

        public ExtensionsElement(IndirectObject obj)
            : this()
        {
            if (!Assign(obj))
                throw new System.ArgumentException(am.bkh(-420744436));
        }

        public ExtensionsElement(Element relation, CreationOptions options = CreationOptions.Default)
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

        // Entries

        /// <summary>
        /// The type of PDF object that this dictionary describes.
        /// </summary>
        public string EntryType
        {
            get { return GetName(am.bkh(-420760090)); }
            set { SetName(am.bkh(-420760090), value); }
        }

        /// <summary>
        /// A developer extension dictionary;
        /// one entry in the extensions dictionary.
        /// Each entry in this dictionary identifies an extension.
        /// The key for each entry in the dictionary shall be a name that uniquely identifies the developer.
        /// The value shall be a developer extension dictionary containing information about the extension.
        /// </summary>
        public DeveloperExtensionsElement EntryADBE
        {
            get
            {
                // The sub-element is resolved once through GetElement with no factory and kept in
                // mEntryADBE until the setter or ClearCache replaces it.
                if (mEntryADBE == null)
                    mEntryADBE = GetElement<DeveloperExtensionsElement>(am.bkh(-420792611), false, null);
                return mEntryADBE;
            }
            set
            {
                mEntryADBE = SetElement<DeveloperExtensionsElement>(am.bkh(-420792611), false, null, value);
            }
        }

        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected DeveloperExtensionsElement mEntryADBE;

        // Reporting

        public override PDFVersion GetEntryVersion(string entry)
        {
            var version = base.GetEntryVersion(entry);
            if (version != PDFVersion.None) return version;

            if (entry == am.bkh(-420760090)) return PDFVersion.PDF10;
            // This key reports the PDF 1.7 extension level 3 version, while the type maps to PDF
            // 1.0. A non-None base result takes precedence for both.
            if (entry == am.bkh(-420792611)) return PDFVersion.PDF17Extension3;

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
                // An absent type passes, and only a present name other than the expected one is
                // reported.
                if (vType != null
                    && vType != am.bkh(-420746732)) validation.ReportIncorrectEntryValue(vType);

                validation.Start(am.bkh(-420792611));
                var vADBE = EntryADBE;
                // The sub-element is validated with the same Validation, so its reports are
                // produced between this element's Start and Finish calls.
                if (vADBE != null)
                    vADBE.Validate(validation);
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

        // Cache

        public override void ClearCache()
        {
            base.ClearCache();
            // Clearing the field makes the next EntryADBE read rebuild the wrapper from the
            // current dictionary.
            mEntryADBE = null;
        }
    }
}
