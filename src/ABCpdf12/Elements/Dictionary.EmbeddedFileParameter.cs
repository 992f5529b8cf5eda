using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;
using WebAlvetor.ABCpdf12.Internal;

namespace WebAlvetor.ABCpdf12.Elements
{	
	/// <summary>
	/// PDF Embedded File Parameter Dictionary Element
	/// </summary>
	public class EmbeddedFileParameterElement : Element
	{
		#region Shadow Object References
		// skip parsing if reference hasn't changed
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected MacOSFileInformationElement mEntryMac;

		#endregion
	
		#region Constructors & Destructor
		/// <summary>
		/// Class default constructor.
		/// </summary>
			public EmbeddedFileParameterElement() : base()
		{
		}

		/// <summary>
		/// Class constructor.
		/// </summary>
		/// <param name="atom">The atom containing the element data</param>
		/// <param name="host">The IndirectObject host</param>
		public EmbeddedFileParameterElement(Atom atom, IndirectObject host) : this()
		{
			// Assign returns false rather than throwing, so this constructor turns a wrong atom
			// kind into an ArgumentException.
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
		public EmbeddedFileParameterElement(IndirectObject obj) : this()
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
		public EmbeddedFileParameterElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{ 
			// Default leaves Indirect at whatever the default constructor set; only the explicit
			// options override it.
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
			// Rejects any atom that is not a dictionary, even if the base accepted it, so the
			// typed entry accessors always see a DictAtom.
			return (base.Assign(atom, host) && Atom is DictAtom);
		}
		/// <summary>
		/// Clone the element.
		/// </summary>
		/// <returns>The cloned element</returns>
		public override Object Clone()
		{
			return Element.Clone<EmbeddedFileParameterElement>(this, Indirect);
		}

		/// <summary>
		/// The minimum PDF version required to support entry.
		/// </summary>
		/// <param name="entry">Entry</param>
		/// <returns>The minimum PDF version</returns>
		public override PDFVersion GetEntryVersion(string entry)
		{
			// Base entries take precedence; the switch below is consulted only when the base
			// reports Unknown.
			PDFVersion version = base.GetEntryVersion(entry);
			if(version!=PDFVersion.Unknown) { return version; }
		

			switch(entry)
			{
			case WebAlvetor.ABCpdf12.Names.Size: version = PDFVersion.PDF10; break;
			case WebAlvetor.ABCpdf12.Names.CreationDate: version = PDFVersion.PDF10; break;
			case WebAlvetor.ABCpdf12.Names.ModDate: version = PDFVersion.PDF10; break;
			// Flags are combined, so callers must test bits rather than compare for equality; Mac
			// is valid from PDF 1.0 but marked deprecated in PDF 2.0.
			case WebAlvetor.ABCpdf12.Names.Mac: version = PDFVersion.PDF10 | PDFVersion.PDF20Deprecated; break;
			case WebAlvetor.ABCpdf12.Names.CheckSum: version = PDFVersion.PDF10; break;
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
				// Set only after Start succeeds, and cleared in finally, so accessors can report
				// problems only during this validation pass.
				ValidationContext = validation;

				string str;
				validation.Start(WebAlvetor.ABCpdf12.Names.Size);
					// Reading each entry after its Start runs the typed getter, so a value of the
					// wrong type is reported against that entry name.
					int? sizeValue = EntrySize;
				validation.Start(WebAlvetor.ABCpdf12.Names.CreationDate);
					str = EntryCreationDate;
				validation.Start(WebAlvetor.ABCpdf12.Names.ModDate);
					str = EntryModDate;
				validation.Start(WebAlvetor.ABCpdf12.Names.Mac);
					MacOSFileInformationElement macValue = EntryMac;
					// The nested dictionary is validated in place, with findings attributed under
					// the Mac entry.
					if(macValue!=null) { macValue.Validate(validation); }
				validation.Start(WebAlvetor.ABCpdf12.Names.CheckSum);
					str = EntryCheckSum;
			}
			catch(Exception exception) 
			{
				// Any exception from a getter is reported rather than rethrown, so one bad entry
				// does not abort validation of the whole document.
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
		/// [Optional] The size of the uncompressed file data, in bytes
		/// </summary>
		public int? EntrySize
		{
			get { return GetNum(WebAlvetor.ABCpdf12.Names.Size); }
			set { SetNum(WebAlvetor.ABCpdf12.Names.Size, value); }
		}
		
		/// <summary>
		/// [Optional] The date and time when the embedded file was created
		/// </summary>
		public string EntryCreationDate
		{
			get { return GetString(WebAlvetor.ABCpdf12.Names.CreationDate); }
			set { SetString(WebAlvetor.ABCpdf12.Names.CreationDate, value); }
		}
		
		/// <summary>
		/// [Optional] The data and time when the embedded file was last modified
		/// </summary>
		public string EntryModDate
		{
			get { return GetString(WebAlvetor.ABCpdf12.Names.ModDate); }
			set { SetString(WebAlvetor.ABCpdf12.Names.ModDate, value); }
		}
		
		/// <summary>
		/// [Optional] Mac OS-specific file information dictionary related to the embedded file
		/// </summary>
		public MacOSFileInformationElement EntryMac
		{
			get { 
				// The shadow is cached on first read; a null result is not cached, so an absent
				// entry is looked up again on every read.
				if (this.mEntryMac == null) { this.mEntryMac = base.GetElement<MacOSFileInformationElement>(WebAlvetor.ABCpdf12.Names.Mac, /*must*/ false, null); }
				return mEntryMac;
			}
			set {
				// Keeps the shadow in step with what was written, so the next get does not
				// reparse.
				this.mEntryMac = base.SetElement<MacOSFileInformationElement>(WebAlvetor.ABCpdf12.Names.Mac, /*must*/ false, null, value);
			}
		}
		
		/// <summary>
		/// [Optional] A 16-byte string representing the checksum of the embedded file
		/// </summary>
		public string EntryCheckSum
		{
			get { return GetString(WebAlvetor.ABCpdf12.Names.CheckSum); }
			set { SetString(WebAlvetor.ABCpdf12.Names.CheckSum, value); }
		}
		#endregion

		#region Cache
		/// <summary>
		/// Clear element cache.
		/// </summary>
		public override void ClearCache()
		{
			// Shadows must be dropped with the base cache, otherwise they would keep pointing at
			// stale parsed objects.
			base.ClearCache();

			// shadows
			mEntryMac = null;
		}
		#endregion
	}
}
