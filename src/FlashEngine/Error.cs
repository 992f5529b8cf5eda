/*
 * Holds three constant message texts for SWF data with an invalid format, invalid content or an
 * unrecognized format.
 */
namespace WebAlvetor.FlashEngine {
	/// <summary>Messages of the SWF tag reader.</summary>
	internal static class Error {
		public const string InvalidFormat = "The SWF data has an invalid format.";
		public const string InvalidData = "The SWF data is invalid.";
		public const string UnknownFormat = "The SWF data has an unknown format.";
	}
}
