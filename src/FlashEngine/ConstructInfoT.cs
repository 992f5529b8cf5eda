using System.Collections.Generic;

namespace WebAlvetor.FlashEngine {
	/// <summary>
	/// What every script object is built with: the comparer that matches identifiers (property
	/// and variable names) for the movie's version.
	/// </summary>
	internal struct ConstructInfoT {
		public readonly IEqualityComparer<string> IdentifierComparer;

		public ConstructInfoT(IEqualityComparer<string> identifierComparer) {
			IdentifierComparer = identifierComparer;
		}
	}
}
