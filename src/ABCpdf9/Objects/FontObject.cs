/*
 * Wraps one PDF font object and forwards its heavier work (text encoding, subsetting, ToUnicode
 * rebuilding) to the native object through InvokeMethod, turning the returned strings into .NET
 * values. Font properties are read from the font's dictionary entries, with /BaseFont also
 * deciding whether the font is a subset. Character widths are loaded on first use and cached in
 * pex. Unembedding first checks flags, encoding and name in UnembedFont, then UnembedFontNoChecks
 * swaps /Subtype for a new object. GC.KeepAlive calls keep the managed wrapper reachable until
 * each native call has returned.
 */
using System;
using System.Collections.Generic;

using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf9.Atoms;
using WebAlvetor.ABCpdf9.Objects.Internal;

namespace WebAlvetor.ABCpdf9.Objects {
	// PUBLIC

	[System.ComponentModel.Category("Component")]
	[System.ComponentModel.Description("A specific font as used in the document.")]
	public class FontObject : IndirectObject {

		internal FontObject(NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects) { }
		internal static FontObject[] MakeArray(int[] inIDs, ObjectSoup inObjects) { return MakeArray<FontObject>(inIDs, inObjects); }

		[System.ComponentModel.Category("Operation")]
		[System.ComponentModel.Description("Encode text for use with PDF text operators.")]
		public string EncodeText(string text, EncodingSupport support) {
			int n;
			// The count is discarded; only the encoded operand string is returned.
			return EncodeText(text, support, out n);
		}
		//--

		[System.ComponentModel.Category("Operation")]
		[System.ComponentModel.Description("Encode text for use with PDF text operators.")]
		public string EncodeText(string text, EncodingSupport support, out int outCount) {
			// Null text yields a null result and a count of 0, with no native call.
			if (text == null) { outCount = 0; return null; }
			// The native reply is parsed below as a leading integer, a space, then a string
			// operand. For example, "5 <00410042>" gives outCount 5 and returns "<00410042>".
			string ret = mIndirectObject.InvokeMethod(ObjectMethod.EncodeText, 0, (int)support, text);
			GC.KeepAlive(this);
			// A null reply is reported as an allocation failure rather than a PDF error.
			if (ret == null) throw new System.OutOfMemoryException();
			int se = ret.IndexOf(' ');
			if (se < 0) throw PDFException.Create($"Internal - encode text");
			outCount = int.Parse(ret.Substring(0, se), System.Globalization.CultureInfo.InvariantCulture);
			se = ret.IndexOfAny(new char[]{'(', '<'});
			if (se < 0) throw PDFException.Create($"Internal - encode text");
			// The closing delimiter matches the opening one: '<' pairs with '>', and '(' with ')'.
			// LastIndexOf is used so that any parentheses inside a literal string stay in the
			// result.
			int su = ret.LastIndexOf((ret[se] != '<') ? ')' : '>');
			if (su < 0) throw PDFException.Create($"Internal - encode text");
			return ret.Substring(se, su + 1 - se);
		}
		//--

		[System.ComponentModel.Category("Operation")]
		[System.ComponentModel.Description("Subset a previously embedded font.")]
		public bool Subset() {
			// The native call signals success with the exact string "1"; any other reply gives
			// false.
			return XUtils.KeepAlive(this, mIndirectObject.InvokeMethod(ObjectMethod.Subset, 0, 0, (string)null)) == "1";
		} 
		//--

		[System.ComponentModel.Category("Operation")]
		[System.ComponentModel.Description("Subset a previously embedded font to include only those characters in the provided string.")]
		public bool Subset(string characters) {
			// Mode 1 passes the characters to the native subsetter; the parameterless overload
			// uses mode 0 and a null string.
			return XUtils.KeepAlive(this, mIndirectObject.InvokeMethod(ObjectMethod.Subset, 0, 1, characters)) == "1";
		} 
		//--

