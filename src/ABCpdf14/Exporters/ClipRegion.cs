/*
 * Describes a clipping path as parallel arrays of point types and points, plus a fill rule and a
 * bounding rectangle, all fixed by the constructor; the arrays are kept by reference, not copied.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;

namespace WebAlvetor.ABCpdf14.Exporters
{
	internal sealed class ClipRegion
	{
		internal ClipRegion(
			bool evenOdd, PointType[] types, PointF[] points, XRect bounds)
		{
			EvenOdd = evenOdd;
			PointTypes = types;
			Points = points;
			Bounds = bounds;
		}

		/// <summary>
		/// The attribute is metadata only; the value always comes from the constructor argument.
		/// </summary>
		[DefaultValue(true)]
		public bool EvenOdd
		{
			get
			{ return mEvenOdd; }
			private set
			{ mEvenOdd = value; }
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private bool mEvenOdd;

		[Flags]
		public enum PointType : byte
		{
			Start = 0,
			Line = 1,
			/// <summary>
			/// Bezier's value 3 includes Line's bit, and Closed (128) is OR'd onto a point type, so
			/// 129 is a closing line; mask off Closed and compare whole values rather than testing
			/// single bits.
			/// </summary>
			Bezier = 3,
			Closed = 128,
		}

		public PointType[] PointTypes
		{
			get
			{ return mPointTypes; }
			private set
			{ mPointTypes = value; }
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private PointType[] mPointTypes;

		public PointF[] Points
		{
			get
			{ return mPoints; }
			private set
			{ mPoints = value; }
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private PointF[] mPoints;

		public XRect Bounds
		{
			get
			{ return mBounds; }
			private set
			{ mBounds = value; }
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private XRect mBounds;
	}
}
