/*
 * Wraps a PDF annotation dictionary and gives typed access to its entries. The Entry properties
 * read and write keys of the underlying dictionary atom. The ones that return element wrappers
 * build them on first read and keep them in the protected fields until the setter replaces them or
 * ClearCache drops them. GetEntryVersion and its helpers report which PDF version each key needs,
 * OR-ing flags where the answer depends on content. Validate walks the entries in a fixed order,
 * setting the current key on the Validation object before each check so that any problem it
 * reports is attached to that key.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;
using WebAlvetor.ABCpdf13.Operations;

namespace WebAlvetor.ABCpdf13.Elements
{
    public class AnnotationElement : Element
    {
        /// <summary>
        /// These fields cache the wrappers built by the matching Entry getters, so repeated reads
        /// return the same instance. They stay valid only while the dictionary is changed through
        /// these properties, and ClearCache resets all of them.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected RectangleElement mEntryRect;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected PageObjectElement mEntryP;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected AppearanceElement mEntryAP;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected ArrayElement<Element> mEntryBorder;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<double> mEntryC;
        /// <summary>
        /// Typed as Element because the OC getter may store either an OptionalContentGroupElement
        /// or an OptionalContentMembershipElement here.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected Element mEntryOC;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected ArrayElement<FileSpecificationElement> mEntryAF;

        /// <summary>
        /// Marks a new annotation as indirect by default; every other constructor chains here
        /// first, so Indirect is true unless later overridden.
        /// </summary>
        public AnnotationElement()
        {
            base.Indirect = true;
        }

        /// <summary>
        /// Wraps an existing atom and throws ArgumentException when Assign rejects it, for instance
        /// when the atom is not a dictionary.
        /// </summary>
        public AnnotationElement(Atom atom, IndirectObject host) : this()
        {
            if (!Assign(atom, host))
            {
                throw new ArgumentException("Atom is not valid for this element");
            }
        }

        /// <summary>
        /// Wraps an existing indirect object, with the same rejection rule as the atom constructor.
        /// </summary>
        public AnnotationElement(IndirectObject obj) : this()
        {
            if (!Assign(obj))
            {
                throw new ArgumentException("Atom is not valid for this element");
            }
        }

        /// <summary>
        /// Creates a fresh dictionary in the same host as relation. Only an explicit Indirect or
        /// Direct option changes the default set by this(), and a null relation throws when its
        /// Host is read.
        /// </summary>
        public AnnotationElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
        {
            if (options == CreationOptions.Indirect)
            {
                Indirect = true;
            }
            if (options == CreationOptions.Direct)
            {
                Indirect = false;
            }
            Create(relation.Host);
        }

        /// <summary>
        /// Succeeds only when the base accepts the atom and the atom is a DictAtom; a false result
        /// is what makes the constructors throw.
        /// </summary>
        public override bool Assign(Atom atom, IndirectObject host)
        {
            return base.Assign(atom, host) && Atom is DictAtom;
        }
        public override object Clone()
        {
            // Copies through the shared generic helper, passing the current Indirect setting so
            // the clone keeps this annotation's storage mode.
            return Element.Clone<AnnotationElement>(this, Indirect);
        }
        internal override void GetRequiredEntries(List<string> entries)
        {
            // Keeps the base list first, then appends these six keys; duplicates already in the
            // list are not removed.
            base.GetRequiredEntries(entries);
            entries.AddRange(new string[] { "Subtype", "Rect", "P", "AS", "StructParent", "Page" });
        }
        /// <summary>
        /// A nonzero result from the base wins. Otherwise known keys map to a fixed version, and
        /// any other key returns the base value of 0. For example "OC" gives PDF15, while "AP" is
        /// computed from the Rect and Subtype entries.
        /// </summary>
        public override PDFVersion GetEntryVersion(string entry)
        {
            PDFVersion v = base.GetEntryVersion(entry);
            if (v != 0) return v;

            switch (entry)
            {
                case "Type": return PDFVersion.PDF10;
                case "Subtype": return PDFVersion.PDF10;
                case "Rect": return PDFVersion.PDF10;
                case "Border": return PDFVersion.PDF10;
                case "P": return PDFVersion.PDF13;
                case "CA": return PDFVersion.PDF20;
                case "M": return PDFVersion.PDF11;
                case "F": return PDFVersion.PDF11;
                case "AP": return GetAppearanceVersion(PDFVersion.PDF12);
                case "AS": return PDFVersion.PDF12;
                case "C": return PDFVersion.PDF11;
                case "StructParent": return PDFVersion.PDF13;
                case "Contents": return PDFVersion.PDF10;
                case "NM": return PDFVersion.PDF14;
                case "OC": return PDFVersion.PDF15;
                case "Page": return PDFVersion.PDF10;
                case "AF": return PDFVersion.PDF20;
                case "ca": return PDFVersion.PDF20;
                case "BM": return PDFVersion.PDF20;
                case "Lang": return PDFVersion.PDF20;
            }
            return v;
        }
        /// <summary>
        /// Folds every line-ending name into version, so ["Circle", "RClosedArrow"] yields version
        /// | PDF15 | PDF16; a null list returns version unchanged.
        /// </summary>
        protected internal static PDFVersion GetLineEndingVersion(IList<string> vs, PDFVersion version)
        {
            if (vs != null)
            {
                foreach (string v in vs)
                {
                    version = GetLineEndingVersion(v, version);
                }
            }
            return version;
        }
        /// <summary>
        /// Only these four names add a flag; any other name, such as an unlisted ending style,
        /// returns version as passed in.
        /// </summary>
        protected internal static PDFVersion GetLineEndingVersion(string v, PDFVersion version)
        {
            if (v == "Circle" || v == "Diamond" || v == "Square")
            {
                version |= PDFVersion.PDF15;
            }
            else if (v == "RClosedArrow")
            {
                version |= PDFVersion.PDF16;
            }
            return version;
        }
        /// <summary>
        /// Any exception thrown by an entry read or check is caught and passed to ReportException,
        /// which skips validation of every later entry. The finally block runs even on the early
        /// return when Start(this) is false, so Finish and the context reset always happen.
        /// </summary>
        public override void Validate(Validation validation)
        {
            try
            {
                if (!validation.Start(this)) return;

                base.Validate(validation);

                // Lets nested wrappers and the P check report through the same Validation while
                // this annotation is being checked.
                ValidationContext = validation;

                validation.Start("Type");
                {
                    string s = EntryType;
                    // Type is optional, so only a value other than "Annot" is reported; a missing
                    // Type passes.
                    if (s != null && s != "Annot")
                    {
                        validation.ReportIncorrectEntryValue(s);
                    }
                }
                validation.Start("Subtype");
                {
                    if (EntrySubtype == null)
                    {
                        validation.ReportMissingRequiredEntry();
                    }
                }
                validation.Start("Rect");
                RectangleElement er = EntryRect;
                if (er == null)
                {
                    validation.ReportMissingRequiredEntry();
                }
                if (er != null)
                {
                    er.Validate(validation);
                }

                validation.Start("Contents");
                // The read is done only so that a failure while decoding the entry is raised
                // inside the try and reported under the current key.
                _ = EntryContents;

                validation.Start("P");
                {
                    PageObjectElement p = EntryP;
                    if (p != null)
                    {
                        // P must be stored as an indirect reference; a null Ref means the page
                        // dictionary was written inline.
                        if (p.Ref == null && ValidationContext != null)
                        {
                            ValidationContext.ReportNotIndirectObject();
                        }
                        p.Validate(validation);
                    }
                }

                validation.Start("NM");
                _ = EntryNM;

                validation.Start("M");
                _ = EntryM;

                validation.Start("F");
                // ToString on a null int? returns an empty string without throwing, so this line
                // only forces the read of F.
                EntryF.ToString();

                validation.Start("AP");
                {
                    AppearanceElement a = EntryAP;
                    if (a != null)
                    {
                        a.Validate(validation);
                    }
                }
                validation.Start("AS");
                _ = EntryAS;

                validation.Start("Border");
                {
                    ArrayElement<Element> border = EntryBorder;
                    if (border != null)
                    {
                        // border is the same instance as mEntryBorder, because the getter returns
                        // its cache, so the context set on the field applies to the array being
                        // walked.
                        int l = border.Count;
                        try
                        {
                            mEntryBorder.ValidationContext = ValidationContext;
                            for (int i = 0; i < l; i++)
                            {
                                Element borderContent = border[i];
                                if (borderContent != null)
                                {
                                    borderContent.Validate(validation);
                                }
                            }
                        }
                        finally
                        {
                            mEntryBorder.ValidationContext = null;
                        }
                    }
                }
                validation.Start("C");
                {
                    // Each color component must lie in 0..1 inclusive; for [0, 0.5, 1.2] only
                    // "1.2" is reported. The number of components is not checked here.
                    IList<double> c = EntryC;
                    if (c != null)
                    {
                        int l = c.Count;
                        try
                        {
                            mEntryC.ValidationContext = ValidationContext;
                            for (int i = 0; i < l; i++)
                            {
                                double clr = c[i];
                                if (clr < 0)
                                {
                                    validation.ReportIncorrectEntryValue(clr.ToString());
                                }
                                if (clr > 1)
                                {
                                    validation.ReportIncorrectEntryValue(clr.ToString());
                                }
                            }
                        }
                        finally
                        {
                            mEntryC.ValidationContext = null;
                        }
                    }
                }
                validation.Start("StructParent");
                // Forces the read of StructParent, so a decoding failure is reported under this
                // key.
                EntryStructParent.ToString();

                validation.Start("OC");
                {
                    // The getter decides whether OC is wrapped as a group or as a membership
                    // dictionary before Validate is called on it.
                    Element oc = EntryOC;
                    if (oc != null)
                    {
                        if (oc != null)
                        {
                            oc.Validate(validation);
                        }
                    }
                }
                validation.Start("Page");
                // Forces the read of Page in the same way as StructParent.
                EntryPage.ToString();

                validation.Start("AF");
                {
                    ArrayElement<FileSpecificationElement> af = EntryAF;
                    if (af != null)
                    {
                        int l = af.Count;
                        try
                        {
                            // As with Border, af is the cached mEntryAF, so each file
                            // specification validates under this annotation's context.
                            mEntryAF.ValidationContext = ValidationContext;
                            for (int i = 0; i < l; i++)
                            {
                                FileSpecificationElement file = af[i];
                                if (file != null)
                                {
                                    file.Validate(validation);
                                }
                            }
                        }
                        finally
                        {
                            mEntryAF.ValidationContext = null;
                        }
                    }
                }
                validation.Start("ca");
                Entry_ca.ToString();

                validation.Start("CA");
                EntryCA.ToString();

                validation.Start("BM");
                // A missing BM passes; any name outside the listed blend modes is reported with
                // its value.
                string bm = EntryBM;
                if (bm != null)
                {
                    switch (bm)
                    {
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
                        case "Compatible":
                            break;
                        default:
                            validation.ReportIncorrectEntryValue(bm);
                            break;
                    }
                }

                validation.Start("Lang");
                _ = EntryLang;

            }
            catch (Exception e)
            {
                validation.ReportException(this, e);
            }
            finally
            {
                // Clears the context before Finish so that nested wrappers do not keep reporting
                // to this Validation after the walk.
                ValidationContext = null;
                validation.Finish(this);
            }
        }
        /// <summary>
        /// Returns a unchanged when AP is present, when the subtype is Link, Popup or Widget, or
        /// when there is no Rect. Otherwise it compares the encoded x pair (0 and 2) and y pair (1
        /// and 3) of the Rect. When both differ it adds PDF20Deprecated, so a Text annotation with
        /// Rect [0 0 100 50] and no AP gives PDF12 | PDF20Deprecated, while [10 10 10 50] gives
        /// PDF12. The indexing expects four elements.
        /// </summary>
        private PDFVersion GetAppearanceVersion(PDFVersion a)
        {
            if (EntryAP != null) return a;
            string subType = this.EntrySubtype;
            if (subType == "Link" || subType == "Popup" || subType == "Widget") return a;
            RectangleElement rectangle = EntryRect;
            if (rectangle == null) return a;
            if (NumAtom.Encode(rectangle.Elements[0]) != NumAtom.Encode(rectangle.Elements[2])
                && NumAtom.Encode(rectangle.Elements[1]) != NumAtom.Encode(rectangle.Elements[3]))
            {
                return a | PDFVersion.PDF20Deprecated;
            }
            return a;
        }

        public string EntryType
        {
            get { return GetName("Type"); }
            set { SetName("Type", value); }
        }

        public string EntrySubtype
        {
            get { return GetName("Subtype"); }
            set { SetName("Subtype", value); }
        }

        /// <summary>
        /// Reads the Rect wrapper once and then serves the cached instance; the setter stores
        /// whatever SetElement returns, so the cache matches the written entry.
        /// </summary>
        public RectangleElement EntryRect
        {
            get
            {
                if (mEntryRect == null)
                {
                    mEntryRect = GetElement<RectangleElement>("Rect", false, null);
                }
                return mEntryRect;
            }
            set
            {
                mEntryRect = SetElement<RectangleElement>("Rect", false, null, value);
            }
        }

        public string EntryContents
        {
            get { return GetString("Contents"); }
            set { SetString("Contents", value); }
        }

        /// <summary>
        /// Same caching pattern as EntryRect, but it passes true where Rect passes false.
        /// </summary>
        public PageObjectElement EntryP
        {
            get
            {
                if (mEntryP == null)
                {
                    mEntryP = GetElement<PageObjectElement>("P", true, null); ;
                }
                return mEntryP;
            }
            set
            {
                mEntryP = SetElement<PageObjectElement>("P", true, null, value); ;
            }
        }

        public string EntryNM
        {
            get { return GetString("NM"); }
            set { SetString("NM", value); }
        }

        public string EntryM
        {
            get { return GetString("M"); }
            set { SetString("M", value); }
        }

        /// <summary>
        /// Exposes the F flags as a nullable int through the generic number accessors.
        /// </summary>
        public int? EntryF
        {
            get { return GetNum("F"); }
            set { SetNum("F", value); }
        }

        public AppearanceElement EntryAP
        {
            get
            {
                if (mEntryAP == null)
                {
                    mEntryAP = GetElement<AppearanceElement>("AP", false, null);
                }
                return mEntryAP;
            }
            set
            {
                mEntryAP = SetElement<AppearanceElement>("AP", false, null, value);
            }
        }

        public string EntryAS
        {
            get { return GetName("AS"); }
            set { SetName("AS", value); }
        }

        /// <summary>
        /// Builds the Border array with the autodetect factory, so each item is wrapped according
        /// to its own atom type.
        /// </summary>
        public ArrayElement<Element> EntryBorder
        {
            get
            {
                if (mEntryBorder == null)
                {
                    mEntryBorder = GetArrayElement<Element>("Border", false, false, false, ElementFactories.AutodetectFactory);
                }
                return mEntryBorder;
            }
            set
            {
                mEntryBorder = SetArrayElement<Element>("Border", false, false, false, ElementFactories.AutodetectFactory, value);
            }
        }

        /// <summary>
        /// Exposes the cached AtomicArrayElement as IList&lt;double&gt;. The setter hands the
        /// current cache to SetAtomicArrayElement and stores the result.
        /// </summary>
        public IList<double> EntryC
        {
            get
            {
                if (mEntryC == null)
                {
                    mEntryC = GetAtomicArrayElement<double>("C", false, AtomicTypes.Numbers);
                }
                return mEntryC;
            }
            set
            {
                mEntryC = SetAtomicArrayElement<double>("C", AtomicTypes.Numbers, mEntryC, value);
            }
        }

        public int? EntryStructParent
        {
            get { return GetNum("StructParent"); }
            set { SetNum("StructParent", value); }
        }

        /// <summary>
        /// Resolves the OC atom through Host, so an indirect reference is followed before the type
        /// test. A dictionary whose Type is the name OCG becomes a group element, and anything
        /// else, including a dictionary with no Type, becomes a membership element. When nothing
        /// resolves the cache stays null and the entry is looked up again on the next read.
        /// </summary>
        public Element EntryOC
        {
            get
            {
                if (mEntryOC == null)
                {
                    Atom atom = DictAtom["OC"];
                    Atom atom2 = this.Host.Resolve(atom);
                    if (atom2 != null)
                    {
                        if (atom2 is DictAtom && (atom2 as DictAtom)["Type"] is NameAtom && ((atom2 as DictAtom)["Type"] as NameAtom).Text == "OCG")
                        {
                            mEntryOC = GetElement<OptionalContentGroupElement>("OC", false, null);
                        }
                        else
                        {
                            mEntryOC = GetElement<OptionalContentMembershipElement>("OC", false, null);
                        }
                    }
                }
                return mEntryOC;
            }
            set
            {
                // Chooses the typed SetElement overload from the runtime type of value. Other
                // elements go through the autodetect factory, and null clears the entry and the
                // cache.
                if (value is OptionalContentGroupElement)
                {
                    mEntryOC = SetElement<OptionalContentGroupElement>("OC", false, null, value as OptionalContentGroupElement);
                }
                else if (value is OptionalContentMembershipElement)
                {
                    mEntryOC = SetElement<OptionalContentMembershipElement>("OC", false, null, value as OptionalContentMembershipElement);
                }
                else if (value != null)
                {
                    mEntryOC = SetElement<Element>("OC", false, ElementFactories.AutodetectFactory, value);
                }
                else
                {
                    mEntryOC = SetElement<Element>("OC", false, null, null);
                }
            }
        }

        public int? EntryPage
        {
            get { return GetNum("Page"); }
            set { SetNum("Page", value); }
        }

        /// <summary>
        /// Uses the file-specification factory, so every item of AF is wrapped as a
        /// FileSpecificationElement.
        /// </summary>
        public ArrayElement<FileSpecificationElement> EntryAF
        {
            get
            {
                if (mEntryAF == null)
                {
                    mEntryAF = GetArrayElement<FileSpecificationElement>("AF", false, false, false, ElementFactories.FileSpecificationFactory);
                }
                return mEntryAF;
            }
            set
            {
                mEntryAF = SetArrayElement<FileSpecificationElement>("AF", false, false, false, ElementFactories.FileSpecificationFactory, value);
            }
        }

        /// <summary>
        /// The underscore separates this property from EntryCA, because the keys "ca" and "CA"
        /// differ only in case.
        /// </summary>
        public double? Entry_ca
        {
            get { return GetReal("ca"); }
            set { SetReal("ca", value); }
        }

        public double? EntryCA
        {
            get { return GetReal("CA"); }
            set { SetReal("CA", value); }
        }

        public string EntryBM
        {
            get { return GetName("BM"); }
            set { SetName("BM", value); }
        }

        public string EntryLang
        {
            get { return GetString("Lang"); }
            set { SetString("Lang", value); }
        }
        /// <summary>
        /// Resets each of the seven cached wrappers so the next getter call rebuilds it from the
        /// current dictionary; any new cached field needs a reset here too.
        /// </summary>
        public override void ClearCache()
        {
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
