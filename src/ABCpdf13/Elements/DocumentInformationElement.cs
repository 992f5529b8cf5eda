using System;

namespace WebAlvetor.ABCpdf13.Elements
{
	/// <summary>
	/// Class that provides access to a DocumentInformationElement element dictionary. The document information dictionary contains general information about the document. 
	/// </summary>
	public class DocumentInformationElement : Element
	{
		/// <summary>
		/// Creates a new DocumentInformationElement element.
		/// </summary>
		public DocumentInformationElement()
			: base()
		{
			// By default the information dictionary is created as an indirect object;
			// CreationOptions.Direct in the relation constructor overrides this.
			Indirect = true;
			// Entries beyond the standard ones are permitted, since this dictionary may hold
			// custom keys.
			AnyEntryOK = true;
		}

		/// <summary>
		/// Creates a DocumentInformationElement element and attaches it to the given atom.
		/// </summary>
		/// <param name="atom">The Atom to be attached to.</param>
		/// <param name="host">The IndirectObject that contains the atom.</param>
		public DocumentInformationElement(Atoms.Atom atom, Objects.IndirectObject host)
			: this()
		{
			// Chaining to this() applies the indirect and any-entry defaults before the atom is
			// attached.
			if (!Assign(atom, host)) throw new ArgumentException("Invalid DocumentInformationElement.");
		}

		/// <summary>
		/// Creates a DocumentInformationElement element wrapping the given indirect object.
		/// </summary>
		/// <param name="obj">The IndirectObject that contains an atom to be attached to.</param>
		public DocumentInformationElement(Objects.IndirectObject obj)
			: this()
		{
			if (!Assign(obj)) throw new ArgumentException("Invalid DocumentInformationElement.");
		}

		/// <summary>
		/// Creates a DocumentInformationElement element as a child of the specific element.
		/// </summary>
		/// <param name="relation">The parent element.</param>
        /// <param name="options">On or more CreationOptions to consider.</param>
		public DocumentInformationElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
            if (options == CreationOptions.Indirect) Indirect = true;
            if (options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}

		/// <summary>
		/// Attaches the element to the specified atom. Generally this method should not be used. It is provided to allow the creation of low-level elements.
		/// </summary>
		/// <param name="atom">An Atoms.Atom object to wrap.</param>
		/// <param name="host">An Objects.IndirectObject object that contains the specified atom.</param>
		/// <returns></returns>
		public override bool Assign(Atoms.Atom atom, Objects.IndirectObject host)
		{
			// Assign succeeds only when the base accepts the atom and it is a dictionary.
			return base.Assign(atom, host) && Atom is Atoms.DictAtom;
		}
		
		/// <summary>
		/// Method implements IClonable.Clone.
		/// </summary>
		/// <returns>Returns a deep copy and an indirect object valid to within the current Doc. (Implemented from IClonable.)</returns>
		public override object Clone()
		{
			return Element.Clone<DocumentInformationElement>(this, Indirect);
		}
		
		/// <summary>
		/// Returns the minimum version of PDF that will support the specified entry.
		/// </summary>
		/// <param name="entry">The entry to check.</param>
		/// <returns>The minimum version of PDF that will support the specified entry or PDFVersion.None if no particular version is required.</returns>
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion version = base.GetEntryVersion(entry);
			if (version != 0) return version;
			switch (entry)
			{
				case "Title":
					// The flag is combined with the minimum version; for example Title reports PDF
					// 1.1 and also marks the entry as deprecated in PDF 2.0.
					return PDFVersion.PDF11 | PDFVersion.PDF20Deprecated;
				case "Author":
					return PDFVersion.PDF10 | PDFVersion.PDF20Deprecated;
				case "Subject":
					return PDFVersion.PDF11 | PDFVersion.PDF20Deprecated;
				case "Keywords":
					return PDFVersion.PDF11 | PDFVersion.PDF20Deprecated;
				case "Creator":
					return PDFVersion.PDF10 | PDFVersion.PDF20Deprecated;
				case "Producer":
					return PDFVersion.PDF10 | PDFVersion.PDF20Deprecated;
				case "CreationDate":
					// CreationDate and ModDate carry no deprecation flag, unlike the other text
					// entries.
					return PDFVersion.PDF10;
				case "ModDate":
					return PDFVersion.PDF11;
				case "Trapped":
					return PDFVersion.PDF13 | PDFVersion.PDF20Deprecated;
				default:
					return version;
			}
		}
		
