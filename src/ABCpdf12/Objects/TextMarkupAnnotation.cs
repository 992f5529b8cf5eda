using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf12.Elements;
using WebAlvetor.ABCpdf14.Internal;
namespace WebAlvetor.ABCpdf12.Objects
{
	/// <summary>
	/// The TextMarkupAnnotation type represents a PDF annotation applied to a block
	/// of text.
	/// </summary>
	public class TextMarkupAnnotation : Annotation
	{
		/// <summary>
		/// Creates a TextMarkupAnnotation from a space separated list of quad points.
		/// </summary>
		public TextMarkupAnnotation(Doc doc, string quadPoints, TextMarkupType markupType, XColor color) : base(doc, markupType.ToString())
		{
			// The element wraps the object created by the base constructor, so it must be built
			// before quad points, rect or color are set.
			this.TextMarkupElement = new TextMarkupAnnotationElement(AnnotationElement.Object);
			//convert string values into double array
			double[] r = Array.ConvertAll(quadPoints.Split(' '), delegate (string s) { double val; bool isDouble = (Utilities.TryParseDouble(s, out val)); return isDouble ? val : 0; });
			// Each quadrilateral takes eight numbers, four x,y pairs; an empty string still splits
			// to one token, so the zero check alone never fires for it.
			if (r.Length == 0 || r.Length % 8 != 0)
			{
				throw new Exception("The QuadPoints property must be a multiple of 8.");
			}

			// calculate the Rect for the quad points.
			List<XPoint> pointList = new List<XPoint>();
			// Pairs are read as x,y; the multiple-of-8 check guarantees r[i + 1] exists.
			for (int i = 0; i < r.Length; i += 2)
			{
				pointList.Add(new XPoint(r[i], r[i + 1]));
			}
			// The rect is the bounding box of every corner, so several quads give one rect
			// enclosing them all.
			XRect rect = XRect.FromPoints(pointList.ToArray());

			// The quad points must be in z order
			this.TextMarkupElement.EntryQuadPoints = r;
			// set the bounding rect
			this.TextMarkupElement.EntryRect = new RectangleElement(WebAlvetor.ABCpdf12.Atoms.ArrayAtom.FromXRect(rect), this);
			// set the color
			this.Color = color;
		}

		/// <summary>
		/// Creates a TextMarkupAnnotation covering the rectangle of the object with the given ID.
		/// </summary>
		public TextMarkupAnnotation(Doc doc, int id, TextMarkupType markupType, XColor color) : base(doc, markupType.ToString())
		{
			// The rect is read and converted to an atom before disposal, since rct cannot be used
			// after the finally block.
			XRect rct = new XRect(doc.GetInfo(id, "Rect"));
			double left, bottom, right, top;
			WebAlvetor.ABCpdf12.Atoms.ArrayAtom rectAtom;
			try
			{
				left = rct.DirectRect.Left;
				bottom = rct.DirectRect.Bottom;
				right = rct.DirectRect.Right;
				top = rct.DirectRect.Top;
				rectAtom = WebAlvetor.ABCpdf12.Atoms.ArrayAtom.FromXRect(rct);
			}
			finally
			{
				((IDisposable)rct).Dispose();
			}
            this.TextMarkupElement = new TextMarkupAnnotationElement(AnnotationElement.Object);
			// Quad points must be in z order
			this.TextMarkupElement.EntryQuadPoints = new double[]{left, top, right, top, left, bottom, right, bottom};
			this.TextMarkupElement.EntryRect = new RectangleElement(rectAtom, this);
			this.Color = color;
		}
		/// <summary>
		/// Creates a TextMarkupAnnotation for the entire doc.Rect.	
		/// </summary>
		public TextMarkupAnnotation(Doc doc, TextMarkupType markupType, XColor color) : base(doc, markupType.ToString())
		{
			// doc.Rect is not disposed here, unlike the rect built from GetInfo above.
			XRect rct = doc.Rect;
            double left = rct.DirectRect.Left;
            double bottom = rct.DirectRect.Bottom;
            double right = rct.DirectRect.Right;
            double top = rct.DirectRect.Top;
			this.TextMarkupElement = new TextMarkupAnnotationElement(AnnotationElement.Object);
			this.TextMarkupElement.EntryQuadPoints = new double[]{left, top, right, top, left, bottom, right, bottom};
			this.TextMarkupElement.EntryRect = new RectangleElement(WebAlvetor.ABCpdf12.Atoms.ArrayAtom.FromXRect(rct), this);
			this.Color = color;
		}

		/// <summary>
		/// Wraps an existing object; TextMarkupElement wraps the loaded object's own entries.
		/// </summary>
		internal TextMarkupAnnotation(WebAlvetor.ABCpdf14.Internal.NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects)
		{
			this.TextMarkupElement = new TextMarkupAnnotationElement(this);
		}

		/// <summary>The text markup element of this annotation.</summary>
		public TextMarkupAnnotationElement TextMarkupElement { get; private set; }
	}
}
