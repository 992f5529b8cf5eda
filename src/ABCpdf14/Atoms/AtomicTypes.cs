using System;

namespace WebAlvetor.ABCpdf14.Atoms {
	/// <summary>
	/// The kinds of simple atom a value may take; combined with |.
	/// </summary>
	[Flags]
	public enum AtomicTypes {
		/// <summary>No kind.</summary>
		None = 0,
		/// <summary>Number atoms.</summary>
		Numbers = 1,
		/// <summary>Name atoms.</summary>
		Names = 2,
		/// <summary>String atoms.</summary>
		Strings = 4,
		/// <summary>Boolean atoms.</summary>
		Booleans = 8
	}
}
