using System.Collections.Generic;

namespace WebAlvetor.ABCpdf14.Internal.MIRINOR.Drawing
{
	/// <summary>
	/// A path of figures made of lines and Bezier curves. Curves are flattened into lines as they
	/// are added, so each figure is held as a polygon.
	/// </summary>
	internal sealed class GraphicsPath
	{
		private const int BezierSteps = 16;
		private readonly List<List<PointV>> mFigures = new List<List<PointV>>();
		private List<PointV> mCurrent;

		/// <summary>Starts a new figure without closing the current one.</summary>
		public void StartFigure()
		{
			mCurrent = null;
		}

		/// <summary>Closes the current figure; the next segment starts a new one.</summary>
		public void CloseFigure()
		{
			mCurrent = null;
		}

		/// <summary>Adds a line, joined to the current figure.</summary>
		public void AddLine(PointV from, PointV to)
		{
			Append(from);
			mCurrent.Add(to);
		}

		/// <summary>Adds a cubic Bezier curve, joined to the current figure.</summary>
		public void AddBezier(PointV p0, PointV p1, PointV p2, PointV p3)
		{
			Append(p0);
			for (int i = 1; i <= BezierSteps; i++)
			{
				double t = (double)i / BezierSteps, u = 1 - t;
				double a = u * u * u, b = 3 * u * u * t, c = 3 * u * t * t, d = t * t * t;
				mCurrent.Add(new PointV(a * p0.X + b * p1.X + c * p2.X + d * p3.X, a * p0.Y + b * p1.Y + c * p2.Y + d * p3.Y));
			}
		}

		private void Append(PointV start)
		{
			if (mCurrent == null)
			{
				mCurrent = new List<PointV>();
				mFigures.Add(mCurrent);
				mCurrent.Add(start);
				return;
			}
			PointV last = mCurrent[mCurrent.Count - 1];
			if (last.X != start.X || last.Y != start.Y) mCurrent.Add(start);
		}

		/// <summary>Whether a point lies inside the path (alternate, even-odd, filling).</summary>
		internal bool IsVisible(PointV pt)
		{
			bool inside = false;
			foreach (List<PointV> figure in mFigures)
			{
				int n = figure.Count;
				for (int i = 0, j = n - 1; i < n; j = i++)
				{
					PointV a = figure[i], b = figure[j];
					if ((a.Y > pt.Y) != (b.Y > pt.Y) && pt.X < (b.X - a.X) * (pt.Y - a.Y) / (b.Y - a.Y) + a.X)
						inside = !inside;
				}
			}
			return inside;
		}
	}
}
