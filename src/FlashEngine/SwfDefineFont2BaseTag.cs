namespace WebAlvetor.FlashEngine {
	/// <summary>What DefineFont2 and DefineFont3 hold: name, flags, code table and the layout.</summary>
	internal abstract class SwfDefineFont2BaseTag : SwfDefineFontBaseTag {
		public SwfFontFlags FontFlags;
		public byte LanguageCode;
		public string FontName;
		public char[] CodeTable;
		/// <summary>The ascent, descent, advances, bounds and kerning; null without the layout flag.</summary>
		public SwfFontLayout FontLayout;

		protected SwfDefineFont2BaseTag() { }
	}
}
