using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;
using WebAlvetor.ABCpdf12.Internal;

namespace WebAlvetor.ABCpdf12.Elements
{	
	/// <summary>
	/// PDF Embedded Go-To Action Dictionary Element
	/// </summary>
	public class EmbeddedGoToActionElement : ActionElement
	{
		#region Shadow Object References
		// skip parsing if reference hasn't changed
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected FileSpecificationElement mEntryF;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected Element mEntryD;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected TargetElement mEntryT;

		#endregion
	
		#region Constructors & Destructor
		/// <summary>
		/// Class default constructor.
		/// </summary>
			public EmbeddedGoToActionElement() : base()
		{
		}

		/// <summary>
		/// Class constructor.
		/// </summary>
		/// <param name="atom">The atom containing the element data</param>
		/// <param name="host">The IndirectObject host</param>
		public EmbeddedGoToActionElement(Atom atom, IndirectObject host) : this()
		{
			// Assign comes from the action base, so action-level type checks apply before this
			// throws.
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
		public EmbeddedGoToActionElement(IndirectObject obj) : this()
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
		public EmbeddedGoToActionElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{ 
			if(options==CreationOptions.Indirect) { Indirect = true; }
			if(options==CreationOptions.Direct) { Indirect = false; }
			Create(relation.Host);
		}
		
		#endregion

		#region Methods
		/// <summary>
		/// Clone the element.
		/// </summary>
		/// <returns>The cloned element</returns>
		public override Object Clone()
		{
			return Element.Clone<EmbeddedGoToActionElement>(this, Indirect);
		}

		/// <summary>
		/// Get entries required to pass validation.
		/// </summary>
		/// <returns>Required entries</returns>
		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			// S and D are added on top of whatever the action base requires.
			entries.AddRange(new string[] { WebAlvetor.ABCpdf12.Names.S, WebAlvetor.ABCpdf12.Names.D, });
		}

