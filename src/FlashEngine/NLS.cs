/*
 * Holds fixed message texts that report a colour transform of an unknown kind.
 */
namespace WebAlvetor.ABCChrome {
	/// <summary>Messages of the colour transform code.</summary>
	internal static class NLS {

		/// <summary>
		/// The two texts differ only in which transform is named.
		/// </summary>
		public const string BackupTransformMessage = "The second colour transform is of an unknown kind.";
		public const string BackupBadColorTransformMessage = "The first colour transform is of an unknown kind.";
	}
}
