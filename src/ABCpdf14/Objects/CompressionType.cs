namespace WebAlvetor.ABCpdf14.Objects
{
	/// <summary>The compression (filter) types of a PDF stream.</summary>
	public enum CompressionType
	{
		/// <summary>No compression.</summary>
		None = 0,
		/// <summary>A filter not listed here.</summary>
		Unknown = 1,
		/// <summary>Flate (zlib) compression.</summary>
		Flate = 2,
		/// <summary>ASCII hex encoding.</summary>
		AsciiHex = 3,
		/// <summary>ASCII85 encoding.</summary>
		Ascii85 = 4,
		/// <summary>Run length compression.</summary>
		RunLength = 5,
		/// <summary>LZW compression.</summary>
		Lzw = 6,
		/// <summary>JPEG (DCT) compression.</summary>
		Jpeg = 7,
		/// <summary>JPEG 2000 compression.</summary>
		Jpx = 8,
		/// <summary>JBIG2 compression.</summary>
		Jbig2 = 9,
		/// <summary>CCITT fax compression.</summary>
		Ccitt = 10,
		/// <summary>Brotli compression.</summary>
		Brotli = 11,
	}
}
