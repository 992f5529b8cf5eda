using System.Collections.Generic;

namespace WebAlvetor.FlashEngine {
	/// <summary>A JPEG bitmap with an alpha plane.</summary>
	internal sealed class SwfDefineBitsJpeg3Tag : SwfDefineBitsBaseTag {
		public byte[] JpegData;
		/// <summary>The zlib-compressed alpha plane of a JPEG (one byte a pixel).</summary>
		public ZlibData AlphaData;

		public SwfDefineBitsJpeg3Tag() { }

		public override SwfTagType TagType {
			get { return SwfTagType.DefineBitsJpeg3; }
		}

		/// <summary>Whether the data is JPEG (starts FF D8); PNG and GIF data carry no separate alpha.</summary>
		public bool IsJpeg {
			get { return JpegData != null && JpegData.Length >= 2 && JpegData[0] == 0xFF && JpegData[1] == 0xD8; }
		}
	}
}
