/*
 * Holds a signed 8.8 fixed-point number in a raw short.
 */
namespace WebAlvetor.FlashEngine {
	/// <summary>A signed 8.8 fixed-point value: raw 256 is 1.0.</summary>
	internal struct Fixed16 {

		public short RawInt16;

		public float Float {
			get {
				// Divides by 2^8: raw -384 gives -1.5.
				return RawInt16 / 256.0f;
			}
		}

		public void SetToOne() { RawInt16 = 256; }

		public void SetToZero() { RawInt16 = 0; }

		public override string ToString() {
			return Float.ToString();
		}
	}
}
