using System.Collections.Generic;

namespace WebAlvetor.FlashEngine {
	/// <summary>The bitmap definitions (JPEG and lossless).</summary>
	internal abstract class SwfDefineBitsBaseTag : SwfDefinitionTag {

		protected SwfDefineBitsBaseTag() { }
	}
}
