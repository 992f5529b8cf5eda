/*
 * A focal gradient morph fill. ToFillStyle builds the fill for one ratio: the base class handles
 * the gradient, and the nested class interpolates the focal point between its two ends. The result
 * points back to this style through OriginalStyle.
 */
namespace WebAlvetor.FlashEngine {
	/// <summary>A morph focal gradient fill: the focal point is held at each end.</summary>
	internal sealed class SwfFocalGradientMorphFillStyle : SwfGradientMorphFillStyle {
		private sealed class FocalGradientFillStyle : GradientFillStyle {
			private readonly SwfFocalGradientMorphFillStyle _originalStyle;
			public readonly float FocalPoint;

			public FocalGradientFillStyle(SwfFocalGradientMorphFillStyle style, ushort ratio) : base(style, ratio) {
				_originalStyle = style;
				// The focal point for this ratio is taken between the start and end focal points.
				FocalPoint = style.FocalPoint.Interpolate(ratio);
			}

			public override SwfFillStyleType StyleType {
				get { return SwfFillStyleType.FocalGradient; }
			}

			public override ISwfMorphFillStyle OriginalStyle {
				get { return _originalStyle; }
			}
		}

		public RatioFixed16 FocalPoint;

		public SwfFocalGradientMorphFillStyle() { }

		public override SwfFillStyleType StyleType {
			get { return SwfFillStyleType.FocalGradient; }
		}

		public override ISwfFillStyle ToFillStyle(ushort ratio) {
			return new FocalGradientFillStyle(this, ratio);
		}
	}
}
