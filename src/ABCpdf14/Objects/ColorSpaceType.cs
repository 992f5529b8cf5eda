namespace WebAlvetor.ABCpdf14.Objects
{
	/// <summary>
	/// The families of PDF colour space. Gray, RGB and CMYK name the device spaces of an XColor.
	/// </summary>
	public enum ColorSpaceType
	{
		/// <summary>No colour space.</summary>
		None = 0,
		/// <summary>DeviceGray.</summary>
		DeviceGray = 1,
		/// <summary>DeviceRGB.</summary>
		DeviceRGB = 2,
		/// <summary>DeviceCMYK.</summary>
		DeviceCMYK = 3,
		/// <summary>CalGray.</summary>
		CalGray = 4,
		/// <summary>CalRGB.</summary>
		CalRGB = 5,
		/// <summary>Lab.</summary>
		Lab = 6,
		/// <summary>ICCBased.</summary>
		ICCBased = 7,
		/// <summary>Indexed.</summary>
		Indexed = 8,
		/// <summary>Pattern.</summary>
		Pattern = 9,
		/// <summary>Separation.</summary>
		Separation = 10,
		/// <summary>DeviceN.</summary>
		DeviceN = 11,
		/// <summary>Gray (DeviceGray).</summary>
		Gray = DeviceGray,
		/// <summary>RGB (DeviceRGB).</summary>
		RGB = DeviceRGB,
		/// <summary>CMYK (DeviceCMYK).</summary>
		CMYK = DeviceCMYK,
	}
}
