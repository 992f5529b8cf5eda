using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Text;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;
using System.Diagnostics;
using System.Windows;

namespace WebAlvetor.ABCpdf14.Objects {
	/// <summary>
	/// A specific font as used in the document.
	/// </summary>
	[Category("Component")]
	[Description("A specific font as used in the document.")]
	public class FontObject : IndirectObject, IEquatable<FontObject> {
		internal sealed class FontObjMetrics : FontObjMetricsBase<XRune, XTuple<XRune, XRune>> {
			public override XRune ToRune(char ch) {
				return new XRune(ch);
			}
			public override XRune ToRune(int value) {
				return new XRune(value);
			}
			public override XRune ToRune(char high, char low) {
				return new XRune(high, low);
			}
			public override int GetRuneValue(XRune rune) {
				return rune.Value;
			}
			public override bool RuneIsChar(XRune rune) {
				return WRune.IsChar(rune.Value);
			}
			public override bool RuneToChar(XRune rune, out char ch) {
				return WRune.ToChar(rune.Value, out ch);
			}
			public override XTuple<XRune, XRune> ToRunePair(XRune v0, XRune v1) {
				return new XTuple<XRune, XRune>(v0, v1);
			}
			public override XTuple<XRune, XRune> ToRunePair(char v0, char v1) {
				XRune tr0 = new XRune(v0);
				XRune tr1 = new XRune(v1);
				return new XTuple<XRune, XRune>(tr0, tr1);
			}
			public override XTuple<XRune, XRune> ToRunePair(int v0, int v1) {
				XRune tr0 = new XRune(v0);
				XRune tr1 = new XRune(v1);
				return new XTuple<XRune, XRune>(tr0, tr1);
			}
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private VerticalMetrics mVerticalMetrics;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string mBaseFont;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal FontObjMetrics mMetrics = new FontObjMetrics();

		internal FontObject(NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects) {}

		internal string GetTextContentStream(string text, XPoint pos, XRect rect, XTextStyle style, double rightMargin, XRect outBounds, out string outErr) {
			// Invariant formatting keeps the right margin's decimal separator a period whatever
			// the current culture, so the native parser reads the same number.
			NumberFormatInfo lInfo = NumberFormatInfo.InvariantInfo;
			// Arguments are packed as one space-separated string followed directly by the text;
			// lArg.Length tells the native side where the arguments end and the text begins, so
			// the text needs no escaping.
			string lArg = string.Format("{0} {1} {2} {3} {4}",
				pos.mPoint.AddressString,
				rect.mRect.AddressString,
				style.mStyle.AddressString,
				rightMargin.ToString(lInfo),
				outBounds.mRect.AddressString);
			string lRet = mIndirectObject.InvokeMethod(ObjectMethod.TextContent, lArg.Length, 0, lArg + text);

			// Keep the managed wrappers alive until the native call has returned, because only
			// their address strings were passed and the collector could otherwise finalize the
			// native objects while they are still in use.
			GC.KeepAlive(this);
			GC.KeepAlive(pos);
			GC.KeepAlive(rect);
			GC.KeepAlive(style);
			GC.KeepAlive(outBounds);

			// The native call signals failure by returning text that starts with the
			// eight-character marker "ABCERROR"; the rest after the marker is the message handed
			// back through outErr, and the method then returns null.
			if (lRet != null && lRet.StartsWith("ABCERROR", StringComparison.Ordinal)) {
				outErr = lRet.Substring(8);
				return null;
			}
			outErr = null;
			return lRet;
		}

		internal static FontObject[] MakeArray(int[] inIDs, ObjectSoup inObjects) {
			return MakeArray<FontObject>(inIDs, inObjects);
		}

		/// <summary>
		/// Test whether the two FontObjects are the same.
		/// </summary>
		[Category("Settings")]
		[Description("Test whether the two FontObjects are the same.")]
		public bool Equals(FontObject other) {
			return base.Equals(other);
		}

		/// <summary>
		/// The font writing mode.
		/// </summary>
		[Category("Settings")]
		[Description("The font writing mode.")]
		public WritingModeType WritingMode { get { return XUtils.KeepAlive(this, mIndirectObject.Vertical) ? WritingModeType.Vertical : WritingModeType.Horizontal; } }

		/// <summary>
		/// The font writing mode type.
		/// </summary>
		[Category("Settings")]
		[Description("The font writing mode type.")]
		public enum WritingModeType {
			/// <summary>
			/// Horizontal writing mode.
			/// </summary>
			[Category("Settings")]
			[Description("Horizontal writing mode.")]
			Horizontal = 0,

			/// <summary>
			/// Vertical writing mode.
			/// </summary>
			[Category("Settings")]
			[Description("Vertical writing mode.")]
			Vertical = 1
		}

