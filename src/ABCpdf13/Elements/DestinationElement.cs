/*
 * Wraps a PDF destination array, in which slot 0 holds the target, slot 1 holds the fit type name,
 * and slots 2 to 5 hold up to four numeric parameters. An element is built over an existing atom
 * or indirect object, or created as a new empty array in a related element's host; Assign refuses
 * anything that is not an array. SetTarget rebuilds the whole array from a page and a
 * DestinationType, and the Entry properties each read or write one slot. The static
 * GetDestinationType overloads chain from atom to array to name to string to map a stored array
 * back to the enum.
 */
using System;
using System.Diagnostics;
using WebAlvetor.ABCpdf13;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;

namespace WebAlvetor.ABCpdf13.Elements {
    public class DestinationElement : Element {
        /// <summary>
        /// Cache for EntryTarget. It is filled on the first read and reset by ClearCache, so it
        /// goes stale if the array is changed without going through that property.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected Element mEntryTarget;

        public DestinationElement() {
        }

        /// <summary>
        /// Wraps an existing atom and throws ArgumentException when Assign refuses it, for example
        /// when the atom is not an array.
        /// </summary>
        public DestinationElement(Atom atom, IndirectObject host)
            : this() {
            if (!Assign(atom, host)) {
                throw new ArgumentException(am.bkh(-420744256));
            }
        }

        public DestinationElement(IndirectObject obj)
            : this() {
            if (!Assign(obj)) {
                throw new ArgumentException(am.bkh(-420744436));
            }
        }

        /// <summary>
        /// Creates a new empty destination in the same host as relation, so relation must not be
        /// null. Only the Indirect and Direct options change the Indirect flag; any other option
        /// leaves it at its default before Create runs.
        /// </summary>
        public DestinationElement(Element relation, CreationOptions options = CreationOptions.Default)
            : this() {
            if (options == CreationOptions.Indirect) {
                Indirect = true;
            }
            if (options == CreationOptions.Direct) {
                Indirect = false;
            }
            Create(relation.Host);
        }

        /// <summary>
        /// Every new destination starts as an empty array, which SetTarget or the Entry setters
        /// then fill.
        /// </summary>
        protected override void Create(IndirectObject host) {
            Assign(new ArrayAtom(), host);
        }

        /// <summary>
        /// The base assignment must succeed and the atom must also be an array, so a dictionary
        /// atom is refused.
        /// </summary>
        public override bool Assign(Atom atom, IndirectObject host) {
            return base.Assign(atom, host) && Atom is ArrayAtom;
        }

        public override void Validate(Validation validation) {
            try {
                // When Start refuses this element the method returns at once, but the finally
                // block still calls Finish, so every Start is paired with a Finish.
                if (!validation.Start(this)) {
                    return;
                }
                base.Validate(validation);
                validation.Start(am.bkh(-420791950));
                Element entryTarget = EntryTarget;
                if (entryTarget == null) {
                    validation.ReportMissingRequiredEntry();
                }
                if (entryTarget != null) {
                    // A page target is recorded as a PDF 1.0 feature and any other target as PDF
                    // 1.6. The target is then validated in turn, and exceptions are reported
                    // against this element rather than thrown.
                    validation.ReportEntryVersion(am.bkh(-420791950), (entryTarget is PageObjectElement) ? PDFVersion.PDF10 : PDFVersion.PDF16);
                    entryTarget.Validate(validation);
                }
                ValidationContext = validation;
            }
            catch(Exception exception) {
                validation.ReportException(this, exception);
            }
            finally {
                ValidationContext = null;
                validation.Finish(this);
            }
        }

