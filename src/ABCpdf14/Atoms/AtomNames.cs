namespace WebAlvetor.ABCpdf14.Atoms {
	/// <summary>
	/// Dictionary keys used by atoms.
	/// </summary>
	internal static class AtomNames {
		/// <summary>The key P.</summary>
		public const string P = "P";
	}
}
