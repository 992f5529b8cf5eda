using System;
using System.Collections.Generic;

namespace WebAlvetor.FlashEngine {
	/// <summary>
	/// Reads the shape records of a shape tag: the fill and line style arrays, the style index
	/// bit widths, and the edge records (style changes and moves, straight and curved edges),
	/// which it hands to an edge sink with absolute points. Counts the bytes it reads in
	/// ByteCount. A struct, kept as a field of the shape style readers.
	/// </summary>
	internal struct SwfBaseStyleReader<TFill, TLine> : IDisposable where TFill : class where TLine : class {

		/// <summary>Receives the edges of a shape, with the styles in force.</summary>
		public interface IEdgeSink {
			/// <summary>True when style changes are to be skipped (the end shape of a morph).</summary>
			bool IgnoreStyles { get; }
			void SetFillStyle0(TFill style);
			void SetFillStyle1(TFill style);
			void SetLineStyle(TLine style);
			void AddCurve(SwfStyle<TFill, TLine> style, PointI fromPoint, PointI controlPoint, PointI endPoint);
			void AddLine(SwfStyle<TFill, TLine> style, PointI fromPoint, PointI endPoint);
			/// <summary>Called after the last edge.</summary>
			void Close();
		}

		/// <summary>What differs between the shape tag versions.</summary>
		public interface IConditionalReader {
			bool ReadCountUInt16(SwfTagReader reader, ref ushort outV, ref uint outByteCount);
			string ReadFillStyleArray(SwfTagReader reader, ref List<TFill> outV, int count, ref uint outByteCount);
			string ReadLineStyleArray(SwfTagReader reader, ref List<TLine> outV, int count, ref uint outByteCount);
		}

		private SwfTagReader tagReader;
		private uint byteCount;
		private List<TFill> fillStyles;
		private List<TLine> lineStyles;
		private TFill defaultFill;
		private int fillBits;
		private int lineBits;
		// bit reading: the byte being read and how many of its bits are used
		private byte bitByte;
		private int bitsLeft;

		public SwfTagReader TagReader {
			get { return tagReader; }
			set { tagReader = value; }
		}

		/// <summary>The number of bytes read so far.</summary>
		public uint ByteCount {
			get { return byteCount; }
			set { byteCount = value; }
		}

		public void Dispose() {
			Clear();
			tagReader = null;
		}

		/// <summary>Forgets the styles of the last shape.</summary>
		public void Clear() {
			fillStyles = null;
			lineStyles = null;
			defaultFill = null;
			bitsLeft = 0;
		}

		/// <summary>Shapes without style arrays (glyphs): every fill index is the given fill.</summary>
		public void SetStylesToDefault(TFill fill) {
			fillStyles = null;
			lineStyles = null;
			defaultFill = fill;
		}

		/// <summary>Reads the fill style array and then the line style array.</summary>
		public string ReadStyleArrays(IConditionalReader condReader) {
			defaultFill = null;
			ushort count = 0;
			if (!condReader.ReadCountUInt16(tagReader, ref count, ref byteCount))
				return SR.PrematureEndOfFile;
			var error = condReader.ReadFillStyleArray(tagReader, ref fillStyles, count, ref byteCount);
			if (error != null)
				return error;
			if (!condReader.ReadCountUInt16(tagReader, ref count, ref byteCount))
				return SR.PrematureEndOfFile;
			return condReader.ReadLineStyleArray(tagReader, ref lineStyles, count, ref byteCount);
		}

		/// <summary>Reads the byte that holds the fill (high 4 bits) and line (low 4 bits) index widths.</summary>
		public string ReadStyleBitCounts() {
			byte b = 0;
			if (!tagReader.ReadByte(ref b))
				return SR.PrematureEndOfFile;
			++byteCount;
			fillBits = b >> 4;
			lineBits = b & 0xF;
			bitsLeft = 0;
			return null;
		}

		private bool ReadBits(int count, out uint value) {
			value = 0;
			while (count > 0) {
				if (bitsLeft == 0) {
					if (!tagReader.ReadByte(ref bitByte))
						return false;
					++byteCount;
					bitsLeft = 8;
				}
				int take = Math.Min(count, bitsLeft);
				uint bits = (uint)((bitByte >> (bitsLeft - take)) & ((1 << take) - 1));
				value = (value << take) | bits;
				bitsLeft -= take;
				count -= take;
			}
			return true;
		}

		private bool ReadSignedBits(int count, out int value) {
			uint raw;
			value = 0;
			if (!ReadBits(count, out raw))
				return false;
			if (count > 0 && count < 32 && (raw & (1u << (count - 1))) != 0)
				raw |= ~0u << count;
			value = (int)raw;
			return true;
		}

