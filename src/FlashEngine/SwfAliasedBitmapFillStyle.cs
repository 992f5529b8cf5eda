namespace WebAlvetor.FlashEngine {
	/// <summary>
	///  Represents an aliased bitmap fill repeating.
	/// </summary>
	internal sealed class SwfAliasedBitmapFillStyle : SwfBitmapFillStyle {
		/// <summary>
		///  Initializes a new instance of the <see cref="SwfAliasedBitmapFillStyle" /> class.
		/// </summary>
		public SwfAliasedBitmapFillStyle() : base() { }
		/// <summary>
		///  Gets the type of aliased bitmap repeating fill style.
		/// </summary>
		/// <value>
		///  <see cref="SwfFillStyleType.AliasedBitmap" />.
		/// </value>
		public override SwfFillStyleType StyleType {
			// Marks this bitmap fill as the aliased repeating kind; the base class holds
			// everything else.
			get { return SwfFillStyleType.AliasedBitmap; }
		}
	}
}
