namespace WebAlvetor.ABCpdf14
{
	public partial class Doc
	{
		/// <summary>
		/// OpenOffice import (a separate program that converts the document to PDF) is not
		/// available: it ends in the code's own exception.
		/// </summary>
		internal void ReadOfficeDoc(string path, bool isTempFile, XReadOptions options)
		{
			throw PDFException.Create("OpenOffice import is not available.");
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
		/// SVG import (the SVG renderer of the engine) is not available: it ends in the code's
		/// own exception.
		/// </summary>
		internal void ReadSVGDoc(string path, bool isTempFile, XRect defaultRect, bool shrinkToFit, string defaultFont, double dotsPerInch)
		{
			throw PDFException.Create("SVG import is not available.");
		}
	}
}
