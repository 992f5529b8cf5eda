namespace WebAlvetor.FlashEngine;

abstract partial class SwfData
{
	/// <summary>How the stage scales the movie (Stage.scaleMode).</summary>
	public enum ScaleMode
	{
		ShowAll,
		NoBorder,
		ExactFit,
		NoScale,
	}
}
