using System;

namespace WebAlvetor.ABCpdf14.Internal
{
	/// <summary>
	/// What repeated draws of pages from one document into another share: the destination and a
	/// way to reach its engine document, read afresh on each use. The engine copies the objects a
	/// page uses on each draw, so no map of copied objects is kept here.
	/// </summary>
	internal sealed class RemapState : IDisposable
	{
		private Doc mDestination;
		private Func<NDoc> mGetDoc;

		public RemapState(Doc destination, Func<NDoc> getDoc)
		{
			mDestination = destination;
			mGetDoc = getDoc;
		}

		/// <summary>The destination document, or null once disposed.</summary>
		internal Doc Destination { get { return mDestination; } }

		public void Dispose()
		{
			mDestination = null;
			mGetDoc = null;
		}
	}
}
