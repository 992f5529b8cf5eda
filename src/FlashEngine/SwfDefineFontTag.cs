namespace WebAlvetor.FlashEngine {
	/// <summary>DefineFont: glyph shapes only; the name and code table come in a DefineFontInfo tag.</summary>
	internal sealed class SwfDefineFontTag : SwfDefineFontBaseTag {
		/// <summary>The font's DefineFontInfo (or DefineFontInfo2) tag.</summary>
		public FontInfoTag FontInfo;

		public SwfDefineFontTag() { }

		public override SwfTagType TagType {
			get { return SwfTagType.DefineFont; }
		}

		/// <summary>DefineFontInfo: the font name, flags and the character of each glyph.</summary>
		public class FontInfoTag : SwfTag {
			public string FontName;
			public SwfFontInfoFlags FontInfoFlags;
			public char[] CodeTable;

			public FontInfoTag() { }

			public override SwfTagType TagType {
				get { return SwfTagType.DefineFontInfo; }
			}
		}

		/// <summary>DefineFontInfo2: also a language code.</summary>
		public sealed class FontInfo2Tag : FontInfoTag {
			public byte LanguageCode;

			public FontInfo2Tag() { }

			public override SwfTagType TagType {
				get { return SwfTagType.DefineFontInfo2; }
			}
		}
	}
}
