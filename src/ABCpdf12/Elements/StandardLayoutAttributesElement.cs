/*
 * Wraps a PDF standard-structure Layout attribute dictionary and exposes each of its entries as a
 * typed property. Name, real and integer entries are read and written on every call. Array entries
 * and the BBox, Width, Height and LineHeight entries are wrapped in elements that are cached in
 * protected fields until ClearCache resets them. Validate reads every entry through these
 * properties, checks allowed names, array lengths and numeric ranges, and reports problems to a
 * Validation object. GetEntryVersion maps each entry name to the PDF version that introduced it
 * when the base class does not already know it.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace WebAlvetor.ABCpdf12.Elements
{
	/// <summary>Standard Layout Attributes element</summary>
	public class StandardLayoutAttributesElement : StandardStructureAttributesElement
	{
		#region Fields

		/// <summary>
		/// Lazily filled caches behind the array and element properties. A null field means the
		/// entry has not been read yet or was found absent or unusable, so the getter looks it up
		/// again. Setters store what SetAtomicArrayElement or SetElement returns, and ClearCache
		/// nulls every field.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryBackgroundColor;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double?> mEntryBorderColor;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<string> mEntryBorderStyle;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double?> mEntryBorderThickness;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryPadding;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryColor;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected RectangleElement mEntryBBox;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Element mEntryWidth;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Element mEntryHeight;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<string> mEntryTBorderStyle;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<int> mEntryTPadding;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Element mEntryLineHeight;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryTextDecorationColor;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryColumnGap;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryColumnWidths;

		#endregion

		#region Constructors

		/// <summary>Construct Standard Layout Attributes element.</summary>
		public StandardLayoutAttributesElement() : base()
		{
		}

		/// <summary>Construct Standard Layout Attributes element from the specified Atom and host Document.</summary>
		/// <param name="atom">an Atom</param>
		/// <param name="host">a Document</param>
		public StandardLayoutAttributesElement(Atoms.Atom atom, Objects.IndirectObject host) : this()
		{
			// Assign binds the dictionary to the atom and host. A false result aborts construction
			// with an ArgumentException, so no half-bound instance is returned.
			if (!Assign(atom, host))
			{
				throw new ArgumentException(XAtom.T[-813823721]);
			}
		}

		/// <summary>Construct Standard Layout Attributes element from an existing object.</summary>
		/// <param name="obj">an object</param>
		public StandardLayoutAttributesElement(Objects.IndirectObject obj) : this()
		{
			// Same rule as the atom constructor: if the indirect object cannot be assigned,
			// construction throws instead of returning an unbound element.
			if (!Assign(obj))
			{
				throw new ArgumentException(XAtom.T[-813823910]);
			}
		}

		/// <summary>Construct Standard Layout Attributes element from another element.</summary>
		/// <param name="relation">the parent element</param>
		/// <param name="options">the options for its content</param>
		public StandardLayoutAttributesElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			// Only the Indirect and Direct options change Indirect. CreationOptions.Default leaves
			// whatever the base constructor set. The two checks are exclusive, so at most one
			// assignment runs.
			if (options == CreationOptions.Indirect)
			{
				Indirect = true;
			}
			if (options == CreationOptions.Direct)
			{
				Indirect = false;
			}
			// The new dictionary is created in the relation's host, not attached to the relation
			// itself. A null relation throws a NullReferenceException here.
			Create(relation.Host);
		}

		/// <summary>Clone Standard Layout Attributes element.</summary>
		public override object Clone()
		{
			// Delegates to the shared Clone helper, passing this element's current Indirect
			// setting.
			return Clone(this, Indirect);
		}

		#endregion

		#region Overrides

		/// <summary>
		/// Appends the names of entries this dictionary must contain. Only the base class's
		/// required entries are added.
		/// </summary>
		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			// BBox is not added here: it is required only for certain structure types, which
			// this dictionary alone does not identify.
		}

		/// <summary>
		/// Get the PDF version that introduced a dictionary entry.
		/// </summary>
		/// <param name="entry">the entry</param>
		/// <returns>the PDF version that introduced the entry, or PDFVersion::Unknown if this is unknown/invalid</returns>
		public override PDFVersion GetEntryVersion(string entry)
		{
			// The base class is asked first, so any entry it already knows keeps the base answer.
			// The switch is reached only when the base returns Unknown.
			PDFVersion version = base.GetEntryVersion(entry);
			if (version == PDFVersion.Unknown)
			{
				// The switch groups entries by introducing version. For example, "ColumnGap"
				// unknown to the base yields PDF16, and "TextPosition" yields PDF20. A name not
				// listed here falls through and returns Unknown.
				switch (entry)
				{
					case "Placement":
					case "WritingMode":
					case "SpaceBefore":
					case "SpaceAfter":
					case "StartIndent":
					case "EndIndent":
					case "TextIndent":
					case "TextAlign":
					case "BBox":
					case "Width":
					case "Height":
					case "BlockAlign":
					case "InlineAlign":
					case "BaselineShift":
					case "LineHeight":
					case "TextDecorationType":
						return PDFVersion.PDF10;
					case "BackgroundColor":
					case "BorderColor":
					case "BorderStyle":
					case "BorderThickness":
					case "Padding":
					case "Color":
					case "TBorderStyle":
					case "TPadding":
					case "TextDecorationColor":
					case "TextDecorationThickness":
					case "RubyAlign":
					case "RubyPosition":
					case "GlyphOrientationVertical":
						return PDFVersion.PDF15;
					case "ColumnCount":
					case "ColumnGap":
					case "ColumnWidths":
						return PDFVersion.PDF16;
					case "TextPosition":
						return PDFVersion.PDF20;
				}
			}
			return version;
		}

		/// <summary>
		/// Validate the Element.
		/// </summary>
		/// <para>Validation identifies potential PDF specification problems, and reports them via the supplied Validation object.</para>
		/// <param name="validation">validation</param>
		public override void Validate(Validation validation)
		{
			try
			{
				// When Start(this) returns false, the whole body is skipped. The finally block
				// still clears ValidationContext and calls Finish(this), so every Start is paired
				// with a Finish.
				if (validation.Start(this))
				{
					base.Validate(validation);
					// Stored on the element so the nested array wrappers below can be handed the
					// same context while their items are read. It is reset to null in the outer
					// finally.
					ValidationContext = validation;
					// Each Start call with an entry name comes before that entry's checks. Entries
					// are visited in a fixed order regardless of which ones are present, and an
					// absent entry reads as null and is skipped.
					validation.Start("Placement");
					string placement = EntryPlacement;
					// A missing Placement (null) is allowed. Any present name outside Block,
					// Inline, Before, Start and End is reported with its text.
					if (placement != null && placement != "Block" && placement != "Inline" && placement != "Before" && placement != "Start" && placement != "End")
					{
						validation.ReportIncorrectEntryValue(placement);
					}
					validation.Start("WritingMode");
					string writingMode = EntryWritingMode;
					if (writingMode != null && writingMode != "LrTb" && writingMode != "RlTb" && writingMode != "TbRl")
					{
						validation.ReportIncorrectEntryValue(writingMode);
					}
					validation.Start("BackgroundColor");
					IList<double> entryBackgroundColor = EntryBackgroundColor;
					if (entryBackgroundColor != null)
					{
						// A wrong length is reported, but the loop still checks every item
						// present. For example, [0.2 0.5 1.2 0] reports a count of 4 against 3,
						// then 1.2 as above 1.0.
						int count = entryBackgroundColor.Count;
						if (count != 3)
						{
							validation.ReportIncorrectNumberOfEntries(3, count);
						}
						try
						{
							// The getter just called filled mEntryBackgroundColor, so it is
							// non-null here. The finally block clears its context even if reading
							// an item throws.
							mEntryBackgroundColor.ValidationContext = ValidationContext;
							for (int i = 0; i < count; i++)
							{
								double num = entryBackgroundColor[i];
								// Components must lie in the closed range 0 to 1. Exactly 0.0 and
								// 1.0 pass, and -0.1 or 1.5 are each reported once.
								if (num < 0.0)
								{
									validation.ReportIncorrectEntryValue(num.ToString());
								}
								if (num > 1.0)
								{
									validation.ReportIncorrectEntryValue(num.ToString());
								}
							}
						}
						finally
						{
							mEntryBackgroundColor.ValidationContext = null;
						}
					}
					validation.Start("BorderColor");
					IList<double?> entryBorderColor = EntryBorderColor;
					if (entryBorderColor != null)
					{
						int count2 = entryBorderColor.Count;
						if (count2 != 3)
						{
							validation.ReportIncorrectNumberOfEntries(3, count2);
						}
						try
						{
							mEntryBorderColor.ValidationContext = ValidationContext;
							for (int j = 0; j < count2; j++)
							{
								double? component = entryBorderColor[j];
								// Components without a value are skipped. Present values get the
								// same 0 to 1 check as BackgroundColor.
								if (component.HasValue)
								{
									if (component.Value < 0.0)
									{
										validation.ReportIncorrectEntryValue(component.ToString());
									}
									if (component.Value > 1.0)
									{
										validation.ReportIncorrectEntryValue(component.ToString());
									}
								}
							}
						}
						finally
						{
							mEntryBorderColor.ValidationContext = null;
						}
					}
					validation.Start("BorderStyle");
					IList<string> entryBorderStyle = EntryBorderStyle;
					if (entryBorderStyle != null)
					{
						int count3 = entryBorderStyle.Count;
						// BorderStyle is expected to have four items. A different count is
						// reported, but every item present is still checked.
						if (count3 != 4)
						{
							validation.ReportIncorrectNumberOfEntries(4, count3);
						}
						try
						{
							mEntryBorderStyle.ValidationContext = ValidationContext;
							for (int k = 0; k < count3; k++)
							{
								string text2 = entryBorderStyle[k];
								// A null item is accepted, like the listed border style names. Any
								// other name is reported with its text.
								switch (text2)
								{
									case null:
									case "None":
									case "Hidden":
									case "Dotted":
									case "Dashed":
									case "Solid":
									case "Double":
									case "Groove":
									case "Ridge":
									case "Inset":
									case "Outset":
										break;
									default:
										validation.ReportIncorrectEntryValue(text2);
										break;
								}
							}
						}
						finally
						{
							mEntryBorderStyle.ValidationContext = null;
						}
					}
					validation.Start("BorderThickness");
					IList<double?> entryBorderThickness = EntryBorderThickness;
					if (entryBorderThickness != null)
					{
						int count4 = entryBorderThickness.Count;
						if (count4 != 4)
						{
							validation.ReportIncorrectNumberOfEntries(4, count4);
						}
						try
						{
							mEntryBorderThickness.ValidationContext = ValidationContext;
							for (int l = 0; l < count4; l++)
							{
								double? thickness = entryBorderThickness[l];
								// Thickness has only a lower bound: negative present values are
								// reported, while zero, large values and null items pass.
								if (thickness.HasValue && thickness.Value < 0.0)
								{
									validation.ReportIncorrectEntryValue(thickness.ToString());
								}
							}
						}
						finally
						{
							mEntryBorderThickness.ValidationContext = null;
						}
					}
					validation.Start("Padding");
					IList<double> entryPadding = EntryPadding;
					if (entryPadding != null)
					{
						// Padding has no length check. Each item is only read while the array
						// carries the validation context.
						int count5 = entryPadding.Count;
						try
						{
							mEntryPadding.ValidationContext = ValidationContext;
							for (int m = 0; m < count5; m++)
							{
								_ = entryPadding[m];
							}
						}
						finally
						{
							mEntryPadding.ValidationContext = null;
						}
					}
					validation.Start("Color");
					IList<double> entryColor = EntryColor;
					if (entryColor != null)
					{
						int count6 = entryColor.Count;
						if (count6 != 3)
						{
							validation.ReportIncorrectNumberOfEntries(3, count6);
						}
						try
						{
							mEntryColor.ValidationContext = ValidationContext;
							for (int n = 0; n < count6; n++)
							{
								double num = entryColor[n];
								if (num < 0.0)
								{
									validation.ReportIncorrectEntryValue(num.ToString());
								}
								if (num > 1.0)
								{
									validation.ReportIncorrectEntryValue(num.ToString());
								}
							}
						}
						finally
						{
							mEntryColor.ValidationContext = null;
						}
					}
					validation.Start("SpaceBefore");
					// These real-valued entries are only read, so any failure while reading them
					// reaches the catch below. No range is checked.
					_ = EntrySpaceBefore;
					validation.Start("SpaceAfter");
					_ = EntrySpaceAfter;
					validation.Start("StartIndent");
					_ = EntryStartIndent;
					validation.Start("EndIndent");
					_ = EntryEndIndent;
					validation.Start("TextIndent");
					_ = EntryTextIndent;
					validation.Start("TextAlign");
					string text3 = EntryTextAlign;
					// Null passes. Start, Center, End and Justify are the only accepted TextAlign
					// names.
					if (text3 != null && text3 != "Start" && text3 != "Center" && text3 != "End" && text3 != "Justify")
					{
						validation.ReportIncorrectEntryValue(text3);
					}
					validation.Start("BBox");
					RectangleElement entryBBox = EntryBBox;
					if (entryBBox != null)
					{
						// BBox is validated by its own RectangleElement under the same Validation
						// object, after Start("BBox").
						entryBBox.Validate(validation);
					}
					validation.Start("Width");
					Element entryWidth = EntryWidth;
					// A numeric Width is read but not range-checked. Only a name value is
					// compared, and Auto is the sole accepted name.
					if (entryWidth != null && entryWidth.Atom is Atoms.NumAtom)
					{
						_ = ((Atoms.NumAtom)entryWidth.Atom).Real;
					}
					if (entryWidth != null && entryWidth.Atom is Atoms.NameAtom)
					{
						string text4 = ((Atoms.NameAtom)entryWidth.Atom).Text;
						if (text4 != null && text4 != "Auto")
						{
							validation.ReportIncorrectEntryValue(text4);
						}
					}
					validation.Start("Height");
					Element entryHeight = EntryHeight;
					// Height follows the same rule as Width: a number is read without limits, and
					// a name other than Auto is reported.
					if (entryHeight != null && entryHeight.Atom is Atoms.NumAtom)
					{
						_ = ((Atoms.NumAtom)entryHeight.Atom).Real;
					}
					if (entryHeight != null && entryHeight.Atom is Atoms.NameAtom)
					{
						string text6 = ((Atoms.NameAtom)entryHeight.Atom).Text;
						if (text6 != null && text6 != "Auto")
						{
							validation.ReportIncorrectEntryValue(text6);
						}
					}
					validation.Start("BlockAlign");
					string text8 = EntryBlockAlign;
					// BlockAlign accepts Before, Middle, After and Justify. Absent (null) is not
					// reported.
					if (text8 != null && text8 != "Before" && text8 != "Middle" && text8 != "After" && text8 != "Justify")
					{
						validation.ReportIncorrectEntryValue(text8);
					}
					validation.Start("InlineAlign");
					string text9 = EntryInlineAlign;
					// InlineAlign accepts only Start, Center and End, which is one fewer than
					// TextAlign since Justify is not allowed.
					if (text9 != null && text9 != "Start" && text9 != "Center" && text9 != "End")
					{
						validation.ReportIncorrectEntryValue(text9);
					}
					validation.Start("TBorderStyle");
					IList<string> entryTBorderStyle = EntryTBorderStyle;
					if (entryTBorderStyle != null)
					{
						// TBorderStyle has no length check. Each item uses the same name list as
						// BorderStyle, null included.
						int count7 = entryTBorderStyle.Count;
						try
						{
							mEntryTBorderStyle.ValidationContext = ValidationContext;
							for (int num3 = 0; num3 < count7; num3++)
							{
								string text10 = entryTBorderStyle[num3];
								switch (text10)
								{
									case null:
									case "None":
									case "Hidden":
									case "Dotted":
									case "Dashed":
									case "Solid":
									case "Double":
									case "Groove":
									case "Ridge":
									case "Inset":
									case "Outset":
										break;
									default:
										validation.ReportIncorrectEntryValue(text10);
										break;
								}
							}
						}
						finally
						{
							mEntryTBorderStyle.ValidationContext = null;
						}
					}
					validation.Start("TPadding");
					IList<int> entryTPadding = EntryTPadding;
					if (entryTPadding != null)
					{
						int count8 = entryTPadding.Count;
						try
						{
							mEntryTPadding.ValidationContext = ValidationContext;
							for (int num4 = 0; num4 < count8; num4++)
							{
								int num5 = entryTPadding[num4];
								// Each TPadding item must not be negative; 0 passes and negatives
								// are reported.
								if (num5 < 0)
								{
									validation.ReportIncorrectEntryValue(num5.ToString());
								}
							}
						}
						finally
						{
							mEntryTPadding.ValidationContext = null;
						}
					}
					validation.Start("BaselineShift");
					// BaselineShift is only read. Its sign and size are not checked.
					_ = EntryBaselineShift;
					validation.Start("LineHeight");
					Element entryLineHeight = EntryLineHeight;
					if (entryLineHeight != null && entryLineHeight.Atom is Atoms.NumAtom)
					{
						_ = ((Atoms.NumAtom)entryLineHeight.Atom).Real;
					}
					if (entryLineHeight != null && entryLineHeight.Atom is Atoms.NameAtom)
					{
						string text11 = ((Atoms.NameAtom)entryLineHeight.Atom).Text;
						// LineHeight as a name may be Normal or Auto. A numeric LineHeight is read
						// without any range check.
						if (text11 != null && text11 != "Normal" && text11 != "Auto")
						{
							validation.ReportIncorrectEntryValue(text11);
						}
					}
					validation.Start("TextDecorationColor");
					IList<double> entryTextDecorationColor = EntryTextDecorationColor;
					if (entryTextDecorationColor != null)
					{
						int count9 = entryTextDecorationColor.Count;
						// TextDecorationColor uses the same three-item, 0 to 1 rules as
						// BackgroundColor and Color.
						if (count9 != 3)
						{
							validation.ReportIncorrectNumberOfEntries(3, count9);
						}
						try
						{
							mEntryTextDecorationColor.ValidationContext = ValidationContext;
							for (int num6 = 0; num6 < count9; num6++)
							{
								double num = entryTextDecorationColor[num6];
								if (num < 0.0)
								{
									validation.ReportIncorrectEntryValue(num.ToString());
								}
								if (num > 1.0)
								{
									validation.ReportIncorrectEntryValue(num.ToString());
								}
							}
						}
						finally
						{
							mEntryTextDecorationColor.ValidationContext = null;
						}
					}
					validation.Start("TextDecorationThickness");
					double? entryTextDecorationThickness = EntryTextDecorationThickness;
					// Only a present negative thickness is reported. An absent entry (no value)
					// and 0.0 both pass.
					if (entryTextDecorationThickness.HasValue && entryTextDecorationThickness.Value < 0.0)
					{
						validation.ReportIncorrectEntryValue(entryTextDecorationThickness.ToString());
					}
					validation.Start("TextDecorationType");
					string text13 = EntryTextDecorationType;
					// TextDecorationType accepts None, Underline, Overline and LineThrough.
					if (text13 != null && text13 != "None" && text13 != "Underline" && text13 != "Overline" && text13 != "LineThrough")
					{
						validation.ReportIncorrectEntryValue(text13);
					}
					validation.Start("RubyAlign");
					string text14 = EntryRubyAlign;
					// RubyAlign extends the TextAlign names with Distribute.
					if (text14 != null && text14 != "Start" && text14 != "Center" && text14 != "End" && text14 != "Justify" && text14 != "Distribute")
					{
						validation.ReportIncorrectEntryValue(text14);
					}
					validation.Start("RubyPosition");
					string text15 = EntryRubyPosition;
					// RubyPosition accepts Before, After, Warichu and Inline.
					if (text15 != null && text15 != "Before" && text15 != "After" && text15 != "Warichu" && text15 != "Inline")
					{
						validation.ReportIncorrectEntryValue(text15);
					}
					validation.Start("GlyphOrientationVertical");
					string text16 = EntryGlyphOrientationVertical;
					// GlyphOrientationVertical is read as a name, so the allowed value 0 is
					// compared as the string "0". Auto is the only other accepted name.
					if (text16 != null && text16 != "0" && text16 != "Auto")
					{
						validation.ReportIncorrectEntryValue(text16);
					}
					validation.Start("TextPosition");
					string text17 = EntryTextPosition;
					// TextPosition accepts Sup, Sub and Normal.
					if (text17 != null && text17 != "Sup" && text17 != "Sub" && text17 != "Normal")
					{
						validation.ReportIncorrectEntryValue(text17);
					}
					validation.Start("ColumnCount");
					// ColumnCount is only read as an integer. Its value is not checked.
					_ = EntryColumnCount;
					validation.Start("ColumnGap");
					IList<double> entryColumnGap = EntryColumnGap;
					if (entryColumnGap != null)
					{
						// ColumnGap has no length or range checks. Its items are read with the
						// context set, and the context is cleared in finally.
						int count10 = entryColumnGap.Count;
						try
						{
							mEntryColumnGap.ValidationContext = ValidationContext;
							for (int num7 = 0; num7 < count10; num7++)
							{
								_ = entryColumnGap[num7];
							}
						}
						finally
						{
							mEntryColumnGap.ValidationContext = null;
						}
					}
					validation.Start("ColumnWidths");
					IList<double> entryColumnWidths = EntryColumnWidths;
					if (entryColumnWidths != null)
					{
						// ColumnWidths is handled exactly like ColumnGap: items are read under the
						// validation context, with no count or value limits.
						int count11 = entryColumnWidths.Count;
						try
						{
							mEntryColumnWidths.ValidationContext = ValidationContext;
							for (int num8 = 0; num8 < count11; num8++)
							{
								_ = entryColumnWidths[num8];
							}
						}
						finally
						{
							mEntryColumnWidths.ValidationContext = null;
						}
					}
				}
			}
			catch (Exception e)
			{
				// Any exception during validation is reported against this element rather than
				// rethrown. The remaining entries after the failing one are then not checked.
				validation.ReportException(this, e);
			}
			finally
			{
				// Runs on every path, including when Start(this) returned false or an exception
				// was caught. This keeps the element from holding a stale context after
				// validation.
				ValidationContext = null;
				validation.Finish(this);
			}
		}

		/// <summary>Clear the cached entry elements.</summary>
		public override void ClearCache()
		{
			// The base cache is cleared first. Then every cached wrapper is dropped, so the next
			// getter call builds a fresh one from the current dictionary.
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

		#region Properties

		public string EntryPlacement
		{
			// Name entries are not cached. Each get reads the dictionary, and each set writes
			// straight to it.
			get { return GetName("Placement"); }
			set { SetName("Placement", value); }
		}

		public string EntryWritingMode
		{
			get { return GetName("WritingMode"); }
			set { SetName("WritingMode", value); }
		}

		public IList<double> EntryBackgroundColor
		{
			get
			{
				// The wrapper is created on first access and reused afterwards. If the entry is
				// absent, the field stays null and the next call looks again.
				if (mEntryBackgroundColor == null)
				{
					mEntryBackgroundColor = GetAtomicArrayElement<double>("BackgroundColor", false, AtomicTypes.Numbers);
				}
				return mEntryBackgroundColor;
			}
			// The current cached wrapper is passed in and the returned one is stored, so the cache
			// and the dictionary stay in step after a write.
			set { mEntryBackgroundColor = SetAtomicArrayElement<double>("BackgroundColor", AtomicTypes.Numbers, mEntryBackgroundColor, value); }
		}

		public IList<double?> EntryBorderColor
		{
			get
			{
				if (mEntryBorderColor == null)
				{
					mEntryBorderColor = GetAtomicArrayElement<double?>("BorderColor", false, AtomicTypes.Numbers);
				}
				return mEntryBorderColor;
			}
			set { mEntryBorderColor = SetAtomicArrayElement<double?>("BorderColor", AtomicTypes.Numbers, mEntryBorderColor, value); }
		}

		public IList<string> EntryBorderStyle
		{
			get
			{
				if (mEntryBorderStyle == null)
				{
					// BorderStyle, BorderThickness, Padding, TBorderStyle, TPadding and the column
					// arrays pass true as the second argument. The four color arrays pass false.
					mEntryBorderStyle = GetAtomicArrayElement<string>("BorderStyle", true, AtomicTypes.Names);
				}
				return mEntryBorderStyle;
			}
			set { mEntryBorderStyle = SetAtomicArrayElement<string>("BorderStyle", AtomicTypes.Names, mEntryBorderStyle, value); }
		}

		public IList<double?> EntryBorderThickness
		{
			get
			{
				if (mEntryBorderThickness == null)
				{
					mEntryBorderThickness = GetAtomicArrayElement<double?>("BorderThickness", true, AtomicTypes.Numbers);
				}
				return mEntryBorderThickness;
			}
			set { mEntryBorderThickness = SetAtomicArrayElement<double?>("BorderThickness", AtomicTypes.Numbers, mEntryBorderThickness, value); }
		}

		public IList<double> EntryPadding
		{
			get
			{
				if (mEntryPadding == null)
				{
					mEntryPadding = GetAtomicArrayElement<double>("Padding", true, AtomicTypes.Numbers);
				}
				return mEntryPadding;
			}
			set { mEntryPadding = SetAtomicArrayElement<double>("Padding", AtomicTypes.Numbers, mEntryPadding, value); }
		}

		public IList<double> EntryColor
		{
			get
			{
				if (mEntryColor == null)
				{
					mEntryColor = GetAtomicArrayElement<double>("Color", false, AtomicTypes.Numbers);
				}
				return mEntryColor;
			}
			set { mEntryColor = SetAtomicArrayElement<double>("Color", AtomicTypes.Numbers, mEntryColor, value); }
		}

		public double? EntrySpaceBefore
		{
			// Real entries return null when no value is read, and setting null is passed straight
			// to SetReal.
			get { return GetReal("SpaceBefore"); }
			set { SetReal("SpaceBefore", value); }
		}

		public double? EntrySpaceAfter
		{
			get { return GetReal("SpaceAfter"); }
			set { SetReal("SpaceAfter", value); }
		}

		public double? EntryStartIndent
		{
			get { return GetReal("StartIndent"); }
			set { SetReal("StartIndent", value); }
		}

		public double? EntryEndIndent
		{
			get { return GetReal("EndIndent"); }
			set { SetReal("EndIndent", value); }
		}

		public double? EntryTextIndent
		{
			get { return GetReal("TextIndent"); }
			set { SetReal("TextIndent", value); }
		}

		public string EntryTextAlign
		{
			get { return GetName("TextAlign"); }
			set { SetName("TextAlign", value); }
		}

		public RectangleElement EntryBBox
		{
			get
			{
				if (mEntryBBox == null)
				{
					// BBox is read with no element factory. The resulting RectangleElement is
					// cached like the array wrappers.
					mEntryBBox = GetElement<RectangleElement>("BBox", false, null);
				}
				return mEntryBBox;
			}
			set { mEntryBBox = SetElement<RectangleElement>("BBox", false, null, value); }
		}

		public Element EntryWidth
		{
			get
			{
				if (mEntryWidth == null)
				{
					// The raw atom is looked up, then resolved through Host only to test its type.
					// The Element wraps the unresolved atom, which may still be a reference.
					Atoms.Atom atom = DictAtom["Width"];
					Atoms.Atom resolved = Host.Resolve(atom);
					// Any other atom type leaves mEntryWidth null, so the getter returns null and
					// retries on the next call.
					if (resolved is Atoms.NumAtom || resolved is Atoms.NameAtom)
					{
						mEntryWidth = new Element(atom, Host);
					}
				}
				return mEntryWidth;
			}
			set
			{
				// A non-null value is stored through AutodetectFactory. A null value goes through
				// SetElement with no factory and no element.
				if (value != null)
				{
					mEntryWidth = SetElement<Element>("Width", false, ElementFactories.AutodetectFactory, value);
				}
				else
				{
					mEntryWidth = SetElement<Element>("Width", false, null, null);
				}
			}
		}

		public Element EntryHeight
		{
			get
			{
				if (mEntryHeight == null)
				{
					// Same lookup as Width: the type test uses the resolved atom, but the wrapper
					// keeps the atom as found in the dictionary.
					Atoms.Atom atom = DictAtom["Height"];
					Atoms.Atom resolved = Host.Resolve(atom);
					if (resolved is Atoms.NumAtom || resolved is Atoms.NameAtom)
					{
						mEntryHeight = new Element(atom, Host);
					}
				}
				return mEntryHeight;
			}
			set
			{
				// Same setter rule as Width: AutodetectFactory for a value, nothing for null.
				if (value != null)
				{
					mEntryHeight = SetElement<Element>("Height", false, ElementFactories.AutodetectFactory, value);
				}
				else
				{
					mEntryHeight = SetElement<Element>("Height", false, null, null);
				}
			}
		}

		public string EntryBlockAlign
		{
			get { return GetName("BlockAlign"); }
			set { SetName("BlockAlign", value); }
		}

		public string EntryInlineAlign
		{
			get { return GetName("InlineAlign"); }
			set { SetName("InlineAlign", value); }
		}

		public IList<string> EntryTBorderStyle
		{
			get
			{
				if (mEntryTBorderStyle == null)
				{
					mEntryTBorderStyle = GetAtomicArrayElement<string>("TBorderStyle", true, AtomicTypes.Names);
				}
				return mEntryTBorderStyle;
			}
			set { mEntryTBorderStyle = SetAtomicArrayElement<string>("TBorderStyle", AtomicTypes.Names, mEntryTBorderStyle, value); }
		}

		public IList<int> EntryTPadding
		{
			get
			{
				if (mEntryTPadding == null)
				{
					// TPadding items are typed as int, unlike Padding, which uses doubles.
					mEntryTPadding = GetAtomicArrayElement<int>("TPadding", true, AtomicTypes.Numbers);
				}
				return mEntryTPadding;
			}
			set { mEntryTPadding = SetAtomicArrayElement<int>("TPadding", AtomicTypes.Numbers, mEntryTPadding, value); }
		}

		public double? EntryBaselineShift
		{
			get { return GetReal("BaselineShift"); }
			set { SetReal("BaselineShift", value); }
		}

		public Element EntryLineHeight
		{
			get
			{
				if (mEntryLineHeight == null)
				{
					// LineHeight uses the same number-or-name lookup as Width and Height.
					// Non-matching atoms are not cached.
					Atoms.Atom atom = DictAtom["LineHeight"];
					Atoms.Atom resolved = Host.Resolve(atom);
					if (resolved is Atoms.NumAtom || resolved is Atoms.NameAtom)
					{
						mEntryLineHeight = new Element(atom, Host);
					}
				}
				return mEntryLineHeight;
			}
			set
			{
				// Same setter rule as Width and Height.
				if (value != null)
				{
					mEntryLineHeight = SetElement<Element>("LineHeight", false, ElementFactories.AutodetectFactory, value);
				}
				else
				{
					mEntryLineHeight = SetElement<Element>("LineHeight", false, null, null);
				}
			}
		}

		public IList<double> EntryTextDecorationColor
		{
			get
			{
				if (mEntryTextDecorationColor == null)
				{
					mEntryTextDecorationColor = GetAtomicArrayElement<double>("TextDecorationColor", false, AtomicTypes.Numbers);
				}
				return mEntryTextDecorationColor;
			}
			set { mEntryTextDecorationColor = SetAtomicArrayElement<double>("TextDecorationColor", AtomicTypes.Numbers, mEntryTextDecorationColor, value); }
		}

		public double? EntryTextDecorationThickness
		{
			get { return GetReal("TextDecorationThickness"); }
			set { SetReal("TextDecorationThickness", value); }
		}

		public string EntryTextDecorationType
		{
			get { return GetName("TextDecorationType"); }
			set { SetName("TextDecorationType", value); }
		}

		public string EntryRubyAlign
		{
			get { return GetName("RubyAlign"); }
			set { SetName("RubyAlign", value); }
		}

		public string EntryRubyPosition
		{
			get { return GetName("RubyPosition"); }
			set { SetName("RubyPosition", value); }
		}

		public string EntryGlyphOrientationVertical
		{
			get { return GetName("GlyphOrientationVertical"); }
			set { SetName("GlyphOrientationVertical", value); }
		}

		public string EntryTextPosition
		{
			get { return GetName("TextPosition"); }
			set { SetName("TextPosition", value); }
		}

		public int? EntryColumnCount
		{
			// ColumnCount is read and written as a nullable int through GetNum and SetNum, without
			// caching.
			get { return GetNum("ColumnCount"); }
			set { SetNum("ColumnCount", value); }
		}

		public IList<double> EntryColumnGap
		{
			get
			{
				if (mEntryColumnGap == null)
				{
					mEntryColumnGap = GetAtomicArrayElement<double>("ColumnGap", true, AtomicTypes.Numbers);
				}
				return mEntryColumnGap;
			}
			// The setter stores whatever SetAtomicArrayElement returns, and ClearCache resets this
			// field with the rest.
			set { mEntryColumnGap = SetAtomicArrayElement<double>("ColumnGap", AtomicTypes.Numbers, mEntryColumnGap, value); }
		}

		public IList<double> EntryColumnWidths
		{
			get
			{
				if (mEntryColumnWidths == null)
				{
					mEntryColumnWidths = GetAtomicArrayElement<double>("ColumnWidths", true, AtomicTypes.Numbers);
				}
				return mEntryColumnWidths;
			}
			set { mEntryColumnWidths = SetAtomicArrayElement<double>("ColumnWidths", AtomicTypes.Numbers, mEntryColumnWidths, value); }
		}

		#endregion
	}
}
