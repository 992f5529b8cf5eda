/*
 * Stroke settings: colour, width, miter limit, line join and line cap, all mutable through
 * properties. The Argb constructor wraps the colour in a PdfRgbColor. The remaining defaults
 * (miter limit 10, Miter join, Flat cap) match what PdfGraphicsState.Clear sets, so a new pen
 * differs from a cleared state only in colour and width.
 */
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.FlashEngine
{
    internal sealed class PdfPen
    {

        #region members

        private PdfColor m_color;
        private double m_width;
        private double m_miter_limit;
        private MediaLineJoin m_line_join;
        private MediaLineCap m_line_cap;

        #endregion

        #region private

        #endregion

        #region creation

        public PdfPen(Argb color, double width)
            : this(new PdfRgbColor(color), width)
        {
        }

        public PdfPen(PdfColor color, double width)
        {
            m_color = color;
            m_width = width;
            m_miter_limit = 10;
            m_line_join = MediaLineJoin.Miter;
            m_line_cap = MediaLineCap.Flat;
        }

        #endregion

        #region properties

        public PdfColor Color { get => m_color; set => m_color = value; }

        public double Width { get => m_width; set => m_width = value; }

        public double MiterLimit { get => m_miter_limit; set => m_miter_limit = value; }

        public MediaLineJoin LineJoin { get => m_line_join; set => m_line_join = value; }

        public MediaLineCap LineCap { get => m_line_cap; set => m_line_cap = value; }

        #endregion

    }
}
