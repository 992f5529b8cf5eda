// Stand-in for the library's OpenOffice conversion settings (see README, "Stand-ins"). OpenOffice
// cannot be had here; the default parameters are an empty list the caller may fill.
using System.Collections.Specialized;

namespace WebAlvetor.ABCpdf14.Internal
{
	internal static class OfficeConversionParameters
	{
		/// <summary>The default PDF export parameters: none.</summary>
		public static ListDictionary NewDefaultParameters()
		{
			return new ListDictionary();
		}
	}
}
