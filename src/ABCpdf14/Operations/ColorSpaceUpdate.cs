namespace WebAlvetor.ABCpdf14.Operations
{
	/// <summary>What a recolor operation changes in the content it converts.</summary>
	internal enum ColorSpaceUpdate
	{
		/// <summary>The color components and the color space they are in.</summary>
		ComponentsAndSpace,
		/// <summary>The color components only; the color space stays.</summary>
		ComponentsOnly,
	}
}
