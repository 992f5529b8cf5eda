namespace WebAlvetor.ABCpdf14.Atoms {
	/// <summary>
	/// How an atom is handed on to a caller that will store it.
	/// </summary>
	internal static class AtomMode {
		/// <summary>
		/// The atom itself rather than a copy; the caller's container copies it in if it already
		/// belongs elsewhere.
		/// </summary>
		public static Atom Original(Atom atom) {
			return atom;
		}
	}
}
