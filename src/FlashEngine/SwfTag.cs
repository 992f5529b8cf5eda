/*
 * Abstract base for tags, with each subclass reporting its own tag type.
 */
using System.Runtime.CompilerServices;

namespace WebAlvetor.FlashEngine {
	#region SwfTag
	internal abstract class SwfTag {

		public abstract SwfTagType TagType { get; }
	}
	#endregion
}
