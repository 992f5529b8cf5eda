namespace WebAlvetor.FlashEngine {
	/// <summary>
	/// A fill with a bitmap character placed by a matrix; the kinds differ in smoothing and
	/// repeating.
	/// </summary>
	internal abstract class SwfBitmapFillStyle : SwfFillStyle {
		/// <summary>The bitmap; null when the id names no bitmap.</summary>
		public SwfDefineBitsBaseTag Character;
		public SwfMatrix Matrix;

		protected SwfBitmapFillStyle() { }
	}
}
