using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Elements;
using WebAlvetor.ABCpdf12.Fonts;

namespace WebAlvetor.ABCpdf12.Objects
{
	/// <summary>
	/// Class describing an ink annotation.
	/// </summary>
	public class InkAnnotation : Annotation
	{
		private InkAnnotationElement mInkElement;

		/// <summary>
		/// Constructor
		/// </summary>
		public InkAnnotation(Doc doc, XRect rect)
			: base(doc, AnnotationElement.EntrySubtypeInk)
		{
			// The element wraps the annotation's own dictionary, so entries set through it land in
			// this annotation's object.
			mInkElement = new InkAnnotationElement(AnnotationElement.Object);
			InkElement.EntryRect = new RectangleElement(ArrayAtom.FromXRect(rect), this);
		}

		/// <summary>
		/// Constructor for objects wrapped from an existing document.
		/// </summary>
		internal InkAnnotation(NIndirectObject inIndirectObject, ObjectSoup objects)
			: base(inIndirectObject, objects)
		{
			mInkElement = new InkAnnotationElement(AnnotationElement.Object);
		}

		/// <summary>
		/// Convenient access to the Element that corresponds to the top level Dictionary of the Annotation.
		/// </summary>
		public InkAnnotationElement InkElement
		{
			get { return mInkElement; }
		}
	}
}
