/*
 * Managed wrapper for a line annotation; the setters write entries through a
 * LineAnnotationElement. The public constructor creates the native annotation and fills in its
 * bounding rectangle, endpoints and color. The internal constructor wraps an existing native
 * object.
 */
using System.Diagnostics;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Elements;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf13.Objects
{
	public class LineAnnotation : Annotation
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private LineAnnotationElement mLineElement;

		public LineAnnotationElement LineElement => mLineElement;

		public string LineEndingsStyle
		{
			set
			{
				// Only a value with exactly two space-separated parts is applied, for example
				// "Square OpenArrow". Inputs such as "Square", or names separated by two spaces
				// (three parts), are ignored without error.
				string[] array = value.Split(' ');
				if (array.Length == 2)
				{
					LineElement.EntryLE = array;
				}
			}
		}

		public string Caption
		{
			set
			{
				// The caption flag follows whether a caption was given, and the text itself goes
				// into the contents entry.
				LineElement.EntryCap = value != null;
				LineElement.EntryContents = value;
			}
		}

		public string RichTextCaption
		{
			set
			{
				// Unlike Caption, the text goes into the rich-text entry as a string atom, while
				// the caption flag is set the same way.
				LineElement.EntryCap = value != null;
				LineElement.EntryRC = new Element(new StringAtom(value), this);
			}
		}

		public XColor FillColor
		{
			set
			{
				LineElement.EntryIC = value.Components;
			}
		}

		public LineAnnotation(Doc doc, XPoint p1, XPoint p2, XColor color)
			: base(doc, am.bkh(-420778742))
		{
			SetLineElement(new LineAnnotationElement(AnnotationElement.Object));
			// The rectangle is the bounding box of the two endpoints. For p1 (10,20) and p2
			// (110,70), it spans x 10 to 110 and y 20 to 70, while L holds [10, 20, 110, 70].
			LineElement.EntryRect = new RectangleElement(ArrayAtom.FromXRect(XRect.FromPoints(new XPoint[] { p1, p2 })), this);
			LineElement.EntryL = new double[4]
			{
				p1.X,
				p1.Y,
				p2.X,
				p2.Y
			};
			LineElement.EntryC = color.Components;
		}

		internal LineAnnotation(NIndirectObject inIndirectObject, ObjectSoup objects)
			: base(inIndirectObject, objects)
		{
			SetLineElement(new LineAnnotationElement(this));
		}

		private void SetLineElement(LineAnnotationElement element)
		{
			mLineElement = element;
		}
	}
}
