// Stand-in for the native engine: NPoint, the engine's point that XPoint holds as mPoint.
// It keeps x and y in managed memory, reads and writes the "x y" string form, and hands out an
// address string under which the engine stand-in finds the point again (a GCHandle, no native
// memory). It does nothing else.
using System;
using System.Globalization;
using System.Runtime.InteropServices;

namespace WebAlvetor.ABCpdf14.Internal
{
	/// <summary>
	/// The engine's point in PDF units.
	/// </summary>
	internal sealed class NPoint
	{
		internal double X;
		internal double Y;
		private GCHandle mHandle;

		/// <summary>
		/// The point as "x y".
		/// </summary>
		public string String
		{
			get { return NRect.Format(X) + " " + NRect.Format(Y); }
			set
			{
				string[] parts = (value ?? "").Trim().Trim('[', ']').Split(new char[] { ' ', ',', '\t', '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
				double x = 0, y = 0;
				if (parts.Length != 0 && (parts.Length != 2
					|| !double.TryParse(parts[0], NumberStyles.Float, CultureInfo.InvariantCulture, out x)
					|| !double.TryParse(parts[1], NumberStyles.Float, CultureInfo.InvariantCulture, out y)))
					throw new FormatException("Unable to read point string '" + value + "'.");
				X = x; Y = y;
			}
		}

		/// <summary>
		/// The address under which the engine finds this point again (see FromAddress).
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
		/// The point whose AddressString this is, or null.
		/// </summary>
		internal static NPoint FromAddress(string address)
		{
			IntPtr p;
			if (address == null || !Utilities.ParseAddress(address, 0, address.Length, out p) || p == IntPtr.Zero)
				return null;
			return GCHandle.FromIntPtr(p).Target as NPoint;
		}

		~NPoint()
		{
			if (mHandle.IsAllocated)
				mHandle.Free();
		}
	}
}
