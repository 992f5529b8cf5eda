using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Elements;

namespace WebAlvetor.ABCpdf12.Objects
{
    // 12.5.6.4
    /// <summary>
	/// A text annotation on a page.
    /// This implementation is based on version <c>14.0.0</c> of the document object of the PDF specification titled <i>32000-2:2020 Document Management - Portable Document Format - Part 2: PDF 2.0</i>.
    /// Please see subclause <c>12.5.6.4</c> of part <c>ISO32000-008-2</c> of the specification for more details.
	/// </summary>
    public class TextAnnotation : Annotation
    {
        /// <summary>
        /// Construct a new TextAnnotation that you can add to the document.
        /// </summary>
        /// <param name="doc">The document which will wrap this annotation.</param>
        /// <param name="rect1">The first bounding rectangle to apply to this annotation.</param>
        /// <param name="rect2">Optional second bounding rectangle for the annotation popup.</param>
        /// <param name="contents">The optional text associated with this text annotation.</param>
		public TextAnnotation(Doc doc, XRect rect1, XRect rect2, string contents)
            : base(doc, AnnotationKind.Text)
        {
            TextElement = new TextAnnotationElement(AnnotationElement.Object);
			TextElement.EntryRect = new RectangleElement(ArrayAtom.FromXRect(rect1), this);
            // Every new text annotation gets the "Note" icon name. This constructor offers no way
            // to choose another.
            TextElement.EntryName = "Note";
            TextElement.EntryContents = contents;
            // The popup is only created when a second rect is given. Otherwise there is no Popup
            // entry.
            if (rect2 != null)
            {
                // The popup receives this annotation's ID so it can refer back to its parent. Both
                // annotations are then linked through the Popup entry.
                PopupAnnotation popup = new PopupAnnotation(doc, rect2, AnnotationElement.Object.ID);
                TextElement.EntryPopup = popup.PopUpElement;
            }
        }

        internal TextAnnotation(WebAlvetor.ABCpdf14.Internal.NIndirectObject inIndirectObject, ObjectSoup objects)
            : base(inIndirectObject, objects)
        {
            TextElement = new TextAnnotationElement(AnnotationElement.Object);
        }

        /// <summary>
        /// The <c>TextAnnotationElement</c> of the <c>TextAnnotation</c>.
        /// </summary>
		public TextAnnotationElement TextElement
        {
            get { return mTextElement; }
            private set { mTextElement = value; }
        }
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        private TextAnnotationElement mTextElement;
    }

}
