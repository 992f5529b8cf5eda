namespace WebAlvetor.FlashEngine {
	/// <summary>A fill style of a shape at one morph ratio.</summary>
	internal interface ISwfFillStyle {

		SwfFillStyleType StyleType { get; }
	}
}
