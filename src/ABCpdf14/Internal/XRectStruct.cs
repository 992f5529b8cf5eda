/*
 * Holds an axis-aligned rectangle as two corners stored in the order they were given. Every side
 * is worked out on read: Left and Right are the min and max of the x values, and Bottom and Top
 * are the min and max of the y values. Width, Area, HasArea, union, intersection, overlap and
 * separation all use those normalized sides, so callers never need to order the corners. Union and
 * Intersect change the struct in place, so calling them on a copy leaves the original unchanged.
 */
using System;
using System.Runtime.InteropServices;
using System.ComponentModel;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf14.Internal {

	/// <summary>
	/// Sequential layout keeps the doubles in declared order x1, y1, x2, y2. The debugger shows
	/// these raw values, not the normalized ones.
	/// </summary>
	[StructLayout(LayoutKind.Sequential), System.Diagnostics.DebuggerDisplay("{x1}, {y1}, {x2}, {y2}")]
	internal struct XRectStruct {

		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)] double x1;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)] double y1;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)] double x2;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)] double y2;

		public XRectStruct(XRectStruct copy) {
			x1 = copy.x1;
			x2 = copy.x2;
			y1 = copy.y1;
			y2 = copy.y2;
		}

		public XRectStruct(XRect copy) {
			x1 = copy.Left;
			x2 = copy.Right;
			y1 = copy.Top;
			y2 = copy.Bottom;
		}

		public double Left {
			get { return Math.Min(x1, x2); }
		}

		public double Right {
			get { return Math.Max(x1, x2); }
		}

		public double Top {
			get { return Math.Max(y1, y2); }
		}

		public double Bottom {
			get { return Math.Min(y1, y2); }
		}

		public double Width {
			get { return this.Right - this.Left; }
		}

		public double Height {
			get { return this.Top - this.Bottom; }
		}

		/// <summary>
		/// Writes the stored corners in stored order, not the normalized sides, so corners (10,0)
		/// and (0,5) print as 10, 0, 0, 5.
		/// </summary>
		public string ToString(string format) {
			System.Text.StringBuilder builder = new System.Text.StringBuilder();
			builder.Append(x1.ToString(format));
			builder.Append(", ");
			builder.Append(y1.ToString(format));
			builder.Append(", ");
			builder.Append(x2.ToString(format));
			builder.Append(", ");
			builder.Append(y2.ToString(format));
			return builder.ToString();
		}

        [Category("Settings"), Description("Set the sides of the rectangle.")]
		public void SetSides(double x1, double y1, double x2, double y2) {
			this.x1 = x1;
			this.x2 = x2;
			this.y1 = y1;
			this.y2 = y2;
		}

		[Category("Settings"), Description("Determine if this rectangle intersects with another.")]
		public bool IntersectsWith(XRectStruct rect) {
			// Edges that only touch count as intersecting: a Right of 10 against a Left of 10 is
			// not "less than", so the result is true.
			return !(
				this.Left > rect.Right || this.Right < rect.Left 
				|| 
				this.Top < rect.Bottom || this.Bottom > rect.Top
				);
		}

        [Category("Settings"), Description("Union the rectangle with another rectangle. This rectangle becomes the smallest rectangle that encloses both rectangles. Rectangles with no area are ignored.")]
		public void Union(XRectStruct rect) {
			this.Union(rect, true);
		}

        [Category("Settings"), Description("Union the rectangle with another rectangle. This rectangle becomes the smallest rectangle that encloses both rectangles.")]
		public void Union(XRectStruct rect, bool ignoreNoArea) {
			// An empty argument leaves this rectangle unchanged, and an empty this is replaced
			// outright, so a zero-sized default rectangle cannot pull the union to (0,0).
			if (ignoreNoArea) {
				if (rect.HasArea == false) return;
				if (this.HasArea == false) {
					this = rect;
					return;
				}
			}
			double top = Math.Max(this.Top, rect.Top);
			double bottom = Math.Min(this.Bottom, rect.Bottom);
			double left = Math.Min(this.Left, rect.Left);
			double right = Math.Max(this.Right, rect.Right);

			this.SetSides(left, bottom, right, top);
		}

        [Category("Settings"), Description("Intersect the rectangle with another rectangle. This rectangle becomes the largest rectangle that both rectangles enclose.")]
		public void Intersect(XRectStruct rect) {
			double left1 = rect.Left;
			double bot1 = rect.Bottom;
			double right1 = rect.Right;
			double top1 = rect.Top;

			double left2 = this.Left;
			double right2 = this.Right;
			double bot2 = this.Bottom;
			double top2 = this.Top;

			// Each side is clamped to the other range. With no overlap the low side passes the
			// high side and is pulled back: x ranges [0,10] and [20,30] give x1 20, x2 10, then x1
			// 10, so the result has zero width and no area.
			x1 = Math.Max(left2, Math.Min(left1, right1));
			x2 = Math.Min(right2, Math.Max(left1, right1));
			y1 = Math.Max(bot2, Math.Min(bot1, top1));
			y2 = Math.Min(top2, Math.Max(bot1, top1));

			if (x1 > x2) x1 = x2;
			if (y1 > y2) y1 = y2;
		}

		/// <summary>
		/// Calculate overlap.  This rectangle will be treated as our total area.  Overlap is expressed as a fraction of our area.
		/// </summary>
		public double Overlap(XRectStruct rect) {
			double ourArea = this.Area;
			// An empty rectangle returns 0 instead of dividing by zero. Example: a 10x10 rectangle
			// and a rect covering its left half give 50/100 = 0.5.
			if (ourArea < float.Epsilon) return 0;
			XRectStruct copy = new XRectStruct(this);
			copy.Intersect(rect);
			double overlapArea = copy.Area;
			return overlapArea / ourArea;
		}

		/// <summary>
		/// Returns the gap along one axis, or 0 when the rectangles overlap or touch. Example: y
		/// ranges 0–10 and 15–20 give 15 - 10 = 5, and swapping them still gives 5 through the else
		/// branch.
		/// </summary>
		public static double Separation(bool vertical, XRectStruct r1, XRectStruct r2) {
			if (vertical) {
				if (r1.Top < r2.Bottom || r1.Bottom > r2.Top) {
					if (r1.Bottom <= r2.Top)
						return r2.Bottom - r1.Top;
					else
						return r1.Bottom - r2.Top;
				}

			}
			else {
				if (r1.Left > r2.Right || r1.Right < r2.Left) {
					if (r2.Left <= r1.Right)
						return r1.Left - r2.Right;
					else
						return r2.Left - r1.Right;
				}
			}
			return 0;
		}

        [Category("Settings"), Description("Determine if the rectangle encloses any area.")]
		public bool HasArea {
			get {
				// Both sides must exceed float.Epsilon, so a segment with length but no height has
				// no area.
				return Math.Abs(this.Width) > float.Epsilon && Math.Abs(this.Height) > float.Epsilon;
			}
		}

        [Category("Settings"), Description("Determine the area of the rectangle.")]
		public double Area {
			get {
				return Math.Abs(this.Width) * Math.Abs(this.Height);
			}
		}
	}
}
