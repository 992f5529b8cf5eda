/*
 * Base for tagged items: subclasses supply page, stream and XObject IDs, and PageOrXObjectID
 * prefers a nonzero XObjectID.
 */
using WebAlvetor.ABCpdf10.Objects;

namespace WebAlvetor.ABCpdf10.Operations {
    abstract class TaggedTextItem {
        public abstract int PageID { get; }
        public abstract int StreamID { get; }
        public abstract int XObjectID { get; }
        public int PageOrXObjectID {
            get {
                var p = XObjectID;
                return p == 0 ? this.PageID : p;
           }
        }
        /// <summary>
        /// -1 means no marked-content ID.
        /// </summary>
        public int Mcid = -1;
        public string CustomTag;

    }
}
