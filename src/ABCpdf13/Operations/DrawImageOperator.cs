/*
 * Tagged item that records a pixmap drawn on a page, together with its content stream,
 * marked-content ID, alt text and rectangle.
 */
using WebAlvetor.ABCpdf13.Objects;

namespace WebAlvetor.ABCpdf13.Operations {
	internal sealed class DrawImageOperator : TaggedTextItem  {
		private int pageId;
		private int streamId;
		private int xObjectId;
		public PixMap PixMap;
		public string Alt;
		public XRect Rect;		
		private DrawImageOperator() {}
		public DrawImageOperator(Doc doc, int pageID, int streamID, int mcid, PixMap pixmap, string alt, XRect rect) {
			pageId = pageID;
			streamId = streamID;			
			// XObjectID repeats the stream ID only when that stream is a form XObject; for page
			// content it is 0.
			xObjectId = TagUtils.IsFormXObject(doc, streamId) ? streamId : 0;
			Mcid = mcid;
			PixMap = pixmap;
			Alt = alt;
			Rect = rect;			
		}
		public override int PageID { get { return pageId; } }
		public override int StreamID { get { return streamId; } }
		public override int XObjectID { get { return xObjectId; } }
	}
}
