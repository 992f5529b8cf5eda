/*
 * Wraps an Ink annotation and keeps an InkAnnotationElement view over it. The public constructor
 * creates a new annotation in the Doc and sets its Rect entry, while the internal one wraps an
 * existing native object.
 */
using System;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Elements;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Objects
{
	public class InkAnnotation : Annotation
	{
	  [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	  private InkAnnotationElement mInkElement;

		public InkAnnotation(Doc doc, XRect rect)
		: base(doc,PdfName.Ink)
		{
      SetInkElement(new InkAnnotationElement(AnnotationElement.Object));
			// SetInkElement must run first, because until then InkElement is null and this
			// assignment would throw.
			InkElement.EntryRect = new RectangleElement(ArrayAtom.FromXRect(rect),this);
		}
		internal InkAnnotation(NIndirectObject inIndirectObject, ObjectSoup objects) 
      : base(inIndirectObject, objects)
		{
			SetInkElement(new InkAnnotationElement(this));
		}

    public InkAnnotationElement InkElement
    {
      get {
        return mInkElement;
      }
    }

    private void SetInkElement(InkAnnotationElement value) {

      mInkElement = value;
    }
	}
}
