/*
 * Holds double-precision colour transforms and combines any two of them. Combine reads the
 * TransformType of each argument, casts both to the class that type names, and passes them in
 * their original order to the constructor of RgbTransformD, RgbaTransformD or ColorMatrixD. The
 * result is a new object. The tables pick the simplest result class that can hold both inputs.
 * Subclasses supply the per-type queries and the Argb Transform.
 */
using System;
using static WebAlvetor.ABCChrome.NLS;
using WebAlvetor.ABCChrome;

namespace WebAlvetor.FlashEngine
{
	/// <summary>
	/// Base for the D result classes that Combine builds. It implements ISwfColorTransform, so a
	/// combined result can be passed back into Combine as either argument.
	/// </summary>
	internal abstract class ColorTransformD : ISwfColorTransform
	{
		public abstract SwfColorTransformType TransformType { get; }
		public abstract AlphaColorTransformD ToAlphaColorTransformD();
		/// <summary>
		/// Gives the transform as twenty out values named m00 to m43, which is five rows of four.
		/// Each subclass fills all twenty, including the types whose own data is not a matrix.
		/// </summary>
		public abstract void GetColorMatrix(out double m00, out double m01, out double m02, out double m03, out double m10, out double m11, out double m12, out double m13, out double m20, out double m21, out double m22, out double m23, out double m30, out double m31, out double m32, out double m33, out double m40, out double m41, out double m42, out double m43);
		public abstract Argb Transform(Argb v);
		public abstract bool IsIdentity { get; }
		public abstract bool IsOpaque { get; }
		public abstract bool ColorIsIndependent { get; }
		public abstract bool AlphaIsIndependent { get; }
		public abstract double Alpha { get; }
		/// <summary>
		/// Returns a ColorTransformD rather than the concrete type, so a caller that needs the
		/// subclass must cast.
		/// </summary>
		public abstract ColorTransformD Clone();

