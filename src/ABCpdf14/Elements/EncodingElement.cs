/*
 * Wraps a dictionary as a typed element with two optional name entries and an optional array
 * entry, exposes each as a property, and checks them during validation. Construction either binds
 * an existing atom or indirect object, throwing if the binding fails, or creates a new dictionary
 * in the host of a related element. Version reporting and validation use the same three keys. The
 * array wrapper is cached in a field, and ClearCache drops it so the next read reloads it.
 */
using System;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Elements
{
    public class EncodingElement : Element
    {
        // Construction

        public EncodingElement() : base()
        {
        }

        public EncodingElement(Atom atom, IndirectObject host)
            : this()
        {
            // Assign fails if the base binding fails or if the bound atom is not a dictionary, so
            // a non-dictionary throws ArgumentException here instead of leaving an unusable
            // element.
            if (!Assign(atom, host))
                throw new System.ArgumentException(am.bkh(-420744256));
        }

        public EncodingElement(IndirectObject obj)
            : this()
        {
            if (!Assign(obj))
                throw new System.ArgumentException(am.bkh(-420744436));
        }

        public EncodingElement(Element relation, CreationOptions options = CreationOptions.Default)
            : this()
        {
            // Only the two explicit options change Indirect, and Default leaves the value set by
            // the parameterless constructor. Create then builds the dictionary in relation.Host,
            // so relation must not be null.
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
        /// The encoding type for a font dictionary.
        /// Shall be Encoding.
        /// </summary>
        public string EntryType
        {
            get { return GetName(am.bkh(-420760090)); }
            set { SetName(am.bkh(-420760090), value); }
        }

        /// <summary>
        /// The character encoding scheme used in the font dictionary
        /// in which this encoding dictionary appears.
        /// </summary>
        public string EntryBaseEncoding
        {
            get { return GetName(am.bkh(-420793016)); }
            set { SetName(am.bkh(-420793016), value); }
        }

        /// <summary>
        /// The glyph name data along with a starting character code.
        /// </summary>
        public ArrayElement<Element> EntryDifferences
        {
            get
            {
                // The wrapper is built on the first read and reused until the setter or ClearCache
                // replaces it. The setter passes the same flags and factory, so both paths produce
                // the same kind of wrapper.
                if (mEntryDifferences == null)
                    mEntryDifferences = GetArrayElement<Element>(am.bkh(-420792641), false, false, false, ElementFactories.AutodetectFactory);
                return mEntryDifferences;
            }
            set
            {
                mEntryDifferences = SetArrayElement<Element>(am.bkh(-420792641), false, false, false, ElementFactories.AutodetectFactory, value);
            }
        }

        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected ArrayElement<Element> mEntryDifferences;

        // Reporting

        public override PDFVersion GetEntryVersion(string entry)
        {
            // The base class is asked first, and only keys it reports as None reach the checks
            // below. Each of the three keys maps to PDF 1.0, and any other key yields None.
            var version = base.GetEntryVersion(entry);
            if (version != PDFVersion.None) return version;

            if (entry == am.bkh(-420760090)) return PDFVersion.PDF10;
            if (entry == am.bkh(-420793016)) return PDFVersion.PDF10;
            if (entry == am.bkh(-420792641)) return PDFVersion.PDF10;

            return PDFVersion.None;
        }

        public override void Validate(Validation validation)
        {
            try
            {
                // An early return here still runs the finally block, which clears
                // ValidationContext and calls Finish.
                if (!validation.Start(this))
                    return;

                base.Validate(validation);
                ValidationContext = validation;

                validation.Start(am.bkh(-420760090));
                var vType = EntryType;
                if (vType != null
                    && vType != am.bkh(-420773055)) validation.ReportIncorrectEntryValue(vType);

                validation.Start(am.bkh(-420793016));
                var vBaseEncoding = EntryBaseEncoding;
                if (vBaseEncoding != null
                    && vBaseEncoding != am.bkh(-420761244)
                    && vBaseEncoding != am.bkh(-420761265)
                    && vBaseEncoding != am.bkh(-420761476)) validation.ReportIncorrectEntryValue(vBaseEncoding);

                validation.Start(am.bkh(-420792641));
                var vDifferences = EntryDifferences;
                if (vDifferences != null)
                {
                    var vCount = vDifferences.Count;
                    try
                    {
                        // mEntryDifferences was filled by the EntryDifferences read, so it is
                        // non-null here. The array holds the validation context only while its
                        // items are checked, and the inner finally clears it even if an item
                        // throws.
                        mEntryDifferences.ValidationContext = ValidationContext;
                        for (int i = 0; i < vCount; i++)
                        {
                            var w = vDifferences[i];
                            if (w != null)
                                w.Validate(validation);
                        }
                    }
                    finally
                    {
                        mEntryDifferences.ValidationContext = null;
                    }
                }
            }
            catch (System.Exception vException)
            {
                // Exceptions are reported against this element rather than rethrown, so validation
                // of the surrounding tree goes on.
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
            mEntryDifferences = null;
        }
    }
}
