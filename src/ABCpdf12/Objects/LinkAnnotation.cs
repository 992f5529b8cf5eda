using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Elements;
using WebAlvetor.ABCpdf12.Fonts;

namespace WebAlvetor.ABCpdf12.Objects
{
	/// <summary>
	/// Class describing a link annotation.
	/// </summary>
	public class LinkAnnotation : Annotation
	{
		private LinkAnnotationElement mLinkElement;

		/// <summary>
		/// Constructor
		/// </summary>
		public LinkAnnotation(Doc doc, XRect rect)
			: base(doc, AnnotationElement.EntrySubtypeLink)
		{
			// The element wraps the annotation's own dictionary, so the rect set through it is
			// stored on this annotation.
			mLinkElement = new LinkAnnotationElement(AnnotationElement.Object);
			LinkElement.EntryRect = new RectangleElement(ArrayAtom.FromXRect(rect), this);
		}

		/// <summary>
		/// Annotations loaded through this constructor leave mLinkElement unset, so LinkElement
		/// returns null for them.
		/// </summary>
		internal LinkAnnotation(NIndirectObject inIndirectObject, ObjectSoup objects)
			: base(inIndirectObject, objects)
		{
		}

		/// <summary>
		/// Convenient access to the Element that corresponds to the top level Dictionary of the Annotation.
		/// </summary>
		public LinkAnnotationElement LinkElement
		{
			get { return mLinkElement; }
		}
	}
}
