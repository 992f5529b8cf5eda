namespace WebAlvetor.ABCpdf14.Objects
{
	/// <summary>
	/// The colour space an XColor is given when its components are set: ColorSpace takes it from
	/// the number of components (1 gray, 3 RGB, 4 CMYK), the others convert to that space.
	/// </summary>
	internal static class ColorOperatorType
	{
		/// <summary>The space implied by the number of components.</summary>
		public const ColorSpaceType ColorSpace = (ColorSpaceType)(-1);
		/// <summary>DeviceRGB.</summary>
		public const ColorSpaceType DeviceRGB = ColorSpaceType.DeviceRGB;
	}
}
