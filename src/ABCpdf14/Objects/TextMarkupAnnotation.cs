/*
 * Builds a text markup annotation whose subtype is the name of the markup type, and sets its
 * QuadPoints and Rect in one of three ways: from a string of coordinates, from the MediaBox of the
 * object with the given id, or from the document's current rectangle. The two rectangle-based
 * constructors follow the same steps: an optional NoRotate flag with the page rotation, the four
 * edges of the rectangle, then ObjectUtils.ToQuadPoints, whose edge values after the call become
 * Rect. The internal constructor only wraps an existing object, while each public constructor sets
 * Color last.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf14.Elements;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Internal;
namespace WebAlvetor.ABCpdf14.Objects {
///
/// <summary>
///Creates an instance of a PDF text markup annotation.
///</summary>
public class TextMarkupAnnotation : Annotation {
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private TextMarkupAnnotationElement _TextMarkupElement;
    private void SetTextMarkupElement(TextMarkupAnnotationElement value) { _TextMarkupElement = value; }
    ///
    /// <summary>
    ///New PDF TextMarkupAnnotation.
    ///</summary>
    public TextMarkupAnnotation(Doc doc, String quadPoints, TextMarkupType markupType, XColor color) : base(doc, markupType.ToString()) {
        SetTextMarkupElement(new TextMarkupAnnotationElement(AnnotationElement.Object));
        // Values are space-separated; double.Parse uses the invariant culture and throws on empty
        // tokens, so repeated spaces fail.
        double[] ar = Array.ConvertAll(quadPoints.Split(' '), delegate (string n) { return double.Parse(n, System.Globalization.CultureInfo.InvariantCulture); });
        // Each quad is four points, so eight numbers: "10 20 30 20 10 40 30 40" is one quad, and a
        // string of 12 numbers throws.
        if (ar.Length == 0 || (ar.Length % 8) != 0)
            throw new Exception("Invalid quad points array");
        List < XPoint > points = new List < XPoint > ();
        // Consecutive values pair into x and y, so eight values give four XPoints.
        for (int n = 0; n < ar.Length; n += 2) {
            points.Add(new XPoint(ar[n], ar[n + 1]));
        }
        // Rect comes from every point collected, so with several quads it spans all of them, not
        // only the first.
        XRect r = XRect.FromPoints(points.ToArray());

        TextMarkupElement.EntryQuadPoints = ar;
        TextMarkupElement.EntryRect = new RectangleElement(ArrayAtom.FromXRect(r), this);

        Color = color;

    }
    ///
    /// <summary>
    ///New PDF TextMarkupAnnotation.
    ///</summary>
    public TextMarkupAnnotation(Doc doc, int id, TextMarkupType markupType, XColor color, TextMarkupAdjust adjust = TextMarkupAdjust.None) : base(doc, markupType.ToString()) {
        int pageRotation = 0;
        // Flags and page rotation change only when the NoRotate bit is set; otherwise, or when
        // there is no Page, the rotation passed on stays 0.
        if ((adjust & TextMarkupAdjust.NoRotate) != 0) {
            Flags |= AnnotationFlags.NoRotate;
            Page page = Page;
            if (page != null) pageRotation = page.Rotation;
        }

        // Rectangle text comes from doc.GetInfo for the object's MediaBox; the finally block
        // disposes the rectangle even when reading its edges throws.
        XRect rect = new XRect(doc.GetInfo(id, "MediaBox"));
        double l, b, r, tt;
        try {
            DirectRect directRect = rect.DirectRect;
            l = directRect.Left; b = directRect.Bottom; r = directRect.Right; tt = directRect.Top;
        } finally {
            rect.Dispose();
        }

        SetTextMarkupElement(new TextMarkupAnnotationElement(AnnotationElement.Object));
        // The edges are passed by reference and Rect is built from their values after this call,
        // so Rect must be set after QuadPoints, not before.
        TextMarkupElement.EntryQuadPoints = ObjectUtils.ToQuadPoints(ref l, ref b, ref r, ref tt, pageRotation, (TextMarkupTypeT) markupType, (TextMarkupAdjustT) adjust);
        // Rect entries go in left, bottom, right, top order.
        ArrayAtom rr = new ArrayAtom();
        rr.Add(new NumAtom(l));
        rr.Add(new NumAtom(b));
        rr.Add(new NumAtom(r));
        rr.Add(new NumAtom(tt));
        TextMarkupElement.EntryRect = new RectangleElement(rr, this);

        Color = color;

    }
    ///
    /// <summary>
    ///New PDF TextMarkupAnnotation.
    ///</summary>
    public TextMarkupAnnotation(Doc doc, TextMarkupType markupType, XColor color, TextMarkupAdjust adjust = TextMarkupAdjust.None) : base(doc, markupType.ToString()) {
        int pageRotation = 0;
        if ((adjust & TextMarkupAdjust.NoRotate) != 0) {
            Flags |= AnnotationFlags.NoRotate;
            Page page = Page;
            if (page != null) pageRotation = page.Rotation;
        }

        double l, b, r, tt;
        // The document's current rectangle is read here and is not disposed by this constructor.
        DirectRect directRect = doc.Rect.DirectRect;
        l = directRect.Left; b = directRect.Bottom; r = directRect.Right; tt = directRect.Top;

        SetTextMarkupElement(new TextMarkupAnnotationElement(AnnotationElement.Object));
        TextMarkupElement.EntryQuadPoints = ObjectUtils.ToQuadPoints(ref l, ref b, ref r, ref tt, pageRotation, (TextMarkupTypeT) markupType, (TextMarkupAdjustT) adjust);
        ArrayAtom rr = new ArrayAtom();
        rr.Add(new NumAtom(l));
        rr.Add(new NumAtom(b));
        rr.Add(new NumAtom(r));
        rr.Add(new NumAtom(tt));
        TextMarkupElement.EntryRect = new RectangleElement(rr, this);

        Color = color;

    }
    /// <summary>
    /// Wraps an object that already exists, so the element view is built on this annotation rather
    /// than on a new element object.
    /// </summary>
    internal TextMarkupAnnotation(NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects) {
        SetTextMarkupElement(new TextMarkupAnnotationElement(this));
    }
    ///
    /// <summary>
    ///The TextMarkupAnnotationElement view of  Annotation.
    ///</summary>
    public TextMarkupAnnotationElement TextMarkupElement { get { return _TextMarkupElement; } }
}
}
