using System;
using System.IO;

namespace WebAlvetor.ABCpdf14.Internal
{
	/// <summary>
	/// A memory stream holding a whole source, which the PDF reader may take over.
	/// </summary>
	internal sealed class MemStream : MemoryStream
	{
		/// <summary>A stream with room for the given number of bytes.</summary>
		public MemStream(long capacity) : base((int)Math.Min(Math.Max(0, capacity), int.MaxValue))
		{
		}
	}
}
