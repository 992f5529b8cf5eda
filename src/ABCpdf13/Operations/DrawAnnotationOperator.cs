/*
 * Tagged item that records an annotation placed on a page, with its alt text and rectangle. It
 * belongs to no content stream or form XObject, so StreamID and XObjectID report 0.
 */
using WebAlvetor.ABCpdf13.Objects;

namespace WebAlvetor.ABCpdf13.Operations {
	internal sealed class DrawAnnotationOperator : TaggedTextItem {
		private int pageId;
		public Annotation Annotation;
		public string Alt;
		public XRect Rect;		
		private DrawAnnotationOperator() { }
		public DrawAnnotationOperator(Doc doc, int pageID, Annotation annot, string alt, XRect rect) {
			pageId = pageID;
			Annotation = annot;
			Alt = alt;
			Rect = rect;			
		}			
		public override int PageID { get { return pageId; } }
		public override int StreamID { get { return 0; } }		
		public override int XObjectID { get { return 0; } }

	}
}