		/// <summary>
		/// Performs validation on the element according to the specified criteria.
		/// </summary>
		/// <param name="validation">The Validation object specifying validation criteria.</param>
		public override void Validate(Validation validation)
		{
            try
            {
                if (!validation.Start(this)) return;
                base.Validate(validation);
                ValidationContext = validation;
                {
                    validation.Start("Title");
                    // The text entries are only read, not checked, so an exception while reading
                    // one still reaches the catch and is reported.
                    string n = EntryTitle;
                }
                {
                    validation.Start("Author");
                    string n = EntryAuthor;
                }
                {
                    validation.Start("Subject");
                    string n = EntrySubject;
                }
                {
                    validation.Start("Keywords");
                    string n = EntryKeywords;
                }
                {
                    validation.Start("Creator");
                    string n = EntryCreator;
                }
                {
                    validation.Start("Producer");
                    string n = EntryProducer;
                }
                {
                    validation.Start("CreationDate");
                    string n = EntryCreationDate;
                }
                {
                    validation.Start("ModDate");
                    string n = EntryModDate;
                }
                {
                    validation.Start("Trapped");
                    string n = EntryTrapped;
                    // Trapped must be one of the three names when present; absence is allowed.
                    if (n != "True" && n != "False" && n != "Unknown" && n != null) validation.ReportIncorrectEntryValue(n);
                }
            }
            catch (Exception exception)
            {
                validation.ReportException(this, exception);
            }
            finally
            {
                // The context is always cleared and Finish always called, whatever happened in the
                // try block.
                ValidationContext = null;
                validation.Finish(this);
			}
		}

		/// <summary>
		/// The document's title. Optional.
		/// </summary>
		public string EntryTitle { get { return GetString("Title"); } set { SetString("Title", value); } }
		
		/// <summary>
		/// The name of the person who created the document. Optional.
		/// </summary>
		public string EntryAuthor { get { return GetString("Author"); } set { SetString("Author", value); } }
		
		/// <summary>
		/// The subject of the document. Optional.
		/// </summary>
		public string EntrySubject { get { return GetString("Subject"); } set { SetString("Subject", value); } }
		
		/// <summary>
		/// Keywords associated with the document. Optional.
		/// </summary>
		public string EntryKeywords { get { return GetString("Keywords"); } set { SetString("Keywords", value); } }
		
		/// <summary>
		/// If the document was converted to PDF from another format, the name of the conforming product that created the original document from which it was converted. Optional.
		/// </summary>
		public string EntryCreator { get { return GetString("Creator"); } set { SetString("Creator", value); } }
		
		/// <summary>
		/// If the document was converted to PDF from another format, the name of the conforming product that converted it to PDF. Optional.
		/// </summary>
		public string EntryProducer { get { return GetString("Producer"); } set { SetString("Producer", value); } }
		
		/// <summary>
		/// The date and time the document was created. Optional.
		/// </summary>
		public string EntryCreationDate { get { return GetString("CreationDate"); } set { SetString("CreationDate", value); } }
		
		/// <summary>
		/// The date and time the document was most recently modified. Optional.
		/// </summary>
		public string EntryModDate { get { return GetString("ModDate"); } set { SetString("ModDate", value); } }
		
		/// <summary>
		/// A name object indicating whether the document has been modified to include trapping information. Optional.
		/// </summary>
		public string EntryTrapped { get { return GetName("Trapped"); } set { SetName("Trapped", value); } }

		/// <summary>
		/// Clear internal element caches.
		/// </summary>
		public override void ClearCache()
		{
			base.ClearCache();
		}
	}
}
