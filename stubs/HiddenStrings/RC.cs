// Stand-in for the library's hidden-string helpers (see README, "Stand-ins"): the RC string
// fields that ObjectUtils reads. The real class holds decoded strings; this stand-in decodes nothing
// and holds no plain text: each field is a stable token made from its own name.

namespace WebAlvetor.ABCpdf14.Internal
{
	/// <summary>Hidden-string fields (tokens made from the field names).</summary>
	internal static class RC
	{
		public const string knh = "RC.knh";
		public const string kni = "RC.kni";
		public const string kti = "RC.kti";
	}
}
