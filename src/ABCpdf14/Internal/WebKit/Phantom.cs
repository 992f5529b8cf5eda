namespace WebAlvetor.ABCpdf14.Internal.WebKit
{
	/// <summary>
	/// Macros in FireShield rule text that WebKitTask replaces with the folders of a conversion.
	/// </summary>
	internal static class Phantom
	{
		/// <summary>The folder of the wkhtmltopdf program.</summary>
		public const string AppDir = "{AppDir}";
		/// <summary>The temp folder of the conversion.</summary>
		public const string TempDirMacro = "{TempDir}";
	}
}
