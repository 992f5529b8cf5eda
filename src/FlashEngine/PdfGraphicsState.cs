/*
 * Holds a mutable snapshot of the drawing settings: transform, clip resource and the matrix in
 * force after it, fill and stroke colours, line width, miter limit, join and cap. The copy
 * constructor clones the matrices but shares the colour objects, so a copy can change its
 * transform in place without affecting the original. Clear, which the default constructor also
 * runs, restores width 1, miter limit 10, Miter join, Flat cap, gray value 0 for both colours, a
 * new MatrixD and no after-clip matrix.
 */
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.FlashEngine
{
    internal sealed class PdfGraphicsState
    {

        #region members

        private Resource<IndirectObject> m_clip_ext_g_state;
        private MatrixD m_matrix_after_clip_ext_g_state;
        private MatrixD m_matrix;
        private PdfColor m_fill_color;
        private PdfColor m_stroke_color;
        private double m_line_width;
        private double m_miter_limit;
        private MediaLineJoin m_line_join;
        private MediaLineCap m_line_cap;
        #endregion

        #region private

        #endregion

        #region creation

        public PdfGraphicsState()
        {
            Clear();
        }

        /// <summary>
        /// Matrices are cloned because MatrixD is changed in place elsewhere (for example by Scale
        /// and Translate). Colours are shared by reference. Resource is a value type and is copied
        /// by the assignment. v.Matrix must be non-null.
        /// </summary>
        public PdfGraphicsState(PdfGraphicsState v)
        {
            m_clip_ext_g_state = v.m_clip_ext_g_state;
            // The after-clip matrix is null after Clear, so it is cloned only when present.
            m_matrix_after_clip_ext_g_state = v.m_matrix_after_clip_ext_g_state == null ? null : v.m_matrix_after_clip_ext_g_state.Clone();
            m_matrix = v.m_matrix.Clone();
            m_fill_color = v.m_fill_color;
            m_stroke_color = v.m_stroke_color;
            m_line_width = v.m_line_width;
            m_miter_limit = v.m_miter_limit;
            m_line_join = v.m_line_join;
            m_line_cap = v.m_line_cap;
        }

        #endregion

        #region properties

        #endregion

        #region methods

        public void Clear()
        {
            // Starts with an empty resource, meaning no clip is in effect until one is assigned.
            m_clip_ext_g_state = new Resource<IndirectObject>();
            m_matrix_after_clip_ext_g_state = null;
            m_matrix = new MatrixD();
            m_fill_color = new PdfGrayColor(0);
            m_stroke_color = new PdfGrayColor(0);
            m_line_width = 1;
            m_miter_limit = 10;
            m_line_join = MediaLineJoin.Miter;
            m_line_cap = MediaLineCap.Flat;
        }

        public Resource<IndirectObject> ClipExtGState { get => m_clip_ext_g_state; set => m_clip_ext_g_state = value; }

        public MatrixD MatrixAfterClipExtGState { get => m_matrix_after_clip_ext_g_state; set => m_matrix_after_clip_ext_g_state = value; }

        public MatrixD Matrix { get => m_matrix; set => m_matrix = value; }

        public PdfColor FillColor { get => m_fill_color; set => m_fill_color = value; }

        public PdfColor StrokeColor { get => m_stroke_color; set => m_stroke_color = value; }

        public double LineWidth { get => m_line_width; set => m_line_width = value; }

        public double MiterLimit { get => m_miter_limit; set => m_miter_limit = value; }

        public MediaLineJoin LineJoin { get => m_line_join; set => m_line_join = value; }

        public MediaLineCap LineCap { get => m_line_cap; set => m_line_cap = value; }

        #endregion

    }
}
