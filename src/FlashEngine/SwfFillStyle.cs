namespace WebAlvetor.FlashEngine {
	/// <summary>
	/// Base of the fill styles read from a shape. A fill that does not morph is its own morph
	/// variant at every ratio.
	/// </summary>
	internal abstract class SwfFillStyle : ISwfFillStyle, ISwfMorphFillStyle {

		/// <summary>The fill of glyph shapes, which have no style arrays: solid black.</summary>
		public static readonly SwfFillStyle Default = new SwfSolidFillStyle { Color = Argb.Black };

		// methods
		protected SwfFillStyle() { }

		ISwfFillStyle ISwfMorphFillStyle.ToFillStyle(ushort ratio) {
			return this;
		}

		// properties
		public abstract SwfFillStyleType StyleType { get; }

		public virtual ushort Ratio {
			get {
				return 0;
			}
		}

		public virtual ISwfMorphFillStyle OriginalStyle {
			get {
				return null;
			}
		}
	}
}
