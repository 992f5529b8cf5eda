// Stand-in for the native engine: NRect, the engine's rectangle that XRect holds as mRect.
// It keeps the four sides (left, bottom, right, top) in managed memory, reads and writes the
// "l b r t" string form, and hands out an address string for the engine's string arguments (a
// GCHandle, no native memory). It does nothing else.
using System;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Text;

namespace WebAlvetor.ABCpdf14.Internal
{
	/// <summary>
	/// The engine's rectangle: four sides in PDF units, measured from the bottom left.
	/// </summary>
	internal sealed class NRect
	{
		internal double Left;
		internal double Bottom;
		internal double Right;
		internal double Top;
		private GCHandle mHandle;

		/// <summary>
		/// The rectangle as "left bottom right top".
		/// </summary>
		public string String
		{
			get { return Format(Left) + " " + Format(Bottom) + " " + Format(Right) + " " + Format(Top); }
			set
			{
				double[] v = Parse(value);
				if (v == null)
					throw new FormatException("Unable to read rect string '" + value + "'.");
				Left = v[0]; Bottom = v[1]; Right = v[2]; Top = v[3];
			}
		}

		/// <summary>
		/// The address of this rectangle in the engine's string arguments.
		/// </summary>
		public string AddressString
		{
			get
			{
				if (!mHandle.IsAllocated)
					mHandle = GCHandle.Alloc(this, GCHandleType.Weak);
				return Utilities.GetAddressString(GCHandle.ToIntPtr(mHandle));
			}
		}

		/// <summary>
		/// Releases the address handle.
		/// </summary>
		public void Delete()
		{
			if (mHandle.IsAllocated)
				mHandle.Free();
		}

		~NRect()
		{
			Delete();
		}

		/// <summary>
		/// Four numbers separated by spaces or commas, optionally in square brackets; an empty
		/// string is the empty rectangle. Null when the text is not a rectangle.
		/// </summary>
		internal static double[] Parse(string text)
		{
			if (text == null)
				return null;
			string s = text.Trim();
			if (s.StartsWith("[", StringComparison.Ordinal) && s.EndsWith("]", StringComparison.Ordinal))
				s = s.Substring(1, s.Length - 2);
			string[] parts = s.Split(new char[] { ' ', ',', '\t', '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
			if (parts.Length == 0)
				return new double[4];
			if (parts.Length != 4)
				return null;
			double[] v = new double[4];
			for (int i = 0; i < 4; i++)
			{
				if (!double.TryParse(parts[i], NumberStyles.Float, CultureInfo.InvariantCulture, out v[i]))
					return null;
				if (double.IsNaN(v[i]) || double.IsInfinity(v[i]))
					return null;
			}
			return v;
		}

		/// <summary>
		/// A number the way PDF writes it: invariant, no exponent, no trailing zeros.
		/// </summary>
		internal static string Format(double v)
		{
			if (v == Math.Floor(v) && Math.Abs(v) < 1e15)
				return ((long)v).ToString(CultureInfo.InvariantCulture);
			string s = v.ToString("0.##########", CultureInfo.InvariantCulture);
			return s == "-0" ? "0" : s;
		}

		/// <summary>
		/// A copy of the sides of a rectangle, as the importers read them.
		/// </summary>
		internal struct D
		{
			public double Left;
			public double Bottom;
			public double Right;
			public double Top;

			public D(NRect rect)
			{
				Left = rect.Left;
				Bottom = rect.Bottom;
				Right = rect.Right;
				Top = rect.Top;
			}
		}
	}
}
