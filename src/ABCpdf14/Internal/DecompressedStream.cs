using System;
using System.Runtime.InteropServices;

namespace WebAlvetor.ABCpdf14.Internal
{
	/// <summary>
	/// A decompressed copy of a stream's data in unmanaged memory. Disposing frees the memory.
	/// </summary>
	internal sealed class DecompressedStream : IDisposable
	{
		internal DecompressedStream(byte[] data)
		{
			Size = (uint)data.Length;
			if (data.Length > 0)
			{
				Data = Marshal.AllocHGlobal(data.Length);
				Marshal.Copy(data, 0, Data, data.Length);
			}
		}

		~DecompressedStream() { Dispose(); }

		/// <summary>The data; IntPtr.Zero when the stream is empty.</summary>
		public IntPtr Data { get; private set; }

		/// <summary>The number of bytes of data.</summary>
		public uint Size { get; private set; }

		/// <summary>Frees the data.</summary>
		public void Dispose()
		{
			if (Data != IntPtr.Zero)
			{
				Marshal.FreeHGlobal(Data);
				Data = IntPtr.Zero;
			}
			GC.SuppressFinalize(this);
		}
	}
}
