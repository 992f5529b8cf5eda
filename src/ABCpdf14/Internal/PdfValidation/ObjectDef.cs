namespace WebAlvetor.ABCpdf14.Internal.PdfValidation
{
	/// <summary>
	/// The expected entries of one kind of PDF object (a font, a font descriptor, a soft mask, ...), as named ItemDefs.
	/// </summary>
	internal sealed class ObjectDef : ItemDef
	{
	}
}
