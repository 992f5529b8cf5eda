using System.Collections.Generic;

namespace WebAlvetor.FlashEngine {
	/// <summary>A JPEG (or PNG or GIF) bitmap with its own tables.</summary>
	internal sealed class SwfDefineBitsJpeg2Tag : SwfDefineBitsBaseTag {
		public byte[] JpegData;

		public SwfDefineBitsJpeg2Tag() { }

		public override SwfTagType TagType {
			get { return SwfTagType.DefineBitsJpeg2; }
		}
	}
}
