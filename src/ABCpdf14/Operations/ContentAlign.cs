namespace WebAlvetor.ABCpdf14.Operations
{
	/// <summary>
	/// Where content goes inside its area when it does not fill it (the values of the SWF
	/// machine's stage alignment, in the same order).
	/// </summary>
	public enum ContentAlign
	{
		/// <summary>Centered both ways.</summary>
		Center,
		/// <summary>Top edge, centered across.</summary>
		Top,
		/// <summary>Bottom edge, centered across.</summary>
		Bottom,
		/// <summary>Left edge, centered up and down.</summary>
		Left,
		/// <summary>Right edge, centered up and down.</summary>
		Right,
		/// <summary>Top left corner.</summary>
		TopLeft,
		/// <summary>Top right corner.</summary>
		TopRight,
		/// <summary>Bottom left corner.</summary>
		BottomLeft,
		/// <summary>Bottom right corner.</summary>
		BottomRight,
	}
}
