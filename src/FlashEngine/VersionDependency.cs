using System;
using System.Collections.Generic;

namespace WebAlvetor.FlashEngine {
	/// <summary>
	/// The script rules that change with the movie's version: before version 7 identifiers match
	/// without regard to case, undefined converts to "" and 0, and there are no exceptions (errors
	/// are silent); from version 7 on identifiers are case-sensitive, undefined converts to
	/// "undefined" and NaN, and errors can be thrown and caught.
	/// </summary>
	internal sealed class VersionDependency {
		public readonly int Version;

		public VersionDependency(int version) {
			Version = version;
		}

		public IEqualityComparer<string> IdentifierComparer {
			get { return Version >= 7 ? StringComparer.Ordinal : StringComparer.OrdinalIgnoreCase; }
		}

		public string UndefinedString {
			get { return Version >= 7 ? "undefined" : string.Empty; }
		}

		public double UndefinedDouble {
			get { return Version >= 7 ? double.NaN : 0.0; }
		}

		public bool SupportsException {
			get { return Version >= 7; }
		}
	}
}
