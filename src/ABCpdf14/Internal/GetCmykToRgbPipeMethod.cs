namespace WebAlvetor.ABCpdf14.Internal
{
	/// <summary>
	/// Gives the colour pipe that converts CMYK to RGB for the document in hand (its output
	/// intent or default profiles); a null pipe makes the caller use the simple formula.
	/// </summary>
	internal delegate NColorPipe GetCmykToRgbPipeMethod();
}
