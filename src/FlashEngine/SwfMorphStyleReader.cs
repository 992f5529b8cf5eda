/*
 * Reads the style and edge data of a morph shape, where every value comes as a start-shape and
 * end-shape pair (Value0 and Value1). ReadShapeWithStyle drives the read. It first fills paths
 * from the start edges through Edge1Sink. It then reads the end edges through Edge0Sink, which
 * writes the end values into the paths already built. Style arrays come through a
 * ConditionalReader: one variant reads fixed 12-byte line styles, the other reads variable-length
 * stroke styles. Both use the shared static fill-style parsers. ByteCount is the running count of
 * bytes consumed and serves as the position for the end-edges offset check.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.InteropServices;

namespace WebAlvetor.FlashEngine
{

	[StructLayout(LayoutKind.Auto)]
	internal partial struct SwfMorphStyleReader : IDisposable
	{
		/// <summary>
		/// Holds the stream state, the byte count and the style tables; every public member here
		/// forwards to it.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		SwfBaseStyleReader<SwfMorphFillStyle, SwfMorphLineStyle> base_;


		public SwfTagReader TagReader
		{
			get
			{
				return this.base_.TagReader;
			}
			set
			{
				this.base_.TagReader = value;
			}
		}
		/// <summary>
		/// Running number of bytes consumed from the tag; ReadShapeWithStyle compares it with the
		/// end-edges offset.
		/// </summary>
		public uint ByteCount
		{
			get
			{
				return this.base_.ByteCount;
			}
			set
			{
				this.base_.ByteCount = value;
			}
		}


		/// <summary>
		/// Created on first access of DefineMorphShapeConditionalReader and reused after that; it
		/// is stateless.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		Conditional0Reader conditional0;
		/// <summary>
		/// Reads line styles as fixed 12-byte records through ReadLineStyleArray.
		/// </summary>
		public SwfMorphStyleReader.ConditionalReader DefineMorphShapeConditionalReader
		{
			get
			{
				if (this.conditional0 == null)
					this.conditional0 = new Conditional0Reader();
				return this.conditional0;
			}
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		Conditional1Reader conditional1;
		/// <summary>
		/// Reads line styles as variable-length stroke styles through ReadStrokeStyleArray.
		/// </summary>
		public SwfMorphStyleReader.ConditionalReader DefineMorphShape2ConditionalReader
		{
			get
			{
				if (this.conditional1 == null)
					this.conditional1 = new Conditional1Reader();
				return this.conditional1;
			}
		}

		public void Dispose()
		{
			this.base_.Dispose();
		}

		public void Clear()
		{
			this.base_.Clear();
		}

		#region read methods

		/// <summary>
		/// Returns null on success or an error message; endEdgesOffset is taken relative to the
		/// current ByteCount. If the start edges run past that offset, the method returns null with
		/// outV emptied, or set back to null if it was created here.
		/// </summary>
		public String ReadShapeWithStyle(
			ref List<SwfMorphPath> outV,
			UInt32 endEdgesOffset, // In bytes.
			SwfMorphStyleReader.ConditionalReader condReader)
		{
			// Converts the relative offset to an absolute ByteCount, so 40 bytes with ByteCount
			// 100 gives a target of 140.
			endEdgesOffset += this.ByteCount;
			// The style arrays and the bit counts are read only once, before the start edges; the
			// end edges read only new bit counts.
			string errMsg = this.base_.ReadStyleArrays(condReader) ?? this.base_.ReadStyleBitCounts();
			if (errMsg != null)
				return errMsg;

			// Records whether the caller supplied the list, so an overrun can either empty the
			// caller's list or drop the one made here.
			bool clear;
			if (outV == null)
			{
				clear = false;
				outV = new List<SwfMorphPath>();
			}
			else
			{
				clear = true;
				outV.Clear();
			}
			errMsg = this.base_.ReadEdgeArray(
				new Edge1Sink(outV),
				condReader);
			if (errMsg != null)
				return errMsg;

			// Bytes left between the start edges and the offset are skipped, so the end edges are
			// read from exactly the offset.
			if (this.base_.ByteCount != endEdgesOffset)
			{
				// The start edges consumed more bytes than the offset allows; no end edges are
				// read and no error is reported.
				if (this.base_.ByteCount > endEdgesOffset)
				{
					if (clear)
						outV.Clear();
					else
						outV = null;
					return null;
				}

				SwfTagReader tagReader = this.base_.TagReader;
				byte[]
					buffer = tagReader.Buffer;
				if (!tagReader.BaseStream.Skip(
					ref buffer,
					endEdgesOffset - this.base_.ByteCount))
					return SR.PrematureEndOfFile;
				// Skip may replace the buffer, so the result is stored back for later reads.
				tagReader.Buffer = buffer;
			}
			errMsg = this.base_.ReadStyleBitCounts();
			if (errMsg != null)
				return errMsg;
			// Edge0Sink matches each end edge with the start edge at the same position and fills
			// in its Value1 fields.
			return this.base_.ReadEdgeArray(new Edge0Sink(outV), condReader);
		}

		/// <summary>
		/// Each record is 12 bytes: start width, end width, start RGBA and end RGBA.
		/// </summary>
		private static string ReadLineStyleArray(
			SwfTagReader reader,
			ref List<SwfMorphLineStyle> outV,
			int count,
			ref uint outByteCount)
		{
			// The initial list capacity is capped at 2048 however large count is.
			int bufSize = Math.Min(2048, count);

			if (outV == null)
			{
				outV = new List<SwfMorphLineStyle>(bufSize);
			}
			else
			{
				outV.Clear();
				if (outV.Capacity < bufSize)
					outV.Capacity = bufSize;
			}

			BitStream stream = reader.BaseStream;
			byte[] buffer = reader.Buffer;
			// Reads in chunks of at most 682 records, which is 8184 bytes, so the shared buffer
			// never needs to exceed that for this array.
			int bufCount = Math.Min(682, count);
			int bufByteCount = 12 * bufCount;
			if (buffer.Length < bufByteCount)
				reader.Buffer = buffer = new byte[bufByteCount];

			// With count 1000 the first pass reads 682 records, leaving 318. The second pass
			// shrinks the chunk to 318, reads it and stops. With count 0 the loop asks for zero
			// bytes and adds nothing.
			while (true)
			{
				if (stream.Read(buffer, 0, bufByteCount) != bufByteCount)
					return SR.PrematureEndOfFile;

				// The whole chunk is counted once the read succeeds, before it is decoded.
				outByteCount += (uint)bufByteCount;
				for (int i = 0; i < bufByteCount; i += 12)
				{
					SwfSimpleMorphLineStyle morphLineStyle = new SwfSimpleMorphLineStyle();
					morphLineStyle.Width.Value0 = BitStream.ToUInt16(buffer, i);
					morphLineStyle.Width.Value1 = BitStream.ToUInt16(buffer, i + 2);
					morphLineStyle.Color.Value0 = SwfTagReader.ToRgba(buffer, i + 4);
					morphLineStyle.Color.Value1 = SwfTagReader.ToRgba(buffer, i + 8);
					outV.Add(morphLineStyle);
				}

				// The last chunk is reached once the remaining count fits in the current chunk
				// size.
				if (count <= bufCount)
					break;

				count -= bufCount;
				if (count < bufCount)
				{
					bufCount = count;
					bufByteCount = 12 * bufCount;
				}
			}

			return null;
		}

		/// <summary>
		/// Each stroke style is at least 6 bytes. A miter limit follows only when Join is 2 (miter), and
		/// then either a whole fill style or a pair of colours.
		/// </summary>
		private static string ReadStrokeStyleArray(
			SwfTagReader reader,
			ref List<SwfMorphLineStyle> outV,
			int count,
			ref uint outByteCount)
		{
			int bufSize = Math.Min(2048, count);
			if (outV == null)
			{
				outV = new List<SwfMorphLineStyle>(bufSize);
			}
			else
			{
				outV.Clear();
				if (outV.Capacity < bufSize)
					outV.Capacity = bufSize;
			}

			BitStream stream = reader.BaseStream;
			byte[] buffer = reader.Buffer;
			// Records are read one at a time because each one's length depends on its flags and
			// its fill.
			for (int i = 0; i < count; i++)
			{
				if (stream.Read(buffer, 0, 6) != 6)
					return SR.PrematureEndOfFile;

				outByteCount += 6;
				SwfMorphStrokeStyle lineStyle = new SwfMorphStrokeStyle();
				lineStyle.Width.Value0 = BitStream.ToUInt16(buffer, 0);
				lineStyle.Width.Value1 = BitStream.ToUInt16(buffer, 2);

				lineStyle.StrokeFlags.RawUInt16 = BitStream.ToUInt16(buffer, 4);
				// When Join is not 2 (miter) no miter limit is stored, so a default is set and no bytes
				// are counted.
				if (lineStyle.StrokeFlags.Join != 2)
				{
					lineStyle.MiterLimit.FromUInt(3);
				}
				else if (!stream.ReadUInt16(buffer, ref lineStyle.MiterLimit.RawUInt16))
				{
					return SR.PrematureEndOfFile;
				}
				else
				{
					outByteCount += 2;
				}
				// A stroke carries either a full fill style, parsed by the single fill-style
				// reader, or a start and end colour wrapped as a solid fill.
				if (lineStyle.StrokeFlags.HasFill)
				{
					string errMsg = ReadFillStyleArray(
						reader,
						ref lineStyle.FillStyle,
						ref outByteCount);
					if (errMsg != null)
						return errMsg;
				}
				else
				{
					// Eight bytes: the start RGBA followed by the end RGBA.
					if (stream.Read(buffer, 0, 8) != 8)
						return SR.PrematureEndOfFile;

					outByteCount += 8;
					SwfSolidMorphFillStyle solidColorStyle = new SwfSolidMorphFillStyle();
					solidColorStyle.Color.Value0 = SwfTagReader.ToRgba(buffer, 0);
					solidColorStyle.Color.Value1 = SwfTagReader.ToRgba(buffer, 4);
					lineStyle.FillStyle = solidColorStyle;
				}
				outV.Add(lineStyle);
			}
			return null;
		}

		/// <summary>
		/// Parses count fill styles into outV, clearing any list the caller supplied first; it
		/// stops at the first error and returns its message.
		/// </summary>
		static string ReadFillStyleArray(
			SwfTagReader reader,
			ref List<SwfMorphFillStyle> outV,
			int count,
			ref uint outByteCount)
		{
			int bufSize = Math.Min(2048, count);
			if (outV == null)
			{
				outV = new List<SwfMorphFillStyle>();
			}
			else
			{
				outV.Clear();
				if (outV.Capacity < bufSize)
					outV.Capacity = bufSize;
			}

			BitStream stream = reader.BaseStream;
			SwfMorphFillStyle fillStyle = null;
			// Each successful call assigns a new object to fillStyle, so every list entry is
			// distinct even though the variable is reused.
			for (uint i = 0; i < (uint)count; i++)
			{
				string errMsg = ReadFillStyleArray(
					reader,
					ref fillStyle,
					ref outByteCount);
				if (errMsg != null)
					return errMsg;
				outV.Add(fillStyle);
			}
			return null;
		}

		/// <summary>
		/// Reads one type byte, then the body for that type. On any error outV is left as it was;
		/// an unknown type byte gives InvalidData.
		/// </summary>
		private static string ReadFillStyleArray(
			SwfTagReader reader,
			ref SwfMorphFillStyle outV,
			ref uint outByteCount)
		{
			byte argByte = 0;
			if (!reader.ReadByte(ref argByte))
			{
				return SR.PrematureEndOfFile;
			}

			++outByteCount;
			SwfFillStyleType t = (SwfFillStyleType)argByte;
			switch (t)
			{
				// The type byte has already been counted, so a solid fill adds 9 bytes in all: the
				// type plus two RGBA colours.
				case SwfFillStyleType.Solid:
				{
					byte[] buffer = reader.Buffer;
					if (reader.BaseStream.Read(buffer, 0, 8) != 8)
						return SR.PrematureEndOfFile;

					outByteCount += 8;
					SwfSolidMorphFillStyle solidFillStyle = new SwfSolidMorphFillStyle();
					solidFillStyle.Color.Value0 = SwfTagReader.ToRgba(buffer, 0);
					solidFillStyle.Color.Value1 = SwfTagReader.ToRgba(buffer, 4);
					outV = solidFillStyle;
					break;
				}
				case SwfFillStyleType.LinearGradient:
				{
					SwfLinearGradientMorphFillStyle fillStyle = new SwfLinearGradientMorphFillStyle();

					string errMsg = ReadFillStyleArray(
						reader,
						fillStyle,
						ref outByteCount);
					if (errMsg != null)
						return errMsg;
					outV = fillStyle;
					break;
				}
				case SwfFillStyleType.RadialGradient:
				{
					SwfRadialGradientMorphFillStyle fillStyle = new SwfRadialGradientMorphFillStyle();
					string errMsg = ReadFillStyleArray(
						reader,
						fillStyle,
						ref outByteCount);
					if (errMsg != null)
						return errMsg;
					outV = fillStyle;
					break;
				}
				// A focal gradient is a normal gradient followed by two signed 16-bit focal
				// values, one for the start shape and one for the end.
				case SwfFillStyleType.FocalGradient:
				{
					SwfFocalGradientMorphFillStyle fillStyle = new SwfFocalGradientMorphFillStyle();
					string errMsg = ReadFillStyleArray(
						reader,
						fillStyle,
						ref outByteCount);
					if (errMsg != null)
						return errMsg;
					byte[] buffer = reader.Buffer;
					if (reader.BaseStream.Read(buffer, 0, 4) != 4)
						return SR.PrematureEndOfFile;

					outByteCount += 4;
					fillStyle.FocalPoint.Value0.RawInt16 = BitStream.ToInt16(buffer, 0);
					fillStyle.FocalPoint.Value1.RawInt16 = BitStream.ToInt16(buffer, 2);
					outV = fillStyle;
					break;
				}
				case SwfFillStyleType.AntiAliasedBitmapTile:
				{
					SwfAntiAliasedBitmapTileMorphFillStyle bitmapFillStyle =
						new SwfAntiAliasedBitmapTileMorphFillStyle();
					string errMsg =
						ReadFillStyleArray(reader, bitmapFillStyle, ref outByteCount);
					if (errMsg != null)
						return errMsg;
					outV = bitmapFillStyle;
					break;
				}
				case SwfFillStyleType.AntiAliasedBitmap:
				{
					SwfAntiAliasedBitmapMorphFillStyle bitmapFillStyle = new SwfAntiAliasedBitmapMorphFillStyle();
					string errMsg =
						ReadFillStyleArray(reader, bitmapFillStyle, ref outByteCount);
					if (errMsg != null)
						return errMsg;
					outV = bitmapFillStyle;
					break;
				}
				case SwfFillStyleType.AliasedBitmapTile:
				{
					SwfAliasedBitmapTileMorphFillStyle bitmapFillStyle =
						new SwfAliasedBitmapTileMorphFillStyle();
					string errMsg =
						ReadFillStyleArray(reader, bitmapFillStyle, ref outByteCount);
					if (errMsg != null)
						return errMsg;
					outV = bitmapFillStyle;
					break;
				}
				case SwfFillStyleType.AliasedBitmap:
				{
					SwfAliasedBitmapMorphFillStyle bitmapFillStyle = new SwfAliasedBitmapMorphFillStyle();
					string errMsg =
						ReadFillStyleArray(reader, bitmapFillStyle, ref outByteCount);
					if (errMsg != null)
						return errMsg;
					outV = bitmapFillStyle;
					break;
				}
				// The error is returned after the type byte is consumed and counted.
				default:
					return SR.InvalidData;
			}
			return null;
		}

		/// <summary>
		/// Reads the start and end gradient matrices, a flags byte that holds the record count, and
		/// then the records. Each record is 10 bytes: start ratio, start RGBA, end ratio, end RGBA.
		/// </summary>
		static string ReadFillStyleArray(
			SwfTagReader reader,
			SwfGradientMorphFillStyle outV,
			ref uint outByteCount)
		{
			if (!reader.ReadSwfMatrix(ref outV.Matrix.Value0, ref outByteCount))
			{
				return SR.PrematureEndOfFile;
			}

			if (!reader.ReadSwfMatrix(ref outV.Matrix.Value1, ref outByteCount))
			{
				return SR.PrematureEndOfFile;
			}

			BitStream stream = reader.BaseStream;
			byte[] buffer = reader.Buffer;
			if (stream.Read(buffer, 0, 1) != 1)
				return SR.PrematureEndOfFile;

			++outByteCount;
			outV.GradientFlags.RawByte = buffer[0];
			// A count of zero leaves Records null rather than an empty array.
			uint RecordCount = outV.GradientFlags.RecordCount;
			if (RecordCount <= 0)
			{
				outV.Records = null;
			}
			else
			{
				// For example, 3 records are read as 30 bytes in a single call, growing the shared
				// buffer if it is too small and keeping it for later reads.
				int byteCount = 10 * (int)RecordCount;
				if (buffer.Length < byteCount)
					reader.Buffer = buffer = new byte[byteCount];

				if (stream.Read(buffer, 0, byteCount) != byteCount)
					return SR.PrematureEndOfFile;

				outByteCount += (uint)byteCount;
				SwfGradientMorphFillStyle.Record[] records =
					new SwfGradientMorphFillStyle.Record[(int)RecordCount];
				for (int i = 0, offset = 0; i < RecordCount; i++)
				{
					records[i].Ratio.Value0 = buffer[offset];
					records[i].Color.Value0 = SwfTagReader.ToRgba(buffer, offset + 1);
					records[i].Ratio.Value1 = buffer[offset + 5];
					records[i].Color.Value1 = SwfTagReader.ToRgba(buffer, offset + 6);
					offset += 10;
				}
				outV.Records = records;
			}
			return null;
		}

		/// <summary>
		/// Reads a 16-bit character id, then the start and end bitmap matrices.
		/// </summary>
		static string ReadFillStyleArray(
			SwfTagReader reader,
			SwfBitmapMorphFillStyle outV,
			ref uint outByteCount)
		{
			UInt16 argUInt16 = 0;
			if (!reader.ReadUInt16(ref argUInt16))
			{
				return SR.PrematureEndOfFile;
			}

			outByteCount += 2;
			// Character is null when the mapped definition is not a SwfDefineBitsBaseTag.
			outV.Character = reader.MapDefinition(argUInt16) as SwfDefineBitsBaseTag;
			if (!reader.ReadSwfMatrix(ref outV.Matrix.Value0, ref outByteCount))
			{
				return SR.PrematureEndOfFile;
			}

			if (!reader.ReadSwfMatrix(ref outV.Matrix.Value1, ref outByteCount))
			{
				return SR.PrematureEndOfFile;
			}

			return null;
		}

		#endregion

		#region class Edge0Sink

		sealed partial class Edge0Sink : SwfBaseStyleReader<SwfMorphFillStyle, SwfMorphLineStyle>.IEdgeSink
		{
			/// <summary>
			/// Handles the end-shape edges, which must follow the path and edge order laid down by
			/// Edge1Sink. pathCount and edgeCount give the position in that structure.
			/// </summary>
			List<SwfMorphPath> paths;
			SwfMorphPath path;
			int pathCount = 0;
			int edgeCount = 0;
			PointI startPoint;
			PointI endPoint;

			// Constructors (1) 

			public Edge0Sink(List<SwfMorphPath> v)
			{
				// Starts at the first existing path with its start point; with an empty list, path
				// stays null.
				this.paths = v;
				if (v.Count > 0)
				{
					this.path = v[0];
					this.startPoint = this.path.StartPoint.Value0;
				}
			}

			/// <summary>
			/// Drops any start edges that got no end edge in the current path, and any paths after
			/// the current one, so every path left is paired.
			/// </summary>
			public void Close()
			{
				if (this.path == null)
				{
					this.path = null;
					return;
				}

				List<SwfMorphPath.Edge> v = this.path.Edges;
				int count = v.Count;
				if (this.edgeCount < count)
				{
					v.RemoveRange(this.edgeCount, count - this.edgeCount);
					v.TrimExcess();
				}

				// The count is incremented first, so with 5 paths and the current index 1, paths 2
				// to 4 are removed.
				int paths = this.paths.Count;
				if (++this.pathCount < paths)
				{
					this.paths.RemoveRange(this.pathCount, paths - this.pathCount);
				}
				this.path = null;
			}
			/// <summary>
			/// Returns true so the base reader skips style changes; the style setters below do
			/// nothing.
			/// </summary>
			public bool IgnoreStyles
			{
				get
				{
					return true;
				}
			}
			public void SetFillStyle0(SwfMorphFillStyle style)
			{
			}
			public void SetFillStyle1(SwfMorphFillStyle style)
			{
			}
			public void SetLineStyle(SwfMorphLineStyle style)
			{
			}
			/// <summary>
			/// Edges are paired by position: the edge at edgeCount takes this curve's end values.
			/// </summary>
			public void AddCurve(SwfStyle<SwfMorphFillStyle, SwfMorphLineStyle>v, PointI startPoint, PointI controlPoint, PointI endPoint)
			{
				if (!this.AddEdge(startPoint))
					return;

				// If the matching edge is a curve, just update the control point and end point.
				List<SwfMorphPath.Edge> edges = this.path.Edges;
				// The start and end edge kinds can differ, so a line paired with a curve is
				// replaced by a mixed LineCurve edge.
				SwfMorphPath.Edge edge = edges[this.edgeCount];
				SwfMorphPath.Curve curve = edge as SwfMorphPath.Curve;
				if (curve != null)
				{
					curve.ControlPoint.Value1 = controlPoint;
					curve.EndPoint.Value1 = this.endPoint = endPoint;
				}
				else
				{
					// If the matching edge is not a curve, update the end point and convert it to a curve.
					SwfMorphPath.LineCurve lineCurve;
					// The start endpoint of the line is kept, and the new control and end points
					// become the end-shape values.
					lineCurve = new SwfMorphPath.LineCurve();
					lineCurve.EndPoint.Value0 = edge.EndPoint.Value0;
					lineCurve.ControlPoint1 = controlPoint;
					lineCurve.EndPoint.Value1 = this.endPoint = endPoint;
					edges[this.edgeCount] = lineCurve;
				}
				// Advances from the start-shape endpoint of the matched edge, not from the
				// end-shape point just written.
				this.startPoint = edge.EndPoint.Value0;
				++this.edgeCount;
			}
			/// <summary>
			/// Mirrors AddCurve: an end-shape line paired with a start-shape curve becomes a
			/// CurveLine that keeps the start control point.
			/// </summary>
			public void AddLine(SwfStyle<SwfMorphFillStyle, SwfMorphLineStyle>v, PointI startPoint, PointI endPoint)
			{
				if (!this.AddEdge(startPoint))
					return;

				// If the matching edge is a curve, convert it to CurveLine.
				List<SwfMorphPath.Edge> edges = this.path.Edges;
				SwfMorphPath.Edge edge = edges[edgeCount];
				SwfMorphPath.Curve curve = edge as SwfMorphPath.Curve;
				if (curve == null)
				{
					// If the matching edge is also a line, just update the end point.
					edge.EndPoint.Value1 = this.endPoint = endPoint;
				}
				else
				{
					SwfMorphPath.CurveLine curveLine;
					curveLine = new SwfMorphPath.CurveLine();
					curveLine.ControlPoint0 = curve.ControlPoint.Value0;
					curveLine.EndPoint.Value0 = curve.EndPoint.Value0;
					curveLine.EndPoint.Value1 = this.endPoint = endPoint;
					edges[this.edgeCount] = curveLine;
				}
				this.startPoint = edge.EndPoint.Value0;
				++this.edgeCount;
			}
		}

		#endregion

		#region class Edge1Sink

		sealed partial class Edge1Sink : SwfBaseStyleReader<SwfMorphFillStyle, SwfMorphLineStyle>.IEdgeSink
		{
			/// <summary>
			/// Handles the start-shape edges: it builds new paths and adds each finished path to
			/// the list on Close.
			/// </summary>
			List<SwfMorphPath> paths;
			SwfMorphPath path;
			PointI endPoint;
			SwfStyle<SwfMorphFillStyle, SwfMorphLineStyle> style;
			bool hasStyle = false;

			// Constructors (1) 

			public Edge1Sink(List<SwfMorphPath> v)
			{
				this.paths = v;
			}

			/// <summary>
			/// Does nothing when no path is open. Otherwise it trims the edge list and appends the
			/// path, so paths enter the list in the order they are closed.
			/// </summary>
			public void Close()
			{
				if (this.path == null)
					return;

				this.path.Edges.TrimExcess();
				this.paths.Add(this.path);
				this.path = null;
			}
			/// <summary>
			/// Returns false so style changes reach the setters, which only record that a style was
			/// set.
			/// </summary>
			public bool IgnoreStyles
			{
				get
				{
					return false;
				}
			}

			public void SetFillStyle0(SwfMorphFillStyle style)
			{
				this.hasStyle = true;
			}
			public void SetFillStyle1(SwfMorphFillStyle style)
			{
				this.hasStyle = true;
			}
			public void SetLineStyle(SwfMorphLineStyle style)
			{
				this.hasStyle = true;
			}
			/// <summary>
			/// AddEdge, given the style and start point, makes sure a path is open before the edge
			/// is added.
			/// </summary>
			public void AddCurve(SwfStyle<SwfMorphFillStyle, SwfMorphLineStyle>v, PointI startPoint, PointI controlPoint, PointI endPoint)
			{
				this.AddEdge(v, startPoint);
				SwfMorphPath.Curve curve = new SwfMorphPath.Curve();
				curve.ControlPoint.Value0 = controlPoint;
				curve.EndPoint.Value0 = this.endPoint = endPoint;
				this.path.Edges.Add(curve);
			}
			/// <summary>
			/// A line stores only its start-shape endpoint; the end-shape endpoint is filled in
			/// later by Edge0Sink.
			/// </summary>
			public void AddLine(SwfStyle<SwfMorphFillStyle, SwfMorphLineStyle>v, PointI startPoint, PointI endPoint)
			{
				this.AddEdge(v, startPoint);
				SwfMorphPath.Line line = new SwfMorphPath.Line();
				line.EndPoint.Value0 = this.endPoint = endPoint;
				this.path.Edges.Add(line);
			}
		}

		#endregion

		#region class Conditional0Reader

		/// <summary>
		/// Line styles for the first morph-shape variant: fixed 12-byte records.
		/// </summary>
		sealed class Conditional0Reader : ConditionalReader
		{
			public Conditional0Reader()
			{
			}
			public override string ReadLineStyleArray(SwfTagReader reader, ref List<SwfMorphLineStyle> outV, int count,
				ref uint outByteCount)
			{
				return SwfMorphStyleReader.ReadLineStyleArray(reader, ref outV, count,
					ref outByteCount);
			}
		}

		#endregion

		#region class Conditional1Reader

		/// <summary>
		/// Line styles for the second morph-shape variant: stroke styles whose length depends on
		/// their flags.
		/// </summary>
		sealed class Conditional1Reader : ConditionalReader
		{
			public Conditional1Reader()
			{
			}
			public override string ReadLineStyleArray(SwfTagReader reader, ref List<SwfMorphLineStyle> outV, int count,
				ref uint outByteCount)
			{
				return SwfMorphStyleReader.ReadStrokeStyleArray(reader, ref outV, count, ref outByteCount);
			}
		}

		#endregion

		#region abstract class ConditionalReader

		/// <summary>
		/// Supplies the base reader with the count reader and the array readers; only the
		/// line-style reader differs between the two variants.
		/// </summary>
		public abstract class ConditionalReader : SwfBaseStyleReader<SwfMorphFillStyle, SwfMorphLineStyle>.IConditionalReader
		{
			/// <summary>
			/// The tag reader decides how the count is stored and adds the bytes it reads to
			/// outByteCount.
			/// </summary>
			public bool ReadCountUInt16(SwfTagReader reader, ref UInt16 outV, ref uint outByteCount)
			{
				return reader.ReadConditionalCountUInt16(ref outV, ref outByteCount);
			}

			public abstract String ReadLineStyleArray(
				SwfTagReader reader,
				ref List<SwfMorphLineStyle> outV,
				int count,
				ref uint outByteCount);
			public string ReadFillStyleArray(SwfTagReader reader, ref List<SwfMorphFillStyle> outV, int count, ref uint outByteCount)
			{
				return SwfMorphStyleReader.ReadFillStyleArray(reader, ref outV, count, ref outByteCount);
			}
		}

		#endregion

	}

}
