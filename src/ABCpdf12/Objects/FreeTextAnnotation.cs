/*
 * Both constructors wrap the annotation's underlying object in a FreeTextAnnotationElement and
 * store it through SetFreeTextElement; the public constructor also creates the annotation in doc
 * and sets its rectangle entry from rect.
 */
using System;
using System.Diagnostics;
using XRay = WebAlvetor.ABCpdf14.Internal.XRay;
using WebAlvetor.ABCpdf12.Elements;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf14.Util;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf12.Objects
{
    /// <summary>
    /// A free text annotation whose element wrapper is created by each constructor.
    /// </summary>
    public class FreeTextAnnotation : Annotation
    {
        /// <summary>
        /// Assigned only through SetFreeTextElement, which both constructors call.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private FreeTextAnnotationElement mFreeTextElement;

        public FreeTextAnnotation(Doc doc, XRect rect)
            : base(doc, am.bkh(-420778695))
        {
            // The element must exist before the next line, which writes through FreeTextElement.
            SetFreeTextElement(new FreeTextAnnotationElement(AnnotationElement.Object));
            // Converts rect to an array atom owned by this annotation and stores it as the entry's
            // rectangle.
            FreeTextElement.EntryRect = new RectangleElement(ArrayAtom.FromXRect(rect), this);
        }

        /// <summary>
        /// Objects loaded this way wrap the existing annotation object in FreeTextElement.
        /// </summary>
        internal FreeTextAnnotation(NIndirectObject inIndirectObject, ObjectSoup objects)
            : base(inIndirectObject, objects)
        {
            // Wraps the existing annotation object without changing any of its entries.
            SetFreeTextElement(new FreeTextAnnotationElement(AnnotationElement.Object));
        }

        public FreeTextAnnotationElement FreeTextElement
        {
            get 
            {
                // Returns the element created by the constructor.
                return mFreeTextElement;
            }
        } 

        /// <summary>
        /// The only place mFreeTextElement is written.
        /// </summary>
        private void SetFreeTextElement(FreeTextAnnotationElement element)
        {
            mFreeTextElement = element;
        }
    }
}
