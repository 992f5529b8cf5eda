// This code is machine generated

using System;
using System.Collections;
using System.Collections.Generic;
using WebAlvetor.ABCpdfCore;
using WebAlvetor.ABCpdf13;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;

namespace WebAlvetor.ABCpdf13.Elements {
///<summary>
///<para>Represents a StandardLayout attributes dictionary.  See section 14.8.5.4 of the PDF Reference for details.</para>
///<para>Note: Entries may be direct or indirect and entries marked with an asterisk (*) will be created as indirect.</para>
///</summary>
///
public class StandardLayoutAttributesElement : StandardStructureAttributesElement {
	public StandardLayoutAttributesElement () : base () {
	}
	
#pragma warning disable 1591
	public StandardLayoutAttributesElement (Atom atom, IndirectObject host) : this () {
		if (!Assign (atom, host)) throw new ArgumentException (Utility.GetMessage (Defines.lce_StandardLayoutAttributesElement_BadAtom));
	}
	
	public StandardLayoutAttributesElement (IndirectObject obj) : this () {
		if (!Assign (obj)) throw new ArgumentException (Utility.GetMessage (Defines.lce_StandardLayoutAttributesElement_BadAtom));
	}
	
	public StandardLayoutAttributesElement (Element relation, CreationOptions options = CreationOptions.Default) : this () {
		if (options == CreationOptions.Indirect) Indirect = true;
		if (options == CreationOptions.Direct) Indirect = false;
		Create (relation.Host);
	}
#pragma warning restore 1591
	public override object Clone ()
	{
		return Element.Clone<StandardLayoutAttributesElement> (this, Indirect);
	}
	
	/// <summary>
	/// This class adds no entry to the base class's required entries: BBox is required only for
	/// certain structure types, which this dictionary alone does not identify.
	/// </summary>
	internal override void GetRequiredEntries(List<string> entries)
	{
		base.GetRequiredEntries(entries);
		
	}
	
	/// <summary>
	/// Returns the lowest PDF version that defines the named entry. The base class is asked first,
	/// so an entry it knows takes its version from there. Names are matched ordinally, so
	/// "placement" or "BBOX" fall through to Undefined.
	/// </summary>
	public override PDFVersion GetEntryVersion(String entry)
	{
		PDFVersion version = PDFVersion.Undefined;
		
		version = base.GetEntryVersion(entry);
		// Only an Undefined result from the base lets the layout entries below be checked. An
		// entry shared with the base class keeps the base's answer even if a line below names it
		// too.
		if (version != PDFVersion.Undefined) return version;
		
		if (string.Equals(entry, @"Placement", StringComparison.Ordinal)) { version = PDFVersion.PDF10; return version; }
		if (string.Equals(entry, @"WritingMode", StringComparison.Ordinal)) { version = PDFVersion.PDF10; return version; }
		if (string.Equals(entry, @"BackgroundColor", StringComparison.Ordinal)) { version = PDFVersion.PDF15; return version; }
		if (string.Equals(entry, @"BorderColor", StringComparison.Ordinal)) { version = PDFVersion.PDF15; return version; }
		if (string.Equals(entry, @"BorderStyle", StringComparison.Ordinal)) { version = PDFVersion.PDF15; return version; }
		if (string.Equals(entry, @"BorderThickness", StringComparison.Ordinal)) { version = PDFVersion.PDF15; return version; }
		if (string.Equals(entry, @"Padding", StringComparison.Ordinal)) { version = PDFVersion.PDF15; return version; }
		if (string.Equals(entry, @"Color", StringComparison.Ordinal)) { version = PDFVersion.PDF15; return version; }
		if (string.Equals(entry, @"SpaceBefore", StringComparison.Ordinal)) { version = PDFVersion.PDF10; return version; }
		if (string.Equals(entry, @"SpaceAfter", StringComparison.Ordinal)) { version = PDFVersion.PDF10; return version; }
		if (string.Equals(entry, @"StartIndent", StringComparison.Ordinal)) { version = PDFVersion.PDF10; return version; }
		if (string.Equals(entry, @"EndIndent", StringComparison.Ordinal)) { version = PDFVersion.PDF10; return version; }
		if (string.Equals(entry, @"TextIndent", StringComparison.Ordinal)) { version = PDFVersion.PDF10; return version; }
		if (string.Equals(entry, @"TextAlign", StringComparison.Ordinal)) { version = PDFVersion.PDF10; return version; }
		if (string.Equals(entry, @"BBox", StringComparison.Ordinal)) { version = PDFVersion.PDF10; return version; }
		if (string.Equals(entry, @"Width", StringComparison.Ordinal)) { version = PDFVersion.PDF10; return version; }
		if (string.Equals(entry, @"Height", StringComparison.Ordinal)) { version = PDFVersion.PDF10; return version; }
		if (string.Equals(entry, @"BlockAlign", StringComparison.Ordinal)) { version = PDFVersion.PDF10; return version; }
		if (string.Equals(entry, @"InlineAlign", StringComparison.Ordinal)) { version = PDFVersion.PDF10; return version; }
		if (string.Equals(entry, @"TBorderStyle", StringComparison.Ordinal)) { version = PDFVersion.PDF15; return version; }
		if (string.Equals(entry, @"TPadding", StringComparison.Ordinal)) { version = PDFVersion.PDF15; return version; }
		if (string.Equals(entry, @"BaselineShift", StringComparison.Ordinal)) { version = PDFVersion.PDF10; return version; }
		if (string.Equals(entry, @"LineHeight", StringComparison.Ordinal)) { version = PDFVersion.PDF10; return version; }
		if (string.Equals(entry, @"TextDecorationColor", StringComparison.Ordinal)) { version = PDFVersion.PDF15; return version; }
		if (string.Equals(entry, @"TextDecorationThickness", StringComparison.Ordinal)) { version = PDFVersion.PDF15; return version; }
		if (string.Equals(entry, @"TextDecorationType", StringComparison.Ordinal)) { version = PDFVersion.PDF10; return version; }
		if (string.Equals(entry, @"RubyAlign", StringComparison.Ordinal)) { version = PDFVersion.PDF15; return version; }
		if (string.Equals(entry, @"RubyPosition", StringComparison.Ordinal)) { version = PDFVersion.PDF15; return version; }
		if (string.Equals(entry, @"GlyphOrientationVertical", StringComparison.Ordinal)) { version = PDFVersion.PDF15; return version; }
		// TextPosition is the only entry here that needs PDF 2.0, so a document holding it cannot
		// be written as an earlier version without losing it.
		if (string.Equals(entry, @"TextPosition", StringComparison.Ordinal)) { version = PDFVersion.PDF20; return version; }
		// The three column entries need PDF 1.6, one step above the colour, border and ruby
		// entries, which need 1.5.
		if (string.Equals(entry, @"ColumnCount", StringComparison.Ordinal)) { version = PDFVersion.PDF16; return version; }
		if (string.Equals(entry, @"ColumnGap", StringComparison.Ordinal)) { version = PDFVersion.PDF16; return version; }
		if (string.Equals(entry, @"ColumnWidths", StringComparison.Ordinal)) { version = PDFVersion.PDF16; return version; }
		
		// An unknown entry, or a null one, reaches this line still Undefined.
		return version;
	}
	
