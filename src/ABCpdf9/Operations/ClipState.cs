/*
 * Chains clip paths into a stack through Parent. Each state's region is its parent's region
 * intersected with its own path, and it is built once and cached.
 */
using System.Drawing;
using System.Drawing.Drawing2D;

namespace WebAlvetor.ABCpdf9.Operations
{
	internal sealed class ClipState
	{
		public ClipState Parent;
		public ClipPath ClipPath;
		
		private Region _Region;

		public ClipState(ClipState parent)
		{
			Parent = parent;
		}
		
		public bool IsVisible(PointF pt)
        {
			Region region = this.Region;
			return region == null || this.Region.IsVisible(pt);
        }

		public Region Region
		{
			get
			{
				if (_Region == null)
				{
					if (Parent == null)
						_Region = new Region();
					else
						_Region = Parent.Region.Clone();
					// ClipPath must be set before Region is first read. A null path leaves the
					// parent's region unchanged.
					GraphicsPath path = ClipPath.GraphicsPath;
					if (path != null)
						_Region.Intersect(path);
				}
				return _Region;
			}
		}

		public RectangleF[] Scans
		{
			get
			{
				return Region.GetRegionScans(new Matrix());
			}
		}
	}
}