		/// <summary>
		/// The support for encoding text.
		/// </summary>
		[Category("Settings")]
		[Description("The support for encoding text.")]
		public enum EncodingSupport {
			/// <summary>
			/// Encode all text.
			/// </summary>
			[Category("Settings")]
			[Description("Encode all text.")]
			All = 0,

			/// <summary>
			/// Encode nothing if any character is not included in the font.
			/// </summary>
			[Category("Settings")]
			[Description("Encode nothing if any character is not included in the font.")]
			NoneIfAnyNotSupported = 1,

			/// <summary>
			/// Encode up to and excluding the first character not included in the font.
			/// </summary>
			[Category("Settings")]
			[Description("Encode up to and excluding the first character not included in the font.")]
			SupportedPrefix = 2
		}

		/// <summary>
		/// Encode text for use with PDF text operators.
		/// </summary>
		/// <param name="text">Text to encode.</param><param name="support">Whether to try and take advantage of font support.</param>
		[Category("Operation")]
		[Description("Encode text for use with PDF text operators.")]
		public string EncodeText(string text, EncodingSupport support) {
			int lIDCount;
			return EncodeText(text, support, out lIDCount);
		}

		/// <summary>
		/// Encode text for use with PDF text operators. The outCount is the number of characters encoded and outText is encoded almost in a form suitable for use with PDF text operators. Name encoded characters will still be in the form NAME. This can then be passed to ResolveNames to get a final encoded string.
		/// </summary>
		/// <param name="text">Text to encode.</param><param name="support">Whether to try and take advantage of font support.</param><param name="outCount">The number of characters encoded.</param>
		/// <returns>The encoded text.</returns>
		/// <example>
		/// <code>
		/// int count;
		/// string output = theFont.EncodeText("hello", FontObject.EncodingSupport.NoneIfAnyNotSupported, out count);
		/// </code>
		/// </example>
		[Category("Operation")]
		[Description("Encode text for use with PDF text operators.")]
		public string EncodeText(string text, EncodingSupport support, out int outCount) {
			// Null input gives a null result with a zero count rather than calling into native
			// code.
			if (text == null) {
				outCount = 0;
				return null;
			}
			string lRes = mIndirectObject.InvokeMethod(ObjectMethod.EncodeText, 0, (int)support, text);

			GC.KeepAlive(this);

			// A null result from the native call is treated as an allocation failure, not as empty
			// output.
			if (lRes == null)
				throw new OutOfMemoryException(XShared.NoResultMessage);
			// The native result is expected as a count, a space, then a bracketed string such as
			// "5 (hello)"; the count is parsed from before the first space.
			int lPos = lRes.IndexOf(' ');
			if (lPos < 0)
				throw PDFException.Create(Branding.ERR_10);
			outCount = int.Parse(lRes.Substring(0, lPos), NumberFormatInfo.InvariantInfo);
			// The encoded string starts at the first '(' (literal) or '<' (hex), and ends at the
			// last matching closer, so brackets inside the string do not cut it short; for "5
			// <0048>" this yields "<0048>".
			lPos = lRes.IndexOfAny(new char[] { '(', '<' });
			if (lPos < 0)
				throw PDFException.Create(Branding.ERR_10);
			int lEndPos = lRes.LastIndexOf(lRes[lPos] != '<' ? ')' : '>');
			if (lEndPos < 0)
				throw PDFException.Create(Branding.ERR_10);
			return lRes.Substring(lPos, lEndPos + 1 - lPos);
		}

		/// <summary>
		/// Subset a previously embedded font. The embedding will be modified to include only those characters already encoded by this object. This method is rarely used. AddText or EncodeText are better, and can be used to both encode and subset in one operation.
		/// </summary>
		/// <returns>Success.</returns>
		[Category("Operation")]
		[Description("Subset a previously embedded font.")]
		public bool Subset() {
			// The native subset is tried first; only when it fails is the font treated as CFF and
			// subset from the text already encoded, using encodings rather than Unicode.
			bool lSuccess = XUtils.KeepAlive(this, mIndirectObject.InvokeMethod(ObjectMethod.Subset, 0, 0, null)) == "true";
			string lChars = null;
			if (!lSuccess) {
				CFFFontObject lCFF = CFFFontObject.FromFont(this);
				if (lCFF != null) {
					lChars = this.Doc.GetInfo(ID, "Text");
					lSuccess = lCFF.Subset(lChars, CFFFontObject.TextType.Encodings);
				}
			}
			// The ToUnicode map is always rebuilt after subsetting, even if subsetting failed;
			// lChars stays null unless the CFF branch ran, in which case SubsetToUnicode fetches
			// the text itself.
			SubsetToUnicode(lChars);
			return lSuccess;
		}

