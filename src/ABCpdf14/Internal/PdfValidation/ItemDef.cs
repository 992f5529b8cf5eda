namespace WebAlvetor.ABCpdf14.Internal.PdfValidation
{
	/// <summary>
	/// What a PDF/A rule set expects of one dictionary entry or array item (its type and whether it must be present); the base of ObjectDef and ArrayDef.
	/// </summary>
	internal class ItemDef
	{
	}
}
