/*
 * A gradient filter whose only own member reports the GradientGlow filter type.
 */
namespace WebAlvetor.FlashEngine {

    internal sealed class SwfGradientGlowFilter : SwfGradientFilter {

        // methods
        public SwfGradientGlowFilter() { }

        public override SwfFilterType FilterType {
            get {
                return SwfFilterType.GradientGlow;
            }
        }

    }

}
