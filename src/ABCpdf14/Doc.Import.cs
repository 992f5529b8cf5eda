using System;
using System.Globalization;
using System.IO;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf14
{
	public partial class Doc
	{
		/// <summary>
		/// OpenOffice import: LibreOffice (soffice, headless) converts the document to PDF within
		/// the options' time-out, and the PDF is read in.
		/// </summary>
		internal void ReadOfficeDoc(string path, bool isTempFile, XReadOptions options)
		{
			string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(dir);
			try
			{
				ConverterPrograms.Run("soffice", "--headless --convert-to pdf --outdir " + ConverterPrograms.Quote(dir) + " " + ConverterPrograms.Quote(path), options.Timeout, "OpenOffice import is not available.");
				ReadConvertedDoc(Path.Combine(dir, Path.GetFileNameWithoutExtension(path) + ".pdf"), path, isTempFile);
			}
			finally
			{
				Directory.Delete(dir, true);
			}
		}

		/// <summary>
		/// XPS import (the XPS renderer of the engine) is not available: it ends in the code's
		/// own exception.
		/// </summary>
		internal void ReadXPSDoc(string path, bool isTempFile)
		{
			throw PDFException.Create("XPS import is not available.");
		}

		/// <summary>
		/// SVG import: rsvg-convert converts the drawing to PDF at the given resolution, and the
		/// PDF is read in.
		/// </summary>
		internal void ReadSVGDoc(string path, bool isTempFile, XRect defaultRect, bool shrinkToFit, string defaultFont, double dotsPerInch)
		{
			using (TempFile pdf = new TempFile(".pdf"))
			{
				string dpi = dotsPerInch.ToString(CultureInfo.InvariantCulture);
				ConverterPrograms.Run("rsvg-convert", "-f pdf -d " + dpi + " -p " + dpi + " -o " + ConverterPrograms.Quote(pdf.Path) + " " + ConverterPrograms.Quote(path), -1, "SVG import is not available.");
				ReadConvertedDoc(pdf.Path, path, isTempFile);
			}
		}

		/// <summary>
		/// Reads the PDF a converter made from source; a temporary source file is handed to the
		/// document.
		/// </summary>
		private void ReadConvertedDoc(string pdf, string source, bool isTempFile)
		{
			string message = ReadPDFDoc(pdf, null, false, null);
			if (message != null)
				throw PDFException.Create(message);
			if (isTempFile)
				SetTempFile(source);
		}
	}
}
