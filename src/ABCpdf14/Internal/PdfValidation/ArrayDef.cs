namespace WebAlvetor.ABCpdf14.Internal.PdfValidation
{
	/// <summary>
	/// The expected items of a PDF array.
	/// </summary>
	internal sealed class ArrayDef : ItemDef
	{
	}
}
