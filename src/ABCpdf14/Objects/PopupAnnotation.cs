/*
 * Creates a new PDF popup annotation on a document, or wraps an existing popup object, and exposes
 * it through a typed popup element. The public constructor builds the base annotation first, wraps
 * its object, then fills in the rectangle, the optional parent link and the open flag. The
 * internal constructor only wraps an object it is given.
 */
namespace WebAlvetor.ABCpdf14.Objects
{
    using System;
    using System.Diagnostics;
    using WebAlvetor.ABCpdf14.Atoms;
    using WebAlvetor.ABCpdf14.Elements;
    using WebAlvetor.ABCpdf14.Internal;

    public class PopupAnnotation : Annotation
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private PopUpAnnotationElement popUpElement;

        public PopupAnnotation(Doc doc, XRect rect, int parentID) : base(doc, "Popup")
        {
            this.SetPopUpElement(new PopUpAnnotationElement(base.AnnotationElement.Object));
            this.PopUpElement.EntryRect = new RectangleElement(ArrayAtom.FromXRect(rect), this);
            // A parent ID of zero leaves the parent entry null; any other value is looked up in
            // the document's object soup.
            this.PopUpElement.EntryParent = (parentID != 0) ? new AnnotationElement(base.Soup[parentID]) : null;
            this.PopUpElement.EntryOpen = true;
        }

        internal PopupAnnotation(NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects)
        {
            this.SetPopUpElement(new PopUpAnnotationElement(this));
        }

        public PopUpAnnotationElement PopUpElement
        {
            get
            {
                return this.popUpElement;
            }
        }

        private void SetPopUpElement(PopUpAnnotationElement element)
        {
            this.popUpElement = element;
        }
    }
}
