using System;
using System.IO;

namespace WebAlvetor.ABCpdf14.Internal
{
	internal static partial class FileUtils
	{
		/// <summary>
		/// The first count bytes of a file (fewer when it is shorter); a file that cannot be read
		/// ends in the code's own exception.
		/// </summary>
		public static byte[] ReadPartialDataFromFile(string path, int count)
		{
			try
			{
				using (FileStream fs = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read))
				{
					byte[] data = new byte[(int)Math.Min(count, fs.Length)];
					int n = 0;
					while (n < data.Length)
					{
						int r = fs.Read(data, n, data.Length - n);
						if (r <= 0)
							break;
						n += r;
					}
					if (n < data.Length)
						Array.Resize(ref data, n);
					return data;
				}
			}
			catch (Exception e)
			{
				throw PDFException.Transcode(e, true);
			}
		}

		/// <summary>
		/// Throws an ArgumentException with the message unless extension is a file extension: a
		/// dot followed by at least one character that may stand in a file name.
		/// </summary>
		public static void EnsureGoodFileExtension(string extension, string message)
		{
			if (string.IsNullOrEmpty(extension) || extension[0] != '.' || extension.Length < 2
				|| extension.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0 || extension.IndexOf('.', 1) >= 0)
				throw new ArgumentException(message);
		}

		/// <summary>
		/// A seekable copy of what is left in a stream that cannot seek, at position 0; null when
		/// the stream can seek.
		/// </summary>
		public static MemStream CopyIfNotSeekable(Stream stream)
		{
			if (stream.CanSeek)
				return null;
			MemStream copy = new MemStream(0);
			StreamToStream(stream, copy);
			copy.Position = 0;
			return copy;
		}

		/// <summary>Copies the rest of one stream to another.</summary>
		public static void StreamToStream(Stream source, Stream dest)
		{
			source.CopyTo(dest);
		}

		/// <summary>
		/// Copies length bytes (all that is left when length is negative) of one stream to
		/// another; more than maxLength bytes end in the code's own exception.
		/// </summary>
		public static void StreamToStream(Stream source, Stream dest, long length, long maxLength)
		{
			byte[] buffer = new byte[81920];
			long total = 0;
			while (length < 0 || total < length)
			{
				int want = length < 0 ? buffer.Length : (int)Math.Min(buffer.Length, length - total);
				int r = source.Read(buffer, 0, want);
				if (r <= 0)
					break;
				total += r;
				if (maxLength >= 0 && total > maxLength)
					throw PDFException.Create("The data is longer than the largest document that may be read.");
				dest.Write(buffer, 0, r);
			}
		}
	}
}
