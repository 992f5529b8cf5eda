/*
 * Managed wrapper for an ink annotation that exposes its entries through an InkAnnotationElement.
 * The element is built either over a new annotation's object or over this wrapper when an existing
 * native object is loaded.
 */
using System.Diagnostics;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Elements;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf13.Objects
{
	public class InkAnnotation : Annotation
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private InkAnnotationElement mInkElement;

		public InkAnnotationElement InkElement => mInkElement;

		public InkAnnotation(Doc doc, XRect rect)
			: base(doc, am.bkh(-420778714))
		{
			// The base constructor must run first, because the element wraps the object the base
			// created. The rectangle is written through the element once it exists.
			SetInkElement(new InkAnnotationElement(AnnotationElement.Object));
			InkElement.EntryRect = new RectangleElement(ArrayAtom.FromXRect(rect), this);
		}

		internal InkAnnotation(NIndirectObject inIndirectObject, ObjectSoup objects)
			: base(inIndirectObject, objects)
		{
			// Existing objects already carry their entries, so only the element wrapper is
			// attached.
			SetInkElement(new InkAnnotationElement(this));
		}

		private void SetInkElement(InkAnnotationElement element)
		{
			mInkElement = element;
		}
	}
}
