// Stand-in for the native engine: NPoint, the engine's point that XPoint holds as mPoint.
// It keeps x and y in managed memory, reads and writes the "x y" string form, and hands out an
// address string for the engine's string arguments (a GCHandle, no native memory). It does
// nothing else.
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
		/// The address of this point in the engine's string arguments.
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

		~NPoint()
		{
			if (mHandle.IsAllocated)
				mHandle.Free();
		}
	}
}