	/// <summary>
	/// Checks each layout entry against its allowed names, array lengths and ranges. An absent
	/// entry is never reported, since every check tolerates null. Any exception is reported through
	/// the validation rather than thrown, and Finish is called on every path, including the early
	/// return from Start.
	/// </summary>
	public override void Validate (Validation validation)
	{
		try {
			// When Start refuses this element, control goes straight to the finally block, which
			// still calls Finish.
			if (!validation.Start(this)) return;
			
			base.Validate (validation);
			// The array elements read below take this context while they are checked, so the
			// context must be set before the first array getter runs.
			ValidationContext = validation;
			
			validation.Start (@"Placement");
			string valPlacement = EntryPlacement;
			
			// The comparison is ordinal, so "block" is reported as an incorrect value. A missing
			// Placement reads as null and passes.
			if (!string.Equals(valPlacement, @"Block", StringComparison.Ordinal) &&
				!string.Equals(valPlacement, @"Inline", StringComparison.Ordinal) &&
				!string.Equals(valPlacement, @"Before", StringComparison.Ordinal) &&
				!string.Equals(valPlacement, @"Start", StringComparison.Ordinal) &&
				!string.Equals(valPlacement, @"End", StringComparison.Ordinal) &&
				valPlacement != null)
				validation.ReportIncorrectEntryValue(valPlacement);
			
			validation.Start (@"WritingMode");
			string valWritingMode = EntryWritingMode;
			
			if (!string.Equals(valWritingMode, @"LrTb", StringComparison.Ordinal) &&
				!string.Equals(valWritingMode, @"RlTb", StringComparison.Ordinal) &&
				!string.Equals(valWritingMode, @"TbRl", StringComparison.Ordinal) &&
				valWritingMode != null)
				validation.ReportIncorrectEntryValue(valWritingMode);
			
			validation.Start (@"BackgroundColor");
			IList<double> valBackgroundColor = EntryBackgroundColor;
			// A BackgroundColor array is expected to hold exactly three numbers, each from 0 to 1.
			// A wrong length is reported once, and the items are still checked. For example, [1
			// 0.5 2] gives one report, for 2.
			if (valBackgroundColor != null) {
				int count = valBackgroundColor.Count;
				if (count != 3) validation.ReportIncorrectNumberOfEntries(3, count);
				
				try {
					// The array element carries the context only while its items are read. The
					// finally block clears it even if reading an item throws.
					mEntryBackgroundColor.ValidationContext = ValidationContext;
					for (int it = 0; it < count; it++) {
						double item = valBackgroundColor[it];
						// Below 0 and above 1 are tested apart, but one value can break only one
						// of them, so each bad item is reported at most once.
						if (item < 0.0) validation.ReportIncorrectEntryValue(item.ToString());
						if (item > 1.0) validation.ReportIncorrectEntryValue(item.ToString());
					}
				} finally {
					mEntryBackgroundColor.ValidationContext = null;
				}
			}
			
			validation.Start (@"BorderColor");
			IList<double?> valBorderColor = EntryBorderColor;
			if (valBorderColor != null) {
				int count = valBorderColor.Count;
				if (count != 3) validation.ReportIncorrectNumberOfEntries(3, count);
				
				try {
					mEntryBorderColor.ValidationContext = ValidationContext;
					for (int it = 0; it < count; it++) {
						double? item = valBorderColor[it];
						// BorderColor items are nullable. A null item skips the range test, so
						// only present numbers must lie in 0 to 1.
						if (item.HasValue) {
							if (item < 0 && item.HasValue) validation.ReportIncorrectEntryValue(item.ToString());
							if (item > 1 && item.HasValue) validation.ReportIncorrectEntryValue(item.ToString());
						}
					}
				} finally {
					mEntryBorderColor.ValidationContext = null;
				}
			}
			
			validation.Start (@"BorderStyle");
			IList<string> valBorderStyle = EntryBorderStyle;
			if (valBorderStyle != null) {
				int count = valBorderStyle.Count;
				// BorderStyle needs exactly four names, and each name that is present must be one
				// of the ten border styles. Null items are skipped.
				if (count != 4) validation.ReportIncorrectNumberOfEntries(4, count);
				
				try {
					mEntryBorderStyle.ValidationContext = ValidationContext;
					for (int it = 0; it < count; it++) {
						string item = valBorderStyle[it];
						if (item != null) {
							// Plain string inequality in C# is ordinal, the same as the
							// string.Equals tests used elsewhere.
							if (item != @"None" && item != @"Hidden" && item != @"Dotted" && item != @"Dashed" && item != @"Solid" && item != @"Double" && item != @"Groove" && item != @"Ridge" && item != @"Inset" && item != @"Outset") 
								validation.ReportIncorrectEntryValue(item);
						}
					}
				} finally {
					mEntryBorderStyle.ValidationContext = null;
				}
			}
			
			validation.Start (@"BorderThickness");
			IList<double?> valBorderThickness = EntryBorderThickness;
			if (valBorderThickness != null) {
				int count = valBorderThickness.Count;
				// BorderThickness needs four items. Present items must not be negative, and there
				// is no upper bound.
				if (count != 4) validation.ReportIncorrectNumberOfEntries(4, count);
				
				try {
					mEntryBorderThickness.ValidationContext = ValidationContext;
					for (int it = 0; it < count; it++) {
						double? item = valBorderThickness[it];
						if (item.HasValue) {
							if (item < 0 && item.HasValue) validation.ReportIncorrectEntryValue(item.ToString());
						}
					}
				} finally {
					mEntryBorderThickness.ValidationContext = null;
				}
			}
			
			validation.Start (@"Padding");
			IList<double> valPadding = EntryPadding;
			if (valPadding != null) {
				// Padding has neither a length check nor a range check. The loop only reads each
				// item, which still forces the read to happen under the validation context.
				int count = valPadding.Count;
				try {
					mEntryPadding.ValidationContext = ValidationContext;
					for (int it = 0; it < count; it++) {
						double item = valPadding[it];
					}
				} finally {
					mEntryPadding.ValidationContext = null;
				}
			}
			
			validation.Start (@"Color");
			IList<double> valColor = EntryColor;
			if (valColor != null) {
				int count = valColor.Count;
				if (count != 3) validation.ReportIncorrectNumberOfEntries(3, count);
				
				try {
					mEntryColor.ValidationContext = ValidationContext;
					for (int it = 0; it < count; it++) {
						double item = valColor[it];
						if (item < 0.0) validation.ReportIncorrectEntryValue(item.ToString());
						if (item > 1.0) validation.ReportIncorrectEntryValue(item.ToString());
					}
				} finally {
					mEntryColor.ValidationContext = null;
				}
			}
			
			// The five real-valued spacing entries are read but given no range check, so any
			// number, negative ones included, passes.
			validation.Start (@"SpaceBefore");
			double? valSpaceBefore = EntrySpaceBefore;
			
			
			validation.Start (@"SpaceAfter");
			double? valSpaceAfter = EntrySpaceAfter;
			
			
			validation.Start (@"StartIndent");
			double? valStartIndent = EntryStartIndent;
			
			
			validation.Start (@"EndIndent");
			double? valEndIndent = EntryEndIndent;
			
			
			validation.Start (@"TextIndent");
			double? valTextIndent = EntryTextIndent;
			
			
			validation.Start (@"TextAlign");
			string valTextAlign = EntryTextAlign;
			
			if (!string.Equals(valTextAlign, @"Start", StringComparison.Ordinal) &&
				!string.Equals(valTextAlign, @"Center", StringComparison.Ordinal) &&
				!string.Equals(valTextAlign, @"End", StringComparison.Ordinal) &&
				!string.Equals(valTextAlign, @"Justify", StringComparison.Ordinal) &&
				valTextAlign != null)
				validation.ReportIncorrectEntryValue(valTextAlign);
			
			validation.Start (@"BBox");
			RectangleElement valBBox = EntryBBox;
			
			// A BBox rectangle is validated by its own element. A missing BBox is not reported.
			if (valBBox != null) {
				valBBox.Validate (validation);
			}
			
			validation.Start (@"Width");
			Element valWidth = EntryWidth;
			
			
			// Width may be a number or a name. A number of any value passes, and a name is
			// accepted only when it is exactly Auto. Any other atom type gets no check at all.
			if (valWidth != null && valWidth.Atom is NumAtom) {
				double? valWidth_IntOrFloat = ((NumAtom)valWidth.Atom).Real;
				
			}
			
			
			if (valWidth != null && valWidth.Atom is NameAtom) {
				string valWidth_Auto = ((NameAtom)valWidth.Atom).Text;
				if (valWidth_Auto != @"Auto" && valWidth_Auto != null)
					validation.ReportIncorrectEntryValue(valWidth_Auto);
				
			}
			validation.Start (@"Height");
			Element valHeight = EntryHeight;
			
			
			if (valHeight != null && valHeight.Atom is NumAtom) {
				double? valHeight_IntOrFloat = ((NumAtom)valHeight.Atom).Real;
				
			}
			
			
			if (valHeight != null && valHeight.Atom is NameAtom) {
				string valHeight_Auto = ((NameAtom)valHeight.Atom).Text;
				if (valHeight_Auto != @"Auto" && valHeight_Auto != null)
					validation.ReportIncorrectEntryValue(valHeight_Auto);
				
			}
			validation.Start (@"BlockAlign");
			string valBlockAlign = EntryBlockAlign;
			
			if (!string.Equals(valBlockAlign, @"Before", StringComparison.Ordinal) &&
				!string.Equals(valBlockAlign, @"Middle", StringComparison.Ordinal) &&
				!string.Equals(valBlockAlign, @"After", StringComparison.Ordinal) &&
				!string.Equals(valBlockAlign, @"Justify", StringComparison.Ordinal) &&
				valBlockAlign != null)
				validation.ReportIncorrectEntryValue(valBlockAlign);
			
			validation.Start (@"InlineAlign");
			string valInlineAlign = EntryInlineAlign;
			
			if (!string.Equals(valInlineAlign, @"Start", StringComparison.Ordinal) &&
				!string.Equals(valInlineAlign, @"Center", StringComparison.Ordinal) &&
				!string.Equals(valInlineAlign, @"End", StringComparison.Ordinal) &&
				valInlineAlign != null)
				validation.ReportIncorrectEntryValue(valInlineAlign);
			
			// TBorderStyle takes the same ten names as BorderStyle, but has no fixed length.
			validation.Start (@"TBorderStyle");
			IList<string> valTBorderStyle = EntryTBorderStyle;
			if (valTBorderStyle != null) {
				int count = valTBorderStyle.Count;
				try {
					mEntryTBorderStyle.ValidationContext = ValidationContext;
					for (int it = 0; it < count; it++) {
						string item = valTBorderStyle[it];
						if (item != null) {
							if (item != @"None" && item != @"Hidden" && item != @"Dotted" && item != @"Dashed" && item != @"Solid" && item != @"Double" && item != @"Groove" && item != @"Ridge" && item != @"Inset" && item != @"Outset") 
								validation.ReportIncorrectEntryValue(item);
						}
					}
				} finally {
					mEntryTBorderStyle.ValidationContext = null;
				}
			}
			
			validation.Start (@"TPadding");
			IList<int> valTPadding = EntryTPadding;
			if (valTPadding != null) {
				int count = valTPadding.Count;
				try {
					mEntryTPadding.ValidationContext = ValidationContext;
					for (int it = 0; it < count; it++) {
						int item = valTPadding[it];
						// Each TPadding item must not be negative, so 0 passes and negative values
						// are reported.
						if (item < 0) validation.ReportIncorrectEntryValue(item.ToString());
					}
				} finally {
					mEntryTPadding.ValidationContext = null;
				}
			}
			
			validation.Start (@"BaselineShift");
			double? valBaselineShift = EntryBaselineShift;
			
			
			validation.Start (@"LineHeight");
			Element valLineHeight = EntryLineHeight;
			
			
			if (valLineHeight != null && valLineHeight.Atom is NumAtom) {
				double? valLineHeight_IntOrFloat = ((NumAtom)valLineHeight.Atom).Real;
				
			}
			
			
			// As a name, LineHeight accepts both Normal and Auto. Width and Height accept only
			// Auto.
			if (valLineHeight != null && valLineHeight.Atom is NameAtom) {
				string valLineHeight_Normal = ((NameAtom)valLineHeight.Atom).Text;
				if (valLineHeight_Normal != @"Normal" &&
					valLineHeight_Normal != @"Auto" && valLineHeight_Normal != null)
					validation.ReportIncorrectEntryValue(valLineHeight_Normal);
				
			}
			validation.Start (@"TextDecorationColor");
			IList<double> valTextDecorationColor = EntryTextDecorationColor;
			if (valTextDecorationColor != null) {
				int count = valTextDecorationColor.Count;
				if (count != 3) validation.ReportIncorrectNumberOfEntries(3, count);
				
				try {
					mEntryTextDecorationColor.ValidationContext = ValidationContext;
					for (int it = 0; it < count; it++) {
						double item = valTextDecorationColor[it];
						if (item < 0.0) validation.ReportIncorrectEntryValue(item.ToString());
						if (item > 1.0) validation.ReportIncorrectEntryValue(item.ToString());
					}
				} finally {
					mEntryTextDecorationColor.ValidationContext = null;
				}
			}
			
			validation.Start (@"TextDecorationThickness");
			double? valTextDecorationThickness = EntryTextDecorationThickness;
			// A null thickness compares as false in the lifted comparison, so only a present
			// negative value is reported. For example, -0.5 is reported, while 0 and a missing
			// value pass.
			if (valTextDecorationThickness < 0 && valTextDecorationThickness.HasValue) validation.ReportIncorrectEntryValue(valTextDecorationThickness.ToString());
			
			validation.Start (@"TextDecorationType");
			string valTextDecorationType = EntryTextDecorationType;
			
			if (!string.Equals(valTextDecorationType, @"None", StringComparison.Ordinal) &&
				!string.Equals(valTextDecorationType, @"Underline", StringComparison.Ordinal) &&
				!string.Equals(valTextDecorationType, @"Overline", StringComparison.Ordinal) &&
				!string.Equals(valTextDecorationType, @"LineThrough", StringComparison.Ordinal) &&
				valTextDecorationType != null)
				validation.ReportIncorrectEntryValue(valTextDecorationType);
			
			validation.Start (@"RubyAlign");
			string valRubyAlign = EntryRubyAlign;
			
			if (!string.Equals(valRubyAlign, @"Start", StringComparison.Ordinal) &&
				!string.Equals(valRubyAlign, @"Center", StringComparison.Ordinal) &&
				!string.Equals(valRubyAlign, @"End", StringComparison.Ordinal) &&
				!string.Equals(valRubyAlign, @"Justify", StringComparison.Ordinal) &&
				!string.Equals(valRubyAlign, @"Distribute", StringComparison.Ordinal) &&
				valRubyAlign != null)
				validation.ReportIncorrectEntryValue(valRubyAlign);
			
			validation.Start (@"RubyPosition");
			string valRubyPosition = EntryRubyPosition;
			
			if (!string.Equals(valRubyPosition, @"Before", StringComparison.Ordinal) &&
				!string.Equals(valRubyPosition, @"After", StringComparison.Ordinal) &&
				!string.Equals(valRubyPosition, @"Warichu", StringComparison.Ordinal) &&
				!string.Equals(valRubyPosition, @"Inline", StringComparison.Ordinal) &&
				valRubyPosition != null)
				validation.ReportIncorrectEntryValue(valRubyPosition);
			
			validation.Start (@"GlyphOrientationVertical");
			string valGlyphOrientationVertical = EntryGlyphOrientationVertical;
			
			if (!string.Equals(valGlyphOrientationVertical, @"Auto", StringComparison.Ordinal) &&
				!string.Equals(valGlyphOrientationVertical, @"None", StringComparison.Ordinal) &&
				valGlyphOrientationVertical != null)
				validation.ReportIncorrectEntryValue(valGlyphOrientationVertical);
			
			validation.Start (@"TextPosition");
			string valTextPosition = EntryTextPosition;
			
			if (!string.Equals(valTextPosition, @"Normal", StringComparison.Ordinal) &&
				!string.Equals(valTextPosition, @"Sub", StringComparison.Ordinal) &&
				!string.Equals(valTextPosition, @"Sup", StringComparison.Ordinal) &&
				valTextPosition != null)
				validation.ReportIncorrectEntryValue(valTextPosition);
			
			// ColumnCount is read but not range-checked, so zero or a negative count passes.
			validation.Start (@"ColumnCount");
			int? valColumnCount = EntryColumnCount;
			
			
			validation.Start (@"ColumnGap");
			IList<double> valColumnGap = EntryColumnGap;
			if (valColumnGap != null) {
				int count = valColumnGap.Count;
				try {
					mEntryColumnGap.ValidationContext = ValidationContext;
					for (int it = 0; it < count; it++) {
						double item = valColumnGap[it];
					}
				} finally {
					mEntryColumnGap.ValidationContext = null;
				}
			}
			
			validation.Start (@"ColumnWidths");
			IList<double> valColumnWidths = EntryColumnWidths;
			if (valColumnWidths != null) {
				int count = valColumnWidths.Count;
				try {
					mEntryColumnWidths.ValidationContext = ValidationContext;
					for (int it = 0; it < count; it++) {
						double item = valColumnWidths[it];
					}
				} finally {
					mEntryColumnWidths.ValidationContext = null;
				}
			}
			
		}
		catch (System.Exception e) {
			validation.ReportException(this, e);
			return;
		}
		
		finally {
			// The context is cleared before Finish, so nothing left over from this run leaks into
			// a later read of this element.
			ValidationContext = null;
			validation.Finish(this);
		}
		
		return;
	}
	

///<remarks>
///<para>Accesses the Placement element of this structure attribute dictionary entry.</para>
///<para>Predefined values: Block, Inline, Before, Start, End</para>
///</remarks>

