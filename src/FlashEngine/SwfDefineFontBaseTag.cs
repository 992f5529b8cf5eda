using System.Collections.Generic;

namespace WebAlvetor.FlashEngine {
	/// <summary>The font definitions: a glyph shape for each glyph index.</summary>
	internal abstract class SwfDefineFontBaseTag : SwfDefinitionTag {
		public List<SwfPath>[] Shapes;

		protected SwfDefineFontBaseTag() { }
	}
}
