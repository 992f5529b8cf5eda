/*
 * Accumulates PDF path-construction operations as text in one buffer: each public method appends
 * its numeric operands, each followed by a space, then the operator taken from the shared graphics
 * cache and a newline. The order of calls is the order of operations in the output, and PDF
 * requires a path to begin with m or re before l, c or h. Clear empties the buffer for reuse, and
 * ToString returns everything written since the last Clear.
 */
using System.Text;

namespace WebAlvetor.FlashEngine
{
    /// <summary>
    /// Builds content-stream text: operands then operator, one operation a line. Operators are
    /// the shared ones of the graphics cache; numbers are written as PdfNumber writes them.
    /// </summary>
    internal sealed class PdfContentStream
    {
        #region members

        private readonly PdfGraphicsCache m_cache;
        private readonly PdfGraphicsOptions m_options;
        private readonly StringBuilder m_text = new StringBuilder();

        #endregion

        #region creation

        public PdfContentStream(PdfGraphicsCache cache, PdfGraphicsOptions options)
        {
            m_cache = cache;
            m_options = options;
        }

        #endregion

        #region methods

        private void number(double v)
        {
            // Every operand carries a trailing space, so Move writes the two numbers as PdfNumber
            // formats them, a space after each, then m and a newline.
            m_text.Append(PdfNumber.ToString(v)).Append(' ');
        }

        private void op(PdfOperator op)
        {
            m_text.Append(op.ToString()).Append('\n');
        }

        public void Clear()
        {
            // Setting Length to 0 keeps the builder's capacity for the next path.
            m_text.Length = 0;
        }

        public void Move(double x, double y)
        {
            number(x);
            number(y);
            op(m_cache.Op_m);
        }

        public void AddLine(double x, double y)
        {
            number(x);
            number(y);
            op(m_cache.Op_l);
        }

        public void AddBezier(double controlX0, double controlY0, double controlX1, double controlY1, double endX, double endY)
        {
            // The c operator takes both control points and then the end point; the start is the
            // current point.
            number(controlX0);
            number(controlY0);
            number(controlX1);
            number(controlY1);
            number(endX);
            number(endY);
            op(m_cache.Op_c);
        }

        public void AddRectangle(RefRectD rect)
        {
            // Writes x, y, width and height in that order for the re operator, which adds a closed
            // rectangle subpath.
            number(rect.X);
            number(rect.Y);
            number(rect.Width);
            number(rect.Height);
            op(m_cache.Op_re);
        }

        public void ClosePath()
        {
            // h closes the current subpath back to its start point and takes no operands.
            op(m_cache.Op_h);
        }

        /// <summary>
        /// The content-stream text written so far.
        /// </summary>
        public override string ToString()
        {
            return m_text.ToString();
        }

        #endregion
    }
}
