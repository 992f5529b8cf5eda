/*
 * A PDF boolean made only through NewTrue or NewFalse, since the constructor is private; each call
 * gives a new instance.
 */
using WebAlvetor.ABCpdf14.Atoms;

namespace WebAlvetor.FlashEngine
{
    /// <summary>
    /// A boolean value, written as true or false.
    /// </summary>
    internal sealed class PdfBoolean : PdfData
    {
        #region members

        private readonly bool m_value;

        #endregion

        #region creation

        private PdfBoolean(bool value)
        {
            m_value = value;
        }

        public static PdfBoolean NewTrue()
        {
            return new PdfBoolean(true);
        }

        public static PdfBoolean NewFalse()
        {
            return new PdfBoolean(false);
        }

        #endregion

        #region methods

        public override Atom ToAtom()
        {
            // Converts to a BoolAtom for use in a document dictionary or array.
            return new BoolAtom(m_value);
        }

        public override string ToString()
        {
            // Content-stream text uses the lowercase PDF keywords true and false.
            return m_value ? "true" : "false";
        }

        #endregion
    }
}
