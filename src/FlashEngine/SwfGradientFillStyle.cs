/*
 * Base for non-morphing gradient fills that holds the matrix, the packed gradient flags and the
 * records as public fields and exposes them through ISwfGradientFillStyle's explicit members.
 */
namespace WebAlvetor.FlashEngine {

    internal abstract class SwfGradientFillStyle : SwfFillStyle, ISwfGradientFillStyle {

        // fields
        public ISwfMatrix Matrix;
        public SwfGradientFlags GradientFlags;
        public SwfGradientRecord[] Records;

        // methods
        protected SwfGradientFillStyle() { }

        ISwfMatrix ISwfGradientFillStyle.Matrix {
            get {
                return Matrix;
            }
        }

        SwfGradientFlags ISwfGradientFillStyle.GradientFlags {
            get {
                return GradientFlags;
            }
        }

        /// <summary>
        /// The array itself is handed out as an IList, so callers see the same elements, and its
        /// fixed size makes Add or Remove throw.
        /// </summary>
        System.Collections.Generic.IList<SwfGradientRecord> ISwfGradientFillStyle.Records {
            get {
                return Records;
            }
        }

    }

}
