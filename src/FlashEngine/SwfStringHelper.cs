namespace WebAlvetor.FlashEngine {
	/// <summary>Fixed script texts by index, as the movie's version spells them.</summary>
	internal static class SwfStringHelper {
		public static string StringFromId(VersionDependency versionDependency, SwfStringIndex index) {
			switch (index) {
				case SwfStringIndex.Level0:
					return "_level0";
				default:
					return string.Empty;
			}
		}
	}
}
