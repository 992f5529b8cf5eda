using System;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Elements
{
	/// <summary>
	/// A PDF Link Attributes Element.
	/// </summary>

	public class LinkAttributesElement : AttributesElement
	{
		#region Constructors

		// Construction

/// <summary>
/// Initializes a new instance of the <see cref="LinkAttributesElement"/> class.
/// </summary>

		public LinkAttributesElement() {}

/// <summary>
/// Initializes a new instance of the <see cref="LinkAttributesElement"/> class.
/// </summary>
/// <param name="atom"><para>An <see cref="Atom"/> containing the element.</para></param>
/// <param name="host"><para>An <see cref="IndirectObject"/> host for the element.</para></param>

		public LinkAttributesElement(Atom atom, IndirectObject host) : this() {
			if(!Assign(atom,host)) throw new ArgumentException("atom");
		}

/// <summary>
/// Initializes a new instance of the <see cref="LinkAttributesElement"/> class.
/// </summary>
/// <param name="obj"><para>An indirect object containing the element.</para></param>

		public LinkAttributesElement(IndirectObject obj) : this() {
			if(!Assign(obj)) throw new ArgumentException("obj");
		}

/// <summary>
/// Initializes a new instance of the <see cref="LinkAttributesElement"/> class.
/// </summary>
/// <param name="relation"><para>An element with the same host as the new element.</para></param>
/// <param name="options"><para>Determines if the element is direct or indirect.</para></param>

		public LinkAttributesElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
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
		/// Gets the PDF version required for a specific entry.
		/// </summary>
		/// <param name="entry">The entry key.</param>
		/// <returns>Returns the base PDF version required for the entry.</returns>

		public override PDFVersion GetEntryVersion(string entry) {

			PDFVersion ver = base.GetEntryVersion(entry);
			if(ver != PDFVersion.None) return ver;

			// Both entries are marked AdobeUndocumented rather than given a numbered PDF version.
			switch(entry) {
				case "ID": return PDFVersion.AdobeUndocumented;
				case "S": return PDFVersion.AdobeUndocumented;
			}

			return PDFVersion.None;
		}
		
		/// <summary>
		/// Checks the validity of this element.
		/// </summary>
		/// <param name="validation">A <see cref="Validation"/> recording validation data.</param>

		public override void Validate(Validation validation) {
			try {

				// A false return means validation of this element is skipped, but the finally
				// block still calls Finish.
				if(!validation.Start(this)) return;
				base.Validate(validation);

				ValidationContext = validation;

				// ID and S are only read, so a value of the wrong type is caught by the getter and
				// reported through the catch block.
				validation.Start("ID");
				string s0 = EntryID;
				
				validation.Start("S");
				string s1 = EntryS;
				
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
		/// Gets or sets the ID of the associated object.
		/// </summary>

		public String EntryID
			{ get { return GetString("ID"); } set { SetString("ID",value); } }

		/// <summary>
		/// Gets or sets the type of information that is conveyed by the associated object's content.
		/// </summary>

		public String EntryS
			{ get { return GetName("S"); } set { SetName("S",value); } }

		#endregion

		
	}
}
