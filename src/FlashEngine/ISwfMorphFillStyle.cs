namespace WebAlvetor.FlashEngine {
	/// <summary>A fill style that may change between the start and end shapes of a morph.</summary>
	internal interface ISwfMorphFillStyle {

		SwfFillStyleType StyleType { get; }

		/// <summary>The fill style at the ratio (0 start shape, 65535 end shape).</summary>
		ISwfFillStyle ToFillStyle(ushort ratio);
	}
}
