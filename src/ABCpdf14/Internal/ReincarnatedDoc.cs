namespace WebAlvetor.ABCpdf14.Internal
{
	/// <summary>
	/// A Doc over an engine document that already exists, so that code holding only the engine
	/// document can use the managed object classes on it. Disposing it leaves the engine document
	/// as it is.
	/// </summary>
	internal sealed class ReincarnatedDoc : Doc
	{
		/// <summary>Makes this Doc work on the engine document doc.</summary>
		public void Reincarnate(NDoc doc)
		{
			mDoc = doc;
			ResetObjectSoup();
		}
	}
}