		/// <summary>
		/// Subset a previously embedded font to include only those characters in the provided string.
		/// </summary>
		/// <param name="characters">Characters the subset should include.</param>
		/// <returns>Success.</returns>
		[Category("Operation")]
		[Description("Subset a previously embedded font to include only those characters in the provided string.")]
		public bool Subset(string characters) {
			// Mode 1 tells the native subset to use the given Unicode characters; the CFF fallback
			// is given the same characters as Unicode text.
			bool lSuccess = XUtils.KeepAlive(this, mIndirectObject.InvokeMethod(ObjectMethod.Subset, 0, 1, characters)) == "true";

			if (!lSuccess) {
				CFFFontObject lCFF = CFFFontObject.FromFont(this);
				if (lCFF != null)
					lSuccess = lCFF.Subset(characters, CFFFontObject.TextType.Unicode);
			}
			return lSuccess;
		}

		/// <summary>
		/// Subset a previously embedded font to include only those glyphs with matching IDs.
		/// </summary>
		/// <param name="glyphs">Glyph IDs the subset should include.</param>
		/// <returns>Success.</returns>
		[Category("Operation")]
		[Description("Subset a previously embedded font to include only those glyphs with matching IDs.")]
		public bool Subset(int[] glyphs) {
			// Glyph IDs are sent as one space-separated list, for example { 3, 17, 42 } becomes "3
			// 17 42", under mode 2.
			StringBuilder lGlyphs = new StringBuilder();
			foreach (int id in glyphs) {
				if (lGlyphs.Length > 0)
					lGlyphs.Append(' ');
				lGlyphs.Append(id.ToString());
			}
			return XUtils.KeepAlive(this, mIndirectObject.InvokeMethod(ObjectMethod.Subset, 0, 2, lGlyphs.ToString())) == "true";
		}

		/// <summary>
		/// Replace the ToUnicode stream with one built only from the given characters. Returns
		/// false when there is no ToUnicode stream, or when the new compressed stream would not be
		/// smaller, leaving the old map in place.
		/// </summary>
		internal bool SubsetToUnicode(string chars) {
			StreamObject lToUnicode = ResolveObj(Atom.GetItem(Atom, "ToUnicode")) as StreamObject;
			if (lToUnicode == null)
				return false;
			
			if (chars == null)
				chars = this.Doc.GetInfo(ID, "Text");

			// Simple fonts are built with single-byte codes and composite fonts with two-byte
			// codes, which is why the flag is the negation of IsComposite.
			StringBuilder bld = ToUnicodeBuilder.MakeToUnicode(chars, EncodingToChar, EncodingToString, !IsComposite);
			StreamObject newToUnicode = new StreamObject(Soup);
			newToUnicode.SetText(bld.ToString());
			newToUnicode.CompressFlate();

			// Keeping the old map when the new one is no smaller means this step never grows the
			// file.
			if (newToUnicode.Length >= lToUnicode.Length)
				return false;
			Atom.SetItem(Atom, "ToUnicode", new RefAtom(newToUnicode));
			return true;
		}

		/// <summary>
		/// Attempt to regenerate a ToUnicode map, either because one is missing or to remove invalid entries.
		/// </summary>
		/// <returns>Success.</returns>
		[Category("Operation")]
		[Description("Attempt to regenerate a ToUnicode map.")]
		public bool RegenerateToUnicode() {
			return XUtils.KeepAlive(this, mIndirectObject.InvokeMethod(ObjectMethod.RegenerateToUnicode, 0, 0, null)) == "true";
		}

		internal bool RegenerateNames() {
			return XUtils.KeepAlive(this, mIndirectObject.InvokeMethod(ObjectMethod.RegenerateNames, 0, 0, null)) == "true";
		}

		/// <summary>
		/// Whether the font contains an embedded subset.
		/// </summary>
		[Category("Settings")]
		[Description("Whether the font contains an embedded subset.")]
		public bool IsSubset { get { return ObjectUtils.FontNameIsSubset(GetInfo("BaseFont")); } }

		/// <summary>
		/// The PostScript name of the font.
		/// </summary>
		[Category("Settings")]
		[Description("The PostScript name of the font.")]
		public string BaseFont { get {
				// The name is cached on first read; later changes to the BaseFont entry are not
				// seen by this property.
				if (mBaseFont != null)
					return mBaseFont;
				string lBaseFont = GetInfo("BaseFont");
				// A subset font name carries a seven-character tag prefix (six letters and a plus
				// sign), which is stripped so the cached name is the plain PostScript name.
				mBaseFont = ObjectUtils.FontNameIsSubset(lBaseFont) ? lBaseFont.Substring(7) : lBaseFont;
				return mBaseFont;
			} }

