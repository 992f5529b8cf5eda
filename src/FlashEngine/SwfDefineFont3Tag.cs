namespace WebAlvetor.FlashEngine {
	/// <summary>DefineFont3: glyphs in twentieths of the em square.</summary>
	internal sealed class SwfDefineFont3Tag : SwfDefineFont2BaseTag {
		public SwfDefineFont3Tag() { }

		public override SwfTagType TagType {
			get { return SwfTagType.DefineFont3; }
		}
	}
}
