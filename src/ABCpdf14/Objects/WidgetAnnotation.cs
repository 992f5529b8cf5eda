using System.Diagnostics;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf14.Elements;
namespace WebAlvetor.ABCpdf14.Objects {
///
/// <summary>
///Creates an instance of a PDF widget annotation.
///</summary>
public class WidgetAnnotation : Annotation {
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private WidgetAnnotationElement _WidgetElement;
    private void SetWidgetElement(WidgetAnnotationElement value) { _WidgetElement = value; }
    ///
    /// <summary>
    ///New PDF WidgetAnnotation.
    ///</summary>
    public WidgetAnnotation(Doc doc) : base(doc, "Widget") {
        // Public construction creates a new widget annotation in the document, and the element
        // wraps this annotation.
        SetWidgetElement(new WidgetAnnotationElement(this));
    }
    internal WidgetAnnotation(NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects) {
        // An existing object loaded from the document gets the same element view.
        SetWidgetElement(new WidgetAnnotationElement(this));
    }
    ///
    /// <summary>
    ///The WidgetAnnotationElement view of  Annotation.
    ///</summary>
    public WidgetAnnotationElement WidgetElement { get { return _WidgetElement; } }
}
}
