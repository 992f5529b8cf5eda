// Stand-in for the library's Microsoft Office import (see README, "Stand-ins"). The real importer
// drives an installed Microsoft Office to print documents to PDF or XPS; Office cannot be had
// here, so the import ends in the code's own exception and nothing is read.
using System;

namespace WebAlvetor.ABCpdf14.Internal
{
	internal static class MSOfficeDetails
	{
		/// <summary>The read options the importer sees.</summary>
		internal interface IReadOptions
		{
			IDisposable BaseOptions { get; }
		}

		/// <summary>The document the importer reads into.</summary>
		internal interface IDoc
		{
		}

		/// <summary>The importer.</summary>
		internal static class Importer
		{
			/// <summary>Microsoft Office is not available: ends in the code's own exception.</summary>
			public static void Import(IDoc doc, string path, IReadOptions options)
			{
				throw PDFException.Create("Microsoft Office import is not available.");
			}
		}
	}
}
