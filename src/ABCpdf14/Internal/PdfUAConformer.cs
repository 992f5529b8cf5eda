using System;
using System.Collections.Generic;

namespace WebAlvetor.ABCpdf14.Internal
{
	/// <summary>
	/// Makes a tagged document conform to PDF/UA (metadata and fonts) through the engine's
	/// conformance pass, collecting its errors and messages. The engine's pass is not rebuilt, so
	/// the conformer is null: IsNull is true and callers skip the pass.
	/// </summary>
	internal sealed class PdfUAConformer : PdfValidator, IDisposable
	{
		private Doc mDoc;

		public PdfUAConformer(Doc doc, bool fixMetadata, bool fixFonts)
		{
			mDoc = doc;
			FixMetadata = fixMetadata;
			FixFonts = fixFonts;
		}

		public bool FixMetadata { get; private set; }
		public bool FixFonts { get; private set; }

		/// <summary>Whether there is no engine conformer to run: always, in the stand-in engine.</summary>
		public bool IsNull { get { return true; } }

		/// <summary>Where the errors of the pass are put.</summary>
		public List<string> Errors { get; set; }

		/// <summary>Where the messages of the pass are put.</summary>
		public List<string> Messages { get; set; }

		public void Dispose()
		{
			mDoc = null;
		}
	}
}
