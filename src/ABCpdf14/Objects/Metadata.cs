using System;
using System.ComponentModel;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Elements;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf14.Objects
{
	/// <summary>
	/// An XMP Metadata stream.
	/// </summary>
	[Category("Component"), Description("An XMP Metadata stream.")]
	public class Metadata : StreamObject, System.IEquatable<Metadata>
	{
		internal Metadata(NIndirectObject inIndirectObject, ObjectSoup objects)
			: base(inIndirectObject, objects)
		{
		}
		/// <summary>
		/// Metadata constructor.
		/// </summary>
		[Category("Settings"),Description("Metadata constructor.")]
		public Metadata(ObjectSoup soup)
			: base(PdfName.Metadata)
		{
			// Passing a null soup leaves the stream detached, so it is not part of any document
			// until it is added.
			if (soup != null)
				soup.Add(this);
		}

		/// <summary>
		/// Metadata constructor.
		/// </summary>
		[Category("Settings"),Description("Metadata constructor.")]
		public Metadata(ObjectSoup soup, string path)
			: base(PdfName.Metadata)
		{
			// The content is loaded before the object joins the soup, so it is never in the
			// document without its content.
			SetFile(path);
			if (soup != null)
				soup.Add(this);
		}

		/// <summary>
		/// Metadata constructor.
		/// </summary>
		[Category("Settings"),Description("Metadata constructor.")]
		public Metadata(ObjectSoup soup, byte[] data)
			: base(PdfName.Metadata)
		{
			// The data is set before the object is added to the soup, for the same reason.
			SetData(data);
			if (soup != null)
				soup.Add(this);
		}

		/// <summary>
		/// Test whether the two Metadata objects are the same.
		/// </summary>
    [Category("Settings"), Description("Test whether the two Metadata objects are the same.")]
		new public bool Equals(Metadata other)
		{
			return base.Equals(other);
		}


		/// <summary>
		/// The Title entry within the Metadata.  This corresponds to the dc:title entry.
		/// </summary>
		[Category("Settings"), Description("The Title entry within the Metadata. This corresponds to the dc:title entry.")]
		public string InfoTitle
		{
			// Each Info property reads and writes one key through GetInfo and SetInfo, and the
			// summary names the XMP entry it corresponds to.
			get { return GetInfo(PdfName.Title); }
			set { SetInfo(PdfName.Title, value); }
		}

		/// <summary>
		/// The Author entry within the Metadata.  This corresponds to the dc:creator entry. 
		/// </summary>
		[Category("Settings"), Description("The Author entry within the Metadata. This corresponds to the dc:creator entry. ")]
		public string InfoAuthor
		{
			get { return GetInfo(PdfName.Author); }
			set { SetInfo(PdfName.Author, value); }
		}

		/// <summary>
		/// The Subject entry within the Metadata.  This corresponds to the dc:description entry.
		/// </summary>
		[Category("Settings"), Description("The Subject entry within the Metadata. This corresponds to the dc:description entry.")]
		public string InfoSubject
		{
			get { return GetInfo(PdfName.Subject); }
			set { SetInfo(PdfName.Subject, value); }
		}

		/// <summary>
		/// The Keywords entry within the Metadata.  This corresponds to the pdf:Keywords entry.
		/// </summary>
		[Category("Settings"), Description("The Keywords entry within the Metadata. This corresponds to the pdf:Keywords entry.")]
		public string InfoKeywords
		{
			get { return GetInfo(PdfName.Keywords); }
			set { SetInfo(PdfName.Keywords, value); }
		}
		
		/// <summary>
		/// The Creator entry within the Metadata.  This corresponds to the xmp:CreatorTool entry.
		/// </summary>
		[Category("Settings"), Description("The Creator entry within the Metadata. This corresponds to the xmp:CreatorTool entry.")]
		public string InfoCreator 
		{
			get { return GetInfo(PdfName.Creator); }
			set { SetInfo(PdfName.Creator, value); }
		}

		/// <summary>
		/// The Producer entry within the Metadata.  This corresponds to the pdf:Producer entry.
		/// </summary>
		[Category("Settings"), Description("The Producer entry within the Metadata. This corresponds to the pdf:Producer entry.")]
		public string InfoProducer
		{
			get { return GetInfo(PdfName.Producer); }
			set { SetInfo(PdfName.Producer, value); }
		}

		/// <summary>
		/// The CreationDate entry within the Metadata.  This corresponds to the xmp:CreateDate entry.
		/// </summary>
		[Category("Settings"), Description("The CreationDate entry within the Metadata. This corresponds to the xmp:CreateDate entry.")]
		public string InfoCreationDate 
		{ 
			// Dates are passed as strings, and these members apply no parsing or validation.
			get { return GetInfo(PdfName.CreationDate); }
			set { SetInfo(PdfName.CreationDate, value); }
		}

		/// <summary>
		/// The ModDate entry within the Metadata.  This corresponds to the xmp:ModifyDate entry.
		/// </summary>
		[Category("Settings"), Description("The ModDate entry within the Metadata. This corresponds to the xmp:ModifyDate entry.")]
		public string InfoModDate 
		{ 
			get { return GetInfo(PdfName.ModDate); }
			set { SetInfo(PdfName.ModDate, value); }
		}
	}
}
