/*
 * A gray colour holding one double. Equals treats two gray colours as equal when
 * StaticMath.DoubleIsZeroRelativeToOne accepts their difference, and treats any other PdfColor
 * subtype as unequal.
 */
using WebAlvetor.ABCpdf14.Atoms;

namespace WebAlvetor.FlashEngine
{
    internal sealed class PdfGrayColor : PdfColor
    {

        #region private

        private double m_gray;

        #endregion

        #region init

        public PdfGrayColor(double color)
        {
            m_gray = color;
        }

        #endregion

        #region method
        public override bool Equals(PdfColor color)
        {
            if (color == this) return true;
            PdfGrayColor gc = color as PdfGrayColor;
            // A tolerance is used instead of == so that values differing only by rounding still
            // compare equal.
            return gc != null && StaticMath.DoubleIsZeroRelativeToOne(m_gray - gc.m_gray);
        }
        #endregion

        #region properties
        public double Color => m_gray;

        #endregion
    }
}