        /// <summary>
        /// Clears the array first, so any earlier target and parameters are dropped; with
        /// DestinationType.None the array stays empty. A null page still adds a reference atom,
        /// only without a copied ID. The type name comes from ToString, so enum member names must
        /// match the strings GetDestinationType parses. For example, FitH on a page gives [ref,
        /// /FitH, 0].
        /// </summary>
        public void SetTarget(PageObjectElement page, DestinationType type) {
            ArrayAtom.Clear();
            if (type == DestinationType.None) {
                return;
            }
            RefAtom refAtom = new RefAtom();
            if (page != null) {
                refAtom.ID = page.Object.ID;
            }
            ArrayAtom.Add(refAtom);
            ArrayAtom.Add(new NameAtom(type.ToString()));
            // The parameter count follows the type: XYZ gets three zeros here and FitR four, the H
            // and V variants one zero, Fit and FitB none.
            switch (type) {
                case DestinationType.XYZ:
                case DestinationType.FitR:
                ArrayAtom.Add(new NumAtom(0));
                ArrayAtom.Add(new NumAtom(0));
                ArrayAtom.Add(new NumAtom(0));
                if (type == DestinationType.FitR) {
                    ArrayAtom.Add(new NumAtom(0));
                }
                break;
                case DestinationType.FitH:
                case DestinationType.FitV:
                case DestinationType.FitBH:
                case DestinationType.FitBV:
                ArrayAtom.Add(new NumAtom(0));
                break;
            }
        }

        /// <summary>
        /// Reads slot 0 through the destination-target factory and caches the result. The setter
        /// writes slot 0 and caches whatever SetElement returns.
        /// </summary>
        public Element EntryTarget {
            get {
                if (mEntryTarget == null) {
                    mEntryTarget = GetElement<Element>(0, true, ElementFactories.DestinationTargetFactory.Create);
                }
                return mEntryTarget;
            }
            set {
                mEntryTarget = SetElement<Element>(0, true, ElementFactories.DestinationTargetFactory.Create, value);
            }
        }

        public string EntryType {
            get { return GetName(ArrayAtom, 1); }
            set { SetName(ArrayAtom, 1, value); }
        }

        /// <summary>
        /// Parameter N is stored at array slot N+1, so the four parameters cover slots 2 to 5,
        /// after the target and the type name.
        /// </summary>
        public Double? EntryParameter1 {
            get { return GetReal(ArrayAtom, 2); }
            set { SetReal(ArrayAtom, 2, value); }
        }

        public Double? EntryParameter2 {
            get { return GetReal(ArrayAtom, 3); }
            set { SetReal(ArrayAtom, 3, value); }
        }

        public Double? EntryParameter3 {
            get { return GetReal(ArrayAtom, 4); }
            set { SetReal(ArrayAtom, 4, value); }
        }

        public Double? EntryParameter4 {
            get { return GetReal(ArrayAtom, 5); }
            set { SetReal(ArrayAtom, 5, value); }
        }


        /// <summary>
        /// Drops the cached target so that the next EntryTarget read goes back to the array.
        /// </summary>
        public override void ClearCache() {
            base.ClearCache();

            mEntryTarget = null;
        }

        /// <summary>
        /// Any atom that is not an array, including null, gives DestinationType.None.
        /// </summary>
        internal static DestinationType GetDestinationType(Atom atom, IndirectObject host) {
            if (atom is ArrayAtom) {
                return GetDestinationType(atom as ArrayAtom, host);
            }
            return DestinationType.None;
        }

        internal static DestinationType GetDestinationType(ArrayAtom array, IndirectObject host) {
            // verify minimum array length
            if (array != null && array.Count >= 2) {
                // Slot 1 is resolved through host, so a reference to the name is followed before
                // its type is checked.
                Atom typeAtom = host.Resolve(array[1]);
                
                if (typeAtom is NameAtom) {
                    return GetDestinationType((NameAtom)typeAtom, host);
                }
            }
            return DestinationType.None;
        }

        internal static DestinationType GetDestinationType(NameAtom atom, IndirectObject host) {
            string name = Atom.GetName(atom);
            if (name != null) {
                return GetDestinationType(name);
            }
            return DestinationType.None;
        }

        /// <summary>
        /// Matching is exact and case-sensitive. Null, empty or unknown names give None; for
        /// example "fit" gives None while "Fit" gives Fit.
        /// </summary>
        internal static DestinationType GetDestinationType(string name) {
            if (!string.IsNullOrEmpty(name)) {
                switch (name) {
                    case "XYZ": return DestinationType.XYZ;
                    case "Fit": return DestinationType.Fit;
                    case "FitH": return DestinationType.FitH;
                    case "FitV": return DestinationType.FitV;
                    case "FitR": return DestinationType.FitR;
                    case "FitB": return DestinationType.FitB;
                    case "FitBH": return DestinationType.FitBH;
                    case "FitBV": return DestinationType.FitBV;
                }
            }
            return DestinationType.None;
        }
    }
}
