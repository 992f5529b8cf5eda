using System;
using System.Diagnostics;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Elements;

namespace WebAlvetor.ABCpdf13.Objects
{
	/// <summary>
	/// Provides a circle or encircle annotation.
	/// </summary>

	public class CircleAnnotation : Annotation
	{
		/// <summary>
		/// Create a CircleAnnotation, either a circle or an encircle.
		/// </summary>
		/// <param name="doc">The document to add the annotation to.</param>
		/// <param name="rect">The place to add the annotation.</param>
		/// <param name="borderColor">The border color.</param>
		/// <param name="fillColor">The fill color.</param>

		public CircleAnnotation(Doc doc, XRect rect, XColor borderColor, XColor fillColor) : base(doc, am.bkh(-420778788))
		{
			// Element wrappers are created before any entries are written, because the property
			// setters below go through CircleElement.
			InitCircle(new CircleAnnotationElement(AnnotationElement.Object));
			CircleElement.EntryRect = new RectangleElement(ArrayAtom.FromXRect(rect), this);
			// Colours are stored as raw component arrays, so the component count follows the
			// XColor's own colour space.
			CircleElement.EntryC = borderColor.Components;
			CircleElement.EntryIC = fillColor.Components;
		}

		/// <summary>
		/// Used when wrapping an existing object; the element reads its entries instead of creating
		/// new ones.
		/// </summary>
		internal CircleAnnotation(NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects)
		{
			InitCircle(new CircleAnnotationElement(this));
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private CircleAnnotationElement m_Element;
		/// <summary>
		/// The element for this CircleAnnotation.
		/// </summary>

		public CircleAnnotationElement CircleElement
		{
			get { return m_Element; }
		}

		/// <summary>
		/// Both constructors route through here so m_Element is always set before CircleElement is
		/// read.
		/// </summary>
		private void InitCircle(CircleAnnotationElement element)
		{
			m_Element = element;
		}
	}
}
