/*
 * A gradient filter whose only own member reports the GradientBevel filter type.
 */
namespace WebAlvetor.FlashEngine {

    internal sealed class SwfGradientBevelFilter : SwfGradientFilter {

        // methods
        public SwfGradientBevelFilter() { }

        public override SwfFilterType FilterType {
            get {
                return SwfFilterType.GradientBevel;
            }
        }

    }

}
