namespace WebAlvetor.FlashEngine {
	/// <summary>RemoveObject: removes the given character from a depth.</summary>
	internal sealed class SwfRemoveObjectTag : SwfTag {
		public SwfVisualTag Character;
		public ushort Depth;

		public SwfRemoveObjectTag() { }

		public override SwfTagType TagType {
			get { return SwfTagType.RemoveObject; }
		}
	}
}
