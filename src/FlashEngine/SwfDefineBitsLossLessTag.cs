using System.Collections.Generic;

namespace WebAlvetor.FlashEngine {
	/// <summary>A lossless bitmap without alpha.</summary>
	internal sealed class SwfDefineBitsLossLessTag : SwfDefineBitsBaseTag {
		public OpaquePixelFormat PixelFormat;
		public ushort Width;
		public ushort Height;
		/// <summary>The colour table of an indexed bitmap.</summary>
		public Argb[] Palette;
		/// <summary>The zlib-compressed pixel data.</summary>
		public ZlibData Data;

		public SwfDefineBitsLossLessTag() { }

		public override SwfTagType TagType {
			get { return SwfTagType.DefineBitsLossLess; }
		}

		/// <summary>The pixel layouts of a DefineBitsLossless bitmap.</summary>
		public enum OpaquePixelFormat : byte {
			Format8bppIndexed = 3,
			Format16bppRgb555 = 4,
			Format32bppRgb = 5,
		}
	}
}
