namespace WebAlvetor.ABCpdf14.Internal
{
	/// <summary>
	/// Keys of hidden strings that XUtils.Mask gives.
	/// </summary>
	internal enum XBrandNew
	{
		AltMask = 1
	}
}
