/*
 * Wraps a free-text annotation and pairs it with a FreeTextAnnotationElement that exposes its
 * dictionary entries; each constructor creates that element before anything reads it.
 */
using System.Diagnostics;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Elements;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf14.Objects
{
    /// <summary>A <c>FreeTextAnnotation</c> displays text directly on the page.</summary>
    public class FreeTextAnnotation : Annotation
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private FreeTextAnnotationElement freeTextElement;
        /// <summary>FreeTextAnnotation constructor.</summary>
        public FreeTextAnnotation(Doc doc, XRect rect) : base(doc, I(-420778695))
        {
            // The element must be assigned before the next line reads FreeTextElement, which would
            // otherwise still be null.
            this.ElementConstruct(new FreeTextAnnotationElement(AnnotationElement.Object));
            this.FreeTextElement.EntryRect = new RectangleElement(ArrayAtom.FromXRect(rect), this);
        }
        /// <summary>
        /// Wraps an existing object, building the element from this annotation itself.
        /// </summary>
        internal FreeTextAnnotation(NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects) => this.ElementConstruct(new FreeTextAnnotationElement(this));
        /// <summary>FreeTextAnnotationElement that provides access to the underlying FreeTextAnnotation dictionary entries.</summary>
        public FreeTextAnnotationElement FreeTextElement => freeTextElement;
        private void ElementConstruct(FreeTextAnnotationElement freeTextElement) => this.freeTextElement = freeTextElement;
    }
}
