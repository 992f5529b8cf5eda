namespace WebAlvetor.ABCpdf14.Internal.MIRINOR.Drawing
{
	/// <summary>
	/// A point with double precision coordinates.
	/// </summary>
	internal struct PointV
	{
		public double X;
		public double Y;

		public PointV(double x, double y)
		{
			X = x;
			Y = y;
		}
	}
}
