using System;
using System.Collections.Generic;
using System.Collections;

namespace WebAlvetor.ABCpdf12.Elements
{
	//-------------------------------------------------------
	/// <summary>
	/// An entry in a general dictionary.
	/// </summary>
	public partial class ReferenceElement : Element
	{

		
		private static class FactoryCache {
			public static Factory Primary;
			public static Factory Secondary;
		}

#region Protected State

		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected FileSpecificationElement mEntryF;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected Element mEntryPage;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<string> mEntryID;
		#endregion

#region Construction

		/// <summary>
		/// ReferenceElement Constructor
		/// </summary>
		public ReferenceElement()
		{
		}

		/// <summary>
		/// ReferenceElement Constructor
		/// </summary>
		/// <param name="atom">Atom</param>
		/// <param name="host">Host IndirectObject</param>
		public ReferenceElement(Atoms.Atom atom, Objects.IndirectObject host): this()
		{
			if (!Assign(atom, host)) throw new System.ArgumentException("atom");
		}

		/// <summary>
		/// ReferenceElement Constructor
		/// </summary>
		/// <param name="obj">IndirectObject to be assigned</param>
		public ReferenceElement(Objects.IndirectObject obj): this()
		{
			if (!Assign(obj)) throw new System.ArgumentException("obj");
		}


		/// <summary>
		/// ReferenceElement Constructor
		/// </summary>
		/// <param name="relation">Relation from this Element</param>
		/// <param name="options">Creation Options</param>
		public ReferenceElement(Element relation, CreationOptions options = CreationOptions.Default): this()
		{
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}


		/// <summary>
		/// Assigns the Element to a given atom and host object.
		/// </summary>
		/// <param name="atom">Atom</param>
		/// <param name="host">Host IndirectObject</param>
		/// <returns>true if Assign is successful</returns>
		public override bool Assign(Atoms.Atom atom, Objects.IndirectObject host)
		{
			// The element is only accepted when its atom is a dictionary, and the constructors
			// throw otherwise.
			return base.Assign(atom, host) && Atom is Atoms.DictAtom;
		}

		/// <summary>
		/// Clones the Element.
		/// </summary>
		public override object Clone()
		{
			return Element.Clone(this, Indirect);
		}
#endregion

#region Common


		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			entries.AddRange(new string[] { "F" , "Page" });
		}


 

		
		/// <summary>
		/// Returns the PDF version number in which an entry was introduced. PDF10 is the earliest possible PDF version number which may be returned by this function.
		/// </summary>
		/// <param name="entry">Entry name. The empty string "" is used to test for type validity. If the type is valid, PDF10 will be returned.</param>
		/// <returns>PDF version number enumeration.</returns>
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion result = base.GetEntryVersion(entry);
			if (result != PDFVersion.Unknown) return result;
			switch (entry) {

				case "F": 

				case "Page": 

				case "ID": result = PDFVersion.PDF10; break;
				 
			}
			return result;
		}


		/// <summary>
		///  Validates ABCpdf object model.
		/// </summary>
		/// <param name="validation">Validation object.</param>
		public override void Validate(Validation validation)
		{
			try {
				if (!validation.Start(this)) return;
				base.Validate(validation);
				ValidationContext = validation;
				validation.Start("F");
				FileSpecificationElement tempF = EntryF; 
				// F is required and is reported when absent; a present F is validated in turn.
				if (tempF == null) validation.ReportMissingRequiredEntry();
				if (tempF != null) {
					tempF.Validate(validation);
				}
				validation.Start("Page");
				Element tempPage = EntryPage;
				// The page number or text is read but never range-checked or reported.
				if (tempPage != null && tempPage.Atom is Atoms.NumAtom pageNum) {
					var num = pageNum.Num;
				}
				if (tempPage != null && tempPage.Atom is Atoms.StringAtom pageText) {
					var text = pageText.Text;
				}
				validation.Start("ID");
				if (EntryID != null) {
					int length = (mEntryID as ICollection<string>).Count;
					// ID must hold exactly two strings, and their content is not checked.
					if (length != 2) validation.ReportIncorrectNumberOfEntries(2, length);
					try {
						mEntryID.ValidationContext = ValidationContext;
						for(int i = 0; i < length; i++) {
							string value = (mEntryID as IList<string>)[i];
						}
					}
					finally {
						mEntryID.ValidationContext = null;
					}
				}
			}
			catch (Exception exception) {
				validation.ReportException(this, exception);
			}
			finally {
				ValidationContext = null;
				validation.Finish(this);
			}
		}
