namespace WebAlvetor.ABCpdf14.Internal.PdfValidation
{
	/// <summary>
	/// The kinds of PDF object a rule set can expect.
	/// </summary>
	internal enum PdfObjectType
	{
		Null,
		Boolean,
		Number,
		String,
		Name,
		Array,
		Dictionary,
		Stream,
	}
}
