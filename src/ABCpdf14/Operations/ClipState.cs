namespace WebAlvetor.ABCpdf14.Operations;

using WebAlvetor.ABCpdf14.Internal.MIRINOR.Drawing;

/// <summary>
/// A node in a chain of nested clips whose region is the intersection of its own path with every
/// ancestor's region.
/// </summary>
internal sealed class ClipState
{
	public ClipState Parent;
	public ClipPath ClipPath;
	private Region mRegion;

	public ClipState(ClipState parent)
	{
		this.Parent = parent;
	}

	public bool IsVisible(PointV pt)
	{
		Region region = this.Region;
		if (region == null)
		{
			return true;
		}
		// Points are given the same scale that ClipPath applies to its paths.
		pt.X *= ClipPath.Scale;
		pt.Y *= ClipPath.Scale;
		return region.IsVisible(pt);
	}

	private Region Region
	{
		get
		{
			if (this.mRegion == null)
			{
				Region parentRegion = this.Parent == null ? null : this.Parent.Region;
				if (this.ClipPath.GraphicsPath == null)
				{
					// A path not built yet adds no clip of its own and is not cached, so the
					// ancestors' region (or none) stands until it is.
					return parentRegion;
				}
				if (parentRegion == null)
				{
					// With no clipping ancestor the region begins unbounded, so the visible area is
					// this clip path alone.
					this.mRegion = new Region();
				}
				else
				{
					this.mRegion = parentRegion.Clone();
				}
				this.mRegion.Intersect(this.ClipPath.GraphicsPath);
			}
			return this.mRegion;
		}
	}
}
