using System;
using System.Collections.Generic;

using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf12.Fonts;
using WebAlvetor.ABCpdf12.Elements;
using WebAlvetor.ABCpdf12.Atoms;

namespace WebAlvetor.ABCpdf12.Objects
{
	/// <summary>
	/// Class describing a linear annotation.
	/// </summary>
	public class LineAnnotation : Annotation
	{
		private LineAnnotationElement mLineElement;

		/// <summary>
		/// Constructor
		/// </summary>
		public LineAnnotation(Doc doc, XPoint p1, XPoint p2, XColor color)
			: base(doc, AnnotationElement.EntrySubtypeLine)
		{
			mLineElement = new LineAnnotationElement(AnnotationElement.Object);
			// The rect is the box spanned by the two end points, so a line from (10,10) to (50,30)
			// gets the rect 10,10 to 50,30.
			this.LineElement.EntryRect = new RectangleElement(ArrayAtom.FromXRect(XRect.FromPoints(p1, p2)), this);
			// L holds the end points in the order x1, y1, x2, y2.
			this.LineElement.EntryL = new double[] { p1.X, p1.Y, p2.X, p2.Y };
			this.LineElement.EntryC = color.Components;
		}

		internal LineAnnotation(NIndirectObject inIndirectObject, ObjectSoup objects)
			: base(inIndirectObject, objects)
		{
			mLineElement = new LineAnnotationElement(AnnotationElement.Object);
		}

		/// <summary>
		/// Convenient access to the Element that corresponds to the 
		/// top level Dictionary of the Annotation.
		/// </summary>
		public LineAnnotationElement LineElement
		{
			get { return mLineElement; }
		}

		/// <summary>
		/// LineEndings style.
		/// </summary>
		public string LineEndingsStyle
		{
			set
			{
				// Takes two ending names separated by one space, one for each end; any other count
				// leaves LE unchanged.
				string[] values = value.Split(' ');
				if( values.Length == 2 )
				{
					this.LineElement.EntryLE = values;
				}
			}
		}

		/// <summary>
		/// Caption.
		/// </summary>
		public string Caption
		{
			set
			{
				// Cap is set only when a caption is given, so passing null turns the caption
				// display off.
				this.LineElement.EntryCap = (value != null);
				this.LineElement.EntryContents = value;
			}
		}

		/// <summary>
		/// RichTextCaption
		/// </summary>
		public string RichTextCaption
		{
			set
			{
				// Cap follows whether value is null, the same way as for Caption.
				this.LineElement.EntryCap = (value != null);
				this.LineElement.EntryRC = new Element(new StringAtom(value), this);
			}
		}

		/// <summary>
		/// FillColor
		/// </summary>
		public XColor FillColor
		{
			set { this.LineElement.EntryIC = value.Components; }
		}
	}
}