		/// <summary>
		/// The result type is chosen by the stronger of the two kinds. If either side is Matrix or
		/// MatrixD, the result is ColorMatrixD. Otherwise, if either side is Rgba or RgbaD, it is
		/// RgbaTransformD. Only when both sides are Rgb or RgbD is it RgbTransformD. For example,
		/// Rgb with RgbaD gives RgbaTransformD, and RgbD with Matrix gives ColorMatrixD. The
		/// arguments keep their order in every constructor call, so swapping v0 and v1 builds a
		/// different object. A null v0 fails at the first TransformType read.
		/// </summary>
		public static ColorTransformD Combine(ISwfColorTransform v0, ISwfColorTransform v1)
		{
			// Each cast depends on TransformType matching the object's real class. An object that
			// reports Rgb but is not an SwfRgbTransform throws InvalidCastException, not
			// ArgumentException.
			switch (v0.TransformType)
			{
				case SwfColorTransformType.Rgb:
					switch (v1.TransformType)
					{
						case SwfColorTransformType.Rgb: return new RgbTransformD((SwfRgbTransform)v0, (SwfRgbTransform)v1);
						case SwfColorTransformType.Rgba: return new RgbaTransformD((SwfRgbTransform)v0, (SwfRgbaTransform)v1);
						case SwfColorTransformType.Matrix: return new ColorMatrixD((SwfRgbTransform)v0, (SwfColorMatrix)v1);
						case SwfColorTransformType.RgbD: return new RgbTransformD((SwfRgbTransform)v0, (RgbTransformD)v1);
						case SwfColorTransformType.RgbaD: return new RgbaTransformD((SwfRgbTransform)v0, (RgbaTransformD)v1);
						case SwfColorTransformType.MatrixD: return new ColorMatrixD((SwfRgbTransform)v0, (ColorMatrixD)v1);
					}
					// This is reached only when v1 reports a type outside the six handled cases.
					// The same message is thrown at the end of every outer case.
					throw new ArgumentException(BackupTransformMessage);
				case SwfColorTransformType.Rgba:
					switch (v1.TransformType)
					{
						case SwfColorTransformType.Rgb: return new RgbaTransformD((SwfRgbaTransform)v0, (SwfRgbTransform)v1);
						case SwfColorTransformType.Rgba: return new RgbaTransformD((SwfRgbaTransform)v0, (SwfRgbaTransform)v1);
						case SwfColorTransformType.Matrix: return new ColorMatrixD((SwfRgbaTransform)v0, (SwfColorMatrix)v1);
						case SwfColorTransformType.RgbD: return new RgbaTransformD((SwfRgbaTransform)v0, (RgbTransformD)v1);
						case SwfColorTransformType.RgbaD: return new RgbaTransformD((SwfRgbaTransform)v0, (RgbaTransformD)v1);
						case SwfColorTransformType.MatrixD: return new ColorMatrixD((SwfRgbaTransform)v0, (ColorMatrixD)v1);
					}
					throw new ArgumentException(BackupTransformMessage);
				// A Matrix on the left always yields ColorMatrixD, whatever v1 is.
				case SwfColorTransformType.Matrix:
					switch (v1.TransformType)
					{
						case SwfColorTransformType.Rgb: return new ColorMatrixD((SwfColorMatrix)v0, (SwfRgbTransform)v1);
						case SwfColorTransformType.Rgba: return new ColorMatrixD((SwfColorMatrix)v0, (SwfRgbaTransform)v1);
						case SwfColorTransformType.Matrix: return new ColorMatrixD((SwfColorMatrix)v0, (SwfColorMatrix)v1);
						case SwfColorTransformType.RgbD: return new ColorMatrixD((SwfColorMatrix)v0, (RgbTransformD)v1);
						case SwfColorTransformType.RgbaD: return new ColorMatrixD((SwfColorMatrix)v0, (RgbaTransformD)v1);
						case SwfColorTransformType.MatrixD: return new ColorMatrixD((SwfColorMatrix)v0, (ColorMatrixD)v1);
					}
					throw new ArgumentException(BackupTransformMessage);
				case SwfColorTransformType.RgbD:
					switch (v1.TransformType)
					{
						case SwfColorTransformType.Rgb: return new RgbTransformD((RgbTransformD)v0, (SwfRgbTransform)v1);
						case SwfColorTransformType.Rgba: return new RgbaTransformD((RgbTransformD)v0, (SwfRgbaTransform)v1);
						case SwfColorTransformType.Matrix: return new ColorMatrixD((RgbTransformD)v0, (SwfColorMatrix)v1);
						case SwfColorTransformType.RgbD: return new RgbTransformD((RgbTransformD)v0, (RgbTransformD)v1);
						case SwfColorTransformType.RgbaD: return new RgbaTransformD((RgbTransformD)v0, (RgbaTransformD)v1);
						case SwfColorTransformType.MatrixD: return new ColorMatrixD((RgbTransformD)v0, (ColorMatrixD)v1);
					}
					throw new ArgumentException(BackupTransformMessage);
				case SwfColorTransformType.RgbaD:
					switch (v1.TransformType)
					{
						case SwfColorTransformType.Rgb: return new RgbaTransformD((RgbaTransformD)v0, (SwfRgbTransform)v1);
						case SwfColorTransformType.Rgba: return new RgbaTransformD((RgbaTransformD)v0, (SwfRgbaTransform)v1);
						case SwfColorTransformType.Matrix: return new ColorMatrixD((RgbaTransformD)v0, (SwfColorMatrix)v1);
						case SwfColorTransformType.RgbD: return new RgbaTransformD((RgbaTransformD)v0, (RgbTransformD)v1);
						case SwfColorTransformType.RgbaD: return new RgbaTransformD((RgbaTransformD)v0, (RgbaTransformD)v1);
						case SwfColorTransformType.MatrixD: return new ColorMatrixD((RgbaTransformD)v0, (ColorMatrixD)v1);
					}
					throw new ArgumentException(BackupTransformMessage);
				case SwfColorTransformType.MatrixD:
					switch (v1.TransformType)
					{
						case SwfColorTransformType.Rgb: return new ColorMatrixD((ColorMatrixD)v0, (SwfRgbTransform)v1);
						case SwfColorTransformType.Rgba: return new ColorMatrixD((ColorMatrixD)v0, (SwfRgbaTransform)v1);
						case SwfColorTransformType.Matrix: return new ColorMatrixD((ColorMatrixD)v0, (SwfColorMatrix)v1);
						case SwfColorTransformType.RgbD: return new ColorMatrixD((ColorMatrixD)v0, (RgbTransformD)v1);
						case SwfColorTransformType.RgbaD: return new ColorMatrixD((ColorMatrixD)v0, (RgbaTransformD)v1);
						case SwfColorTransformType.MatrixD: return new ColorMatrixD((ColorMatrixD)v0, (ColorMatrixD)v1);
					}
					throw new ArgumentException(BackupTransformMessage);
				// A v0 type outside the six cases uses a separate message from an unknown v1 type,
				// so the message shows which argument was rejected.
				default:
					throw new ArgumentException(BackupBadColorTransformMessage);
			}
		}
	}
}
