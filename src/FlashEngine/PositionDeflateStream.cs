using System;
using System.IO;
using System.IO.Compression;

namespace WebAlvetor.FlashEngine {
	/// <summary>
	/// A deflate stream that counts the bytes read from it, so that readers can ask for
	/// Position (and compute tag lengths) in the body of a compressed movie.
	/// </summary>
	internal sealed class PositionDeflateStream : DeflateStream {

		// fields
		private long m_position;

		// methods
		public PositionDeflateStream(Stream stream, CompressionMode mode) : base(stream, mode) { }

		public override int Read(byte[] array, int offset, int count) {
			var n = base.Read(array, offset, count);
			m_position += n;
			return n;
		}

		public override int ReadByte() {
			var one = new byte[1];
			return Read(one, 0, 1) == 1 ? one[0] : -1;
		}

		// properties
		public override long Position {
			get {
				return m_position;
			}
			set {
				throw new NotSupportedException();
			}
		}
	}
}
