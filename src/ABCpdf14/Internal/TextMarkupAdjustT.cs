using System;

namespace WebAlvetor.ABCpdf14.Internal
{
	/// <summary>The text markup adjustments as the quad-point code takes them (the low bits match Objects.TextMarkupAdjust).</summary>
	[Flags]
	internal enum TextMarkupAdjustT
	{
		None = 0,
		NoRotate = 1,
		/// <summary>The points give the rectangle of the area.</summary>
		Rect = 2,
		/// <summary>Quad points in the order common viewers expect.</summary>
		Adobe = 4,
	}
}
