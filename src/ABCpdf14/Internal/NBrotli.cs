using System;
using System.IO;
using System.Runtime.InteropServices;

namespace WebAlvetor.ABCpdf14.Internal
{
	/// <summary>
	/// The managed Brotli codec that the engine calls back into for the BrotliDecode filter
	/// (BrotliSharpLib does the coding, at its default quality and window: the encoder state
	/// keeps neither). A state handle (a GCHandle of an EncoderState or
	/// DecoderState) is made by CreateEncoder or CreateDecoder and released by Free.
	/// Encode and Decode take input and give out what output there is: they return 0 when the
	/// data is complete and all output given, 1 when they need more input (or, for Finish, when
	/// more output is waiting and the call should be repeated), and -1 on an error.
	/// </summary>
	internal static partial class NBrotli
	{
		private const int Done = 0;
		private const int More = 1;
		private const int Error = -1;

		private partial class BrotliState
		{
			/// <summary>The input taken so far.</summary>
			internal readonly MemoryStream Input = new MemoryStream();
			/// <summary>Output not yet given out, and how much of it has been.</summary>
			internal byte[] Pending;
			internal int PendingPos;
			internal bool Complete;

			internal int GiveOut(IntPtr output, int outputLen, out int written)
			{
				written = 0;
				if (Pending != null)
				{
					written = Math.Min(outputLen, Pending.Length - PendingPos);
					if (written > 0)
						Marshal.Copy(Pending, PendingPos, output, written);
					PendingPos += written;
					if (PendingPos < Pending.Length)
						return More;
				}
				return Complete ? Done : More;
			}
		}

		private static BrotliState State(IntPtr handle)
		{
			return handle == IntPtr.Zero ? null : GCHandle.FromIntPtr(handle).Target as BrotliState;
		}

		private static void Take(BrotliState state, IntPtr input, int inputLen, out int consumed)
		{
			consumed = 0;
			if (inputLen <= 0 || input == IntPtr.Zero)
				return;
			byte[] bytes = new byte[inputLen];
			Marshal.Copy(input, bytes, 0, inputLen);
			state.Input.Write(bytes, 0, inputLen);
			consumed = inputLen;
		}

		/// <summary>
		/// Takes all the input; the compressed data is made by Finish.
		/// </summary>
		private static int Encode(IntPtr handle, IntPtr input, int inputLen, IntPtr output, int outputLen, out int consumed, out int written)
		{
			consumed = written = 0;
			try
			{
				if (State(handle) is EncoderState state)
				{
					Take(state, input, inputLen, out consumed);
					return More;
				}
			}
			catch
			{
			}
			return Error;
		}

		/// <summary>
		/// Takes all the input and, once it holds a complete Brotli stream, gives out the decoded
		/// data (over further calls when output is short).
		/// </summary>
		private static int Decode(IntPtr handle, IntPtr input, int inputLen, IntPtr output, int outputLen, out int consumed, out int written)
		{
			consumed = written = 0;
			try
			{
				BrotliState state = State(handle);
				if (!(state is DecoderState))
					return Error;
				if (state.Pending == null)
				{
					Take(state, input, inputLen, out consumed);
					try
					{
						state.Pending = BrotliSharpLib.Brotli.DecompressBuffer(state.Input.GetBuffer(), 0, (int)state.Input.Length);
						state.Complete = true;
					}
					catch (Exception)
					{
						// Not a complete stream yet: wait for more input.
						return More;
					}
				}
				return state.GiveOut(output, outputLen, out written);
			}
			catch
			{
				return Error;
			}
		}

		/// <summary>
		/// Compresses the input taken by Encode and gives it out, over further calls when output
		/// is short.
		/// </summary>
		private static int Finish(IntPtr handle, IntPtr output, int outputLen, out int written)
		{
			written = 0;
			try
			{
				if (!(State(handle) is EncoderState state))
					return Error;
				if (state.Pending == null)
				{
					state.Pending = BrotliSharpLib.Brotli.CompressBuffer(state.Input.GetBuffer(), 0, (int)state.Input.Length);
					state.Complete = true;
				}
				return state.GiveOut(output, outputLen, out written);
			}
			catch
			{
				return Error;
			}
		}

		/// <summary>
		/// Releases a state handle.
		/// </summary>
		private static int Free(IntPtr handle)
		{
			try
			{
				if (handle != IntPtr.Zero)
					GCHandle.FromIntPtr(handle).Free();
				return Done;
			}
			catch
			{
				return Error;
			}
		}
	}
}
