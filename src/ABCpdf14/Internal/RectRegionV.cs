namespace WebAlvetor.ABCpdf14.Internal
{
	/// <summary>
	/// A region of a page held by value; the region is one rectangle, which is also its bounds.
	/// </summary>
	internal struct RectRegionV
	{
		private RectV mBounds;

		/// <summary>
		/// The region becomes the rectangle.
		/// </summary>
		public void Assign(in RectV rect)
		{
			mBounds = rect;
		}

		/// <summary>
		/// The smallest rectangle that holds the region.
		/// </summary>
		public RectV Bounds
		{
			get { return mBounds; }
		}
	}
}
