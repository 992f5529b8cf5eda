namespace WebAlvetor.ABCpdf14.Objects
{
	/// <summary>How pixels are interpolated when an image is resized.</summary>
	public enum Interpolation
	{
		/// <summary>The method is chosen to suit the image.</summary>
		Auto,
		/// <summary>Nearest neighbour.</summary>
		NearestNeighbor,
		/// <summary>Bilinear.</summary>
		Bilinear,
		/// <summary>Bicubic.</summary>
		Bicubic,
	}
}
