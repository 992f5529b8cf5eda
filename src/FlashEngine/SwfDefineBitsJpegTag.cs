using System.Collections.Generic;

namespace WebAlvetor.FlashEngine {
	/// <summary>A JPEG bitmap whose tables are the movie's shared JpegTables.</summary>
	internal sealed class SwfDefineBitsJpegTag : SwfDefineBitsBaseTag {
		/// <summary>The image data without its tables.</summary>
		public byte[] JpegData;
		/// <summary>The movie's shared JPEG tables.</summary>
		public SwfJpegTablesTag TablesTag;

		public SwfDefineBitsJpegTag() { }

		public override SwfTagType TagType {
			get { return SwfTagType.DefineBitsJpeg; }
		}
	}
}
