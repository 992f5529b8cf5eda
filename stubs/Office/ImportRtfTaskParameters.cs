// Stand-in for the library's RTF import (see README, "Stand-ins"): the parameters of an import
// task (page size and source). The task that lays RTF out as XPS runs in a separate process that
// cannot be had; see ImportRtfTask.
using System.IO;

namespace WebAlvetor.ABCpdf14.Internal
{
	internal sealed class ImportRtfTaskParameters
	{
		public ImportRtfTaskParameters(double width, double height)
		{
			Width = width;
			Height = height;
		}

		public double Width { get; private set; }

		public double Height { get; private set; }

		/// <summary>The source: a path, a stream or data.</summary>
		public object Source { get; private set; }

		public ImportRtfTaskParameters SetSource(string path)
		{
			Source = path;
			return this;
		}

		public ImportRtfTaskParameters SetSource(Stream stream)
		{
			Source = stream;
			return this;
		}

		public ImportRtfTaskParameters SetSource(byte[] data)
		{
			Source = data;
			return this;
		}
	}
}
