/*
 * Mcid starts at -1. PageOrXObjectID returns the XObject ID when it is nonzero, otherwise the page
 * ID.
 */
namespace WebAlvetor.ABCpdf13.Operations {
internal abstract class TaggedTextItem {
    public string CustomTag;
    public int Mcid = -1;
    public abstract int PageID { get; }
    public int PageOrXObjectID { get {
        int iXObjectID = XObjectID;
        if (iXObjectID!=0) return iXObjectID;
        return PageID; } }
    public abstract int StreamID { get; }
    public abstract int XObjectID { get; }
}
}
