/*
 * Exposes a PDF layout attribute dictionary as typed properties over its entries. Name and
 * real-number entries are read and written straight through the dictionary on each access. Array,
 * rectangle and number-or-name entries are wrapped in element objects that are loaded on first
 * get, cached in the protected fields, replaced by what each setter returns, and dropped again by
 * ClearCache. GetEntryVersion gives the PDF version for each entry name the base class does not
 * already know. Validate checks the entries one by one in a fixed order, sending each problem to
 * the Validation object, with this element's ValidationContext set only while the checks run.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Elements
{
    /// <summary>
    /// Summary description for StandardLayoutAttributesElement.
    /// </summary>
    public class StandardLayoutAttributesElement : StandardStructureAttributesElement {

        /// <summary>
        /// Cached wrapper for the BackgroundColor array; null until the property getter first loads
        /// it or after ClearCache, and the getter always returns this same object once it is set.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<double> mEntryBackgroundColor;
        /// <summary>
        /// Cached BorderColor wrapper; its items are nullable, so single null items are allowed and
        /// Validate skips them.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<double?> mEntryBorderColor;
        /// <summary>
        /// Cached BorderStyle wrapper holding names; Validate expects four of them.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<string> mEntryBorderStyle;
        /// <summary>
        /// Cached BorderThickness wrapper with nullable items; Validate rejects only negative
        /// values among the items that are present.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<double?> mEntryBorderThickness;
        /// <summary>
        /// Cached Padding wrapper; Validate places no count or range rule on it.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<double> mEntryPadding;
        /// <summary>
        /// Cached Color wrapper, checked like BackgroundColor: three items, each within 0 to 1.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<double> mEntryColor;
        /// <summary>
        /// Cached BBox rectangle element, loaded and set through GetElement and SetElement rather
        /// than the array helpers.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected RectangleElement mEntryBBox;
        /// <summary>
        /// Typed as plain Element because the Width entry may be either a number or a name, and the
        /// getter keeps whichever of the two it finds.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected Element mEntryWidth;
        /// <summary>
        /// Cached Height element, handled exactly like Width: a number or a name.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected Element mEntryHeight;
        /// <summary>
        /// Cached TBorderStyle wrapper; it uses the same allowed names as BorderStyle, but Validate
        /// puts no count rule on it.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<string> mEntryTBorderStyle;
        /// <summary>
        /// Cached TPadding wrapper whose items are read as int rather than double.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<int> mEntryTPadding;
        /// <summary>
        /// Cached LineHeight element, either a number or one of the names that Validate accepts.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected Element mEntryLineHeight;
        /// <summary>
        /// Cached TextDecorationColor wrapper, checked like Color: three items within 0 to 1.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<double> mEntryTextDecorationColor;
        /// <summary>
        /// Cached ColumnGap wrapper; any number of items is accepted.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<double> mEntryColumnGap;
        /// <summary>
        /// Cached ColumnWidths wrapper; any number of items is accepted.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<double> mEntryColumnWidths;

        /// <summary>
        /// Creates an element with nothing assigned; every other constructor chains through this
        /// one before doing its own work.
        /// </summary>
        public StandardLayoutAttributesElement() {
        }

        /// <summary>
        /// Binds to an existing atom inside host; if Assign reports failure, an ArgumentException
        /// naming this element type is thrown, so a half-built object is never returned.
        /// </summary>
        public StandardLayoutAttributesElement(Atom atom, IndirectObject host) : this() {
            if (!Assign(atom, host))
                throw new ArgumentException("Assignment of " + Name + " failed");
        }
        /// <summary>
        /// Binds to a whole indirect object, and throws in the same way as the atom overload when
        /// Assign fails.
        /// </summary>
        public StandardLayoutAttributesElement(IndirectObject obj) : this() {
            if (!Assign(obj))
                throw new ArgumentException("Assignment of " + Name + " failed");
        }
        /// <summary>
        /// Constructor
        /// </summary>
        public StandardLayoutAttributesElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
            // Only the Indirect and Direct options change the Indirect flag; Default leaves it as
            // it already was, and Create then runs in all three cases.
            if (options == CreationOptions.Indirect)
                Indirect = true;
            if (options == CreationOptions.Direct)
                Indirect = false;

            // relation is used only for its Host, so the new dictionary goes into the same
            // document as relation; a null relation throws here on the Host access.
            Create(relation.Host);
        }
        /// <summary>
        /// Delegates to the shared Element.Clone helper and passes the current Indirect flag, so
        /// the copy is indirect exactly when this element is.
        /// </summary>
        public override object Clone() {
            return Element.Clone(this, Indirect);
        }
        /// <summary>
        /// Adds no entries of its own, so the list holds only what the base class puts into it.
        /// </summary>
        internal override void GetRequiredEntries(List<string> entries) {
            base.GetRequiredEntries(entries);

            // BBox is not added here: it is required only for certain structure types, which
            // this dictionary alone does not identify.
        }
        /// <summary>
        /// Returns the PDF version that introduced an entry name. The base class is asked first,
        /// and this method falls back to its own table only when the base returns 0. The lookup
        /// branches on the name's length, then on one character chosen to separate the names of
        /// that length, and only then does a full string compare. For example, "ColumnGap" has
        /// length 9 and first letter 'C', so it returns PDF16. "TextPosition" has length 12 and
        /// second letter 'e', so it returns PDF20.
        /// </summary>
        public override PDFVersion GetEntryVersion(string entry) {
            PDFVersion result = base.GetEntryVersion(entry);
            // A nonzero base result means the base class already knows the entry, so it wins and
            // the table below is never consulted.
            if (result != 0) return result;

            // A null name skips the switch, and so does any length not listed, such as 3; both
            // return the 0 held in result.
            if (entry != null) switch (entry.Length) {
                case 9:
                    // For length 9 the first letter alone separates Placement, EndIndent,
                    // TextAlign, RubyAlign and ColumnGap.
                    switch (entry[0]) {
                        case 'P':
                            if (entry == "Placement") {
                                return PDFVersion.PDF10;
                            }
                            break;
                        case 'E':
                            if (entry == "EndIndent") {
                                return PDFVersion.PDF10;
                            }
                            break;
                        case 'T':
                            if (entry == "TextAlign") {
                                return PDFVersion.PDF10;
                            }
                            break;
                        case 'R':
                            if (entry == "RubyAlign") {
                                return PDFVersion.PDF15;
                            }
                            break;
                        case 'C':
                            if (entry == "ColumnGap") {
                                return PDFVersion.PDF16;
                            }
                            break;
                    }
                    break;
                case 11:
                    // Character index 3 separates the length-11 names, except that BorderColor and
                    // BorderStyle both have 'd' there ("Bord"), so that case compares against both
                    // names in turn.
                    switch (entry[3]) {
                        case 't':
                            if (entry == "WritingMode") {
                                return PDFVersion.PDF10;
                            }
                            break;
                        case 'd':
                            if (entry == "BorderColor") {
                                return PDFVersion.PDF15;
                            }
                            if (entry == "BorderStyle") {
                                return PDFVersion.PDF15;
                            }
                            break;
                        case 'r':
                            if (entry == "StartIndent") {
                                return PDFVersion.PDF10;
                            }
                            break;
                        case 'i':
                            if (entry == "InlineAlign") {
                                return PDFVersion.PDF10;
                            }
                            break;
                        case 'c':
                            if (entry == "SpaceBefore") {
                                return PDFVersion.PDF10;
                            }
                            break;
                        case 'u':
                            if (entry == "ColumnCount") {
                                return PDFVersion.PDF16;
                            }
                            break;
                    }
                    break;
                case 15:
                    // For length 15 the second letter is enough: 'a' for BackgroundColor and 'o'
                    // for BorderThickness.
                    switch (entry[1]) {
                        case 'a':
                            if (entry == "BackgroundColor") {
                                return PDFVersion.PDF15;
                            }
                            break;
                        case 'o':
                            if (entry == "BorderThickness") {
                                return PDFVersion.PDF15;
                            }
                            break;
                    }
                    break;
                case 5:
                    switch (entry[0]) {
                        case 'C':
                            if (entry == "Color") {
                                return PDFVersion.PDF15;
                            }
                            break;
                        case 'W':
                            if (entry == "Width") {
                                return PDFVersion.PDF10;
                            }
                            break;
                    }
                    break;
                case 10:
                    // Four length-10 names, each with a different first letter: SpaceAfter,
                    // TextIndent, BlockAlign and LineHeight.
                    switch (entry[0]) {
                        case 'S':
                            if (entry == "SpaceAfter") {
                                return PDFVersion.PDF10;
                            }
                            break;
                        case 'T':
                            if (entry == "TextIndent") {
                                return PDFVersion.PDF10;
                            }
                            break;
                        case 'B':
                            if (entry == "BlockAlign") {
                                return PDFVersion.PDF10;
                            }
                            break;
                        case 'L':
                            if (entry == "LineHeight") {
                                return PDFVersion.PDF10;
                            }
                            break;
                    }
                    break;
                case 12:
                    // The second letter separates the length-12 names: 'u' in RubyPosition, 'B' in
                    // TBorderStyle, 'e' in TextPosition and 'o' in ColumnWidths.
                    switch (entry[1]) {
                        case 'u':
                            if (entry == "RubyPosition") {
                                return PDFVersion.PDF15;
                            }
                            break;
                        case 'B':
                            if (entry == "TBorderStyle") {
                                return PDFVersion.PDF15;
                            }
                            break;
                        case 'e':
                            if (entry == "TextPosition") {
                                return PDFVersion.PDF20;
                            }
                            break;
                        case 'o':
                            if (entry == "ColumnWidths") {
                                return PDFVersion.PDF16;
                            }
                            break;
                    }
                    break;
                case 7:
                    // Lengths that only one known name has need no character check, just the
                    // single comparison.
                    if (entry == "Padding") {
                        return PDFVersion.PDF15;
                    }
                    break;
                case 4:
                    if (entry == "BBox") {
                        return PDFVersion.PDF10;
                    }
                    break;
                case 6:
                    if (entry == "Height") {
                        return PDFVersion.PDF10;
                    }
                    break;
                case 8:
                    if (entry == "TPadding") {
                        return PDFVersion.PDF15;
                    }
                    break;
                case 13:
                    if (entry == "BaselineShift") {
                        return PDFVersion.PDF10;
                    }
                    break;
                case 19:
                    if (entry == "TextDecorationColor") {
                        return PDFVersion.PDF15;
                    }
                    break;
                case 23:
                    if (entry == "TextDecorationThickness") {
                        return PDFVersion.PDF15;
                    }
                    break;
                case 18:
                    if (entry == "TextDecorationType") {
                        return PDFVersion.PDF10;
                    }
                    break;
                case 24:
                    if (entry == "GlyphOrientationVertical") {
                        return PDFVersion.PDF15;
                    }
                    break;
            }

            // Reached for unknown names, and result is still 0 here because any nonzero base value
            // has already been returned.
            return result;
        }

        /// <summary>
        /// Checks each entry in a fixed order. Each step first calls validation.Start with the
        /// entry name, then tests the allowed names, the array lengths or the numeric bounds, and
        /// reports through the validation object. An exception anywhere stops the remaining checks
        /// and is reported instead of being thrown on.
        /// </summary>
        public override void Validate(Validation validation) {
            try {
                // Returning here still runs the finally block, so ValidationContext is reset and
                // Finish is called even when Start declines this element.
                if (!validation.Start(this)) return;

                // Inherited entries are checked before any layout entry of this class.
                base.Validate(validation);

                // The context stays set for the whole walk and is cleared only in the outer
                // finally, including when an exception cuts the walk short.
                ValidationContext = validation;

                validation.Start("Placement");

                // A null value means the entry is absent and is not an error; any other name
                // outside the five allowed ones is reported with its own text. For example, /Left
                // would be reported.
                switch(EntryPlacement) {
                    case null: break;
                    case "Block": break;
                    case "Inline": break;
                    case "Before": break;
                    case "Start": break;
                    case "End": break;
                    default: validation.ReportIncorrectEntryValue(EntryPlacement); break;
                }

                validation.Start("WritingMode");

                // Only three writing modes are accepted; an absent entry passes.
                switch(EntryWritingMode) {
                    case null: break;
                    case "LrTb": break;
                    case "RlTb": break;
                    case "TbRl": break;
                    default: validation.ReportIncorrectEntryValue(EntryWritingMode); break;
                }


                validation.Start("BackgroundColor");

                // Reading the property loads and caches the wrapper if needed, so when
                // backgroundColor is not null, mEntryBackgroundColor is the same object and can
                // safely take the context below.
                IList<double> backgroundColor = this.EntryBackgroundColor;
                
                if (backgroundColor != null) {
                    int length = backgroundColor.Count;
                    // A wrong count is reported, but the loop still checks every item present. For
                    // example, [0.5 1.2] gives a count report (3 expected, 2 found) and a value
                    // report for 1.2.
                    if (length != 3) validation.ReportIncorrectNumberOfEntries(3, length);
                    try {
                        // The array wrapper carries the element's context only while its items are
                        // read; the finally clears it even if a read throws.
                        mEntryBackgroundColor.ValidationContext = ValidationContext;
                        for(int i = 0; i < length; i++) {
                            double arrayEntry = backgroundColor[i];
                            // Both bounds are inclusive: 0 and 1 pass, while -0.1 and 1.5 are each
                            // reported as text.
                            if (arrayEntry < 0) validation.ReportIncorrectEntryValue(arrayEntry.ToString());
                            if (arrayEntry > 1) validation.ReportIncorrectEntryValue(arrayEntry.ToString());
                        }
                    }
                    finally {
                        mEntryBackgroundColor.ValidationContext = null;
                    }

                }


                validation.Start("BorderColor");

                IList<double?> borderColor = this.EntryBorderColor;
                
                // Same three-item, 0-to-1 rule as BackgroundColor, except that null items are
                // skipped, not reported.
                if (borderColor != null) {
                    int length = borderColor.Count;
                    if (length != 3) validation.ReportIncorrectNumberOfEntries(3, length);
                    try {
                        mEntryBorderColor.ValidationContext = ValidationContext;
                        for(int i = 0; i < length; i++) {
                            double? arrayEntry = borderColor[i];
                            if (arrayEntry != null) {
                                if (arrayEntry < 0) validation.ReportIncorrectEntryValue(arrayEntry.ToString());
                                if (arrayEntry > 1) validation.ReportIncorrectEntryValue(arrayEntry.ToString());
                            }
                        }
                    }
                    finally {
                        mEntryBorderColor.ValidationContext = null;
                    }

                }


                validation.Start("BorderStyle");

                IList<string> borderStyle = this.EntryBorderStyle;
                
                // BorderStyle expects four names; each one is matched against the allowed style
                // list below.
                if (borderStyle != null) {
                    int length = borderStyle.Count;
                    if (length != 4) validation.ReportIncorrectNumberOfEntries(4, length);
                    try {
                        mEntryBorderStyle.ValidationContext = ValidationContext;
                        for(int i = 0; i < length; i++) {
                            string arrayEntry = borderStyle[i];
                            // Null items are skipped without a report.
                            if (arrayEntry == null) continue;
                            // Dispatches on length and then on one character before the exact
                            // compare; a match jumps to the next item with continue. For example,
                            // "Dotted" has length 6 and 't' at index 3, so it matches. "Dotty" has
                            // length 5 but no case for 'D', so it falls through to the report.
                            switch (arrayEntry.Length) {
                                case 5:
                                    switch (arrayEntry[0]) {
                                        case 'S':
                                            if (arrayEntry == "Solid") continue;
                                            break;
                                        case 'R':
                                            if (arrayEntry == "Ridge") continue;
                                            break;
                                        case 'I':
                                            if (arrayEntry == "Inset") continue;
                                            break;
                                    }
                                    break;
                                case 6:
                                    // Index 3 differs for every six-letter style: Hidden 'd',
                                    // Dotted 't', Dashed 'h', Double 'b', Groove 'o', Outset 's'.
                                    switch (arrayEntry[3]) {
                                        case 'd':
                                            if (arrayEntry == "Hidden") continue;
                                            break;
                                        case 't':
                                            if (arrayEntry == "Dotted") continue;
                                            break;
                                        case 'h':
                                            if (arrayEntry == "Dashed") continue;
                                            break;
                                        case 'b':
                                            if (arrayEntry == "Double") continue;
                                            break;
                                        case 'o':
                                            if (arrayEntry == "Groove") continue;
                                            break;
                                        case 's':
                                            if (arrayEntry == "Outset") continue;
                                            break;
                                    }
                                    break;
                                case 4:
                                    if (arrayEntry == "None") continue;
                                    break;
                            }
                            // Reached only when no allowed style matched, because every match
                            // leaves the iteration early through continue.
                            if (arrayEntry != null) validation.ReportIncorrectEntryValue(arrayEntry);
                        }
                    }
                    finally {
                        mEntryBorderStyle.ValidationContext = null;
                    }

                }


                validation.Start("BorderThickness");

                IList<double?> borderThickness = this.EntryBorderThickness;
                
                // Four items are expected; null items are skipped, and of the others only values
                // below zero are reported, so 0 is accepted.
                if (borderThickness != null) {
                    int length = borderThickness.Count;
                    if (length != 4) validation.ReportIncorrectNumberOfEntries(4, length);
                    try {
                        mEntryBorderThickness.ValidationContext = ValidationContext;
                        for(int i = 0; i < length; i++) {
                            double? arrayEntry = borderThickness[i];
                            if (arrayEntry != null) {
                                if (arrayEntry < 0) validation.ReportIncorrectEntryValue(arrayEntry.ToString());
                            }
                        }
                    }
                    finally {
                        mEntryBorderThickness.ValidationContext = null;
                    }

                }


                validation.Start("Padding");

                // Padding gets no count check and no range check; only the reading of its items
                // runs inside the context.
                IList<double> padding = this.EntryPadding;
                
                if (padding != null) {
                    int length = padding.Count;
                    try {
                        mEntryPadding.ValidationContext = ValidationContext;
                        for(int i = 0; i < length; i++) {
                            double arrayEntry = padding[i];
                        }
                    }
                    finally {
                        mEntryPadding.ValidationContext = null;
                    }

                }


                validation.Start("Color");

                IList<double> color = this.EntryColor;
                
                // Color follows the BackgroundColor rule: exactly three items, each from 0 to 1
                // inclusive.
                if (color != null) {
                    int length = color.Count;
                    if (length != 3) validation.ReportIncorrectNumberOfEntries(3, length);
                    try {
                        mEntryColor.ValidationContext = ValidationContext;
                        for(int i = 0; i < length; i++) {
                            double arrayEntry = color[i];
                            if (arrayEntry < 0) validation.ReportIncorrectEntryValue(arrayEntry.ToString());
                            if (arrayEntry > 1) validation.ReportIncorrectEntryValue(arrayEntry.ToString());
                        }
                    }
                    finally {
                        mEntryColor.ValidationContext = null;
                    }

                }

                // The spacing and indent reals below are only read, with no range rule; an
                // exception while reading them goes to the outer catch.
                validation.Start("SpaceBefore");

                double? spaceBefore = this.EntrySpaceBefore;
                
                validation.Start("SpaceAfter");

                double? spaceAfter = this.EntrySpaceAfter;
                
                validation.Start("StartIndent");

                double? startIndent = this.EntryStartIndent;
                
                validation.Start("EndIndent");

                double? endIndent = this.EntryEndIndent;
                
                validation.Start("TextIndent");

                double? textIndent = this.EntryTextIndent;
                
                validation.Start("TextAlign");

                string textAlign = this.EntryTextAlign;
                
                // TextAlign accepts the four names listed; anything else is reported with its own
                // text.
                switch(EntryTextAlign) {
                    case null: break;
                    case "Start": break;
                    case "Center": break;
                    case "End": break;
                    case "Justify": break;
                    default: validation.ReportIncorrectEntryValue(EntryTextAlign); break;
                }

                validation.Start("BBox");

                // A present BBox is validated by the rectangle itself, using the same validation
                // object.
                RectangleElement bBox = this.EntryBBox;
                
                if (bBox != null) bBox.Validate(validation);

                validation.Start("Width");

                // Width may be a number or a name; a number gets no range check, and a name must
                // be Auto. For example, /Auto passes while /Fill is reported.
                Element width = this.EntryWidth;
                if (width != null && width.Atom is NumAtom) {
                    double numberWidth = ((NumAtom)width.Atom).Real;
                }
                if (width != null && width.Atom is NameAtom) {
                    string nameWidth = ((NameAtom)width.Atom).Text;
                    switch(nameWidth) {
                        case null: break;
                        case "Auto": break;
                        default: validation.ReportIncorrectEntryValue(nameWidth); break;
                    }
                }

                validation.Start("Height");

                // Height follows exactly the same number-or-Auto rule as Width.
                Element height = this.EntryHeight;
                if (height != null && height.Atom is NumAtom) {
                    double numberHeight = ((NumAtom)height.Atom).Real;
                }
                if (height != null && height.Atom is NameAtom) {
                    string nameHeight = ((NameAtom)height.Atom).Text;
                    switch(nameHeight) {
                        case null: break;
                        case "Auto": break;
                        default: validation.ReportIncorrectEntryValue(nameHeight); break;
                    }
                }

                validation.Start("BlockAlign");

                string blockAlign = this.EntryBlockAlign;
                
                // BlockAlign allows Before, Middle, After and Justify.
                switch(EntryBlockAlign) {
                    case null: break;
                    case "Before": break;
                    case "Middle": break;
                    case "After": break;
                    case "Justify": break;
                    default: validation.ReportIncorrectEntryValue(EntryBlockAlign); break;
                }

                validation.Start("InlineAlign");

                string inlineAlign = this.EntryInlineAlign;
                
                // InlineAlign allows only Start, Center and End.
                switch(EntryInlineAlign) {
                    case null: break;
                    case "Start": break;
                    case "Center": break;
                    case "End": break;
                    default: validation.ReportIncorrectEntryValue(EntryInlineAlign); break;
                }

                validation.Start("TBorderStyle");

                IList<string> tBorderStyle = this.EntryTBorderStyle;
                
                // Uses the same allowed style names as BorderStyle but checks no count, so any
                // number of items is accepted.
                if (tBorderStyle != null) {
                    int length = tBorderStyle.Count;
                    try {
                        mEntryTBorderStyle.ValidationContext = ValidationContext;
                        for(int i = 0; i < length; i++) {
                            string arrayEntry = tBorderStyle[i];
                            if (arrayEntry == null) continue;
                            switch (arrayEntry.Length) {
                                case 5:
                                    switch (arrayEntry[0]) {
                                        case 'S':
                                            if (arrayEntry == "Solid") continue;
                                            break;
                                        case 'R':
                                            if (arrayEntry == "Ridge") continue;
                                            break;
                                        case 'I':
                                            if (arrayEntry == "Inset") continue;
                                            break;
                                    }
                                    break;
                                case 6:
                                    switch (arrayEntry[3]) {
                                        case 'd':
                                            if (arrayEntry == "Hidden") continue;
                                            break;
                                        case 't':
                                            if (arrayEntry == "Dotted") continue;
                                            break;
                                        case 'h':
                                            if (arrayEntry == "Dashed") continue;
                                            break;
                                        case 'b':
                                            if (arrayEntry == "Double") continue;
                                            break;
                                        case 'o':
                                            if (arrayEntry == "Groove") continue;
                                            break;
                                        case 's':
                                            if (arrayEntry == "Outset") continue;
                                            break;
                                    }
                                    break;
                                case 4:
                                    if (arrayEntry == "None") continue;
                                    break;
                            }
                            if (arrayEntry != null) validation.ReportIncorrectEntryValue(arrayEntry);
                        }
                    }
                    finally {
                        mEntryTBorderStyle.ValidationContext = null;
                    }

                }


                // TPadding items are ints; only the sign is checked below.
                validation.Start("TPadding");

                IList<int> tPadding = this.EntryTPadding;
                
                if (tPadding != null) {
                    int length = tPadding.Count;
                    try {
                        mEntryTPadding.ValidationContext = ValidationContext;
                        for(int i = 0; i < length; i++) {
                            int arrayEntry = tPadding[i];
                            // Negative table padding values are reported; 0 is accepted, as in
                            // the BorderThickness check.
                            if (arrayEntry < 0) validation.ReportIncorrectEntryValue(arrayEntry.ToString());
                        }
                    }
                    finally {
                        mEntryTPadding.ValidationContext = null;
                    }

                }

                // BaselineShift is read with no range rule.
                validation.Start("BaselineShift");

                double? baselineShift = this.EntryBaselineShift;
                
                validation.Start("LineHeight");

                // LineHeight may be a number or a name; as a name, Normal and Auto are both
                // accepted.
                Element lineHeight = this.EntryLineHeight;
                if (lineHeight != null && lineHeight.Atom is NumAtom) {
                    double numberLineHeight = ((NumAtom)lineHeight.Atom).Real;
                }
                if (lineHeight != null && lineHeight.Atom is NameAtom) {
                    string nameLineHeight = ((NameAtom)lineHeight.Atom).Text;
                    switch(nameLineHeight) {
                        case null: break;
                        case "Normal": break;
                        case "Auto": break;
                        default: validation.ReportIncorrectEntryValue(nameLineHeight); break;
                    }
                }

                validation.Start("TextDecorationColor");

                IList<double> textDecorationColor = this.EntryTextDecorationColor;
                
                // TextDecorationColor uses the same three-item, 0-to-1 rule as Color.
                if (textDecorationColor != null) {
                    int length = textDecorationColor.Count;
                    if (length != 3) validation.ReportIncorrectNumberOfEntries(3, length);
                    try {
                        mEntryTextDecorationColor.ValidationContext = ValidationContext;
                        for(int i = 0; i < length; i++) {
                            double arrayEntry = textDecorationColor[i];
                            if (arrayEntry < 0) validation.ReportIncorrectEntryValue(arrayEntry.ToString());
                            if (arrayEntry > 1) validation.ReportIncorrectEntryValue(arrayEntry.ToString());
                        }
                    }
                    finally {
                        mEntryTextDecorationColor.ValidationContext = null;
                    }

                }

                validation.Start("TextDecorationThickness");

                double? textDecorationThickness = this.EntryTextDecorationThickness;
                
                // An absent thickness passes; a present negative value is reported, and 0 is
                // allowed.
                if (textDecorationThickness != null) {
                    if (textDecorationThickness < 0) validation.ReportIncorrectEntryValue(textDecorationThickness.ToString());
                }

                validation.Start("TextDecorationType");

                string textDecorationType = this.EntryTextDecorationType;
                
                // TextDecorationType accepts None, Underline, Overline and LineThrough.
                switch(EntryTextDecorationType) {
                    case null: break;
                    case "None": break;
                    case "Underline": break;
                    case "Overline": break;
                    case "LineThrough": break;
                    default: validation.ReportIncorrectEntryValue(EntryTextDecorationType); break;
                }

                validation.Start("RubyAlign");

                string rubyAlign = this.EntryRubyAlign;
                
                // RubyAlign accepts five names, Distribute among them.
                switch(EntryRubyAlign) {
                    case null: break;
                    case "Start": break;
                    case "Center": break;
                    case "End": break;
                    case "Justify": break;
                    case "Distribute": break;
                    default: validation.ReportIncorrectEntryValue(EntryRubyAlign); break;
                }

                validation.Start("RubyPosition");

                string rubyPosition = this.EntryRubyPosition;
                
                // RubyPosition accepts Before, After, Warichu and Inline.
                switch(EntryRubyPosition) {
                    case null: break;
                    case "Before": break;
                    case "After": break;
                    case "Warichu": break;
                    case "Inline": break;
                    default: validation.ReportIncorrectEntryValue(EntryRubyPosition); break;
                }

                validation.Start("GlyphOrientationVertical");

                string glyphOrientationVertical = this.EntryGlyphOrientationVertical;
                
                // The entry is read as a name, so "90" here is the name text, not a number, and
                // only it and Auto pass.
                switch(EntryGlyphOrientationVertical) {
                    case null: break;
                    case "90": break;
                    case "Auto": break;
                    default: validation.ReportIncorrectEntryValue(EntryGlyphOrientationVertical); break;
                }

                validation.Start("TextPosition");

                string textPosition = this.EntryTextPosition;
                
                // TextPosition accepts Sup, Sub and Normal.
                switch(EntryTextPosition) {
                    case null: break;
                    case "Sup": break;
                    case "Sub": break;
                    case "Normal": break;
                    default: validation.ReportIncorrectEntryValue(EntryTextPosition); break;
                }

                validation.Start("ColumnCount");

                // ColumnCount is read as an int? with no range rule.
                int? columnCountDeref = this.EntryColumnCount;
                
                validation.Start("ColumnGap");

                IList<double> columnGap = this.EntryColumnGap;
                
                // ColumnGap gets no count or range check; only its items are read inside the
                // context.
                if (columnGap != null) {
                    int length = columnGap.Count;
                    try {
                        mEntryColumnGap.ValidationContext = ValidationContext;
                        for(int i = 0; i < length; i++) {
                            double arrayEntry = columnGap[i];
                        }
                    }
                    finally {
                        mEntryColumnGap.ValidationContext = null;
                    }

                }


                validation.Start("ColumnWidths");

                IList<double> columnWidths = this.EntryColumnWidths;
                
                // ColumnWidths is treated like ColumnGap, with no count or range check.
                if (columnWidths != null) {
                    int length = columnWidths.Count;
                    try {
                        mEntryColumnWidths.ValidationContext = ValidationContext;
                        for(int i = 0; i < length; i++) {
                            double arrayEntry = columnWidths[i];
                        }
                    }
                    finally {
                        mEntryColumnWidths.ValidationContext = null;
                    }

                }
            }
            catch(Exception exception) {
                // Any exception in the walk is turned into a report against this element, so
                // Validate itself does not throw for bad content.
                validation.ReportException(this, exception);
            }
            finally {
                // Clearing here keeps the context from outliving this call, whatever path left the
                // try block.
                ValidationContext = null;

                validation.Finish(this);
            }
        }

        /// <summary>
        /// Name entries are read and written directly on each access, with nothing cached; null
        /// means the name is absent.
        /// </summary>
        public string EntryPlacement {
            get { return GetName("Placement"); }
            set { SetName("Placement", value); }
        }
        public string EntryWritingMode {
            get { return GetName("WritingMode"); }
            set { SetName("WritingMode", value); }
        }
        /// <summary>
        /// The first get builds the wrapper through GetAtomicArrayElement and caches it, and later
        /// gets return the same object. The setter passes the old cache to SetAtomicArrayElement
        /// and keeps whatever comes back as the new cache.
        /// </summary>
        public IList<double> EntryBackgroundColor {
            get {
                if (mEntryBackgroundColor == null) mEntryBackgroundColor = this.GetAtomicArrayElement<double>("BackgroundColor", false, AtomicTypes.Numbers);
                return mEntryBackgroundColor;
            }
            set {
                mEntryBackgroundColor = this.SetAtomicArrayElement<double>("BackgroundColor", AtomicTypes.Numbers, mEntryBackgroundColor, value);
            }
        }
        /// <summary>
        /// The same lazy caching as BackgroundColor, but typed double? so single items can be null.
        /// </summary>
        public IList<double?> EntryBorderColor {
            get {
                if (mEntryBorderColor == null) mEntryBorderColor = this.GetAtomicArrayElement<double?>("BorderColor", false, AtomicTypes.Numbers);
                return mEntryBorderColor;
            }
            set {
                mEntryBorderColor = this.SetAtomicArrayElement<double?>("BorderColor", AtomicTypes.Numbers, mEntryBorderColor, value);
            }
        }
        /// <summary>
        /// Names array, loaded with true as its second argument, unlike the colour arrays, which
        /// pass false.
        /// </summary>
        public IList<string> EntryBorderStyle {
            get {
                if (mEntryBorderStyle == null) mEntryBorderStyle = this.GetAtomicArrayElement<string>("BorderStyle", true, AtomicTypes.Names);
                return mEntryBorderStyle;
            }
            set {
                mEntryBorderStyle = this.SetAtomicArrayElement<string>("BorderStyle", AtomicTypes.Names, mEntryBorderStyle, value);
            }
        }
        /// <summary>
        /// Nullable number array, cached in the same way as the other array properties.
        /// </summary>
        public IList<double?> EntryBorderThickness {
            get {
                if (mEntryBorderThickness == null) mEntryBorderThickness = this.GetAtomicArrayElement<double?>("BorderThickness", true, AtomicTypes.Numbers);
                return mEntryBorderThickness;
            }
            set {
                mEntryBorderThickness = this.SetAtomicArrayElement<double?>("BorderThickness", AtomicTypes.Numbers, mEntryBorderThickness, value);
            }
        }
        /// <summary>
        /// Padding number array, lazily cached and replaced by its setter like the other arrays.
        /// </summary>
        public IList<double> EntryPadding {
            get {
                if (mEntryPadding == null) mEntryPadding = this.GetAtomicArrayElement<double>("Padding", true, AtomicTypes.Numbers);
                return mEntryPadding;
            }
            set {
                mEntryPadding = this.SetAtomicArrayElement<double>("Padding", AtomicTypes.Numbers, mEntryPadding, value);
            }
        }
        public IList<double> EntryColor {
            get {
                if (mEntryColor == null) mEntryColor = this.GetAtomicArrayElement<double>("Color", false, AtomicTypes.Numbers);
                return mEntryColor;
            }
            set {
                mEntryColor = this.SetAtomicArrayElement<double>("Color", AtomicTypes.Numbers, mEntryColor, value);
            }
        }
        /// <summary>
        /// Real entries go through GetReal and SetReal each time, with no cache, so a null from the
        /// getter means the entry has no value.
        /// </summary>
        public double? EntrySpaceBefore {
            get { return GetReal("SpaceBefore"); }
            set { SetReal("SpaceBefore", value); }
        }
        public double? EntrySpaceAfter {
            get { return GetReal("SpaceAfter"); }
            set { SetReal("SpaceAfter", value); }
        }
        public double? EntryStartIndent {
            get { return GetReal("StartIndent"); }
            set { SetReal("StartIndent", value); }
        }
        public double? EntryEndIndent {
            get { return GetReal("EndIndent"); }
            set { SetReal("EndIndent", value); }
        }
        public double? EntryTextIndent {
            get { return GetReal("TextIndent"); }
            set { SetReal("TextIndent", value); }
        }
        public string EntryTextAlign {
            get { return GetName("TextAlign"); }
            set { SetName("TextAlign", value); }
        }
        public RectangleElement EntryBBox {
            // Cached after the first load; ClearCache drops it so the next get reads the
            // dictionary again.
            get {
                if (mEntryBBox == null) mEntryBBox = this.GetElement<RectangleElement>("BBox", false, null);
                return mEntryBBox;
            }
            set {
                // Setting null goes through the same call and removes BBox.
                mEntryBBox = this.SetElement<RectangleElement>("BBox", false, null, value);
            }
        }
        /// <summary>
        /// The getter looks up the raw Width atom and resolves it through Host only to test its
        /// type. The cached Element wraps the unresolved atom, so a reference stays a reference.
        /// When resolving gives null, or gives any type other than a number or a name, nothing is
        /// cached and null is returned, so the next get looks again.
        /// </summary>
        public Element EntryWidth {
            get {
                if (mEntryWidth == null) {
                    Atom atom = DictAtom["Width"], resolved = Host.Resolve(atom);
                    if (resolved == null) return null;
                    if (resolved is NumAtom) {
                        mEntryWidth = new Element(atom, Host);
                    } else if (resolved is NameAtom) {
                        mEntryWidth = new Element(atom, Host);
                    }
                }
                return mEntryWidth;
            }
            // Any non-null value is stored through SetElement with the autodetect factory,
            // whatever its atom type; a null value passes a null factory and a null element
            // instead.
            set {
                if (value != null && value.Atom is NumAtom) {
                    mEntryWidth = this.SetElement<Element>("Width", false, ElementFactories.AutodetectFactory, value);
                } else if (value != null && value.Atom is NameAtom) {
                    mEntryWidth = this.SetElement<Element>("Width", false, ElementFactories.AutodetectFactory, value);
                } else if (value != null) {
                    mEntryWidth = this.SetElement<Element>("Width", false, ElementFactories.AutodetectFactory, value);
                } else {
                    mEntryWidth = this.SetElement<Element>("Width", false, null, null);
                }
            }
        }
        /// <summary>
        /// Works like Width, but for the Height entry.
        /// </summary>
        public Element EntryHeight {
            get {
                if (mEntryHeight == null) {
                    Atom atom = DictAtom["Height"], resolved = Host.Resolve(atom);
                    if (resolved == null) return null;
                    if (resolved is NumAtom) {
                        mEntryHeight = new Element(atom, Host);
                    } else if (resolved is NameAtom) {
                        mEntryHeight = new Element(atom, Host);
                    }
                }
                return mEntryHeight;
            }
            set {
                if (value != null && value.Atom is NumAtom) {
                    mEntryHeight = this.SetElement<Element>("Height", false, ElementFactories.AutodetectFactory, value);
                } else if (value != null && value.Atom is NameAtom) {
                    mEntryHeight = this.SetElement<Element>("Height", false, ElementFactories.AutodetectFactory, value);
                } else if (value != null) {
                    mEntryHeight = this.SetElement<Element>("Height", false, ElementFactories.AutodetectFactory, value);
                } else {
                    mEntryHeight = this.SetElement<Element>("Height", false, null, null);
                }
            }
        }
        public string EntryBlockAlign {
            get { return GetName("BlockAlign"); }
            set { SetName("BlockAlign", value); }
        }
        public string EntryInlineAlign {
            get { return GetName("InlineAlign"); }
            set { SetName("InlineAlign", value); }
        }
        /// <summary>
        /// Names array with the same caching and setter pattern as BorderStyle.
        /// </summary>
        public IList<string> EntryTBorderStyle {
            get {
                if (mEntryTBorderStyle == null) mEntryTBorderStyle = this.GetAtomicArrayElement<string>("TBorderStyle", true, AtomicTypes.Names);
                return mEntryTBorderStyle;
            }
            set {
                mEntryTBorderStyle = this.SetAtomicArrayElement<string>("TBorderStyle", AtomicTypes.Names, mEntryTBorderStyle, value);
            }
        }
        /// <summary>
        /// Numbers from the dictionary are read into int items here, not double.
        /// </summary>
        public IList<int> EntryTPadding {
            get {
                if (mEntryTPadding == null) mEntryTPadding = this.GetAtomicArrayElement<int>("TPadding", true, AtomicTypes.Numbers);
                return mEntryTPadding;
            }
            set {
                mEntryTPadding = this.SetAtomicArrayElement<int>("TPadding", AtomicTypes.Numbers, mEntryTPadding, value);
            }
        }
        public double? EntryBaselineShift {
            get { return GetReal("BaselineShift"); }
            set { SetReal("BaselineShift", value); }
        }
        /// <summary>
        /// Works like Width, but for the LineHeight entry.
        /// </summary>
        public Element EntryLineHeight {
            get {
                if (mEntryLineHeight == null) {
                    Atom atom = DictAtom["LineHeight"], resolved = Host.Resolve(atom);
                    if (resolved == null) return null;
                    if (resolved is NumAtom) {
                        mEntryLineHeight = new Element(atom, Host);
                    } else if (resolved is NameAtom) {
                        mEntryLineHeight = new Element(atom, Host);
                    }
                }
                return mEntryLineHeight;
            }
            set {
                if (value != null && value.Atom is NumAtom) {
                    mEntryLineHeight = this.SetElement<Element>("LineHeight", false, ElementFactories.AutodetectFactory, value);
                } else if (value != null && value.Atom is NameAtom) {
                    mEntryLineHeight = this.SetElement<Element>("LineHeight", false, ElementFactories.AutodetectFactory, value);
                } else if (value != null) {
                    mEntryLineHeight = this.SetElement<Element>("LineHeight", false, ElementFactories.AutodetectFactory, value);
                } else {
                    mEntryLineHeight = this.SetElement<Element>("LineHeight", false, null, null);
                }
            }
        }
        /// <summary>
        /// Number array cached in the same way as Color.
        /// </summary>
        public IList<double> EntryTextDecorationColor {
            get {
                if (mEntryTextDecorationColor == null) mEntryTextDecorationColor = this.GetAtomicArrayElement<double>("TextDecorationColor", false, AtomicTypes.Numbers);
                return mEntryTextDecorationColor;
            }
            set {
                mEntryTextDecorationColor = this.SetAtomicArrayElement<double>("TextDecorationColor", AtomicTypes.Numbers, mEntryTextDecorationColor, value);
            }
        }
        public double? EntryTextDecorationThickness {
            get { return GetReal("TextDecorationThickness"); }
            set { SetReal("TextDecorationThickness", value); }
        }
        public string EntryTextDecorationType {
            get { return GetName("TextDecorationType"); }
            set { SetName("TextDecorationType", value); }
        }
        public string EntryRubyAlign {
            get { return GetName("RubyAlign"); }
            set { SetName("RubyAlign", value); }
        }
        public string EntryRubyPosition {
            get { return GetName("RubyPosition"); }
            set { SetName("RubyPosition", value); }
        }
        public string EntryGlyphOrientationVertical {
            get { return GetName("GlyphOrientationVertical"); }
            set { SetName("GlyphOrientationVertical", value); }
        }
        public string EntryTextPosition {
            get { return GetName("TextPosition"); }
            set { SetName("TextPosition", value); }
        }
        /// <summary>
        /// ColumnCount is read and written through GetNum and SetNum as an int?, with no cache.
        /// </summary>
        public int? EntryColumnCount {
            get { return GetNum("ColumnCount"); }
            set { SetNum("ColumnCount", value); }
        }
        /// <summary>
        /// Number array, lazily cached like the other arrays.
        /// </summary>
        public IList<double> EntryColumnGap {
            get {
                if (mEntryColumnGap == null) mEntryColumnGap = this.GetAtomicArrayElement<double>("ColumnGap", true, AtomicTypes.Numbers);
                return mEntryColumnGap;
            }
            set {
                mEntryColumnGap = this.SetAtomicArrayElement<double>("ColumnGap", AtomicTypes.Numbers, mEntryColumnGap, value);
            }
        }
        /// <summary>
        /// Number array, lazily cached like ColumnGap.
        /// </summary>
        public IList<double> EntryColumnWidths {
            get {
                if (mEntryColumnWidths == null) mEntryColumnWidths = this.GetAtomicArrayElement<double>("ColumnWidths", true, AtomicTypes.Numbers);
                return mEntryColumnWidths;
            }
            set {
                mEntryColumnWidths = this.SetAtomicArrayElement<double>("ColumnWidths", AtomicTypes.Numbers, mEntryColumnWidths, value);
            }
        }
        /// <summary>
        /// Resets the base cache first, then nulls every cached wrapper field declared in this
        /// class, all fifteen, so each property reloads from the dictionary on its next get.
        /// </summary>
        public override void ClearCache() {
            base.ClearCache();
            mEntryBackgroundColor = null;
            mEntryBorderColor = null;
            mEntryBorderStyle = null;
            mEntryBorderThickness = null;
            mEntryPadding = null;
            mEntryColor = null;
            mEntryBBox = null;
            mEntryWidth = null;
            mEntryHeight = null;
            mEntryTBorderStyle = null;
            mEntryTPadding = null;
            mEntryLineHeight = null;
            mEntryTextDecorationColor = null;
            mEntryColumnGap = null;
            mEntryColumnWidths = null;
        }
    }
}
