namespace WebAlvetor.FlashEngine {
	/// <summary>A LINESTYLE2 line: width, flags, miter limit and a fill (a solid colour or any fill).</summary>
	internal sealed class SwfStrokeStyle : SwfLineStyle {
		public SwfStrokeFlags StrokeFlags;
		public UFixed16 MiterLimit;
		public SwfFillStyle FillStyle;

		public SwfStrokeStyle() { }

		public override bool IsStroke {
			get { return true; }
		}
	}
}
