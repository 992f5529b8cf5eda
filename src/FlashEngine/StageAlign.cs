namespace WebAlvetor.FlashEngine;

abstract partial class SwfData
{
	/// <summary>Where the movie sits on the stage when it does not fill it (Stage.align).</summary>
	public enum StageAlign
	{
		Center,
		Top,
		Bottom,
		Left,
		Right,
		TopLeft,
		TopRight,
		BottomLeft,
		BottomRight,
	}
}
