/*
 * Abstract base for tagged content: holds an MCID, where negative means none, and a custom tag,
 * and reports its page or XObject owner.
 */
namespace WebAlvetor.ABCpdf11.Operations {
	using WebAlvetor.ABCpdf11.Objects;
	using WebAlvetor.ABCpdf11.Atoms;

	internal abstract class TaggedTextItem {
		public int Mcid = -1;
		public string CustomTag;

		protected TaggedTextItem() {
		}

		public int PageOrXObjectID {
			get {
				int x = XObjectID;
				return x == 0 ? PageID : x;
			}
		}

		public abstract int PageID { get; }

		public abstract int StreamID { get; }

		public abstract int XObjectID { get; }
	}
}
