/*
 * Wraps a PDF font descriptor dictionary so its entries can be read, written, version-checked and
 * validated. The constructors either wrap an existing atom or indirect object, which must hold a
 * dictionary, or create a new element in the document of a related element. Plain entries are read
 * and written on each access, while element-valued entries are cached in fields that ClearCache
 * resets. GetEntryVersion maps each known entry name to the PDF version that introduced it.
 * Validate walks the entries in a fixed order, reporting missing required entries, bad values and
 * streams that are not indirect, and relaxes some checks when ValidateAsType3Font is set.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf13.Objects;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Xhtml;

namespace WebAlvetor.ABCpdf13.Elements {
	/// <summary>
	/// Wraps a font descriptor element.
	/// </summary>
	public class FontDescriptorElement : Element {
		#region Constructors
		/// <summary>
		/// Creates an indirect element.
		/// </summary>
		public FontDescriptorElement()
		{
			// Every other constructor chains to this one through this(), so each starts out
			// indirect before Assign or Create runs, and only the relation constructor can switch
			// to direct.
			Indirect = true;
		}
		/// <summary>
		/// Creates an element by wrapping an <see cref="WebAlvetor.ABCpdf13.Atoms.Atom">Atom</see>.
		/// </summary>
		/// <param name="atom">Atom to wrap.</param>
		/// <param name="host">Indirect owner.</param>
		public FontDescriptorElement(Atom atom, IndirectObject host):this() {
			// Assign returns false when the base rejects the atom or when the wrapped atom is not
			// a dictionary, and the constructor turns that into an ArgumentException whose message
			// comes from Helpers.WriteString.
			if (!this.Assign(atom, host)) throw new ArgumentException(Helpers.WriteString(-420744256));
		}
		/// <summary>
		/// Creates an element by wrapping an <see cref="WebAlvetor.ABCpdf13.Objects.IndirectObject">IndirectObject</see>.
		/// </summary>
		/// <remarks>
		/// <para>
		/// Can be used to create of any subclassed element, as long as the <see cref="WebAlvetor.ABCpdf13.Objects.IndirectObject">IndirectObject</see>
		/// has an atom and host.
		/// </para>
		/// </remarks>
		/// <param name="obj"><see cref="WebAlvetor.ABCpdf13.Objects.IndirectObject">IndirectObject</see> to wrap.</param>
		public FontDescriptorElement(IndirectObject obj):this() {
			// The constructor throws here when Assign(obj) reports failure, so no half-assigned
			// element escapes construction.
			if (!this.Assign(obj)) throw new ArgumentException(Helpers.WriteString(-420744436));
		}
		/// <summary>
		/// Creates an element by adding an <see cref="WebAlvetor.ABCpdf13.Elements.Element">Element</see> to a document.
		/// </summary>
		/// <param name="relation"><see cref="WebAlvetor.ABCpdf13.Elements.Element">Element</see> specifying the document.</param>
		/// <param name="options">Determines whether the element is created directly or indirectly.</param>
		public FontDescriptorElement(Element relation, CreationOptions options = CreationOptions.Default):this() {
			// CreationOptions.Default matches neither test, so it keeps the indirect setting made
			// by this().
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			// Create runs only after Indirect is settled, and uses the relation's Host so the new
			// descriptor joins the same document as the relation.
			Create(relation.Host);
		}
		/// <summary>
		/// See <see cref="WebAlvetor.ABCpdf13.Elements.Element">Element</see>.
		/// </summary>
		/// <param name="atom">See <see cref="WebAlvetor.ABCpdf13.Elements.Element">Element</see>.</param>
		/// <param name="host">See <see cref="WebAlvetor.ABCpdf13.Elements.Element">Element</see>.</param>
		public override bool Assign(Atom atom, IndirectObject host)
		{
			// The base assignment runs first; because && short-circuits, the dictionary check is
			// only made when the base succeeded.
			return base.Assign(atom, host) && Atom is DictAtom;
		}
		/// <summary>
		/// See <see cref="WebAlvetor.ABCpdf13.Elements.Element">Element</see>.
		/// </summary>
		public override Object Clone() => Element.Clone<FontDescriptorElement>(this, Indirect);
		#endregion
		#region Properties
		/// <summary>
		/// See <see cref="WebAlvetor.ABCpdf13.Elements.Element">Element</see>.
		/// </summary>
		internal override void GetRequiredEntries(List<string> entries) {
			// Base entries come first, then the nine descriptor entries are appended. This list is
			// fixed and does not change with ValidateAsType3Font.
			base.GetRequiredEntries(entries);
			entries.AddRange(new[]{
				"Type",
				"FontName",
				"Flags",
				"FontBBox",
				"ItalicAngle",
				"Ascent",
				"Descent",
				"CapHeight",
				"StemV",
			});
		}
		/// <summary>
		/// See <see cref="WebAlvetor.ABCpdf13.Elements.Element">Element</see>.
		/// </summary>
		/// <param name="entry">Entry to check</param>
		public override PDFVersion GetEntryVersion(string entry) {
			// A nonzero version from the base wins, so entries the base knows are never looked up
			// below.
			var version = base.GetEntryVersion(entry);
			if (version != 0) return version;
			// A null name, or any name not matched below, leaves version at 0 and returns it.
			if (entry != null) {
				// Names are sorted by length first, then by one distinguishing character, and only
				// then compared in full. For example, "FontFile" has length 8 and entry[4] is 'F',
				// so it reaches the FontFile case.
				switch (entry.Length) {
				case 4:
				switch (entry[0]) {
				case 'L':
					if (entry == "Lang") { // Added in 1.5
						version = PDFVersion.PDF15;
					}
					break;
				case 'T':
					if (entry == "Type") {
						version = PDFVersion.PDF10;
					}
					break;
				}
				break;
				case 8:
				// At index 4, "FontBBox" has 'B', "FontFile" 'F' and "FontName" 'N', while
				// "AvgWidth" and "MaxWidth" both have 'i', so that case compares against both
				// names.
				switch (entry[4]) {
				case 'B':
					if (entry == "FontBBox") {
						version = PDFVersion.PDF10;
					}
					break;
				case 'F':
					if (entry == "FontFile") {
						version = PDFVersion.PDF10;
					}
					break;
				case 'N':
					if (entry == "FontName") {
						version = PDFVersion.PDF10;
					}
					break;
				case 'i':
					if (entry == "AvgWidth") {
						version = PDFVersion.PDF10;
					}
					else if (entry == "MaxWidth") {
						version = PDFVersion.PDF10;
					}
					break;
				}
				break;
				case 10:
				switch (entry[4]) {
				case 'F':
					if (entry == "FontFamily") { // Added in 1.5
						version = PDFVersion.PDF15;
					}
					break;
				case 'W':
					if (entry == "FontWeight") { // Added in 1.5
						version = PDFVersion.PDF15;
					}
					break;
				}
				break;
				case 11:
				switch (entry[0]) {
				case 'F':
					if (entry == "FontStretch") { // Added in 1.5
						version = PDFVersion.PDF15;
					}
					break;
				case 'I':
					if (entry == "ItalicAngle") {
						version = PDFVersion.PDF10;
					}
					break;
				}
				break;
				case 5:
				// The five-letter names differ at their last character: StemH 'H', StemV 'V',
				// Style 'e' and Flags 's'.
				switch (entry[4]) {
				case 'H':
					if (entry == "StemH") {
						version = PDFVersion.PDF10;
					}
					break;
				case 'V':
					if (entry == "StemV") {
						version = PDFVersion.PDF10;
					}
					break;
				case 'e':
					if (entry == "Style") {
						version = PDFVersion.PDF10;
					}
					break;
				case 's':
					if (entry == "Flags") {
						version = PDFVersion.PDF10;
					}
					break;
				}
				break;
				case 6:
				switch (entry[0]) {
				case 'A':
					if (entry == "Ascent") {
						version = PDFVersion.PDF10;
					}
					break;
				case 'C':
					if (entry == "CIDSet") { // Deprecated in PDF 2.0
						// The values are combined with bitwise OR, so CIDSet reports its base
						// version together with the PDF 2.0 deprecation marker.
						version = PDFVersion.PDF10 | PDFVersion.PDF20Deprecated;
					}
					break;
				}
				break;
				case 7:
				switch (entry[0]) {
				case 'C':
					if (entry == "CharSet") { // 1.1 and deprecated in PDF 2.0
						version = PDFVersion.PDF11 | PDFVersion.PDF20Deprecated;
					}
					break;
				case 'D':
					if (entry == "Descent") {
						version = PDFVersion.PDF10;
					}
					break;
				case 'L':
					if (entry == "Leading") {
						version = PDFVersion.PDF10;
					}
					break;
				case 'X':
					if (entry == "XHeight") {
						version = PDFVersion.PDF10;
					}
					break;
				}
				break;
				case 9:
				// The nine-letter names differ at their last character, index 8: FontFile2 '2',
				// FontFile3 '3' and CapHeight 't'.
				switch (entry[8]) {
				case '2':
					if (entry == "FontFile2") { // Added in 1.1
						version = PDFVersion.PDF11;
					}
					break;
				case '3':
					if (entry == "FontFile3") { // Added in 1.2
						version = PDFVersion.PDF12;
					}
					break;
				case 't':
					if (entry == "CapHeight") {
						version = PDFVersion.PDF10;
					}
					break;
				}
				break;
				case 12:
				if (entry == "MissingWidth") {
					version = PDFVersion.PDF10;
				}
				break;
				case 2:
				if (entry == "FD") {
					version = PDFVersion.PDF10;
				}
				break;
				}
			}
			return version;
		}

		/// <summary>
		/// When ValidateAsType3Font is true, Validate does not report FontBBox, Ascent, Descent or
		/// StemV as missing. Any present FontBBox is still validated.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		bool mValidateAsType3Font;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		internal bool ValidateAsType3Font {
			get { return mValidateAsType3Font; }
			set { mValidateAsType3Font = value; }
		}

		/// <summary>
		/// See <see cref="WebAlvetor.ABCpdf13.Elements.Element">Element</see>.
		/// </summary>
		public override void Validate(Validation validation) {
			try {
				// Returning here still passes through the finally block, so Finish(this) is called
				// and ValidationContext is cleared even when validation is skipped.
				if (!validation.Start(this)) return;
				base.Validate(validation);

				// The font-file and CIDSet checks below report through this context, and the
				// finally block resets it to null.
				ValidationContext = validation;

				// Each Start(name) makes that entry the subject of the reports that follow, so a
				// report must come after its own Start call.
				validation.Start("Type");
				string val;
				var Type = EntryType;
				// A missing Type is reported as missing, and any value other than exactly
				// "FontDescriptor" is reported as incorrect.
				if (Type == null) validation.ReportMissingRequiredEntry();
				else if (Type != "FontDescriptor") validation.ReportIncorrectEntryValue(Type);

				validation.Start("FontName");
				if (EntryFontName == null) validation.ReportMissingRequiredEntry();

				// The value is only read and discarded, and no further check is made on this
				// entry. The same holds for every later "_ =" line.
				validation.Start("FontFamily"); _ = EntryFontFamily; // 1.5

				validation.Start("FontStretch");
				val = EntryFontStretch;
				// An absent FontStretch is not reported. A present one is checked against the nine
				// allowed names by length and then by first letter.
				if (val != null) {
					switch (val.Length) {
					case 14:
						switch (val[0]) {
						case 'E':
							if (val == "ExtraCondensed") {
								val = null;
							}
							break;
						case 'U':
							if (val == "UltraCondensed") {
								val = null;
							}
							break;
						}
						break;
					case 13:
						switch (val[0]) {
						case 'E':
							if (val == "ExtraExpanded") {
								val = null;
							}
							break;
						case 'S':
							if (val == "SemiCondensed") {
								val = null;
							}
							break;
						case 'U':
							if (val == "UltraExpanded") {
								val = null;
							}
							break;
						}
						break;
					case 9:
						if (val == "Condensed") {
							val = null;
						}
						break;
					case 6:
						if (val == "Normal") {
							val = null;
						}
						break;
					case 12:
						if (val == "SemiExpanded") {
							val = null;
						}
						break;
					case 8:
						if (val == "Expanded") {
							val = null;
						}
						break;
					}
					// Each allowed name sets val to null, so only unknown names reach this report.
					// For example, "Condensed" has length 9, matches and is not reported, while
					// "Narrow" has length 6, fails the "Normal" comparison and is reported.
					if (val != null) validation.ReportIncorrectEntryValue(val);
				}
				validation.Start("FontWeight"); _ = EntryFontWeight;

				validation.Start("Flags");
				// Only the presence of Flags as a number is checked; its bits are not inspected.
				if (!EntryFlags.HasValue) validation.ReportMissingRequiredEntry();

				validation.Start("FontBBox");
				var fb = EntryFontBBox;
				// The else branch validates a present bounding box whatever the Type3 setting, and
				// only a missing one under Type3 goes unreported.
				if (fb == null && !ValidateAsType3Font) validation.ReportMissingRequiredEntry();
				else if (fb != null) fb.Validate(validation);

				validation.Start("ItalicAngle");
				if (!EntryItalicAngle.HasValue) validation.ReportMissingRequiredEntry();

				validation.Start("Ascent");
				if (!EntryAscent.HasValue && !ValidateAsType3Font) validation.ReportMissingRequiredEntry();

				validation.Start("Descent");
				if (!EntryDescent.HasValue && !ValidateAsType3Font) validation.ReportMissingRequiredEntry();

				validation.Start("Leading"); _ = EntryLeading;
				validation.Start("CapHeight"); _ = EntryCapHeight;
				validation.Start("XHeight"); _ = EntryXHeight;

				validation.Start("StemV");
				if (!EntryStemV.HasValue && !ValidateAsType3Font) validation.ReportMissingRequiredEntry();

				validation.Start("StemH"); _ = EntryStemH;
				validation.Start("AvgWidth"); _ = EntryAvgWidth;
				validation.Start("MaxWidth"); _ = EntryMaxWidth;
				validation.Start("MissingWidth"); _ = EntryMissingWidth;

				validation.Start("FontFile");
				var ff = EntryFontFile;
				if (ff != null) {
					// Embedded font streams must be referenced indirectly. A null Ref means the
					// stream sits inline, which is reported, yet the stream is still validated.
					if (ff.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject();
					ff.Validate(validation);
				}

				validation.Start("FontFile2");
				var ff2 = EntryFontFile2;
				if (ff2 != null) {
					if (ff2.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject();
					ff2.Validate(validation);
				}

				validation.Start("FontFile3");
				var ff3 = EntryFontFile3;
				if (ff3 != null) {
					if (ff3.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject();
					ff3.Validate(validation);
				}

				validation.Start("CharSet"); _ = EntryCharSet;

				validation.Start("Style");
				var sty = EntryStyle;
				// Style and FD are validated only when present, with no Type3 difference.
				if (sty != null) sty.Validate(validation);

				validation.Start("Lang"); _ = EntryLang;

				validation.Start("FD");
				var Fd = EntryFD;
				if (Fd != null) Fd.Validate(validation);

				validation.Start("CIDSet");
				var cid = EntryCIDSet;
				if (cid != null) {
					// CIDSet gets the same rule as the font files: it must be indirect, and it is
					// validated either way.
					if (cid.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject();
					cid.Validate(validation);
				}
			} catch (Exception ex) {
				// Any exception is reported against this element instead of propagating, so
				// entries after the point of failure go unchecked.
				validation.ReportException(this, ex);
			} finally {
				// Both steps run on every exit path, including the early return and the exception
				// path.
				ValidationContext = null;
				validation.Finish(this);
			}
		}
		/// <summary>
		/// Type, FontName, FontStretch and Lang are handled as PDF names, FontFamily and CharSet as
		/// strings, and FontWeight and Flags as integers.
		/// </summary>
		public string EntryType {
			get { return GetName("Type"); }
			set { SetName("Type", value); }
		}
		public string EntryFontName {
			get { return GetName("FontName"); }
			set { SetName("FontName", value); }
		}
		public string EntryFontFamily {
			get { return GetString("FontFamily"); }
			set { SetString("FontFamily", value); }
		}
		public string EntryFontStretch {
			get { return GetName("FontStretch"); }
			set { SetName("FontStretch", value); }
		}
		public int? EntryFontWeight {
			get { return GetNum("FontWeight"); }
			set { SetNum("FontWeight", value); }
		}
		public int? EntryFlags {
			get { return GetNum("Flags"); }
			set { SetNum("Flags", value); }
		}

		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected RectangleElement mEntryFontBBox;
		public RectangleElement EntryFontBBox {
			get {
				// Lookup happens only while the cache is null, so when the entry is absent the
				// lookup is repeated on every read.
				if (mEntryFontBBox == null) {
					mEntryFontBBox = GetElement<RectangleElement>("FontBBox");
				}
				return mEntryFontBBox;
			}
			set {
				// The field takes whatever SetElement returns, keeping the cache in step with the
				// dictionary.
				mEntryFontBBox = SetElement("FontBBox", false, null, value);
			}
		}
		/// <summary>
		/// Metrics are nullable doubles, and an absent entry reads as null, which Validate treats
		/// as missing for the required ones.
		/// </summary>
		public double? EntryItalicAngle {
			get { return GetReal("ItalicAngle"); }
			set { SetReal("ItalicAngle", value); }
		}
		public double? EntryAscent {
			get { return GetReal("Ascent"); }
			set { SetReal("Ascent", value); }
		}
		public double? EntryDescent {
			get { return GetReal("Descent"); }
			set { SetReal("Descent", value); }
		}
		public double? EntryLeading {
			get { return GetReal("Leading"); }
			set { SetReal("Leading", value); }
		}
		public double? EntryCapHeight {
			get { return GetReal("CapHeight"); }
			set { SetReal("CapHeight", value); }
		}
		public double? EntryXHeight {
			get { return GetReal("XHeight"); }
			set { SetReal("XHeight", value); }
		}
		public double? EntryStemV {
			get { return GetReal("StemV"); }
			set { SetReal("StemV", value); }
		}
		public double? EntryStemH {
			get { return GetReal("StemH"); }
			set { SetReal("StemH", value); }
		}
		public double? EntryAvgWidth {
			get { return GetReal("AvgWidth"); }
			set { SetReal("AvgWidth", value); }
		}
		public double? EntryMaxWidth {
			get { return GetReal("MaxWidth"); }
			set { SetReal("MaxWidth", value); }
		}
		public double? EntryMissingWidth {
			get { return GetReal("MissingWidth"); }
			set { SetReal("MissingWidth", value); }
		}

		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected EmbeddedFontStreamElement mEntryFontFile;
		public EmbeddedFontStreamElement EntryFontFile {
			get {
				if (mEntryFontFile == null) {
					// FontFile, FontFile2, FontFile3 and CIDSet pass true as the extra argument to
					// both GetElement and SetElement. These are the same entries that Validate
					// requires to be indirect.
					mEntryFontFile = GetElement<EmbeddedFontStreamElement>("FontFile", true);
				}
				return mEntryFontFile;
			}
			set {
				mEntryFontFile = SetElement("FontFile", true, null, value);
			}
		}
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected EmbeddedFontStreamElement mEntryFontFile2;
		public EmbeddedFontStreamElement EntryFontFile2 {
			get {
				if (mEntryFontFile2 == null) {
					mEntryFontFile2 = GetElement<EmbeddedFontStreamElement>("FontFile2", true);
				}
				return mEntryFontFile2;
			}
			set {
				mEntryFontFile2 = SetElement("FontFile2", true, null, value);
			}
		}
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected EmbeddedFontStreamElement mEntryFontFile3;
		public EmbeddedFontStreamElement EntryFontFile3 {
			get {
				if (mEntryFontFile3 == null) {
					mEntryFontFile3 = GetElement<EmbeddedFontStreamElement>("FontFile3", true);
				}
				return mEntryFontFile3;
			}
			set {
				mEntryFontFile3 = SetElement("FontFile3", true, null, value);
			}
		}

		public string EntryCharSet {
			get { return GetString("CharSet"); }
			set { SetString("CharSet", value); }
		}

		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected Element mEntryStyle;
		public Element EntryStyle {
			get {
				if (mEntryStyle == null) {
					mEntryStyle = GetElement<Element>("Style");
				}
				return mEntryStyle;
			}
			set {
				mEntryStyle = SetElement("Style", false, null, value);
			}
		}

		public string EntryLang {
			get { return GetName("Lang"); }
			set { SetName("Lang", value); }
		}

		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected Element mEntryFD;
		public Element EntryFD {
			get {
				if (mEntryFD == null) {
					mEntryFD = GetElement<Element>("FD");
				}
				return mEntryFD;
			}
			set {
				mEntryFD = SetElement("FD", false, null, value);
			}
		}

		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected StreamElement mEntryCIDSet;
		public StreamElement EntryCIDSet {
			get {
				if (mEntryCIDSet == null) {
					mEntryCIDSet = GetElement<StreamElement>("CIDSet", true);
				}
				return mEntryCIDSet;
			}
			set {
				mEntryCIDSet = SetElement("CIDSet", true, null, value);
			}
		}
		#endregion
		#region Other
		/// <summary>
		/// See <see cref="WebAlvetor.ABCpdf13.Elements.Element">Element</see>.
		/// </summary>
		public override void ClearCache() {
			// All seven cached element fields are reset so the next read reloads from the
			// dictionary, and any new cached entry must be added here too.
			base.ClearCache();
			mEntryFontBBox = null;
			mEntryFontFile = null;
			mEntryFontFile2 = null;
			mEntryFontFile3 = null;
			mEntryStyle = null;
			mEntryFD = null;
			mEntryCIDSet = null;
		}
		#endregion
	}
}
