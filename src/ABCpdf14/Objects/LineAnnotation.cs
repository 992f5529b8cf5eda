using System;
using WebAlvetor.ABCpdf14.Elements;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf14.Objects
{
	/// <summary>
	/// Wraps a line annotation; the public constructor fills the rect, the L, C entries from its
	/// arguments.
	/// </summary>
	public class LineAnnotation : Annotation
	{
	  [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	  private LineAnnotationElement mLineElement;

		public LineAnnotation(Doc doc, XPoint p1, XPoint p2,XColor color)
		: base(doc,PdfName.Line)
		{
      SetLineElement(new LineAnnotationElement(AnnotationElement.Object));
			// The rect is the bounding box of the two end points. For example, (10,50) and (30,20)
			// give left 10, bottom 20, width 20, height 30.
			LineElement.EntryRect = new RectangleElement(Atoms.ArrayAtom.FromXRect(XRect.FromPoints(new XPoint[]{p1,p2})),this);
			// L holds the end points in the order x1, y1, x2, y2.
			LineElement.EntryL = new double[]{p1.X,p1.Y,p2.X,p2.Y};
			LineElement.EntryC = color.Components;
		}
		internal LineAnnotation(NIndirectObject inIndirectObject, ObjectSoup objects) 
      : base(inIndirectObject, objects)
		{
      SetLineElement(new LineAnnotationElement(this));
		}

    public LineAnnotationElement LineElement
    {
      get {
        return mLineElement;
      }
    }

    private void SetLineElement(LineAnnotationElement value) {

      mLineElement = value;
    }

		/// <summary>
		/// line endings componetn
		/// first and second
		/// ie. "OpenArrow ClosedArrow" results in a line with a filled arrow head and an open arrow head.
		/// 
		/// Value, Description
		/// Square,A square filled with the annotation's interior color, if any
		///Circle,A circle filled with the annotation's interior color, if any
		/// Diamond,A diamond shape filled with the annotation's interior color, if any
		/// OpenArrow,Two short lines meeting in an acute angle to form an open arrowhead
		/// ClosedArrow,Two short lines meeting in an acute angle as in the OpenArrow style and connected by a third line to form a triangular closed arrowhead filled with the annotation's interior color, if any
		/// None,No line ending
		/// Butt,(PDF 1.5) A short line at the endpoint perpendicular to the line itself
		/// ROpenArrow,(PDF 1.5) Two short lines in the reverse direction from OpenArrow
		/// RClosedArrow,(PDF 1.5) A triangular closed arrowhead in the reverse direction from ClosedArrow
		/// Slash,(PDF 1.6) A short line at the endpoint approximately 30 degrees clockwise from perpendicular to the line itself
		/// </summary>
		public string LineEndingsStyle
		{
			set
			{
				// The value must hold exactly two space-separated names, start first. Any other
				// count is ignored without error, and a null value throws.
				var tokens = value.Split(' ');
				if (tokens.Length == 2)
					LineElement.EntryLE = tokens;
			}
		}

		/// <summary>
		/// Caption. For the text of the caption hover this annotation's interface
		/// </summary>
		public string Caption
		{
			set
			{
				// Cap is true only while a caption is set, so a null clears the flag as well as
				// the text.
				LineElement.EntryCap = value != null;
				
				LineElement.EntryContents = value;
			}
		}

		/// <summary>
		/// Rich Caption. For the text of the caption hover this annotation's interface
		/// </summary>
		public string RichTextCaption
		{
			set
			{
				// Cap is tied to the rich caption in the same way, but the RC entry is written
				// even when the value is null.
				LineElement.EntryCap = value != null;

				LineElement.EntryRC = new Element(new Atoms.StringAtom(value), this);
			}
		}


		public XColor FillColor
		{
			set
			{
				// IC sets the interior colour used to fill closed line endings.
				LineElement.EntryIC = value.Components;
			}
		}

	}
}
