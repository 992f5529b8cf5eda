namespace WebAlvetor.ABCpdf14.Internal
{
	/// <summary>
	/// Keys of hidden strings that XUtils.Mask gives (see PLAN.md "Hidden strings").
	/// </summary>
	internal enum XBrandNew
	{
		AltMask = 1
	}
}
