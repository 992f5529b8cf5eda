namespace WebAlvetor.FlashEngine {
	/// <summary>A fill style of a shape at one morph ratio.</summary>
	internal interface ISwfFillStyle {

		SwfFillStyleType StyleType { get; }

		/// <summary>The morph ratio the style stands for (0 for a style that does not morph).</summary>
		ushort Ratio { get; }

		/// <summary>The morph style this one was made from, or null.</summary>
		ISwfMorphFillStyle OriginalStyle { get; }
	}
}