		private TFill FillAt(uint index) {
			if (index == 0)
				return null;
			if (fillStyles == null)
				return defaultFill;
			return index <= fillStyles.Count ? fillStyles[(int)index - 1] : null;
		}

		private TLine LineAt(uint index) {
			if (index == 0 || lineStyles == null)
				return null;
			return index <= lineStyles.Count ? lineStyles[(int)index - 1] : null;
		}

		/// <summary>
		/// Reads edge records up to the end record and hands each edge to the sink; the sink is
		/// closed at the end. A record that refers to a style index past the arrays is invalid.
		/// </summary>
		public string ReadEdgeArray(IEdgeSink sink, IConditionalReader condReader) {
			var style = new SwfStyle<TFill, TLine>();
			var position = new PointI();
			bitsLeft = 0;
			while (true) {
				uint isEdge;
				if (!ReadBits(1, out isEdge))
					return SR.PrematureEndOfFile;
				if (isEdge == 0) {
					uint flags;
					if (!ReadBits(5, out flags))
						return SR.PrematureEndOfFile;
					if (flags == 0)
						break;
					bool newStyles = (flags & 0x10) != 0;
					bool hasLine = (flags & 0x08) != 0;
					bool hasFill1 = (flags & 0x04) != 0;
					bool hasFill0 = (flags & 0x02) != 0;
					bool moveTo = (flags & 0x01) != 0;
					if (moveTo) {
						uint moveBits;
						int x, y;
						if (!ReadBits(5, out moveBits) || !ReadSignedBits((int)moveBits, out x) || !ReadSignedBits((int)moveBits, out y))
							return SR.PrematureEndOfFile;
						position = new PointI(x, y);
					}
					uint index;
					if (hasFill0) {
						if (!ReadBits(fillBits, out index))
							return SR.PrematureEndOfFile;
						if (!sink.IgnoreStyles) {
							if (index > 0 && fillStyles != null && index > fillStyles.Count)
								return SR.InvalidData;
							style.FillStyle0 = FillAt(index);
							sink.SetFillStyle0(style.FillStyle0);
						}
					}
					if (hasFill1) {
						if (!ReadBits(fillBits, out index))
							return SR.PrematureEndOfFile;
						if (!sink.IgnoreStyles) {
							if (index > 0 && fillStyles != null && index > fillStyles.Count)
								return SR.InvalidData;
							style.FillStyle1 = FillAt(index);
							sink.SetFillStyle1(style.FillStyle1);
						}
					}
					if (hasLine) {
						if (!ReadBits(lineBits, out index))
							return SR.PrematureEndOfFile;
						if (!sink.IgnoreStyles) {
							if (index > 0 && (lineStyles == null || index > lineStyles.Count))
								return SR.InvalidData;
							style.LineStyle = LineAt(index);
							sink.SetLineStyle(style.LineStyle);
						}
					}
					if (newStyles) {
						// New style arrays start on a byte boundary and replace the old ones.
						bitsLeft = 0;
						var error = ReadStyleArrays(condReader) ?? ReadStyleBitCounts();
						if (error != null)
							return error;
					}
					continue;
				}
				uint straight, numBits;
				if (!ReadBits(1, out straight) || !ReadBits(4, out numBits))
					return SR.PrematureEndOfFile;
				int bits = (int)numBits + 2;
				if (straight != 0) {
					uint general;
					int dx = 0, dy = 0;
					if (!ReadBits(1, out general))
						return SR.PrematureEndOfFile;
					if (general != 0) {
						if (!ReadSignedBits(bits, out dx) || !ReadSignedBits(bits, out dy))
							return SR.PrematureEndOfFile;
					}
					else {
						uint vertical;
						if (!ReadBits(1, out vertical))
							return SR.PrematureEndOfFile;
						if (!(vertical != 0 ? ReadSignedBits(bits, out dy) : ReadSignedBits(bits, out dx)))
							return SR.PrematureEndOfFile;
					}
					var end = new PointI(position.X + dx, position.Y + dy);
					sink.AddLine(style, position, end);
					position = end;
				}
				else {
					int cx, cy, ax, ay;
					if (!ReadSignedBits(bits, out cx) || !ReadSignedBits(bits, out cy) || !ReadSignedBits(bits, out ax) || !ReadSignedBits(bits, out ay))
						return SR.PrematureEndOfFile;
					var control = new PointI(position.X + cx, position.Y + cy);
					var end = new PointI(control.X + ax, control.Y + ay);
					sink.AddCurve(style, position, control, end);
					position = end;
				}
			}
			bitsLeft = 0;
			sink.Close();
			return null;
		}
	}
}
