/*
 * Morphing linear gradient fill whose ToFillStyle creates a LinearGradientFillStyle snapshot at
 * the given ratio. The snapshot gets its matrix, flags and records from the base GradientFillStyle
 * and keeps a link back to this morph style as OriginalStyle.
 */
namespace WebAlvetor.FlashEngine {

    internal sealed class SwfLinearGradientMorphFillStyle : SwfGradientMorphFillStyle {

        private sealed class LinearGradientFillStyle : GradientFillStyle, ISwfLinearGradientFillStyle {

            // fields
            private readonly SwfLinearGradientMorphFillStyle _originalStyle;

            // methods
            public LinearGradientFillStyle(SwfLinearGradientMorphFillStyle style, ushort ratio)
                : base(style, ratio) {
                // Kept so that OriginalStyle can return the morph style this snapshot was built
                // from.
                _originalStyle = style;
            }

            // properties
            public override SwfFillStyleType StyleType {
                get {
                    return SwfFillStyleType.LinearGradient;
                }
            }

            public override ISwfMorphFillStyle OriginalStyle {
                get {
                    return _originalStyle;
                }
            }

        }
        // methods
        public SwfLinearGradientMorphFillStyle() { }

        public override SwfFillStyleType StyleType {
            get {
                return SwfFillStyleType.LinearGradient;
            }
        }

        /// <summary>
        /// Each call allocates a fresh snapshot; nothing is cached per ratio.
        /// </summary>
        public override ISwfFillStyle ToFillStyle(ushort ratio) {
            return new LinearGradientFillStyle(this, ratio);
        }

    }

}
