using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;
using WebAlvetor.ABCpdf12.Internal;

namespace WebAlvetor.ABCpdf12.Elements
{	
	/// <summary>
	/// PDF Embedded Font Stream Dictionary Element
	/// </summary>
	public partial class EmbeddedFontStreamElement : Element
	{
		#region Constructors & Destructor
		/// <summary>
		/// Class default constructor.
		/// </summary>
		public EmbeddedFontStreamElement() : base()
		{
			// Font programs are streams, so they default to indirect objects.
			Indirect = true;
		}

		/// <summary>
		/// Class constructor.
		/// </summary>
		/// <param name="atom">The atom containing the element data</param>
		/// <param name="host">The IndirectObject host</param>
		public EmbeddedFontStreamElement(Atom atom, IndirectObject host) : this()
		{
			if(!Assign(atom, host)) {
				throw new System.ArgumentException("Unable to assign object to element");
			}
		}

		/// <summary>
		/// Class constructor.
		/// </summary>
		/// <param name="obj">
		/// The IndirectObject host, which must contain a valid, not null, Atom.
		/// </param>
		public EmbeddedFontStreamElement(IndirectObject obj) : this()
		{
			if(!Assign(obj)) {
				throw new System.ArgumentException("Unable to assign object to element");
			}
		}

		/// <summary>
		/// Class constructor.
		/// </summary>
		/// <param name="relation">The initializing Element uses the relation element's host as its constructor host</param>
		/// <param name="options">Element creation options</param>
		public EmbeddedFontStreamElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{ 
			if(options==CreationOptions.Indirect) { Indirect = true; }
			if(options==CreationOptions.Direct) { Indirect = false; }
			Create(relation.Host);
		}

		/// <summary>
		/// A new font stream always starts as an empty stream object in the host's document.
		/// </summary>
		protected override void Create(IndirectObject host)
		{
			// new content stream
			Assign(new StreamObject(host.Soup));
		}
		
		#endregion

		#region Methods
		/// <summary>
		/// Set the element atom.
		/// </summary>
		/// <param name="atom">The atom containing the element data</param>
		/// <param name="host">The IndirectObject host</param>
		public override bool Assign(Atom atom, IndirectObject host)
		{
			// Rejected unless hosted by a stream object, since font data lives in the stream body.
			return (base.Assign(atom, host) && Object is StreamObject);
		}
		/// <summary>
		/// Clone the element.
		/// </summary>
		/// <returns>The cloned element</returns>
		public override Object Clone()
		{
			return Element.Clone<EmbeddedFontStreamElement>(this, Indirect);
		}

		/// <summary>
		/// Get entries required to pass validation.
		/// </summary>
		/// <returns>Required entries</returns>
		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			// All four are listed as required for validation, although which length entries apply
			// depends on the font format.
			entries.AddRange(new string[] { WebAlvetor.ABCpdf12.Names.Length1, WebAlvetor.ABCpdf12.Names.Length2, WebAlvetor.ABCpdf12.Names.Length3, WebAlvetor.ABCpdf12.Names.Subtype, });
		}

		/// <summary>
		/// The minimum PDF version required to support entry.
		/// </summary>
		/// <param name="entry">Entry</param>
		/// <returns>The minimum PDF version</returns>
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion version = base.GetEntryVersion(entry);
			if(version!=PDFVersion.Unknown) { return version; }
		
			// The stream element answers common stream entries first, so only font-specific names
			// fall through to the switch.
			StreamElement streamElement = StreamElement;
			if(streamElement!=null)
			{
				version = streamElement.GetEntryVersion(entry);
				if(version!=PDFVersion.Unknown) { return version; }
			}

			switch(entry)
			{
			case WebAlvetor.ABCpdf12.Names.Length1: version = PDFVersion.PDF10; break;
			case WebAlvetor.ABCpdf12.Names.Length2: version = PDFVersion.PDF10; break;
			case WebAlvetor.ABCpdf12.Names.Length3: version = PDFVersion.PDF10; break;
			// Subtype needs PDF 1.2 and Metadata 1.4, so using them raises the document's minimum
			// version.
			case WebAlvetor.ABCpdf12.Names.Subtype: version = PDFVersion.PDF12; break;
			case WebAlvetor.ABCpdf12.Names.Metadata: version = PDFVersion.PDF14; break;
			}

