namespace WebAlvetor.ABCpdf14.Exporters
{
	/// <summary>
	/// A point with single precision coordinates, as the exporter passes path points.
	/// </summary>
	internal struct PointF
	{
		public float X;
		public float Y;

		public PointF(float x, float y)
		{
			X = x;
			Y = y;
		}
	}
}
