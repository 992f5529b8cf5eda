namespace WebAlvetor.FlashEngine {
	/// <summary>
	/// A SWF movie: its version and the script rules that come with it.
	/// </summary>
	internal sealed partial class SwfMovie {
		private readonly byte version;
		private readonly VersionDependency versionDependency;

		public SwfMovie(byte version) {
			this.version = version;
			versionDependency = new VersionDependency(version);
		}

		/// <summary>The SWF version of the movie (its header).</summary>
		public byte Version {
			get { return version; }
		}

		/// <summary>The script rules of the movie's version.</summary>
		public VersionDependency VersionDependency {
			get { return versionDependency; }
		}
	}
}
