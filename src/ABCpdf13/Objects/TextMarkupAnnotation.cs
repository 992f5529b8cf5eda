/*
 * Creates text markup annotations and fills in their quad points and rectangle entries. One public
 * constructor takes explicit quad points; the other two start from a rectangle, either that of an
 * object found by id or the document's current rectangle, and have ObjectUtils.ToQuadPoints turn
 * it into quad points, optionally with the page rotation taken into account. Each public
 * constructor writes the points and rectangle through a new element and then sets the colour,
 * while the internal constructor wraps an existing object.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf13.Atoms;

using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf14;

namespace WebAlvetor.ABCpdf13.Objects {
   public class TextMarkupAnnotation : Annotation {
      private Elements.TextMarkupAnnotationElement mTextMarkupElement = null;

      /// <summary>
      /// The quad point string holds numbers separated by single spaces, parsed with double.Parse
      /// in the invariant culture. A non-numeric token throws a FormatException.
      /// </summary>
      public TextMarkupAnnotation(Doc doc, string quadPoints, TextMarkupType markupType, XColor color) : base(doc, markupType.ToString()) {
         // The element is bound to the annotation's underlying object before any entries are
         // written through it.
         mTextMarkupElement = new Elements.TextMarkupAnnotationElement(AnnotationElement.Object);
         double[] points = Array.ConvertAll(quadPoints.Split(' '), p => double.Parse(p, System.Globalization.CultureInfo.InvariantCulture));
         // Each quad is eight numbers, four x,y pairs. Example: eight numbers make four points and
         // one quad, while twelve numbers are rejected.
         if ((points.Length == 0) || ((points.Length % 8) != 0)) {
            throw new Exception("Invalid quad points");
         }
         List<XPoint> pts = new List<XPoint>();
         // Pairs the numbers into points so the rectangle entry is derived from the corners of all
         // the quads.
         for (int i = 0; i < points.Length; i += 2) {
            pts.Add(new XPoint(points[i], points[i + 1]));
         }
         XRect r = XRect.FromPoints(pts.ToArray());
         TextMarkupElement.EntryQuadPoints = points;
         TextMarkupElement.EntryRect = new Elements.RectangleElement(ArrayAtom.FromXRect(r), this);
         this.Color = color;
      }

      /// <summary>
      /// Create text markup around an existing text element
      /// </summary>
      public TextMarkupAnnotation(Doc doc, int id, TextMarkupType markupType, XColor color, TextMarkupAdjust adjust = TextMarkupAdjust.None) : base(doc, markupType.ToString()) {
          int rotation = 0;
          // With NoRotate set, the annotation flag is raised and the rotation of the page, if one
          // is available, is passed on; otherwise rotation stays 0.
          if ((adjust & TextMarkupAdjust.NoRotate) != 0) {
              Flags |= AnnotationFlags.NoRotate;
              var pg = Page;
              if (pg != null) rotation = pg.Rotation;
          }

         double xMin, yMin, xMax, yMax;
         // Parses the rectangle string of the object with this id; the using block disposes the
         // XRect once its four edges are copied out.
         using (XRect r = new XRect(doc.GetInfo(id, PropName.rect))) {
            var d = r.DirectRect;
            xMin = d.Left; yMin = d.Bottom; xMax = d.Right; yMax = d.Top;
         }
         mTextMarkupElement = new Elements.TextMarkupAnnotationElement(AnnotationElement.Object);
         // The edges are passed by reference, so the rectangle entry built below uses the values
         // as ToQuadPoints leaves them, not the original ones.
         TextMarkupElement.EntryQuadPoints = ObjectUtils.ToQuadPoints(ref xMin, ref yMin, ref xMax, ref yMax, rotation, (TextMarkupTypeT)markupType, (TextMarkupAdjustT)adjust);
         var arr = new ArrayAtom();
         arr.Add(new NumAtom(xMin));
         arr.Add(new NumAtom(yMin));
         arr.Add(new NumAtom(xMax));
         arr.Add(new NumAtom(yMax));
         TextMarkupElement.EntryRect = new Elements.RectangleElement(arr, this);
         this.Color = color;
      }

      public TextMarkupAnnotation(Doc doc, TextMarkupType markupType, XColor color, TextMarkupAdjust adjust = TextMarkupAdjust.None) : base(doc, markupType.ToString()) {
         int rotation = 0;
         if ((adjust & TextMarkupAdjust.NoRotate) != 0) {
            Flags |= AnnotationFlags.NoRotate;
            var pg = Page;
            if (pg != null) rotation = pg.Rotation;
         }

         // Same steps as the id-based constructor, but starting from the document's current
         // rectangle.
         var r = doc.Rect.DirectRect;
         double xMin = r.Left; double yMin = r.Bottom; double xMax = r.Right; double yMax = r.Top;
         mTextMarkupElement = new Elements.TextMarkupAnnotationElement(AnnotationElement.Object);
         TextMarkupElement.EntryQuadPoints = ObjectUtils.ToQuadPoints(ref xMin, ref yMin, ref xMax, ref yMax, rotation, (TextMarkupTypeT)markupType, (TextMarkupAdjustT)adjust);
         var arr = new ArrayAtom();
         arr.Add(new NumAtom(xMin));
         arr.Add(new NumAtom(yMin));
         arr.Add(new NumAtom(xMax));
         arr.Add(new NumAtom(yMax));
         TextMarkupElement.EntryRect = new Elements.RectangleElement(arr, this);
         this.Color = color;
      }

      internal TextMarkupAnnotation(WebAlvetor.ABCpdf14.Internal.NIndirectObject inIndirectObject, ObjectSoup objects) : 
         base(inIndirectObject, objects) {
         // An existing annotation binds its element to this object, not to
         // AnnotationElement.Object as the public constructors do.
         mTextMarkupElement = new Elements.TextMarkupAnnotationElement(this);
      }

      public Elements.TextMarkupAnnotationElement TextMarkupElement {
         get { return mTextMarkupElement; }
      }
   }
}
