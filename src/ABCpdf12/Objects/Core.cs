/*
 * Wraps objects from a document's object soup as typed classes: the document catalog, three kinds
 * of annotation and color spaces. Many reads call a native indirect object's property getters,
 * keyed by ObjectMethod and passed through KeepAlive so the wrapper stays reachable until the
 * native call returns. Other members walk the object's atom tree and follow references with
 * Resolve and ResolveObj. The catalog finds its root Pages and Outline by ID in the shared soup
 * and gathers fields, fonts and embedded files. The annotation constructors build their
 * dictionaries through element classes, and ColorSpace turns a ColorSpaceType into a PDF atom and
 * back, caching white and black points as XColor objects that report edits through change
 * handlers.
 */
using System;
using System.Collections.Generic;

using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf12.Objects
{
    [System.ComponentModel.Category("Component"), System.ComponentModel.Description("The Catalog for the document.")]
    public class Catalog : IndirectObject, IEquatable<Catalog>
    {
        /// <summary>
        /// Wraps an existing native object that already lives in the given soup.
        /// </summary>
        internal Catalog(NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects) { }

        [System.ComponentModel.Category("Settings"), System.ComponentModel.Description("Test whether the two Catalogs are the same.")]
        public new bool Equals(Catalog other)
        {
            return base.Equals(other);
        }

        [System.ComponentModel.Category("Settings"), System.ComponentModel.Description("The root Pages Object.")]
        public Pages Pages
        {
            // The native property yields the object ID of the root pages, which indexes the soup;
            // the "as" cast gives null if that slot holds some other kind of object, and a catalog
            // outside any soup also gives null.
            get { return (mObjects != null) ? (mObjects[XUtils.KeepAlive(this, mIndirectObject.get_PropInt32(ObjectMethod.Pages, 0))] as Pages) : null; }
        }

        [System.ComponentModel.Category("Settings"), System.ComponentModel.Description("The root Outline Object.")]
        public Outline Outline
        {
            // Same lookup as Pages, using the outline ID the native object reports.
            get { return (mObjects != null) ? (mObjects[XUtils.KeepAlive(this, mIndirectObject.get_PropInt32(ObjectMethod.Outline, 0))] as Outline) : null; }
        }

        [System.ComponentModel.Category("Settings"), System.ComponentModel.Description("Any document level Metadata.")]
        public Metadata Metadata
        {
            // Reads the Metadata entry of the catalog dictionary and follows its reference; a
            // missing entry or an object of another type yields null.
            get { return ResolveObj(Atom.GetItem(Atom, "Metadata")) as Metadata; }
            set
            {
                if (value != null)
                {
                    // Stores a reference atom built from the object rather than the object's own
                    // dictionary.
                    Atom.SetItem(Atom, "Metadata", new RefAtom(value));
                }
                else
                {
                    Atom.RemoveItem(Atom, "Metadata");  // Remove from Catalog
                }
            }
        }

        [System.ComponentModel.Category("Settings"), System.ComponentModel.Description("The names of all the eForm fields in the document.")]
        public string[] GetFieldNames()
        {
            // The native property returns one escaped string holding all the names, which is split
            // into an array; a name that appears more than once is returned only once.
            string lList = mIndirectObject.get_PropString(ObjectMethod.FieldNames, 0);
            GC.KeepAlive(this); // just to ensure finalizer doesn't zap when called with no ABCpdf context
            return Utilities.RemoveDuplicates(Utilities.UnescapeStringToStringArray(lList, "Catalog.GetFieldNames"));
        }

        [System.ComponentModel.Category("Settings"), System.ComponentModel.Description("Get all the eForm fields in the document.")]
        public IndirectObject[] GetFields()
        {
            // The IDs come back as a string of integers; each is looked up in the soup to build
            // the wrapper array.
            string lList = mIndirectObject.get_PropString(ObjectMethod.FieldIDs, 0);
            GC.KeepAlive(this); // just to ensure finalizer doesn't zap when called with no ABCpdf context
            return IndirectObject.MakeArray(Utilities.StringToIntArray(lList), mObjects);
        }

        [System.ComponentModel.Category("Settings"), System.ComponentModel.Description("Perform whole document analysis of page contents.")]
        public void AnalyzeContent()
        {
            // Reading the Analyze property runs the analysis as a side effect; the returned number
            // is discarded.
            mIndirectObject.get_PropInt32(ObjectMethod.Analyze, 0);
            GC.KeepAlive(this); // just to ensure finalizer doesn't zap when called with no ABCpdf context
        }

        internal void ClearContentAnalysis()
        {
            // Counterpart of AnalyzeContent, again triggered by a property read whose result is
            // ignored.
            mIndirectObject.get_PropInt32(ObjectMethod.ClearAnalysis, 0);
            GC.KeepAlive(this); // just to ensure finalizer doesn't zap when called with no ABCpdf context
        }

        [System.ComponentModel.Category("Settings"), System.ComponentModel.Description("Gets all the fonts in this document.")]
        public FontObject[] GetFonts()
        {
            List<FontObject> lArray = new List<FontObject>();
            // Font and font descriptor objects both count, as long as the soup hands them back as
            // a FontObject.
            ObjectType[] lFontTypes = new ObjectType[] { ObjectType.Font, ObjectType.FontDesc };
            // Scans every slot of the soup in ID order; slots that are not of these types, or not
            // FontObjects, are skipped.
            for (int lFor = 0; lFor < mObjects.Count; ++lFor)
            {
                if ((mObjects.GetObjectOfType(lFor, lFontTypes) as FontObject) is FontObject lFont)
                {
                    lArray.Add(lFont);
                }
            }
            return lArray.ToArray();
        }

        [System.ComponentModel.Category("Settings"), System.ComponentModel.Description("Gets all the embedded files in this document.")]
        public IDictionary<string, FileSpecification> GetEmbeddedFiles()
        {
            // The embedded files live in the EmbeddedFiles name tree inside the catalog's Names
            // dictionary.
            Atom lNames = Resolve(Atom.GetItem(Atom, "Names"));
            Atom lEmbeddedFiles = Resolve(Atom.GetItem(lNames, "EmbeddedFiles")); // Look for EmbeddedFiles
            Dictionary<string, FileSpecification> lEmbeddedFilesDict = new Dictionary<string, FileSpecification>();
            // The limit of 100 bounds the recursion, so a name tree whose Kids refer back to an
            // ancestor cannot recurse forever.
            CollectEmbeddedFiles(Doc.ObjectSoup, lEmbeddedFiles, lEmbeddedFilesDict, 100);
            return lEmbeddedFilesDict;
        }

        /// <summary>
        /// Walks one node of a name tree: first recurses into each entry of Kids, then reads this
        /// node's own Names array of key and value pairs into the dictionary.
        /// </summary>
        void CollectEmbeddedFiles(ObjectSoup objects, Atom base_, Dictionary<string, FileSpecification> files, Int32 depth)
        {
            base_ = Resolve(base_);
            // Depth is tested before it is decremented, so a start value of 100 lets nodes at
            // depths 100 down to 0 be read, and a call that arrives with -1 returns; anything that
            // is not a dictionary is ignored.
            if (depth-- < 0 || base_ == null || !(base_ is DictAtom))
                return;

            if (Resolve(Atom.GetItem(base_, "Kids")) is ArrayAtom lKidsArray)
            {
                // Children are handled before this node's own names, so a key repeated here
                // replaces the child's entry.
                foreach (Atom lKid in lKidsArray)
                {
                    CollectEmbeddedFiles(objects, lKid, files, depth);
                }
            }

            if (Resolve(Atom.GetItem(base_, "Names")) is ArrayAtom lNamesArray) // Look for names
            {
                // Names alternates key and value; integer division drops a trailing unpaired key,
                // so 5 entries give 2 pairs.
                Int32 lNameCount = lNamesArray.Count / 2;
                for (Int32 lFor = 0; lFor < lNameCount; ++lFor) // Get each keyed value
                {
                    StringAtom lName = Resolve(lNamesArray[lFor * 2]) as StringAtom;
                    // The resolved wrapper is disposed at the end of the block, so the dictionary
                    // gets a new FileSpecification built from its ID and soup instead of the
                    // disposed object.
                    using (IndirectObject lObject = ResolveObj(lNamesArray[lFor * 2 + 1]))
                    {
                        // Assigning by key means a later duplicate name overwrites the earlier
                        // file.
                        files[lName.Text] = new FileSpecification(lObject.ID, lObject.Doc.ObjectSoup);
                    }
                }
            }
        }

        /// <summary>
        /// Returns the native string for one field, selected by the id passed as the property
        /// index.
        /// </summary>
        internal string GetFieldString(int id)
        {
            return XUtils.KeepAlive(this, mIndirectObject.get_PropString(ObjectMethod.Fields, id));
        }
    }

    public class CheckBoxAnnotation : WidgetAnnotation
    {
        /// <summary>
        /// Builds a new check box widget: its rectangle, a normal appearance dictionary holding the
        /// document form's shared Yes and Off appearances, the caption character in MK, and the
        /// state in AS.
        /// </summary>
        public CheckBoxAnnotation(Doc doc, XRect rect, bool selected) : base(doc)
        {
            WidgetElement.EntryRect = new Elements.RectangleElement(ArrayAtom.FromXRect(rect), this);

            // This dictionary becomes the N (normal) entry of the appearance dictionary, keyed by
            // state name.
            Elements.DictElement<Elements.FormXObjectElement> lApNDict = new Elements.DictElement<Elements.FormXObjectElement>(WidgetElement, Elements.CreationOptions.Default);
            lApNDict["Yes"] = Soup.Doc.Form.YesCheckBoxAppearance;
            lApNDict["Off"] = Soup.Doc.Form.OffCheckBoxAppearance;

            WidgetElement.EntryAP = new Elements.AppearanceElement(WidgetElement, Elements.CreationOptions.Default);
            WidgetElement.EntryAP.EntryN = lApNDict;

            WidgetElement.EntryMK = new Elements.AppearanceCharacteristicsElement(WidgetElement, Elements.CreationOptions.Default);
            WidgetElement.EntryMK.EntryCA = Soup.Doc.Form.YesCheckBoxCharacter;

            // AS must name one of the keys put into the normal appearance dictionary above, which
            // is why only "Yes" or "Off" is written.
            WidgetElement.EntryAS = selected ? "Yes" : "Off";
        }

        internal CheckBoxAnnotation(NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects) { }
    }

    public class ChoiceFieldAnnotation : WidgetAnnotation
    {
        /// <summary>
        /// Builds a new choice widget with its rectangle and appearance characteristics for
        /// background and border.
        /// </summary>
        public ChoiceFieldAnnotation(Doc doc, XRect rect) : base(doc)
        {
            WidgetElement.EntryRect = new Elements.RectangleElement(ArrayAtom.FromXRect(rect), this);

            WidgetElement.EntryMK = new Elements.AppearanceCharacteristicsElement(WidgetElement, Elements.CreationOptions.Default);
            // A one-component color is a gray level in PDF, so 1.0 gives a white background.
            WidgetElement.EntryMK.EntryBG = new double[] { 1.0 };
            // Three components default to 0, giving a black RGB border.
            WidgetElement.EntryMK.EntryBC = new double[3];
        }

        internal ChoiceFieldAnnotation(NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects) { }
    }

    public class CircleAnnotation : Annotation
    {
        /// <summary>
        /// Creates a new Circle annotation and sets its rectangle, border color and interior color.
        /// </summary>
        public CircleAnnotation(Doc doc, XRect rect, XColor borderColor, XColor fillColor) : base(doc, "Circle")
        {
            // Wraps the same underlying object that AnnotationElement already uses, giving access
            // to the circle-specific entries.
            CircleElement = new Elements.CircleAnnotationElement(AnnotationElement.Object);
            CircleElement.EntryRect = new Elements.RectangleElement(ArrayAtom.FromXRect(rect), this);
            // C holds the border color components and IC the interior fill components.
            CircleElement.EntryC = borderColor.Components;
            CircleElement.EntryIC = fillColor.Components;
        }

        internal CircleAnnotation(NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects) { }

        /// <summary>
        /// Assigned only by the public constructor.
        /// </summary>
        public Elements.CircleAnnotationElement CircleElement { get; private set; }
    }

    [System.ComponentModel.Category("Component"), System.ComponentModel.Description("A color space.")]
    public partial class ColorSpace : IndirectObject, IEquatable<ColorSpace>
    {
        internal ColorSpace(NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects) { }

        [System.ComponentModel.Category("Settings"), System.ComponentModel.Description("ColorSpace constructor.")]
        public ColorSpace(ObjectSoup soup) : base("/DeviceRGB")
        {
            if (soup != null) soup.Add(this);
        }
        [System.ComponentModel.Category("Settings"), System.ComponentModel.Description("ColorSpace constructor.")]
        public ColorSpace(ObjectSoup soup, ColorSpaceType type) : base("/DeviceRGB")
        {
            // The type is applied before the object joins the soup, so it is added already in its
            // final form.
            SetColorSpaceType(type);
            if (soup != null) soup.Add(this);
        }

        [System.ComponentModel.Category("Settings"), System.ComponentModel.Description("Test whether the two ColorSpaces are the same.")]
        public new bool Equals(ColorSpace other)
        {
            return base.Equals(other);
        }

        [System.ComponentModel.Category("Settings"), System.ComponentModel.Description("The type of color space.")]
        [Obsolete("Use 'ColorSpace.ColorSpaceType' instead.")]
        public virtual string Space
        {
            get { return XUtils.KeepAlive(this, mIndirectObject.get_PropString(ObjectMethod.Space, 0)); }
        }

        [System.ComponentModel.Category("Settings"), System.ComponentModel.Description("Any name associated with the color space.")]
        public virtual string Name
        {
            get { return XUtils.KeepAlive(this, mIndirectObject.get_PropString(ObjectMethod.Name, 0)); }
        }

        [System.ComponentModel.Category("Settings"), System.ComponentModel.Description("The number of color components in the color space.")]
        public int Components
        {
            get { return XUtils.KeepAlive(this, mIndirectObject.get_PropInt32(ObjectMethod.Components, 0)); }
        }

        [System.ComponentModel.Category("Settings"), System.ComponentModel.Description("The type of color space.")]
        public ColorSpaceType ColorSpaceType
        {
            get { return (ColorSpaceType)XUtils.KeepAlive(this, mIndirectObject.get_PropInt32(ObjectMethod.ColorSpaceType, 0)); }
            set
            {
                // Writing a different type replaces the whole atom and drops any parameters, so
                // setting the current type again is skipped to keep them.
                if (value != ColorSpaceType)
                {
                    SetColorSpaceType(value);
                }
            }
        }

        [System.ComponentModel.Category("Settings"), System.ComponentModel.Description("The base type of color space. For non-indexed color spaces this will always be the same as the ColorSpaceType.")]
        public ColorSpaceType BaseColorSpaceType
        {
            get
            {
                ColorSpaceType lColorSpaceType = ColorSpaceType;
                // An Indexed array holds its base space at index 1; for example a base of
                // /DeviceRGB gives DeviceRGB.
                return lColorSpaceType == ColorSpaceType.Indexed ? GetColorSpaceType(this, Resolve(Atom.GetItem(Atom, 1))) : lColorSpaceType;
            }
        }

        /// <summary>
        /// Reduces a space to the family it draws from: calibrated spaces map to their device
        /// spaces, ICCBased to the profile's alternate, and Indexed to its base; any type not
        /// listed falls back to DeviceRGB.
        /// </summary>
        internal ColorSpaceType RootColorSpaceType
        {
            get
            {
                switch (ColorSpaceType)
                {
                    case ColorSpaceType.DeviceGray: return ColorSpaceType.DeviceGray;
                    case ColorSpaceType.DeviceRGB: return ColorSpaceType.DeviceRGB;
                    case ColorSpaceType.DeviceCMYK: return ColorSpaceType.DeviceCMYK;
                    case ColorSpaceType.CalGray: return ColorSpaceType.DeviceGray;
                    case ColorSpaceType.CalRGB: return ColorSpaceType.DeviceRGB;
                    case ColorSpaceType.ICCBased: return IccProfile.AlternateColorSpaceType;
                    case ColorSpaceType.Lab: return ColorSpaceType.Lab;
                    case ColorSpaceType.Indexed: return GetColorSpaceType(this, Resolve(Atom.GetItem(Atom, 1)));
                    case ColorSpaceType.Pattern: return ColorSpaceType.Pattern;
                    case ColorSpaceType.Separation: return ColorSpaceType.Separation;
                    case ColorSpaceType.DeviceN: return ColorSpaceType.DeviceN;
                }
                return ColorSpaceType.DeviceRGB;
            }
        }

        [System.ComponentModel.Category("Settings"), System.ComponentModel.Description("The white point for the color space specified in CIE 1931 XYZ space.")]
        public XColor WhitePoint
        {
            get
            {
                // The point is cached after the first successful read; if the info string does not
                // start with "[", nothing is cached and the next get tries again.
                if (mWhitePoint == null)
                {
                    string lColorString = GetInfo("WhitePoint");
                    ArrayAtom lWhitePoint = lColorString.StartsWith("[") ? Atom.FromString(lColorString) as ArrayAtom : null;
                    if (lWhitePoint != null)
                    {
                        mWhitePoint = XColor.FromArrayAtom(lWhitePoint);
                        mWhitePoint.ColorSpace = ColorOperatorType.ColorSpace;
                        // The handler receives this color space as context, so later edits to the
                        // returned XColor are written back through OnWhitePointChanged.
                        mWhitePoint.SetOnChangeHandler(delegate(XColor sender, object context) { (context as ColorSpace).OnWhitePointChanged(sender); }, this);
                    }
                }
                return mWhitePoint;
            }
            set
            {
                if (value != null)
                {
                    ColorSpaceType lColorSpaceType = ColorSpaceType;
                    // Only CalGray, CalRGB and Lab take a white point; null skips this check so it
                    // can be cleared on any type.
                    if (lColorSpaceType != ColorSpaceType.CalGray && lColorSpaceType != ColorSpaceType.CalRGB && lColorSpaceType != ColorSpaceType.Lab)
                    {
                        throw new ArgumentException("WPWrongType");
                    }
                }
                // Detaches the cached color so edits to it no longer write back; the next get
                // rebuilds the cache from the stored value.
                if (mWhitePoint != null && value != mWhitePoint)
                {
                    mWhitePoint.SetOnChangeHandler(null, null);
                    mWhitePoint = null;
                }
                // Only a three-component color is stored as an array; null or any other count
                // writes the fixed string in the else branch.
                if (value != null && value.Components.Count == 3)
                {
                    SetInfo("WhitePoint", value.ToArrayAtom().ToString());
                }
                else
                {
                    SetInfo("WhitePoint", "BadWhiteBlackPoint");
                }
            }
        }

        [System.ComponentModel.Category("Settings"), System.ComponentModel.Description("The black point for the color space specified in CIE 1931 XYZ space.")]
        public XColor BlackPoint
        {
            get
            {
                // Same lazy caching as WhitePoint, with OnBlackPointChanged as the write-back
                // handler.
                if (mBlackPoint == null)
                {
                    string lColorString = GetInfo("BlackPoint");
                    ArrayAtom lBlackPoint = lColorString.StartsWith("[") ? Atom.FromString(lColorString) as ArrayAtom : null;
                    if (lBlackPoint != null)
                    {
                        mBlackPoint = XColor.FromArrayAtom(lBlackPoint);
                        mBlackPoint.ColorSpace = ColorOperatorType.ColorSpace;
                        mBlackPoint.SetOnChangeHandler(delegate (XColor sender, object context) { (context as ColorSpace).OnBlackPointChanged(sender); }, this);
                    }
                }
                return mBlackPoint;
            }
            set
            {
                if (value != null)
                {
                    ColorSpaceType lColorSpaceType = ColorSpaceType;
                    // The same three types as for the white point are accepted.
                    if (lColorSpaceType != ColorSpaceType.CalGray && lColorSpaceType != ColorSpaceType.CalRGB && lColorSpaceType != ColorSpaceType.Lab)
                    {
                        throw new ArgumentException("BPWrongType");
                    }
                }
                if (mBlackPoint != null && value != mBlackPoint)
                {
                    mBlackPoint.SetOnChangeHandler(null, null);
                    mBlackPoint = null;
                }
                // A three-component color is stored as an array; null or any other count writes an
                // empty string.
                if (value != null && value.Components.Count == 3)
                {
                    SetInfo("BlackPoint", value.ToArrayAtom().ToString());
                }
                else
                {
                    SetInfo("BlackPoint", string.Empty);
                }
            }
        }

        [System.ComponentModel.Category("Settings"), System.ComponentModel.Description("The gamma correction for the color space.")]
        public Atom Gamma
        {
            get
            {
                // The parameters dictionary sits at index 1 of the color space array.
                DictAtom lParams = Resolve(Atom.GetItem(Atom, 1)) as DictAtom;
                Atom lGamma = Resolve(Atom.GetItem(lParams, "Gamma"));
                // CalGray keeps a single number and CalRGB an array; a value of the other shape,
                // or any other space type, yields null.
                return this.ColorSpaceType == ColorSpaceType.CalGray ? lGamma as NumAtom : lGamma as ArrayAtom;
            }
            set
            {
                if (value != null)
                {
                    ColorSpaceType lColorSpaceType = ColorSpaceType;
                    // Setting a value needs a calibrated space whose gamma has the matching shape:
                    // a number for CalGray, an array for CalRGB.
                    if (lColorSpaceType != ColorSpaceType.CalGray && lColorSpaceType != ColorSpaceType.CalRGB)
                    {
                        throw new ArgumentException("GammaWrongType");
                    }
                    if (lColorSpaceType == ColorSpaceType.CalGray && !(value is NumAtom))
                    {
                        throw new ArgumentException("GammaWrongValue1");
                    }
                    if (lColorSpaceType == ColorSpaceType.CalRGB && !(value is ArrayAtom))
                    {
                        throw new ArgumentException("GammaWrongValue2");
                    }
                    // The atom is written out in its text form through SetInfo.
                    SetInfo("Gamma", value.ToString());
                }
                else
                {
                    SetInfo("Gamma", string.Empty);
                }
            }
        }

        [System.ComponentModel.Category("Settings"), System.ComponentModel.Description("Any ICC Color Profile associated with this color space.")]
        public virtual IccProfile IccProfile
        {
            get { return (mObjects != null) ? (mObjects[XUtils.KeepAlive(this, mIndirectObject.get_PropInt32(ObjectMethod.ICCProfile, 0))] as IccProfile) : null; }
            set
            {
                // Setting the profile already in use does nothing.
                if (object.Equals(value, IccProfile)) return;
                if (mObjects == null) throw PDFException.Create("ICCCantHaveProfile");
                // A profile already in the soup keeps its ID; otherwise it is added and the new ID
                // is used.
                int lID = mObjects.Contains(value) ? value.ID : mObjects.Add(value);
                // Switching to ICCBased replaces the whole atom, so this must happen before the
                // profile ID is written, or the new atom would lose it.
                ColorSpaceType = ColorSpaceType.ICCBased;
                mIndirectObject.set_PropInt32(ObjectMethod.ICCProfile, 0, lID);
                // The link is already written when the profile fails to update, so the exception
                // comes after the change.
                if (!IccProfile.UpdateProfile()) throw PDFException.Create("ICCBadProfile");
                GC.KeepAlive(this); // just to ensure finalizer doesn't zap when called with no ABCpdf context
            }
        }

        internal void SetColorSpaceType(ColorSpaceType type)
        {
            // Replaces the entire atom with the template for the type, dropping any parameters the
            // old one had.
            Atom = Atom.FromString(GetColorSpaceString(type));
        }

        /// <summary>
        /// Maps a type to the text of a color space atom; a type not listed falls back to
        /// "/DeviceRGB".
        /// </summary>
        internal static string GetColorSpaceString(ColorSpaceType type)
        {
            switch (type)
            {
                case ColorSpaceType.DeviceRGB: return "/DeviceRGB";
                case ColorSpaceType.DeviceGray: return "/DeviceGray";
                case ColorSpaceType.DeviceCMYK: return "/DeviceCMYK";
                case ColorSpaceType.ICCBased: return "[/ICCBased 6 0 R]";
                case ColorSpaceType.CalGray: return "[/CalGray 8 0 R]";
                case ColorSpaceType.CalRGB: return "[/CalRGB 8 0 R]";
                case ColorSpaceType.Indexed: return "[/Indexed /DeviceRGB 2 5 0 R]";
                case ColorSpaceType.Separation: return "[/Separation /Gold /DeviceCMYK 7 0 R]";
                case ColorSpaceType.DeviceN: return "[/DeviceN [/Gold] /DeviceCMYK 7 0 R]";
                case ColorSpaceType.Lab: return "[/Lab 8 0 R]";
                case ColorSpaceType.Pattern: return "[/Pattern /DeviceCMYK]";
            }
            return "/DeviceRGB";
        }

        /// <summary>
        /// Reads a color space atom: an array is recognised by the name of its first element, and a
        /// plain name by the three device names.
        /// </summary>
        internal static ColorSpaceType GetColorSpaceType(IndirectObject io, Atom type)
        {
            type = io.Resolve(type);
            if (type is ArrayAtom lType)
            {
                type = lType.Count > 0 ? io.Resolve(lType[0]) : null;
                string lName = Atom.GetName(type);
                if (!string.IsNullOrEmpty(lName))
                {
                    // Switching on length first narrows each check to the few names of that
                    // length; "Separation", for example, is only compared when the length is 10.
                    switch (lName.Length)
                    {
                        case 7:
                            if (lName == "Indexed") return ColorSpaceType.Indexed;
                            if (lName == "Pattern") return ColorSpaceType.Pattern;
                            if (lName == "DeviceN") return ColorSpaceType.DeviceN;
                            if (lName == "CalGray") return ColorSpaceType.CalGray;
                            break;
                        case 6:
                            if (lName == "CalRGB") return ColorSpaceType.CalRGB;
                            break;
                        case 8:
                            if (lName == "ICCBased") return ColorSpaceType.ICCBased;
                            break;
                        case 3:
                            if (lName == "Lab") return ColorSpaceType.Lab;
                            break;
                        case 10:
                            if (lName == "Separation") return ColorSpaceType.Separation;
                            break;
                    }
                }
            }
            else if (type is NameAtom)
            {
                string lName = Atom.GetName(type);
                if (!string.IsNullOrEmpty(lName))
                {
                    if (lName == "DeviceGray") return ColorSpaceType.DeviceGray;
                    if (lName == "DeviceRGB") return ColorSpaceType.DeviceRGB;
                    if (lName == "DeviceCMYK") return ColorSpaceType.DeviceCMYK;
                }
            }
            // An unknown name, an empty array, a device name inside an array, or any other atom
            // gives None.
            return ColorSpaceType.None;
        }

        internal static ColorSpace[] MakeArray(int[] inIDs, ObjectSoup inObjects)
        {
            // Builds typed wrappers for the given IDs in the soup.
            return MakeArray<ColorSpace>(inIDs, inObjects);
        }

        /// <summary>
        /// Caches for WhitePoint and BlackPoint; null until a stored array has been read, and
        /// cleared when a different value is assigned.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            internal XColor mWhitePoint;
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            internal XColor mBlackPoint;
    }
}
