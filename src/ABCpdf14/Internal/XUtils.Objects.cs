namespace WebAlvetor.ABCpdf14.Internal
{
	internal static partial class XUtils
	{
		/// <summary>
		/// The hidden string for a key and a mask: the token
		/// am.bkh gives for the id they make together.
		/// </summary>
		internal static string Mask(XBrandNew key, long mask)
		{
			return global::am.bkh(unchecked((int)(mask ^ (long)key)));
		}
	}
}
