// Stand-in for the native engine: NTextStyle, the engine's text style that XTextStyle holds as
// mStyle. It keeps the style values in managed memory and hands out an address string under
// which the engine stand-in finds the style again (a GCHandle, no native memory). It does
// nothing else; the text layout that reads it is in NDoc.Drawing.cs.
using System;
using System.Runtime.InteropServices;

namespace WebAlvetor.ABCpdf14.Internal
{
	/// <summary>
	/// The engine's text style.
	/// </summary>
	internal sealed class NTextStyle
	{
		internal double FontSize = 10;
		internal double CharSpacing;
		internal double WordSpacing;
		internal double LineSpacing;
		internal double HPos;
		internal double VPos;
		internal bool Bold;
		internal bool Italic;
		internal double Outline;
		internal bool PreserveSpace;
		internal int Kerning;
		internal int CharUsage;
		internal int Direction;
		internal int Shaping;
		private GCHandle mHandle;

		/// <summary>
		/// The address under which the engine finds this style again (see FromAddress).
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
		/// The style whose AddressString this is, or null.
		/// </summary>
		internal static NTextStyle FromAddress(string address)
		{
			IntPtr p;
			if (address == null || !Utilities.ParseAddress(address, 0, address.Length, out p) || p == IntPtr.Zero)
				return null;
			return GCHandle.FromIntPtr(p).Target as NTextStyle;
		}

		~NTextStyle()
		{
			if (mHandle.IsAllocated)
				mHandle.Free();
		}
	}
}
