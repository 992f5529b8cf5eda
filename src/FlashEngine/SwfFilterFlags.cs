namespace WebAlvetor.FlashEngine {
	/// <summary>
	/// The flag byte that ends a filter record: inner shadow, knockout, composite source and
	/// on top in the high bits, the number of passes in the low bits.
	/// </summary>
	internal struct SwfFilterFlags {

		public byte RawByte;

		public bool InnerShadow { get { return (RawByte & 0x80) != 0; } }

		public bool Knockout { get { return (RawByte & 0x40) != 0; } }

		public bool CompositeSource { get { return (RawByte & 0x20) != 0; } }

		public bool OnTop { get { return (RawByte & 0x10) != 0; } }

		/// <summary>Blur passes: five bits for blur filters, four for bevels and gradients.</summary>
		public int Passes { get { return RawByte & 0x0F; } }
	}
}
