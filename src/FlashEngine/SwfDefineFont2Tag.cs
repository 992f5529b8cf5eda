/*
 * Marks a font as DefineFont2; its fields come from SwfDefineFont2BaseTag.
 */
namespace WebAlvetor.FlashEngine {
	/// <summary>DefineFont2.</summary>
	internal sealed class SwfDefineFont2Tag : SwfDefineFont2BaseTag {
		public SwfDefineFont2Tag() { }

		public override SwfTagType TagType {
			get { return SwfTagType.DefineFont2; }
		}
	}
}
