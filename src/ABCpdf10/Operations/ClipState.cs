namespace WebAlvetor.ABCpdf14.Operations;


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
				if (this.Parent == null)
				{
					// The root begins from an unbounded region, so its visible area is its own
					// clip path alone.
					this.mRegion = new Region();
				}
				else
				{
					this.mRegion = this.Parent.Region.Clone();
				}
				this.mRegion.Intersect(this.ClipPath.GraphicsPath);
			}
			return this.mRegion;
		}
	}
}
