namespace WebAlvetor.ABCpdf14.Internal.PdfValidation
{
	/// <summary>
	/// An entry whose presence or value tells which ObjectDef applies to a dictionary (for example the Subtype of a font).
	/// </summary>
	internal sealed class DefSignal
	{
	}
}
