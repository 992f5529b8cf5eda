namespace WebAlvetor.ABCpdf11.Elements {
#region Imports

using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf11;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;
using WebAlvetor.ABCpdf11.Operations;
using STD = WebAlvetor.ABCpdf11;

#endregion

/*
 *  Standard Structure Element Attributes Dictionary
*/

public class StandardStructureAttributesElement : AttributesElement {
	#region Protected Fields
	
	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected AtomicArrayElement<string> mEntryHeaders;
	
	#endregion
	
	#region Fields
	#endregion
	
	#region Constructors
	
	/// <summary>
	/// Only the wrapper exists after this call; the other constructors then bind it to an atom or
	/// create a new object.
	/// </summary>
	public StandardStructureAttributesElement() {
	}
	
	public StandardStructureAttributesElement(WebAlvetor.ABCpdf11.Atoms.Atom atom, IndirectObject host) : this() {
		// Assign returns false when the atom is a kind this class cannot wrap, so a failed bind
		// throws here rather than leaving a half-made element.
		if (!Assign(atom, host)) throw new ArgumentException(@"atom");
	}
	
	public StandardStructureAttributesElement(IndirectObject obj) : this() {
		if (!Assign(obj)) throw new ArgumentException(@"obj");
	}
	
	/// <summary>
	/// CreationOptions.Default leaves Indirect unchanged; only the explicit Indirect or Direct
	/// options override it before the object is created in the relation's host.
	/// </summary>
	public StandardStructureAttributesElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
		if (options == CreationOptions.Indirect) Indirect = true;
		if (options == CreationOptions.Direct) Indirect = false;
		Create(relation.Host);
	}
	
	#endregion
	
	#region Methods
	
	public override object Clone() {
		return Clone(this, Indirect);
	}
	
	#endregion
	
	#region Internal Methods
	
	/// <summary>
	/// "O" is added after the base class's required entries, so the list holds the inherited names
	/// first; Validate reports a missing O on its own.
	/// </summary>
	internal override void GetRequiredEntries(List<string> entries) {
		base.GetRequiredEntries(entries);
		entries.AddRange(new string[] {
			"O"
		});
	}
	
	#endregion
	
	#region Validation

	#region GetEntryVersion

	/// <div class="api-only">
	/// Get the earliest version of PDF that includes a particular entry in a dictionary.
	/// </div>
	///
	/// <param name="entry">
	/// The dictionary entry to look for (e.g. "Size", "Font").
	/// </param>
	///
	/// <returns>
	/// The version as a bitmask of possibilities. Will return PDFVersion.Unknown if the entry is not valid.
	/// </returns>
	///
	/// <remarks>
	/// PDF has evolved over time with new entries added to various PDF dictionaries.
	/// Those entries are detailed in PDF Reference.
	///
	/// ABCpdf needs to know which version of PDF it is working with, to allow you to check your own PDF's for correctness.
	/// GetEntryVersion is an internal method that is used by ABCpdf's validation system. It returns the first version of PDF
	/// in which an entry was available.
	///
	/// As new PDF versions are released and new entries added, GetEntryVersion will be updated with the correct version
	/// information. The method can also be overridden in derived Element classes to allow you to add custom entries and
	/// include them in ABCpdf's validation system.
	/// </remarks>
	/// 
	/// <example>
	/// The first version of PDF that provides an Encrypt entry in the PDF Dictionary is 1.1
	/// <code>
	/// Doc doc = new Doc();
	/// PDFVersion version = doc.GetEntryVersion("PDF", "Encrypt");
	/// // version will be PDF11
	/// </code>
	/// </example>
	///
	public override PDFVersion GetEntryVersion(string entry) {
		// The base class's answer wins, so an entry name it already knows is never looked up again
		// here.
		PDFVersion version = base.GetEntryVersion(entry);
		if (version != PDFVersion.Unknown)
			return version;
		if (entry!=null)
		switch (entry.Length) {
			case 1:
				if (entry == "O")
					return PDFVersion.PDF10;
				break;
			case 4:
				switch (entry[0]) {
					case 'D':
						if (entry == "Desc")
							return PDFVersion.PDF10;
						break;
					case 'R':
						if (entry == "Role")
							return PDFVersion.PDF10;
						break;
				}
				break;
			case 5:
				// Both five-letter names start with 'S', so the second character is the first one
				// that tells them apart.
				switch (entry[1]) {
					case 'c':
						if (entry == "Scope")
							return PDFVersion.PDF15;
						break;
					case 'h':
						if (entry == "Short")
							return PDFVersion.PDF20;
						break;
				}
				break;
			case 7:
				switch (entry[0]) {
					case 'C':
						if (entry == "ColSpan")
							return PDFVersion.PDF10;
						if (entry == "Checked")
							return PDFVersion.PDF20;
						break;
					case 'H':
						if (entry == "Headers")
							return PDFVersion.PDF15;
						break;
					case 'R':
						if (entry == "RowSpan")
							return PDFVersion.PDF10;
						break;
					case 'S':
						if (entry == "Summary")
							return PDFVersion.PDF17;
						break;
					case 'c':
						// Lowercase "checked" and "Checked" are separate PDF names; the lowercase
						// one carries both a PDF10 bit and a PDF20Deprecated bit in a single mask.
						if (entry == "checked")
							return PDFVersion.PDF10|PDFVersion.PDF20Deprecated;
						break;
				}
				break;
			case 13:
				// All three 13-letter names agree up to index 8; index 9 is where they differ, for
				// example 'F' in ContinuedFrom and 'L' in ContinuedList.
				switch (entry[9]) {
					case 'F':
						if (entry == "ContinuedFrom")
							return PDFVersion.PDF20;
						break;
					case 'L':
						if (entry == "ContinuedList")
							return PDFVersion.PDF20;
						break;
					case 'r':
						if (entry == "Listnumbering")
							return PDFVersion.PDF10;
						break;
				}
				break;
		}
		return version;
	}
	#endregion
	#region Validate

	/// <div class="api-only">
	/// Checks that a PDF document conforms to PDF Reference.
	/// </div>
	///
	/// <param name="validation">
	/// The Validation object collecting the results.
	/// </param>
	///
	/// <example>
	/// The results of validation will tell you the version of PDF required by the document, whether proprietary entries
	/// are present in any known dictionaries (e.g. Catalog, Page etc.) and whether entries are entirely missing because
	/// the engine should assume defaults.
	/// <code>
	/// Doc doc = new Doc();
	/// Validation validation = doc.Validate();
	/// uint flags = validation.RawFlags;
	/// // flags contains a representation of all validation results (i.e. flags & PDFVersion.PDF10 is true if the PDF has at least one PDF 1.0 feature)
	/// if (validation.HasErrorPDF10 || validation.ReportMissingRequiredEntry)
	/// {
	///     // this PDF doesn't work in version 1
	/// }
	/// Console.Write(validation.ReportText);
	/// </code>
	/// </example>
	///
	public override void Validate(Validation validation) {
		try {
			// If Start returns false, the early return still passes through the finally block, so
			// Finish runs for this element anyway.
			if (!validation.Start(this)) return;
			base.Validate(validation);
			// Set after base.Validate so the base pass runs without this context; the finally
			// block clears it again.
			ValidationContext = validation;
			validation.Start("O");
			string Entry_O = this.EntryO;
			// A missing O is reported as a missing entry, and the value check below is skipped for
			// null, so the same absence is not reported twice.
			if (Entry_O == null)
				validation.ReportMissingRequiredEntry();
			if (!(Entry_O == "Layout" || Entry_O == "List" || Entry_O == "PrintField" || Entry_O == "Table") && Entry_O != null)
				validation.ReportIncorrectEntryValue(Entry_O);
			validation.Start("Listnumbering");
			string Entry_Listnumbering = this.EntryListNumbering;
			if (!(Entry_Listnumbering == "None" || Entry_Listnumbering == "Disc" || Entry_Listnumbering == "Circle" || Entry_Listnumbering == "Square" || Entry_Listnumbering == "Decimal" || Entry_Listnumbering == "UpperRoman" || Entry_Listnumbering == "LowerRoman" || Entry_Listnumbering == "UpperAlpha" || Entry_Listnumbering == "LowerAlpha") && Entry_Listnumbering != null)
				validation.ReportIncorrectEntryValue(Entry_Listnumbering);
			validation.Start("ContinuedList");
			bool? Entry_ContinuedList = this.EntryContinuedList;
			validation.Start("ContinuedFrom");
			string Entry_ContinuedFrom = this.EntryContinuedFrom;
			validation.Start("Role");
			string Entry_Role = this.EntryRole;
			if (!(Entry_Role == "A" || Entry_Role == "TH" || Entry_Role == "TD" || Entry_Role == "TFoot") && Entry_Role != null)
				validation.ReportIncorrectEntryValue(Entry_Role);
			validation.Start("checked");
			// Both spellings of checked are read and checked against the same three values, since
			// either may occur in a file.
			string Entry_checked = this.Entry_checked;
			if (!(Entry_checked == "true" || Entry_checked == "mixed" || Entry_checked == "false") && Entry_checked != null)
				validation.ReportIncorrectEntryValue(Entry_checked);
			validation.Start("Checked");
			string Entry_Checked = this.EntryChecked;
			if (!(Entry_Checked == "true" || Entry_Checked == "mixed" || Entry_Checked == "false") && Entry_Checked != null)
				validation.ReportIncorrectEntryValue(Entry_Checked);
			validation.Start("Desc");
			string Entry_Desc = this.EntryDesc;
			validation.Start("RowSpan");
			// These reads only touch the entries under their Start scope, so a value of the wrong
			// type can throw and end up in ReportException.
			int? Entry_RowSpan = this.EntryRowSpan;
			validation.Start("ColSpan");
			int? Entry_ColSpan = this.EntryColSpan;
			validation.Start("Headers");
			IList<string> Entry_Headers = this.EntryHeaders;
			if (Entry_Headers != null) {
				int countEntry_Headers = Entry_Headers.Count;
				try {
					// The array borrows this context only while its items are read, and the
					// finally block clears it even if a read throws.
					mEntryHeaders.ValidationContext = ValidationContext;
					for (int i = 0; i < countEntry_Headers; ++i) {
						string Entry_Headers_0 = Entry_Headers[i];
					}
				} finally {
					mEntryHeaders.ValidationContext = null;
				}
			}
			validation.Start("Scope");
			string Entry_Scope = this.EntryScope;
			if (!(Entry_Scope == "Row" || Entry_Scope == "Column" || Entry_Scope == "Both") && Entry_Scope != null)
				validation.ReportIncorrectEntryValue(Entry_Scope);
			validation.Start("Summary");
			string Entry_Summary = this.EntrySummary;
			validation.Start("Short");
			string Entry_Short = this.EntryShort;
		} catch (Exception __exception) {
			validation.ReportException(this, __exception);
		} finally {
			ValidationContext = null;
			validation.Finish(this);
		}
	}
	
	#endregion
	#endregion
	
	#region Entries
	
	///
	public string EntryListNumbering {
		get {
			// The entry key is "Listnumbering" with a lowercase n, even though the property name
			// is EntryListNumbering.
			return GetName(
				"Listnumbering"
			);
		}
		set {
			SetName(
				"Listnumbering"
			, value);
		}
	}
	
	///
	public bool? EntryContinuedList {
		get {
			return GetBool(
				"ContinuedList"
			);
		}
		set {
			SetBool(
				"ContinuedList"
			, value);
		}
	}
	
	///
	public string EntryContinuedFrom {
		get {
			return GetString(
				"ContinuedFrom"
			);
		}
		set {
			SetString(
				"ContinuedFrom"
			, value);
		}
	}
	
	///
	public string EntryRole {
		get {
			return GetName(
				"Role"
			);
		}
		set {
			SetName(
				"Role"
			, value);
		}
	}
	
	///
	public string Entry_checked {
		get {
			return GetName(
				"checked"
			);
		}
		set {
			SetName(
				"checked"
			, value);
		}
	}
	
	///
	public string EntryChecked {
		get {
			return GetName(
				"Checked"
			);
		}
		set {
			SetName(
				"Checked"
			, value);
		}
	}
	
	///
	public string EntryDesc {
		get {
			return GetString(
				"Desc"
			);
		}
		set {
			SetString(
				"Desc"
			, value);
		}
	}
	
	///
	public int? EntryRowSpan {
		get {
			return GetNum(
				"RowSpan"
			);
		}
		set {
			SetNum(
				"RowSpan"
			, value);
		}
	}
	
	///
	public int? EntryColSpan {
		get {
			return GetNum(
				"ColSpan"
			);
		}
		set {
			SetNum(
				"ColSpan"
			, value);
		}
	}
	
	///
	public IList<string> EntryHeaders {
		get {
			// The wrapper is built once and cached. Later changes to the underlying dictionary are
			// not picked up until ClearCache resets this field.
			if (mEntryHeaders == null) mEntryHeaders = GetAtomicArrayElement<string>(
				"Headers"
			, false
			, AtomicTypes.Strings
			);
			return mEntryHeaders;
		}
		set {
			// The setter replaces the cached wrapper with whatever SetAtomicArrayElement returns,
			// so the cache and the written entry stay the same object.
			mEntryHeaders = SetAtomicArrayElement<string>(
				"Headers"
			, AtomicTypes.Strings
			, mEntryHeaders
			, value
			);
		}
	}
	
	///
	public string EntryScope {
		get {
			return GetName(
				"Scope"
			);
		}
		set {
			SetName(
				"Scope"
			, value);
		}
	}
	
	///
	public string EntrySummary {
		get {
			return GetString(
				"Summary"
			);
		}
		set {
			SetString(
				"Summary"
			, value);
		}
	}
	
	///
	public string EntryShort {
		get {
			return GetString(
				"Short"
			);
		}
		set {
			SetString(
				"Short"
			, value);
		}
	}
	
	#endregion
	
	#region ClearCache
	
	/// <div class="native-only">
	/// <para>
	/// Clear all cached objects stored inside this object, creating new objects on demand when needed.
	/// </para>
	/// <para>
	/// Clearing the cache does not undo any changes to the underlying data that has already been made.
	/// </para>
	/// </div>
	/// 
	/// <example>
	/// <code>
	/// </code>
	/// </example>
	/// 
	public override void ClearCache() {
		base.ClearCache();
		// Only the cached Headers wrapper is dropped; the next call to EntryHeaders rebuilds it
		// from the dictionary.
		mEntryHeaders = null;
	}
	
	#endregion
}

} // namespace WebAlvetor.ABCpdf11.Elements
