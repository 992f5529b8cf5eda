using System;

namespace WebAlvetor.ABCpdf14.Objects
{
	/// <summary>How the area of a text markup annotation is adjusted.</summary>
	[Flags]
	public enum TextMarkupAdjust
	{
		/// <summary>No adjustment.</summary>
		None = 0,
		/// <summary>The area is not turned with the page.</summary>
		NoRotate = 1,
	}
}
