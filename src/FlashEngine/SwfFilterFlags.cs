namespace WebAlvetor.FlashEngine {
	/// <summary>
	/// The flag byte that ends a filter record: inner shadow, knockout, composite source and
	/// on top in the high bits, the number of passes in the low bits.
	/// </summary>
	internal struct SwfFilterFlags {

		public byte RawByte;
	}
}
