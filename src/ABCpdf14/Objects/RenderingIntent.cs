namespace WebAlvetor.ABCpdf14.Objects
{
	/// <summary>The PDF rendering intents used when colors are converted.</summary>
	public enum RenderingIntent
	{
		/// <summary>Perceptual.</summary>
		Perceptual,
		/// <summary>Relative colorimetric.</summary>
		RelativeColorimetric,
		/// <summary>Saturation.</summary>
		Saturation,
		/// <summary>Absolute colorimetric.</summary>
		AbsoluteColorimetric,
	}
}
