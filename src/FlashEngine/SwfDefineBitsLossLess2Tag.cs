using System.Collections.Generic;

namespace WebAlvetor.FlashEngine {
	/// <summary>A lossless bitmap with alpha.</summary>
	internal sealed class SwfDefineBitsLossLess2Tag : SwfDefineBitsBaseTag {
		public TransparentPixelFormat PixelFormat;
		public ushort Width;
		public ushort Height;
		public Argb[] Palette;
		public ZlibData Data;

		public SwfDefineBitsLossLess2Tag() { }

		public override SwfTagType TagType {
			get { return SwfTagType.DefineBitsLossLess2; }
		}

		/// <summary>The pixel layouts of a DefineBitsLossless2 bitmap.</summary>
		public enum TransparentPixelFormat : byte {
			Format8bppIndexed = 3,
			Format32bppArgb = 5,
		}
	}
}
