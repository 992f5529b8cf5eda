// Stand-in for the library's hidden-string helpers (see README, "Stand-ins"): the QC string
// fields that ObjectUtils reads. The real class holds decoded strings; this stand-in decodes nothing
// and holds no plain text: each field is a stable token made from its own name.

namespace WebAlvetor.ABCpdf14.Internal
{
	/// <summary>Hidden-string fields (tokens made from the field names).</summary>
	internal static class QC
	{
		public const string kmu = "QC.kmu";
		public const string kmv = "QC.kmv";
		public const string kmw = "QC.kmw";
		public const string kmx = "QC.kmx";
		public const string kmz = "QC.kmz";
		public const string kna = "QC.kna";
		public const string knb = "QC.knb";
		public const string knc = "QC.knc";
		public const string knd = "QC.knd";
		public const string knf = "QC.knf";
		public const string kng = "QC.kng";
		public const string knj = "QC.knj";
		public const string knk = "QC.knk";
		public const string knl = "QC.knl";
		public const string knn = "QC.knn";
		public const string kno = "QC.kno";
		public const string knp = "QC.knp";
		public const string knq = "QC.knq";
		public const string knr = "QC.knr";
		public const string kns = "QC.kns";
		public const string knt = "QC.knt";
		public const string knu = "QC.knu";
		public const string knv = "QC.knv";
		public const string knw = "QC.knw";
		public const string knx = "QC.knx";
		public const string kny = "QC.kny";
		public const string knz = "QC.knz";
		public const string koa = "QC.koa";
		public const string kob = "QC.kob";
		public const string koc = "QC.koc";
		public const string koj = "QC.koj";
		public const string kok = "QC.kok";
		public const string kom = "QC.kom";
		public const string kop = "QC.kop";
		public const string koq = "QC.koq";
		public const string kor = "QC.kor";
		public const string kos = "QC.kos";
		public const string kox = "QC.kox";
		public const string koy = "QC.koy";
		public const string koz = "QC.koz";
		public const string kpd = "QC.kpd";
		public const string kpt = "QC.kpt";
	}
}
