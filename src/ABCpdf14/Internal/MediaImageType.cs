namespace WebAlvetor.ABCpdf14.Internal
{
	/// <summary>
	/// The encodings a rendered image can be written in (Wmp is JPEG XR).
	/// </summary>
	internal enum MediaImageType
	{
		Png,
		Jpeg,
		Tiff,
		Wmp,
	}
}
