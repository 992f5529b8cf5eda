/*
 * Represents one annotation dictionary derived from MarkupAnnotationElement, with typed properties
 * that each read or write one key of the underlying dictionary. Array and sub-dictionary entries
 * are fetched lazily into protected cache fields on first read. Setters replace the cache with
 * whatever the Set helpers hand back, and ClearCache drops every cache so later reads go back to
 * the dictionary. Validate walks the keys in a fixed order and calls validation.Start with each
 * key before checking it, so any report it raises is attached to that key. GetRequiredEntries and
 * GetEntryVersion add answers for this class's keys on top of the base class's answers.
 */
using System;
using System.Collections.Generic;

namespace WebAlvetor.ABCpdf13.Elements {
    public class PolylineAnnotationElement : MarkupAnnotationElement {

        /// <summary>
        /// Every other constructor chains here, so each instance starts out indirect unless the
        /// relation constructor's options say otherwise.
        /// </summary>
        public PolylineAnnotationElement ()
            : base () {
            Indirect = true;
        }

        /// <summary>
        /// Throws ArgumentException when Assign rejects the atom and host, so a constructor that
        /// returns has had Assign succeed.
        /// </summary>
        public PolylineAnnotationElement (WebAlvetor.ABCpdf13.Atoms.Atom atom, WebAlvetor.ABCpdf13.Objects.IndirectObject host)
            : this () {
            if (!Assign (atom, host)) {
                throw new ArgumentException (am.bkh(-420744256));
            }
        }

        public PolylineAnnotationElement (WebAlvetor.ABCpdf13.Objects.IndirectObject obj)
            : this () {
            if (!Assign (obj)) {
                throw new ArgumentException (am.bkh(-420744436));
            }
        }

        /// <summary>
        /// CreationOptions.Default changes nothing and leaves Indirect true from the parameterless
        /// constructor; only Indirect and Direct override it. The element is created in the
        /// relation's host, so a null relation throws NullReferenceException before anything is
        /// created.
        /// </summary>
        public PolylineAnnotationElement (Element relation, CreationOptions options = CreationOptions.Default)
            : this () {
            if (options == CreationOptions.Indirect) {
                Indirect = true;
            }
            if (options == CreationOptions.Direct) {
                Indirect = false;
            }
            Create (relation.Host);
        }

        public override Object Clone () {
            return Element.Clone<PolylineAnnotationElement> (this, Indirect);
        }

