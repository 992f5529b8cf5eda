// Stand-in for the native engine (see README, "Stand-ins"): NStreamConvert, the engine's streaming
// converter. Only the deflate compressor is rebuilt (the one kind the code asks for): input is
// taken in whole at every call and kept; nothing is written out until the stream is finalized,
// when the kept input is compressed in one go (zlib form for positive window bits, raw deflate for
// negative ones) and handed out over as many calls as the output buffer needs. A flush
// ("prepare") therefore writes nothing yet; the compressed bytes all come at the end.
using System;
using System.IO;
using System.IO.Compression;

namespace WebAlvetor.ABCpdf14.Internal
{
	/// <summary>
	/// The engine's handle of a streaming converter (a compressor).
	/// </summary>
	internal struct NStreamConvert
	{
		private sealed class State
		{
			public bool Raw;
			public MemoryStream Input = new MemoryStream();
			public byte[] Output;
			public int OutputPos;
		}

		/// <summary>The converter kind for deflate compression.</summary>
		private const int DeflateKind = 2053925218;

		private State mState;

		/// <summary>
		/// A new converter. The kind selects the conversion (only deflate is known: other kinds give
		/// a null handle); the window bits stand in the upper half of the parameter, a negative
		/// value meaning raw deflate with no zlib header.
		/// </summary>
		public static NStreamConvert New(int kind, int parameter, int mode, object options)
		{
			NStreamConvert converter = new NStreamConvert();
			if (kind != DeflateKind)
				return converter;
			converter.mState = new State();
			converter.mState.Raw = (parameter >> 16) < 0;
			return converter;
		}

		/// <summary>Whether this handle holds no converter.</summary>
		public bool IsNull { get { return mState == null; } }

		/// <summary>Releases the converter.</summary>
		public void Delete()
		{
			mState = null;
		}

		/// <summary>
		/// Converts: action 0 takes input, 2 flushes, 1 finishes. Returns the number of input bytes
		/// taken, or its complement once a finish has handed out all its output; outProduced is the
		/// number of bytes written to the output.
		/// </summary>
		public int Convert(int action, byte[] input, int inputOffset, int inputCount, byte[] output, int outputOffset, int outputCount, out int outProduced)
		{
			return Convert(action, new ReadOnlySpan<byte>(input, inputOffset, inputCount), new Span<byte>(output, outputOffset, outputCount), out outProduced);
		}

		/// <summary>As the array form, with the output from the start of the buffer.</summary>
		public int Convert(int action, ReadOnlySpan<byte> input, byte[] output, out int outProduced)
		{
			return Convert(action, input, new Span<byte>(output), out outProduced);
		}

		private int Convert(int action, ReadOnlySpan<byte> input, Span<byte> output, out int outProduced)
		{
			State state = mState;
			outProduced = 0;
			if (state.Output == null)
				state.Input.Write(input.ToArray(), 0, input.Length);
			if (action != 1)
				return input.Length;
			if (state.Output == null)
				state.Output = Compress(state.Input.ToArray(), state.Raw);
			int count = Math.Min(output.Length, state.Output.Length - state.OutputPos);
			new ReadOnlySpan<byte>(state.Output, state.OutputPos, count).CopyTo(output);
			state.OutputPos += count;
			outProduced = count;
			return state.OutputPos >= state.Output.Length ? ~input.Length : input.Length;
		}

		private static byte[] Compress(byte[] data, bool raw)
		{
			if (!raw)
				return PdfFilters.FlateEncode(data);
			using (MemoryStream ms = new MemoryStream())
			{
				using (DeflateStream ds = new DeflateStream(ms, CompressionLevel.Optimal, true))
					ds.Write(data, 0, data.Length);
				return ms.ToArray();
			}
		}
	}
}
