using System.Collections.Generic;

namespace WebAlvetor.ABCpdf14.Internal.MIRINOR.Drawing
{
	/// <summary>
	/// An area of the plane: unbounded at first, then the intersection of the paths it is
	/// intersected with.
	/// </summary>
	internal sealed class Region
	{
		private readonly List<GraphicsPath> mPaths = new List<GraphicsPath>();

		/// <summary>An unbounded region.</summary>
		public Region()
		{
		}

		/// <summary>A copy that can be intersected further without changing this region.</summary>
		public Region Clone()
		{
			Region r = new Region();
			r.mPaths.AddRange(mPaths);
			return r;
		}

		/// <summary>The region becomes its intersection with a path; a null path leaves it as it is.</summary>
		public void Intersect(GraphicsPath path)
		{
			if (path != null) mPaths.Add(path);
		}

		/// <summary>Whether a point lies in the region.</summary>
		public bool IsVisible(PointV pt)
		{
			foreach (GraphicsPath path in mPaths)
			{
				if (!path.IsVisible(pt)) return false;
			}
			return true;
		}
	}
}
