/*
 * Builds a PDF Text annotation with the given contents and the name Comment, or wraps an existing
 * indirect object. The first path can also add a pop-up annotation at a second rectangle. Either
 * way, TextElement returns the stored element.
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
	public class TextAnnotation : Annotation
	{
		public TextAnnotation(Doc doc, XRect rect1, XRect rect2, string contents) : base(doc, "Text")
		{
			this.SetTextElement(new TextAnnotationElement(AnnotationElement.Object));
			this.TextElement.EntryRect = new RectangleElement(ArrayAtom.FromXRect(rect1), this);
			this.TextElement.EntryName = "Comment";
			this.TextElement.EntryContents = contents;
			// A null rect2 means no pop-up. Otherwise the pop-up is built with the ID of
			// AnnotationElement.Object and linked through the Popup entry.
			if (rect2 != null)
			{
				this.TextElement.EntryPopup = new PopupAnnotation(doc, rect2, AnnotationElement.Object.ID).PopUpElement;
			}
		}

		internal TextAnnotation(NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects)
		{
			this.SetTextElement(new TextAnnotationElement(this));
		}

		private void SetTextElement(TextAnnotationElement element)
		{
			this.textElement = element;
		}

		public TextAnnotationElement TextElement
		{
			get
			{
				return this.textElement;
			}
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private TextAnnotationElement textElement;
	}
}
