using System;
using System.Collections.Generic;
using System.Diagnostics;

using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Elements {
    /// <summary>
    /// Contains PDF version 1.3 OPI entries. OPI stands for Open Prepress 
    /// Interface. It allows developers to work with low-resolution 
    /// images while they are still in the process of being created. 
    /// Higher-resolution versions of the images can then be substituted later 
    /// for the actual production run on an intelligent prepress system.
    /// </summary>
    public class Version13OpiElement : OpiElement {

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected FileSpecificationElement mEntryF;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<int> mEntrySize;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected RectangleElement mEntryCropRect;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<double> mEntryCropFixed;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<double> mEntryPosition;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<double> mEntryResolution;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected ArrayElement<Element> mEntryColor;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<int> mEntryImageType;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<int> mEntryGrayMap;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected ArrayElement<Element> mEntryTags;

        /// <summary>
        /// Create with no entries. This constructor supplied for internal use only.
        /// </summary>
        public Version13OpiElement() {
        }


        /// <summary>
        /// Create from a given atom and ABCpdf host. This constructor 
        /// supplied for internal use only.
        /// </summary>
        /// <param name="atom">The Atom to attempt to assign to this element. An attempt to 
        /// dereference will be made if this Atom is a Reference.</param>
        /// <param name="host">The host containing the Version13OpiElement held by this atom.
        /// This will be the document or host from which the Atom was created.</param>
        public Version13OpiElement(Atom atom, IndirectObject host)
            : this() {
            // Assign returns false when the atom cannot be read as this kind of dictionary, and
            // that is reported as an argument error.
            if (!Assign(atom, host))
                throw new ArgumentException(am.bkh(-420744256));
        }


        /// <summary>
        /// Create from a given indirect object. This constructor supplied for internal use only.
        /// </summary>
        /// <param name="obj">The IndirectObject from which to retrieve the element.</param>
        public Version13OpiElement(IndirectObject obj)
            : this() {
            // Assign returns false when the object cannot be read as this dictionary, so
            // construction fails instead of producing an empty element.
            if (!Assign(obj))
                throw new ArgumentException(am.bkh(-420744436));
        }


        /// <summary>
        /// Create for use in the document hosting a given element.
        /// </summary>
        /// <param name="relation">The element with the relationship to this element. 
        /// This would usually be the catalog element.</param>
        /// <param name="options">Whether to create as indirect.</param>
        public Version13OpiElement(Element relation, CreationOptions options = CreationOptions.Default)
            : this() {
            // Default leaves the Indirect setting unchanged; only an explicit option overrides it,
            // and this must happen before Create so the setting is in place when the element is
            // made.
            if (options == CreationOptions.Indirect)
                Indirect = true;
            if (options == CreationOptions.Direct)
                Indirect = false;
            Create(relation.Host);
        }


        /// <summary>
        /// Clone this Element and its descendants, preserving indirect/direct status.
        /// </summary>
        /// <returns>The cloned element.</returns>
        public override object Clone() {
            // The clone keeps this element's own indirect or direct status.
            return Element.Clone<Version13OpiElement>(this, Indirect);
        }


        /// <summary>
        /// The base class's required entries come first, and this class appends the entries it
        /// needs on top of them.
        /// </summary>
        internal override void GetRequiredEntries(List<string> entries) {
            base.GetRequiredEntries(entries);
            // These are the same five keys that Validate reports as missing when they are absent:
            // the version, F, Size, CropRect and Position entries.
            entries.AddRange(new string[] {
                am.bkh(-420746712),
                am.bkh(-420757864),
                am.bkh(-420745463),
                am.bkh(-420786241),
                am.bkh(-420749057)
            });
        }

        /// <summary>
        /// Retrieves the PDF version in which a particular entry was 
        /// introduced. The correct version is only returned for keys defined 
        /// in this class. For common keys that may be defined in base classes 
        /// the correct version may not be returned, in that case "None" is 
        /// returned.
        /// </summary>
        /// <param name="entry">The name of the entry for which to retrieve the PDF version.</param>
        /// <returns>The PDF version in which the entry was introduced.</returns>
        public override PDFVersion GetEntryVersion(string entry) {
            PDFVersion baseVersion = base.GetEntryVersion(entry);
            // Entries known to a base class keep the version reported there; this method only
            // answers for keys that the base class does not recognise.
            if (baseVersion != PDFVersion.None) return baseVersion;
            // A null key is checked only after the base call, so the base class must accept null
            // itself.
            if (entry == null) return baseVersion;
            // Every entry defined by this class reports PDF 1.0, so an unknown key drops through
            // and still returns None.
            if (entry == am.bkh(-420760090)
                || entry == am.bkh(-420746712)
                || entry == am.bkh(-420757864)
                || entry == am.bkh(-420805436)
                || entry == am.bkh(-420786302)
                || entry == am.bkh(-420745463)
                || entry == am.bkh(-420786241)
                || entry == am.bkh(-420786179)
                || entry == am.bkh(-420749057)
                || entry == am.bkh(-420783498)
                || entry == am.bkh(-420786195)
                || entry == am.bkh(-420743283)
                || entry == am.bkh(-420786258)
                || entry == am.bkh(-420786211)
                || entry == am.bkh(-420786227)
                || entry == am.bkh(-420786288)
                || entry == am.bkh(-420793547)
                || entry == am.bkh(-420786267))
                return PDFVersion.PDF10;
            return baseVersion;
        }

        /// <summary>
        /// Internal use only, validate this element.
        /// </summary>
        /// <param name="validation">The Validation object that is collecting errors.</param>
        public override void Validate(Validation validation) {
            try {
                // if we have already validated this element, then return now
                if (!validation.Start(this)) return;
                base.Validate(validation);
                ValidationContext = validation;
                // Each Start call names the entry being checked, so any report that follows is
                // attributed to that entry until the next Start.
                validation.Start(am.bkh(-420760090));
                string entryType = EntryType;
                // A missing Type entry is accepted, and only a present value other than the one
                // allowed is reported.
                if (entryType != am.bkh(-420795699) && entryType != null)
                    validation.ReportIncorrectEntryValue(entryType);
                validation.Start(am.bkh(-420746712));
                // Only the presence of the version entry is checked; its value is not compared
                // against a list.
                if (EntryVersion == null)
                    validation.ReportMissingRequiredEntry();
                validation.Start(am.bkh(-420757864));
                FileSpecificationElement entryF = EntryF;
                if (entryF == null)
                    validation.ReportMissingRequiredEntry();
                else
                    entryF.Validate(validation); // embedded element
                validation.Start(am.bkh(-420805436));
                string entryID = EntryID;
                validation.Start(am.bkh(-420786302));
                string entryComments = EntryComments;
                validation.Start(am.bkh(-420745463));
                IList<int> entrySize = EntrySize;
                if (entrySize == null)
                    validation.ReportMissingRequiredEntry();
                else {
                    int count = entrySize.Count;
                    // Size must hold exactly two values, width and height. A wrong count is
                    // reported, but every value present is still read.
                    if (count != 2)
                        validation.ReportIncorrectNumberOfEntries(2, count);
                    // The per-item reads below may run type checks inside the array, so the array
                    // is given this element's validation context before they run and always has it
                    // cleared afterwards, even when a read throws.
                    mEntrySize.ValidationContext = ValidationContext;
                    try {
                        for (int i = 0; i < count; i++) {
                            int value = entrySize[i];
                        }
                    } finally { mEntrySize.ValidationContext = null; }
                }
                validation.Start(am.bkh(-420786241));
                RectangleElement entryCropRect = EntryCropRect;
                if (entryCropRect == null)
                    validation.ReportMissingRequiredEntry();
                else
                    entryCropRect.Validate(validation); // embedded element
                validation.Start(am.bkh(-420786179));
                IList<double> entryCropFixed = EntryCropFixed;
                if (entryCropFixed != null) {
                    int count = entryCropFixed.Count;
                    // CropFixed is optional, but when it is present it must hold four border
                    // values, in the order left, top, right, bottom.
                    if (count != 4)
                        validation.ReportIncorrectNumberOfEntries(4, count);
                    mEntryCropFixed.ValidationContext = ValidationContext;
                    try {
                        for (int i = 0; i < count; i++) {
                            double value = entryCropFixed[i];
                        }
                    } finally { mEntryCropFixed.ValidationContext = null; }
                }
                validation.Start(am.bkh(-420749057));
                IList<double> entryPosition = EntryPosition;
                if (entryPosition == null)
                    validation.ReportMissingRequiredEntry();
                else {
                    int count = entryPosition.Count;
                    // Position must hold eight numbers, four x,y corner pairs; for example [0 0
                    // 612 0 612 792 0 792] covers a 612 by 792 page.
                    if (count != 8)
                        validation.ReportIncorrectNumberOfEntries(8, count);
                    mEntryPosition.ValidationContext = ValidationContext;
                    try {
                        for (int i = 0; i < count; i++) {
                            double value = entryPosition[i];
                        }
                    } finally { mEntryPosition.ValidationContext = null; }
                }
                validation.Start(am.bkh(-420783498));
                IList<double> entryResolution = EntryResolution;
                if (entryResolution != null) {
                    int count = entryResolution.Count;
                    // When Resolution is present it must hold two values, one horizontal and one
                    // vertical.
                    if (count != 2)
                        validation.ReportIncorrectNumberOfEntries(2, count);
                    mEntryResolution.ValidationContext = ValidationContext;
                    try {
                        for (int i = 0; i < count; i++) {
                            double value = entryResolution[i];
                        }
                    } finally { mEntryResolution.ValidationContext = null; }
                }
                validation.Start(am.bkh(-420786195));
                string entryColorType = EntryColorType;
                // ColorType may be absent; when present it must be one of the three allowed names,
                // and any other name is reported with its value.
                if (entryColorType != am.bkh(-420791612)
                    && entryColorType != am.bkh(-420786371)
                    && entryColorType != am.bkh(-420758846)
                    && entryColorType != null)
                    validation.ReportIncorrectEntryValue(entryColorType);
                validation.Start(am.bkh(-420743283));
                ArrayElement<Element> entryColor = EntryColor;
                // Color has no fixed length, since it depends on how many components the sample
                // data holds. Null items are skipped, and other items are validated in place.
                if (entryColor != null) {
                    int count = entryColor.Count;
                    mEntryColor.ValidationContext = ValidationContext;
                    try {
                        for (int i = 0; i < count; i++) {
                            Element value = entryColor[i];
                            if (value != null)
                                value.Validate(validation);
                        }
                    } finally { mEntryColor.ValidationContext = null; }
                }
                validation.Start(am.bkh(-420786258));
                double? entryTint = EntryTint;
                // A nullable comparison is false when the value is null, so a missing Tint raises
                // no error here; only a present value below 0 or above 1 is reported.
                if (entryTint < 0d)
                    validation.ReportIncorrectEntryValue(entryTint.ToString());
                if (entryTint > 1d)
                    validation.ReportIncorrectEntryValue(entryTint.ToString());
                validation.Start(am.bkh(-420786211));
                bool? entryOverprint = EntryOverprint;
                validation.Start(am.bkh(-420786227));
                IList<int> entryImageType = EntryImageType;
                if (entryImageType != null) {
                    int count = entryImageType.Count;
                    // When ImageType is present it must hold two values, the sample size and the
                    // image type.
                    if (count != 2)
                        validation.ReportIncorrectNumberOfEntries(2, count);
                    mEntryImageType.ValidationContext = ValidationContext;
                    try {
                        for (int i = 0; i < count; i++) {
                            int value = entryImageType[i];
                        }
                    } finally { mEntryImageType.ValidationContext = null; }
                }
                validation.Start(am.bkh(-420786288));
                IList<int> entryGrayMap = EntryGrayMap;
                if (entryGrayMap != null) {
                    // GrayMap has no length check here, so only reading each value can raise an
                    // error.
                    int count = entryGrayMap.Count;
                    mEntryGrayMap.ValidationContext = ValidationContext;
                    try {
                        for (int i = 0; i < count; i++) {
                            int value = entryGrayMap[i];
                        }
                    } finally { mEntryGrayMap.ValidationContext = null; }
                }
                validation.Start(am.bkh(-420793547));
                bool? entryTransparency = EntryTransparency;
                validation.Start(am.bkh(-420786267));
                ArrayElement<Element> entryTags = EntryTags;
                // Tags has no fixed length, and each non-null item is validated in turn.
                if (entryTags != null) {
                    int count = entryTags.Count;
                    mEntryTags.ValidationContext = ValidationContext;
                    try {
                        for (int i = 0; i < count; i++) {
                            Element value = entryTags[i];
                            if (value != null)
                                value.Validate(validation);
                        }
                    } finally { mEntryTags.ValidationContext = null; }
                }
            } catch (Exception ex) {
                // Any exception thrown while reading entries is recorded against this element
                // rather than propagated, so one malformed entry does not abort validation of the
                // rest of the document.
                validation.ReportException(this, ex);
            } finally {
                // This always runs, even after an early return or an exception, so the context is
                // never left attached and Finish always pairs with Start.
                ValidationContext = null;
                validation.Finish(this);
            }
        }

        /// <summary>
        /// F. The image file described by this dictionary. 
        /// The file must contain image data for a single image 
        /// captured on the author's system at scanning or 
        /// screenshot-taking time. This image may be a low-quality 
        /// version of the file to be substituted later. 
        /// Image data must be in a format understood by the 
        /// external OPI server, so if the OPI server expects 
        /// raw color samples, the F file must contain raw samples. 
        /// Required.
        /// </summary>
        public FileSpecificationElement EntryF {
            get {
                // The getter reads and caches the element on first access; the false argument
                // means a missing entry is not created, so the getter returns null.
                if (mEntryF == null)
                    mEntryF = GetElement<FileSpecificationElement>(am.bkh(-420757864), false, ElementFactories.FileSpecificationFactory);
                return mEntryF;
            }
            set {
                // The setter replaces the cached element with whatever SetElement returns, so the
                // cache always matches the stored entry.
                mEntryF = SetElement<FileSpecificationElement>(am.bkh(-420757864), false, ElementFactories.FileSpecificationFactory, value);
            }
        }

        /// <summary>
        /// ID. Image printing ID assigned by the PDF image manager and 
        /// associated with the image at print time
        /// </summary>
        /// <remarks>
        /// Optional.
        /// </remarks>
        public string EntryID {
            get {
                return GetString(am.bkh(-420805436));
            }
            set {
                SetString(am.bkh(-420805436), value);
            }
        }

        /// <summary>
        /// Comments. Textual comments associated with the image.
        /// </summary>
        /// <remarks>
        /// Optional.
        /// </remarks>
        public string EntryComments {
            get {
                return GetString(am.bkh(-420786302));
            }
            set {
                SetString(am.bkh(-420786302), value);
            }
        }

        /// <summary>
        /// Size. The width and height of the image in pixels.  
        /// Required. Note that this is the size of the image fitted 
        /// to the original CropRect. If the CropRect is changed, 
        /// the real printed image size will be different.
        /// </summary>
        public IList<int> EntrySize {
            get {
                // The wrapper is cached on first access and then handed out as the live list, so
                // edits made through it act on the stored array.
                if (mEntrySize == null)
                    mEntrySize = GetAtomicArrayElement<int>(am.bkh(-420745463), false, AtomicTypes.Numbers);
                return mEntrySize;
            }
            set {
                // The current wrapper is passed in so that SetAtomicArrayElement can reuse or
                // replace it; the result becomes the new cached wrapper.
                mEntrySize = SetAtomicArrayElement<int>(am.bkh(-420745463), AtomicTypes.Numbers, mEntrySize, value);
            }
        }

        /// <summary>
        /// CropRect. The portion of the image to be printed. This rectangle 
        /// refers to pixels in the higher-quality final version of the image 
        /// on the prepress system. Required.
        /// </summary>
        public RectangleElement EntryCropRect {
            get {
                if (mEntryCropRect == null)
                    mEntryCropRect = GetElement<RectangleElement>(am.bkh(-420786241), false, null);
                return mEntryCropRect;
            }
            set {
                mEntryCropRect = SetElement<RectangleElement>(am.bkh(-420786241), false, null, value);
            }
        }

        /// <summary>
        /// CropFixed. Four numbers representing the fixed borders for the 
        /// crop rectangle. If this entry is specified as the array [b1 b2 b3 b4], 
        /// borders in the actual image cannot be cropped closer than b1 units 
        /// from the left edge, b2 from the top, b3 from the right, and b4 from 
        /// the bottom. Destructive cropping on these borders is not allowed. 
        /// The net result, if CropFixed =[b1 b2 b3 b4], is that floor(b1) 
        /// pixels are guaranteed at the left of the image image, floor(b2) 
        /// pixels at the top, floor(b3) pixels at the right, and floor(b4) 
        /// pixels at the bottom.
        /// </summary>
        /// <remarks>
        /// Optional.
        /// </remarks>
        public IList<double> EntryCropFixed {
            get {
                if (mEntryCropFixed == null)
                    mEntryCropFixed = GetAtomicArrayElement<double>(am.bkh(-420786179), false, AtomicTypes.Numbers);
                return mEntryCropFixed;
            }
            set {
                mEntryCropFixed = SetAtomicArrayElement<double>(am.bkh(-420786179), AtomicTypes.Numbers, mEntryCropFixed, value);
            }
        }

        /// <summary>
        /// Position. Eight numbers representing the desired left, top, right, 
        /// and bottom image positions relative to the left and bottom edges of 
        /// the page. These numbers are specified in the order [x1 y1 x2 y2 x3 y3 x4 y4] 
        /// If Position is [0 0 612 0 612 792 0 792] the image will occupy the 
        /// entire 8.5 by 11-inch page. If the given position does not match the 
        /// CropRect aspect ratio, the image is scaled to fit; portions of the 
        /// positioned image are clipped as necessary to preserve the original 
        /// aspect ratio of the printed image received by the prepress system. 
        /// Required.
        /// </summary>
        public IList<double> EntryPosition {
            get {
                if (mEntryPosition == null)
                    mEntryPosition = GetAtomicArrayElement<double>(am.bkh(-420749057), false, AtomicTypes.Numbers);
                return mEntryPosition;
            }
            set {
                mEntryPosition = SetAtomicArrayElement<double>(am.bkh(-420749057), AtomicTypes.Numbers, mEntryPosition, value);
            }

        }
        /// <summary>
        /// Resolution. Two numbers representing the horizontal (x) and vertical 
        /// (y) resolution of the scanner which created the image, in dots per inch. 
        /// Optional.
        /// </summary>
        public IList<double> EntryResolution {
            get {
                if (mEntryResolution == null)
                    mEntryResolution = GetAtomicArrayElement<double>(am.bkh(-420783498), false, AtomicTypes.Numbers);
                return mEntryResolution;
            }
            set {
                mEntryResolution = SetAtomicArrayElement<double>(am.bkh(-420783498), AtomicTypes.Numbers, mEntryResolution, value);
            }
        }

        /// <summary>
        /// ColorType. The color space for the image samples in F. 
        /// One of DeviceGray, DeviceRGB, or DeviceCMYK.
        /// </summary>
        public string EntryColorType {
            get {
                return GetName(am.bkh(-420786195));
            }
            set {
                SetName(am.bkh(-420786195), value);
            }
        }

        /// <summary>
        /// Color. Array of values representing colors in the same order as 
        /// the sample data in the F file starting with the first component 
        /// in the ColorType color space, followed by more samples from the 
        /// same color space, sometimes followed by more samples from a second 
        /// color space or spot color. This entry is required in order to map 
        /// samples to colors properly and to support color separation. In 
        /// traditional desktop publishing work flows, the data in F usually 
        /// contains samples from one of the "read" color spaces such as 
        /// DeviceGray, DeviceRGB, or DeviceCMYK, especially  DeviceCMYK. 
        /// The Color array is then [Null Null Null Null] indicating that 
        /// four CMYK values appear in F before any other samples.
        /// 
        /// It's often the case that these four samples don't cover all 
        /// components in the calibrated colors for an application artwork; 
        /// there could be one or more additional components beyond those 
        /// in the ColorType color space. If you include more than four Null 
        /// entries in the Color array to account for traditional cyan, 
        /// magenta, yellow and black components plus more components for 
        /// extender inks, it means that the first group of four samples 
        /// in F are devoted to CMYK, while the group of Null values in 
        /// the Color array consumes more samples from F.
        /// 
        /// Conversely, if the image file F contains more components than 
        /// indicated by the ColorType and Color entries, it means that 
        /// "extender inks" of the canonical CMYK color space must be handled 
        /// either by splitting out these extender samples from the raw data 
        /// in F, or converting the four-color raw data to the appropriately 
        /// specified color space.
        /// 
        /// If ColorType is DeviceCMYK and no extenders are present, 
        /// the Color array would be [Null Null Null Null]. If the 
        /// ColorType colorspace is DeviceRGB, this array would be 
        /// [(Red) Null (Green) Null (Blue) Null]. This entry may also 
        /// include Separation or DeviceN spot color arrays; their positions 
        /// in the array indicate where their values appear in the F raw data. 
        /// Finally, note that a scanner tends to produce one set of colors, 
        /// not separations, so Null can typically appear in this array only 
        /// when ColorType is DeviceCMYK.
        /// </summary>
        public ArrayElement<Element> EntryColor {
            get {
                if (mEntryColor == null)
                    mEntryColor = GetArrayElement<Element>(am.bkh(-420743283), false, false, false, ElementFactories.AutodetectFactory);
                return mEntryColor;
            }
            set {
                mEntryColor = SetArrayElement<Element>(am.bkh(-420743283), false, false, false, ElementFactories.AutodetectFactory, value);
            }
        }

        /// <summary>
        /// Tint. A value controlling how a spot color is to be tinted by the 
        /// external OPI server when it processes the image. Valid values 
        /// range from 0 to 1.
        /// </summary>
        public double? EntryTint {
            get {
                return GetReal(am.bkh(-420786258));
            }
            set {
                SetReal(am.bkh(-420786258), value);
            }
        }

        /// <summary>
        /// Overprint. When true, overprinting is enabled in the image. When 
        /// false, overprinting is disabled in the image. Overprinting is 
        /// correctly handled only for spot colors and for all four colors in 
        /// a simple CMYK image; overprinting in a multicolor (with extenders) 
        /// image is not guaranteed to work properly after substitution.
        /// </summary>
        /// <remarks>
        /// Optional.
        /// </remarks>
        public bool? EntryOverprint {
            get {
                return GetBool(am.bkh(-420786211));
            }
            set {
                SetBool(am.bkh(-420786211), value);
            }
        }

        /// <summary>
        /// ImageType. A two-element array defining sample size (0) and image 
        /// type (1) in the F file, where the type is 1 if F is a PDF file or 
        /// 0 if F is a raw sample table.
        /// </summary>
        public IList<int> EntryImageType {
            get {
                if (mEntryImageType == null)
                    mEntryImageType = GetAtomicArrayElement<int>(am.bkh(-420786227), false, AtomicTypes.Numbers);
                return mEntryImageType;
            }
            set {
                mEntryImageType = SetAtomicArrayElement<int>(am.bkh(-420786227), AtomicTypes.Numbers, mEntryImageType, value);
            }
        }

        /// <summary>
        /// A gray mapping array to be used when importing 1 bit data as 
        /// gray-scale levels, instead of interpreting the data as 
        /// monochrome/transparent.
        /// </summary>
        public IList<int> EntryGrayMap {
            get {
                if (mEntryGrayMap == null)
                    mEntryGrayMap = GetAtomicArrayElement<int>(am.bkh(-420786288), false, AtomicTypes.Numbers);
                return mEntryGrayMap;
            }
            set {
                mEntryGrayMap = SetAtomicArrayElement<int>(am.bkh(-420786288), AtomicTypes.Numbers, mEntryGrayMap, value);
            }
        }

        /// <summary>
        /// Defines whether to use the transparent 1-bit image feature 
        /// in the PDF file.
        /// </summary>
        public bool? EntryTransparency {
            get {
                return GetBool(am.bkh(-420793547));
            }
            set {
                SetBool(am.bkh(-420793547), value);
            }
        }

        /// <summary>
        /// Tags. An array of dictionaries that informs an importer about 
        /// embedded LZW-compressed TIFF Tags that may need special handling. 
        /// Tags that appear in this array are not moved to the importer's 
        /// intermediate postscript; typically, these tags encode settings 
        /// unique to the PostScript image. Tags that do not appear in this 
        /// array but do appear in the F file are presumed to be embedded 
        /// PageMaker style and should be treated as part of the PostScript 
        /// code. Do not include tag 254 in this dictionary's primary 
        /// information if the image is square. This entry is optional 
        /// when the image is not embedded (LZW-compressed) PageMaker style.
        /// </summary>
        public ArrayElement<Element> EntryTags {
            get {
                if (mEntryTags == null)
                    mEntryTags = GetArrayElement<Element>(am.bkh(-420786267), false, false, false, ElementFactories.AutodetectFactory);
                return mEntryTags;
            }
            set {
                mEntryTags = SetArrayElement<Element>(am.bkh(-420786267), false, false, false, ElementFactories.AutodetectFactory, value);
            }
        }





        /// <summary>
        /// Used during disposal of the object -- should only be called by Dispose methods. Forces
        /// references on this object and sub-objects to be discarded so cross references are broken,
        /// allowing the garbage collector to reclaim the objects.
        /// </summary>
        public override void ClearCache() {
            base.ClearCache();
            // The cached wrappers are dropped after the base cache is cleared, so later getters
            // re-read from the dictionary instead of keeping stale references alive.
            mEntryF = null;
            mEntrySize = null;
            mEntryCropRect = null;
            mEntryCropFixed = null;
            mEntryPosition = null;
            mEntryResolution = null;
            mEntryColor = null;
            mEntryImageType = null;
            mEntryGrayMap = null;
            mEntryTags = null;

        }
    }
}