	public string EntryPlacement {
		// A name entry that is absent comes back as null. Validate treats null as allowed for
		// every name entry.
		get { return GetName (@"Placement"); }
		set { SetName (@"Placement", value); }
	}
	
///<remarks>
///<para>Accesses the WritingMode element of this structure attribute dictionary entry.</para>
///<para>Predefined values: LrTb, RlTb, TbRl</para>
///</remarks>

	public string EntryWritingMode {
		get { return GetName (@"WritingMode"); }
		set { SetName (@"WritingMode", value); }
	}
	
///<remarks>
///<para>Accesses the BackgroundColor element of this structure attribute dictionary entry.</para>
///<para>Gets or sets a PDF array, preserving read-only state.</para>
///</remarks>

	public IList<double> EntryBackgroundColor {
		get { 
			// The array element is built once and cached. ClearCache must null it, or a later read
			// will see stale data after the dictionary changes underneath it.
			if (mEntryBackgroundColor == null) mEntryBackgroundColor = GetAtomicArrayElement<double> (@"BackgroundColor", false, AtomicTypes.Numbers);
			return mEntryBackgroundColor;
		}
		// The setter hands the current cached element over together with the new value, and stores
		// whatever element comes back as the new cache.
		set { mEntryBackgroundColor = SetAtomicArrayElement<double> (@"BackgroundColor", AtomicTypes.Numbers, mEntryBackgroundColor, value); }
	}
	
	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected AtomicArrayElement<double> mEntryBackgroundColor;
	
	
///<remarks>
///<para>Accesses the BorderColor element of this structure attribute dictionary entry.</para>
///<para>Gets or sets a PDF array, preserving read-only state.</para>
///</remarks>

