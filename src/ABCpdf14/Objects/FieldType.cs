namespace WebAlvetor.ABCpdf14.Objects
{
	/// <summary>The types of form field.</summary>
	public enum FieldType
	{
		/// <summary>Not a known field type.</summary>
		Unknown,
		/// <summary>A text field.</summary>
		Text,
		/// <summary>A push button.</summary>
		Pushbutton,
		/// <summary>A check box.</summary>
		Checkbox,
		/// <summary>A radio button group.</summary>
		Radio,
		/// <summary>A combo box.</summary>
		Combo,
		/// <summary>A list box.</summary>
		List,
		/// <summary>A signature field.</summary>
		Signature,
	}
}
