// Stand-in for the native engine: NTextStyle, the engine's text style that XTextStyle holds as
// mStyle. It keeps the style values in managed memory and hands out an address string for the
// engine's string arguments (a GCHandle, no native memory). It does nothing else; the text
// layout that reads it is in NDoc.Drawing.cs.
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
		/// The address of this style in the engine's string arguments.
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

		~NTextStyle()
		{
			if (mHandle.IsAllocated)
				mHandle.Free();
		}
	}
}