	public IList<double?> EntryBorderColor {
		get { 
			if (mEntryBorderColor == null) mEntryBorderColor = GetAtomicArrayElement<double?> (@"BorderColor", false, AtomicTypes.Numbers);
			return mEntryBorderColor;
		}
		set { mEntryBorderColor = SetAtomicArrayElement<double?> (@"BorderColor", AtomicTypes.Numbers, mEntryBorderColor, value); }
	}
	
	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected AtomicArrayElement<double?> mEntryBorderColor;
	
	
///<remarks>
///<para>Accesses the BorderStyle element of this structure attribute dictionary entry.</para>
///<para>Gets or sets a PDF array, preserving read-only state.</para>
///<para>Predefined values: None, Hidden, Dotted, Dashed, Solid, Double, Groove, Ridge, Inset, Outset.</para>
///</remarks>

	public IList<string> EntryBorderStyle {
		get { 
			// The boolean argument differs between entries. It is true for BorderStyle,
			// BorderThickness, Padding, TBorderStyle, TPadding, ColumnGap and ColumnWidths, and
			// false for the three colours.
			if (mEntryBorderStyle == null) mEntryBorderStyle = GetAtomicArrayElement<string> (@"BorderStyle", true, AtomicTypes.Names);
			return mEntryBorderStyle;
		}
		set { mEntryBorderStyle = SetAtomicArrayElement<string> (@"BorderStyle", AtomicTypes.Names, mEntryBorderStyle, value); }
	}
	
	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected AtomicArrayElement<string> mEntryBorderStyle;
	
	
///<remarks>
///<para>Accesses the BorderThickness element of this structure attribute dictionary entry.</para>
///<para>Gets or sets a PDF array, preserving read-only state.</para>
///</remarks>

