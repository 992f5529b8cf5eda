namespace WebAlvetor.FlashEngine {
	/// <summary>Base of the line styles of a morph shape.</summary>
	internal abstract class SwfMorphLineStyle : ISwfMorphLineStyle {
		public RatioUInt16 Width;

		protected SwfMorphLineStyle() { }

		public abstract ISwfLineStyle ToLineStyle(ushort ratio);
	}
}
