using System.Collections.Generic;
using System.ComponentModel;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Operations
{
	/// <summary>
	/// An image of a document and every place it is drawn.
	/// </summary>
	[Category("Settings"), Description("An image and where it is drawn.")]
	public sealed class ImageProperties
	{
		internal ImageProperties(PixMap pixMap)
		{
			PixMap = pixMap;
			Renditions = new List<ImageRendition>();
		}

		/// <summary>The image.</summary>
		public PixMap PixMap { get; private set; }

		/// <summary>The places the image is drawn.</summary>
		public List<ImageRendition> Renditions { get; private set; }
	}
}
