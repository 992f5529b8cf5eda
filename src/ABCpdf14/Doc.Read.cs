using System;
using System.ComponentModel;
using System.IO;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf14
{
	public partial class Doc
	{
		/// <summary>
		/// Read a document from a file through the import module the options select (by default
		/// chosen from the file's content), replacing the content of this one.
		/// </summary>
		[Category("Settings"), Description("Read a document from a file.")]
		public void Read(string path, XReadOptions options)
		{
			(options ?? new XReadOptions()).Read(this, path);
		}

		/// <summary>
		/// Read a document from data through the import module the options select.
		/// </summary>
		[Category("Settings"), Description("Read a document from data.")]
		public void Read(byte[] data, XReadOptions options)
		{
			(options ?? new XReadOptions()).Read(this, data);
		}

		/// <summary>
		/// Read a document from a stream through the import module the options select.
		/// </summary>
		[Category("Settings"), Description("Read a document from a stream.")]
		public void Read(Stream stream, XReadOptions options)
		{
			(options ?? new XReadOptions()).Read(this, stream);
		}

		/// <summary>
		/// Reads a PDF file. A temporary file is handed to the document to delete later. Returns
		/// null, or the reason the file cannot be read.
		/// </summary>
		internal string ReadPDFDoc(string path, string password, bool isTempFile, XReadOptions options)
		{
			byte[] data;
			try
			{
				data = File.ReadAllBytes(path);
			}
			catch (Exception e)
			{
				throw PDFException.Transcode(e, true);
			}
			string message = ReadPDFDoc(data, password);
			if (message == null && isTempFile)
			{
				SetTempFile(path);
			}
			return message;
		}

		/// <summary>
		/// Reads PDF data. Returns null, or the reason the data cannot be read.
		/// </summary>
		internal string ReadPDFDoc(byte[] data, string password, XReadOptions options)
		{
			return ReadPDFDoc(data, password);
		}

		/// <summary>
		/// Reads PDF data from a memory stream, from its position on. ownsStream says the stream
		/// is a copy the reader may take over. Returns null, or the reason the data cannot be read.
		/// </summary>
		internal string ReadPDFDoc(MemStream stream, bool ownsStream, string password, XReadOptions options)
		{
			byte[] data;
			if (ownsStream && stream.Position == 0 && stream.Length == stream.Capacity)
			{
				data = stream.GetBuffer();
			}
			else
			{
				data = new byte[stream.Length - stream.Position];
				stream.Read(data, 0, data.Length);
			}
			if (ownsStream)
			{
				stream.Dispose();
			}
			return ReadPDFDoc(data, password);
		}

		/// <summary>
		/// EPS import, from a file, data or a stream: Ghostscript (pdfwrite, cropped to the
		/// bounding box) converts it to PDF, and the PDF is read in.
		/// </summary>
		internal void ReadEPSDoc(string path, byte[] data, Stream stream, XReadOptions options, XReadResult result)
		{
			using (TempFile eps = path != null ? null : data != null ? TempFile.FromData(".eps", data) : TempFile.FromStream(".eps", stream))
			using (TempFile pdf = new TempFile(".pdf"))
			{
				ConverterPrograms.Run("gs", "-q -dNOPAUSE -dBATCH -dSAFER -sDEVICE=pdfwrite -dEPSCrop -sOutputFile=" + ConverterPrograms.Quote(pdf.Path) + " " + ConverterPrograms.Quote(path ?? eps.Path), -1, "EPS import is not available.");
				ReadConvertedDoc(pdf.Path, path, false);
			}
		}
	}
}