#endregion


#region F

		/// <summary>
		/// A file specification identifying the document containing the target location.
		/// </summary>
		/// <para>PDF 1.6.</para>
		/// <para>Required.</para>
		public FileSpecificationElement EntryF {
			get { 
				// F is built through the file specification factory, so the element returned may
				// be a subclass of FileSpecificationElement.
				if (mEntryF == null) mEntryF = GetElement<FileSpecificationElement>("F", false, ElementFactories.FileSpecificationFactory);
				return mEntryF;
			}
			set { 
				mEntryF = SetElement<FileSpecificationElement>("F", false, ElementFactories.FileSpecificationFactory, value);				
			}
		}
				
#endregion

#region Page

		/// <summary>
		/// Either the 0-based page number of the target page of the reference or a text identifier for the target page.
		/// </summary>
		/// <para>PDF 1.6.</para>
		/// <para>Required.</para>
		public Element EntryPage {
			get { 
				if (mEntryPage == null) 
				{
					var atom = DictAtom["Page"];
					// The raw atom is kept in the element, but its resolved value decides whether
					// Page is a number or a string.
					var a = Host.Resolve(atom);
					// Any other type, or a missing Page, leaves the cache empty, so the getter
					// returns null and looks it up again on the next call.
					if (a != null) {
						if (a is Atoms.NumAtom) mEntryPage = new Element(atom, Host);
						else if (a is Atoms.StringAtom) mEntryPage = new Element(atom, Host);
					}
				}
				return mEntryPage;
			}
			// Every non-null value is stored the same way whatever its atom type; null clears the
			// entry.
			set { 
				if (value != null && value.Atom is Atoms.NumAtom) {
					mEntryPage = SetElement<Element>("Page", false, ElementFactories.AutodetectFactory, value);				
				}
				else if (value != null && value.Atom is Atoms.StringAtom) {
					mEntryPage = SetElement<Element>("Page", false, ElementFactories.AutodetectFactory, value);				
				}
				else if (value != null) {
					mEntryPage = SetElement<Element>("Page", false, ElementFactories.AutodetectFactory, value);				
				}
				else {
					mEntryPage = SetElement<Element>("Page", false, null, null);				
				}
			}
		}
				
#endregion

#region ID

		/// <summary>
		/// An array of two byte strings constituting a file identifier that all of the conforming file's or compound document's components shall include that identifies a destination. This entry shall not be used with target location with a target reference in the /P entry of the Launch Parameter Dictionary.
		/// </summary>
		/// <para>PDF 1.6.</para>
		/// <para>Optional.</para>
		public IList<string> EntryID {
			get { 
				if (mEntryID == null) mEntryID = GetAtomicArrayElement<string>("ID", false, AtomicTypes.Strings);
				return mEntryID;
			}
			set { 
				mEntryID = SetAtomicArrayElement<string>("ID", AtomicTypes.Strings, mEntryID, value);				
			}
		}
				
#endregion
		/// <summary>
		/// Clears the cache of variables in this Element. Override as required in derived classes.
		/// </summary>

		public override void ClearCache()
		{
			base.ClearCache();
			mEntryF = null;
			mEntryPage = null;
			mEntryID = null;
		}
	}
}
