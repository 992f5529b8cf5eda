namespace WebAlvetor.ABCpdf14.Internal
{
	/// <summary>
	/// The kind of PDF object a native atom holds.
	/// </summary>
	internal enum AtomType
	{
		/// <summary>The null object.</summary>
		Null = 0,
		/// <summary>A boolean, true or false.</summary>
		Bool = 1,
		/// <summary>An integer or real number.</summary>
		Num = 2,
		/// <summary>A literal or hexadecimal string.</summary>
		String = 3,
		/// <summary>A name.</summary>
		Name = 4,
		/// <summary>An array of atoms.</summary>
		Array = 5,
		/// <summary>A dictionary of named atoms.</summary>
		Dict = 6,
		/// <summary>A reference to an indirect object.</summary>
		Ref = 7,
		/// <summary>A content stream operator.</summary>
		Op = 8
	}
}
