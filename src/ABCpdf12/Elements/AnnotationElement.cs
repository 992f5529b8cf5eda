/*
 * Wraps a PDF annotation dictionary as an Element whose atom must be a DictAtom, with each
 * dictionary entry exposed as a typed property. Entries that hold nested elements are built on
 * first read, then cached in protected fields until a setter replaces them or ClearCache drops
 * them; name, string and number entries are read straight from the dictionary each time. Validate
 * walks the entries in a fixed order, calling validation.Start with each entry name before
 * checking it or handing it to the nested element's own Validate. GetEntryVersion maps entry names
 * to the PDF version that introduced them, and the static helpers fold line-ending style names
 * into a version flag set.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Text;
using System.Diagnostics;

using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;
using WebAlvetor.ABCpdf12.Operators;
using WebAlvetor.ABCpdf12.Graphics;

namespace WebAlvetor.ABCpdf12.Elements {

	// 12.5.2 Annotation Dictionaries

	// 12.5.1 Basic Annotation Fields

    public class AnnotationElement : Element {


		// entries

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected RectangleElement mEntryRect;

		/// <summary>
		/// Cached wrapper for the P entry; its getter and setter pass true as the second argument,
		/// where the Rect and AP accessors pass false.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected PageObjectElement mEntryP;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AppearanceElement mEntryAP;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<Element> mEntryBorder;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryC;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Element mEntryOC;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<FileSpecificationElement> mEntryAF;

        /// <summary>
        /// New annotations start as indirect objects; the relation constructor can switch this off
        /// through CreationOptions.Direct.
        /// </summary>
        public AnnotationElement()
            : base() {

            Indirect = true;
        }

        /// <summary>
        /// Throws ArgumentException when Assign fails, either because the base class rejects the
        /// atom or because the atom is not a dictionary.
        /// </summary>
        public AnnotationElement(Atom atom, IndirectObject host)
            : this() {

            if (!Assign(atom, host)) {
                throw new ArgumentException("Element cannot be deserialized from atom.");
            }
        }

        public AnnotationElement(IndirectObject obj)
            : this() {

            if (!Assign(obj)) {
                throw new ArgumentException("Element cannot be deserialized from indirect object.");
            }
        }

        /// <summary>
        /// CreationOptions.Default changes nothing, so the Indirect value set by this() stays true;
        /// only Indirect or Direct change it. Only relation.Host is used, to create the element in
        /// the same host.
        /// </summary>
        public AnnotationElement(Element relation, CreationOptions options = CreationOptions.Default)
            : this() {

            if (options == CreationOptions.Indirect) {
                Indirect = true;
            }
            if (options == CreationOptions.Direct) {
                Indirect = false;
            }

            Create(relation.Host);
        }

        public override bool Assign(Atom atom, IndirectObject host) {

            // Short-circuits, so the dictionary type check runs only after the base assignment
            // succeeds.
            return base.Assign(atom, host)
                    && this.Atom is DictAtom;
        }

        public override object Clone() {

            // Passes the current Indirect setting so the copy keeps the same direct or indirect
            // form.
            return Element.Clone<AnnotationElement>(this, Indirect);
        }


		/// <summary>
		/// Appends these names after whatever the base class added; duplicates are not filtered.
		/// </summary>
		internal override void GetRequiredEntries(List<String> entries) {

            base.GetRequiredEntries(entries);
			entries.AddRange(new string[] {
				"Subtype",
				"Rect",
				"P",
				"AS",
				"StructParent",
				"Page",
			});
		}

		public override PDFVersion GetEntryVersion(String entry) {

			PDFVersion v;

			// A non-zero version from the base class wins over the table below. For example, if
			// the base returns 0 for "NM", the switch returns PDF14.
			v = base.GetEntryVersion(entry);
			if (v != 0) {
				return v;
			}

			switch (entry) {
				case "Type" : return PDFVersion.PDF10;
				case "Subtype" : return PDFVersion.PDF10;
				case "Rect" : return PDFVersion.PDF10;
				case "Contents" : return PDFVersion.PDF10;
				case "P" : return PDFVersion.PDF13;
				case "NM" : return PDFVersion.PDF14;
				case "M" : return PDFVersion.PDF11;
				case "F" : return PDFVersion.PDF11;
				// AP is the only entry whose version depends on this annotation's current content;
				// see GetAppearanceVersion.
				case "AP" : return GetAppearanceVersion(PDFVersion.PDF12);
				case "AS" : return PDFVersion.PDF12;
				case "Border" : return PDFVersion.PDF10;
				case "C" : return PDFVersion.PDF11;
				case "StructParent" : return PDFVersion.PDF13;
				case "OC" : return PDFVersion.PDF15;
				case "Page" : return PDFVersion.PDF10;
				case "AF" : return PDFVersion.PDF20;
				case "ca" : return PDFVersion.PDF20;
				case "CA" : return PDFVersion.PDF20;
				case "BM" : return PDFVersion.PDF20;
				case "Lang" : return PDFVersion.PDF20;
			}

			// Names that are not listed fall through and return the base result, which is 0 at
			// this point.
			return v;
		}

        /// <summary>
        /// Folds every name in the list into version in turn; a null list returns version
        /// unchanged. For example, ["Square", "Slash"] yields version | PDF15 | PDF16.
        /// </summary>
        protected internal static PDFVersion GetLineEndingVersion(IList<String> vs, PDFVersion version) {

            if (vs != null) {
                foreach (String v in vs) {
                    version = GetLineEndingVersion(v, version);
                }
            }

            return version;
        }

        /// <summary>
        /// Versions are combined with |, so the result acts as a set of flags. Names other than the
        /// four listed, such as "None", leave it unchanged.
        /// </summary>
        protected internal static PDFVersion GetLineEndingVersion(String v, PDFVersion version) {

            switch (v) {
                case "Diamond":
                case "Square":
                case "Circle": {
                        version |= PDFVersion.PDF15;
                        break;
                    }
                case "Slash": {
                        version |= PDFVersion.PDF16;
                        break;
                    }
            }

            return version;
        }

        public override void Validate(Validation validation) {

            // Exceptions are caught and passed to validation.ReportException instead of
            // propagating. The finally block runs even when Start returns false, so Finish is
            // reached on that path too.
            try {

                if (!validation.Start(this)) {
                    return;
                }

                base.Validate(validation);


                // Set for the whole walk so that checks such as the indirect-object test on P can
                // report through it; it is reset to null in finally.
                ValidationContext = validation;

                String s;

                // Type

                validation.Start("Type");

                s = EntryType;

                // Type may be absent; only a present value other than Annot is reported.
                if (s != null && s != "Annot") {
                    validation.ReportIncorrectEntryValue(s);
                }

                // Subtype

                validation.Start("Subtype");
                if (EntrySubtype == null) {
                    validation.ReportMissingRequiredEntry();
                }

                // Rect

                validation.Start("Rect");

                RectangleElement re = EntryRect;
                if (re == null) {
                    validation.ReportMissingRequiredEntry();
                }
                if (re != null) {
                    re.Validate(validation);
                }

                // Contents

                validation.Start("Contents");

                // Contents, NM, M, F, AS, StructParent, Page, ca, CA and Lang are only read under
                // their own Start call; nothing is reported for any value they hold.
                s = EntryContents;

                // P

                validation.Start("P");

                PageObjectElement pge = EntryP;
                if (pge != null) {

                    // P has to be held by reference; a null Ref means the page dictionary is
                    // stored directly inside the annotation.
                    if (pge.Ref == null && ValidationContext != null) {
                        ValidationContext.ReportNotIndirectObject();
                    }

                    pge.Validate(validation);
                }

                // NM

                validation.Start("NM");

                s = EntryNM;

                // M

                validation.Start("M");

                s = EntryM;

                // F

                validation.Start("F");

                int? i;

                i = EntryF;

                // AP

                validation.Start("AP");

                AppearanceElement ape = EntryAP;
                if (ape != null) {
                    ape.Validate(validation);
                }

                // AS

                validation.Start("AS");

                s = EntryAS;

                // Border

                validation.Start("Border");

                ArrayElement<Element> be = EntryBorder;
                if (be != null) {

                    Element e;

                    int c = be.Count;
                    try {

                        // mEntryBorder is the same object as be, because the EntryBorder getter
                        // caches it in that field. Its context is cleared in finally even when an
                        // item's Validate throws.
                        mEntryBorder.ValidationContext = this.ValidationContext;
                        for (int n = 0; n < c; n++) {

                            e = be[n];
                            if (e != null) {
                                e.Validate(validation);
                            }
                        }
                    } finally {
                        mEntryBorder.ValidationContext = null;
                    }
                }

                // C

                validation.Start("C");

                // Each colour component must lie between 0 and 1 inclusive. For [0.5, 1.2, -0.1],
                // "1.2" and "-0.1" are each reported once and 0.5 passes.
                IList<double> ar = EntryC;
                if (ar != null) {

                    double r;

                    int c = ar.Count;
                    try {

                        mEntryC.ValidationContext = this.ValidationContext;
                        for (int n = 0; n < c; n++) {

                            r = ar[n];

                            if (r < 0) {
                                validation.ReportIncorrectEntryValue(r.ToString());
                            }

                            if (r > 1) {
                                validation.ReportIncorrectEntryValue(r.ToString());
                            }
                        }

                    } finally {
                        mEntryC.ValidationContext = null;
                    }
                }

                // StructParent

                validation.Start("StructParent");

                i = EntryStructParent;

                // OC

                validation.Start("OC");

                Element oc = EntryOC;
                if (oc != null) {
                    oc.Validate(validation);
                }

                // Page

                validation.Start("Page");

                i = EntryPage;

                // AF

                validation.Start("AF");

                ArrayElement<FileSpecificationElement> fse = EntryAF;
                if (fse != null) {

                    FileSpecificationElement e;

                    int c = fse.Count;
                    try {

                        mEntryAF.ValidationContext = this.ValidationContext;
                        for (int n = 0; n < c; n++) {

                            e = fse[n];
                            if (e != null) {
                                e.Validate(validation);
                            }
                        }
                    } finally {
                        mEntryAF.ValidationContext = null;
                    }
                }

                // ca

                validation.Start("ca");

                double? d;
                d = Entry_ca;

                // CA

                validation.Start("CA");

                d = EntryCA;

                // BM

                validation.Start("BM");

                s = EntryBM;

                // Only the listed blend mode names and an absent entry (null) pass; any other name
                // is reported as an incorrect value.
                switch (s) {
                    case "Normal":
                    case "Multiply":
                    case "Screen":
                    case "Overlay":
                    case "Darken":
                    case "Lighten":
                    case "ColorDodge":
                    case "ColorBurn":
                    case "HardLight":
                    case "SoftLight":
                    case "Difference":
                    case "Exclusion":
                    case "Hue":
                    case "Saturation":
                    case "Color":
                    case "Luminosity":
                    case null: {
                            break;
                        }
                    default: {
                            validation.ReportIncorrectEntryValue(s);
                            break;
                        }
                }

                // Lang

                validation.Start("Lang");
                s = EntryLang;

            } catch (Exception e) {

                // The exception is recorded against this element, and the finally block still
                // clears the context and calls Finish.
                validation.ReportException(this, e);

            } finally {
                ValidationContext = null;
                validation.Finish(this);
            }
        }

        /// <summary>
        /// Returns a unchanged when AP is present, when Subtype is Circle or Square, or when Rect
        /// is missing or has zero width or height. Otherwise it adds the PDF20Deprecated flag. For
        /// example, with no AP, Subtype "Text" and Rect [0 0 100 50] the result is a |
        /// PDF20Deprecated, while Rect [0 0 0 50] returns a.
        /// </summary>
        private PDFVersion GetAppearanceVersion(PDFVersion a) {
            if (EntryAP != null) {
                return a;
            }
            String s = EntrySubtype;
            if (s == "Circle" || s == "Square" || s == "Square") {
                return a;
            }
            RectangleElement re = EntryRect;
            // Elements 0 and 2 are the x coordinates and 1 and 3 the y coordinates. They are
            // compared through NumAtom.Encode rather than as doubles.
            if (re == null || NumAtom.Encode(re.Elements[0]) == NumAtom.Encode(re.Elements[2]) || NumAtom.Encode(re.Elements[1]) == NumAtom.Encode(re.Elements[3])) {
                return a;
            }
            return a | PDFVersion.PDF20Deprecated;
        }

		public string EntryType {
			get {
				return this.GetName("Type");
			}
			set {
				this.SetName("Type", value);
			}
		}

		// Subtype

		public string EntrySubtype {
			get {
				return this.GetName("Subtype");
			}
			set {
				this.SetName("Subtype", value);
			}
		}

		// Rect

		public RectangleElement EntryRect {
			get {

				// Lazy lookup: once a wrapper is found it is reused until ClearCache or the setter
				// runs. While the entry is absent the field stays null, so every read repeats the
				// lookup.
				if (mEntryRect == null) {
					mEntryRect = GetElement<RectangleElement>("Rect", false);
				}

				return mEntryRect;
			}
			set {
				// Stores the wrapper that SetElement returns, keeping the cache in step with the
				// dictionary.
				mEntryRect = SetElement<RectangleElement>("Rect", false, null, value);
			}
		}

		// Contents

		public string EntryContents {
			get {
				return this.GetString("Contents");
			}
			set {
				this.SetString("Contents", value);
			}
		}

		// P

		public PageObjectElement EntryP {
			get {

				if (mEntryP == null) {
					mEntryP = GetElement<PageObjectElement>("P", true);
				}

				return mEntryP;
			}
			set {
				mEntryP = SetElement<PageObjectElement>("P", true, null, value);
			}
		}

		// NM

		public string EntryNM {
			get {
				return this.GetString("NM");
			}
			set {
				this.SetString("NM", value);
			}
		}

		// M

		public string EntryM {
			get {
				return this.GetString("M");
			}
			set {
				this.SetString("M", value);
			}
		}

		// F

		public int? EntryF {
			get {
				return this.GetNum("F");
			}
			set {
				this.SetNum("F", value);
			}
		}

		// AP

		public AppearanceElement EntryAP {
			get {

				if (mEntryAP == null) {
					mEntryAP = GetElement<AppearanceElement>("AP", false);
				}

				return mEntryAP;
			}
			set {
				mEntryAP = SetElement<AppearanceElement>("AP", false, null, value);
			}
		}

		// AS

		public string EntryAS {
			get {
				return this.GetName("AS");
			}
			set {
				this.SetName("AS", value);
			}
		}

		// Border

		public ArrayElement<Element> EntryBorder {
			get {

				if (mEntryBorder == null) {
					// Border items may be of mixed kinds, so the autodetect factory picks a
					// wrapper type for each item.
					mEntryBorder = GetArrayElement<Element>("Border", false, false, false, ElementFactories.AutodetectFactory);
				}

				return mEntryBorder;
			}
			set {
				mEntryBorder = SetArrayElement<Element>("Border", false, false, false, ElementFactories.AutodetectFactory, value);
			}
		}

		// C

		public IList<double> EntryC {
			get {

				if (mEntryC == null) {
					mEntryC = GetAtomicArrayElement<double>("C", false, AtomicTypes.Numbers);
				}

				return mEntryC;
			}
			set {
				// The current cached array is passed in, and the returned array becomes the new
				// cache.
				mEntryC = SetAtomicArrayElement<double>("C", AtomicTypes.Numbers, mEntryC, value);
			}
		}

		// StructParent

		public int? EntryStructParent {
			get {
				return this.GetNum("StructParent");
			}
			set {
				this.SetNum("StructParent", value);
			}
		}

		// OC

		public Element EntryOC {
			get {

				if (mEntryOC == null) {

					Atom a;
					a = DictAtom["OC"];

					Atom b;
					// Resolves the raw OC atom through the host before inspecting it; if nothing
					// resolves, the field stays null and the lookup is repeated on the next read.
					b = Host.Resolve(a);

					if (b != null) {

						// Only a dictionary whose Type is the name OCG becomes an
						// OptionalContentGroupElement. Any other resolved atom, including a
						// dictionary with no Type, is wrapped as an
						// OptionalContentMembershipElement.
						if (b is DictAtom && ((DictAtom)b)["Type"] is NameAtom && ((NameAtom)((DictAtom)b)["Type"]).Text == "OCG") {
							mEntryOC = GetElement<OptionalContentGroupElement>("OC", false);
						} else {
							mEntryOC = GetElement<OptionalContentMembershipElement>("OC", false);
						}
					}
				}

				return mEntryOC;
			}
			set {
				// Chooses the typed SetElement overload from the value's runtime type. Other
				// non-null elements go through the autodetect factory, and null clears the entry
				// with no factory.
				if (value is OptionalContentGroupElement) {
					mEntryOC = SetElement<OptionalContentGroupElement>("OC", false, null, value as OptionalContentGroupElement);
				} else if (value is OptionalContentMembershipElement) {
					mEntryOC = SetElement<OptionalContentMembershipElement>("OC", false, null, value as OptionalContentMembershipElement);
				} else if (value != null) {
					mEntryOC = SetElement<Element>("OC", false, ElementFactories.AutodetectFactory, value);
				} else {
					mEntryOC = SetElement<Element>("OC", false, null, null);
				}
			}
		}

		// Page

		public int? EntryPage {
			get {
				return this.GetNum("Page");
			}
			set {
				this.SetNum("Page", value);
			}
		}

		// AF

		public ArrayElement<FileSpecificationElement> EntryAF {
			get {

				if (mEntryAF == null) {
					// Each AF item is built by the file specification factory, so the items come
					// back typed as FileSpecificationElement.
					mEntryAF = GetArrayElement<FileSpecificationElement>("AF", false, false, false, ElementFactories.FileSpecificationFactory);
				}

				return mEntryAF;
			}
			set {
				mEntryAF = SetArrayElement<FileSpecificationElement>("AF", false, false, false, ElementFactories.FileSpecificationFactory, value);
			}
		}

		// ca

		public double? Entry_ca {
			get {
				return this.GetReal("ca");
			}
			set {
				this.SetReal("ca", value);
			}
		}

		// CA

		public double? EntryCA {
			get {
				return this.GetReal("CA");
			}
			set {
				this.SetReal("CA", value);
			}
		}

		// BM

		public string EntryBM {
			get {
				return this.GetName("BM");
			}
			set {
				this.SetName("BM", value);
			}
		}

		// Lang

		public string EntryLang {
			get {
				return this.GetString("Lang");
			}
			set {
				this.SetString("Lang", value);
			}
		}

		/// <summary>
		/// Drops every cached nested wrapper so the next getter rebuilds it from the dictionary.
		/// Scalar entries are read directly and have no cache to reset, but any new cached field
		/// needs to be cleared here.
		/// </summary>
		public override void ClearCache() {

			base.ClearCache();

			mEntryRect = null;
			mEntryP = null;
			mEntryAP = null;
			mEntryBorder = null;
			mEntryC = null;
			mEntryOC = null;
			mEntryAF = null;
		}
	}

}
