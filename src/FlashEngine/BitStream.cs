using System;
using System.IO;

namespace WebAlvetor.FlashEngine {
	/// <summary>
	/// Reads the byte and bit fields of a movie from a stream. Numbers are little-endian; bit
	/// fields are packed most significant bit first, counted from the start of a buffer.
	/// </summary>
	internal sealed class BitStream {

		// fields
		private Stream m_baseStream;

		// methods
		public BitStream(Stream baseStream) {
			m_baseStream = baseStream;
		}

		/// <summary>Reads count bytes (fewer only at the end of the stream); returns how many were read.</summary>
		public int Read(byte[] buffer, int offset, int count) {
			var total = 0;
			while (total < count) {
				var n = m_baseStream.Read(buffer, offset + total, count - total);
				if (n <= 0) {
					break;
				}
				total += n;
			}
			return total;
		}

		/// <summary>
		/// Makes the buffer hold the first bitCount bits of a bit field: reads the bytes past
		/// byteCount (the bytes the buffer holds already) and updates byteCount.
		/// </summary>
		public bool ReadBits(byte[] buffer, ref int byteCount, int bitCount) {
			var needed = (bitCount + 7) >> 3;
			if (needed <= byteCount) {
				return true;
			}
			if (needed > buffer.Length) {
				return false;
			}
			if (Read(buffer, byteCount, needed - byteCount) != needed - byteCount) {
				return false;
			}
			byteCount = needed;
			return true;
		}

		/// <summary>Reads and drops count bytes, using (and if need be growing) the buffer.</summary>
		public bool Skip(ref byte[] buffer, uint count) {
			if (m_baseStream.CanSeek) {
				var left = m_baseStream.Length - m_baseStream.Position;
				if (left < count) {
					m_baseStream.Position = m_baseStream.Length;
					return false;
				}
				m_baseStream.Position += count;
				return true;
			}
			if (buffer == null || buffer.Length == 0) {
				buffer = new byte[256];
			}
			while (count > 0) {
				var n = (int)Math.Min((uint)buffer.Length, count);
				if (Read(buffer, 0, n) != n) {
					return false;
				}
				count -= (uint)n;
			}
			return true;
		}

		public bool ReadByte(byte[] buffer, ref byte outV) {
			if (Read(buffer, 0, 1) != 1) {
				return false;
			}
			outV = buffer[0];
			return true;
		}

		public bool ReadInt16(byte[] buffer, ref short outV) {
			if (Read(buffer, 0, 2) != 2) {
				return false;
			}
			outV = ToInt16(buffer, 0);
			return true;
		}

		public bool ReadUInt16(byte[] buffer, ref ushort outV) {
			if (Read(buffer, 0, 2) != 2) {
				return false;
			}
			outV = ToUInt16(buffer, 0);
			return true;
		}

		public bool ReadInt32(byte[] buffer, ref int outV) {
			if (Read(buffer, 0, 4) != 4) {
				return false;
			}
			outV = ToInt32(buffer, 0);
			return true;
		}

		public bool ReadUInt32(byte[] buffer, ref uint outV) {
			if (Read(buffer, 0, 4) != 4) {
				return false;
			}
			outV = ToUInt32(buffer, 0);
			return true;
		}

		public bool ReadSingle(byte[] buffer, ref float outV) {
			if (Read(buffer, 0, 4) != 4) {
				return false;
			}
			outV = ToSingle(buffer, 0);
			return true;
		}

		/// <summary>Reads a double stored as in action data: the high 32 bits first, each half little-endian.</summary>
		public bool ReadDouble(byte[] buffer, ref double outV) {
			if (Read(buffer, 0, 8) != 8) {
				return false;
			}
			var high = (long)ToUInt32(buffer, 0);
			var low = (long)ToUInt32(buffer, 4);
			outV = BitConverter.Int64BitsToDouble((high << 32) | low);
			return true;
		}

		public static ushort ToUInt16(byte[] buffer, int index) {
			return (ushort)(buffer[index] | (buffer[index + 1] << 8));
		}

		public static short ToInt16(byte[] buffer, int index) {
			return (short)ToUInt16(buffer, index);
		}

		public static uint ToUInt32(byte[] buffer, int index) {
			return (uint)(buffer[index] | (buffer[index + 1] << 8) | (buffer[index + 2] << 16) | (buffer[index + 3] << 24));
		}

		public static int ToInt32(byte[] buffer, int index) {
			return (int)ToUInt32(buffer, index);
		}

		public static float ToSingle(byte[] buffer, int index) {
			return BitConverter.ToSingle(BitConverter.GetBytes(ToInt32(buffer, index)), 0);
		}

		public static ushort ToBigEndianUInt16(byte[] buffer, int index) {
			return (ushort)((buffer[index] << 8) | buffer[index + 1]);
		}

		/// <summary>The most significant bit of the byte.</summary>
		public static bool BitToBool(byte value) {
			return (value & 0x80) != 0;
		}

		/// <summary>The bit at position bit of the byte, counted from its most significant bit.</summary>
		public static bool BitToBool(byte value, int bit) {
			return ((value << bit) & 0x80) != 0;
		}

		/// <summary>The bit at position bit of the buffer, counted from the first byte's most significant bit.</summary>
		public static bool BitToBool(byte[] buffer, int bit) {
			return BitToBool(buffer[bit >> 3], bit & 7);
		}

		/// <summary>The count most significant bits of the byte.</summary>
		public static byte BitsToByte(byte value, int count) {
			return BitsToByte(value, 0, count);
		}

		/// <summary>count bits of the byte from position start, counted from its most significant bit.</summary>
		public static byte BitsToByte(byte value, int start, int count) {
			return (byte)((value >> (8 - start - count)) & ((1 << count) - 1));
		}

		/// <summary>An unsigned field of count bits (up to 32) starting at bit offset of the buffer.</summary>
		public static uint BitsToUInt32(byte[] buffer, int offset, int count) {
			ulong result = 0;
			for (var i = 0; i < count; i++) {
				var bit = offset + i;
				result = (result << 1) | (uint)((buffer[bit >> 3] >> (7 - (bit & 7))) & 1);
			}
			return (uint)result;
		}

		/// <summary>A signed (two's complement) field of count bits starting at bit offset of the buffer.</summary>
		public static int BitsToInt32(byte[] buffer, int offset, int count) {
			if (count <= 0) {
				return 0;
			}
			var value = BitsToUInt32(buffer, offset, count);
			if (count < 32 && (value & (1u << (count - 1))) != 0) {
				value |= ~0u << count;
			}
			return (int)value;
		}

		// properties
		public Stream BaseStream {
			get {
				return m_baseStream;
			}
			set {
				m_baseStream = value;
			}
		}
	}
}
