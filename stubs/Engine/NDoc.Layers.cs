// Stand-in for the native engine (see README, "Stand-ins"): the layers of a page. Each drawing is
// a content stream of the page's /Contents array; layer 1 is the topmost (the last stream drawn),
// layer 2 the one below it, and so on. New drawings go in at the current layer: at 1 on top of
// everything, at the layer count plus one beneath everything.
using System;

namespace WebAlvetor.ABCpdf14.Internal
{
	internal sealed partial class NDoc
	{
		private int mLayer = 1;

		/// <summary>The layer new drawings go in at; 1 is the top.</summary>
		public int Layer
		{
			get { return mLayer; }
			set { mLayer = Math.Max(1, value); }
		}

		/// <summary>The number of content streams (layers) of a page.</summary>
		public int LayerCount(int pageId)
		{
			PdfObject page = Store.Get(pageId);
			if (page == null) return 0;
			NAtom contents = Store.Resolve(AtomOps.DictGet(page.Atom, "Contents"));
			if (AtomOps.IsArray(contents)) return AtomOps.ArrayCount(contents);
			return AtomOps.IsNull(contents) ? 0 : 1;
		}

		/// <summary>Puts a reference to the stream id into the contents array at the current layer.</summary>
		private void AddLayer(NAtom contents, int id)
		{
			int count = AtomOps.ArrayCount(contents);
			int index = Math.Max(0, Math.Min(count, count - (mLayer - 1)));
			AtomOps.ArrayInsert(contents, index, AtomOps.NewRef(id, 0));
		}
	}
}