	public IList<double?> EntryBorderThickness {
		get { 
			if (mEntryBorderThickness == null) mEntryBorderThickness = GetAtomicArrayElement<double?> (@"BorderThickness", true, AtomicTypes.Numbers);
			return mEntryBorderThickness;
		}
		set { mEntryBorderThickness = SetAtomicArrayElement<double?> (@"BorderThickness", AtomicTypes.Numbers, mEntryBorderThickness, value); }
	}
	
	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected AtomicArrayElement<double?> mEntryBorderThickness;
	
	
///<remarks>
///<para>Accesses the Padding element of this structure attribute dictionary entry.</para>
///<para>Gets or sets a PDF array, preserving read-only state.</para>
///</remarks>

	public IList<double> EntryPadding {
		get { 
			if (mEntryPadding == null) mEntryPadding = GetAtomicArrayElement<double> (@"Padding", true, AtomicTypes.Numbers);
			return mEntryPadding;
		}
		set { mEntryPadding = SetAtomicArrayElement<double> (@"Padding", AtomicTypes.Numbers, mEntryPadding, value); }
	}
	
	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected AtomicArrayElement<double> mEntryPadding;
	
	
///<remarks>
///<para>Accesses the Color element of this structure attribute dictionary entry.</para>
///<para>Gets or sets a PDF array, preserving read-only state.</para>
///</remarks>

