using System;

namespace WebAlvetor.ABCpdf14.Operations
{
	/// <summary>
	/// Options for importing a frame of a Flash movie.
	/// </summary>
	[Flags]
	public enum SwfImportOptions
	{
		/// <summary>No options.</summary>
		None = 0,
	}
}
