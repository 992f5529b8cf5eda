/*
 * Tagged item for an image drawn in a page or form stream, carrying the image's marked-content id,
 * its pixmap and its alt text.
 */
using WebAlvetor.ABCpdf9.Objects;

namespace WebAlvetor.ABCpdf9.Operations
{
    internal sealed class DrawImageOperator : TaggedTextItem
    {
        private int _PageID;
        private int _StreamID;
        private int _XObjectID;

        public PixMap PixMap;
        public string Alt;

        private DrawImageOperator()
        {
        }

        public DrawImageOperator(Doc doc, int pageID, int streamID, int mcid, PixMap pixmap, string alt)
        {
            _PageID = pageID;
            _StreamID = streamID;
            // XObjectID holds the stream id only when that stream is a form XObject and is 0
            // otherwise; callers test it for being above 0.
            _XObjectID = TagUtils.IsFormXObject(doc, _StreamID) ? _StreamID : 0;

            Mcid = mcid;
            PixMap = pixmap;
            Alt = alt;
        }

        public override int PageID => _PageID;
        
        public override int StreamID => _StreamID;

        public override int XObjectID => _XObjectID;
    }
}