	public IList<double> EntryColor {
		get { 
			if (mEntryColor == null) mEntryColor = GetAtomicArrayElement<double> (@"Color", false, AtomicTypes.Numbers);
			return mEntryColor;
		}
		set { mEntryColor = SetAtomicArrayElement<double> (@"Color", AtomicTypes.Numbers, mEntryColor, value); }
	}
	
	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected AtomicArrayElement<double> mEntryColor;
	
	
///<remarks>
///<para>Accesses the SpaceBefore element of this structure attribute dictionary entry.</para>
///<para>Gets or sets a PDF real.</para>
///</remarks>

	public double? EntrySpaceBefore {
		get { return GetReal (@"SpaceBefore"); }
		set { SetReal (@"SpaceBefore", value); }
	}
	
///<remarks>
///<para>Accesses the SpaceAfter element of this structure attribute dictionary entry.</para>
///<para>Gets or sets a PDF real.</para>
///</remarks>

	public double? EntrySpaceAfter {
		get { return GetReal (@"SpaceAfter"); }
		set { SetReal (@"SpaceAfter", value); }
	}
	
///<remarks>
///<para>Accesses the StartIndent element of this structure attribute dictionary entry.</para>
///<para>Gets or sets a PDF real.</para>
///</remarks>

	public double? EntryStartIndent {
		get { return GetReal (@"StartIndent"); }
		set { SetReal (@"StartIndent", value); }
	}
	
///<remarks>
///<para>Accesses the EndIndent element of this structure attribute dictionary entry.</para>
///<para>Gets or sets a PDF real.</para>
///</remarks>

	public double? EntryEndIndent {
		get { return GetReal (@"EndIndent"); }
		set { SetReal (@"EndIndent", value); }
	}
	
///<remarks>
///<para>Accesses the TextIndent element of this structure attribute dictionary entry.</para>
///<para>Gets or sets a PDF real.</para>
///</remarks>

	public double? EntryTextIndent {
		get { return GetReal (@"TextIndent"); }
		set { SetReal (@"TextIndent", value); }
	}
	
///<remarks>
///<para>Accesses the TextAlign element of this structure attribute dictionary entry.</para>
///<para>Predefined values: Start, Center, End, Justify.</para>
///</remarks>

	public string EntryTextAlign {
		get { return GetName (@"TextAlign"); }
		set { SetName (@"TextAlign", value); }
	}
	
///<remarks>
///<para>Accesses the BBox element of this structure attribute dictionary entry.</para>
///<para>Gets or sets a specialised dictionary element.</para>
///</remarks>

	public RectangleElement EntryBBox {
		get {
			if (mEntryBBox == null) mEntryBBox = GetElement<RectangleElement> (@"BBox", false);
			return mEntryBBox;
		}
		set {
			mEntryBBox = SetElement<RectangleElement> (@"BBox", false, null, value);
		}
	}
	
	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected RectangleElement mEntryBBox;
	
	
///<remarks>
///<para>Accesses the Width element of this structure attribute dictionary entry.</para>
///<para>Gets or sets a specialised dictionary element.</para>
///</remarks>

