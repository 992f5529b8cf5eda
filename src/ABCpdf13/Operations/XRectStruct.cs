namespace WebAlvetor.ABCpdf13.Operations
{
	using System;
	using System.ComponentModel;
	using System.Diagnostics;
	using WebAlvetor.ABCpdf13.Objects;

	/// <summary>
	/// Struct to hold rectangle coordinates.
	/// </summary>
	[DebuggerDisplay("{x1}, {y1}, {x2}, {y2}")]
	internal struct XRectStruct
	{
		#region Data
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private double _x1;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private double _y1;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private double _x2;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private double _y2;
		#endregion
		#region Construction

		/// <summary>
		/// Copy constructor.
		/// </summary>
		public XRectStruct(XRectStruct copy)
		{
			this._x1 = copy._x1;
			this._x2 = copy._x2;
			this._y1 = copy._y1;
			this._y2 = copy._y2;
		}

		/// <summary>
		/// XRect constructor.
		/// </summary>
		public XRectStruct(XRect copy)
		{
			this._x1 = copy.Left;
			this._x2 = copy.Right;
			// Stores Top as y1 and Bottom as y2. The getters normalize, but ToString prints this
			// raw order.
			this._y1 = copy.Top;
			this._y2 = copy.Bottom;
		}

		#endregion
		#region Properties

		/// <summary>
		/// Gets the left side in user units.
		/// </summary>
		public double Left
		{
			get { return Math.Min(this._x1, this._x2); }
		}

		/// <summary>
		/// Gets the right coordinate in user units.
		/// </summary>
		public double Right
		{
			get { return Math.Max(this._x1, this._x2); }
		}

		/// <summary>
		/// Gets the top coordinate in user units.
		/// </summary>
		public double Top
		{
			get { return Math.Max(this._y1, this._y2); }
		}

		/// <summary>
		/// Gets the bottom coordinate in user units.
		/// </summary>
		public double Bottom
		{
			get { return Math.Min(this._y1, this._y2); }
		}

		/// <summary>
		/// Gets the width of the rectangle.
		/// </summary>
		public double Width
		{
			get { return this.Right - this.Left; }
		}

		/// <summary>
		/// Gets the height of the rectangle.
		/// </summary>
		public double Height
		{
			get { return this.Top - this.Bottom; }
		}
		#endregion
		#region Methods

		/// <summary>
		/// Gets a string representation of the Rect.
		/// </summary>
		public String ToString(String format)
		{
			// Prints the stored values unnormalized, as x1, y1, x2, y2.
			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			sb.Append(this._x1.ToString(format));
			sb.Append(", ");
			sb.Append(this._y1.ToString(format));
			sb.Append(", ");
			sb.Append(this._x2.ToString(format));
			sb.Append(", ");
			sb.Append(this._y2.ToString(format));
			return sb.ToString();
		}

		/// <summary>
		/// Set the sides of the rectangle.
		/// </summary>
		[Category("Settings")]
		[Description("Set the sides of the rectangle.")]
		public void SetSides(double x1, double y1, double x2, double y2)
		{
			this._x1 = x1;
			this._x2 = x2;
			this._y1 = y1;
			this._y2 = y2;
		}

		/// <summary>
		/// Determine if this rectangle intersects with another.
		/// </summary>
		[Category("Settings")]
		[Description("Determine if this rectangle intersects with another.")]
		public bool IntersectsWith(XRectStruct rect)
		{
			// Shared edges count as intersecting, because the comparisons are inclusive.
			return this.Left <= rect.Right && this.Right >= rect.Left && this.Top >= rect.Bottom && this.Bottom <= rect.Top;
		}

		/// <summary>
		/// Union the rectangle with another rectangle. This rectangle becomes the smallest rectangle that encloses both rectangles. Rectangles with no area are ignored.
		/// </summary>
		[Category("Settings")]
		[Description("Union the rectangle with another rectangle. This rectangle becomes the smallest rectangle that encloses both rectangles. Rectangles with no area are ignored.")]
		public void Union(XRectStruct rect)
		{
			Union(rect, true);
		}

		/// <summary>
		/// Union the rectangle with another rectangle. This rectangle becomes the smallest rectangle that encloses both rectangles.
		/// </summary>
		[Category("Settings")]
		[Description("Union the rectangle with another rectangle. This rectangle becomes the smallest rectangle that encloses both rectangles.")]
		public void Union(XRectStruct rect, bool ignoreNoArea)
		{
			// With ignoreNoArea, a degenerate argument is skipped, and a degenerate this is
			// replaced outright. Union of 0,0,0,0 with 10,10,20,20 gives 10,10,20,20, not
			// 0,0,20,20.
			if (ignoreNoArea)
			{
				if (!rect.HasArea)
				{
					return;
				}
				else if (!this.HasArea)
				{
					this = rect;
					return;
				}
			}
			double t = Math.Max(this.Top, rect.Top);
			double b = Math.Min(this.Bottom, rect.Bottom);
			double l = Math.Min(this.Left, rect.Left);
			double r = Math.Max(this.Right, rect.Right);
			// The result is always stored normalized, as left, bottom, right, top.
			this.SetSides(l, b, r, t);
		}

		/// <summary>
		/// Intersect the rectangle with another rectangle. This rectangle becomes the largest rectangle that both rectangles enclose.
		/// </summary>
		[Category("Settings")]
		[Description("Intersect the rectangle with another rectangle. This rectangle becomes the largest rectangle that both rectangles enclose.")]
		public void Intersect(XRectStruct rect)
		{
			double rl = rect.Left;
			double rb = rect.Bottom;
			double rr = rect.Right;
			double rt = rect.Top;
			double tl = this.Left;
			double tr = this.Right;
			double tb = this.Bottom;
			double tt = this.Top;
			// Each side is clamped into the other rectangle. For disjoint x ranges 0..10 and
			// 20..30, x1=20 and x2=10, which collapses to zero width at 10.
			_x1 = Math.Max(tl, Math.Min(rl, rr));
			_x2 = Math.Min(tr, Math.Max(rl, rr));
			_y1 = Math.Max(tb, Math.Min(rb, rt));
			_y2 = Math.Min(tt, Math.Max(rb, rt));
			if (_x1 > _x2)
			{
				// ensure _x1 and _x2 stay in their original order
				_x1 = _x2;
			}
			if (_y1 > _y2)
			{
				// ensure _y1 and _y2 stay in their original order
				_y1 = _y2;
			}
		}

		/// <summary>
		/// The percent area that is overlapped between this rect and another
		/// </summary>
		public double Overlap(XRectStruct rect)
		{
			double area = this.Area;
			// Returns a fraction from 0 to 1 of this rectangle's area. A zero-area rectangle
			// returns 0, which avoids dividing by zero. For 0..10 by 0..10 against 5..15 by 0..10
			// the result is 50/100 = 0.5.
			if (area < float.Epsilon)
			{
				return 0;
			}
			XRectStruct r = new XRectStruct(this);
			r.Intersect(rect);
			return r.Area / area;
		}

		/// <summary>
		/// Positive gap between the rectangles along one axis, or 0 when they overlap on that axis.
		/// In y, ranges 0..10 and 15..30 give 5, in either argument order.
		/// </summary>
		public static double Separation(bool vertical, XRectStruct r1, XRectStruct r2)
		{
			if (vertical)
			{
				if (r1.Top < r2.Bottom || r1.Bottom > r2.Top)
				{
					if (r1.Bottom <= r2.Top)
					{
						return r2.Bottom - r1.Top;
					}
					else
					{
						return r1.Bottom - r2.Top;
					}
				}
			} 
			if (!vertical)
			{
				if (r1.Left > r2.Right || r1.Right < r2.Left)
				{
					if (r2.Left <= r1.Right)
					{
						return r1.Left - r2.Right;
					}
					else
					{
						return r2.Left - r1.Right;
					}
				}
			}
			return 0;
		}
		#endregion
		#region Areas
		/// <summary>
		/// Determine if the rectangle encloses any area.
		/// </summary>
		[Category("Settings")]
		[Description("Determine if the rectangle encloses any area.")]
		public bool HasArea
		{
			// Epsilon is float.Epsilon, so any nonzero width and height counts as having area.
			get { return (Math.Abs(this.Width) > float.Epsilon && Math.Abs(this.Height) > float.Epsilon); }
		}

		/// <summary>
		/// Determine the area of the rectangle.
		/// </summary>
		[Category("Settings")]
		[Description("Determine the area of the rectangle.")]
		public double Area
		{
			get { return Math.Abs(this.Width) * Math.Abs(this.Height); }
		}
		#endregion
	}
}
