namespace WebAlvetor.ABCpdf14
{
	/// <summary>The import modules XReadOptions can read a source with.</summary>
	public enum ReadModuleType
	{
		/// <summary>Chosen from the source's content and file extension.</summary>
		Default,
		/// <summary>PDF.</summary>
		Pdf,
		/// <summary>Encapsulated PostScript.</summary>
		Eps,
		/// <summary>Any raster image format the image decoders read.</summary>
		BasicImage,
		/// <summary>TIFF.</summary>
		Tiff,
		/// <summary>PNG.</summary>
		Png,
		/// <summary>JPEG.</summary>
		Jpeg,
		/// <summary>GIF.</summary>
		Gif,
		/// <summary>BMP.</summary>
		Bmp,
		/// <summary>JPEG 2000.</summary>
		Jpeg2000,
		/// <summary>WebP.</summary>
		WebP,
		/// <summary>PSD.</summary>
		Photoshop,
		/// <summary>EMF and WMF as vector graphics.</summary>
		EmfVector,
		/// <summary>SWF through the flash player.</summary>
		FlashNative,
		/// <summary>SWF as vector graphics.</summary>
		SwfVector,
		/// <summary>SVG.</summary>
		Svg,
		/// <summary>XPS.</summary>
		Xps,
		/// <summary>Any document printable to XPS.</summary>
		XpsAny,
		/// <summary>Microsoft Office documents.</summary>
		MSOffice,
		/// <summary>OpenOffice documents.</summary>
		OpenOffice,
		/// <summary>Word documents through the built-in word processor.</summary>
		WordGlue,
		/// <summary>Rich Text Format.</summary>
		RichTextFormat,
	}
}
