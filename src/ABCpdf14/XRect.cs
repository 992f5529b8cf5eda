using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.InteropServices;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf14
{
	/// <summary>
	/// A rectangle in PDF units, held as its four sides measured from the bottom left. Its string
	/// form is "left bottom right top", for example "10 20 110 220".
	/// </summary>
	[ComVisible(true)]
	[ClassInterface(ClassInterfaceType.None)]
	[ProgId("ABCpdf14.XRect")]
	[Category("Component")]
	[Description("XRect Class.")]
	[DebuggerDisplay("{String}")]
	public sealed partial class XRect : IDisposable, IEquatable<XRect>
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal NRect mRect = new NRect();

		/// <summary>
		/// Create an empty rectangle.
		/// </summary>
		public XRect() { }

		/// <summary>
		/// Create a rectangle from its string form.
		/// </summary>
		public XRect(string rect)
		{
			String = rect;
		}

		/// <summary>
		/// Create a rectangle with the sides of another.
		/// </summary>
		public XRect(XRect rect)
		{
			if (rect != null)
				SetSides(rect.Left, rect.Bottom, rect.Right, rect.Top);
		}

		/// <summary>
		/// Create a rectangle from its sides.
		/// </summary>
		public static XRect FromSides(double left, double bottom, double right, double top)
		{
			XRect rect = new XRect();
			rect.SetSides(left, bottom, right, top);
			return rect;
		}

		/// <summary>
		/// Create a rectangle from its left, bottom, width and height.
		/// </summary>
		public static XRect FromLbwh(double left, double bottom, double width, double height)
		{
			return FromSides(left, bottom, left + width, bottom + height);
		}

		/// <summary>
		/// The smallest rectangle that holds all the points; empty when there are none.
		/// </summary>
		public static XRect FromPoints(params XPoint[] points)
		{
			XRect rect = new XRect();
			if (points == null || points.Length == 0)
				return rect;
			double l = points[0].X, r = l, b = points[0].Y, t = b;
			for (int i = 1; i < points.Length; i++)
			{
				l = Math.Min(l, points[i].X);
				r = Math.Max(r, points[i].X);
				b = Math.Min(b, points[i].Y);
				t = Math.Max(t, points[i].Y);
			}
			rect.SetSides(l, b, r, t);
			return rect;
		}

		/// <summary>
		/// A string representation of the rectangle: "left bottom right top".
		/// </summary>
		[Category("Settings"), Description("A string representation of the rectangle.")]
		public string String
		{
			get { return mRect.String; }
			set
			{
				// The engine reads the string; one it cannot read leaves the rectangle as it was.
				try { mRect.String = value; }
				catch (FormatException ex) { throw PDFException.Create(ex.Message, ex); }
				Changed();
			}
		}

		/// <summary>
		/// The offset of the left edge from the bottom left.
		/// </summary>
		[Category("Settings"), Description("The offset of the left edge from the bottom left.")]
		public double Left
		{
			get { return mRect.Left; }
			set { mRect.Left = value; Changed(); }
		}

		/// <summary>
		/// The offset of the bottom edge from the bottom left.
		/// </summary>
		[Category("Settings"), Description("The offset of the bottom edge from the bottom left.")]
		public double Bottom
		{
			get { return mRect.Bottom; }
			set { mRect.Bottom = value; Changed(); }
		}

		/// <summary>
		/// The offset of the right edge from the bottom left.
		/// </summary>
		[Category("Settings"), Description("The offset of the right edge from the bottom left.")]
		public double Right
		{
			get { return mRect.Right; }
			set { mRect.Right = value; Changed(); }
		}

		/// <summary>
		/// The offset of the top edge from the bottom left.
		/// </summary>
		[Category("Settings"), Description("The offset of the top edge from the bottom left.")]
		public double Top
		{
			get { return mRect.Top; }
			set { mRect.Top = value; Changed(); }
		}

		/// <summary>
		/// The width of the rectangle; setting it moves the right edge.
		/// </summary>
		[Category("Settings"), Description("The width of the rectangle.")]
		public double Width
		{
			get { return mRect.Right - mRect.Left; }
			set { mRect.Right = mRect.Left + value; Changed(); }
		}

		/// <summary>
		/// The height of the rectangle; setting it moves the top edge.
		/// </summary>
		[Category("Settings"), Description("The height of the rectangle.")]
		public double Height
		{
			get { return mRect.Top - mRect.Bottom; }
			set { mRect.Top = mRect.Bottom + value; Changed(); }
		}

		/// <summary>
		/// Whether the rectangle encloses any area.
		/// </summary>
		[Category("Settings"), Description("Determine if the rectangle encloses any area.")]
		public bool HasArea
		{
			get { return Math.Abs(Width) > float.Epsilon && Math.Abs(Height) > float.Epsilon; }
		}

		/// <summary>
		/// Direct access to the sides, without going back to the document.
		/// </summary>
		internal DirectRect DirectRect
		{
			get { return new DirectRect(this); }
		}

		/// <summary>
		/// Set the position and size of the rectangle.
		/// </summary>
		[Category("Settings"), Description("Set the position and size of the rectangle.")]
		public void SetRect(double x, double y, double width, double height)
		{
			SetSides(x, y, x + width, y + height);
		}

		/// <summary>
		/// Set the rectangle to the sides of another.
		/// </summary>
		[Category("Settings"), Description("Set the rectangle to the sides of another.")]
		public void SetRect(XRect rect)
		{
			SetSides(rect.Left, rect.Bottom, rect.Right, rect.Top);
		}

		/// <summary>
		/// Set the sides of the rectangle.
		/// </summary>
		[Category("Settings"), Description("Set the sides of the rectangle.")]
		public void SetSides(double left, double bottom, double right, double top)
		{
			mRect.Left = left;
			mRect.Bottom = bottom;
			mRect.Right = right;
			mRect.Top = top;
			Changed();
		}

		/// <summary>
		/// Inset the rectangle horizontally and vertically; negative values grow it.
		/// </summary>
		[Category("Settings"), Description("Inset the rectangle horizontally and vertically.")]
		public void Inset(double x, double y)
		{
			SetSides(Left + x, Bottom + y, Right - x, Top - y);
		}

		/// <summary>
		/// Whether the point lies in the rectangle, edges included.
		/// </summary>
		[Category("Settings"), Description("Determine if a point lies in the rectangle.")]
		public bool Contains(double x, double y)
		{
			return x >= Math.Min(Left, Right) && x <= Math.Max(Left, Right)
				&& y >= Math.Min(Bottom, Top) && y <= Math.Max(Bottom, Top);
		}

		/// <summary>
		/// Whether the other rectangle lies wholly in this one.
		/// </summary>
		[Category("Settings"), Description("Determine if a rectangle lies in the rectangle.")]
		public bool Contains(XRect rect)
		{
			return Contains(rect.Left, rect.Bottom) && Contains(rect.Right, rect.Top);
		}

		/// <summary>
		/// Whether the rectangles overlap or touch.
		/// </summary>
		[Category("Settings"), Description("Determine if this rectangle intersects with another.")]
		public bool IntersectsWith(XRect rect)
		{
			return new XRectStruct(this).IntersectsWith(new XRectStruct(rect));
		}

		/// <summary>
		/// Intersect the rectangle with another. This rectangle becomes the largest rectangle that
		/// both rectangles enclose.
		/// </summary>
		[Category("Settings"), Description("Intersect the rectangle with another rectangle.")]
		public void Intersect(XRect rect)
		{
			XRectStruct s = new XRectStruct(this);
			s.Intersect(new XRectStruct(rect));
			SetSides(s.Left, s.Bottom, s.Right, s.Top);
		}

		/// <summary>
		/// Union the rectangle with another. This rectangle becomes the smallest rectangle that
		/// encloses both; rectangles with no area are ignored.
		/// </summary>
		[Category("Settings"), Description("Union the rectangle with another rectangle.")]
		public void Union(XRect rect)
		{
			XRectStruct s = new XRectStruct(this);
			s.Union(new XRectStruct(rect));
			SetSides(s.Left, s.Bottom, s.Right, s.Top);
		}

		/// <summary>
		/// The corners, anticlockwise from the bottom left.
		/// </summary>
		public XPoint[] GetCorners()
		{
			return new XPoint[] {
				new XPoint(Left, Bottom), new XPoint(Right, Bottom),
				new XPoint(Right, Top), new XPoint(Left, Top) };
		}

		/// <summary>
		/// A copy of the rectangle, not tied to any document.
		/// </summary>
		public XRect Clone()
		{
			return FromSides(Left, Bottom, Right, Top);
		}

		/// <summary>
		/// Called after each change, for the owner of a rectangle that stands for a setting.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal Action mOnChange;

		private void Changed()
		{
			OnChanged();
			if (mOnChange != null)
				mOnChange();
		}

		/// <summary>
		/// Passes a change on to the document value the rectangle stands for (XRect.Sync.cs).
		/// </summary>
		partial void OnChanged();

		/// <summary>
		/// Lets go of the document value the rectangle stands for (XRect.Sync.cs).
		/// </summary>
		partial void OnDispose();

		/// <summary>
		/// Whether the other rectangle has the same sides.
		/// </summary>
		public bool Equals(XRect other)
		{
			return other != null && Left == other.Left && Bottom == other.Bottom
				&& Right == other.Right && Top == other.Top;
		}

		/// <exclude/>
		public override bool Equals(object obj)
		{
			return Equals(obj as XRect);
		}

		/// <exclude/>
		public override int GetHashCode()
		{
			int hash = 17;
			Utilities.CombineHash(ref hash, Left.GetHashCode());
			Utilities.CombineHash(ref hash, Bottom.GetHashCode());
			Utilities.CombineHash(ref hash, Right.GetHashCode());
			Utilities.CombineHash(ref hash, Top.GetHashCode());
			return hash;
		}

		/// <summary>
		/// The string form.
		/// </summary>
		public override string ToString()
		{
			return String;
		}

		/// <summary>
		/// Release the engine rectangle.
		/// </summary>
		public void Dispose()
		{
			mRect.Delete();
			OnDispose();
		}
	}
}