		/// <summary>
		/// The minimum PDF version required to support entry.
		/// </summary>
		/// <param name="entry">Entry</param>
		/// <returns>The minimum PDF version</returns>
		public override PDFVersion GetEntryVersion(string entry)
		{
			// Entries known to the action base win; only GoToE-specific names reach the switch.
			PDFVersion version = base.GetEntryVersion(entry);
			if(version!=PDFVersion.Unknown) { return version; }
		

			switch(entry)
			{
			case WebAlvetor.ABCpdf12.Names.S: version = PDFVersion.PDF10; break;
			case WebAlvetor.ABCpdf12.Names.F: version = PDFVersion.PDF10; break;
			case WebAlvetor.ABCpdf12.Names.D: version = PDFVersion.PDF10; break;
			case WebAlvetor.ABCpdf12.Names.NewWindow: version = PDFVersion.PDF10; break;
			case WebAlvetor.ABCpdf12.Names.T: version = PDFVersion.PDF10; break;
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

				string str;
				validation.Start(WebAlvetor.ABCpdf12.Names.S);
					str = EntryS;
					// S is both required and fixed: absence and any value other than GoToE are
					// reported separately.
					if(str==null)
					{
						validation.ReportMissingRequiredEntry();
					}
					if(str!=null && str!=WebAlvetor.ABCpdf12.Names.GoToE)
					{
						 validation.ReportIncorrectEntryValue(str); 
					}
				validation.Start(WebAlvetor.ABCpdf12.Names.F);
					if(EntryF!=null) { EntryF.Validate(validation); }
				validation.Start(WebAlvetor.ABCpdf12.Names.D);
					Element destinationElement = EntryD;
					// Named and string destinations are read only to touch the atom; neither value
					// is checked further here.
					if(destinationElement!=null && destinationElement.Atom is NameAtom)
					{
                        string tempValue = ((NameAtom)destinationElement.Atom).Text;
					}
					if(destinationElement!=null && destinationElement.Atom is StringAtom)
					{
                        string tempValue = ((StringAtom)destinationElement.Atom).Text;
					}
					// Every destination form, including plain names and strings, is passed to the
					// generic Validate.
					if(destinationElement!=null && destinationElement!=null) { destinationElement.Validate(validation); }
				validation.Start(WebAlvetor.ABCpdf12.Names.NewWindow);
					bool? newWindowValue = EntryNewWindow;
				validation.Start(WebAlvetor.ABCpdf12.Names.T);
					if(EntryT!=null) { EntryT.Validate(validation); }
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
		/// [Optional] A file specification (see 7.11 (“File Specifications”)) giving the location of the file containing the destination. If this entry is absent, the destination shall be in the current file.
		/// </summary>
		public FileSpecificationElement EntryF
		{
			get { 
				// F uses the file specification factory so that either a string or a dictionary
				// form yields an element.
				if (this.mEntryF == null) { this.mEntryF = base.GetElement<FileSpecificationElement>(WebAlvetor.ABCpdf12.Names.F, /*must*/ false, ElementFactories.FileSpecificationFactory); }
				return mEntryF;
			}
			set {
				this.mEntryF = base.SetElement<FileSpecificationElement>(WebAlvetor.ABCpdf12.Names.F, /*must*/ false, ElementFactories.FileSpecificationFactory, value);
			}
		}
		
		/// <summary>
		/// [Optional] A destination (see 8.2.1 (“Destinations”)) in the file specified by F. See below for further discussion.
		/// </summary>
		public Element EntryD
		{
			get { 
				if (this.mEntryD == null) {
				    // The raw atom is kept so a named or string destination stays bound to the
				    // original, possibly indirect, reference.
				    WebAlvetor.ABCpdf12.Atoms.Atom prev_atom = DictAtom[WebAlvetor.ABCpdf12.Names.D];
						// Resolving follows an indirect reference to decide the form; a missing D
						// resolves to null and leaves the shadow null.
						WebAlvetor.ABCpdf12.Atoms.Atom atom = Host.Resolve(prev_atom);
						if (atom != null)
						{
							if (atom is WebAlvetor.ABCpdf12.Atoms.NameAtom) { this.mEntryD = new Element(prev_atom, Host); }
							else if (atom is WebAlvetor.ABCpdf12.Atoms.StringAtom) { this.mEntryD = new Element(prev_atom, Host); }
							else { this.mEntryD = base.GetElement<DestinationElement>(WebAlvetor.ABCpdf12.Names.D, /*must*/ false, ElementFactories.AutodetectFactory); }
						}
				}
				return mEntryD;
			}
			set {
				// Name and string values are stored as plain elements, keeping the D entry in the
				// same form it was given.
				if (value != null && value.Atom is WebAlvetor.ABCpdf12.Atoms.NameAtom) {
					this.mEntryD = base.SetElement<Element>(WebAlvetor.ABCpdf12.Names.D, /*must*/ false, ElementFactories.AutodetectFactory, value);
				}
				else if (value != null && value.Atom is WebAlvetor.ABCpdf12.Atoms.StringAtom) {
					this.mEntryD = base.SetElement<Element>(WebAlvetor.ABCpdf12.Names.D, /*must*/ false, ElementFactories.AutodetectFactory, value);
				}
				else if (value is DestinationElement) {
					this.mEntryD = base.SetElement<DestinationElement>(WebAlvetor.ABCpdf12.Names.D, /*must*/ false, ElementFactories.AutodetectFactory, value as DestinationElement);
				}
				else if (value != null) {
					this.mEntryD = base.SetElement<Element>(WebAlvetor.ABCpdf12.Names.D, /*must*/ false, ElementFactories.AutodetectFactory, value);
				}
				else {
					// Null removes the D entry and clears the shadow.
					this.mEntryD = base.SetElement<Element>(WebAlvetor.ABCpdf12.Names.D, /*must*/ false, null, (Element)null);
				}
			}
		}
		
		/// <summary>
		/// [Optional] A flag specifying whether to open the destination document in a new window. If this flag is false, the destination document shall replace the current document in the same window.If this entry is absent, the viewer application may behave as determined by (see H.26)
		/// </summary>
		public bool? EntryNewWindow
		{
			get { return GetBool(WebAlvetor.ABCpdf12.Names.NewWindow); }
			set { SetBool(WebAlvetor.ABCpdf12.Names.NewWindow, value); }
		}
		
		/// <summary>
		/// [Optional] A target dictionary specifying the node of a portfolio where the destination is to be displayed.
		/// </summary>
		public TargetElement EntryT
		{
			get { 
				if (this.mEntryT == null) { this.mEntryT = base.GetElement<TargetElement>(WebAlvetor.ABCpdf12.Names.T, /*must*/ false, null); }
				return mEntryT;
			}
			set {
				// T is a target dictionary; setting it through SetElement keeps the shadow in step
				// with the stored entry.
				this.mEntryT = base.SetElement<TargetElement>(WebAlvetor.ABCpdf12.Names.T, /*must*/ false, null, value);
			}
		}
		#endregion

		#region Cache
		/// <summary>
		/// Clear element cache.
		/// </summary>
		public override void ClearCache()
		{
			base.ClearCache();

			// shadows
			mEntryF = null;
			// D must be cleared too, because its getter picks a form from the atom only when the
			// shadow is null.
			mEntryD = null;
			mEntryT = null;
		}
		#endregion
	}
}
