/*
 * Base line style that serves both as a plain and as a morph line style: ToLineStyle ignores the
 * ratio and returns the same object, and the stored ushort Width is exposed as a double.
 */
namespace WebAlvetor.FlashEngine {

    internal abstract class SwfLineStyle : ISwfLineStyle, ISwfMorphLineStyle {

        // fields
        public ushort Width;

        // methods
        protected SwfLineStyle() { }

        double ISwfLineStyle.Width {
            get {
                return Width;
            }
        }

        public abstract bool IsStroke {
            get;
        }

        ISwfLineStyle ISwfMorphLineStyle.ToLineStyle(ushort ratio) {
            return this;
        }

    }

}
