namespace WebAlvetor.ABCpdf14.Internal
{
	/// <summary>
	/// The Office applications a document can be printed to XPS with. The values line up with
	/// Operations.ImportApplicationType, so one casts to the other.
	/// </summary>
	internal enum MSOfficeAppType
	{
		None = 0,
		Word = 1,
		Excel = 2,
		PowerPoint = 3,
	}
}