			return version;
		}
		/// <summary>
		/// Validate the element.
		/// </summary>
		/// <param name="validation">The validation state.</param>
		public override void Validate(Validation validation) 
		{
			try
			{ 
				if(!validation.Start(this)) return;
				base.Validate(validation);
				ValidationContext = validation;

				StreamElement streamElement = StreamElement;
				if(streamElement!=null)
				{
					streamElement.Validate(validation); 
				}
				// No stream means no font program, reported as a missing required entry.
				if(streamElement==null)
				{
					validation.ReportMissingRequiredEntry();
				}

				string str;
				validation.Start(WebAlvetor.ABCpdf12.Names.Length1);
					int? length1Value = EntryLength1;
				validation.Start(WebAlvetor.ABCpdf12.Names.Length2);
					int? length2Value = EntryLength2;
				validation.Start(WebAlvetor.ABCpdf12.Names.Length3);
					int? length3Value = EntryLength3;
				validation.Start(WebAlvetor.ABCpdf12.Names.Subtype);
					str = EntrySubtype;
					// Only Type1C, CIDFontType0C and OpenType are accepted; an absent Subtype is
					// not flagged here.
					if(str!=null && str!=WebAlvetor.ABCpdf12.Names.Type1C && str!=WebAlvetor.ABCpdf12.Names.CIDFontType0C && str!=WebAlvetor.ABCpdf12.Names.OpenType)
					{
						validation.ReportIncorrectEntryValue(str);
					}
				validation.Start(WebAlvetor.ABCpdf12.Names.Metadata);
					MetadataStreamElement metadataElement = EntryMetadata;
					if(metadataElement!=null)
					{
						// Metadata must be an indirect stream; a direct one is reported but still
						// validated.
						if(metadataElement.Ref==null && ValidationContext!=null) { ValidationContext.ReportNotIndirectObject(); }
						metadataElement.Validate(validation); 
					}
			}
			catch(Exception exception) 
			{
				validation.ReportException(this, exception);
			}
			finally 
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}

		#endregion

		#region Fields

		/// <summary>
		/// [Optional] The optional content stream, if available.
		/// </summary>
		public StreamElement StreamElement 
		{
			get { return GetStreamElement(); }
		}
		
		// Dictionary
		
		/// <summary>
		/// [Required] The length in bytes of the clear-text portion of the Type 1 font program (see 7.4 (“Filters”)) after it has been decoded using the filters specified by the stream’s Filter entry, if any (see applicable notes at the end of 9.9 (“Embedded Font Programs”)).
		/// </summary>
		public int? EntryLength1
		{
			get { return GetNum(WebAlvetor.ABCpdf12.Names.Length1); }
			set { SetNum(WebAlvetor.ABCpdf12.Names.Length1, value); }
		}
		
		/// <summary>
		/// [Required] The length in bytes of the encrypted portion of the Type 1 font program(see 7.4 (“Filters”)) after it has been decoded using the filters specified by the Filter entry, if any.
		/// </summary>
		public int? EntryLength2
		{
			get { return GetNum(WebAlvetor.ABCpdf12.Names.Length2); }
			set { SetNum(WebAlvetor.ABCpdf12.Names.Length2, value); }
		}
		
		/// <summary>
		/// [Required] The length in bytes of the fixed-content portion of the Type 1 font program (see 7.4 (“Filters”)) after it has been decoded using the filters specified by the Filter entry, if any.
		/// </summary>
		public int? EntryLength3
		{
			get { return GetNum(WebAlvetor.ABCpdf12.Names.Length3); }
			set { SetNum(WebAlvetor.ABCpdf12.Names.Length3, value); }
		}
		
		/// <summary>
		/// [Required; PDF 1.2] A name that specifies the format of the embedded font program.
		/// </summary>
		public string EntrySubtype
		{
			get { return GetName(WebAlvetor.ABCpdf12.Names.Subtype); }
			set { SetName(WebAlvetor.ABCpdf12.Names.Subtype, value); }
		}
		#endregion

		#region Cache
		/// <summary>
		/// Clear element cache.
		/// </summary>
		public override void ClearCache()
		{
			base.ClearCache();
		}
		#endregion
	}
}
