/*
 * Wraps a dictionary with a type name, a subtype name and a measurement sub-element, where the
 * sub-element must be present only for one particular subtype value. Binding constructors throw
 * ArgumentException for non-dictionary objects, and the relation constructor creates a new
 * dictionary in the relation's host. The sub-element is resolved through the autodetect factory
 * and cached until ClearCache. Validation checks its presence against the subtype and then
 * validates it recursively.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Elements
{
    public class ExternalDataElement : Element
    {
        // Construction

        public ExternalDataElement() : base()
        {
        }

        public ExternalDataElement(Atom atom, IndirectObject host)
            : this()
        {
            if (!Assign(atom, host))
                throw new System.ArgumentException(am.bkh(-420744256));
        }

        public ExternalDataElement(IndirectObject obj)
            : this()
        {
            if (!Assign(obj))
                throw new System.ArgumentException(am.bkh(-420744436));
        }

        public ExternalDataElement(Element relation, CreationOptions options = CreationOptions.Default)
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
            // The subtype and measurement keys are appended after whatever keys the base class
            // lists.
            entries.AddRange(new string[] { am.bkh(-420772616), am.bkh(-420792632) });
        }

        // Entries

        /// <summary>
        /// The type of the dictionary.
        /// </summary>
        public string EntryType
        {
            get { return GetName(am.bkh(-420760090)); }
            set { SetName(am.bkh(-420760090), value); }
        }

        /// <summary>
        /// The subtype of the dictionary.
        /// </summary>
        public string EntrySubtype
        {
            get { return GetName(am.bkh(-420772616)); }
            set { SetName(am.bkh(-420772616), value); }
        }

        /// <summary>
        /// A dictionary containing run-time measurement information for the 3D artwork.
        /// Required for a particular subtype.
        /// </summary>
        public D3DMeasurementElement EntryM3DREF
        {
            get
            {
                // The wrapper is built on the first read and reused. The setter passes the same
                // autodetect factory, so reads and writes produce the same kind of element.
                if (mEntryM3DREF == null)
                    mEntryM3DREF = GetElement<D3DMeasurementElement>(am.bkh(-420792632), false, ElementFactories.AutodetectFactory);
                return mEntryM3DREF;
            }
            set
            {
                mEntryM3DREF = SetElement<D3DMeasurementElement>(am.bkh(-420792632), false, ElementFactories.AutodetectFactory, value);
            }
        }

        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected D3DMeasurementElement mEntryM3DREF;

        // Reporting

        public override PDFVersion GetEntryVersion(string entry)
        {
            var version = base.GetEntryVersion(entry);
            if (version != PDFVersion.None) return version;

            if (entry == am.bkh(-420760090)) return PDFVersion.PDF10;
            if (entry == am.bkh(-420772616)) return PDFVersion.PDF10;
            // Type and subtype map to PDF 1.0 and the measurement key to PDF 1.7 extension level
            // 3. A non-None base result wins over all three.
            if (entry == am.bkh(-420792632)) return PDFVersion.PDF17Extension3;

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
                if (vType != null
                    && vType != am.bkh(-420792635)) validation.ReportIncorrectEntryValue(vType);

                validation.Start(am.bkh(-420772616));
                // Subtype is read before the measurement entry because the next check depends on
                // it, and it is reported when missing.
                var vSubtype = EntrySubtype;
                if (vSubtype == null) validation.ReportMissingRequiredEntry();

                validation.Start(am.bkh(-420792632));
                var o = EntryM3DREF;
                // With the one subtype that needs measurement data, a missing entry is reported.
                // With any other subtype, or with none, its absence passes, so a null subtype is
                // reported once above and not again here.
                if (vSubtype == am.bkh(-420776091) && o == null) validation.ReportMissingRequiredEntry();

                // The sub-element is validated whenever it exists, whatever the subtype.
                if (o != null)
                    o.Validate(validation);
            }
            catch (System.Exception vException)
            {
                // Exceptions, including those from the nested Validate, are reported against this
                // element rather than rethrown.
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
            // Dropping the cached wrapper forces the next EntryM3DREF read to rebuild it from the
            // current dictionary.
            mEntryM3DREF = null;
        }
    }
}
