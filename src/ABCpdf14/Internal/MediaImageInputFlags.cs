using System;

namespace WebAlvetor.ABCpdf14.Internal
{
	/// <summary>
	/// What a drawing asks of the image rendered from it.
	/// </summary>
	[Flags]
	internal enum MediaImageInputFlags
	{
		None = 0,
		/// <summary>The image keeps an alpha channel.</summary>
		Transparent = 1 << 0,
		/// <summary>The image must be encoded without loss.</summary>
		Lossless = 1 << 1,
	}
}
