using System;
using System.Diagnostics;

namespace WebAlvetor.ABCpdf14
{
	/// <summary>
	/// A Unicode code point: a character, or a surrogate pair joined into one value.
	/// </summary>
	[DebuggerDisplay("{Value}")]
	public struct XRune : IEquatable<XRune>, IComparable<XRune>
	{
		private readonly int mValue;

		/// <summary>
		/// The code point of a character.
		/// </summary>
		public XRune(char c)
		{
			mValue = c;
		}

		/// <summary>
		/// A code point.
		/// </summary>
		public XRune(int value)
		{
			mValue = value;
		}

		/// <summary>
		/// The code point of a surrogate pair.
		/// </summary>
		public XRune(char high, char low)
		{
			mValue = char.ConvertToUtf32(high, low);
		}

		/// <summary>
		/// The code point.
		/// </summary>
		public int Value
		{
			get { return mValue; }
		}

		public bool Equals(XRune other) { return mValue == other.mValue; }

		public int CompareTo(XRune other) { return mValue.CompareTo(other.mValue); }

		public override bool Equals(object obj) { return obj is XRune && Equals((XRune)obj); }

		public override int GetHashCode() { return mValue; }

		public override string ToString() { return char.ConvertFromUtf32(mValue); }
	}
}
