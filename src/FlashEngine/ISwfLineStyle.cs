namespace WebAlvetor.FlashEngine {
	/// <summary>A line style of a shape at one morph ratio.</summary>
	internal interface ISwfLineStyle {

		/// <summary>The line width in twips.</summary>
		double Width { get; }
	}
}
