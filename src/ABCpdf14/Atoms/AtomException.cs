namespace WebAlvetor.ABCpdf14.Atoms {
	/// <summary>
	/// Messages of the exceptions raised when an atom is not of the kind asked for.
	/// </summary>
	internal static class AtomException {
		/// <summary>
		/// The atom is of the wrong type: {0} is the atom's type, {1} the class that wanted it.
		/// </summary>
		public static readonly string sTypeNotMatched = "An atom of type {0} cannot be used for {1}.";
	}
}
