/*
 * Wraps a dictionary element holding three optional real numbers, read and written through GetReal
 * and SetReal, under keys named for a default, a maximum and a minimum. Assign admits only
 * dictionary atoms, and the constructors throw ArgumentException when it fails. Validate starts a
 * step for each key and reads the value, but applies no check to the number itself.
 */
using System;
using System.Runtime.InteropServices.ComTypes;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;
#pragma warning disable 1591 //warning CS1591: Missing XML comment
namespace WebAlvetor.ABCpdf13.Elements {
    ///<summary>
    /// This type supports the ABCpdf software and is not intended to be used directly from your code.
    ///</summary>
    public class RichMediaDimensionsElement : Element {
        public RichMediaDimensionsElement()
            : base() {
        }
        public RichMediaDimensionsElement(Atom atom, IndirectObject host)
            : this() {
            if (!Assign(atom, host))
                throw new ArgumentException(am.bkh(-420744256));
        }
        public RichMediaDimensionsElement(IndirectObject obj)
            : this() {
            if (!Assign(obj))
                throw new ArgumentException(am.bkh(-420744436));
        }
        public RichMediaDimensionsElement(Element relation, CreationOptions options = CreationOptions.Default)
            : this() {
            if (options == CreationOptions.Indirect)
                Indirect = true;
            if (options == CreationOptions.Direct)
                Indirect = false;
            Create(relation.Host);
        }
        public override bool Assign(Atom atom, IndirectObject host) {
            return base.Assign(atom, host) && Atom is DictAtom;
        }
        public override object Clone() {
            return Clone<RichMediaDimensionsElement>(this, Indirect);
        }
        /// <summary>
        /// All three keys map to PDF17Extension3 when the base reports zero, and any other key
        /// keeps zero.
        /// </summary>
        public override PDFVersion GetEntryVersion(string entry) {
            PDFVersion result = base.GetEntryVersion(entry);
            if (result != 0)
                return result;
            if (entry == am.bkh(-420794912) || entry == am.bkh(-420782886) || entry == am.bkh(-420782868))
                result = PDFVersion.PDF17Extension3;
            return result;
        }
        public override void Validate(Validation validation) {
            try {
                if (!validation.Start(this))
                    return;
                base.Validate(validation);
                ValidationContext = validation;
                validation.Start(am.bkh(-420794912));
                {
                    // The value is read and discarded. If the read throws, the catch below reports
                    // the exception against this element and skips the remaining keys.
                    var item = EntryDefault;
                }
                validation.Start(am.bkh(-420782886));
                {
                    var item = EntryMax;
                }
                validation.Start(am.bkh(-420782868));
                {
                    var item = EntryMin;
                }
            } catch (Exception ex) {
                validation.ReportException(this, ex);
            } finally {
                ValidationContext = null;
                validation.Finish(this);
            }
        }
        /// <summary>
        /// Each property goes straight to the dictionary with no cached field, which is why
        /// ClearCache has nothing of its own to reset.
        /// </summary>
        public double? EntryDefault {
            get { return GetReal(am.bkh(-420794912)); }
            set { SetReal(am.bkh(-420794912), value); }
        }
        public double? EntryMax {
            get { return GetReal(am.bkh(-420782886)); }
            set { SetReal(am.bkh(-420782886), value); }
        }
        public double? EntryMin {
            get { return GetReal(am.bkh(-420782868)); }
            set { SetReal(am.bkh(-420782868), value); }
        }
        public override void ClearCache() {
            base.ClearCache();
        }
    }
}
#pragma warning restore 1591
