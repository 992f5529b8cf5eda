/*
 * Abstract tagged content item: Mcid defaults to -1, and PageOrXObjectID returns XObjectID when
 * that is nonzero, otherwise PageID.
 */
namespace WebAlvetor.ABCpdf14.Operations
{
	internal abstract class TaggedTextItem
	{
		public int Mcid = -1;

		public string CustomTag;

		public abstract int PageID { get; }

		public abstract int StreamID { get; }

		public abstract int XObjectID { get; }

		public int PageOrXObjectID
		{
			get
			{
				int xObjectID = XObjectID;
				if (xObjectID == 0)
				{
					return PageID;
				}
				return xObjectID;
			}
		}
	}
}
