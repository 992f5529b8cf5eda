/*
 * A plain colour value whose equality, hashing and operators all compare the four bytes one by
 * one.
 */
using System;

namespace WebAlvetor.FlashEngine
{
	/// <summary>
	/// A colour as alpha, red, green and blue bytes.
	/// </summary>
	internal struct Argb : IEquatable<Argb>
	{
		public byte A;
		public byte R;
		public byte G;
		public byte B;

		public static Argb FromArgb(int a, byte r, byte g, byte b)
		{
			Argb v;
			// The int alpha keeps only its low byte, so 256 becomes 0.
			v.A = (byte)a; v.R = r; v.G = g; v.B = b;
			return v;
		}

		/// <summary>
		/// Opaque black.
		/// </summary>
		public static Argb Black
		{
			get { return FromArgb(0xFF, 0, 0, 0); }
		}

		public bool Equals(Argb other)
		{
			return A == other.A && R == other.R && G == other.G && B == other.B;
		}

		public override bool Equals(object obj)
		{
			return obj is Argb && Equals((Argb)obj);
		}

		public override int GetHashCode()
		{
			// The four bytes fill distinct bit ranges, so two colours share a hash only when they
			// are equal.
			return (A << 24) | (R << 16) | (G << 8) | B;
		}

		public static bool operator ==(Argb x, Argb y) { return x.Equals(y); }

		public static bool operator !=(Argb x, Argb y) { return !x.Equals(y); }
	}
}
