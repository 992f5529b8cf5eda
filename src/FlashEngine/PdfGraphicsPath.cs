/*
 * Builds a path by forwarding each move, line, curve, rectangle and close command to its own
 * PdfContentStream, while tracking the current point and a running bounding box of everything
 * drawn. Move only updates the current point. Line and Bezier segments measure their bounds from
 * the previous current point, so the box depends on the order of calls. Bounds stays null until a
 * segment, rectangle or close adds to it. Clear resets both the stream and the tracking state so
 * the object can be reused.
 */
namespace WebAlvetor.FlashEngine
{
    internal sealed class PdfGraphicsPath
    {

        #region members

        /// <summary>
        /// Start of the next line or curve for bounds purposes; it starts at (0,0), so a segment
        /// added before any Move is measured from the origin.
        /// </summary>
        private double m_current_x;                 // Current point of path.
        private double m_current_y;
        /// <summary>
        /// Null means nothing has contributed yet; a Move on its own never sets it.
        /// </summary>
        private RefRectD m_bounds = null;                  // Bounds of path.
        private PdfContentStream m_content;
        #endregion

        #region private

        #endregion

        #region creation

        public PdfGraphicsPath(PdfGraphicsCache cache, PdfGraphicsOptions options)
        {
            m_content = new PdfContentStream(cache, options);
        }

        #endregion

        #region properties

        public PdfContentStream ContentStream => m_content;

        public RefRectD Bounds => m_bounds;
        #endregion

        #region methods

        /// <summary>
        /// Clear resets the stream together with the tracking fields, so the bounds always describe
        /// only the content still in the stream.
        /// </summary>
        public void Clear()
        {
            m_current_x = 0.0;
            m_current_y = 0.0;
            m_bounds = null;
            m_content.Clear();
        }

        /// <summary>
        /// Adds the current point as a zero-size box. ClosePath calls this, so a path made of only
        /// a Move followed by a close gets bounds equal to that single point.
        /// </summary>
        private void expand()
        {
            if (m_bounds == null)
            {
                m_bounds = new RefRectD(m_current_x, m_current_y, 0.0, 0.0);
            }
            else
            {
                m_bounds.Union(m_current_x, m_current_y);
            }
        }

        /// <summary>
        /// A null rectangle is ignored. The first rectangle is passed into a new RefRectD rather
        /// than stored, so later unions work on this object and not on the caller's rectangle.
        /// </summary>
        private void expand(RefRectD rect)
        {
            if (rect == null) return;
            if (m_bounds == null)
            {
                m_bounds = new RefRectD(rect);
            }
            else
            {
                m_bounds.Union(rect);
            }
        }

        private void expand(double x, double y, double width, double height)
        {
            if (m_bounds == null)
            {
                m_bounds = new RefRectD(x, y, width, height);
            }
            else
            {
                m_bounds.Union(x, y, width, height);
            }
        }

        public void ClosePath()
        {
            expand();

            // Add command.

            m_content.ClosePath();
        }

        public void Move(PointI point)
        {
            Move(point.X, point.Y);
        }

        public void Move(PointD point)
        {
            Move(point.X, point.Y);
        }

        public void Move(double x, double y)
        {
            // Add command.

            m_content.Move(x, y);

            m_current_x = x;
            m_current_y = y;
        }

        public void AddLine(PointI point)
        {
            AddLine(point.X, point.Y);
        }

        public void AddLine(PointD point)
        {
            AddLine(point.X, point.Y);
        }

        public void AddLine(double x, double y)
        {
            // Add command.

            m_content.AddLine(x, y);

            // The min and max outputs become a box: for example, min (2,5) and max (10,8) give
            // expand(2, 5, 8, 3).
            double min_x, min_y, max_x, max_y;
            RefRectD.GetLineBounds(m_current_x, m_current_y, x, y, out min_x, out min_y, out max_x, out max_y);

            expand(min_x, min_y, max_x - min_x, max_y - min_y);

            m_current_x = x;
            m_current_y = y;
        }

        public void AddBezier(PointI controlPoint0, PointI controlPoint1, PointI endPoint)
        {
            AddBezier(
                controlPoint0.X, controlPoint0.Y,
                controlPoint1.X, controlPoint1.Y,
                endPoint.X, endPoint.Y);
        }

        public void AddBezier(PointD controlPoint0, PointD controlPoint1, PointD endPoint)
        {
            AddBezier(
                controlPoint0.X, controlPoint0.Y,
                controlPoint1.X, controlPoint1.Y,
                endPoint.X, endPoint.Y);
        }

        public void AddBezier(
            double controlX0, double controlY0,
            double controlX1, double controlY1,
            double endX, double endY)
        {
            // Add command.

            m_content.AddBezier(controlX0, controlY0, controlX1, controlY1, endX, endY);

            double x_min, x_max, y_min, y_max;

            // The x and y extents are computed separately from the start value, the two control
            // values and the end value, and are then joined into one box.
            RefRectD.GetBezierBounds(m_current_x, controlX0, controlX1, endX, out x_min, out x_max);
            RefRectD.GetBezierBounds(m_current_y, controlY0, controlY1, endY, out y_min, out y_max);

            expand(x_min, y_min, x_max - x_min, y_max - y_min);

            m_current_x = endX;
            m_current_y = endY;
        }

        /// <summary>
        /// The rectangle is written and added to the bounds, then the current point moves to its
        /// far corner. For example, (10,20,30,40) leaves the current point at (40,60). rect must be
        /// non-null because its fields are read at the end.
        /// </summary>
        public void AddRectangle(RefRectD rect)
        {
            m_content.AddRectangle(rect);

            expand(rect);

            m_current_x = rect.X + rect.Width;
            m_current_y = rect.Y + rect.Height;
        }

        #endregion

    }
}
