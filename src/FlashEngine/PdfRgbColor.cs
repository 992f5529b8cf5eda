/*
 * An RGB colour built from an Argb value. Equals is true only for another PdfRgbColor whose Argb
 * compares equal with ==; any other PdfColor subtype is unequal.
 */
namespace WebAlvetor.FlashEngine
{
    internal sealed class PdfRgbColor : PdfColor
    {

        #region private

        private Argb m_argb;

        #endregion

        #region init

        public PdfRgbColor(Argb color)
        {
            m_argb = color;
        }

        #endregion

        #region properties

        #endregion

        #region method

        public override bool Equals(PdfColor color)
        {
            if (color == this) return true;
            PdfRgbColor rc = color as PdfRgbColor;
            return rc != null && rc.m_argb == m_argb;
        }

        public Argb Color => m_argb;
        #endregion
    }
}
