/*
 * Gives typed read and write access to a PDF dictionary of layout attributes, with one property
 * per dictionary key. Plain name and number entries go straight through GetName/SetName,
 * GetReal/SetReal and GetNum/SetNum on each access. Array, rectangle and mixed-type entries are
 * wrapped once, cached in protected fields, and dropped again by ClearCache. Validate checks the
 * entries one key at a time and reports any value outside its allowed names, count or numeric
 * range. GetEntryVersion maps each key to the lowest PDF version that allows it, after letting the
 * base class answer first.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Operations;
using WebAlvetor.ABCpdf11.Objects;

namespace WebAlvetor.ABCpdf11.Elements
{
	/// <summary>
	/// Adds the layout keys on top of StandardStructureAttributesElement, and calls into the base
	/// first for required entries, entry versions, validation and cache clearing.
	/// </summary>
	public class StandardLayoutAttributesElement : StandardStructureAttributesElement
	{
		#region Constructors

		/// <summary>
		/// Create an uninitialized instance of <see cref="StandardLayoutAttributesElement"/>
		///</summary>
		public StandardLayoutAttributesElement()
		{
		}

		/// <summary>
		/// Create an instance of <see cref="StandardLayoutAttributesElement"/>
		///</summary>
		public StandardLayoutAttributesElement(Atom atom, IndirectObject host) : this()
		{
			// Assign returns false when the atom and host do not form this kind of dictionary.
			// Throwing here means a caller never gets back an instance that was only partly bound.
			if (!Assign(atom, host))
			{
				throw new ArgumentException("Incorrect Atom+IndirectObject type");
			}
		}

		/// <summary>
		/// Create an instance of <see cref="StandardLayoutAttributesElement"/>
		///</summary>
		public StandardLayoutAttributesElement(IndirectObject obj) : this()
		{
			// Same rule as the atom constructor, but the dictionary is taken from an existing
			// indirect object.
			if (!Assign(obj))
			{
				throw new ArgumentException("Incorrect IndirectObject type");
			}
		}

		/// <summary>
		/// Create an instance of <see cref="StandardLayoutAttributesElement"/>
		///</summary>
		public StandardLayoutAttributesElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			// Only the Indirect and Direct options change the flag. With Default, Indirect keeps
			// whatever value the parameterless constructor left.
			if (options == CreationOptions.Indirect) { Indirect = true; }
			if (options == CreationOptions.Direct) { Indirect = false; }
			// The new dictionary is created in the host of the related element. The relation must
			// not be null, because its Host is read without a check.
			Create(relation.Host);
		}

		#endregion

		/// <inheritdoc/> 
		public override object Clone()
		{
			// The current Indirect flag is passed in, so the copy keeps the same direct or
			// indirect form as this instance.
			return (StandardLayoutAttributesElement)Clone<StandardLayoutAttributesElement>(this, Indirect);
		}


		///<summary>
		///Returns a list of named entries (keys of the underlying PDF Dictionary) that can be retrieved without error to this Element.
		///</summary>
		internal override void GetRequiredEntries(List<string> entries)
		{
			// Base entries come first and are kept.
			base.GetRequiredEntries(entries);
			// BBox is not added here: it is required only for certain structure types, which
			// this dictionary alone does not identify.
		}

		///<summary>
		///Returns the lowest version of the PDF specification in which an entry of a named indirect object was allowed.
		///</summary>
		public override PDFVersion GetEntryVersion(string entry)
		{
			// Base keys take precedence. Only when the base returns NoVersion is the key looked up
			// among the layout keys. For example, "Padding" is not a base key, so it falls through
			// and maps to PDF15.
			PDFVersion version = base.GetEntryVersion(entry);
			if (version != PDFVersion.NoVersion) { return version; }
			switch (entry)
			{
				case "Placement": return PDFVersion.PDF10;
				case "WritingMode": return PDFVersion.PDF10;
				case "BackgroundColor": return PDFVersion.PDF15;
				case "BorderColor": return PDFVersion.PDF15;
				case "BorderStyle": return PDFVersion.PDF15;
				case "BorderThickness": return PDFVersion.PDF15;
				case "Padding": return PDFVersion.PDF15;
				case "Color": return PDFVersion.PDF15;
				case "SpaceBefore": return PDFVersion.PDF10;
				case "SpaceAfter": return PDFVersion.PDF10;
				case "StartIndent": return PDFVersion.PDF10;
				case "EndIndent": return PDFVersion.PDF10;
				case "TextIndent": return PDFVersion.PDF10;
				case "TextAlign": return PDFVersion.PDF10;
				case "BBox": return PDFVersion.PDF10;
				case "Width": return PDFVersion.PDF10;
				case "Height": return PDFVersion.PDF10;
				case "BlockAlign": return PDFVersion.PDF10;
				case "InlineAlign": return PDFVersion.PDF10;
				case "TBorderStyle": return PDFVersion.PDF15;
				case "TPadding": return PDFVersion.PDF15;
				case "BaselineShift": return PDFVersion.PDF10;
				case "LineHeight": return PDFVersion.PDF10;
				case "TextDecorationColor": return PDFVersion.PDF15;
				case "TextDecorationThickness": return PDFVersion.PDF15;
				case "TextDecorationType": return PDFVersion.PDF10;
				case "RubyAlign": return PDFVersion.PDF15;
				case "RubyPosition": return PDFVersion.PDF15;
				case "GlyphOrientationVertical": return PDFVersion.PDF15;
				// TextPosition is the only key here that needs PDF20.
				case "TextPosition": return PDFVersion.PDF20;
				// The three column keys share the PDF16 minimum.
				case "ColumnCount": return PDFVersion.PDF16;
				case "ColumnGap": return PDFVersion.PDF16;
				case "ColumnWidths": return PDFVersion.PDF16;
			}
			// Reached only when the base returned NoVersion and the key matched no case, so an
			// unknown key yields NoVersion.
			return version;
		}


		#region Validate

		///<summary>
		///Attempts to identify any issues that may result in problems when executing this Element during document saving.
		///</summary>
		public override void Validate(Validation validation)
		{
			// Everything sits inside one try. An exception thrown while reading any entry is
			// reported against this element and stops every check after it. The finally block runs
			// on every path, including the early return, so ValidationContext is always cleared
			// and Finish is always called.
			try
			{
				// When Start refuses this element, no entries are checked, but Finish is still
				// called by the finally block.
				if (!validation.Start(this)) { return; }
				// Base entries are validated first. The shared context is set afterwards and stays
				// in place for every layout key below.
				base.Validate(validation);
				// The cached array wrappers below copy this context for the duration of their
				// loops.
				ValidationContext = validation;
				// Each Start call names the key that the following reports belong to. Keys with no
				// rule still get their own Start.
				validation.Start("Placement");
				var EntryPlacement_ = EntryPlacement;
				// The nested ifs report only when the value matches none of the five names and is
				// not null. An absent entry passes; "Left" would be reported.
				if (EntryPlacement_ != "Block") if (EntryPlacement_ != "Inline") if (EntryPlacement_ != "Before") if (EntryPlacement_ != "Start") if (EntryPlacement_ != "End") if (EntryPlacement_ != null) { validation.ReportIncorrectEntryValue(EntryPlacement_); }
				validation.Start("WritingMode");
				var EntryWritingMode_ = EntryWritingMode;
				// Only LrTb, RlTb and TbRl are accepted. The string comparison is ordinal and
				// case-sensitive.
				if (EntryWritingMode_ != "LrTb") if (EntryWritingMode_ != "RlTb") if (EntryWritingMode_ != "TbRl") if (EntryWritingMode_ != null) { validation.ReportIncorrectEntryValue(EntryWritingMode_); }
				validation.Start("BackgroundColor");
				var EntryBackgroundColor_ = EntryBackgroundColor;
				if (EntryBackgroundColor_ != null)
				{
					// The count is checked once, and every item is still range-checked when the
					// count is wrong. Four items give one count report, plus one report for each
					// item outside 0..1.
					var EntryBackgroundColor_count = EntryBackgroundColor_.Count;
					if (EntryBackgroundColor_count != 3) { validation.ReportIncorrectNumberOfEntries(3, EntryBackgroundColor_count); }
					try
					{
						// The wrapper holds the context only during the loop. The inner finally
						// clears it even when the indexer throws.
						mEntryBackgroundColor.ValidationContext = ValidationContext;
						for (int i = 0; i < EntryBackgroundColor_count; i++)
						{
							var EntryBackgroundColor_i = EntryBackgroundColor_[i];
							// Both ends of 0..1 are allowed. A component of 1.5 passes this test
							// and is reported by the next line; -0.2 is reported here.
							if (EntryBackgroundColor_i < 0) { validation.ReportIncorrectEntryValue(EntryBackgroundColor_i.ToString()); }
							if (EntryBackgroundColor_i > 1) { validation.ReportIncorrectEntryValue(EntryBackgroundColor_i.ToString()); }
						}
					}
					finally { mEntryBackgroundColor.ValidationContext = null; }
				}
				validation.Start("BorderColor");
				var EntryBorderColor_ = EntryBorderColor;
				if (EntryBorderColor_ != null)
				{
					var EntryBorderColor_count = EntryBorderColor_.Count;
					if (EntryBorderColor_count != 3) { validation.ReportIncorrectNumberOfEntries(3, EntryBorderColor_count); }
					try
					{
						mEntryBorderColor.ValidationContext = ValidationContext;
						for (int i = 0; i < EntryBorderColor_count; i++)
						{
							var EntryBorderColor_i = EntryBorderColor_[i];
							// BorderColor items are nullable, so null items are skipped. The other
							// three items are still checked.
							if (EntryBorderColor_i != null)
							{
								if (EntryBorderColor_i < 0) { validation.ReportIncorrectEntryValue(EntryBorderColor_i.ToString()); }
								if (EntryBorderColor_i > 1) { validation.ReportIncorrectEntryValue(EntryBorderColor_i.ToString()); }
							}
						}
					}
					finally { mEntryBorderColor.ValidationContext = null; }
				}
				validation.Start("BorderStyle");
				var EntryBorderStyle_ = EntryBorderStyle;
				if (EntryBorderStyle_ != null)
				{
					var EntryBorderStyle_count = EntryBorderStyle_.Count;
					// Border styles are given per side, so four entries are expected rather than
					// three.
					if (EntryBorderStyle_count != 4) { validation.ReportIncorrectNumberOfEntries(4, EntryBorderStyle_count); }
					try
					{
						mEntryBorderStyle.ValidationContext = ValidationContext;
						for (int i = 0; i < EntryBorderStyle_count; i++)
						{
							var EntryBorderStyle_i = EntryBorderStyle_[i];
							// Each non-null item must be one of the ten style names. A null item
							// passes.
							if (EntryBorderStyle_i != null)
							if (EntryBorderStyle_i != "None")
							if (EntryBorderStyle_i != "Hidden")
							if (EntryBorderStyle_i != "Dotted")
							if (EntryBorderStyle_i != "Dashed")
							if (EntryBorderStyle_i != "Solid")
							if (EntryBorderStyle_i != "Double")
							if (EntryBorderStyle_i != "Groove")
							if (EntryBorderStyle_i != "Ridge")
							if (EntryBorderStyle_i != "Inset")
							if (EntryBorderStyle_i != "Outset") { validation.ReportIncorrectEntryValue(EntryBorderStyle_i); }
						}
					}
					finally { mEntryBorderStyle.ValidationContext = null; }
				}
				validation.Start("BorderThickness");
				var EntryBorderThickness_ = EntryBorderThickness;
				if (EntryBorderThickness_ != null)
				{
					var EntryBorderThickness_count = EntryBorderThickness_.Count;
					// Zero thickness is allowed; only negative values are reported. Null items are
					// skipped.
					if (EntryBorderThickness_count != 4) { validation.ReportIncorrectNumberOfEntries(4, EntryBorderThickness_count); }
					try
					{
						mEntryBorderThickness.ValidationContext = ValidationContext;
						for (int i = 0; i < EntryBorderThickness_count; i++)
						{
							var EntryBorderThickness_i = EntryBorderThickness_[i];
							if (EntryBorderThickness_i != null)
							{
								if (EntryBorderThickness_i < 0) { validation.ReportIncorrectEntryValue(EntryBorderThickness_i.ToString()); }
							}
						}
					}
					finally { mEntryBorderThickness.ValidationContext = null; }
				}
				validation.Start("Padding");
				var EntryPadding_ = EntryPadding;
				if (EntryPadding_ != null)
				{
					// Padding items have no count or value rule in this method.
					var EntryPadding_count = EntryPadding_.Count;
					try
					{
						mEntryPadding.ValidationContext = ValidationContext;
						for (int i = 0; i < EntryPadding_count; i++)
						{
							var EntryPadding_i = EntryPadding_[i];
						}
					}
					finally { mEntryPadding.ValidationContext = null; }
				}
				validation.Start("Color");
				var EntryColor_ = EntryColor;
				if (EntryColor_ != null)
				{
					var EntryColor_count = EntryColor_.Count;
					// Same rules as BackgroundColor: exactly three components, each within 0..1.
					if (EntryColor_count != 3) { validation.ReportIncorrectNumberOfEntries(3, EntryColor_count); }
					try
					{
						mEntryColor.ValidationContext = ValidationContext;
						for (int i = 0; i < EntryColor_count; i++)
						{
							var EntryColor_i = EntryColor_[i];
							if (EntryColor_i < 0) { validation.ReportIncorrectEntryValue(EntryColor_i.ToString()); }
							if (EntryColor_i > 1) { validation.ReportIncorrectEntryValue(EntryColor_i.ToString()); }
						}
					}
					finally { mEntryColor.ValidationContext = null; }
				}
				// SpaceBefore through TextIndent carry no rule here. If a read throws, the outer
				// catch reports it and the remaining keys are not checked.
				validation.Start("SpaceBefore");
				var EntrySpaceBefore_ = EntrySpaceBefore;
				validation.Start("SpaceAfter");
				var EntrySpaceAfter_ = EntrySpaceAfter;
				validation.Start("StartIndent");
				var EntryStartIndent_ = EntryStartIndent;
				validation.Start("EndIndent");
				var EntryEndIndent_ = EntryEndIndent;
				validation.Start("TextIndent");
				var EntryTextIndent_ = EntryTextIndent;
				validation.Start("TextAlign");
				var EntryTextAlign_ = EntryTextAlign;
				// TextAlign accepts Start, Center, End or Justify, or no entry at all.
				if (EntryTextAlign_ != "Start") if (EntryTextAlign_ != "Center") if (EntryTextAlign_ != "End") if (EntryTextAlign_ != "Justify") if (EntryTextAlign_ != null) { validation.ReportIncorrectEntryValue(EntryTextAlign_); }
				validation.Start("BBox");
				var EntryBBox_ = EntryBBox;
				// The rectangle validates itself against the same validation object. An absent
				// BBox is not reported.
				if (EntryBBox_ != null) EntryBBox_.Validate(validation);
				validation.Start("Width");
				var EntryWidth_ = EntryWidth;
				// Width holds either a number or a name. Numbers get no range rule here.
				if (EntryWidth_ != null && EntryWidth_.Atom is NumAtom)
				{
					var EntryWidth_Real = ((NumAtom)EntryWidth_.Atom).Real;
				}
				if (EntryWidth_ != null && EntryWidth_.Atom is NameAtom)
				{
					var EntryWidth_Text = ((NameAtom)EntryWidth_.Atom).Text;
					// The only accepted name is "auto". Because the comparison is case-sensitive,
					// "Auto" is reported.
					if (EntryWidth_Text != "auto") if (EntryWidth_Text != null) { validation.ReportIncorrectEntryValue(EntryWidth_Text); }
				}
				validation.Start("Height");
				var EntryHeight_ = EntryHeight;
				// Same rules as Width: any number is accepted, and a name must be "auto".
				if (EntryHeight_ != null && EntryHeight_.Atom is NumAtom)
				{
					var EntryHeight_Real = ((NumAtom)EntryHeight_.Atom).Real;
				}
				if (EntryHeight_ != null && EntryHeight_.Atom is NameAtom)
				{
					var EntryHeight_Text = ((NameAtom)EntryHeight_.Atom).Text;
					if (EntryHeight_Text != "auto") if (EntryHeight_Text != null) { validation.ReportIncorrectEntryValue(EntryHeight_Text); }
				}
				validation.Start("BlockAlign");
				var EntryBlockAlign_ = EntryBlockAlign;
				// BlockAlign uses Before/Middle/After/Justify, which differ from the TextAlign
				// names.
				if (EntryBlockAlign_ != "Before") if (EntryBlockAlign_ != "Middle") if (EntryBlockAlign_ != "After") if (EntryBlockAlign_ != "Justify") if (EntryBlockAlign_ != null) { validation.ReportIncorrectEntryValue(EntryBlockAlign_); }
				validation.Start("InlineAlign");
				var EntryInlineAlign_ = EntryInlineAlign;
				// InlineAlign accepts only three names; Justify is not among them.
				if (EntryInlineAlign_ != "Start") if (EntryInlineAlign_ != "Center") if (EntryInlineAlign_ != "End") if (EntryInlineAlign_ != null) { validation.ReportIncorrectEntryValue(EntryInlineAlign_); }
				validation.Start("TBorderStyle");
				var EntryTBorderStyle_ = EntryTBorderStyle;
				if (EntryTBorderStyle_ != null)
				{
					// TBorderStyle has no count rule, so any number of items passes as long as
					// each non-null item is one of the ten style names.
					var EntryTBorderStyle_count = EntryTBorderStyle_.Count;
					try
					{
						mEntryTBorderStyle.ValidationContext = ValidationContext;
						for (int i = 0; i < EntryTBorderStyle_count; i++)
						{
							var EntryTBorderStyle_i = EntryTBorderStyle_[i];
							if (EntryTBorderStyle_i != null)
							if (EntryTBorderStyle_i != "None")
							if (EntryTBorderStyle_i != "Hidden")
							if (EntryTBorderStyle_i != "Dotted")
							if (EntryTBorderStyle_i != "Dashed")
							if (EntryTBorderStyle_i != "Solid")
							if (EntryTBorderStyle_i != "Double")
							if (EntryTBorderStyle_i != "Groove")
							if (EntryTBorderStyle_i != "Ridge")
							if (EntryTBorderStyle_i != "Inset")
							if (EntryTBorderStyle_i != "Outset") { validation.ReportIncorrectEntryValue(EntryTBorderStyle_i); }
						}
					}
					finally { mEntryTBorderStyle.ValidationContext = null; }
				}
				validation.Start("TPadding");
				var EntryTPadding_ = EntryTPadding;
				if (EntryTPadding_ != null)
				{
					// TPadding has no count rule, but each item is checked.
					var EntryTPadding_count = EntryTPadding_.Count;
					try
					{
						mEntryTPadding.ValidationContext = ValidationContext;
						for (int i = 0; i < EntryTPadding_count; i++)
						{
							var EntryTPadding_i = EntryTPadding_[i];
							// The items are integers. Zero passes and any negative item is
							// reported.
							if (EntryTPadding_i < 0) { validation.ReportIncorrectEntryValue(EntryTPadding_i.ToString()); }
						}
					}
					finally { mEntryTPadding.ValidationContext = null; }
				}
				// BaselineShift has no rule.
				validation.Start("BaselineShift");
				var EntryBaselineShift_ = EntryBaselineShift;
				validation.Start("LineHeight");
				var EntryLineHeight_ = EntryLineHeight;
				// LineHeight accepts any number.
				if (EntryLineHeight_ != null && EntryLineHeight_.Atom is NumAtom)
				{
					var EntryLineHeight_Real = ((NumAtom)EntryLineHeight_.Atom).Real;
				}
				if (EntryLineHeight_ != null && EntryLineHeight_.Atom is NameAtom)
				{
					var EntryLineHeight_Text = ((NameAtom)EntryLineHeight_.Atom).Text;
					// As a name, LineHeight accepts only "normal" or "auto", compared
					// case-sensitively.
					if (EntryLineHeight_Text != "normal") if (EntryLineHeight_Text != "auto") if (EntryLineHeight_Text != null) { validation.ReportIncorrectEntryValue(EntryLineHeight_Text); }
				}
				validation.Start("TextDecorationColor");
				var EntryTextDecorationColor_ = EntryTextDecorationColor;
				if (EntryTextDecorationColor_ != null)
				{
					var EntryTextDecorationColor_count = EntryTextDecorationColor_.Count;
					// Same three-component 0..1 rule as the other colour arrays.
					if (EntryTextDecorationColor_count != 3) { validation.ReportIncorrectNumberOfEntries(3, EntryTextDecorationColor_count); }
					try
					{
						mEntryTextDecorationColor.ValidationContext = ValidationContext;
						for (int i = 0; i < EntryTextDecorationColor_count; i++)
						{
							var EntryTextDecorationColor_i = EntryTextDecorationColor_[i];
							if (EntryTextDecorationColor_i < 0) { validation.ReportIncorrectEntryValue(EntryTextDecorationColor_i.ToString()); }
							if (EntryTextDecorationColor_i > 1) { validation.ReportIncorrectEntryValue(EntryTextDecorationColor_i.ToString()); }
						}
					}
					finally { mEntryTextDecorationColor.ValidationContext = null; }
				}
				validation.Start("TextDecorationThickness");
				var EntryTextDecorationThickness_ = EntryTextDecorationThickness;
				// The value is nullable. Comparing null with 0 gives false, so an absent entry
				// passes and only a negative thickness is reported.
				if (EntryTextDecorationThickness_ < 0) { validation.ReportIncorrectEntryValue(EntryTextDecorationThickness_.ToString()); }
				validation.Start("TextDecorationType");
				var EntryTextDecorationType_ = EntryTextDecorationType;
				// Four decoration names are accepted, for example "Underline"; "underline" would
				// be reported.
				if (EntryTextDecorationType_ != "None") if (EntryTextDecorationType_ != "Underline") if (EntryTextDecorationType_ != "Overline") if (EntryTextDecorationType_ != "LineThrough") if (EntryTextDecorationType_ != null) { validation.ReportIncorrectEntryValue(EntryTextDecorationType_); }
				validation.Start("RubyAlign");
				var EntryRubyAlign_ = EntryRubyAlign;
				// RubyAlign accepts five names; Distribute is the only one not shared with
				// TextAlign.
				if (EntryRubyAlign_ != "Start") if (EntryRubyAlign_ != "Center") if (EntryRubyAlign_ != "End") if (EntryRubyAlign_ != "Justify") if (EntryRubyAlign_ != "Distribute") if (EntryRubyAlign_ != null) { validation.ReportIncorrectEntryValue(EntryRubyAlign_); }
				validation.Start("RubyPosition");
				var EntryRubyPosition_ = EntryRubyPosition;
				// RubyPosition accepts Before, After, Warichu and Inline.
				if (EntryRubyPosition_ != "Before") if (EntryRubyPosition_ != "After") if (EntryRubyPosition_ != "Warichu") if (EntryRubyPosition_ != "Inline") if (EntryRubyPosition_ != null) { validation.ReportIncorrectEntryValue(EntryRubyPosition_); }
				validation.Start("GlyphOrientationVertical");
				var EntryGlyphOrientationVertical_ = EntryGlyphOrientationVertical;
				// Both "Auto" and "auto" are listed, so both casings pass. Any other casing, and
				// anything that is not Clockwise, is reported.
				if (EntryGlyphOrientationVertical_ != "Auto") if (EntryGlyphOrientationVertical_ != "auto") if (EntryGlyphOrientationVertical_ != "Clockwise") if (EntryGlyphOrientationVertical_ != null) { validation.ReportIncorrectEntryValue(EntryGlyphOrientationVertical_); }
				validation.Start("TextPosition");
				var EntryTextPosition_ = EntryTextPosition;
				// "Sup", "Sub" and "Normal" are the accepted names. An absent entry passes.
				if (EntryTextPosition_ != "Sup") if (EntryTextPosition_ != "Sub") if (EntryTextPosition_ != "Normal") if (EntryTextPosition_ != null) { validation.ReportIncorrectEntryValue(EntryTextPosition_); }
				validation.Start("ColumnCount");
				// ColumnCount has no range rule here.
				var EntryColumnCount_ = EntryColumnCount;
				validation.Start("ColumnGap");
				var EntryColumnGap_ = EntryColumnGap;
				// ColumnGap may have any length, and its items carry no value rule here.
				if (EntryColumnGap_ != null)
				{
					var EntryColumnGap_count = EntryColumnGap_.Count;
					try
					{
						mEntryColumnGap.ValidationContext = ValidationContext;
						for (int i = 0; i < EntryColumnGap_count; i++)
						{
							var EntryColumnGap_i = EntryColumnGap_[i];
						}
					}
					finally { mEntryColumnGap.ValidationContext = null; }
				}
				validation.Start("ColumnWidths");
				var EntryColumnWidths_ = EntryColumnWidths;
				// ColumnWidths may have any length, and its items carry no value rule here.
				if (EntryColumnWidths_ != null)
				{
					var EntryColumnWidths_count = EntryColumnWidths_.Count;
					try
					{
						mEntryColumnWidths.ValidationContext = ValidationContext;
						for (int i = 0; i < EntryColumnWidths_count; i++)
						{
							var EntryColumnWidths_i = EntryColumnWidths_[i];
						}
					}
					finally { mEntryColumnWidths.ValidationContext = null; }
				}
			}
			catch (Exception exception) { validation.ReportException(this, exception); }
			finally { ValidationContext = null; validation.Finish(this); }
		}

		#endregion//Validate



		#region Element Properties

		/// <summary>
		/// When getting the value, returns the "Placement" entry.
		/// </summary>

		public string EntryPlacement { get { return GetName(MBInx("Placement")); } set { SetName(MBInx("Placement"), value); } }

		/// <summary>
		/// When getting the value, returns the "WritingMode" entry.
		/// </summary>

		public string EntryWritingMode { get { return GetName(MBInx("WritingMode")); } set { SetName(MBInx("WritingMode"), value); } }

		/// <summary>
		/// When getting the value, returns the "BackgroundColor" entry.
		/// </summary>

		public IList<double> EntryBackgroundColor { get { if (mEntryBackgroundColor == null) mEntryBackgroundColor = GetAtomicArrayElement<double>(MBInx("BackgroundColor"), false, AtomicTypes.Numbers); return mEntryBackgroundColor; } set { mEntryBackgroundColor = SetAtomicArrayElement(MBInx("BackgroundColor"), AtomicTypes.Numbers, mEntryBackgroundColor, value); } }
		/// <summary>
		/// Holds the BackgroundColor wrapper. It is created on the first get, replaced by whatever
		/// SetAtomicArrayElement returns on a set, and reset to null by ClearCache so the next get
		/// rebuilds it from the dictionary.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected AtomicArrayElement<double> mEntryBackgroundColor = null;

		/// <summary>
		/// When getting the value, returns the "BorderColor" entry.
		/// </summary>

		public IList<double?> EntryBorderColor { get { if (mEntryBorderColor == null) mEntryBorderColor = GetAtomicArrayElement<double?>(MBInx("BorderColor"), false, AtomicTypes.Numbers); return mEntryBorderColor; } set { mEntryBorderColor = SetAtomicArrayElement(MBInx("BorderColor"), AtomicTypes.Numbers, mEntryBorderColor, value); } }
		/// <summary>
		/// The item type is nullable, which is why Validate tests each BorderColor item for null
		/// before the range checks.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected AtomicArrayElement<double?> mEntryBorderColor = null;

		/// <summary>
		/// When getting the value, returns the "BorderStyle" entry.
		/// </summary>

		public IList<string> EntryBorderStyle { get { if (mEntryBorderStyle == null) mEntryBorderStyle = GetAtomicArrayElement<string>(MBInx("BorderStyle"), true, AtomicTypes.Names); return mEntryBorderStyle; } set { mEntryBorderStyle = SetAtomicArrayElement(MBInx("BorderStyle"), AtomicTypes.Names, mEntryBorderStyle, value); } }
		/// <summary>
		/// Cached wrapper for the BorderStyle names. It is created on the first get and reset by
		/// ClearCache.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected AtomicArrayElement<string> mEntryBorderStyle = null;

		/// <summary>
		/// When getting the value, returns the "BorderThickness" entry.
		/// </summary>

		public IList<double?> EntryBorderThickness { get { if (mEntryBorderThickness == null) mEntryBorderThickness = GetAtomicArrayElement<double?>(MBInx("BorderThickness"), true, AtomicTypes.Numbers); return mEntryBorderThickness; } set { mEntryBorderThickness = SetAtomicArrayElement(MBInx("BorderThickness"), AtomicTypes.Numbers, mEntryBorderThickness, value); } }
		/// <summary>
		/// Cached wrapper for the nullable BorderThickness numbers, with the same lifecycle as the
		/// other array caches.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected AtomicArrayElement<double?> mEntryBorderThickness = null;

		/// <summary>
		/// When getting the value, returns the "Padding" entry.
		/// </summary>

		public IList<double> EntryPadding { get { if (mEntryPadding == null) mEntryPadding = GetAtomicArrayElement<double>(MBInx("Padding"), true, AtomicTypes.Numbers); return mEntryPadding; } set { mEntryPadding = SetAtomicArrayElement(MBInx("Padding"), AtomicTypes.Numbers, mEntryPadding, value); } }
		/// <summary>
		/// Cached wrapper for Padding. It is rebuilt from the dictionary after ClearCache.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected AtomicArrayElement<double> mEntryPadding = null;

		/// <summary>
		/// When getting the value, returns the "Color" entry.
		/// </summary>

		public IList<double> EntryColor { get { if (mEntryColor == null) mEntryColor = GetAtomicArrayElement<double>(MBInx("Color"), false, AtomicTypes.Numbers); return mEntryColor; } set { mEntryColor = SetAtomicArrayElement(MBInx("Color"), AtomicTypes.Numbers, mEntryColor, value); } }
		/// <summary>
		/// Cached wrapper for the text Color array, which Validate requires to hold three
		/// components.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected AtomicArrayElement<double> mEntryColor = null;

		/// <summary>
		/// When getting the value, returns the "SpaceBefore" entry.
		/// </summary>

		public double? EntrySpaceBefore { get { return GetReal(MBInx("SpaceBefore")); } set { SetReal(MBInx("SpaceBefore"), value); } }

		/// <summary>
		/// When getting the value, returns the "SpaceAfter" entry.
		/// </summary>

		public double? EntrySpaceAfter { get { return GetReal(MBInx("SpaceAfter")); } set { SetReal(MBInx("SpaceAfter"), value); } }

		/// <summary>
		/// When getting the value, returns the "StartIndent" entry.
		/// </summary>

		public double? EntryStartIndent { get { return GetReal(MBInx("StartIndent")); } set { SetReal(MBInx("StartIndent"), value); } }

		/// <summary>
		/// When getting the value, returns the "EndIndent" entry.
		/// </summary>

		public double? EntryEndIndent { get { return GetReal(MBInx("EndIndent")); } set { SetReal(MBInx("EndIndent"), value); } }

		/// <summary>
		/// When getting the value, returns the "TextIndent" entry.
		/// </summary>

		public double? EntryTextIndent { get { return GetReal(MBInx("TextIndent")); } set { SetReal(MBInx("TextIndent"), value); } }

		/// <summary>
		/// When getting the value, returns the "TextAlign" entry.
		/// </summary>

		public string EntryTextAlign { get { return GetName(MBInx("TextAlign")); } set { SetName(MBInx("TextAlign"), value); } }

		/// <summary>
		/// When getting the value, returns the "BBox" entry.
		/// </summary>

		public RectangleElement EntryBBox { get { if (mEntryBBox == null) mEntryBBox = GetElement<RectangleElement>(MBInx("BBox"), false, null); return mEntryBBox; } set { mEntryBBox = SetElement(MBInx("BBox"), false, null, value); } }
		/// <summary>
		/// Cached rectangle for BBox. Validate hands it the validation object directly instead of
		/// checking values here.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected RectangleElement mEntryBBox = null;

		/// <summary>
		/// When getting the value, returns the "Width" entry.
		/// </summary>

		public Element EntryWidth
		{
			get
			{
				// The cache is filled only for a number or a name. An absent entry, or any other
				// atom type, leaves it null, so the lookup is repeated on every get.
				if (mEntryWidth == null) //Autodetect Constructor. Initialize variable.
				{
					// The raw atom is kept for the Element, while the type test uses the resolved
					// atom, so an entry stored as a reference is tested by what it resolves to.
					var atom = DictAtom[MBInx("Width")];
					var xatom = Host.Resolve(atom);
					if (xatom != null)
					if (xatom is NumAtom) mEntryWidth = new Element(atom, Host); else // Mandatory Entry
					if (xatom is NameAtom) mEntryWidth = new Element(atom, Host); else // Optional Entry
					;
				}
				// Returns null when the entry is missing or is neither a number nor a name.
				return mEntryWidth;
			}
			set
			{
				// Every non-null value, whether a number, a name or something else, goes through
				// the same SetElement call with the autodetect factory. Null instead calls
				// SetElement with no factory and no value, and the field takes whatever that
				// returns.
				if (value != null && value.Atom is NumAtom) { mEntryWidth = SetElement(MBInx("Width"), false, ElementFactories.AutodetectFactory, value); }
				else //Implied by value
				if (value != null && value.Atom is NameAtom) { mEntryWidth = SetElement(MBInx("Width"), false, ElementFactories.AutodetectFactory, value); }
				else //Implied by value
				if (value != null) { mEntryWidth = SetElement(MBInx("Width"), false, ElementFactories.AutodetectFactory, value); } else { mEntryWidth = SetElement(MBInx("Width"), false, null, null); }

			}
		}
		/// <summary>
		/// Cached Width element, filled by the getter's type test or by the setter's SetElement
		/// result.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected Element mEntryWidth = null;

		/// <summary>
		/// When getting the value, returns the "Height" entry.
		/// </summary>

		public Element EntryHeight
		{
			get
			{
				// Same lookup as Width. Only a number or a name fills the cache.
				if (mEntryHeight == null) //Autodetect Constructor. Initialize variable.
				{
					var atom = DictAtom[MBInx("Height")];
					var xatom = Host.Resolve(atom);
					if (xatom != null)
					if (xatom is NumAtom) mEntryHeight = new Element(atom, Host); else // Mandatory Entry
					if (xatom is NameAtom) mEntryHeight = new Element(atom, Host); else // Optional Entry
					;
				}
				return mEntryHeight;
			}
			set
			{
				// Mirrors the Width setter: every non-null value uses the autodetect factory, and
				// null clears the entry.
				if (value != null && value.Atom is NumAtom) { mEntryHeight = SetElement(MBInx("Height"), false, ElementFactories.AutodetectFactory, value); }
				else //Implied by value
				if (value != null && value.Atom is NameAtom) { mEntryHeight = SetElement(MBInx("Height"), false, ElementFactories.AutodetectFactory, value); }
				else //Implied by value
				if (value != null) { mEntryHeight = SetElement(MBInx("Height"), false, ElementFactories.AutodetectFactory, value); } else { mEntryHeight = SetElement(MBInx("Height"), false, null, null); }

			}
		}
		/// <summary>
		/// Cached Height element, reset by ClearCache.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected Element mEntryHeight = null;

		/// <summary>
		/// When getting the value, returns the "BlockAlign" entry.
		/// </summary>

		public string EntryBlockAlign { get { return GetName(MBInx("BlockAlign")); } set { SetName(MBInx("BlockAlign"), value); } }

		/// <summary>
		/// When getting the value, returns the "InlineAlign" entry.
		/// </summary>

		public string EntryInlineAlign { get { return GetName(MBInx("InlineAlign")); } set { SetName(MBInx("InlineAlign"), value); } }

		/// <summary>
		/// When getting the value, returns the "TBorderStyle" entry.
		/// </summary>

		public IList<string> EntryTBorderStyle { get { if (mEntryTBorderStyle == null) mEntryTBorderStyle = GetAtomicArrayElement<string>(MBInx("TBorderStyle"), true, AtomicTypes.Names); return mEntryTBorderStyle; } set { mEntryTBorderStyle = SetAtomicArrayElement(MBInx("TBorderStyle"), AtomicTypes.Names, mEntryTBorderStyle, value); } }
		/// <summary>
		/// Cached wrapper for TBorderStyle. Validate sets and clears its context around the name
		/// checks.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected AtomicArrayElement<string> mEntryTBorderStyle = null;

		/// <summary>
		/// When getting the value, returns the "TPadding" entry.
		/// </summary>

		public IList<int> EntryTPadding { get { if (mEntryTPadding == null) mEntryTPadding = GetAtomicArrayElement<int>(MBInx("TPadding"), true, AtomicTypes.Numbers); return mEntryTPadding; } set { mEntryTPadding = SetAtomicArrayElement(MBInx("TPadding"), AtomicTypes.Numbers, mEntryTPadding, value); } }
		/// <summary>
		/// Unlike Padding, TPadding is read as integers, so negative items can be tested with an
		/// integer comparison.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected AtomicArrayElement<int> mEntryTPadding = null;

		/// <summary>
		/// When getting the value, returns the "BaselineShift" entry.
		/// </summary>

		public double? EntryBaselineShift { get { return GetReal(MBInx("BaselineShift")); } set { SetReal(MBInx("BaselineShift"), value); } }

		/// <summary>
		/// When getting the value, returns the "LineHeight" entry.
		/// </summary>

		public Element EntryLineHeight
		{
			get
			{
				// Same lookup pattern as Width and Height. The name form is later limited by
				// Validate to "normal" or "auto".
				if (mEntryLineHeight == null) //Autodetect Constructor. Initialize variable.
				{
					var atom = DictAtom[MBInx("LineHeight")];
					var xatom = Host.Resolve(atom);
					if (xatom != null)
					if (xatom is NumAtom) mEntryLineHeight = new Element(atom, Host); else // Mandatory Entry
					if (xatom is NameAtom) mEntryLineHeight = new Element(atom, Host); else // Optional Entry
					;
				}
				return mEntryLineHeight;
			}
			set
			{
				// As with Width, the kind of value does not change the SetElement call; only null
				// takes the clearing path.
				if (value != null && value.Atom is NumAtom) { mEntryLineHeight = SetElement(MBInx("LineHeight"), false, ElementFactories.AutodetectFactory, value); }
				else //Implied by value
				if (value != null && value.Atom is NameAtom) { mEntryLineHeight = SetElement(MBInx("LineHeight"), false, ElementFactories.AutodetectFactory, value); }
				else //Implied by value
				if (value != null) { mEntryLineHeight = SetElement(MBInx("LineHeight"), false, ElementFactories.AutodetectFactory, value); } else { mEntryLineHeight = SetElement(MBInx("LineHeight"), false, null, null); }

			}
		}
		/// <summary>
		/// Cached LineHeight element, filled only for a number or a name entry.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected Element mEntryLineHeight = null;

		/// <summary>
		/// When getting the value, returns the "TextDecorationColor" entry.
		/// </summary>

		public IList<double> EntryTextDecorationColor { get { if (mEntryTextDecorationColor == null) mEntryTextDecorationColor = GetAtomicArrayElement<double>(MBInx("TextDecorationColor"), false, AtomicTypes.Numbers); return mEntryTextDecorationColor; } set { mEntryTextDecorationColor = SetAtomicArrayElement(MBInx("TextDecorationColor"), AtomicTypes.Numbers, mEntryTextDecorationColor, value); } }
		/// <summary>
		/// Cached wrapper for TextDecorationColor, with the same three-component rule in Validate
		/// as the other colours.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected AtomicArrayElement<double> mEntryTextDecorationColor = null;

		/// <summary>
		/// When getting the value, returns the "TextDecorationThickness" entry.
		/// </summary>

		public double? EntryTextDecorationThickness { get { return GetReal(MBInx("TextDecorationThickness")); } set { SetReal(MBInx("TextDecorationThickness"), value); } }

		/// <summary>
		/// When getting the value, returns the "TextDecorationType" entry.
		/// </summary>

		public string EntryTextDecorationType { get { return GetName(MBInx("TextDecorationType")); } set { SetName(MBInx("TextDecorationType"), value); } }

		/// <summary>
		/// When getting the value, returns the "RubyAlign" entry.
		/// </summary>

		public string EntryRubyAlign { get { return GetName(MBInx("RubyAlign")); } set { SetName(MBInx("RubyAlign"), value); } }

		/// <summary>
		/// When getting the value, returns the "RubyPosition" entry.
		/// </summary>

		public string EntryRubyPosition { get { return GetName(MBInx("RubyPosition")); } set { SetName(MBInx("RubyPosition"), value); } }

		/// <summary>
		/// When getting the value, returns the "GlyphOrientationVertical" entry.
		/// </summary>

		public string EntryGlyphOrientationVertical { get { return GetName(MBInx("GlyphOrientationVertical")); } set { SetName(MBInx("GlyphOrientationVertical"), value); } }

		/// <summary>
		/// When getting the value, returns the "TextPosition" entry.
		/// </summary>

		public string EntryTextPosition { get { return GetName(MBInx("TextPosition")); } set { SetName(MBInx("TextPosition"), value); } }

		/// <summary>
		/// When getting the value, returns the "ColumnCount" entry.
		/// </summary>

		public int? EntryColumnCount { get { return GetNum(MBInx("ColumnCount")); } set { SetNum(MBInx("ColumnCount"), value); } }

		/// <summary>
		/// When getting the value, returns the "ColumnGap" entry.
		/// </summary>

		public IList<double> EntryColumnGap { get { if (mEntryColumnGap == null) mEntryColumnGap = GetAtomicArrayElement<double>(MBInx("ColumnGap"), true, AtomicTypes.Numbers); return mEntryColumnGap; } set { mEntryColumnGap = SetAtomicArrayElement(MBInx("ColumnGap"), AtomicTypes.Numbers, mEntryColumnGap, value); } }
		/// <summary>
		/// Cached wrapper for ColumnGap, read as real numbers.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected AtomicArrayElement<double> mEntryColumnGap = null;

		/// <summary>
		/// When getting the value, returns the "ColumnWidths" entry.
		/// </summary>

		public IList<double> EntryColumnWidths { get { if (mEntryColumnWidths == null) mEntryColumnWidths = GetAtomicArrayElement<double>(MBInx("ColumnWidths"), true, AtomicTypes.Numbers); return mEntryColumnWidths; } set { mEntryColumnWidths = SetAtomicArrayElement(MBInx("ColumnWidths"), AtomicTypes.Numbers, mEntryColumnWidths, value); } }
		/// <summary>
		/// Cached wrapper for ColumnWidths, read as real numbers and reset by ClearCache.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected AtomicArrayElement<double> mEntryColumnWidths = null;

		#endregion

		#region Implementation

		/// <summary>
		///Called when this Element has been completed, thereby signifying that all further changes will not be cached.
		///</summary>
		public override void ClearCache()
		{
			// The base cache is cleared first. Then each of the fifteen cached fields in this
			// class is set to null. Properties read through GetName, GetReal or GetNum keep no
			// cache, so they need no reset, and the next get of any cleared property rebuilds its
			// wrapper from the dictionary.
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

		#endregion
	}
}
