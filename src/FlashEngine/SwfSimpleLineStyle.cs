namespace WebAlvetor.FlashEngine {
	/// <summary>A line of one width and colour.</summary>
	internal sealed class SwfSimpleLineStyle : SwfLineStyle {
		public Argb Color;

		public SwfSimpleLineStyle() { }

		public override bool IsStroke {
			get { return false; }
		}
	}
}
