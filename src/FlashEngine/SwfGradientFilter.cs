/*
 * Adds a gradient record array to the border filter base for the gradient bevel and gradient glow
 * filters.
 */
namespace WebAlvetor.FlashEngine {

    internal abstract class SwfGradientFilter : SwfBorderFilter {

        // fields
        public SwfGradientRecord[] Records;

        // methods
        protected SwfGradientFilter() { }

    }

}
