/*
 * Managed wrapper for a link annotation that exposes its entries through a LinkAnnotationElement.
 * The public constructor creates the annotation and sets its rectangle, and the internal one wraps
 * an existing native object.
 */
using System.Diagnostics;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Elements;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf13.Objects
{
	public class LinkAnnotation : Annotation
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private LinkAnnotationElement mLinkElement;

		public LinkAnnotationElement LinkElement => mLinkElement;

		public LinkAnnotation(Doc doc, XRect rect)
			: base(doc, am.bkh(-420778625))
		{
			// The element wraps the object the base constructor created, so it must exist before
			// the rectangle is written through it.
			SetLinkElement(new LinkAnnotationElement(AnnotationElement.Object));
			LinkElement.EntryRect = new RectangleElement(ArrayAtom.FromXRect(rect), this);
		}

		internal LinkAnnotation(NIndirectObject inIndirectObject, ObjectSoup objects)
			: base(inIndirectObject, objects)
		{
			SetLinkElement(new LinkAnnotationElement(this));
		}

		private void SetLinkElement(LinkAnnotationElement element)
		{
			mLinkElement = element;
		}
	}
}
