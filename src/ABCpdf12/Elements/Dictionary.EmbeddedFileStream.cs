using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;
using WebAlvetor.ABCpdf12.Internal;

namespace WebAlvetor.ABCpdf12.Elements
{	
	/// <summary>
	/// PDF Embedded File Stream Dictionary Element
	/// </summary>
	public class EmbeddedFileStreamElement : Element
	{
		#region Shadow Object References
		// skip parsing if reference hasn't changed
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected EmbeddedFileParameterElement mEntryParams;

		#endregion
	
		#region Constructors & Destructor
		/// <summary>
		/// Class default constructor.
		/// </summary>
		public EmbeddedFileStreamElement() : base()
		{
			// Embedded file streams default to indirect because a PDF stream cannot be stored as a
			// direct object.
			Indirect = true;
		}

		/// <summary>
		/// Class constructor.
		/// </summary>
		/// <param name="atom">The atom containing the element data</param>
		/// <param name="host">The IndirectObject host</param>
		public EmbeddedFileStreamElement(Atom atom, IndirectObject host) : this()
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
		public EmbeddedFileStreamElement(IndirectObject obj) : this()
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
		public EmbeddedFileStreamElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{ 
			if(options==CreationOptions.Indirect) { Indirect = true; }
			if(options==CreationOptions.Direct) { Indirect = false; }
			Create(relation.Host);
		}

		/// <summary>
		/// Replaces the base creation so a new element always gets its own stream object in the
		/// same document as the host.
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
			// Tests the host object, not the atom: the element must live in a stream object to
			// hold file data.
			return (base.Assign(atom, host) && Object is StreamObject);
		}
		/// <summary>
		/// Clone the element.
		/// </summary>
		/// <returns>The cloned element</returns>
		public override Object Clone()
		{
			return Element.Clone<EmbeddedFileStreamElement>(this, Indirect);
		}

		/// <summary>
		/// Get entries required to pass validation.
		/// </summary>
		/// <returns>Required entries</returns>
		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			// EncryptionRevision is optional, like the getter treats it, so it is not listed as
			// required.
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
		
			// Stream-level entries such as Length or Filter are resolved by the stream element
			// before this dictionary's own switch.
			StreamElement streamElement = StreamElement;
			if(streamElement!=null)
			{
				version = streamElement.GetEntryVersion(entry);
				if(version!=PDFVersion.Unknown) { return version; }
			}

			switch(entry)
			{
			case WebAlvetor.ABCpdf12.Names.Type: version = PDFVersion.PDF10; break;
			case WebAlvetor.ABCpdf12.Names.Subtype: version = PDFVersion.PDF10; break;
			case WebAlvetor.ABCpdf12.Names.Params: version = PDFVersion.PDF10; break;
			case WebAlvetor.ABCpdf12.Names.EncryptionRevision: version = PDFVersion.PDF14 | PDFVersion.PDF20Deprecated; break;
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
				// A missing stream is reported as a missing required entry, since without it there
				// is no file data.
				if(streamElement==null)
				{
					validation.ReportMissingRequiredEntry();
				}

				string str;
				validation.Start(WebAlvetor.ABCpdf12.Names.Type);
					str = EntryType;
					// Type may be absent; only a present value other than EmbeddedFile is flagged.
					if(str!=null && str!=WebAlvetor.ABCpdf12.Names.EmbeddedFile)
					{
						validation.ReportIncorrectEntryValue(str);
					}
				validation.Start(WebAlvetor.ABCpdf12.Names.Subtype);
					str = EntrySubtype;
				validation.Start(WebAlvetor.ABCpdf12.Names.Params);
					// EntryParams is read twice; the second read hits the cached shadow unless the
					// entry is absent.
					if(EntryParams!=null) { EntryParams.Validate(validation); }
				validation.Start(WebAlvetor.ABCpdf12.Names.EncryptionRevision);
					int? encryptionRevisionValue = EntryEncryptionRevision;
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
		/// [Optional] The type of variable-data object (Must be EmbeddedFile)
		/// </summary>
		public string EntryType
		{
			get { return GetName(WebAlvetor.ABCpdf12.Names.Type); }
			set { SetName(WebAlvetor.ABCpdf12.Names.Type, value); }
		}
		
		/// <summary>
		/// [Optional] A name, according to MIME standards, providing an appropriate description for the embedded file
		/// </summary>
		public string EntrySubtype
		{
			get { return GetName(WebAlvetor.ABCpdf12.Names.Subtype); }
			set { SetName(WebAlvetor.ABCpdf12.Names.Subtype, value); }
		}
		
		/// <summary>
		/// [Optional] The optional parameter dictionary described in Table 45.
		/// </summary>
		public EmbeddedFileParameterElement EntryParams
		{
			get { 
				if (this.mEntryParams == null) { this.mEntryParams = base.GetElement<EmbeddedFileParameterElement>(WebAlvetor.ABCpdf12.Names.Params, /*must*/ false, null); }
				return mEntryParams;
			}
			set {
				this.mEntryParams = base.SetElement<EmbeddedFileParameterElement>(WebAlvetor.ABCpdf12.Names.Params, /*must*/ false, null, value);
			}
		}
		
		/// <summary>
		/// [Optional, deprecated in PDF 2.0] A code indicating the algorithm to be used in encrypting the document.
		/// </summary>
		public int? EntryEncryptionRevision
		{
			get { return GetNum(WebAlvetor.ABCpdf12.Names.EncryptionRevision); }
			set { SetNum(WebAlvetor.ABCpdf12.Names.EncryptionRevision, value); }
		}
		#endregion

		#region Cache
		/// <summary>
		/// Clear element cache.
		/// </summary>
		public override void ClearCache()
		{
			// Clearing mEntryParams forces the parameter dictionary to be reparsed on next access.
			base.ClearCache();

			// shadows
			mEntryParams = null;
		}
		#endregion
	}
}
