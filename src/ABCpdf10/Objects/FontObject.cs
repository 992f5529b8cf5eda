/*
 * Wraps a PDF font dictionary in the native object soup and exposes its metrics, encoding tables
 * and embedding operations. Values are read either through Doc.GetInfo keyed by this object's ID
 * or by calling mIndirectObject directly. Direct native calls are followed by GC.KeepAlive or
 * XUtils.KeepAlive, so the wrapper stays reachable until the call returns. Mapping and width
 * tables come from the mMetrics cache, which LoadMetrics fills on first access. Subsetting tries
 * the native subsetter first and then a CFF route. EmbedFont and UnembedFont rewrite descriptor
 * entries so the font points at, or drops, an embedded font file.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Text;
using WebAlvetor.ABCpdf10.Atoms;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf10.Objects
{
	[Category("Component"), Description("A specific font as used in the document.")]
	public class FontObject : IndirectObject, IEquatable<FontObject>
	{
		/// <summary>
		/// The member's numeric value is cast to int and passed to the native encoder in
		/// EncodeText, so reordering members changes what the native side receives.
		/// </summary>
		[Category("Settings"), Description("The support for encoding text.")]
		public enum EncodingSupport
		{
			/// <summary>
			/// Encode all text.
			/// </summary>
			[Category("Settings"), Description("Encode all text.")]
			All,
			/// <summary>
			/// Encode nothing if any character is not included in the font.
			/// </summary>
			[Category("Settings"), Description("Encode nothing if any character is not included in the font.")]
			NoneIfAnyNotSupported,
			/// <summary>
			/// Encode up to and excluding the first character not included in the font.
			/// </summary>
			[Category("Settings"), Description("Encode up to and excluding the first character not included in the font.")]
			SupportedPrefix,
		}
		/// <summary>
		/// Derived in WritingMode from the native Vertical flag; this type has no setter.
		/// </summary>
		[Category("Settings"), Description("The font writing mode type.")]
		public enum WritingModeType
		{
			/// <summary>
			/// Horizontal writing mode.
			/// </summary>
			[Category("Settings"), Description("Horizontal writing mode.")]
			Horizontal,
			/// <summary>
			/// Vertical writing mode.
			/// </summary>
			[Category("Settings"), Description("Vertical writing mode.")]
			Vertical
		}
		/// <summary>
		/// Each value is 1 shifted by the PDF descriptor bit number minus one. For example, Italic
		/// is PDF bit 7, so it is 1 &lt;&lt; 6 = 64. Bit 5 (value 16) has no member.
		/// </summary>
		[Category("Settings"), Description(">Font Descriptor Flags Enumeration."), Flags]
		public enum FontFlags
		{
			FixedPitch = 1 << 0,
			Serif = 1 << 1,
			Symbolic = 1 << 2,
			Script = 1 << 3,
			Nonsymbolic = 1 << 5,
			Italic = 1 << 6,
			AllCap = 1 << 16,
			SmallCap = 1 << 17,
			ForceBold = 1 << 18
		}
		/// <summary>
		/// Cache of glyph maps, widths and kernings that LoadMetrics and LoadKernings fill in
		/// place; it also stores the CheckGlyphs setting.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal FontObjMetricsForWRune mMetrics = new FontObjMetricsForWRune();
		internal FontObject(NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects)
		{
		}
		internal static FontObject[] MakeArray(int[] inIDs, ObjectSoup inObjects) 
		{
			return MakeArray<FontObject>(inIDs, inObjects);
		}
		[Category("Settings"), Description("Test whether the two FontObjects are the same.")]
		public bool Equals(FontObject other)
		{
			return base.Equals(other);
		}
		/// <summary>
		/// The font writing mode.
		/// </summary>
		[
		Category("Settings"),
		Description("The font writing mode.")
		]
		public WritingModeType WritingMode
		{
			get
			{
				// Any true Vertical value from the native object maps to Vertical; everything else
				// is reported as Horizontal.
				return XUtils.KeepAlive(this, mIndirectObject.Vertical) ? WritingModeType.Vertical : WritingModeType.Horizontal;
			}
		}
		// methods:
		/// <summary>
		/// Encode text for use with PDF text operators.
		/// </summary>
		[Category("Operation"), Description("Encode text for use with PDF text operators.")]
		public string EncodeText(string text, EncodingSupport support)
		{
			int outCount;
			// Encodes the text and discards the character count the native encoder reports.
			return EncodeText(text, support, out outCount);
		}
		/// <summary>
		/// Encode text for use with PDF text operators.
		/// </summary>
		[Category("Operation"), Description("Encode text for use with PDF text operators.")]
		public string EncodeText(string text, EncodingSupport support, out int outCount)
		{
			// A null input returns null with a count of zero and never reaches the native encoder.
			if (text == null)
			{
				outCount = 0;
				return null;
			}
			// The native reply is expected to start with a decimal count followed by a space, and
			// later to contain a bracketed literal or hex string.
			string result = mIndirectObject.InvokeMethod(ObjectMethod.EncodeText, 0, (int)support, text);
			GC.KeepAlive(this);
			if (result == null) {
				// A null reply is reported as an out-of-memory condition, not as a format error.
				throw new OutOfMemoryException(XSharedStrings.cerrOutOfMemoryErrorStr);
			}
			int n1, n2;
			n1 = result.IndexOf(' ');
			if (n1 < 0)
			{
				throw PDFException.Create(XSharedStrings.cerrFontReplyFormat);
			}
			// The count is parsed with invariant culture, so the digits before the first space are
			// read the same way in every locale.
			outCount = int.Parse(result.Substring(0, n1), NumberFormatInfo.InvariantInfo);
			// Finds the first opening bracket; whether it is '(' or '<' decides which closing
			// bracket is searched for next.
			n1 = result.IndexOfAny(new char[] { '(', '<' });
			if (n1 < 0)
			{
				throw PDFException.Create(XSharedStrings.cerrFontReplyFormat);
			}
			// Searches for the last closing bracket, so a literal containing nested brackets stays
			// whole. For example, reply "5 (Hello)" gives outCount 5, n1 at '(' and n2 at the
			// final ')'.
			n2 = result.LastIndexOf(result[n1] != '<' ? ')' : '>');
			if (n2 < 0)
			{
				throw PDFException.Create(XSharedStrings.cerrFontReplyFormat);
			}
			// Returns the span including both brackets; the example reply yields "(Hello)".
			return result.Substring(n1, n2 + 1 - n1);
		}
		/// <summary>
		/// Subset a previously embedded font.
		/// </summary>
		[Category("Operation"), Description("Subset a previously embedded font.")]
		public bool Subset()
		{
			// standard subset
			bool success = (XUtils.KeepAlive(this, mIndirectObject.InvokeMethod(ObjectMethod.Subset, 0, 0, null)) == XSharedStrings.cnVerb_True);
			// Stays null when native subsetting succeeds, and SubsetToUnicode then looks up the
			// encoded characters itself.
			string characters = null;
			// if that failed maybe we can try to fix a CFF font ourselves
			if (!success)
			{
				CFFFontObject cff = CFFFontObject.FromFont(this);
				if (cff != null)
				{
					// The CFF route needs the characters actually used, which are read from the
					// document info for this font ID.
					characters = Doc.GetInfo(ID, XSharedStrings.cnVar_FontEncodedChars);
					success = cff.Subset(characters, CFFFontObject.TextType.Encodings);	
				}
			}
			// remove any ToUnicode guff related to embedded fonts
			SubsetToUnicode(characters);
			// The return value reflects only the subsetting outcome, not whether the ToUnicode map
			// was replaced.
			return success;
		}
		/// <summary>
		/// Subset a previously embedded font to include only those characters in the provided string.
		/// </summary>
		[Category("Operation"), Description("Subset a previously embedded font to include only those characters in the provided string.")]
		public bool Subset(string characters)
		{
			// standard subset
			bool success = (XUtils.KeepAlive(this, mIndirectObject.InvokeMethod(ObjectMethod.Subset, 0, 1, characters)) == XSharedStrings.cnVerb_True);
			// if that failed maybe we can try to fix a CFF font ourselves
			if (!success)
			{
				CFFFontObject cff = CFFFontObject.FromFont(this);
				if (cff != null)
				{
					// Unlike the parameterless overload, this passes caller text as Unicode rather
					// than encoded characters, and it does not rebuild the ToUnicode map.
					success = cff.Subset(characters, CFFFontObject.TextType.Unicode);	
				}
			}
			return success;
		}
		/// <summary>
		/// Rebuilds the font's ToUnicode stream from the characters in use and swaps it in only
		/// when the result is smaller. Returns false when the font has no ToUnicode stream or when
		/// the rebuilt stream is not shorter.
		/// </summary>
		internal bool SubsetToUnicode(string chars)
		{
			StreamObject original_unicode = ResolveObj(Atom.GetItem(Atom, XSharedStrings.cnKey_ToUnicode)) as StreamObject;
			if (original_unicode == null)
				return false;
			if (chars == null)
			{
				// A null argument means the characters come from the document's record of encoded
				// characters for this font.
				chars = Doc.GetInfo(ID, XSharedStrings.cnVar_FontEncodedChars);
			}
			StringBuilder sb;
			// The maps come from the lazily loaded metrics. The final argument is true only for
			// non-composite fonts.
			sb = ToUnicodeBuilder.MakeToUnicode(chars, EncodingToChar, EncodingToString, !IsComposite);
			StreamObject new_unicode = new StreamObject(Soup);
			new_unicode.SetText(sb.ToString());
			// Compression runs before the size check so both streams are compared in compressed
			// form.
			new_unicode.CompressFlate();
			// For example, an original of 900 bytes and a rebuilt stream of 400 bytes leads to
			// replacement; 900 against 900 keeps the original.
			if (new_unicode.Length >= original_unicode.Length)
				return false;
			Atom.SetItem(Atom, XSharedStrings.cnKey_ToUnicode, new RefAtom(new_unicode));
			return true;
		}
		/// <summary>
		/// Attempt to regenerate a ToUnicode map.
		/// </summary>
		[Category("Operation"), Description("Attempt to regenerate a ToUnicode map.")]
		public bool RegenerateToUnicode()
		{
			// True only when the native reply equals the shared true verb string.
			return XUtils.KeepAlive(this, mIndirectObject.InvokeMethod(ObjectMethod.RegenerateToUnicode, 0, 0, null)) == XSharedStrings.cnVerb_True;
		}
		[Category("Settings"), Description("Whether the font contains an embedded subset.")]
		public bool IsSubset
		{
			get
			{
				return ObjectUtils.FontNameIsSubset(GetInfo(XSharedStrings.cnKey_BaseFont));
			}
		}
		[Category("Settings"), Description("The PostScript name of the font.")]
		public string BaseFont
		{
			get
			{
				string fontName = GetInfo(XSharedStrings.cnKey_BaseFont);
				if (!ObjectUtils.FontNameIsSubset(fontName))
					return fontName;
				// Drops the first seven characters, the length of a PDF subset tag of six letters
				// plus '+'. For example, "ABCDEF+Helvetica" becomes "Helvetica".
				return fontName.Substring(7);
			}
		}
		[Category("Settings"), Description("Whether to exlude invalid glyphs from our lookup tables. When fonts are subsetted the glyphs in the tables may be rendered invalid because they are not used. By default we attempt to detect such glyphs and exclude them from any operations or font properties. ")]
		public bool CheckGlyphs
		{
			get {
				// Lives on mMetrics, the same cache that backs the mapping and width properties.
				return mMetrics.ChecksGlyphs;
			}
			set {
				mMetrics.ChecksGlyphs = value;
			}
		}
		internal void LoadMetrics()
		{
			// Metrics load once per object; later calls return straight away.
			if (mMetrics.AreLoaded)
				return;
			mMetrics.LoadMetrics(FontObjMetricsC.LoadFlags.None, mObjects.Doc.mDoc, mObjects.mSoup, mIndirectObject);
			GC.KeepAlive(mObjects);
			GC.KeepAlive(this);
		}
		internal void LoadKernings()
		{
			if (mMetrics.KerningsAreLoaded)
				return;
			// Kernings are loaded separately from LoadMetrics, with flags that also request
			// default and native widths.
			mMetrics.LoadKernings(FontObjMetricsC.LoadFlags.LoadDefaultWidth | FontObjMetricsC.LoadFlags.LoadNativeWidths, mObjects.Doc.mDoc, mObjects.mSoup, mIndirectObject);
			GC.KeepAlive(mObjects);
			GC.KeepAlive(this);
		}
		[Category("Settings"), Description("The unicode to glyph mapping table for all the characters in the font.")]
		public IDictionary<char, char> CharToEncoding
		{
			get
			{
				LoadMetrics();
				// Triggers the lazy load, then hands back the dictionary held by the metrics
				// cache.
				return mMetrics.mCharToEncoding;
			}
		}
		[Category("Settings"), Description("The glyph to unicode mapping table for all the characters in the font.")]
		public IDictionary<char, char> EncodingToChar
		{
			get
			{
				LoadMetrics();
				return mMetrics.mEncodingToChar;
			}
		}
		[Category("Settings"), Description("The glyph to unicode string mapping table for all the characters in the font that contain one. This should be viewed as a supplement and an override for the GlyphToUnicode and UnicodeToGlyph mappings.")]
		public IDictionary<char, string> EncodingToString
		{
			get
			{
				LoadMetrics();
				return mMetrics.mEncodingToString;
			}
		}
		[Category("Settings"), Description("The character widths in thousandths of a unit for all the characters in the font.")]
		public IDictionary<char, int> Widths
		{
			get
			{
				LoadMetrics();
				return mMetrics.CharWidths;
			}
		}
		[Category("Settings"), Description("The bounding box for the glyphs in this font.")]
		public XRect FontBBox
		{
			get
			{
				// Parsed from the rectangle string held in the document info for this font.
				return new XRect(Doc.GetInfo(ID, XSharedStrings.cnVar_FontBBox));
			}
		}
		[Category("Settings"), Description("The line spacing for the glyphs in this font.")]
		public int FontLineSpacing
		{
			get
			{
				int retval = 0;
				// TryParse leaves 0 when the info value is missing or not an integer, so 0 also
				// stands for "unknown"; the other metric getters below behave the same way.
				int.TryParse(Doc.GetInfo(ID, XSharedStrings.cnVar_FontLineSpacing), out retval);
				return retval;
			}
		}
		[Category("Settings"), Description("The line gap for the glyphs in this font.")]
		public int FontLineGap
		{
			get
			{
				int retval = 0;
				int.TryParse(Doc.GetInfo(ID, XSharedStrings.cnVar_FontLineGap), out retval);
				return retval;
			}
		}
		[Category("Settings"), Description("The ascent for the glyphs in this font.")]
		public int FontAscent
		{
			get
			{
				int retval = 0;
				int.TryParse(Doc.GetInfo(ID, XSharedStrings.cnVar_FontAscent), out retval);
				return retval;
			}
		}
		[Category("Settings"), Description("The descent for the glyphs in this font.")]
		public int FontDescent
		{
			get
			{
				int retval = 0;
				int.TryParse(Doc.GetInfo(ID, XSharedStrings.cnVar_FontDescent), out retval);
				return retval;
			}
		}
		[Category("Settings"), Description("The ascender for the glyphs in this font.")]
		public int FontAscender
		{
			get
			{
				int retval = 0;
				int.TryParse(Doc.GetInfo(ID, XSharedStrings.cnVar_FontAscender), out retval);
				return retval;
			}
		}
		[Category("Settings"), Description("The descender for the glyphs in this font.")]
		public int FontDescender
		{
			get
			{
				int retval = 0;
				int.TryParse(Doc.GetInfo(ID, XSharedStrings.cnVar_FontDescender), out retval);
				return retval;
			}
		}
		[Category("Settings"), Description("Whether the font is a complex composite font.")]
		public bool IsComposite
		{
			get
			{
				// Decided natively from the font object; IsIdentity and IsDescendent test
				// dictionary entries instead.
				return XUtils.KeepAlive(this, ObjectUtils.FontObjIsComposite(mIndirectObject));
			}
		}
		[Category("Settings"), Description("Whether the font is a descendent of a complex composite font.")]
		public bool IsDescendent
		{
			get
			{
				// True only for a CIDFontType0 or CIDFontType2 subtype, which marks a descendant
				// of a composite font.
				string CIDFontType = Atom.GetName(Resolve(Atom.GetItem(Atom, XSharedStrings.cnKey_Subtype)));
				return CIDFontType == XSharedStrings.cnKey_CIDFontType0 || CIDFontType == XSharedStrings.cnKey_CIDFontType2;
			}
		}
		internal int Descendent
		{
			get
			{
				return XUtils.KeepAlive(this, ObjectUtils.GetFontObjDescendent(mIndirectObject));
			}
			set
			{
				// The DescendantFonts entry is cleared before the new descendant ID is stored.
				SetInfo(XSharedStrings.cnKey_DescendantFonts, string.Empty);
				SetInfoInt(XSharedStrings.cnVar_DescendentID, value);
			}
		}
		internal int FontDescriptor
		{
			get
			{
				// Resolved through Descendent, so both get and set act on the descriptor linked
				// from the descendant object.
				return Doc.GetInfoInt(Descendent, XSharedStrings.cnVar_FontDescriptorID);
			}
			set
			{
				Doc.SetInfo(Descendent, XSharedStrings.cnVar_FontDescriptorID, value.ToString());
			}
		}
		[Category("Settings"), Description("Whether the font is a complex composite glyph encoded identity font.")]
		public bool IsIdentity
		{
			get
			{
				string encoding = GetInfo(XSharedStrings.cnKey_Encoding);
				// Only the Identity-H and Identity-V encoding names count as identity.
				return encoding == XSharedStrings.cnSubtype_Identity_H || encoding == XSharedStrings.cnSubtype_Identity_V;
			}
		}
		[Category("Settings"), Description("The Font Descriptor Flags entry.")]
		public FontFlags Flags
		{
			get
			{
				// Read from the descendant's font descriptor, so for a composite font this is the
				// descendant's descriptor flags.
				return (FontFlags)Doc.GetInfoInt(FontDescriptor, XSharedStrings.cnKey_Flags);
			}
			set
			{
				// Writes the enum as its plain integer value into the descriptor's Flags entry.
				Doc.SetInfo(FontDescriptor, XSharedStrings.cnKey_Flags, ((int)value).ToString());
			}
		}
		[Category("Settings"), Description("Whether the font is for vertical writing.")]
		public bool IsVertical
		{
			get
			{
				return XUtils.KeepAlive(this, ObjectUtils.FontObjIsVertical(mIndirectObject));
			}
		}
		[Category("Operation"), Description(">Search for and automatically embed a font file into this font object.")]
		public bool EmbedFont()
		{
			string fontName = BaseFont;
			string tryFontName;
			
			// strip off any Regular-ish indicators
			tryFontName = fontName;
			// For example, "Arial-Regular" is tried as "Arial". Only the first matching suffix is
			// removed, in array order.
			foreach (string s in new string[]{ "-Regular", "-Normal", "-Roman", " Regular", " Normal", " Roman" })
			{
				if (tryFontName.EndsWith(s, StringComparison.Ordinal))
				{
					tryFontName = tryFontName.Substring(0, tryFontName.Length - s.Length);
					break;
				}
			}
			
			// see if we can find this font as an embeddable font
			int fontObjID = Doc.EmbedFont(tryFontName, IsComposite ? LanguageType.Unicode : LanguageType.Latin);
			
			// if we didn't find the exact font, try to find a close font and keep the original font name
			if (fontObjID == 0)
			{
				// see if we can find a close Base14 font
				string substituteBase14FontName = FontUtils.FindBase14SubstituteFont(FontUtils.ExpandAbbreviatedNames(fontName));
				// The Base14 fallback is used only when a substitute name was found for the
				// expanded original name.
				if (!string.IsNullOrEmpty(substituteBase14FontName))
				{
					// The substitute is embedded only for WinAnsi-encoded fonts or fonts that
					// record a descendant ID.
					bool wantNonEmbeddedFont = Doc.GetInfo(ID, XSharedStrings.cnVar_FontEncoding) == XSharedStrings.cnVar_WinAnsiEncoding;
					bool hasDescendentID = Doc.GetInfo(ID, XSharedStrings.cnVar_HasDescendentID) != string.Empty;
					if (wantNonEmbeddedFont || hasDescendentID)
					{
						fontObjID = substituteBase14FontName == null ? 0 : Doc.EmbedFont(substituteBase14FontName, LanguageType.Latin);
						if (fontObjID != 0)
						{
							// Encoding-related settings from the substitute are copied onto this
							// font, which keeps its original name.
							Doc.SetInfo(ID, XSharedStrings.cnVar_FontFlag_ForceEncoding, Doc.GetInfo(fontObjID, XSharedStrings.cnVar_ForceEncoding));
							Doc.SetInfo(ID, XSharedStrings.cnVar_ForceUnicodeCMap, Doc.GetInfo(fontObjID, XSharedStrings.cnVar_FontFlag_ForceUnicodeCMap));
							// A font without a descendant ID also takes the substitute's matrix,
							// type and descendant setting.
							if (!hasDescendentID)
							{
								Doc.SetInfo(ID, XSharedStrings.cnVar_FontMatrix, Doc.GetInfo(fontObjID, XSharedStrings.cnVar_FontMatrix));
								Doc.SetInfo(ID, XSharedStrings.cnVar_FontType, Doc.GetInfo(fontObjID, XSharedStrings.cnVar_FontType));
								Doc.SetInfo(ID, XSharedStrings.cnVar_HasDescendentID, Doc.GetInfo(fontObjID, XSharedStrings.cnVar_HasDescendentID));
							}
						}
					}
				}
			}
			
			// if we don't find a suitable font then bail
			if (fontObjID == 0) {
				// Neither the exact font nor a usable substitute was embedded.
				return false;
			}

			// if we found the exact font, check the details are the same
			FontObject font_obj = (FontObject)Doc.ObjectSoup[fontObjID];
			// The embedded result is this very object, so nothing needs reconciling.
			if (font_obj.ID == ID)
				return true;
			string srcEmbeddedFontName = Doc.GetInfo(Descendent, XSharedStrings.cnVar_EmbeddedFontName);
			string dstEmbeddedFontName = Doc.GetInfo(font_obj.Descendent, XSharedStrings.cnVar_EmbeddedFontName);
			// Settings are merged only when both descendants name the same embedded font.
			if (srcEmbeddedFontName != dstEmbeddedFontName)
				return false;
			int embeddedFontDescriptorID = Doc.GetInfoInt(Descendent, XSharedStrings.cnVar_FontDescriptorID);
			int objEmbeddedFontDescriptorID = Doc.GetInfoInt(font_obj.Descendent, XSharedStrings.cnVar_FontDescriptorID);
			if (embeddedFontDescriptorID != 0 && objEmbeddedFontDescriptorID != 0)
			{
				// When both descriptors exist, this font's descriptor takes the new font's flags,
				// italic angle and ascent. Its base font name is kept as the original name.
				Doc.SetInfo(embeddedFontDescriptorID, XSharedStrings.cnVar_FontFlags, Doc.GetInfo(objEmbeddedFontDescriptorID, XSharedStrings.cnVar_FontFlags));
				Doc.SetInfo(embeddedFontDescriptorID, XSharedStrings.cnVar_ItalicAngle, Doc.GetInfo(objEmbeddedFontDescriptorID, XSharedStrings.cnVar_ItalicAngle));
				Doc.SetInfo(embeddedFontDescriptorID, XSharedStrings.cnVar_FontDescriptorAscent, Doc.GetInfo(objEmbeddedFontDescriptorID, XSharedStrings.cnVar_FontDescriptorAscent));
				Doc.SetInfo(embeddedFontDescriptorID, XSharedStrings.cnVar_BaseFont, fontName);
				Doc.SetInfo(embeddedFontDescriptorID, XSharedStrings.cnVar_FontFlag_ForceEncoding, fontName);
				return true;
			}
			else if (embeddedFontDescriptorID == 0 && objEmbeddedFontDescriptorID != 0)
			{
				// When only the new font has a descriptor, this font's descendant is pointed at
				// that descriptor.
				Doc.SetInfo(Descendent, XSharedStrings.cnVar_FontDescriptorID, objEmbeddedFontDescriptorID);
				return true;
			}
			// Neither descriptor exists, so the embed is reported as failed.
			return false;
		}
		/// <summary>
		/// The embedded font file.
		/// </summary>
		[
		Category("Settings"),
		Description("The embedded font file.")
		]
		public StreamObject EmbeddedFont
		{
			get
			{
				Doc doc = Doc;
				// The native lookup returns 0 when no font file is linked.
				int fontFileObjId = ObjectUtils.GetFontObjEmbeddedFont(doc.mDoc, mIndirectObject);
				GC.KeepAlive(this);
				GC.KeepAlive(doc);
				// Returns null for ID 0 or when the linked object is not a StreamObject.
				return (fontFileObjId == 0) ? null : Doc.ObjectSoup[fontFileObjId] as StreamObject;
			}
		}
		/// <summary>
		/// Unembed the font if this is a simple operation. Latin based fonts can often be unembedded as a simple and fast operation.
		/// </summary>
		[Category("Operation"), Description("Unembed the font if this is a simple operation. Latin based fonts can often be unembedded as a simple and fast operation.")]
		public int UnembedFont()
		{
			int ret = 0;
			
			// Only non-symbolic fonts qualify, since symbolic glyphs may not match a standard
			// encoding.
			if ((Flags & FontFlags.Symbolic) == 0)
			{
				// The native encoding is preferred; the font's Encoding entry is used only when
				// the native one is empty.
				string encoding = Doc.GetInfo(ID, XSharedStrings.cnVar_NativeEncoding);
				if (encoding == string.Empty)
				{
					encoding = Doc.GetInfo(ID, XSharedStrings.cnVar_FontEncoding);
				}
				// Only the WinAnsi, MacRoman and Standard encodings qualify.
				if (encoding == XSharedStrings.cnVar_WinAnsiEncoding || encoding == XSharedStrings.cnVar_MacRomanEncoding || encoding == XSharedStrings.cnVar_StandardEncoding)
				{
					string embeddedFontName = BaseFont;
					// Names ending in "-Regular" or "-Roman" are left embedded.
					if (!embeddedFontName.EndsWith("-Regular", StringComparison.Ordinal) && !embeddedFontName.EndsWith("-Roman", StringComparison.Ordinal))
					{
						ret = UnembedFontNoChecks();
					}
				}
			}
			// Returns the byte length of the removed font file, or 0 when any check fails or
			// nothing was removed.
			return ret;
		}
		internal int UnembedFontNoChecks()
		{
			int ret = 0;
			// A font without a descriptor ID is left untouched and the method returns 0.
			int embeddedFontDescriptorID = Doc.GetInfoInt(ID, XSharedStrings.cnVar_FontDescriptorID);
			if (embeddedFontDescriptorID != 0)
			{
				string embeddedFontName = BaseFont;
				StreamObject embeddedFontFile = EmbeddedFont;
				// Acts when the font has its own encoding or an embedded file. With an encoding
				// but no file, the descriptor is still rewritten but 0 is returned.
				if (Doc.GetInfo(ID, XSharedStrings.cnVar_HasEncoding) == XSharedStrings.cnVerb_True || embeddedFontFile != null)
				{
					// copy font descriptor because we don't want to modify existing accessible version
					if (embeddedFontFile != null)
					{
						ret = embeddedFontFile.Length;
					}
					// Adds a copy of the descriptor as a new object and repoints this font at it,
					// leaving the original descriptor unchanged for other users.
					embeddedFontDescriptorID = Doc.AddObject(Doc.GetInfo(embeddedFontDescriptorID, XSharedStrings.cnVar_FontDictString));
					Doc.SetInfo(ID, XSharedStrings.cnVar_FontDescriptorID, embeddedFontDescriptorID);
					Doc.SetInfo(ID, XSharedStrings.cnVar_FontFlag_ForceEncoding, embeddedFontName);
					Doc.SetInfo(embeddedFontDescriptorID, XSharedStrings.cnVar_BaseFont, embeddedFontName);
					// Clears the embedded, subset and font data entries on the copy so the font
					// becomes non-embedded.
					Doc.SetInfo(embeddedFontDescriptorID, XSharedStrings.cnVar_FontFileDataIsEmbedded, string.Empty);
					Doc.SetInfo(embeddedFontDescriptorID, XSharedStrings.cnVar_FontFileDataIsSubset, string.Empty);
					Doc.SetInfo(embeddedFontDescriptorID, XSharedStrings.cnVar_EmbeddedFontData, string.Empty);
				}
			}
			return ret;
		}
		/// <summary>
		/// Get all legal encodings for the specified language and writing mode.
		/// </summary>
		public static IDictionary<char, char> GetEncoding(LanguageType type, bool vertical)
		{
			if (type == LanguageType.Unicode)
			{
				// Unicode has no fixed single-character encoding table, so it is rejected with an
				// exception.
				throw PDFException.Create(XSharedStrings.cerrFontBadLanguageGetEnco);
			}
			IDictionary<char, char> result = ObjectUtils.GetEncoding(type.ToString(), vertical, false);
			if (result == null)
				return null;
			// Copies the native result into a SortedList, so callers get a fresh table ordered by
			// key; a missing table yields null.
			return new SortedList<char, char>(result);
		}
	}
}