		/// <summary>
		/// Whether to exlude invalid glyphs from our lookup tables. When fonts are subsetted the glyphs in the tables may be rendered invalid because they are not used. By default we attempt to detect such glyphs and exclude them from any operations or font properties. 
		/// </summary>
		[Category("Settings")]
		[Description("Whether to exlude invalid glyphs from our lookup tables. When fonts are subsetted the glyphs in the tables may be rendered invalid because they are not used. By default we attempt to detect such glyphs and exclude them from any operations or font properties. ")]
		public bool CheckGlyphs {
			get { return mMetrics.ChecksGlyphs; }
			set { mMetrics.ChecksGlyphs = value; }
		}

		/// <summary>
		/// Metrics are loaded once and reused; every mapping and width property calls this first so
		/// it sees the same tables.
		/// </summary>
		private void LoadMetrics() {
			if (mMetrics.AreLoaded)
				return;
			mMetrics.LoadMetrics(FontObjMetricsC.LoadFlags.LoadDefaultWidth | FontObjMetricsC.LoadFlags.LoadNativeWidths, mObjects.Doc.mDoc, mObjects.mSoup, mIndirectObject);
			GC.KeepAlive(mObjects);
			GC.KeepAlive(this);
		}
		/// <summary>
		/// Kernings load separately from the other metrics, only when Kernings is first read.
		/// </summary>
		private void LoadKernings() {
			if (mMetrics.KerningsAreLoaded)
				return;
			mMetrics.LoadKernings(FontObjMetricsC.LoadFlags.LoadDefaultWidth | FontObjMetricsC.LoadFlags.LoadNativeWidths, mObjects.Doc.mDoc, mObjects.mSoup, mIndirectObject);
			GC.KeepAlive(mObjects);
			GC.KeepAlive(this);
		}

		/// <summary>
		/// The unicode to glyph mapping table for all the characters in the font.
		/// </summary>
		[Category("Settings")]
		[Description("The unicode to glyph mapping table for all the characters in the font.")]
		public IDictionary<char, char> CharToEncoding { get { LoadMetrics(); return mMetrics.mCharToEncoding; } }

		/// <summary>
		/// The glyph to unicode mapping table for all the characters in the font.
		/// </summary>
		[Category("Settings")]
		[Description("The glyph to unicode mapping table for all the characters in the font.")]
		public IDictionary<char, char> EncodingToChar { get { LoadMetrics(); return mMetrics.mEncodingToChar; } }

		/// <summary>
		/// The glyph to unicode string mapping table for all the characters in the font that contain one. This should be viewed as a supplement and an override for the GlyphToUnicode and UnicodeToGlyph mappings.
		/// </summary>
		[Category("Settings")]
		[Description("The glyph to unicode string mapping table for all the characters in the font that contain one. This should be viewed as a supplement and an override for the GlyphToUnicode and UnicodeToGlyph mappings.")]
		public IDictionary<char, string> EncodingToString { get { LoadMetrics(); return mMetrics.mEncodingToString; } }

		/// <summary>
		/// The character widths in thousandths of a unit for all the characters in the font.
		/// </summary>
		[Category("Settings")]
		[Description("The character widths in thousandths of a unit for all the characters in the font.")]
		public IDictionary<char, int> Widths { get { LoadMetrics(); return mMetrics.CharWidths; } }

		/// <summary>
		/// The character widths in thousandths of a unit for characters in the font. These values are indexed by native character code. If there is no entry for a particular character you should use the DefaultWidth.
		/// </summary>
		[Category("Settings")]
		[Description("The character widths in thousandths of a unit for characters in the font. These values are indexed by native character code. If there is no entry for a particular character you should use the DefaultWidth.")]
		public IDictionary<int, int> NativeWidths { get { LoadMetrics(); return mMetrics.mNativeWidths; } }

		/// <summary>
		/// The default character width in thousandths of a unit for any character which does not have a defined width.
		/// </summary>
		[Category("Settings")]
		[Description("The default character width in thousandths of a unit for any character which does not have a defined width.")]
		public int DefaultWidth { get { LoadMetrics(); return mMetrics.mDefaultWidth; } }

		/// <summary>
		/// The character widths in thousandths of a unit for all the characters in the font.
		/// </summary>
		[Category("Settings")]
		[Description("The character widths in thousandths of a unit for all the characters in the font.")]
		public IDictionary<XRune, int> RuneWidths { get { LoadMetrics(); return mMetrics.mWidths; } }

