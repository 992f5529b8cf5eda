/*
 * Carries a fixed set of blending values (opacity, shape, alpha, blend mode and a soft mask ID);
 * every setter is private, so the internal constructor is the only place they are set.
 */
using System.Diagnostics;

namespace WebAlvetor.ABCpdf14.Exporters
{
	public sealed class BlendInfo
	{
		/// <summary>
		/// Values are stored as given with no range check, so readers see exactly what the creator
		/// passed in.
		/// </summary>
		internal BlendInfo(double opacity, double shape, double alpha, BlendMode blendMode, int softMaskId)
		{
			Opacity = opacity;
			Shape = shape;
			Alpha = alpha;
			BlendingMode = blendMode;
			SoftMaskID = softMaskId;
		}

		public double Opacity
		{
			get
			{ return mOpacity; }
			private set
			{ mOpacity = value; }
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private double mOpacity;

		public double Shape
		{
			get
			{ return mShape; }
			private set
			{ mShape = value; }
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private double mShape;

		public double Alpha
		{
			get
			{ return mAlpha; }
			private set
			{ mAlpha = value; }
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private double mAlpha;

		public BlendMode BlendingMode
		{
			get
			{ return mBlendingMode; }
			private set
			{ mBlendingMode = value; }
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private BlendMode mBlendingMode;

		public int SoftMaskID
		{
			get
			{ return mSoftMaskID; }
			private set
			{ mSoftMaskID = value; }
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int mSoftMaskID;
	}
}