		[System.ComponentModel.Category("Operation")]
		[System.ComponentModel.Description("Attempt to regenerate a ToUnicode map.")]
		public bool RegenerateToUnicode() {
			return XUtils.KeepAlive(this, mIndirectObject.InvokeMethod(ObjectMethod.RegenerateToUnicode, 0, 0, (string)null)) == "1";
		} 
		//--

		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Whether the font contains an embedded subset.")]
		public bool IsSubset {
			get { return ObjectUtils.FontNameIsSubset(GetInfo("/BaseFont")); }
		}
		//--

		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("The PostScript name of the font.")]
		public string BaseFont {
			get {
				string ret = GetInfo("/BaseFont");
				if (!ObjectUtils.FontNameIsSubset(ret)) {
					return ret;
				}
				// Subset fonts carry a seven-character tag of six letters and '+', which is
				// removed here. For example, "ABCDEF+Helvetica" becomes "Helvetica".
				return ret.Substring(7);
			}
		}
		//--

		void LoadMetrics() {
			// pex is filled once and then reused, so later Widths reads do not reload the metrics.
			if (pex != null) return;
			Doc doc = Doc;
			// The identity mapping makes each char key equal the character code itself.
			pex = FontObjMetricsSimple<char>.GetFontWidths(new CharRuneIdentity(), doc.mDoc, ID);
			GC.KeepAlive(doc);
		}
		//--

		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("The character widths in thousandths of a unit for all the characters in the font.")]
		public IDictionary<char, int> Widths {
			get {
				LoadMetrics();
				// The same cached SortedList instance is returned on every read.
				return pex;
			}
		}
		//--

		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		SortedList<char, int> pex;

		/// <summary>
		/// Identity mapping: each char is its own rune and always converts back unchanged.
		/// </summary>
		sealed class CharRuneIdentity : IRuneFromChar<char> {
			public CharRuneIdentity() { }

			public char ToRune(char c) {
				return c;
			}

			public bool RuneIsChar(char rune) {
				return true;
			}

			public bool RuneToChar(char rune, out char c) {
				c = rune;
				return true;
			}
		}
		//--

		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("The support for encoding text.")]
		public enum EncodingSupport {
			[System.ComponentModel.Category("Settings")]
			[System.ComponentModel.Description("Encode all text.")]
			All = 0,
			[System.ComponentModel.Category("Settings")]
			[System.ComponentModel.Description("Encode nothing if any character is not included in the font.")]
			NoneIfAnyNotSupported = 1,
			[System.ComponentModel.Category("Settings")]
			[System.ComponentModel.Description("Encode up to and excluding the first character not included in the font.")]
			SupportedPrefix = 2
		}
		//--

		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Whether the font is a complex composite font.")]
		public bool IsComposite {
			get { return XUtils.KeepAlive(this, ObjectUtils.FontObjIsComposite(mIndirectObject)); }
		}
		//--

		// FontFlags

		[System.Flags]
		internal enum FontFlags {
			/// <summary>
			/// These values are the bit positions of the PDF font descriptor /Flags entry: bits 1
			/// to 4, 6, 7 and 17 to 19.
			/// </summary>
			FixedPitch = 1,
			Serif = 2,
			Symbolic = 4,
			Script = 8,
			Nonsymbolic = 32,
			Italic = 64,
			AllCap = 65536,
			SmallCap = 131072,
			ForceBold = 262144,
		}
		//--

		// PRIVATE

		int Descendent {
			// This is the object ID on which Flags reads and writes /Flags.
			get { return XUtils.KeepAlive(this, ObjectUtils.GetFontObjDescendent(mIndirectObject)); }
		}

		FontFlags Flags {
			// The getter casts the stored integer straight to the enum; the setter writes it back
			// as decimal text.
			get { return (FontFlags)Doc.GetInfoInt(Descendent, "/Flags"); }
			set { Doc.SetInfo(Descendent, "/Flags", ((int)value).ToString()); }
		}

		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("The font writing mode.")]
		public WritingModeType WritingMode {
			get {
				if (XUtils.KeepAlive(this, mIndirectObject.Vertical)) {
					return WritingModeType.Vertical;
				} else {
					return WritingModeType.Horizontal;
				}
			}
		}
		//--

		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("The font writing mode type.")]
		public enum WritingModeType {
			[System.ComponentModel.Category("Settings")]
			[System.ComponentModel.Description("Horizontal writing mode.")]
			Horizontal = 0,
			[System.ComponentModel.Category("Settings")]
			[System.ComponentModel.Description("Vertical writing mode.")]
			Vertical = 1,
		}
		//--

		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Whether the font is for vertical writing.")]
		public bool IsVertical {
			get { return XUtils.KeepAlive(this, ObjectUtils.FontObjIsVertical(mIndirectObject)); }
		}
		//--

		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("The embedded font file.")]
		public StreamObject EmbeddedFont {
			get {
				Doc doc = Doc;
				int id = ObjectUtils.GetFontObjEmbeddedFont(doc.mDoc, mIndirectObject);
				GC.KeepAlive(this);
				GC.KeepAlive(doc);
				// An ID of 0 means there is no embedded file. A non-stream object also yields
				// null, because of the 'as' cast.
				if (id != 0) {
					return Doc.ObjectSoup[id] as StreamObject;
				} else {
					return null;
				}
			}
		}
		//--

		[System.ComponentModel.Category("Operation")]
		[System.ComponentModel.Description("Unembed the font if this is a simple operation. Latin based fonts can often be unembedded as a simple and fast operation.")]
		public int UnembedFont() {
			int del = 0;
			// Only fonts without the Symbolic bit are considered.
			if ((Flags & FontFlags.Symbolic) == 0) {
				string Encoding = Doc.GetInfo(ID, "/Encoding");
				// When /Encoding is empty, the registry of the first descendant font is used
				// instead, which is how composite fonts are checked.
				if (Encoding == System.String.Empty) Encoding = Doc.GetInfo(ID, "/DescendantFonts[0]/CIDSystemInfo/Registry");
				if ((Encoding == "/WinAnsiEncoding") || (Encoding == "Adobe") || (Encoding == "/StandardEncoding")) {
					string baseFont = BaseFont;
					// Fonts whose names end in Expert suffixes are left embedded.
					if (!baseFont.EndsWith("-ExpertEncoding", System.StringComparison.Ordinal) && !baseFont.EndsWith("-Expert", System.StringComparison.Ordinal)) {
						del = UnembedFontNoChecks();
					}
				}
			}
			// The result is 0 whenever any check fails.
			return del;
		}
		//--

		internal int UnembedFontNoChecks() {
			int del = 0;
			// A /Subtype value that reads as 0 leaves the font unchanged and returns 0.
			int subtypeID = Doc.GetInfoInt(ID, "/Subtype");
			if (subtypeID != 0) {
				string baseFont = BaseFont;
				StreamObject fontFile = EmbeddedFont;
				// The font is rewritten when it is marked as a surrogate or has an embedded file.
				if ((Doc.GetInfo(ID, "Surrogate") == "1") || (fontFile != null)) {
					// The returned count is the embedded stream's Length; a surrogate with no file
					// returns 0.
					if (fontFile != null) del = fontFile.Length;
					// A new object is created from the old subtype's /Type, and its ID replaces
					// /Subtype. The plain base font name is recorded on both objects, and the
					// width entries of the new object are set to empty.
					subtypeID = Doc.AddObject(Doc.GetInfo(subtypeID, "/Type"));
					Doc.SetInfo(ID, "/Subtype", subtypeID);
					Doc.SetInfo(ID, "/UnembeddedSubtype", baseFont);
					Doc.SetInfo(subtypeID, "/BaseFont", baseFont);
					Doc.SetInfo(subtypeID, "/FirstChar", String.Empty);
					Doc.SetInfo(subtypeID, "/LastChar", String.Empty);
					Doc.SetInfo(subtypeID, "/Widths", String.Empty);
				}
			}
			return del;
		}
		//--

		// STATIC

		// GetEncoding

		public static IDictionary<char, char> GetEncoding(LanguageType type, bool vertical) {
			if (type == LanguageType.Unicode) {
				// Unicode has no single-byte encoding map, so it is refused.
				throw PDFException.Create("name does not support unicode.");
			}
			IDictionary<char, char> encoding = ObjectUtils.GetEncoding(type.ToString(), vertical, false);
			// Null is passed through when no map exists for the language and direction.
			if (encoding == null) return null;
			// Each call returns a new SortedList, so changes made by the caller do not reach the
			// map ObjectUtils returned.
			return new SortedList<char, char>(encoding); // make a copy to seal it
		}

	} // FontObject
} // WebAlvetor.ABCpdf9.Objects
