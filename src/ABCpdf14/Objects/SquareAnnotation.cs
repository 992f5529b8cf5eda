/*
 * Builds a PDF Square annotation either from a rectangle with border and fill colors, or by
 * wrapping an existing indirect object. Both paths store a SquareAnnotationElement, which
 * SquareElement returns for reading and editing entries.
 */
using System;
using System.Diagnostics;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Elements;
using WebAlvetor.ABCpdf14.Internal;
namespace WebAlvetor.ABCpdf14.Objects
{
	[Serializable]
	public class SquareAnnotation : Annotation
	{
		public SquareAnnotation(Doc doc, XRect rect, XColor borderColor, XColor fillColor) : base(doc, "Square")
		{
			// The element is set first because the three entries below are written through
			// SquareElement.
			this.SetSquareElement(new SquareAnnotationElement(AnnotationElement.Object));
			this.SquareElement.EntryRect = new RectangleElement(ArrayAtom.FromXRect(rect), this);
			// C holds the border color components and IC holds the fill color components.
			this.SquareElement.EntryC = borderColor.Components;
			this.SquareElement.EntryIC = fillColor.Components;
		}

		internal SquareAnnotation(NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects)
		{
			this.SetSquareElement(new SquareAnnotationElement(this));
		}

		private void SetSquareElement(SquareAnnotationElement element)
		{
			this.squareElement = element;
		}

		public SquareAnnotationElement SquareElement
		{
			get
			{
				return this.squareElement;
			}
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private SquareAnnotationElement squareElement;
	}
}
