/*
 * Wraps a Link annotation and keeps a LinkAnnotationElement view over it. The public constructor
 * creates a new annotation in the Doc and sets its Rect entry, while the internal one wraps an
 * existing native object.
 */
using System;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Elements;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf14.Objects
{
	public class LinkAnnotation : Annotation
	{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private LinkAnnotationElement mLinkElement;

		public LinkAnnotation(Doc doc, XRect rect)
		: base(doc,PdfName.Link)
		{
			SetLinkElement(new LinkAnnotationElement(AnnotationElement.Object));
			// SetLinkElement must run first, because until then LinkElement is null and this
			// assignment would throw.
			LinkElement.EntryRect = new RectangleElement(ArrayAtom.FromXRect(rect),this);
		}
		internal LinkAnnotation(NIndirectObject inIndirectObject, ObjectSoup objects) 
      : base(inIndirectObject, objects)
		{
			SetLinkElement(new LinkAnnotationElement(this));
		}

    public LinkAnnotationElement LinkElement
    {
      get {
        return mLinkElement;
      }
    }

    private void SetLinkElement(LinkAnnotationElement value) {

      mLinkElement = value;
    }
	}
}
