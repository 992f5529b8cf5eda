namespace WebAlvetor.ABCpdf14.Internal
{
	/// <summary>
	/// Converts between a rune type (a Unicode code point) and char, for the char views of
	/// rune-keyed maps. A rune outside the Basic Multilingual Plane has no single char.
	/// </summary>
	internal interface IRuneConvert<RuneT>
	{
		/// <summary>True when the rune fits in one char.</summary>
		bool RuneIsChar(RuneT rune);
		/// <summary>The rune as one char; false (and '\0') when it does not fit.</summary>
		bool RuneToChar(RuneT rune, out char value);
		RuneT ToRune(char value);
	}
}