		/// <summary>
		/// The kerning values in thousandths of a unit for all kerning character pairs in the font.
		/// </summary>
		[Category("Settings")]
		[Description("The kerning values in thousandths of a unit for all kerning character pairs in the font.")]
		public IDictionary<XTuple<XRune, XRune>, int> Kernings {
			get {
				LoadKernings();
				return mMetrics.mKernings;
			}
		}

		public struct VerticalMetric {
			public Vector Position;
			public Vector Displacement;
		}

		/// <summary>
		/// Get the vertical metrics for a character indexed by native character code. Vertical metrics are only used when the IsVertical property is true.
		/// </summary>
		[Category("Settings")]
		[Description("Get the vertical metrics for a character indexed by native character code. Vertical metrics are only used when the IsVertical property is true.")]
		public VerticalMetric GetVerticalMetric(int code) {
			// Vertical metrics are created lazily on first use and reused for every later code.
			if (mVerticalMetrics == null)
				mVerticalMetrics = new VerticalMetrics(this);
			return mVerticalMetrics.GetMetric(code);
		}
		/// <summary>
		/// The bounding box for the glyphs in this font.
		/// </summary>
		[Category("Settings")]
		[Description("The bounding box for the glyphs in this font.")]
		public XRect FontBBox { get { return new XRect(Doc.GetInfo(ID, "BBox")); } }

		/// <summary>
		/// The line spacing for the glyphs in this font.
		/// </summary>
		[Category("Settings")]
		[Description("The line spacing for the glyphs in this font.")]
		public int FontLineSpacing {
			// Missing or unparsable values give zero rather than an exception, as TryParse leaves
			// the result at zero.
			get { int lRes; int.TryParse(Doc.GetInfo(ID, "LineSpace"), out lRes); return lRes; }
		}

		/// <summary>
		/// The line gap for the glyphs in this font.
		/// </summary>
		[Category("Settings")]
		[Description("The line gap for the glyphs in this font.")]
		public int FontLineGap {
			get { int lRes; int.TryParse(Doc.GetInfo(ID, "LineGap"), out lRes); return lRes; }
		}

		/// <summary>
		/// The ascent for the glyphs in this font.
		/// </summary>
		[Category("Settings")]
		[Description("The ascent for the glyphs in this font.")]
		public int FontAscent {
			get { int lRes; int.TryParse(Doc.GetInfo(ID, "Ascent"), out lRes); return lRes; }
		}

		/// <summary>
		/// The descent for the glyphs in this font.
		/// </summary>
		[Category("Settings")]
		[Description("The descent for the glyphs in this font.")]
		public int FontDescent {
			get { int lRes; int.TryParse(Doc.GetInfo(ID, "Descent"), out lRes); return lRes; }
		}

		/// <summary>
		/// The ascender for the glyphs in this font.
		/// </summary>
		[Category("Settings")]
		[Description("The ascender for the glyphs in this font.")]
		public int FontAscender {
			get { int lRes; int.TryParse(Doc.GetInfo(ID, "ParsedAscender"), out lRes); return lRes; }
		}

