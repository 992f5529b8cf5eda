using System;

namespace WebAlvetor.ABCpdf14.Internal.SVG.Elements
{
	/// <summary>
	/// Attributes whose value passes from an element to its children when the children do not
	/// set it themselves. A lookup given one of these flags goes on up the ancestors; given None
	/// it reads the element only.
	/// </summary>
	[Flags]
	internal enum InheritableAttributes
	{
		None = 0,
		Color = 1 << 0,
	}
}
