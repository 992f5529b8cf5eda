using System;
using System.IO;

namespace WebAlvetor.FlashEngine {
	/// <summary>
	/// Reads what a movie's header says without reading its tags: the signature, version and
	/// length, then (inflating a compressed body as far as needed) the frame bounds, rate and
	/// count.
	/// </summary>
	internal sealed class SwfReader : IDisposable {
		private Stream stream;
		private readonly bool leaveOpen;

		public SwfReader(Stream stream, bool leaveOpen) {
			this.stream = stream;
			this.leaveOpen = leaveOpen;
		}

		/// <summary>
		/// Fills the header; size is the number of header bytes read (after the 8-byte signature,
		/// of the inflated body for a compressed movie). Gives the error text, or null.
		/// </summary>
		public string ReadFullHeader(ref SwfHeader header, out int size) {
			size = 0;
			try {
				string error;
				using (var headerReader = new SwfTagReader(new BitStream(stream))) {
					error = headerReader.ReadHeader(ref header);
					headerReader.BaseStream.BaseStream = null; // the stream stays open here
				}
				if (error != null)
					return error;
				Stream body = stream;
				System.IO.Compression.DeflateStream inflater = null;
				if (header.Compressed) {
					// the two bytes of the zlib header come before the deflate data
					if (stream.ReadByte() < 0 || stream.ReadByte() < 0)
						return Error.InvalidData;
					inflater = new System.IO.Compression.DeflateStream(stream, System.IO.Compression.CompressionMode.Decompress, true);
					// the header is at most 17 + 4 bytes: read them into memory
					var buffer = new byte[32];
					int count = 0, read;
					while (count < buffer.Length && (read = inflater.Read(buffer, count, buffer.Length - count)) > 0)
						count += read;
					body = new MemoryStream(buffer, 0, count);
				}
				try {
					using (var reader = new SwfTagReader(new BitStream(body))) {
						error = reader.ReadMovieHeader(ref header, ref size);
						reader.BaseStream.BaseStream = null;
					}
				}
				finally {
					if (inflater != null)
						inflater.Dispose();
				}
				return error;
			}
			catch (InvalidDataException e) {
				return e.Message;
			}
		}

		public void Dispose() {
			if (stream != null && !leaveOpen)
				stream.Dispose();
			stream = null;
		}
	}
}