	public Element EntryWidth {
		get {
			if (mEntryWidth == null) {
				// The raw atom is kept in the Element, while the resolved atom only decides
				// whether to build one. A Width whose target is neither a number nor a name leaves
				// the property null.
				var a = (Atom)(DictAtom[@"Width"]);
				var b = Host.Resolve (a);
				// The number branch and the name branch build the same Element. The type test only
				// filters out the other atom kinds.
				if (b is NumAtom) mEntryWidth = new Element (a, Host);
				else if (b is NameAtom) mEntryWidth = new Element (a, Host);
			}
			return mEntryWidth;
		}
		set {
			// Every non-null value goes through the same factory call, whatever its atom type.
			// Null clears the entry.
			if (value != null && value.Atom is NumAtom) mEntryWidth = SetElement<Element> (@"Width", false, ElementFactories.AutodetectFactory, value);
			else if (value != null && value.Atom is NameAtom) mEntryWidth = SetElement<Element> (@"Width", false, ElementFactories.AutodetectFactory, value);
			else if (value != null) mEntryWidth = SetElement<Element> (@"Width", false, ElementFactories.AutodetectFactory, value);
			else mEntryWidth = SetElement<Element> (@"Width", false, null, null);
		}
	}
	
	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected Element mEntryWidth;
	
	
///<remarks>
///<para>Accesses the Height element of this structure attribute dictionary entry.</para>
///<para>Gets or sets a specialised dictionary element.</para>
///</remarks>

	public Element EntryHeight {
		get {
			if (mEntryHeight == null) {
				// Height follows the same rules as Width: it keeps the unresolved atom and accepts
				// only a number or a name.
				var a = (Atom)(DictAtom[@"Height"]);
				var b = Host.Resolve (a);
				if (b is NumAtom) mEntryHeight = new Element (a, Host);
				else if (b is NameAtom) mEntryHeight = new Element (a, Host);
			}
			return mEntryHeight;
		}
		set {
			if (value != null && value.Atom is NumAtom) mEntryHeight = SetElement<Element> (@"Height", false, ElementFactories.AutodetectFactory, value);
			else if (value != null && value.Atom is NameAtom) mEntryHeight = SetElement<Element> (@"Height", false, ElementFactories.AutodetectFactory, value);
			else if (value != null) mEntryHeight = SetElement<Element> (@"Height", false, ElementFactories.AutodetectFactory, value);
			else mEntryHeight = SetElement<Element> (@"Height", false, null, null);
		}
	}
	
	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected Element mEntryHeight;
	
	
///<remarks>
///<para>Accesses the BlockAlign element of this structure attribute dictionary entry.</para>
///<para>Predefined values: Before, Middle, After, Justify.</para>
///</remarks>

	public string EntryBlockAlign {
		get { return GetName (@"BlockAlign"); }
		set { SetName (@"BlockAlign", value); }
	}
	
///<remarks>
///<para>Accesses the InlineAlign element of this structure attribute dictionary entry.</para>
///<para>Predefined values: Start, Center, End.</para>
///</remarks>

	public string EntryInlineAlign {
		get { return GetName (@"InlineAlign"); }
		set { SetName (@"InlineAlign", value); }
	}
	
///<remarks>
///<para>Accesses the TBorderStyle element of this structure attribute dictionary entry.</para>
///<para>Gets or sets a PDF array, preserving read-only state.</para>
///<para>Predefined values: None, Hidden, Dotted, Dashed, Solid, Double, Groove, Ridge, Inset, Outset.</para>
///</remarks>

	public IList<string> EntryTBorderStyle {
		get { 
			if (mEntryTBorderStyle == null) mEntryTBorderStyle = GetAtomicArrayElement<string> (@"TBorderStyle", true, AtomicTypes.Names);
			return mEntryTBorderStyle;
		}
		set { mEntryTBorderStyle = SetAtomicArrayElement<string> (@"TBorderStyle", AtomicTypes.Names, mEntryTBorderStyle, value); }
	}
	
	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected AtomicArrayElement<string> mEntryTBorderStyle;
	
	
///<remarks>
///<para>Accesses the TPadding element of this structure attribute dictionary entry.</para>
///<para>Gets or sets a PDF array, preserving read-only state.</para>
///</remarks>

	public IList<int> EntryTPadding {
		get { 
			if (mEntryTPadding == null) mEntryTPadding = GetAtomicArrayElement<int> (@"TPadding", true, AtomicTypes.Numbers);
			return mEntryTPadding;
		}
		set { mEntryTPadding = SetAtomicArrayElement<int> (@"TPadding", AtomicTypes.Numbers, mEntryTPadding, value); }
	}
	
	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected AtomicArrayElement<int> mEntryTPadding;
	
	
///<remarks>
///<para>Accesses the BaselineShift element of this structure attribute dictionary entry.</para>
///<para>Gets or sets a PDF real.</para>
///</remarks>

	public double? EntryBaselineShift {
		get { return GetReal (@"BaselineShift"); }
		set { SetReal (@"BaselineShift", value); }
	}
	
///<remarks>
///<para>Accesses the LineHeight element of this structure attribute dictionary entry.</para>
///<para>Gets or sets a specialised dictionary element.</para>
///<para>Predefined values: Normal, Auto.</para>
///</remarks>

