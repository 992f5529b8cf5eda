/*
 * Parses the style and edge records of shape definitions from a tag stream into SwfPath lists. The
 * struct wraps a SwfBaseStyleReader, which drives the parse. That reader calls back into a
 * ConditionalReader for the parts that differ per shape tag version (count width, colour size,
 * line style layout) and into an EdgeSink that assembles paths. The static helpers read fill,
 * gradient, bitmap and line style records, share the tag reader's pooled Buffer, and add every
 * byte they consume to a caller-supplied running count. Errors come back as returned strings, with
 * null meaning success, and the first failure stops the read.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using WebAlvetor.FlashEngine;

namespace WebAlvetor.FlashEngine {
	#region SwfStyleReader

	//
	// BEST PRACTICE
	//  As with most we cannot treat SwfStyleReader in a read-only manner, so pass it around via reference if optimal

	[StructLayout(LayoutKind.Auto)]
	internal partial struct SwfStyleReader : IDisposable {

		/// <summary>
		/// TagReader, ByteCount, Clear and Dispose all pass straight through to this underlying
		/// reader, which performs the actual parse.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private SwfBaseStyleReader<SwfFillStyle, SwfLineStyle> _Reader;

		/// <summary>
		/// The properties below create these conditional readers lazily and cache them here;
		/// because these are fields of a struct, a reader cached on a copy does not reach the
		/// original.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private ConditionalReader _ShapeReader;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private ConditionalReader _Shape2Reader;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private ConditionalReader _Shape3Reader;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private ConditionalReader _Shape4Reader;

		public SwfTagReader TagReader {
			get {
				return _Reader.TagReader;
			}
			set {
				_Reader.TagReader = value;
			}
		}

		public uint ByteCount {
			get {
				return _Reader.ByteCount;
			}
			set {
				_Reader.ByteCount = value;
			}
		}

		#region CONDITIONALS

		/// <summary>
		/// Each property hands out one cached variant per struct value: DefineShape uses one-byte
		/// counts and RGB, DefineShape2 wider counts, DefineShape3 RGBA colours, and DefineShape4
		/// additionally the variable-size line style records.
		/// </summary>
		public ConditionalReader DefineShapeConditionalReader {
			get {
				if (_ShapeReader == null) {
					_ShapeReader = new DefineShapeReader();
				}
				return _ShapeReader;
			}
		}

		public ConditionalReader DefineShape2ConditionalReader {
			get {
				if (_Shape2Reader == null) {
					_Shape2Reader = new DefineShape2Reader();
				}
				return _Shape2Reader;
			}
		}

		public ConditionalReader DefineShape3ConditionalReader {
			get {
				if (_Shape3Reader == null) {
					_Shape3Reader = new DefineShape3Reader();
				}
				return _Shape3Reader;
			}
		}

		public ConditionalReader DefineShape4ConditionalReader {
			get {
				if (_Shape4Reader == null) {
					_Shape4Reader = new DefineShape4Reader();
				}
				return _Shape4Reader;
			}
		}

		#endregion

		public void Dispose() {
			_Reader.Dispose();
		}

		public void Clear() {
			_Reader.Clear();
		}

		/// <remarks>
		/// Note edge tokens apply styles AFTER their movement
		/// </remarks>
		public string ReadShapeWithStyle(ref List<SwfPath> outV, ConditionalReader condReader) {

			// The ?? means the bit counts are read only after the style arrays succeed; whichever
			// error occurs first is returned unchanged.
			string error = _Reader.ReadStyleArrays(condReader) ?? _Reader.ReadStyleBitCounts();

			if (error != null) {
				return error;
			}

			// List

			if (outV == null) {
				outV = new List<SwfPath>();
			}
			else {
				// An existing list is emptied and reused, keeping its capacity; a null one is
				// created and handed back through the ref.
				outV.Clear();
			}

			// The sink appends each finished path to outV as the edge records are parsed.
			return _Reader.ReadEdgeArray(new EdgeSink(outV), condReader);
		}

		/// <remarks>
		/// Note edge tokens apply styles AFTER their movement
		/// </remarks>
		public string ReadShape(ref List<SwfPath> outV, ConditionalReader condReader) {

			// No style arrays are read in this form, so after the bit counts the styles are reset
			// to SwfFillStyle.Default.
			string error = _Reader.ReadStyleBitCounts();

			if (error != null) {
				return error;
			}

			_Reader.SetStylesToDefault(SwfFillStyle.Default);

			// List

			if (outV == null) {
				outV = new List<SwfPath>();
			}
			else {
				outV.Clear();
			}

			return _Reader.ReadEdgeArray(new EdgeSink(outV), condReader);
		}

		private sealed partial class EdgeSink : SwfBaseStyleReader<SwfFillStyle, SwfLineStyle>.IEdgeSink {
			/// <summary>
			/// _Current is the path being built, finished paths move to _Paths on Close, and
			/// _CurrentLocation tracks the point reached by the last edge.
			/// </summary>
			private List<SwfPath> _Paths;
			private SwfPath _Current;
			private PointI _CurrentLocation;
			private SwfStyle<SwfFillStyle, SwfLineStyle> _Style;
			/// <summary>
			/// Set by every style-change callback; those callbacks do not keep the style values
			/// themselves.
			/// </summary>
			private bool _StylesChanged;

			public EdgeSink(List<SwfPath> paths) {
				_Paths = paths;
			}

			/// <summary>
			/// Does nothing when no path is open; otherwise the open path's edge list is trimmed to
			/// size and moved to the output.
			/// </summary>
			public void Close() {
				if (_Current == null) {
					return;
				}
				_Current.Edges.TrimExcess();
				_Paths.Add(_Current);
				_Current = null;
			}
			public bool IgnoreStyles {
				get {
					return false;
				}
			}
			/// <summary>
			/// The style argument is ignored here; the style in effect reaches AddLine and AddCurve
			/// as their own style argument.
			/// </summary>
			public void SetFillStyle0(SwfFillStyle style) {
				_StylesChanged = true;
			}
			public void SetFillStyle1(SwfFillStyle style) {
				_StylesChanged = true;
			}
			public void SetLineStyle(SwfLineStyle style) {
				_StylesChanged = true;
			}
			public void AddCurve(SwfStyle<SwfFillStyle, SwfLineStyle> style, PointI fromPoint, PointI controlPoint, PointI endPoint) {
				// DupStyle receives the style and start point before _Current is used; the edge
				// stores only its control and end points, and the end point becomes the new
				// _CurrentLocation.
				this.DupStyle(style, fromPoint);

				var edge = new SwfPath.Curve();
				edge.ControlPoint = controlPoint;
				edge.EndPoint = _CurrentLocation = endPoint;
				_Current.Edges.Add(edge);
			}
			public void AddLine(SwfStyle<SwfFillStyle, SwfLineStyle> style, PointI fromPoint, PointI endPoint) {
				// Same sequence as AddCurve, but a Line carries only its end point.
				this.DupStyle(style, fromPoint);

				var edge = new SwfPath.Line();
				edge.EndPoint = _CurrentLocation = endPoint;
				_Current.Edges.Add(edge);
			}
		}

		/// <summary>
		/// Reads count fixed-size LINESTYLE records, each a 2-byte width followed by a colour, in
		/// batches that fit an 8192-byte buffer.
		/// </summary>
		private static string ReadLineStyleArray(SwfTagReader reader, ref List<SwfLineStyle> outV, int count, ref uint outByteCount, ConditionalReader condReader) {
			// Reads count * sizeof(LINESTYLE)

			int cappedCount = Math.Min(0x800, count);

			// Initial capacity is capped at 0x800 so a large count from the stream does not
			// preallocate a huge list; the list still grows as items are added.
			if (outV == null) {
				outV = new List<SwfLineStyle>(cappedCount);
			}
			else {
				outV.Clear();
				if (outV.Capacity < cappedCount) {
					outV.Capacity = cappedCount;
				}
			}

			BitStream stream = reader.BaseStream;
			// With 3-byte RGB colours an item is 5 bytes, so a batch is 8192 / 5 = 1638 items or
			// 8190 bytes; with RGBA it is 6 bytes, giving 1365 items, also 8190 bytes.
			int itemSize = 2 + condReader.ColorByteCount;
			int itemCount = Math.Min(8192 / itemSize, count);
			int byteCount = itemCount * itemSize;

			byte[] buffer = reader.Buffer;
			// Validate pool item is adequate
			if (buffer.Length < byteCount) {
				// The grown buffer is stored back on the reader so later reads reuse it.
				reader.Buffer = buffer = new byte[byteCount];
			}

			while (true) {
				// A short read returns an error string; items added in earlier batches stay in
				// outV.
				if (stream.Read(buffer, 0, byteCount) != byteCount) {
					return am.bkh(-0x1913CDF7);
				}

				outByteCount += (uint)byteCount;

				int o = 0;
				SwfSimpleLineStyle style;
				while (o < byteCount) {
					style = new SwfSimpleLineStyle();
					style.Width = BitStream.ToUInt16(buffer, o);
					style.Color = condReader.ToColor(buffer, o + 2);

					outV.Add(style);
					o += itemSize;
				}

				// Example: count 2000 with 5-byte items first reads 1638, then count becomes 362
				// and the last batch shrinks to 1810 bytes before the loop ends. A count of zero
				// reads zero bytes and stops after one pass.
				if (count <= itemCount) {
					break;
				}
				count -= itemCount;

				if (count < itemCount) {
					itemCount = count;
					byteCount = itemSize * itemCount;
				}
			}
			return null;
		}

		/// <summary>
		/// Each LINESTYLE2 record is read field by field because its size depends on its flags: 4
		/// bytes of width and flags, 2 more for a miter limit, then either a colour or a full fill
		/// style.
		/// </summary>
		private static string ReadLineStyleArray2(SwfTagReader reader, ref List<SwfLineStyle> outV, int count, ref uint outByteCount, ConditionalReader condReader) {
			// Reads count LINESTYLE2 items, each of variable size

			int cappedCount = Math.Min(0x800, count);

			if (outV == null) {
				outV = new List<SwfLineStyle>(cappedCount);
			}
			else {
				outV.Clear();
				if (outV.Capacity < cappedCount) {
					outV.Capacity = cappedCount;
				}
			}

			BitStream stream = reader.BaseStream;

			byte[] buffer = reader.Buffer;
			const uint fixedByteCount = 4;
			uint colorByteCount = (uint)condReader.ColorByteCount;

			for (int i = 0; i < count; ++i) {

				// Width & flags

				if (stream.Read(buffer, 0, (int)fixedByteCount) != (int)fixedByteCount) {
					return am.bkh(-0x1913CDF7);
				}
				outByteCount += fixedByteCount;

				var style = new SwfStrokeStyle();
				style.Width = BitStream.ToUInt16(buffer, 0);
				// StrokeFlags is decoded from this raw 16-bit value, so the Join and HasFill
				// checks below depend on these two bytes.
				style.StrokeFlags.RawUInt16 = BitStream.ToUInt16(buffer, 2);

				// The miter limit is only stored in the stream when the join is miter (2); any
				// other join gets the fixed value 3.
				if (style.StrokeFlags.Join != 2) {
					style.MiterLimit.FromUInt(3);
				}
				else {
					if (!stream.ReadUInt16(buffer, ref style.MiterLimit.RawUInt16)) {
						return am.bkh(-0x1913CDF7);
					}
					outByteCount += 2;
				}

				if (style.StrokeFlags.HasFill == false) {
					
					// HasFill == false has color value

					var fillStyle = new SwfSolidFillStyle();
					if (!condReader.ReadColor(reader, ref fillStyle.Color)) {
						return am.bkh(-0x1913CDF7);
					}
					outByteCount += colorByteCount;

					// Wrapping the colour in a solid fill means FillStyle is set on every record,
					// whichever branch is taken.
					style.FillStyle = fillStyle;
				}
				else {
					// ReadFillStyle adds its own bytes to outByteCount, including its type byte.
					string error = ReadFillStyle(reader, ref style.FillStyle, ref outByteCount, condReader);
					if (error != null) {
						return error;
					}
				}

				outV.Add(style);
			}
			return null;
		}

		/// <summary>
		/// Reads count fill styles one at a time, since each has a type-dependent size.
		/// </summary>
		private static string ReadFillStyleArray(SwfTagReader reader, ref List<SwfFillStyle> outV, int count, ref uint outByteCount, ConditionalReader condReader) {

			int cappedCount = Math.Min(0x800, count);

			if (outV == null) {
				outV = new List<SwfFillStyle>();
			}
			else {
				outV.Clear();
				if (outV.Capacity < cappedCount) {
					outV.Capacity = cappedCount;
				}
			}

			var stream = reader.BaseStream;

			SwfFillStyle fillStyle = null;
			for (uint i = 0; i < count; ++i) {
				// fillStyle is reused as the ref slot, but every successful ReadFillStyle case
				// assigns a new object, so the list entries are distinct.
				string error = ReadFillStyle(reader, ref fillStyle, ref outByteCount, condReader);
				if (error != null) {
					return error;
				}

				outV.Add(fillStyle);
			}
			return null;
		}

		/// <summary>
		/// Reads the one-byte fill type, then the body for that type. outV is replaced only on
		/// success and left as it was on any error, including an unknown type, which returns its
		/// own error string.
		/// </summary>
		private static string ReadFillStyle(SwfTagReader reader, ref SwfFillStyle outV, ref uint outByteCount, ConditionalReader condReader) {

			byte type = 0;
			if (!reader.ReadByte(ref type)) {
				return am.bkh(-0x1913CDF7);
			}
			++outByteCount;

			SwfFillStyleType styleType = (SwfFillStyleType)type;
			switch (styleType) {
				case SwfFillStyleType.Solid: {
					var temp = new SwfSolidFillStyle();
					if (!condReader.ReadColor(reader, ref temp.Color)) {
						return am.bkh(-0x1913CDF7);
					}
					outByteCount += (uint)condReader.ColorByteCount;

					outV = temp;
					break;
				}

				case SwfFillStyleType.LinearGradient: {
					var temp = new SwfLinearGradientFillStyle();

					string error;
					if ((error = ReadGradientFillStyle(reader, temp, ref outByteCount, condReader)) != null) {
						return error;
					}

					outV = temp;
					break;
				}

				case SwfFillStyleType.RadialGradient: {
					var temp = new SwfRadialGradientFillStyle();

					string error;
					if ((error = ReadGradientFillStyle(reader, temp, ref outByteCount, condReader)) != null) {
						return error;
					}

					outV = temp;
					break;
				}

				case SwfFillStyleType.FocalGradient: {
					var temp = new SwfFocalGradientFillStyle();

					string error;
					if ((error = ReadGradientFillStyle(reader, temp, ref outByteCount, condReader)) != null) {
						return error;
					}

					// The focal gradient adds a signed 16-bit fixed-point focal point after the
					// common gradient data, converted to float through Fixed16.
					Fixed16 val = new Fixed16();
					if (!reader.ReadInt16(ref val.RawInt16)) {
						return am.bkh(-0x1913CDF7);
					}
					temp.FocalPoint = val.Float;
					outByteCount += 2;

					outV = temp;
					break;
				}

				case SwfFillStyleType.AntiAliasedBitmapTile: {
					var temp = new SwfAntiAliasedBitmapTileFillStyle();

					string error;
					if ((error = ReadBitmapFillStyle(reader, temp, ref outByteCount)) != null) {
						return error;
					}

					outV = temp;
					break;
				}

				case SwfFillStyleType.AntiAliasedBitmap: {
					var temp = new SwfAntiAliasedBitmapFillStyle();

					string error;
					if ((error = ReadBitmapFillStyle(reader, temp, ref outByteCount)) != null) {
						return error;
					}

					outV = temp;
					break;
				}

				case SwfFillStyleType.AliasedBitmapTile: {
					var temp = new SwfAliasedBitmapTileFillStyle();

					string error;
					if ((error = ReadBitmapFillStyle(reader, temp, ref outByteCount)) != null) {
						return error;
					}

					outV = temp;
					break;
				}

				case SwfFillStyleType.AliasedBitmap: {

					var temp = new SwfAliasedBitmapFillStyle();

					string error;
					if ((error = ReadBitmapFillStyle(reader, temp, ref outByteCount)) != null) {
						return error;
					}

					outV = temp;
					break;
				}

				default: {
					return am.bkh(-0x1913CD9C);
				}
			}

			return null;
		}

		/// <summary>
		/// Reads the gradient matrix, one flags byte, then RecordCount records, each a 1-byte ratio
		/// plus a colour, fetched in one bulk read.
		/// </summary>
		private static string ReadGradientFillStyle(SwfTagReader reader, SwfGradientFillStyle style, ref uint outByteCount, ConditionalReader condReader) {
			SwfMatrix matrix = new SwfMatrix();
			if (!reader.ReadSwfMatrix(ref matrix, ref outByteCount)) {
				return am.bkh(-0x1913CDF7);
			}
			style.Matrix = matrix;

			var stream = reader.BaseStream;
			byte[] buffer = reader.Buffer;
			if (stream.Read(buffer, 0, 1) != 1) {
				return am.bkh(-0x1913CDF7);
			}
			++outByteCount;

			style.GradientFlags.RawByte = buffer[0];

			var count = style.GradientFlags.RecordCount;

			if (count <= 0) {
				// With no records, Records is set to null rather than to an empty array.
				style.Records = null;
			}
			else {
				var itemSize = 1 + condReader.ColorByteCount;
				// Example: 3 records with RGBA colours take 3 * (1 + 4) = 15 bytes.
				var byteCount = itemSize * count;

				// Validate pool item is adequate
				if (buffer.Length < byteCount) {
					reader.Buffer = buffer = new byte[byteCount];
				}

				if (stream.Read(buffer, 0, byteCount) != byteCount) {
					return am.bkh(-0x1913CDF7);
				}

				outByteCount += (uint)byteCount;

				SwfGradientRecord[] records = new SwfGradientRecord[count];
				int o = 0;
				for (int i = 0; i < count; ++i) {
					records[i].Ratio = buffer[o];
					records[i].Color = condReader.ToColor(buffer, o + 1);

					o += itemSize;
				}
				style.Records = records;
			}
			return null;
		}

		/// <summary>
		/// Reads a 2-byte character id and a matrix; ReadSwfMatrix adds the matrix bytes to
		/// outByteCount itself.
		/// </summary>
		private static string ReadBitmapFillStyle(SwfTagReader reader, SwfBitmapFillStyle style, ref uint outByteCount) {
			ushort id = 0;
			if (!reader.ReadUInt16(ref id)) {
				return am.bkh(-0x1913CDF7);
			}
			outByteCount += 2;

			// The as cast yields null when the mapped definition is not a SwfDefineBitsBaseTag, so
			// Character can be null even on success.
			style.Character = reader.MapDefinition(id) as SwfDefineBitsBaseTag;
			if (!reader.ReadSwfMatrix(ref style.Matrix, ref outByteCount)) {
				return am.bkh(-0x1913CDF7);
			}
			return null;
		}

		#region CONDITIONALS

		private sealed class DefineShapeReader : ConditionalReader {

			/// <summary>
			/// DefineShape counts come from a single byte, so exactly one byte is counted.
			/// </summary>
			public override bool ReadCountUInt16(SwfTagReader reader, ref ushort outV, ref uint outByteCount) {
				if (!reader.ReadUInt16FromByte(ref outV)) {
					return false;
				}
				++outByteCount;
				return true;
			}

			public override string ReadLineStyleArray(SwfTagReader reader, ref List<SwfLineStyle> outV, int count, ref uint outByteCount) {
				return SwfStyleReader.ReadLineStyleArray(reader, ref outV, count, ref outByteCount, this);
			}

			public sealed override int ColorByteCount {
				get {
					return 0x3;
				}
			}

			public override Argb ToColor(byte[] buffer, int offset) {
				return SwfTagReader.ToRgb(buffer, offset);
			}

			public override bool ReadColor(SwfTagReader reader, ref Argb outV) {
				return reader.ReadRgb(ref outV);
			}
		}

		private sealed class DefineShape2Reader : ConditionalReader {

			public override bool ReadCountUInt16(SwfTagReader reader, ref ushort outV, ref uint outByteCount) {
				// ReadConditionalCountUInt16 updates outByteCount itself, so nothing is added
				// here.
				return reader.ReadConditionalCountUInt16(ref outV, ref outByteCount);
			}

			public override string ReadLineStyleArray(SwfTagReader reader, ref List<SwfLineStyle> outV, int count, ref uint outByteCount) {
				return SwfStyleReader.ReadLineStyleArray(reader, ref outV, count, ref outByteCount, this);
			}

			public sealed override int ColorByteCount {
				get {
					return 0x3;
				}
			}

			public override Argb ToColor(byte[] buffer, int offset) {
				return SwfTagReader.ToRgb(buffer, offset);
			}

			public override bool ReadColor(SwfTagReader reader, ref Argb outV) {
				return reader.ReadRgb(ref outV);
			}
		}

		private sealed class DefineShape3Reader : ConditionalReader {

			public override bool ReadCountUInt16(SwfTagReader reader, ref ushort outV, ref uint outByteCount) {
				return reader.ReadConditionalCountUInt16(ref outV, ref outByteCount);
			}

			public override string ReadLineStyleArray(SwfTagReader reader, ref List<SwfLineStyle> outV, int count, ref uint outByteCount) {
				return SwfStyleReader.ReadLineStyleArray(reader, ref outV, count, ref outByteCount, this);
			}

			public sealed override int ColorByteCount {
				get {
					return 0x4;
				}
			}

			public override Argb ToColor(byte[] buffer, int offset) {
				return SwfTagReader.ToRgba(buffer, offset);
			}

			public override bool ReadColor(SwfTagReader reader, ref Argb outV) {
				return reader.ReadRgba(ref outV);
			}
		}

		private sealed class DefineShape4Reader : ConditionalReader {

			public override bool ReadCountUInt16(SwfTagReader reader, ref ushort outV, ref uint outByteCount) {
				return reader.ReadConditionalCountUInt16(ref outV, ref outByteCount);
			}

			public override string ReadLineStyleArray(SwfTagReader reader, ref List<SwfLineStyle> outV, int count, ref uint outByteCount) {
				// DefineShape4 is the only variant that uses the variable-size LINESTYLE2 layout.
				return SwfStyleReader.ReadLineStyleArray2(reader, ref outV, count, ref outByteCount, this);
			}

			public sealed override int ColorByteCount
			{
				get {
					return 0x4;
				}
			}

			public override Argb ToColor(byte[] buffer, int offset) {
				return SwfTagReader.ToRgba(buffer, offset);
			}

			public override bool ReadColor(SwfTagReader reader, ref Argb outV) {
				return reader.ReadRgba(ref outV);
			}
		}
		
		/// <summary>
		/// The fill style array layout is the same for every version, so ReadFillStyleArray is
		/// concrete, while counts, line styles and colour handling are left to each variant.
		/// </summary>
		public abstract class ConditionalReader : SwfBaseStyleReader<SwfFillStyle, SwfLineStyle>.IConditionalReader {
			public abstract bool ReadCountUInt16(SwfTagReader reader, ref ushort outV, ref uint outByteCount);

			public string ReadFillStyleArray(SwfTagReader reader, ref List<SwfFillStyle> outV, int count, ref uint outByteCount) {
				return SwfStyleReader.ReadFillStyleArray(reader, ref outV, count, ref outByteCount, this);
			}

			public abstract string ReadLineStyleArray(SwfTagReader reader, ref List<SwfLineStyle> outV, int count, ref uint outByteCount);

			/// <summary>
			/// Colour width in bytes, 3 for RGB and 4 for RGBA; batch sizes and byte counts use it,
			/// so it must match what ReadColor and ToColor consume.
			/// </summary>
			public abstract int ColorByteCount { get; }

			public abstract Argb ToColor(byte[] buffer, int offset);
			public abstract bool ReadColor(SwfTagReader reader, ref Argb outV);
		}
		#endregion
	}

	#endregion
}
