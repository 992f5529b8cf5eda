// Stand-in for the library's RTF import task (see README, "Stand-ins"). The real task lays RTF
// out as XPS in a separate process, which cannot be had here: running it ends in the code's own
// exception.
namespace WebAlvetor.ABCpdf14.Internal
{
	internal static class ImportRtfTask
	{
		/// <summary>The result of a run: the XPS data.</summary>
		internal sealed class Result
		{
			public byte[] Data { get; set; }
		}

		/// <summary>RTF import is not available: ends in the code's own exception.</summary>
		public static Result Run(ImportRtfTaskParameters parameters, int timeout)
		{
			throw PDFException.Create("RTF import is not available.");
		}
	}
}