	public Element EntryLineHeight {
		get {
			if (mEntryLineHeight == null) {
				// LineHeight is cached the same way as Width. An atom that is neither a number nor
				// a name reads as null.
				var a = (Atom)(DictAtom[@"LineHeight"]);
				var b = Host.Resolve (a);
				if (b is NumAtom) mEntryLineHeight = new Element (a, Host);
				else if (b is NameAtom) mEntryLineHeight = new Element (a, Host);
			}
			return mEntryLineHeight;
		}
		set {
			if (value != null && value.Atom is NumAtom) mEntryLineHeight = SetElement<Element> (@"LineHeight", false, ElementFactories.AutodetectFactory, value);
			else if (value != null && value.Atom is NameAtom) mEntryLineHeight = SetElement<Element> (@"LineHeight", false, ElementFactories.AutodetectFactory, value);
			else if (value != null) mEntryLineHeight = SetElement<Element> (@"LineHeight", false, ElementFactories.AutodetectFactory, value);
			else mEntryLineHeight = SetElement<Element> (@"LineHeight", false, null, null);
		}
	}
	
	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected Element mEntryLineHeight;
	
	
///<remarks>
///<para>Accesses the TextDecorationColor element of this structure attribute dictionary entry.</para>
///<para>Gets or sets a PDF array, preserving read-only state.</para>
///</remarks>

	public IList<double> EntryTextDecorationColor {
		get { 
			if (mEntryTextDecorationColor == null) mEntryTextDecorationColor = GetAtomicArrayElement<double> (@"TextDecorationColor", false, AtomicTypes.Numbers);
			return mEntryTextDecorationColor;
		}
		set { mEntryTextDecorationColor = SetAtomicArrayElement<double> (@"TextDecorationColor", AtomicTypes.Numbers, mEntryTextDecorationColor, value); }
	}
	
	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected AtomicArrayElement<double> mEntryTextDecorationColor;
	
	
///<remarks>
///<para>Accesses the TextDecorationThickness element of this structure attribute dictionary entry.</para>
///<para>Gets or sets a PDF real.</para>
///</remarks>

	public double? EntryTextDecorationThickness {
		get { return GetReal (@"TextDecorationThickness"); }
		set { SetReal (@"TextDecorationThickness", value); }
	}
	
///<remarks>
///<para>Accesses the TextDecorationType element of this structure attribute dictionary entry.</para>
///<para>Predefined values: None, Underline, Overline, LineThrough.</para>
///</remarks>

	public string EntryTextDecorationType {
		get { return GetName (@"TextDecorationType"); }
		set { SetName (@"TextDecorationType", value); }
	}
	
///<remarks>
///<para>Accesses the RubyAlign element of this structure attribute dictionary entry.</para>
///<para>Predefined values: Start, Center, End, Justify, Distribute.</para>
///</remarks>

	public string EntryRubyAlign {
		get { return GetName (@"RubyAlign"); }
		set { SetName (@"RubyAlign", value); }
	}
	
///<remarks>
///<para>Accesses the RubyPosition element of this structure attribute dictionary entry.</para>
///<para>Predefined values: Before, After, Warichu, Inline.</para>
///</remarks>

	public string EntryRubyPosition {
		get { return GetName (@"RubyPosition"); }
		set { SetName (@"RubyPosition", value); }
	}
	
///<remarks>
///<para>Accesses the GlyphOrientationVertical element of this structure attribute dictionary entry.</para>
///<para>Predefined values: Auto, None.</para>
///</remarks>

	public string EntryGlyphOrientationVertical {
		get { return GetName (@"GlyphOrientationVertical"); }
		set { SetName (@"GlyphOrientationVertical", value); }
	}
	
///<remarks>
///<para>Accesses the TextPosition element of this structure attribute dictionary entry.</para>
///<para>Predefined values: Normal, Sub, Super.</para>
///</remarks>

	public string EntryTextPosition {
		get { return GetName (@"TextPosition"); }
		set { SetName (@"TextPosition", value); }
	}
	
///<remarks>
///<para>Accesses the ColumnCount element of this structure attribute dictionary entry.</para>
///<para>Gets or sets a PDF integer.</para>
///</remarks>

	public int? EntryColumnCount {
		// ColumnCount is stored as a PDF integer, not a real, unlike the other numeric entries.
		get { return GetNum (@"ColumnCount"); }
		set { SetNum (@"ColumnCount", value); }
	}
	
///<remarks>
///<para>Accesses the ColumnGap element of this structure attribute dictionary entry.</para>
///<para>Gets or sets a PDF array, preserving read-only state.</para>
///</remarks>

	public IList<double> EntryColumnGap {
		get { 
			// ColumnGap and ColumnWidths are arrays of reals with no fixed length.
			if (mEntryColumnGap == null) mEntryColumnGap = GetAtomicArrayElement<double> (@"ColumnGap", true, AtomicTypes.Numbers);
			return mEntryColumnGap;
		}
		set { mEntryColumnGap = SetAtomicArrayElement<double> (@"ColumnGap", AtomicTypes.Numbers, mEntryColumnGap, value); }
	}
	
	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected AtomicArrayElement<double> mEntryColumnGap;
	
	
///<remarks>
///<para>Accesses the ColumnWidths element of this structure attribute dictionary entry.</para>
///<para>Gets or sets a PDF array, preserving read-only state.</para>
///</remarks>

	public IList<double> EntryColumnWidths {
		get { 
			if (mEntryColumnWidths == null) mEntryColumnWidths = GetAtomicArrayElement<double> (@"ColumnWidths", true, AtomicTypes.Numbers);
			return mEntryColumnWidths;
		}
		set { mEntryColumnWidths = SetAtomicArrayElement<double> (@"ColumnWidths", AtomicTypes.Numbers, mEntryColumnWidths, value); }
	}
	
	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected AtomicArrayElement<double> mEntryColumnWidths;
	
	
///<remarks>
///<para>Clears cached elements.</para>
///</remarks>

	public override void ClearCache ()
	{
		// The base cache is cleared first, and then each array and element field of this class.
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
