using System;
using System.Diagnostics;
using System.IO;

namespace WebAlvetor.ABCpdf14
{
	public sealed partial class XImage
	{
		/// <summary>
		/// The read options the image was made by, when a reader other than the engine's image
		/// decoder made it.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal XReadOptions mReadOptions;

		/// <summary>
		/// Read an image file with the engine's decoder.
		/// </summary>
		internal void SetFileUnmanaged(string path, XReadOptions options)
		{
			SetFile(path);
		}

		/// <summary>
		/// Read the bytes of an image file with the engine's decoder.
		/// </summary>
		internal void SetDataUnmanaged(byte[] data, XReadOptions options)
		{
			SetData(data);
		}

		/// <summary>
		/// Read an image from a stream with the engine's decoder; the stream is read from its
		/// current position to its end, and left open when leaveOpen is set.
		/// </summary>
		internal void SetStreamUnmanaged(Stream stream, XReadOptions options, bool leaveOpen)
		{
			SetStream(stream);
			if (!leaveOpen)
				stream.Dispose();
		}
	}
}
