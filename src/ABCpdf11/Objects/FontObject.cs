using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.IO;
using System.Text;
using System.Windows;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.XFonts;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf11.Objects {
	/// <summary>Object representing a font object.</summary>
	[Category("Component")]
	[Description("A specific font as used in the document.")]
	public class FontObject : IndirectObject, IEquatable<FontObject> {

		private VerticalMetrics ipVerticalMetrics;
		private string ipBaseFont;
		internal FontObjMetricsForWRune mMetrics = new FontObjMetricsForWRune();

		///<summary>The support for encoding text.</summary>
		[Category("Settings")]
		[Description("The support for encoding text.")]
		public enum EncodingSupport {
			///<summary>Encode all text.</summary>
			[Category("Settings")]
			[Description("Encode all text.")]
			All,
			///<summary>Encode nothing if any character is not included in the font.</summary>
			[Category("Settings")]
			[Description("Encode nothing if any character is not included in the font.")]
			NoneIfAnyNotSupported,
			///<summary>Encode up to and excluding the first character not included in the font.</summary>
			[Category("Settings")]
			[Description("Encode up to and excluding the first character not included in the font.")]
			SupportedPrefix,
		}

		///<summary>The font writing mode type.</summary>
		[Category("Settings")]
		[Description("The font writing mode type.")]
		public enum WritingModeType {
			///<summary>Horizontal writing mode.</summary>
			[Category("Settings")]
			[Description("Horizontal writing mode.")]
			Horizontal,
			///<summary>Vertical writing mode.</summary>
			[Category("Settings")]
			[Description("Vertical writing mode.")]
			Vertical,
		}

		/// <summary>Constructor from raw object.</summary>
		internal FontObject(NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects) {
		}

		///<summary>Makes an array of FontObjects.  Derived Doc uses this to make arrays.</summary>  
		internal static FontObject[] MakeArray(int[] inIDs, ObjectSoup inObjects) {
			return MakeArray<FontObject>(inIDs, inObjects);
		}

		///<summary>Test whether the two FontObjects are the same.</summary>
		[Category("Settings")]
		[Description("Test whether the two FontObjects are the same.")]
		public bool Equals(FontObject other) {
			return base.Equals(other);
		}

		/// <summary>The writing mode of the font.</summary>
		[Category("Settings")]
		[Description("The font writing mode.")]
		public WritingModeType WritingMode {
			get {
				return mIndirectObject.Vertical ? WritingModeType.Vertical : WritingModeType.Horizontal;
			}
		}

		/// <summary>Encode text, ignoring any unsupported encoding issues.</summary>
		[Category("Operation")]
		[Description("Encode text for use with PDF text operators.")]
		public string EncodeText(string text, EncodingSupport support) {
			int supportedCount;
			return EncodeText(text, support, out supportedCount);
		}

		/// <summary>Encode text, returning the number of characters supported.</summary>
		[Category("Operation")]
		[Description("Encode text for use with PDF text operators.")]
		public string EncodeText(string text, EncodingSupport support, out int outCount) {
			// Set before the null check so a null text still reports zero supported characters.
			outCount = 0;
			if (text == null) {
				return null;
			}
			// The native call returns the supported count, a space, then the encoded string
			// operand, all in one string; the parsing below relies on that layout.
			string result = mIndirectObject.InvokeMethod(ObjectMethod.EncodeText, 0, (int)support, text);
			// Keeps this wrapper alive until the native call on mIndirectObject has returned.
			GC.KeepAlive(this);
			if (result == null) {
				// A null reply from the native encoder is treated as an allocation failure, not as
				// empty text.
				throw new System.OutOfMemoryException(ExceptionBuilder.OutOfMemory());
			}
			//  Extract supported count
			int textStart = result.IndexOf(' ');
			if (textStart < 0) {
				throw PDFException.Create(ExceptionBuilder.InternalError2());
			}
			// The count before the first space is parsed with invariant culture because the native
			// layer writes plain ASCII digits.
			outCount = int.Parse(result.Substring(0, textStart), NumberFormatInfo.InvariantInfo);
			//  Find text start
			textStart = result.IndexOfAny(new char[] { '(', '<' });
			if (textStart < 0) {
				throw PDFException.Create(ExceptionBuilder.InternalError2());
			}
			// Searches for the last matching closer so that delimiters inside the operand do not
			// end it early. For example, "3 (a)b)" yields "(a)b)".
			int textEnd = result.LastIndexOf(result[textStart] == '<' ? '>' : ')');
			if (textEnd < 0) {
				throw PDFException.Create(ExceptionBuilder.InternalError2());
			}
			//  Extract text finally
			return result.Substring(textStart, textEnd + 1 - textStart);
		}

		/// <summary>Subset a previously embedded font.</summary>
		[Category("Operation")]
		[Description("Subset a previously embedded font.")]
		public bool Subset() {
			// The native subsetter is tried first; the CFF path below runs only when it reports
			// failure.
			bool ok = mIndirectObject.InvokeMethod(ObjectMethod.Subset, 0, 0, null) == GrubMath.BOOLSTR;
			string chars = null;
			if (!ok) {
				CFFFontObject cFFFont = CFFFontObject.FromFont(this);
				if (cFFFont != null) {
					// The text parsed from the document is taken as the character set to keep,
					// given as font encodings rather than Unicode.
					chars = Doc.GetInfo(ID, XFontPropertyNames.ParsedText);
					ok = cFFFont.Subset(chars, CFFFontObject.TextType.Encodings);
				}
			}
			// Runs whether or not subsetting succeeded. chars stays null when the native path
			// succeeded, and SubsetToUnicode then reads the parsed text itself.
			SubsetToUnicode(chars);
			return ok;
		}

		/// <summary>Subset a previously embedded font to include only those characters in the provided string.</summary>
		[Category("Operation")]
		[Description("Subset a previously embedded font to include only those characters in the provided string.")]
		public bool Subset(string characters) {
			// The characters are given as Unicode here, unlike the parameterless overload, which
			// uses font encodings.
			bool ok = mIndirectObject.InvokeMethod(ObjectMethod.Subset, 0, 1, characters) == GrubMath.BOOLSTR;
			if (!ok) {
				CFFFontObject cFFFont = CFFFontObject.FromFont(this);
				if (cFFFont != null) {
					ok = cFFFont.Subset(characters, CFFFontObject.TextType.Unicode);
				}
			}
			return ok;
		}

		/// <summary>Attempt to regenerate a ToUnicode map to match chars.</summary>
		internal bool SubsetToUnicode(string chars) {
			// Returns false without change when the font has no ToUnicode stream to replace.
			StreamObject originalToUnicodeStream = ResolveObj(Atom.GetItem(Atom, XFontPropertyNames.ToUnicode)) as StreamObject;
			if (originalToUnicodeStream == null) {
				return false;
			}
			if (chars == null) {
				chars = Doc.GetInfo(ID, XFontPropertyNames.ParsedText);
			}
			// Single-byte mappings are requested only for fonts that are not composite.
			StringBuilder toUnicode = ToUnicodeBuilder.MakeToUnicode(chars, EncodingToChar, EncodingToString, !IsComposite);
			StreamObject toUnicodeStream = new StreamObject(Soup);
			toUnicodeStream.SetText(toUnicode.ToString());
			// Compressed before comparing so the lengths being compared are both stored sizes.
			toUnicodeStream.CompressFlate();
			// The original is only replaced when the rebuilt map is strictly smaller; a tie keeps
			// the original.
			if (toUnicodeStream.Length >= originalToUnicodeStream.Length) {
				//	Abort if the new ToUnicode stream is not shorter
				return false;
			}
			// The new stream is already added to the soup; when this line is not reached, that
			// stream stays unreferenced by the font.
			Atom.SetItem(Atom, XFontPropertyNames.ToUnicode, new RefAtom(toUnicodeStream));
			return true;
		}

		/// <summary>Attempt to regenerate a ToUnicode map.</summary>
		/// <remarks>Only emits mappings for glyphs used in content operators.</remarks>
		[Category("Operation")]
		[Description("Attempt to regenerate a ToUnicode map.")]
		public bool RegenerateToUnicode() {
			return mIndirectObject.InvokeMethod(ObjectMethod.RegenerateToUnicode, 0, 0, null) == GrubMath.BOOLSTR;
		}

		/// <summary>Attempt to regenerateEncoding and DifferencesArray maps.</summary>
		internal bool RegenerateNames() {
			return mIndirectObject.InvokeMethod(ObjectMethod.RegenerateNames, 0, 0, null) == GrubMath.BOOLSTR;
		}

		/// <summary>If the font has been subset.</summary>
		[Category("Settings")]
		[Description("Whether the font contains an embedded subset.")]
		public bool IsSubset {
			get {
				return ObjectUtils.FontNameIsSubset(GetInfo(XFontPropertyNames.FontName));
			}
		}

		/// <summary>The PDF Basefont name for this font stripped of any subset prefix.</summary>
		[Category("Settings")]
		[Description("The PostScript name of the font.")]
		public string BaseFont {
			get {
				string baseFont = GetInfo(XFontPropertyNames.FontName);
				// Strips the seven-character subset tag, such as "ABCDEF+", when FontNameIsSubset
				// says the name carries one. The result is cached in ipBaseFont but is always
				// recomputed on read.
				ipBaseFont = ObjectUtils.FontNameIsSubset(baseFont) ? baseFont.Substring(7) : baseFont;
				return ipBaseFont;
			}
		}

		/// <summary>Whether to exlude invalid glyphs from our lookup tables.</summary>
		/// <remarks>Set True by default. When fonts are subsetted the glyphs in the tables may be rendered invalid because they are not used. By default we attempt to detect such glyphs and exclude them from any operations or font properties. </remarks>
		[Category("Settings")]
		[Description("Whether to exlude invalid glyphs from our lookup tables. When fonts are subsetted the glyphs in the tables may be rendered invalid because they are not used. By default we attempt to detect such glyphs and exclude them from any operations or font properties. ")]
		public bool CheckGlyphs {
			get { return mMetrics.ChecksGlyphs; }
			set { mMetrics.ChecksGlyphs = value; }
		}

		/// <summary>Load glyph widths and NativeToUnicode mappings.</summary>
		internal void LoadMetrics() {
			// Metrics are loaded once; later calls reuse them until mMetrics is reset elsewhere.
			if (mMetrics.AreLoaded) {
				return;
			}
			mMetrics.LoadMetrics(FontObjMetricsC.LoadFlags.LoadDefaultWidth | FontObjMetricsC.LoadFlags.LoadNativeWidths,
					mObjects.Doc.mDoc, mObjects.mSoup, mIndirectObject);
			// mObjects and this must outlive the native load, which uses their raw handles.
			GC.KeepAlive(mObjects);
			GC.KeepAlive(this);
		}

		/// <summary>Load kerning information, also loads any glyph widths if not already loaded.</summary>
		internal void LoadKernings() {
			if (mMetrics.KerningsAreLoaded) {
				return;
			}
			// Uses the same width flags as LoadMetrics because kerning load also fills widths when
			// they are missing.
			mMetrics.LoadKernings(FontObjMetricsC.LoadFlags.LoadDefaultWidth
			| FontObjMetricsC.LoadFlags.LoadNativeWidths,
			mObjects.Doc.mDoc, mObjects.mSoup, mIndirectObject);
			GC.KeepAlive(mObjects);
			GC.KeepAlive(this);
		}

		/// <summary>Retrieves the unicode to encoding mapping table for this font.</summary>
		[Category("Settings")]
		[Description("The unicode to glyph mapping table for all the characters in the font.")]
		public IDictionary<char, char> CharToEncoding {
			get {
				LoadMetrics();
				return mMetrics.mCharToEncoding;
			}
		}

		/// <summary>Retrieves the encoding to unicode mapping table for this font.</summary>
		[Category("Settings")]
		[Description("The glyph to unicode mapping table for all the characters in the font.")]
		public IDictionary<char, char> EncodingToChar {
			get {
				LoadMetrics();
				return mMetrics.mEncodingToChar;
			}
		}

		/// <summary>Retrieves the encoding to unicode string mapping table for this font.</summary>
		[Category("Settings")]
		[Description("The glyph to unicode string mapping table for all the characters in the font that contain one. This should be viewed as a supplement and an override for the GlyphToUnicode and UnicodeToGlyph mappings.")]
		public IDictionary<char, string> EncodingToString {
			get {
				LoadMetrics();
				return mMetrics.mEncodingToString;
			}
		}

		/// <summary>Retrieves the widths of this fonts characters.</summary>
		[Category("Settings")]
		[Description("The character widths in thousandths of a unit for all the characters in the font.")]
		public IDictionary<char, int> Widths {
			get {
				LoadMetrics();
				return mMetrics.CharWidths;
			}
		}

		/// <summary>Retrieves the native widths of this fonts characters.</summary>
		internal IDictionary<int, int> NativeWidths {
			get {
				LoadMetrics();
				return mMetrics.mNativeWidths;
			}
		}

		/// <summary>Retrieves the default width of characters not specified in the width maps.</summary>
		internal int DefaultWidth {
			get {
				LoadMetrics();
				return mMetrics.mDefaultWidth;
			}
		}

		/// <summary>Vertical metric.</summary>
		public struct VerticalMetric {
			public System.Windows.Vector Position;
			public System.Windows.Vector Displacement;
		}

		/// <summary>Get the vertical metrics for the natively encoded character.</summary>
		/// <param name="code">The native character code.</param>
		/// <returns>The vertical metrics.</returns>
		/// <example>
		/// This example gets the vertical displacement of a character.
		/// <code>
		/// Font fontObj = doc.EmbedFont(@"Calibri");
		/// double vy = fontObj.GetVerticalMetric((int)'a').Displacement.Y;
		/// </code>
		/// </example>
		/// <remarks>Vertical metrics are only used when the IsVertical property is true.</remarks>
		[Category("Settings")]
		[Description("Get the vertical metrics for a character indexed by native character code. Vertical metrics are only used when the IsVertical property is true.")]
		public VerticalMetric GetVerticalMetric(int code) {
			//  Lazily create vertical metrics
			if (ipVerticalMetrics == null) {
				// Created on first use and then reused for every later code.
				ipVerticalMetrics = new VerticalMetrics(this);
			}
			return ipVerticalMetrics.GetMetric(code);
		}

		/// <summary>The bounding box for the glyphs in this font.</summary>
		[Category("Settings")]
		[Description("The bounding box for the glyphs in this font.")]
		public XRect FontBBox {
			get {
				return new XRect(Doc.GetInfo(ID, XFontPropertyNames.BBox));
			}
		}

		/// <summary>The line gap for the glyphs in this font.</summary>
		[Category("Settings")]
		[Description("The line spacing for the glyphs in this font.")]
		public int FontLineSpacing {
			get {
				int lineSpacing = 0;
				// A missing or non-numeric entry leaves the value at 0 rather than throwing; the
				// same applies to the metric getters below.
				int.TryParse(Doc.GetInfo(ID, XFontPropertyNames.LineSpacing), out lineSpacing);
				return lineSpacing;
			}
		}

		/// <summary>The line gap for the glyphs in this font.</summary>
		[Category("Settings")]
		[Description("The line gap for the glyphs in this font.")]
		public int FontLineGap {
			get {
				int lineGap = 0;
				int.TryParse(Doc.GetInfo(ID, XFontPropertyNames.LineGap), out lineGap);
				return lineGap;
			}
		}

		/// <summary>The ascent for the glyphs in this font.</summary>
		[Category("Settings")]
		[Description("The ascent for the glyphs in this font.")]
		public int FontAscent {
			get {
				int ascent = 0;
				int.TryParse(Doc.GetInfo(ID, XFontPropertyNames.Ascent), out ascent);
				return ascent;
			}
		}

		/// <summary>The descent for the glyphs in this font.</summary>
		[Category("Settings")]
		[Description("The descent for the glyphs in this font.")]
		public int FontDescent {
			get {
				int descent = 0;
				int.TryParse(Doc.GetInfo(ID, XFontPropertyNames.Descent), out descent);
				return descent;
			}
		}

		/// <summary>The ascender for the glyphs in this font.</summary>
		[Category("Settings")]
		[Description("The ascender for the glyphs in this font.")]
		public int FontAscender {
			get {
				int ascender = 0;
				int.TryParse(Doc.GetInfo(ID, XFontPropertyNames.Ascender), out ascender);
				return ascender;
			}
		}

		/// <summary>The descender for the glyphs in this font.</summary>
		[Category("Settings")]
		[Description("The descender for the glyphs in this font.")]
		public int FontDescender {
			get {
				int descender = 0;
				int.TryParse(Doc.GetInfo(ID, XFontPropertyNames.Descender), out descender);
				return descender;
			}
		}

		/// <summary>Whether the font is a complex font.</summary>
		[Category("Settings")]
		[Description("Whether the font is a complex composite font.")]
		public bool IsComposite {
			get {
				return ObjectUtils.FontObjIsComposite(mIndirectObject);
			}
		}

		/// <summary>Whether the font is a descendent of a complex font.</summary>
		[Category("Settings")]
		[Description("Whether the font is a descendent of a complex composite font.")]
		public bool IsDescendent {
			get {
				// Only the two CID font subtypes count as descendants; Type0 parents and simple
				// fonts return false.
				string sub = Atom.GetName(Resolve(Atom.GetItem(Atom, "Subtype")));
				return sub == "CIDFontType0" || sub == "CIDFontType2";
			}
		}

		/// <summary>Returns the index of the descendent font if this is a complex font.</summary>
		internal int Descendent {
			get {
				return ObjectUtils.GetFontObjDescendent(mIndirectObject);
			}
			set {
				// Clears the Descendants array before setting the single descendant ID so the two
				// do not disagree.
				SetInfo(XFontPropertyNames.Descendants, string.Empty);
				SetInfoInt(XFontPropertyNames.DescendantID, value);
			}
		}

		/// <summary>Index of descriptor - note: this is the descriptor index, not the descneding font index.</summary>
		internal int FontDescriptor {
			get {
				//  We need to look up the FontDescriptor in the descendent font
				return Doc.GetInfoInt(Descendent, XFontPropertyNames.Descriptor);
			}
			set {
				Doc.SetInfo(Descendent, XFontPropertyNames.Descriptor, value);
			}
		}

		/// <summary>The glyph encoding type of the font.</summary>
		[Category("Settings")]
		[Description("Whether the font is a complex composite glyph encoded identity font.")]
		public bool IsIdentity {
			get {
				string enc = GetInfo(XFontPropertyNames.Encoding);
				return enc == "Identity-H" || enc == "Identity-V";
			}
		}

		///<summary>Font Descriptor Flags Enumeration.</summary>
		[Category("Settings")]
		[Description(">Font Descriptor Flags Enumeration.")]
		[Flags]
		public enum FontFlags {
			///<summary>0x0001</summary>
			FixedPitch = 0x0001,
			///<summary>0x0002</summary>
			Serif = 0x0002,
			///<summary>0x0004</summary>
			Symbolic = 0x0004,
			///<summary>0x0008</summary>
			Script = 0x0008,
			///<summary>0x0020</summary>
			Nonsymbolic = 0x0020,
			///<summary>0x0040</summary>
			Italic = 0x0040,
			///<summary>0x00010000</summary>
			AllCap = 0x00010000,
			///<summary>0x00020000</summary>
			SmallCap = 0x00020000,
			///<summary>0x00040000</summary>
			ForceBold = 0x00040000
		}

		/// <summary>The Font Descriptor Flags entry.</summary>
		[Category("Settings")]
		[Description("The Font Descriptor Flags entry.")]
		public FontFlags Flags {
			get {
				// Flags are read from the descendant's descriptor entry, so for composite fonts
				// they belong to the CID font.
				return (FontFlags)Doc.GetInfoInt(Descendent, XFontPropertyNames.Flags);
			}
			set {
				Doc.SetInfo(Descendent, XFontPropertyNames.Flags, (int)value);
			}
		}

		/// <summary>Whether the font is for vertical writing.</summary>
		[Category("Settings")]
		[Description("Whether the font is for vertical writing.")]
		public bool IsVertical {
			get {
				return ObjectUtils.FontObjIsVertical(mIndirectObject);
			}
		}

		/// <summary>Search for and automatically embed a font file into this font object.</summary>
		/// <remarks>
		/// For this method to be successful a matching font must be found on the host system
		/// and the font must allow embedding. Additionally the font will only be embedded if
		/// it matches the subtype of the original font. When successful the original font is
		/// replaced with the embedded version. This includes its original resource name and
		/// the temporary ID assigned in the page object.
		/// </remarks>
		/// <returns>True if the font file is embedded.</returns>
		[Category("Operation")]
		[Description(">Search for and automatically embed a font file into this font object.")]
		public bool EmbedFont() {
			//	Try and locate the exact font first
			string name = BaseFont;
			string style = name;
			// Only the first matching suffix is removed, in list order, so "-BoldItalic" is tested
			// before "-Italic". For example, "Arial,BoldItalic" becomes "Arial". A plain "-Bold"
			// suffix is not in the list and is kept.
			foreach (string skip in new string[] { "-BoldItalic", "-Regular", "-Italic", ",BoldItalic", ",Bold", ",Italic" }) {
				if (style.EndsWith(skip, StringComparison.Ordinal)) {
					style = style.Substring(0, style.Length - skip.Length);
					break;
				}
			}
			// Composite fonts ask for combined language support so CJK glyphs can be found; simple
			// fonts ask for Latin only.
			int newFont = Doc.EmbedFont(style, IsComposite ? LanguageType.Combined : LanguageType.Latin);
			//	If the exact font cannot be found try and locate a base14 font
			if (newFont == 0) {
				string sub = FontUtils.FindBase14SubstituteFont(FontUtils.ExpandAbbreviatedNames(name));
				//	NOTE: The PDF Reference requires bold/italic info be taken from the font being replaced, not font descriptor values.
				if (!string.IsNullOrEmpty(sub)) {
					// Only Type1 fonts, or fonts with an explicit Widths array, fall back to a
					// base-14 substitute.
					bool retainBoldItalic = Doc.GetInfo(ID, XFontPropertyNames.Subtype) == XFontSubtypes.Type1;
					bool retainWidths = Doc.GetInfo(ID, XFontPropertyNames.Widths) != string.Empty;
					if (retainBoldItalic || retainWidths) {
						newFont = sub != null ? Doc.EmbedFont(sub, LanguageType.Latin) : 0;
						if (newFont != 0) {
							// The original's widths are kept when present; substitute metrics are
							// copied only when the original had none.
							Doc.SetInfo(ID, XFontPropertyNames.BBox, Doc.GetInfo(newFont, XFontPropertyNames.BBox));
							Doc.SetInfo(ID, XFontPropertyNames.IsFixedPitch, Doc.GetInfo(newFont, XFontPropertyNames.IsFixedPitch));
							if (!retainWidths) {
								Doc.SetInfo(ID, XFontPropertyNames.MissingWidth, Doc.GetInfo(newFont, XFontPropertyNames.MissingWidth));
								Doc.SetInfo(ID, XFontPropertyNames.FirstChar, Doc.GetInfo(newFont, XFontPropertyNames.FirstChar));
								Doc.SetInfo(ID, XFontPropertyNames.Widths, Doc.GetInfo(newFont, XFontPropertyNames.Widths));
							}
						}
					}
				}
			}
			//	Abort if embedding failed
			if (newFont == 0) {
				return false;
			}
			// Cached content analysis is cleared because font resources may now differ.
			Doc.ObjectSoup.Catalog.ClearContentAnalysis();
			FontObject newFontObj = (FontObject)Doc.ObjectSoup[newFont];
			//  Abort if this was already the same font
			if (newFontObj.ID == ID) {
				return true;
			}
			//  Check descriptor indicates both fonts are similarly styled
			string descriptor = Doc.GetInfo(Descendent, XFontPropertyNames.CharSetNames);
			{
				string newdescriptor = Doc.GetInfo(newFontObj.Descendent, XFontPropertyNames.CharSetNames);
				// Fonts whose descriptors differ in character-set names are rejected so glyph
				// coverage does not change.
				if (descriptor != newdescriptor) {
					return false;
				}
			}
			int descendent = Doc.GetInfoInt(Descendent, XFontPropertyNames.Descriptor);
			int newDescendent = Doc.GetInfoInt(newFontObj.Descendent, XFontPropertyNames.Descriptor);
			//  Copy over the CID type descriptor if it exists
			if (descendent != 0 && newDescendent != 0) {
				Doc.SetInfo(descendent, XFontPropertyNames.FontName, Doc.GetInfo(newDescendent, XFontPropertyNames.FontName));
				Doc.SetInfo(descendent, XFontPropertyNames.FontFile, Doc.GetInfo(newDescendent, XFontPropertyNames.FontFile));
				Doc.SetInfo(descendent, XFontPropertyNames.FontFile2, Doc.GetInfo(newDescendent, XFontPropertyNames.FontFile2));
				// Overwrites the name copied two lines above with the original name, so references
				// by name stay unchanged.
				Doc.SetInfo(descendent, XFontPropertyNames.FontName, name);
				Doc.SetInfo(descendent, XFontPropertyNames.BaseFont, name);
				return true;
			}
			//  Or other way around if we don't have the subtype
			else if (descendent == 0 && newDescendent != 0) {
				Doc.SetInfo(Descendent, XFontPropertyNames.Descriptor, newDescendent);
				return true;
			}
			// Reached when the new font has no descriptor; no change is made in that case.
			return false;
		}

		/// <summary>The embedded font file.</summary>
		[Category("Settings")]
		[Description("The embedded font file.")]
		public StreamObject EmbeddedFont {
			get {
				Doc doc = Doc;
				int valid = ObjectUtils.GetFontObjEmbeddedFont(doc.mDoc, mIndirectObject);
				// The native lookup uses raw handles, so this and the Doc are kept alive until it
				// returns.
				GC.KeepAlive(this);
				GC.KeepAlive(doc);
				return valid != 0 ? Doc.ObjectSoup[valid] as StreamObject : null;
			}
		}

		/// <summary>Remove an embedded font file if it is possible to do so, returning the number of bytes removed.</summary>
		/// <returns>The number of bytes removed.</returns>
		/// <remarks>Latin based fonts can often be unembedded as a simple and fast operation.</remarks>
		/// <example>
		/// This example unembeds all fonts for a fonts that are unambiquous and then saves the file.
		/// <code>
		/// doc.Read(@"source.pdf");
		/// for (int i = 1; i &lt;= doc.PageCount; i++) {
		///    doc.PageNumber = i;
		///    doc.Flatten();
		///    XFontList fonts = doc.FindFonts();
		///    for (int j = 0; j &lt; fonts.Count; j++) {
		///       fonts[j].UnembedFont();
		///    }
		/// }
		/// doc.Save(@"result.pdf");
		/// </code>
		/// </example>
		[Category("Operation")]
		[Description("Unembed the font if this is a simple operation. Latin based fonts can often be unembedded as a simple and fast operation.")]
		public int UnembedFont() {
			if (!IsComposite) {
				return UnembedSimpleFont();
			} else {
				return UnembedSimpleCompositeFont();
			}
		}

		/// <summary>Unembedded a simple font, if possible, returning the number of bytes removed.</summary>
		/// <returns>The number of bytes removed.</returns>
		internal int UnembedSimpleFont() {
			int result = 0;
			//  Can't do this for symbolic fonts
			if ((Flags & FontFlags.Symbolic) == 0) {
				string enc = Doc.GetInfo(ID, XFontPropertyNames.Encoding);
				if (enc == string.Empty) {
					// With no Encoding entry, the subtype is used, so a Type1 font with its
					// built-in encoding still qualifies.
					enc = Doc.GetInfo(ID, XFontPropertyNames.Subtype);
				}
				//  Require an encoding for latin text
				if (enc == XFontSubtypes.Type1 || enc == XFontEncodings.WinAnsi || enc == XFontEncodings.MacRoman) {
					string baseFont = BaseFont;
					//  And one of the known base8 fonts
					if (!baseFont.EndsWith("-BoldItalic", StringComparison.Ordinal) && !baseFont.EndsWith("-Italic", StringComparison.Ordinal)) {
						//  Patch em in
						result = UnembedSimpleFontNoChecks();
					}
				}
			}
			return result;
		}

		/// <summary>Unembed a simple font, returning the number of bytes removed.</summary>
		/// <returns>The number of bytes removed.</returns>
		internal int UnembedSimpleFontNoChecks() {
			int result = 0;
			// Returns 0 without change when the font has no descriptor.
			int oldID = Doc.GetInfoInt(ID, XFontPropertyNames.Descriptor);
			if (oldID != 0) {
				string baseFont = BaseFont;
				StreamObject embedded = EmbeddedFont;
				if (Doc.GetInfo(ID, XFontPropertyNames.IsLockedBase14) == GrubMath.BOOLSTR || embedded != null) {
					if (embedded != null) {
						// The byte count reported is the embedded stream length; a locked base-14
						// font with no stream reports 0 but is still rewritten.
						result = embedded.Length;
					}
					// A fresh descriptor is built from the old one's text, so the old descriptor
					// and font file remain unchanged.
					int newID = Doc.AddObject(Doc.ObjectSoup[oldID].Atom.ToString());
					Doc.SetInfo(ID, XFontPropertyNames.Descriptor, newID);
					Doc.SetInfo(ID, XFontPropertyNames.BaseFont, baseFont);
					Doc.SetInfo(newID, XFontPropertyNames.FontName, baseFont);
					// All three font-file keys are emptied because any one of them may hold the
					// embedded data.
					Doc.SetInfo(newID, XFontPropertyNames.FontFile, string.Empty);
					Doc.SetInfo(newID, XFontPropertyNames.FontFile2, string.Empty);
					Doc.SetInfo(newID, XFontPropertyNames.FontFile3, string.Empty);
				}
			}
			return result;
		}

		/// <summary>Unembed a simple font hosted in an encoding, returning the number of bytes removed.</summary>
		/// <returns>The number of bytes removed.</returns>
		internal int UnembedSimpleCompositeFont() {
			int descendent = Descendent;
			// Identity encodings are skipped; they map glyph IDs directly, so without the embedded
			// program the text could not be drawn.
			if (descendent != 0 && !IsIdentity) {
				FontObject font = Doc.ObjectSoup[descendent] as FontObject;
				if (font != null && Doc.GetInfoInt(descendent, XFontPropertyNames.Descriptor) != 0) {
					// The parent's BaseFont is rewritten with the prefix-free name to match the
					// unembedded descendant.
					Doc.SetInfo(ID, XFontPropertyNames.BaseFont, BaseFont);
					//  Unembed descendent
					return font.UnembedSimpleFontNoChecks();
				}
			}
			return 0;
		}

		/// <summary>Retrieve an encoding for the given language and orientation.</summary>
		/// <param name="type">The language to view the font as.</param>
		/// <param name="vertical">Whether the font is vertical.</param>
		/// <returns>The encoding dictionary.</returns>
		/// <remarks>The type parameter must be a single byte language. Chinese, Japanese, and Korean vertical and horizontal encodings may be specified.</remarks>
		public static IDictionary<char, char> GetEncoding(LanguageType type, bool vertical) {
			// Unicode is rejected because only single-byte and CJK encodings are defined here.
			if (type == LanguageType.Unicode) {
				throw PDFException.Create(ExceptionBuilder.UnicodeFontTypeInvalid());
			}
			IDictionary<char, char> enc = ObjectUtils.GetEncoding(type.ToString(), vertical, false);
			if (enc == null) {
				return null;
			}
			// Returns a sorted copy so callers cannot change the shared table and keys come back
			// in code order.
			return new SortedList<char, char>(enc);
		}
	}
}
