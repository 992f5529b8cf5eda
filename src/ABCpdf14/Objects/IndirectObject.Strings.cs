namespace WebAlvetor.ABCpdf14.Objects
{
	public partial class IndirectObject
	{
		/// <summary>
		/// The hidden string with the given id, for the object classes that call it unqualified:
		/// the same token am.bkh gives.
		/// </summary>
		internal static string I(int id)
		{
			return global::am.bkh(id);
		}
	}
}
