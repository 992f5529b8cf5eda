using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Elements;

namespace WebAlvetor.ABCpdf12.Objects
{
    // 8.4.5
    /// <summary>
	/// A square annotation on a page.
    /// This implementation is based on version <c>14.0.0</c> of the document object of the PDF specification titled <i>32000-2:2020 Document Management - Portable Document Format - Part 2: PDF 2.0</i>.
    /// Please see subclause <c>8.4.5</c> of part <c>ISO32000-008-2</c> of the specification for more details.
	/// </summary>
    public class SquareAnnotation : Annotation
    {
        /// <summary>
        /// Construct a new SquareAnnotation that you can add to the document.
        /// </summary>
        /// <param name="doc">The document which will wrap this annotation.</param>
        /// <param name="rect">The bounding rectangle to apply to this square.</param>
        /// <param name="borderColor">The color of the square border.</param>
        /// <param name="fillColor">The color of the square fill.</param>
		public SquareAnnotation(Doc doc, XRect rect, XColor borderColor, XColor fillColor)
            : base(doc, AnnotationKind.Square)
        {
            // The square element wraps the annotation's own dictionary, so the entries set below
            // land directly on this annotation.
            SquareElement = new SquareAnnotationElement(AnnotationElement.Object);
            SquareElement.EntryRect = new RectangleElement(ArrayAtom.FromXRect(rect), this);
            // The border color is written as C and the fill as IC. Each takes the raw component
            // list of its color, so the number of components decides the color space a viewer
            // applies.
            SquareElement.EntryC = borderColor.Components;
            SquareElement.EntryIC = fillColor.Components;
        }

        /// <summary>
        /// Used when loading an existing annotation. No element or default entries are created
        /// here, so SquareElement stays null on this path.
        /// </summary>
        internal SquareAnnotation(WebAlvetor.ABCpdf14.Internal.NIndirectObject inIndirectObject, ObjectSoup objects)
            : base(inIndirectObject, objects)
        {
        }

        /// <summary>
        /// The <c>SquareAnnotationElement</c> of the <c>SquareAnnotation</c>.
        /// </summary>
		public SquareAnnotationElement SquareElement
        {
            get { return mSquareElement; }
            private set { mSquareElement = value; }
        }
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        private SquareAnnotationElement mSquareElement;
    }

}
