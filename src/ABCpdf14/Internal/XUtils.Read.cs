using System;

namespace WebAlvetor.ABCpdf14.Internal
{
	internal static partial class XUtils
	{
		/// <summary>
		/// Prints a document to an XPS file through the application registered for it; a print
		/// that does not come about ends in the code's own exception with the reason.
		/// </summary>
		public static void PrintToXps(NDoc doc, int timeout, string path, string xpsPath, string appName, string password, bool enableMacros)
		{
			string error;
			string result = PrintToXps(doc, 0, timeout, path, xpsPath, ".xps", appName, password, string.Empty, 0, enableMacros, out error);
			if (result == null)
				throw PDFException.Create(error ?? "Printing to XPS failed.");
		}

		private static bool StartsWith(byte[] data, params byte[] head)
		{
			if (data == null || data.Length < head.Length)
				return false;
			for (int i = 0; i < head.Length; i++)
				if (data[i] != head[i])
					return false;
			return true;
		}

		private static bool StartsWithText(byte[] data, string head)
		{
			if (data == null || data.Length < head.Length)
				return false;
			for (int i = 0; i < head.Length; i++)
				if (data[i] != (byte)head[i])
					return false;
			return true;
		}

		/// <summary>Whether the data starts as a PDF file does.</summary>
		internal static bool StartsWithPdf(byte[] data) { return StartsWithText(data, "%PDF-"); }

		/// <summary>Whether the data starts as a PostScript or EPS file does (text or DOS EPS binary header).</summary>
		internal static bool StartsWithEps(byte[] data) { return StartsWithText(data, "%!PS") || StartsWith(data, 0xC5, 0xD0, 0xD3, 0xC6); }

		/// <summary>Whether the data starts as an RTF file does.</summary>
		internal static bool StartsWithRtf(byte[] data) { return StartsWithText(data, "{\\rtf"); }

		/// <summary>Whether the data starts as a Photoshop file does.</summary>
		internal static bool StartsWithPsd(byte[] data) { return StartsWithText(data, "8BPS"); }

		/// <summary>Whether the data starts as a TIFF file does (either byte order).</summary>
		internal static bool StartsWithTiff(byte[] data) { return StartsWith(data, 0x49, 0x49, 0x2A, 0x00) || StartsWith(data, 0x4D, 0x4D, 0x00, 0x2A); }

		/// <summary>Whether the data starts as a WebP file does.</summary>
		internal static bool StartsWithWebP(byte[] data) { return StartsWithText(data, "RIFF") && data.Length >= 12 && data[8] == 'W' && data[9] == 'E' && data[10] == 'B' && data[11] == 'P'; }

		/// <summary>Whether the data starts as a JPEG 2000 file or codestream does.</summary>
		internal static bool StartsWithJpeg2000(byte[] data) { return StartsWith(data, 0x00, 0x00, 0x00, 0x0C, 0x6A, 0x50, 0x20, 0x20) || StartsWith(data, 0xFF, 0x4F, 0xFF, 0x51); }

		/// <summary>Whether the data starts as a PNG file does.</summary>
		internal static bool StartsWithPng(byte[] data) { return StartsWith(data, 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A); }

		/// <summary>Whether the data starts as a GIF file does.</summary>
		internal static bool StartsWithGif(byte[] data) { return StartsWithText(data, "GIF87a") || StartsWithText(data, "GIF89a"); }

		/// <summary>Whether the data starts as a JPEG file does.</summary>
		internal static bool StartsWithJpeg(byte[] data) { return StartsWith(data, 0xFF, 0xD8, 0xFF); }

		/// <summary>Whether the data starts as a BMP file does.</summary>
		internal static bool StartsWithBmp(byte[] data) { return StartsWithText(data, "BM"); }

		/// <summary>Whether the data starts as an EMF file does (the EMR_HEADER record and its " EMF" signature).</summary>
		internal static bool StartsWithEMF(byte[] data) { return StartsWith(data, 0x01, 0x00, 0x00, 0x00) && data.Length >= 44 && data[40] == 0x20 && data[41] == 0x45 && data[42] == 0x4D && data[43] == 0x46; }

		/// <summary>Whether the data starts as a WMF file does (placeable or plain).</summary>
		internal static bool StartsWithWMF(byte[] data) { return StartsWith(data, 0xD7, 0xCD, 0xC6, 0x9A) || StartsWith(data, 0x01, 0x00, 0x09, 0x00) || StartsWith(data, 0x02, 0x00, 0x09, 0x00); }

		/// <summary>Whether a PDF header occurs within the first kilobyte (files with junk before it).</summary>
		internal static bool ContainsPdf(byte[] data) { return Utilities.IndexOf(data, "%PDF-", 0, 1024) >= 0; }

		/// <summary>Whether a PostScript header occurs within the first kilobyte.</summary>
		internal static bool ContainsEps(byte[] data) { return Utilities.IndexOf(data, "%!PS", 0, 1024) >= 0; }
	}
}
