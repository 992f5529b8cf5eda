using System;
using System.Diagnostics;
using System.Collections;
using System.Collections.Generic;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Elements
{
	/// <summary>
	/// A PDF List Field Element.
	/// </summary>

	public class ListFieldElement : FieldElement
	{
		#region Fields

		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected AtomicArrayElement<Int32> mEntryI;

		#endregion

		#region Constructors

		// Construction

/// <summary>
/// Initializes a new instance of the <see cref="ListFieldElement"/> class.
/// </summary>

		public ListFieldElement() => Indirect = true;

/// <summary>
/// Initializes a new instance of the <see cref="ListFieldElement"/> class.
/// </summary>
/// <param name="atom"><para>An <see cref="Atom"/> containing the element.</para></param>
/// <param name="host"><para>An <see cref="IndirectObject"/> host for the element.</para></param>

		public ListFieldElement(Atom atom, IndirectObject host) : this() {
			if(!Assign(atom,host)) throw new ArgumentException("atom");
		}

/// <summary>
/// Initializes a new instance of the <see cref="ListFieldElement"/> class.
/// </summary>
/// <param name="obj"><para>An indirect object containing the element.</para></param>

		public ListFieldElement(IndirectObject obj) : this() {
			if(!Assign(obj)) throw new ArgumentException("obj");
		}

/// <summary>
/// Initializes a new instance of the <see cref="ListFieldElement"/> class.
/// </summary>
/// <param name="relation"><para>An element with the same host as the new element.</para></param>
/// <param name="options"><para>Determines if the element is direct or indirect.</para></param>

		public ListFieldElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
			if(options == CreationOptions.Indirect) Indirect = true;
			if(options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}

		#endregion

		#region Public Methods

		/// <summary>
		/// Creates a deep copy of this element.
		/// </summary>
		/// <returns>A new <see cref="ListFieldElement"/> containing the result.</returns>

		public override object Clone() => Element.Clone<ListFieldElement>(this,Indirect);

		/// <summary>
		/// Collects the entries that must be present in complete representations of this element type.
		/// </summary>
		/// <param name="entries">A list of strings to be filled with entry keys.</param>
		
		override internal void GetRequiredEntries(List<string> entries) {
			base.GetRequiredEntries(entries);
			entries.AddRange(new string[] {"I"});
		}

		/// <summary>
		/// Gets the PDF version required for a specific entry.
		/// </summary>
		/// <param name="entry">The entry key.</param>
		/// <returns>Returns the base PDF version required for the entry.</returns>

		public override PDFVersion GetEntryVersion(string entry) {

			PDFVersion ver = base.GetEntryVersion(entry);
			if(ver != PDFVersion.None) return ver;

			// Entries known to the base field class take precedence over this table.
			switch(entry) {
				case "TI": return PDFVersion.PDF10;
				case "I": return PDFVersion.PDF14;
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

				validation.Start("TI");
				// TI is read only to surface type errors; its index is not compared against the
				// options array.
				int? n0 = EntryTI;
				
				// Required - should be present.

				validation.Start("I");
				IList<Int32> a1 = EntryI;
				if(a1 != null) try {
					int c1 = a1.Count;
					// The context is attached only for the loop and removed in finally, even when
					// an item read throws.
					mEntryI.ValidationContext = ValidationContext;
					for(int ix = 0; ix < c1; ix++) {
						Int32 d = a1[ix];
					}
				}
				finally { mEntryI.ValidationContext = null; }
				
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
		/// Gets or sets the index in the options array of the default selected entry.
		/// </summary>

		public int? EntryTI
			{ get { return GetNum("TI"); } set { SetNum("TI",value); } }

		/// <summary>
		/// Gets or sets an array of indices representing the item numbers of the default selected options.
		/// </summary>

		public IList<Int32> EntryI {
			get { return mEntryI ?? (mEntryI = GetAtomicArrayElement<Int32>("I",false,AtomicTypes.Numbers)); }
			set { mEntryI = SetAtomicArrayElement("I",AtomicTypes.Numbers,mEntryI,value); }
		}

		#endregion
	
		#region Internals

		/// <summary>
		/// Clears any internal cache, freeing memory and resource handles.
		/// Data will be loaded again as needed.
		/// </summary>

		override public void ClearCache() {
			base.ClearCache();
			// Dropping the cached array forces the next EntryI read to reload from the dictionary.
			mEntryI = null;
		}
		
		#endregion
		
	}
}
