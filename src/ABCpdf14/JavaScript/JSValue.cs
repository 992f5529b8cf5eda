namespace WebAlvetor.ABCpdf14.JavaScript
{
	/// <summary>
	/// A value passed between a script and the document. Names the value type the script
	/// engine is run with.
	/// </summary>
	internal sealed class JSValue
	{
	}
}
