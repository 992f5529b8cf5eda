namespace WebAlvetor.ABCpdf14.Operations
{
	/// <summary>
	/// What a recolor changes on the objects it converts; passed to the engine as its number.
	/// </summary>
	internal enum ColorSpaceUpdate
	{
		/// <summary>Both the color components and the color space are replaced.</summary>
		ComponentsAndSpace = 0,
	}
}
