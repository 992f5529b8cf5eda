namespace WebAlvetor.FlashEngine {
	/// <summary>A line style that may change between the start and end shapes of a morph.</summary>
	internal interface ISwfMorphLineStyle {

		/// <summary>The line style at the ratio (0 start shape, 65535 end shape).</summary>
		ISwfLineStyle ToLineStyle(ushort ratio);
	}
}
