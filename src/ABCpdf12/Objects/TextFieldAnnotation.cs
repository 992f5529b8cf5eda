using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Elements;

namespace WebAlvetor.ABCpdf12.Objects
{
    // 12.7.3.3
    /// <summary>
	/// A text field on a page.
    /// This implementation is based on version <c>14.0.0</c> of the document object of the PDF specification titled <i>32000-2:2020 Document Management - Portable Document Format - Part 2: PDF 2.0</i>.
    /// Please see subclause <c>12.7.3.3</c> of part <c>ISO32000-008-2</c> of the specification for more details.
	/// </summary>
    public class TextFieldAnnotation : WidgetAnnotation
    {
        /// <summary>
        /// Construct a new TextFieldAnnotation that you can add to the document.
        /// </summary>
        /// <param name="doc">The document which will wrap this annotation.</param>
        /// <param name="rect">The bounding rectangle to apply to this annotation.</param>
		public TextFieldAnnotation(Doc doc, XRect rect)
            : base(doc)
        {
            // The base WidgetAnnotation constructor supplies WidgetElement. Only the rect is set
            // here, so any other field entries keep whatever the base gave them.
            WidgetElement.EntryRect = new RectangleElement(ArrayAtom.FromXRect(rect), this);
        }

        /// <summary>
        /// Used when loading an existing field; no entries are changed.
        /// </summary>
        internal TextFieldAnnotation(WebAlvetor.ABCpdf14.Internal.NIndirectObject inIndirectObject, ObjectSoup objects)
            : base(inIndirectObject, objects)
        {
        }
    }

}
