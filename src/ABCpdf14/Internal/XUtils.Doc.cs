namespace WebAlvetor.ABCpdf14.Internal
{
	internal static partial class XUtils
	{
		/// <summary>
		/// The object with the given ID in a soup; a null handle when there is none. copy asks
		/// for a copy outside the soup instead of the object itself.
		/// </summary>
		public static NIndirectObject GetObject(NSoup soup, int id, bool copy, string options)
		{
			NIndirectObject obj = soup.GetObject(id);
			return copy && !obj.IsNull ? obj.Clone() : obj;
		}
	}
}
