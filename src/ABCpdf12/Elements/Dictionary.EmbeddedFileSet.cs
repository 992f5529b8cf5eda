using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;
using WebAlvetor.ABCpdf12.Internal;

namespace WebAlvetor.ABCpdf12.Elements
{	
	/// <summary>
	/// PDF Embedded File Set Dictionary Element
	/// </summary>
	public class EmbeddedFileSetElement : Element
	{
		#region Shadow Object References
		// skip parsing if reference hasn't changed
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected EmbeddedFileStreamElement mEntryF;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected EmbeddedFileStreamElement mEntryUF;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected EmbeddedFileStreamElement mEntryDOS;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected EmbeddedFileStreamElement mEntryMac;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected EmbeddedFileStreamElement mEntryUnix;

		#endregion
	
		#region Constructors & Destructor
		/// <summary>
		/// Class default constructor.
		/// </summary>
			public EmbeddedFileSetElement() : base()
		{
		}

		/// <summary>
		/// Class constructor.
		/// </summary>
		/// <param name="atom">The atom containing the element data</param>
		/// <param name="host">The IndirectObject host</param>
		public EmbeddedFileSetElement(Atom atom, IndirectObject host) : this()
		{
			// A non-dictionary atom is rejected here by throwing, instead of leaving a
			// half-assigned element.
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
		public EmbeddedFileSetElement(IndirectObject obj) : this()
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
		public EmbeddedFileSetElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{ 
			if(options==CreationOptions.Indirect) { Indirect = true; }
			if(options==CreationOptions.Direct) { Indirect = false; }
			Create(relation.Host);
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
			// Only dictionary atoms are accepted; each variant entry is itself a stream held by
			// reference.
			return (base.Assign(atom, host) && Atom is DictAtom);
		}
		/// <summary>
		/// Clone the element.
		/// </summary>
		/// <returns>The cloned element</returns>
		public override Object Clone()
		{
			return Element.Clone<EmbeddedFileSetElement>(this, Indirect);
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
		

			switch(entry)
			{
			case WebAlvetor.ABCpdf12.Names.F: version = PDFVersion.PDF13; break;
			// UF alone needs PDF 1.7, so writing it raises the minimum version of the document.
			case WebAlvetor.ABCpdf12.Names.UF: version = PDFVersion.PDF17; break;
			// DOS, Mac and Unix carry three flags: introduced in 1.3, obsolescent in 1.7 and
			// deprecated in 2.0.
			case WebAlvetor.ABCpdf12.Names.DOS: version = PDFVersion.PDF13 | PDFVersion.PDF17Obsolescent | PDFVersion.PDF20Deprecated; break;
			case WebAlvetor.ABCpdf12.Names.Mac: version = PDFVersion.PDF13 | PDFVersion.PDF17Obsolescent | PDFVersion.PDF20Deprecated; break;
			case WebAlvetor.ABCpdf12.Names.Unix: version = PDFVersion.PDF13 | PDFVersion.PDF17Obsolescent | PDFVersion.PDF20Deprecated; break;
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

				// The five variants follow the same pattern, so a change to one check should be
				// made to all of them.
				validation.Start(WebAlvetor.ABCpdf12.Names.F);
				EmbeddedFileStreamElement fElement = EntryF;
				if(fElement!=null)
				{
					// Each file stream must be an indirect object; a direct stream has no Ref and
					// is reported, but is still validated below.
					if(fElement.Ref==null && ValidationContext!=null) { ValidationContext.ReportNotIndirectObject(); }
					fElement.Validate(validation);
				}
				validation.Start(WebAlvetor.ABCpdf12.Names.UF);
				EmbeddedFileStreamElement ufElement = EntryUF;
				if(ufElement!=null)
				{
					if(ufElement.Ref==null && ValidationContext!=null) { ValidationContext.ReportNotIndirectObject(); }
					ufElement.Validate(validation);
				}
				validation.Start(WebAlvetor.ABCpdf12.Names.DOS);
				EmbeddedFileStreamElement dosElement = EntryDOS;
				if(dosElement!=null)
				{
					if(dosElement.Ref==null && ValidationContext!=null) { ValidationContext.ReportNotIndirectObject(); }
					dosElement.Validate(validation);
				}
				validation.Start(WebAlvetor.ABCpdf12.Names.Mac);
				EmbeddedFileStreamElement macElement = EntryMac;
				if(macElement!=null)
				{
					if(macElement.Ref==null && ValidationContext!=null) { ValidationContext.ReportNotIndirectObject(); }
					macElement.Validate(validation);
				}
				validation.Start(WebAlvetor.ABCpdf12.Names.Unix);
				EmbeddedFileStreamElement unixElement = EntryUnix;
				if(unixElement!=null)
				{
					if(unixElement.Ref==null && ValidationContext!=null) { ValidationContext.ReportNotIndirectObject(); }
					unixElement.Validate(validation);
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

		// Dictionary

		/// <summary>
		/// [Optional] An embedded file stream containing from either the host operating system or a default for non-specific systems
		/// </summary>
		public EmbeddedFileStreamElement EntryF
		{
			get { 
				// The must flag is true for every variant here, unlike the parameter dictionary,
				// which asks for the stream to be held by reference.
				if (this.mEntryF == null) { this.mEntryF = base.GetElement<EmbeddedFileStreamElement>(WebAlvetor.ABCpdf12.Names.F, /*must*/ true, null); }
				return mEntryF;
			}
			set {
				// The returned element, not the value passed in, becomes the shadow, since
				// SetElement may wrap or copy it.
				this.mEntryF = base.SetElement<EmbeddedFileStreamElement>(WebAlvetor.ABCpdf12.Names.F, /*must*/ true, null, value);
			}
		}
		
		/// <summary>
		/// [Optional, PDF 1.7] An embedded file stream that shall contain the same data as the F entry additionally containing a UFs entry
		/// </summary>
		public EmbeddedFileStreamElement EntryUF
		{
			get { 
				if (this.mEntryUF == null) { this.mEntryUF = base.GetElement<EmbeddedFileStreamElement>(WebAlvetor.ABCpdf12.Names.UF, /*must*/ true, null); }
				return mEntryUF;
			}
			set {
				this.mEntryUF = base.SetElement<EmbeddedFileStreamElement>(WebAlvetor.ABCpdf12.Names.UF, /*must*/ true, null, value);
			}
		}
		
		/// <summary>
		/// [Optional, deprecated in PDF 2.0] An embedded file stream for the DOS operating system
		/// </summary>
		public EmbeddedFileStreamElement EntryDOS
		{
			get { 
				if (this.mEntryDOS == null) { this.mEntryDOS = base.GetElement<EmbeddedFileStreamElement>(WebAlvetor.ABCpdf12.Names.DOS, /*must*/ true, null); }
				return mEntryDOS;
			}
			set {
				this.mEntryDOS = base.SetElement<EmbeddedFileStreamElement>(WebAlvetor.ABCpdf12.Names.DOS, /*must*/ true, null, value);
			}
		}
		
		/// <summary>
		/// [Optional, deprecated in PDF 2.0] An embedded file stream for Mac OS
		/// </summary>
		public EmbeddedFileStreamElement EntryMac
		{
			get { 
				if (this.mEntryMac == null) { this.mEntryMac = base.GetElement<EmbeddedFileStreamElement>(WebAlvetor.ABCpdf12.Names.Mac, /*must*/ true, null); }
				return mEntryMac;
			}
			set {
				this.mEntryMac = base.SetElement<EmbeddedFileStreamElement>(WebAlvetor.ABCpdf12.Names.Mac, /*must*/ true, null, value);
			}
		}
		
		/// <summary>
		/// [Optional, deprecated in PDF 2.0] An embedded file stream for UNIX
		/// </summary>
		public EmbeddedFileStreamElement EntryUnix
		{
			get { 
				if (this.mEntryUnix == null) { this.mEntryUnix = base.GetElement<EmbeddedFileStreamElement>(WebAlvetor.ABCpdf12.Names.Unix, /*must*/ true, null); }
				return mEntryUnix;
			}
			set {
				this.mEntryUnix = base.SetElement<EmbeddedFileStreamElement>(WebAlvetor.ABCpdf12.Names.Unix, /*must*/ true, null, value);
			}
		}
		#endregion

		#region Cache
		/// <summary>
		/// Clear element cache.
		/// </summary>
		public override void ClearCache()
		{
			// All five shadows are cleared; a new variant entry needs its own line here or it will
			// outlive a reload.
			base.ClearCache();

			// shadows
			mEntryF = null;
			mEntryUF = null;
			mEntryDOS = null;
			mEntryMac = null;
			mEntryUnix = null;
		}
		#endregion
	}
}
