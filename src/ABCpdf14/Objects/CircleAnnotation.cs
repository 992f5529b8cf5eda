using System;
using System.Diagnostics;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Elements;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf14.Objects
{
	/// <summary>
	/// A Circle Annotation.
	/// </summary>
	public class CircleAnnotation : Annotation
	{
		/// <summary>
		/// Creates a new circle annotation.
		/// </summary>
		/// <param name="doc">The document to which this annotation will be added.</param>
		/// <param name="rect">Location on the related page.</param>
		/// <param name="borderColor">Colors.BorderColor.</param>
		/// <param name="fillColor">Colors.FillColor.</param>
		public CircleAnnotation(Doc doc, XRect rect, XColor borderColor, XColor fillColor) : base(doc, am.bkh(-420778788))

		{
			// A new element wraps the annotation object created by the base constructor; it must
			// be set before any of its entries are assigned.
			SetCircleElement(new CircleAnnotationElement(AnnotationElement.Object));
			CircleElement.EntryRect = new RectangleElement(ArrayAtom.FromXRect(rect), this);
			// Each color is stored as its own component list, so the color space follows how many
			// components it has.
			CircleElement.EntryC = borderColor.Components;
			CircleElement.EntryIC = fillColor.Components;
		}

		internal CircleAnnotation(NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects)
		{
			// When an existing object is loaded, the element wraps this annotation itself and no
			// entries are written.
			SetCircleElement(new CircleAnnotationElement(this));
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private CircleAnnotationElement mCircleElement;
		/// <summary>
		/// The Circle annotation element for this annotation.
		/// </summary>
		public CircleAnnotationElement CircleElement
		{
			get { return mCircleElement; }
		}
		private void SetCircleElement(CircleAnnotationElement element)
		{
			mCircleElement = element;
		}
	}
}
