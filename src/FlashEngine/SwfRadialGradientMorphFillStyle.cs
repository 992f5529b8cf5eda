/*
 * A radial gradient with a start and an end state. ToFillStyle turns it into a fill style for one
 * morph ratio. That fill style still reports the radial type and points back to this morph style.
 */
namespace WebAlvetor.FlashEngine {
	/// <summary>A morph radial gradient fill.</summary>
	internal sealed class SwfRadialGradientMorphFillStyle : SwfGradientMorphFillStyle {
		/// <summary>
		/// Beyond the base construction from style and ratio, it only keeps the morph style to give
		/// back as OriginalStyle.
		/// </summary>
		private sealed class RadialGradientFillStyle : GradientFillStyle {
			private readonly SwfRadialGradientMorphFillStyle _originalStyle;

			public RadialGradientFillStyle(SwfRadialGradientMorphFillStyle style, ushort ratio) : base(style, ratio) {
				_originalStyle = style;
			}

			public override SwfFillStyleType StyleType {
				get { return SwfFillStyleType.RadialGradient; }
			}

			public override ISwfMorphFillStyle OriginalStyle {
				get { return _originalStyle; }
			}
		}

		public SwfRadialGradientMorphFillStyle() { }

		public override SwfFillStyleType StyleType {
			get { return SwfFillStyleType.RadialGradient; }
		}

		public override ISwfFillStyle ToFillStyle(ushort ratio) {
			// Each call makes a new object; no style is kept per ratio.
			return new RadialGradientFillStyle(this, ratio);
		}
	}
}
