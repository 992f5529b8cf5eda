namespace WebAlvetor.ABCpdf14
{
	/// <summary>
	/// The PDF blend modes, in the order the PDF specification lists them.
	/// </summary>
	public enum BlendMode
	{
		/// <summary>Normal.</summary>
		Normal,
		/// <summary>Multiply.</summary>
		Multiply,
		/// <summary>Screen.</summary>
		Screen,
		/// <summary>Overlay.</summary>
		Overlay,
		/// <summary>Darken.</summary>
		Darken,
		/// <summary>Lighten.</summary>
		Lighten,
		/// <summary>ColorDodge.</summary>
		ColorDodge,
		/// <summary>ColorBurn.</summary>
		ColorBurn,
		/// <summary>HardLight.</summary>
		HardLight,
		/// <summary>SoftLight.</summary>
		SoftLight,
		/// <summary>Difference.</summary>
		Difference,
		/// <summary>Exclusion.</summary>
		Exclusion,
		/// <summary>Hue.</summary>
		Hue,
		/// <summary>Saturation.</summary>
		Saturation,
		/// <summary>Color.</summary>
		Color,
		/// <summary>Luminosity.</summary>
		Luminosity,
	}
}
