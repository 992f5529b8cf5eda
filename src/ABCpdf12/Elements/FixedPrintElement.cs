/*
 * Typed access to a dictionary atom, the only kind Assign accepts, with a required type name
 * (EntryType), an optional MatrixElement (EntryMatrix) and two real numbers, EntryH and EntryV.
 * The matrix wrapper is cached in mEntryMatrix after its first read and cleared by ClearCache; the
 * other entries are read from the dictionary each time. Validate runs the base checks, then checks
 * the type name, validates the matrix recursively and reads the two numbers.
 */
namespace WebAlvetor.ABCpdf12.Elements
{
    using System;
    using System.Collections.Generic;
    using WebAlvetor.ABCpdf12;
    using WebAlvetor.ABCpdf12.Atoms;
    using WebAlvetor.ABCpdf12.Delegates;
    using WebAlvetor.ABCpdf12.Internal;
    using WebAlvetor.ABCpdf12.Interpretation;
    using WebAlvetor.ABCpdf12.Objects;
    
    public class FixedPrintElement : Element
    {
        /// <summary>
        /// Unlike FileSpecificationElement, Indirect is not set here, so new instances keep the
        /// base default unless the relation constructor's options change it.
        /// </summary>
        public FixedPrintElement() : base()
        {
        }

        public FixedPrintElement(Atom atom, IndirectObject host) : this()
        {
            if (!Assign(atom,host)) throw new ArgumentException(am.bkh(-420744256));
        }

        public FixedPrintElement(IndirectObject obj) : this()
        {
            if (!Assign(obj)) throw new ArgumentException(am.bkh(-420744436));
        }

        public FixedPrintElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
        {
            if (options == CreationOptions.Indirect){Indirect=true;} if (options == CreationOptions.Direct){Indirect=false;};
            Create(relation.Host);
        }

        public override bool Assign(Atom atom, IndirectObject host)
        {
            // A non-dictionary atom makes Assign return false, and the atom and IndirectObject
            // constructors then throw ArgumentException.
            return
                base.Assign(atom, host) &&
                (Atom is DictAtom);
        }

        public override object Clone()
        {
            return Element.Clone<FixedPrintElement>(this, Indirect);
        }

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected MatrixElement mEntryMatrix;
        
        internal override void GetRequiredEntries(List<string> entries)
        {
            base.GetRequiredEntries(entries);
            // Only the entry read by EntryType is added as required; Validate reports it as
            // missing when it is absent.
            entries.AddRange(new string[] { am.bkh(-420760090) });
        }

        public override PDFVersion GetEntryVersion(string entry)
        {
            var baseVersion = base.GetEntryVersion(entry);
            if (baseVersion != PDFVersion.Unknown) return baseVersion;
            // All four entries map to PDF10. A version the base class knows takes priority, and
            // any other key stays Unknown.
            return
                (entry == am.bkh(-420760090)) ? PDFVersion.PDF10 :
                (entry == am.bkh(-420760978)) ? PDFVersion.PDF10 :
                (entry == am.bkh(-420745424)) ? PDFVersion.PDF10 :
                (entry == am.bkh(-420746856)) ? PDFVersion.PDF10 :
                    PDFVersion.Unknown;
        }
        
        public override void Validate(Validation validation)
        {
            try
            {
                // The finally block runs on this early return too, calling Finish and clearing
                // ValidationContext.
                if (!validation.Start(this)) return;
                base.Validate(validation);
                ValidationContext = validation;
                validation.Start(am.bkh(-420760090));
                string entryType=EntryType;
                if (entryType == null) validation.ReportMissingRequiredEntry();
                // The type name must equal one fixed value; the null test means an absent name is
                // reported only as missing.
                if (entryType != am.bkh(-420790321) && entryType != null) validation.ReportIncorrectEntryValue(entryType);
                validation.Start(am.bkh(-420760978));
                var entryMatrix=EntryMatrix;
                if (entryMatrix != null) entryMatrix.Validate(validation);
                validation.Start(am.bkh(-420745424));
                // EntryH and EntryV are read without range checks; if reading EntryH throws,
                // EntryV is never read and the exception goes to ReportException.
                var entryH=EntryH;
                validation.Start(am.bkh(-420746856));
                var entryV=EntryV;
            }
            catch (Exception ex)
            {
                validation.ReportException(this, ex);
                return;
            }
            finally
            {
                ValidationContext = null;
                validation.Finish(this);
            }
        }

        public string EntryType
        {
            get
            {
                return GetName(am.bkh(-420760090));
            }
            set
            {
                SetName(am.bkh(-420760090), value);
            }
        }
        public MatrixElement EntryMatrix
        {
            get
            {
                // The wrapper is cached after the first non-null read; while the entry is absent,
                // GetElement is called again on each read.
                if (mEntryMatrix == null) mEntryMatrix = GetElement<MatrixElement>(am.bkh(-420760978), false, null);
                return mEntryMatrix;
            }
            set
            {
                mEntryMatrix = SetElement<MatrixElement>(am.bkh(-420760978), false, null, value);
            }
        }
        public double? EntryH
        {
            get
            {
                return GetReal(am.bkh(-420745424));
            }
            set
            {
                SetReal(am.bkh(-420745424), value);
            }
        }
        public double? EntryV
        {
            get
            {
                return GetReal(am.bkh(-420746856));
            }
            set
            {
                SetReal(am.bkh(-420746856), value);
            }
        }

        public override void ClearCache()
        {
            base.ClearCache();
            mEntryMatrix = null;
        }
        
    }
}