		/// <summary>
		/// The descender for the glyphs in this font.
		/// </summary>
		[Category("Settings")]
		[Description("The descender for the glyphs in this font.")]
		public int FontDescender {
			get { int lRes; int.TryParse(Doc.GetInfo(ID, "ParsedDescender"), out lRes); return lRes; }
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal int CIDType2SpaceCharID {
			get {
				int lRes; int.TryParse(Doc.GetInfo(ID, "CIDSpaceID"), out lRes); return lRes;
			}
		}

		/// <summary>
		/// Whether the font is a complex composite font.
		/// </summary>
		[Category("Settings")]
		[Description("Whether the font is a complex composite font.")]
		public bool IsComposite {
			get { return XUtils.KeepAlive(this, ObjectUtils.FontObjIsComposite(mIndirectObject)); }
		}

		/// <summary>
		/// Whether the font is a descendent of a complex composite font.
		/// </summary>
		[Category("Settings")]
		[Description("Whether the font is a descendent of a complex composite font.")]
		public bool IsDescendent {
			get {
				string lSubType = Atom.GetName(Resolve(Atom.GetItem(Atom, "Subtype")));
				return lSubType == XShared.CIDFontType0 || lSubType == "CIDFontType2";
			}
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal int Descendent {
			get { return XUtils.KeepAlive(this, ObjectUtils.GetFontObjDescendent(mIndirectObject)); }
			// The entry is cleared before the new reference is written so any previous value is
			// removed first.
			set { SetInfo("Descendent", string.Empty); SetInfoInt("Descendent", value); }
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal int FontDescriptor {
			get {
				return Doc.GetInfoInt(Descendent, "FontDescriptor");
			}
			set {
				Doc.SetInfo(Descendent, "FontDescriptor", value);
			}
		}
		/// <summary>
		/// Whether the font is a complex composite glyph encoded identity font.
		/// </summary>
		[Category("Settings")]
		[Description("Whether the font is a complex composite glyph encoded identity font.")]
		public bool IsIdentity {
			get {
				string lEncoding = GetInfo("Encoding");
				return lEncoding == "Identity-H" || lEncoding == "Identity-V";
			}
		}

		/// <summary>
		/// Font Descriptor Flags Enumeration.
		/// </summary>
		[Category("Settings")]
		[Description(">Font Descriptor Flags Enumeration.")]
		[Flags]
		public enum FontFlags {
			Empty = 0,
			FixedPitch = 1,
			Serif = 2,
			Symbolic = 4,
			Script = 8,
			Nonsymbolic = 32,
			Italic = 64,
			AllCap = 65536,
			SmallCap = 131072,
			ForceBold = 262144
		}

		/// <summary>
		/// The Font Descriptor Flags entry.
		/// </summary>
		[Category("Settings")]
		[Description("The Font Descriptor Flags entry.")]
		public FontFlags Flags {
			get { return (FontFlags) Doc.GetInfoInt(FontDescriptor, "Flags"); }
			set { Doc.SetInfo(FontDescriptor, "Flags", ((int) value).ToString()); }
		}

		/// <summary>
		/// Whether the font is for vertical writing.
		/// </summary>
		[Category("Settings")]
		[Description("Whether the font is for vertical writing.")]
		public bool IsVertical {
			get { return XUtils.KeepAlive(this, ObjectUtils.FontObjIsVertical(mIndirectObject)); }
		}

		/// <summary>
		/// Search for and automatically embed a font file into this font object. System fonts are searched as well as any dynamic fonts so they can be distributed privately with the application. Fonts can be renamed using the Doc.Font.Map property.
		/// </summary>
		/// <returns>Success.</returns>
		/// <example><code>
		/// Doc theDoc = new Doc();
		/// theDoc.Rect.String = @"0 0 100 50";
		/// theDoc.Font.EmbedMode = EmbedModeType.Never;
		/// theDoc.AddText("Hello");
		/// theDoc.Save(Server.MapPath("test1.pdf"));
		/// theDoc.Clear();
		/// theDoc.AddText("Hello");
		/// theDoc.Save(Server.MapPath("test2.pdf"));
		/// </code></example>
		[Category("Operation")]
		[Description(">Search for and automatically embed a font file into this font object.")]
		public bool EmbedFont() {
			string lBaseFont = BaseFont;
			string lFont = lBaseFont;
			// Style suffixes are stripped so the search finds the base family; only the first
			// matching suffix is removed, and "-BoldItalic" comes before "-Bold" so that it is
			// removed whole.
			foreach (string lTest in new string[] { "-Italic", @"-BoldItalic", "-Bold", ",Italic", ",BoldItalic", ",Bold" }) {
				if (lFont.EndsWith(lTest, StringComparison.Ordinal)) {
					lFont = lFont.Substring(0, lFont.Length - lTest.Length);
					break;
				}
			}

			// Composite fonts are embedded with Unicode coverage and simple fonts with Latin
			// coverage.
			int lID = this.Doc.EmbedFont(lFont, IsComposite ? LanguageType.Unicode : LanguageType.Latin);

			// If no matching font file is found, fall back to a standard core font substitute, but
			// only for fonts using the built-in WinAnsi encoding or already holding a subset.
			if (lID == 0) {
				string lCoreFont = FontUtils.FindBase14SubstituteFont(FontUtils.ExpandAbbreviatedNames(lBaseFont));
				if (!string.IsNullOrEmpty(lCoreFont)) {
					bool lInternal = Doc.GetInfo(ID, "Internal") == "WinAnsiEncoding";
					bool lSubset = Doc.GetInfo(ID, "Subset") != string.Empty;
					if (lInternal || lSubset) {
						lID = lCoreFont != null ? this.Doc.EmbedFont(lCoreFont, LanguageType.Latin) : 0;
						if (lID != 0) {
							Doc.SetInfo(ID, "BaseFont", Doc.GetInfo(lID, "BaseFont"));
							Doc.SetInfo(ID, "Encoding", Doc.GetInfo(lID, "Encoding"));
							// Widths, box and subset data are copied only for a font that was not
							// a subset, since a subset keeps its own.
							if (!lSubset) {
								Doc.SetInfo(ID, "Widths", Doc.GetInfo(lID, "Widths"));
								Doc.SetInfo(ID, "BBox", Doc.GetInfo(lID, "BBox"));
								Doc.SetInfo(ID, "Subset", Doc.GetInfo(lID, "Subset"));
							}
						}
					}
				}
			}

			if (lID == 0)
				return false;
			// Embedding changes the font, so cached content analysis is cleared before the result
			// is inspected.
			Doc.ObjectSoup.Catalog.ClearContentAnalysis();
			FontObject lFontObject = (FontObject) Doc.ObjectSoup[lID];
			// The embed may have updated this very object in place, in which case the work is
			// done.
			if (lFontObject.ID == ID)
				return true;

			// Descriptor details can only be carried across when both fonts have the same
			// descendent subtype.
			string lDescendentType = Doc.GetInfo(Descendent, "Subtype");
			if (lDescendentType != Doc.GetInfo(lFontObject.Descendent, "Subtype"))
				return false;

			int lFDO = Doc.GetInfoInt(Descendent, "FontDescriptor");
			int lNewFDO = Doc.GetInfoInt(lFontObject.Descendent, "FontDescriptor");
			// When both have descriptors, selected metrics are copied into this font's descriptor
			// and the name is kept as this font's own BaseFont; when only the new font has one,
			// this font points at it.
			if (lFDO != 0 && lNewFDO != 0) {
				Doc.SetInfo(lFDO, "Flags", Doc.GetInfo(lNewFDO, "Flags"));
				Doc.SetInfo(lFDO, "StemV", Doc.GetInfo(lNewFDO, "StemV"));
				Doc.SetInfo(lFDO, "XHeight", Doc.GetInfo(lNewFDO, "XHeight"));
				Doc.SetInfo(lFDO, "FontName", lBaseFont);
				Doc.SetInfo(lFDO, "BaseFont", lBaseFont);
				return true;
			}
			if (lFDO == 0 && lNewFDO != 0) {
				Doc.SetInfo(Descendent, "FontDescriptor", lNewFDO);
				return true;
			}
			return false;
		}

		/// <summary>
		/// The embedded font file.
		/// </summary>
		[Category("Settings")]
		[Description("The embedded font file.")]
		public StreamObject EmbeddedFont {
			get {
				Doc lDoc = Doc;
				int lID = ObjectUtils.GetFontObjEmbeddedFont(lDoc.mDoc, mIndirectObject);
				// Keep the wrapper and document alive until the native lookup has returned.
				GC.KeepAlive(this);
				GC.KeepAlive(lDoc);
				if (lID != 0)
					return Doc.ObjectSoup[lID] as StreamObject;
				return null;
			}
		}

		/// <summary>
		/// Unembed the font if this is a simple operation. Latin based fonts can often be unembedded as a simple and fast operation.
		/// </summary>
		/// <returns>Length of embedded font that would have been saved, or 0 if not possible.</returns>
		[Category("Operation")]
		[Description("Unembed the font if this is a simple operation. Latin based fonts can often be unembedded as a simple and fast operation.")]
		public int UnembedFont() {
			return IsComposite ? UnembedSimpleCompositeFont() : UnembedSimpleFont();
		}

		internal int UnembedSimpleFont() {
			int lRes = 0;

			// Only non-symbolic fonts with one of the three standard Latin encodings, and not
			// named with an -Italic or -Bold suffix, are unembedded; anything else returns zero.
			if ((Flags & FontFlags.Symbolic) == 0) {
				string lEncoding = Doc.GetInfo(ID, "Encoding");
				// With no explicit encoding entry, the font's internal encoding is checked
				// instead.
				if (lEncoding == string.Empty)
					lEncoding = Doc.GetInfo(ID, "Internal");
				if (lEncoding == "WinAnsiEncoding" || lEncoding == "MacRomanEncoding" || lEncoding == "StandardEncoding") {
					string lBaseFont = BaseFont;
					if (!lBaseFont.EndsWith("-Italic", StringComparison.Ordinal) && !lBaseFont.EndsWith("-Bold", StringComparison.Ordinal)) {
						lRes = UnembedSimpleFontNoChecks();
					}
				}
			}

			return lRes;
		}

		internal int UnembedSimpleFontNoChecks() {
			int lRes = 0;
			int lFDO = Doc.GetInfoInt(ID, "FontDescriptor");
			//no descriptor means we cannot store the unembedded version
			if (lFDO != 0) {
				string lBaseFont = BaseFont;
				//if it is a subset the parts that are needed will have been embedded as part of the subset
				StreamObject lEmbeddedFont = EmbeddedFont;
				//we can always drop it for a subset
				if (Doc.GetInfo(ID, "Subset") == "true" || lEmbeddedFont != null) {
					// The returned size is the embedded stream's length, or zero when only a
					// subset marker was present.
					if (lEmbeddedFont != null)
						lRes = lEmbeddedFont.Length;
					// A fresh descriptor object of the same type replaces the old one, so the
					// embedded font file is no longer referenced from this font.
					lFDO = Doc.AddObject(Doc.GetInfo(lFDO, "Type"));
					//make an entry but only store a minimal font descriptor
					Doc.SetInfo(ID, "FontDescriptor", lFDO);
					//ensure font name is right
					Doc.SetInfo(ID, "BaseFont", lBaseFont);
					//copy straight across
					Doc.SetInfo(lFDO, "FontName", lBaseFont);
					// Flags, box and italic angle are set to empty values in the new minimal
					// descriptor.
					Doc.SetInfo(lFDO, "Flags", string.Empty);
					Doc.SetInfo(lFDO, "FontBBox", string.Empty);
					Doc.SetInfo(lFDO, "ItalicAngle", string.Empty);
				}
			}
			return lRes;
		}

		internal int UnembedSimpleCompositeFont() {
			int lDescendent = Descendent;
			// Identity-encoded composite fonts are left embedded; other composites are unembedded
			// through their descendent, which must have a descriptor.
			if (lDescendent != 0 && !IsIdentity) {
				FontObject lFontObjectDescendent = Doc.ObjectSoup[lDescendent] as FontObject;
				if (lFontObjectDescendent != null && Doc.GetInfoInt(lDescendent, "FontDescriptor") != 0) {
					// The BaseFont entry is written back with the name minus any subset tag.
					Doc.SetInfo(ID, "BaseFont", BaseFont);
					return lFontObjectDescendent.UnembedSimpleFontNoChecks();
				}
			}
			return 0;
		}

		/// <summary>
		/// Returns the encoding map for the language requested.
		/// </summary>
		public static IDictionary<char, char> GetEncoding(LanguageType type, bool vertical) {
			// Unicode has no single-byte encoding map, so it is rejected.
			if(type == LanguageType.Unicode)
				throw PDFException.Create(Branding.ERR_2);

			IDictionary<char, char> lDic = 	ObjectUtils.GetEncoding(type.ToString(), vertical, false);

			if(lDic == null)
				return null;

			// The map is copied into a sorted list, so callers get their own ordered copy.
			return new SortedList<char, char>(lDic);
		}

		/// <summary>
		/// Returns vetted text that conforms to the language requested.
		/// </summary>
		public static string VetText(LanguageType type, bool vertical, string text) {
			// The default substitution maps spaces, combining marks, controls and format
			// characters to a space, dashes and connectors to a hyphen, quotes to a straight
			// double quote, and anything else to a question mark.
			return VetText(type, vertical, text, delegate(char a) {
				switch (CharUnicodeInfo.GetUnicodeCategory(a)) {
					case UnicodeCategory.SpaceSeparator:
					case UnicodeCategory.SpacingCombiningMark:
					case UnicodeCategory.Control:
					case UnicodeCategory.Format:
						return ' ';
					case UnicodeCategory.DashPunctuation:
					case UnicodeCategory.ConnectorPunctuation:
						return '-';
					case UnicodeCategory.InitialQuotePunctuation:
					case UnicodeCategory.FinalQuotePunctuation:
						return '\"';
					default:
						return '?';
				}
			});
		}

		/// <summary>
		/// Returns vetted text that conforms to the language requested. You provide a substitution routine to handle characters not in the font.
		/// </summary>
		public static string VetText(LanguageType type, bool vertical, string text, Func<char, char> substitute) {
			// A null substitution delegate is rejected before any text is read.
			if (substitute == null)
				throw new NullReferenceException("substitutation delegate cannot be null");
			ObjectUtils.LanguageInfo info = ObjectUtils.LanguageInfo.GetLanguageInfo(type);
			StringBuilder builder = null;
			ObjectUtils.LanguageInfo.Range identity = info.GetIdentity(vertical, false);
			IDictionary<char, char> encoding = info.GetEncoding(vertical, false);
			for (int i = 0; i < text.Length; ++i) {
				char c = text[i];
				// A character passes if it lies inside the language's identity range or has an
				// entry in its encoding map.
				if ((c >= identity.Start && c <= identity.End) || encoding.ContainsKey(c)) {
					// all ok
					if (builder != null)
						builder.Append(c);
				}
				else {
					// its not so we try to substitute it
					char d = substitute(c);
					// A substitute must itself be in the encoding map; one that is only in the
					// identity range is still rejected.
					if (!encoding.ContainsKey(d))
						throw new Exception("invalid substitution done and gave non-existent character");
					else {
						// create builder to handle conversion
						if (builder == null) {
							builder = new StringBuilder(text.Length);
							builder.Append(text, 0, i);
						}
						builder.Append(d);
					}
				}
			}
			return builder != null ? builder.ToString() : text;
		}
	}
}
