namespace WebAlvetor.ABCpdf14.JavaScript
{
	/// <summary>
	/// The details of a call from a script into the document, as the script engine hands them
	/// on. Names the call type the engine is run with.
	/// </summary>
	internal sealed class JSCallInfo
	{
	}
}
