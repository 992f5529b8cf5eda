namespace WebAlvetor.ABCpdf14.Operations
{
	/// <summary>
	/// The type codes of SWF action values, as the SWF push action numbers them.
	/// </summary>
	[System.ComponentModel.Category("Settings")]
	[System.ComponentModel.Description("SWF action data type code.")]
	public enum SwfActionDataTypeCode
	{
		/// <summary>The <b>null</b> value.</summary>
		Null = 2,
		/// <summary>The <b>undefined</b> value.</summary>
		Undefined = 3,
	}
}
