using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.InteropServices;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf14
{
	/// <summary>
	/// A point in PDF units, measured from the bottom left. Its string form is "x y".
	/// </summary>
	[ComVisible(true)]
	[ClassInterface(ClassInterfaceType.None)]
	[ProgId("ABCpdf14.XPoint")]
	[Category("Component")]
	[Description("XPoint Class.")]
	[DebuggerDisplay("{String}")]
	public sealed class XPoint
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal NPoint mPoint = new NPoint();

		/// <summary>
		/// Create a point at the origin.
		/// </summary>
		public XPoint() { }

		/// <summary>
		/// Create a point from its string form.
		/// </summary>
		public XPoint(string point)
		{
			String = point;
		}

		/// <summary>
		/// Create a point from its coordinates.
		/// </summary>
		public XPoint(double x, double y)
		{
			mPoint.X = x;
			mPoint.Y = y;
		}

		/// <summary>
		/// A string representation of the point: "x y".
		/// </summary>
		[Category("Settings"), Description("A string representation of the point.")]
		public string String
		{
			get { return mPoint.String; }
			set { mPoint.String = value; }
		}

		/// <summary>
		/// The horizontal offset from the bottom left.
		/// </summary>
		[Category("Settings"), Description("The horizontal offset from the bottom left.")]
		public double X
		{
			get { return mPoint.X; }
			set { mPoint.X = value; }
		}

		/// <summary>
		/// The vertical offset from the bottom left.
		/// </summary>
		[Category("Settings"), Description("The vertical offset from the bottom left.")]
		public double Y
		{
			get { return mPoint.Y; }
			set { mPoint.Y = value; }
		}

		/// <summary>
		/// The string form.
		/// </summary>
		public override string ToString()
		{
			return String;
		}
	}
}
