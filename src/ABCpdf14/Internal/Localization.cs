/*
 * Holds only constant strings in three kinds: sentences for exceptions, short keys and setting
 * names, and templates filled in with string.Format to write PDF content-stream operators. The
 * nested Strings.Exception class holds more exception messages.
 */
namespace WebAlvetor.ABCpdf14.Internal
{
	/// <summary>The library's resource strings: messages, settings names and content-stream formats.</summary>
	internal static class Localization
	{
		public const string Invalid = "The license is invalid.";
		public const string License_NotValid = "The license is not valid for this installation.";
		public const string License_Invalid = "invalid";
		public const string License_Trial = "trial";
		public const string License_Trial0 = "trial0";
		public const string License_Use1 = "use1";
		public const string OutOfRange = "The value is out of range.";
		public const string Libicu_Name = "LibicuStatus";
		public const string ConfigFile_Name = "ConfigFile";
		public const string Material_ColorBooks = "ColorBooks";
		public const string Material_ImageCodecs = "ImageCodecs";
		public const string XMP_UID = "XmpUid";
		public const string Exception_NotCurrentTag3 = "The tag is not the current tag.";
		public const string Exception_NotOpenTag = "There is no open tag.";
		/// <summary>
		/// The three placeholders are filled in order: the class name, the definition it already
		/// has, then the one being asked for.
		/// </summary>
		public const string Exception_AlreadyDefined3 = "The class {0} is already defined as {1}, not {2}.";
		public const string Exception_RoleAlreadyDefined3 = "The role is already mapped differently: [";
		public const string Canvas_WriteRaw = "\n";
		/// <summary>
		/// Writes an indirect reference, always with generation 0, so "/Obj 12 0 R " comes from 12.
		/// </summary>
		public const string Canvas_Object1 = "/Obj {0} 0 R ";
		public const string Page_Attributes1 = "/A ";
		/// <summary>
		/// Opens a marked-content sequence with BDC: {0} is the tag, {1} its MCID, and {2}{3} go
		/// inside the property dictionary after the MCID; each one needs a matching
		/// Page_PdfCloseMC.
		/// </summary>
		public const string Page_PdfOpenMC3 = "/{0} <</MCID {1} {2}{3}>> BDC\n";
		public const string Page_PdfCloseMC = "EMC\n";

		public static class Strings
		{
			public static class Exception
			{
				public const string FormGroupNoKids = "The form field group has no kids.";
				public const string SigPageInvalid = "The current page is not a valid page for a signature.";
			}
		}
	}
}
