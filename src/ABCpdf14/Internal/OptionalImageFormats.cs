using System;

namespace WebAlvetor.ABCpdf14.Internal
{
	/// <summary>
	/// Image encodings beyond the standard ones that an image may be written in; None allows the
	/// standard ones only.
	/// </summary>
	[Flags]
	internal enum OptionalImageFormats
	{
		None = 0,
	}
}
