/*
 * Holds a signed 16.16 fixed-point number in a raw int.
 */
namespace WebAlvetor.FlashEngine {
	/// <summary>A signed 16.16 fixed-point value: raw 65536 is 1.0.</summary>
	internal struct Fixed32 {

		public int RawInt32;

		public double Double {
			get {
				// Divides by 2^16: raw 98304 gives 1.5.
				return RawInt32 / 65536.0;
			}
		}

		public void SetToOne() { RawInt32 = 65536; }

		public void SetToZero() { RawInt32 = 0; }

		public override string ToString() {
			return Double.ToString();
		}
	}
}