        /// <summary>
        /// These are cache fields for the array and dictionary entries. Each is null until its
        /// property's getter first runs and is set back to null by ClearCache, so a null field
        /// means "not read yet" rather than "absent". The attribute keeps them out of the
        /// debugger's variable view.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsableAttribute (System.Diagnostics.DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<double> mEntryVertices = null;
        [System.Diagnostics.DebuggerBrowsableAttribute (System.Diagnostics.DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<string> mEntryLE = null;
        [System.Diagnostics.DebuggerBrowsableAttribute (System.Diagnostics.DebuggerBrowsableState.Never)]
        protected BorderStyleElement mEntryBS = null;
        [System.Diagnostics.DebuggerBrowsableAttribute (System.Diagnostics.DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<double> mEntryIC = null;
        [System.Diagnostics.DebuggerBrowsableAttribute (System.Diagnostics.DebuggerBrowsableState.Never)]
        protected Element mEntryBE = null;
        [System.Diagnostics.DebuggerBrowsableAttribute (System.Diagnostics.DebuggerBrowsableState.Never)]
        protected MeasureElement mEntryMeasure = null;
        [System.Diagnostics.DebuggerBrowsableAttribute (System.Diagnostics.DebuggerBrowsableState.Never)]
        protected ArrayElement<Element> mEntryPath = null;

        /// <summary>
        /// Appends the two keys this class requires, the one read by EntrySubtype and the one read
        /// by EntryVertices, after whatever the base class has added.
        /// </summary>
        internal override void GetRequiredEntries (List<string> entries) {
            base.GetRequiredEntries (entries);
            entries.AddRange (new string[] {
                am.bkh(-420772616),
                am.bkh(-420783345),
            });
        }

        /// <summary>
        /// A non-default answer from the base class wins, so a key the base already dates is never
        /// re-dated here. A key that matches none of the branches returns default(PDFVersion).
        /// </summary>
        public override PDFVersion GetEntryVersion (string entry) {
            PDFVersion val = base.GetEntryVersion (entry);
            if (val != default(PDFVersion)) {
                return val;
            }
            else if (entry == am.bkh(-420772616)) {
                val = PDFVersion.PDF10;
            }
            else if (entry == am.bkh(-420783345)) {
                val = PDFVersion.PDF10;
            }
            else if (entry == am.bkh(-420795856)) {
                // Unlike the other keys, this answer is computed from the current EntryLE values.
                // Reading EntryLE here also fills its cache if it was empty.
                val = AnnotationElement.GetLineEndingVersion (this.EntryLE, PDFVersion.PDF10);
            }
            else if (entry == am.bkh(-420745682)) {
                val = PDFVersion.PDF10;
            }
            else if (entry == am.bkh(-420745689)) {
                val = PDFVersion.PDF14;
            }
            else if (entry == am.bkh(-420745700)) {
                val = PDFVersion.PDF10;
            }
            else if (entry == am.bkh(-420746532)) {
                val = PDFVersion.PDF16;
            }
            else if (entry == am.bkh(-420795654)) {
                val = PDFVersion.PDF17;
            }
            else if (entry == am.bkh(-420794723)) {
                val = PDFVersion.PDF20;
            }
            return val;
        }

        public override void Validate (Validation validation) {
            try {
                // Returning here still runs the finally block, so ValidationContext is cleared and
                // validation.Finish(this) is called even when Start declines this element.
                if (!validation.Start (this)) {
                    return;
                }
                base.Validate (validation);
                // Set only after base.Validate returns, so it is in place for this class's checks;
                // the finally block clears it again.
                this.ValidationContext = validation;

                validation.Start (am.bkh(-420772616));
                String entrySubtype = this.EntrySubtype;
                // A missing subtype is reported once, as missing. The null test in the next check
                // stops the same case from also being reported as a wrong value.
                if (entrySubtype == null) {
                    validation.ReportMissingRequiredEntry ();
                }
                if (entrySubtype != am.bkh(-420793846) && entrySubtype != null) {
                    validation.ReportIncorrectEntryValue (entrySubtype);
                }

                validation.Start (am.bkh(-420783345));
                IList<double> entryVertices = this.EntryVertices;
                if (entryVertices == null) {
                    validation.ReportMissingRequiredEntry ();
                }
                if (entryVertices != null) {
                    int cnt = entryVertices.Count;
                    mEntryVertices.ValidationContext = this.ValidationContext;
                    try {
                        for (int ix = 0; ix < cnt; ++ix) {
                            double entryVertices_ix = entryVertices[ix];
                        }
                    } finally {
                        mEntryVertices.ValidationContext = null;
                    }
                }

                validation.Start (am.bkh(-420795856));
                IList<String> entryLE = this.EntryLE;
                if (entryLE != null) {
                    int cnt = entryLE.Count;
                    // The array must hold exactly two names. A wrong count is reported with
                    // expected 2 and the actual count, but the loop below still checks every item.
                    // A three-item array therefore gives one count report plus one report per
                    // unlisted name.
                    if (cnt != 2) {
                        validation.ReportIncorrectNumberOfEntries (2, cnt);
                    }
                    mEntryLE.ValidationContext = this.ValidationContext;
                    try {
                        for (int ix = 0; ix < cnt; ++ix) {
                            String entryLE_ix = entryLE[ix];
                            // Each item must equal one of the ten accepted names; a null item
                            // fails this test but is not reported.
                            if (!(
                                entryLE_ix == am.bkh(-420795784) ||
                                entryLE_ix == am.bkh(-420795798) ||
                                entryLE_ix == am.bkh(-420795814) ||
                                entryLE_ix == am.bkh(-420795833) ||
                                entryLE_ix == am.bkh(-420795468) ||
                                entryLE_ix == am.bkh(-420793436) ||
                                entryLE_ix == am.bkh(-420745707) ||
                                entryLE_ix == am.bkh(-420746559) ||
                                entryLE_ix == am.bkh(-420795832) ||
                                entryLE_ix == am.bkh(-420795493)
                                )) {
                                if (entryLE_ix != null) {
                                    validation.ReportIncorrectEntryValue (entryLE_ix);
                                }
                            }
                        }
                    } finally {
                        mEntryLE.ValidationContext = null;
                    }
                }

                validation.Start (am.bkh(-420745682));
                BorderStyleElement entryBS = this.EntryBS;
                if (entryBS != null) {
                    entryBS.Validate (validation);
                }

                validation.Start (am.bkh(-420745689));
                IList<double> entryIC = this.EntryIC;
                // Each component must lie in the range 0 to 1, and both bounds are inclusive. So
                // 0.0 and 1.0 pass, while 1.5 or -0.2 is reported with its ToString text, which
                // follows the current culture.
                if (entryIC != null) {
                    int cnt = entryIC.Count;
                    mEntryIC.ValidationContext = this.ValidationContext;
                    try {
                        for (int ix = 0; ix < cnt; ++ix) {
                            double entryIC_ix = entryIC[ix];
                            if (entryIC_ix < 0.0) {
                                validation.ReportIncorrectEntryValue (entryIC_ix.ToString ());
                            }
                            if (entryIC_ix > 1.0) {
                                validation.ReportIncorrectEntryValue (entryIC_ix.ToString ());
                            }
                        }
                    } finally {
                        mEntryIC.ValidationContext = null;
                    }
                }

                validation.Start (am.bkh(-420745700));
                Element entryBE = this.EntryBE;
                if (entryBE != null) {
                    entryBE.Validate (validation);
                }

                validation.Start (am.bkh(-420746532));
                String entryIT = this.EntryIT;
                // A null value passes, so the key is optional; any other value must be one of the
                // three accepted names.
                if (!(
                    entryIT == am.bkh(-420783234) ||
                    entryIT == am.bkh(-420783251) ||
                    entryIT == am.bkh(-420783275) ||
                    entryIT == null
                    )) {
                    validation.ReportIncorrectEntryValue (entryIT);
                }

                validation.Start (am.bkh(-420795654));
                MeasureElement entryMeasure = this.EntryMeasure;
                if (entryMeasure != null) {
                    entryMeasure.Validate (validation);
                }

                validation.Start (am.bkh(-420794723));
                ArrayElement<Element> entryPath = this.EntryPath;
                if (entryPath != null) {
                    int cnt = entryPath.Count;
                    mEntryPath.ValidationContext = this.ValidationContext;
                    try {
                        for (int ix = 0; ix < cnt; ++ix) {
                            Element entryPath_ix = entryPath[ix];
                            // Null items in the array are skipped; every other item validates
                            // itself against the same validation object.
                            if (entryPath_ix != null) {
                                entryPath_ix.Validate (validation);
                            }
                        }
                    } finally {
                        mEntryPath.ValidationContext = null;
                    }
                }
            } catch (Exception ex) {
                validation.ReportException (this, ex);
            } finally {
                this.ValidationContext = null;
                validation.Finish (this);
            }
        }

        /// <summary>
        /// Reads the array on first access and keeps it in mEntryVertices. Later reads return the
        /// cached array without touching the dictionary until ClearCache or a set replaces it.
        /// </summary>
        public IList<double> EntryVertices {
            get {
                if (mEntryVertices == null) {
                    mEntryVertices = this.GetAtomicArrayElement<double> (am.bkh(-420783345), false, AtomicTypes.Numbers);
                }
                return mEntryVertices;
            }
            set {
                // The old cache is handed to the helper and its return value becomes the new
                // cache, so later reads return what this call produced rather than re-reading the
                // key.
                mEntryVertices = this.SetAtomicArrayElement<double> (am.bkh(-420783345), AtomicTypes.Numbers, mEntryVertices, value);
            }
        }

        public IList<String> EntryLE {
            get {
                if (mEntryLE == null) {
                    mEntryLE = this.GetAtomicArrayElement<string> (am.bkh(-420795856), false, AtomicTypes.Names);
                }
                return mEntryLE;
            }
            set {
                mEntryLE = this.SetAtomicArrayElement<string> (am.bkh(-420795856), AtomicTypes.Names, mEntryLE, value);
            }
        }

        public BorderStyleElement EntryBS {
            get {
                if (mEntryBS == null) {
                    mEntryBS = this.GetElement<BorderStyleElement> (am.bkh(-420745682), false);
                }
                return mEntryBS;
            }
            set {
                mEntryBS = this.SetElement<BorderStyleElement> (am.bkh(-420745682), false, null, value);
            }
        }

        public IList<double> EntryIC {
            get {
                if (mEntryIC == null) {
                    mEntryIC = this.GetAtomicArrayElement<double> (am.bkh(-420745689), false, AtomicTypes.Numbers);
                }
                return mEntryIC;
            }
            set {
                mEntryIC = this.SetAtomicArrayElement<double> (am.bkh(-420745689), AtomicTypes.Numbers, mEntryIC, value);
            }
        }

        public Element EntryBE {
            get {
                if (mEntryBE == null) {
                    mEntryBE = this.GetElement<Element> (am.bkh(-420745700), false);
                }
                return mEntryBE;
            }
            set {
                mEntryBE = this.SetElement<Element> (am.bkh(-420745700), false, null, value);
            }
        }

        /// <summary>
        /// Not cached: each get and set goes straight to the dictionary, so there is no field for
        /// ClearCache to reset.
        /// </summary>
        public override String EntryIT {
            get {
                return this.GetName (am.bkh(-420746532));
            }
            set {
                this.SetName (am.bkh(-420746532), value);
            }
        }

        public MeasureElement EntryMeasure {
            get {
                if (mEntryMeasure == null) {
                    // The entry is built through ElementFactories.MeasureElementFactory, both when
                    // read here and when written by the setter.
                    mEntryMeasure = this.GetElement<MeasureElement> (am.bkh(-420795654), false, ElementFactories.MeasureElementFactory);
                }
                return mEntryMeasure;
            }
            set {
                mEntryMeasure = this.SetElement<MeasureElement> (am.bkh(-420795654), false, ElementFactories.MeasureElementFactory, value);
            }
        }

        public ArrayElement<Element> EntryPath {
            get {
                if (mEntryPath == null) {
                    // Items are built through ElementFactories.AutodetectFactory and typed only as
                    // Element, which is why Validate calls each item's own Validate.
                    mEntryPath = this.GetArrayElement<Element> (am.bkh(-420794723), false, false, false, ElementFactories.AutodetectFactory);
                }
                return mEntryPath;
            }
            set {
                mEntryPath = this.SetArrayElement<Element> (am.bkh(-420794723), false, false, false, ElementFactories.AutodetectFactory, value);
            }
        }

        /// <summary>
        /// Calls the base first, then drops every cache field of this class so the next read of
        /// each property fetches its entry again.
        /// </summary>
        public override void ClearCache () {
            base.ClearCache ();
            mEntryVertices = null;
            mEntryLE = null;
            mEntryBS = null;
            mEntryIC = null;
            mEntryBE = null;
            mEntryMeasure = null;
            mEntryPath = null;
        }
    }
}
