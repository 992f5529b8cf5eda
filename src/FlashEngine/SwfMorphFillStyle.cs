namespace WebAlvetor.FlashEngine {
	/// <summary>Base of the fill styles of a morph shape, which hold a start and an end value.</summary>
	internal abstract class SwfMorphFillStyle : ISwfMorphFillStyle {

		// methods
		protected SwfMorphFillStyle() { }

		public abstract ISwfFillStyle ToFillStyle(ushort ratio);

		// properties
		public abstract SwfFillStyleType StyleType { get; }
	}
}
