/*
 * Builds a text field widget annotation: WidgetAnnotation creates the widget element, and its Rect
 * is then set from the given rectangle. The second constructor wraps an existing indirect object
 * as it is.
 */
using System;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Elements;
using WebAlvetor.ABCpdf14.Internal;
namespace WebAlvetor.ABCpdf14.Objects
{
	[Serializable]
	public class TextFieldAnnotation : WidgetAnnotation
	{
		public TextFieldAnnotation(Doc doc, XRect rect) : base(doc)
		{
			this.WidgetElement.EntryRect = new RectangleElement(ArrayAtom.FromXRect(rect), this);
		}

		internal TextFieldAnnotation(NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects)
		{
		}
	}
}
