using System.Collections.Generic;

namespace WebAlvetor.FlashEngine {
	/// <summary>A JPEG bitmap with an alpha plane and a deblocking strength.</summary>
	internal sealed class SwfDefineBitsJpeg4Tag : SwfDefineBitsBaseTag {
		public byte[] JpegData;
		public ZlibData AlphaData;
		/// <summary>The deblocking filter strength (8.8 fixed).</summary>
		public UFixed16 DeblockParam;

		public SwfDefineBitsJpeg4Tag() { }

		public override SwfTagType TagType {
			get { return SwfTagType.DefineBitsJpeg4; }
		}

		/// <summary>Whether the data is JPEG (starts FF D8); PNG and GIF data carry no separate alpha.</summary>
		public bool IsJpeg {
			get { return JpegData != null && JpegData.Length >= 2 && JpegData[0] == 0xFF && JpegData[1] == 0xD8; }
		}
	}
}
