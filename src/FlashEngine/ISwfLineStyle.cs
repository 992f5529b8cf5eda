namespace WebAlvetor.FlashEngine {
	/// <summary>A line style of a shape at one morph ratio.</summary>
	internal interface ISwfLineStyle {

		/// <summary>The line width in twips.</summary>
		double Width { get; }

		/// <summary>True for a stroke with a fill (a line style 2), false for a plain coloured line.</summary>
		bool IsStroke { get; }
	}
}
