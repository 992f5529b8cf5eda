namespace WebAlvetor.ABCpdf14.Operations
{
	/// <summary>
	/// The application that ImportAny uses to print a document to XPS. The values line up with
	/// MSOfficeAppType, so one casts to the other.
	/// </summary>
	[System.ComponentModel.Category("Settings")]
	[System.ComponentModel.Description("The application used to convert a document to XPS.")]
	public enum ImportApplicationType
	{
		/// <summary>The application the shell associates with the file type.</summary>
		ShellAssociation = 0,
		/// <summary>Microsoft Word.</summary>
		MicrosoftWord = 1,
		/// <summary>Microsoft Excel.</summary>
		MicrosoftExcel = 2,
		/// <summary>Microsoft PowerPoint.</summary>
		MicrosoftPowerPoint = 3,
	}
}
