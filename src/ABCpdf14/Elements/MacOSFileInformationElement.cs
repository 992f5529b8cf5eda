using System;
using System.Diagnostics;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Elements
{
	/// <summary>
	/// A PDF Macos File Information Element.
	/// </summary>

	public class MacOSFileInformationElement : Element
	{
		#region Fields

		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected StreamElement mEntryResFork;
		
		#endregion
		
		#region Constructors

		// Construction

/// <summary>
/// Initializes a new instance of the <see cref="MacOSFileInformationElement"/> class.
/// </summary>

		public MacOSFileInformationElement() {}

/// <summary>
/// Initializes a new instance of the <see cref="MacOSFileInformationElement"/> class.
/// </summary>
/// <param name="atom"><para>An <see cref="Atom"/> containing the element.</para></param>
/// <param name="host"><para>An <see cref="IndirectObject"/> host for the element.</para></param>

		public MacOSFileInformationElement(Atom atom, IndirectObject host) : this() {
			if(!Assign(atom,host)) throw new ArgumentException("atom");
		}

/// <summary>
/// Initializes a new instance of the <see cref="MacOSFileInformationElement"/> class.
/// </summary>
/// <param name="obj"><para>An indirect object containing the element.</para></param>

		public MacOSFileInformationElement(IndirectObject obj) : this() {
			if(!Assign(obj)) throw new ArgumentException("obj");
		}

/// <summary>
/// Initializes a new instance of the <see cref="MacOSFileInformationElement"/> class.
/// </summary>
/// <param name="relation"><para>An element with the same host as the new element.</para></param>
/// <param name="options"><para>Determines if the element is direct or indirect.</para></param>

		public MacOSFileInformationElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
			if(options == CreationOptions.Indirect) Indirect = true;
			if(options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}

		#endregion

		#region Public Methods

		/// <summary>
		/// Assigns element from atom and host.
		/// </summary>
		/// <returns><c>true</c> if assignment was successful.</returns>

		public override bool Assign(Atom atom, IndirectObject host) => base.Assign(atom,host) && Atom is DictAtom;

		/// <summary>
		/// Creates a deep copy of this element.
		/// </summary>
		/// <returns>A new <see cref="MacOSFileInformationElement"/> containing the result.</returns>

		public override object Clone() => Element.Clone<MacOSFileInformationElement>(this,Indirect);

		/// <summary>
		/// Gets the PDF version required for a specific entry.
		/// </summary>
		/// <param name="entry">The entry key.</param>
		/// <returns>Returns the base PDF version required for the entry.</returns>

		public override PDFVersion GetEntryVersion(string entry) {

			PDFVersion ver = base.GetEntryVersion(entry);
			// Every entry, including those answered by the base class, is flagged PDF20Deprecated
			// in addition to its version.
			if(ver != PDFVersion.None) return ver | PDFVersion.PDF20Deprecated;

			switch(entry) {
				case "Subtype": return PDFVersion.PDF10 | PDFVersion.PDF20Deprecated;
				case "Creator": return PDFVersion.PDF10 | PDFVersion.PDF20Deprecated;
				case "ResFork": return PDFVersion.PDF10 | PDFVersion.PDF20Deprecated;
			}

			return PDFVersion.None;
		}
		
		/// <summary>
		/// Checks the validity of this element.
		/// </summary>
		/// <param name="validation">A <see cref="Validation"/> recording validation data.</param>

		public override void Validate(Validation validation) {
			try {

				if(!validation.Start(this)) return;
				base.Validate(validation);

				ValidationContext = validation;

				validation.Start("Subtype");
				// Subtype and Creator are read only so a non-numeric value is caught and reported
				// through the catch block.
				int? subtype = EntrySubtype;
				
				validation.Start("Creator");
				int? creator = EntryCreator;
				
				validation.Start("ResFork");
				StreamElement resFork = EntryResFork;
				if(resFork != null) {
					// ResFork must be an indirect stream; a direct one is reported, yet its
					// contents are still validated.
					if(resFork.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject();
					resFork.Validate(validation);
				}
				
			} // try
			catch(Exception ex) {
				validation.ReportException(this,ex);
			}
			finally {
				ValidationContext = null;
				validation.Finish(this);
			}
			
		} // Validate
		
		#endregion

		#region Entries

		/// <summary>
		/// Gets or sets a type code that determines the format of the Macintosh resource fork contained in the stream.
		/// </summary>

		public int? EntrySubtype
			{ get { return GetNum("Subtype"); } set { SetNum("Subtype",value); } }

		/// <summary>
		/// Gets or sets the creator type code associated with the file.
		/// </summary>

		public int? EntryCreator
			{ get { return GetNum("Creator"); } set { SetNum("Creator",value); } }

		/// <summary>
		/// Gets or sets a stream containing binary contents of the file's Macintosh resource fork, if it has one.
		/// </summary>

		public StreamElement EntryResFork {
			// The true argument reads and writes ResFork as an indirect reference, matching the
			// indirect check during validation.
			get { return mEntryResFork ?? (mEntryResFork = GetElement<StreamElement>("ResFork",true)); }
			set { mEntryResFork = SetElement("ResFork",true,null,value); }
		}

		#endregion

		#region Internals

		/// <summary>
		/// Clears any internal cache, freeing memory and resource handles.
		/// Data will be loaded again as needed.
		/// </summary>

		override public void ClearCache() {
			base.ClearCache();
			// The cached stream is dropped so the next read resolves ResFork from the dictionary
			// again.
			mEntryResFork = null;
		}
		
		#endregion
		
	}
}
