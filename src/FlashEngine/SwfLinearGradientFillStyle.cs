/*
 * A non-morph gradient fill whose only additions are the LinearGradient style type and the
 * linear-gradient interface.
 */
namespace WebAlvetor.FlashEngine {

    internal sealed class SwfLinearGradientFillStyle : SwfGradientFillStyle, ISwfLinearGradientFillStyle {

        // methods
        public SwfLinearGradientFillStyle() { }

        public override SwfFillStyleType StyleType {
            get {
                return SwfFillStyleType.LinearGradient;
            }
        }

    }

}
