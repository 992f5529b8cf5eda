using System;
using System.Collections.Generic;

using WebAlvetor.ABCpdf12.Objects;
using WebAlvetor.ABCpdf12.Atoms;

namespace WebAlvetor.ABCpdf12.Elements
{
	///<summary>
	///Represents a CIDSystemInfo element in a PDF document.
	///</summary>
	///
	public class CIDSystemInfoElement : Element
	{
		#region Construction
		
		///<summary>
		///Initializes a new instance of the <see cref="T:WebAlvetor.ABCpdf12.Elements.CIDSystemInfoElement"></see> class.
		///The new element is empty.
		///</summary>
		///
		public CIDSystemInfoElement()
		{
		}

		///<summary>
		///Initializes a new instance of the <see cref="T:WebAlvetor.ABCpdf12.Elements.CIDSystemInfoElement"></see> class.
		///Chooses an appropriate concrete element class, and instantiates the result.
		///</summary>
		///<param name="atom">An indirect or a dict atom.</param>
		///<param name="host">The host indirect object.</param>
		///
		public CIDSystemInfoElement(Atom atom, IndirectObject host)
			: this()
		{
			if (!Assign(atom, host)) throw new ArgumentException(XRefs.kCannotConstructElement);
		}

		///<summary>
		///Initializes a new instance of the <see cref="T:WebAlvetor.ABCpdf12.Elements.CIDSystemInfoElement"></see> class.
		///</summary>
		///<param name="obj">An indirect or a dict atom.</param>
		///
		public CIDSystemInfoElement(IndirectObject obj)
			: this()
		{
			if (!Assign(obj)) throw new ArgumentException(XRefs.kCannotConstructElement);
		}

		///<summary>
		///Initializes a new instance of the <see cref="T:WebAlvetor.ABCpdf12.Elements.CIDSystemInfoElement"></see> class.
		///</summary>
		///<param name="relation">An existing element in a document. The new element is created within this.</param>
		///<param name="options">Options.</param>
		///
		public CIDSystemInfoElement(Element relation, CreationOptions options = CreationOptions.Default)
			: this()
		{
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}
		#endregion

		#region Methods

		///<summary>
		///Assigns to an atom and a host, which may be null.
		///If atom is a DictAtom, a StreamAtom, or an IndirectAtom that does not resolve to an element, elements are wrapped around atom directly.
		///Otherwise data is copied, or shared if possible. If atom is an empty RefAtom, behaves like Create.
		///</summary>
		///<param name="atom"></param>
		///<param name="host"></param>
		///<returns>False if atom could not be assigned.</returns>
		///
		public override bool Assign(Atom atom, IndirectObject host)
		{
			// Only dictionaries are accepted. Any other atom fails here, so the constructors
			// throw.
			return base.Assign(atom, host) && Atom is DictAtom;
		}

		///<summary>
		///Clones this element, using the same host as the original.
		///The clone is indirect if original is indirect.
		///</summary>
		///
		public override object Clone() { return Clone(this, Indirect); }

		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);

			// These three entries are all required, and Validate reports each one when it is
			// absent.
			entries.AddRange(new string[]{"Registry", "Ordering", "Supplement"});
		}

		///<summary>
		///Gets the PDF version required to use a named entry.
		///</summary>
		///<param name="entry">The entry.</param>
		///<returns>The PDF version.</returns>
		///
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion version = base.GetEntryVersion(entry);
			if (version != PDFVersion.PDF10) return version;
			switch (entry)
			{
				case "Registry": return PDFVersion.PDF10;
				case "Ordering": return PDFVersion.PDF10;
				case "Supplement": return PDFVersion.PDF10;
				default: return PDFVersion.PDF10;
			}
		}

		///<summary>
		///Performs validation on this element. This method is called by <see cref="M:WebAlvetor.ABCpdf12.Doc.Validate"></see> and should not be called directly by users of this interface.
		///</summary>
		///<param name="validation">Provided by Doc.Validate.</param>
		///
		public override void Validate(Validation validation)
		{
			try
			{
				if (!validation.Start(this)) return;
				base.Validate(validation);
				ValidationContext = validation;

				validation.Start("Registry");
				// Each required entry is checked only for presence. Its value is not checked.
				if (this.EntryRegistry == null) validation.ReportMissingRequiredEntry();

				validation.Start("Ordering");
				if (this.EntryOrdering == null) validation.ReportMissingRequiredEntry();

				validation.Start("Supplement");
				if (this.EntrySupplement == null) validation.ReportMissingRequiredEntry();
			}
			catch (Exception ex)
			{
				validation.ReportException(this, ex);
			}
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}
		#endregion

		#region CIDSystemInfoElement

		///<summary>
		///Required.
		///The name of the entry (read / write).
		///</summary>
		///
		public string EntryRegistry
		{
			// Registry and Ordering are read as strings, not names, unlike the name-valued entries
			// in the other elements.
			get { return GetString("Registry"); }
			set { SetString("Registry", value); }
		}

		///<summary>
		///Required.
		///The name of the entry (read / write).
		///</summary>
		///
		public string EntryOrdering
		{
			get { return GetString("Ordering"); }
			set { SetString("Ordering", value); }
		}

		///<summary>
		///Required.
		///The name of the entry (read / write).
		///</summary>
		///
		public int? EntrySupplement
		{
			// Supplement is read as an integer, and null means the entry is absent.
			get { return GetNum("Supplement"); }
			set { SetNum("Supplement", value); }
		}
		#endregion

		#region IHasCache

		///<summary>
		///Clears this element of internal caches. Called if the underlying IndirectObject changes.
		///</summary>
		///
		public override void ClearCache()
		{
			// This class has no cached fields of its own, so only the base caches are cleared.
			base.ClearCache();
		}
		#endregion
	}
}
