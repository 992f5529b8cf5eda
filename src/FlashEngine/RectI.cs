namespace WebAlvetor.FlashEngine
{
	/// <summary>
	/// An integer rectangle held as position and size, y growing downwards (SWF twips): Top is
	/// Y and Bottom is Y + Height.
	/// </summary>
	internal struct RectI
	{
		public int X;
		public int Y;
		public int Width;
		public int Height;

		public double Left { get { return X; } }

		public double Right { get { return (double)X + Width; } }

		public double Top { get { return Y; } }

		public double Bottom { get { return (double)Y + Height; } }
	}
}
