namespace WebAlvetor.ABCpdf11.Elements {
#region Imports

using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;
using WebAlvetor.ABCpdf11.Operations;
using STD = WebAlvetor.ABCpdf11;

#endregion

/*
 *      Element Stream Dictionary
*/

public class StreamElement : Element {
	
	#region Protected Fields
	
	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected AtomicArrayElement<string> mEntryFilter;
	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected ArrayElement<ParameterElement> mEntryDecodeParms;
	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected FileSpecificationElement mEntryF;
	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected AtomicArrayElement<string> mEntryFFilter;
	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected ArrayElement<ParameterElement> mEntryFDecodeParms;
	
	#endregion
	
	#region Fields
	#endregion
	
	#region Constructors
	
	/// <summary>
	/// Stream elements default to indirect. The relation constructor can still make one direct
	/// through CreationOptions.Direct.
	/// </summary>
	public StreamElement() {
		Indirect=true;
	}
	
	public StreamElement(WebAlvetor.ABCpdf11.Atoms.Atom atom, IndirectObject host) : this() {
		if (!Assign(atom, host)) throw new ArgumentException(@"atom");
	}
	
	public StreamElement(IndirectObject obj) : this() {
		if (!Assign(obj)) throw new ArgumentException(@"obj");
	}
	
	public StreamElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
		if (options == CreationOptions.Indirect) Indirect = true;
		if (options == CreationOptions.Direct) Indirect = false;
		Create(relation.Host);
	}
	
	#endregion
	
	#region Methods
	
	/// <div class="native-only">
	/// <para>
	/// Create this element.
	/// </para>
	/// <para>
	/// You can create a Dict or a Stream element. You can insert a new Element into a document 
	/// using <see cref="Doc.AddObject(Element,bool?,int)" /> or assign it to an 
	/// existing IndirectObject in the document.
	/// </para>
	/// <para>
	/// Alternatively, ABCpdf will automatically create an Element on demand and assign
	/// it to an associated IndirectObject later.
	/// </para>
	/// </div>
	///
	/// <example>
	/// <code>
	/// </code>
	/// </example>
	///
	protected override void Create(IndirectObject host) {
		// A new StreamObject is made in the host's Soup, and Assign checks its type, so Object is
		// always a StreamObject after creation.
		Assign(new StreamObject(host.Soup));
	}
	
	/// <div class="native-only">
	/// <para>
	/// Assign an element to a specific atom/host.
	/// </para>
	/// <para>
	/// Note that generic base class Element. An Element can wrap any PDF object (Dictionary or Stream),
	/// but it cannot actually write to that dictionary or stream. Calling the Entry, Filter and
	/// Image methods on an object assigned directly to an Element will not work, in the same way that
	/// attempting writing an entry to a Double does not work.
	/// To make such objects work, an Element must be assigned to a more specialized class, like StreamElement.
	/// </para>
	/// </div>
	///
	/// <param name="atom">
	/// The atom to assign.
	/// </param>
	///
	/// <param name="host">
	/// The enclosing Doc.
	/// </param>
	///
	/// <returns>
	/// True if successful, false if atom is a type that can't be handled
	/// </returns>
	///
	/// <example>
	/// <code>
	/// </code>
	/// </example>
	///
	public override bool Assign(WebAlvetor.ABCpdf11.Atoms.Atom atom, IndirectObject host) {
		// The base assignment happens first, and only then is the type checked, so a non-stream
		// atom may already be assigned when false comes back.
		return base.Assign(atom, host) && Object is StreamObject;
	}
	
	/// <div class="native-only">
	/// <para>
	/// Create a copy of this element with the same IndirectObject host.
	/// </para>
	/// </div>
	public override object Clone() {
		return Clone(this, Indirect);
	}
	
	#endregion
	
	#region Internal Methods
	
	/// <summary>
	/// Length is the only entry this class adds to the required list; Validate reports it as
	/// missing when it has no numeric value.
	/// </summary>
	internal override void GetRequiredEntries(List<string> entries) {
		base.GetRequiredEntries(entries);
		entries.AddRange(new string[] {
			"Length"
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
		PDFVersion version = base.GetEntryVersion(entry);
		if (version != PDFVersion.Unknown)
			return version;
		if (entry!=null)
		switch (entry.Length) {
			case 1:
				if (entry == "F")
					return PDFVersion.PDF12;
				break;
			case 2:
				if (entry == "DL")
					return PDFVersion.PDF15;
				break;
			case 6:
				switch (entry[0]) {
					case 'F':
						if (entry == "Filter")
							return PDFVersion.PDF10;
						break;
					case 'L':
						if (entry == "Length")
							return PDFVersion.PDF10;
						break;
				}
				break;
			case 7:
				if (entry == "FFilter")
					return PDFVersion.PDF12;
				break;
			case 11:
				if (entry == "DecodeParms")
					return PDFVersion.PDF10;
				break;
			case 12:
				if (entry == "FDecodeParms")
					return PDFVersion.PDF12;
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
			if (!validation.Start(this)) return;
			base.Validate(validation);
			// Set before the entry reads on purpose: EntryDecodeParmsFromFilter uses this context
			// to report a parameter index that has no filter.
			ValidationContext = validation;
			validation.Start("Length");
			int? Entry_Length = this.EntryLength;
			if (!Entry_Length.HasValue)
				validation.ReportMissingRequiredEntry();
			validation.Start("Filter");
			IList<string> Entry_Filter = this.EntryFilter;
			if (Entry_Filter != null) {
				int countEntry_Filter = Entry_Filter.Count;
				try {
					// The array element borrows this context only while it is iterated, and the
					// finally block removes it even if a read throws.
					mEntryFilter.ValidationContext = ValidationContext;
					for (int i = 0; i < countEntry_Filter; ++i) {
						string Entry_Filter_0 = Entry_Filter[i];
						if (!(Entry_Filter_0 == "ASCIIHexDecode" || Entry_Filter_0 == "ASCII85Decode" || Entry_Filter_0 == "LZWDecode" || Entry_Filter_0 == "FlateDecode" || Entry_Filter_0 == "RunLengthDecode" || Entry_Filter_0 == "CCITTFaxDecode" || Entry_Filter_0 == "JBIG2Decode" || Entry_Filter_0 == "DCTDecode" || Entry_Filter_0 == "JPXDecode" || Entry_Filter_0 == "Crypt") && Entry_Filter_0 != null)
							validation.ReportIncorrectEntryValue(Entry_Filter_0);
					}
				} finally {
					mEntryFilter.ValidationContext = null;
				}
			}
			validation.Start("DecodeParms");
			ArrayElement<ParameterElement> Entry_DecodeParms = this.EntryDecodeParms;
			if (Entry_DecodeParms != null) {
				int countEntry_DecodeParms = Entry_DecodeParms.Count;
				try {
					// Reading items builds them through EntryDecodeParmsFromFilter, which may
					// return null for an unknown filter or an index beyond it; those items are
					// skipped.
					mEntryDecodeParms.ValidationContext = ValidationContext;
					for (int i = 0; i < countEntry_DecodeParms; ++i) {
						ParameterElement Entry_DecodeParms_0 = Entry_DecodeParms[i];
						if (Entry_DecodeParms_0 != null) {
							Entry_DecodeParms_0.Validate(validation);
						}
					}
				} finally {
					mEntryDecodeParms.ValidationContext = null;
				}
			}
			validation.Start("F");
			FileSpecificationElement Entry_F = this.EntryF;
			if (Entry_F != null) {
				// The file specification validates as its own element, with its own Start and
				// Finish.
				Entry_F.Validate(validation);
			}
			validation.Start("FFilter");
			IList<string> Entry_FFilter = this.EntryFFilter;
			if (Entry_FFilter != null) {
				int countEntry_FFilter = Entry_FFilter.Count;
				try {
					mEntryFFilter.ValidationContext = ValidationContext;
					for (int i = 0; i < countEntry_FFilter; ++i) {
						string Entry_FFilter_0 = Entry_FFilter[i];
						if (!(Entry_FFilter_0 == "ASCIIHexDecode" || Entry_FFilter_0 == "ASCII85Decode" || Entry_FFilter_0 == "LZWDecode" || Entry_FFilter_0 == "FlateDecode" || Entry_FFilter_0 == "RunLengthDecode" || Entry_FFilter_0 == "CCITTFaxDecode" || Entry_FFilter_0 == "JBIG2Decode" || Entry_FFilter_0 == "DCTDecode" || Entry_FFilter_0 == "JPXDecode" || Entry_FFilter_0 == "Crypt") && Entry_FFilter_0 != null)
							validation.ReportIncorrectEntryValue(Entry_FFilter_0);
					}
				} finally {
					mEntryFFilter.ValidationContext = null;
				}
			}
			validation.Start("FDecodeParms");
			ArrayElement<ParameterElement> Entry_FDecodeParms = this.EntryFDecodeParms;
			if (Entry_FDecodeParms != null) {
				int countEntry_FDecodeParms = Entry_FDecodeParms.Count;
				try {
					// FDecodeParms items are built from EntryFFilter, so their count check and
					// parameter types follow FFilter.
					mEntryFDecodeParms.ValidationContext = ValidationContext;
					for (int i = 0; i < countEntry_FDecodeParms; ++i) {
						ParameterElement Entry_FDecodeParms_0 = Entry_FDecodeParms[i];
						if (Entry_FDecodeParms_0 != null) {
							Entry_FDecodeParms_0.Validate(validation);
						}
					}
				} finally {
					mEntryFDecodeParms.ValidationContext = null;
				}
			}
			validation.Start("DL");
			int? Entry_DL = this.EntryDL;
			// Only a negative DL is reported; a missing DL is allowed, and zero is accepted.
			if (Entry_DL.HasValue && (Entry_DL < 0))
				validation.ReportIncorrectEntryValue(Entry_DL.Value.ToString());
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
	public int? EntryLength {
		get {
			return GetNum(
				"Length"
			);
		}
		set {
			SetNum(
				"Length"
			, value);
		}
	}
	
	///
	public IList<string> EntryFilter {
		get {
			// true here allows the getter to read or create the Filter entry, unlike the false
			// used for Headers and DecodeParms. In Validate, a null result just skips the filter
			// checks.
			if (mEntryFilter == null) mEntryFilter = GetAtomicArrayElement<string>(
				"Filter"
			, true
			, AtomicTypes.Names
			);
			return mEntryFilter;
		}
		set {
			mEntryFilter = SetAtomicArrayElement<string>(
				"Filter"
			, AtomicTypes.Names
			, mEntryFilter
			, value
			);
		}
	}
	
	///
	public ArrayElement<ParameterElement> EntryDecodeParms {
		get {
			// The factory is handed each item's position as the custom argument, and it uses that
			// position to match the item to its filter name.
			if (mEntryDecodeParms == null) mEntryDecodeParms = GetArrayElement<ParameterElement>(
				"DecodeParms"
			, false
			, true
			, true
			, EntryDecodeParmsFromFilter
			);
			return mEntryDecodeParms;
		}
		set {
			mEntryDecodeParms = SetArrayElement<ParameterElement>(
				"DecodeParms"
			, false
			, true
			, true
			, EntryDecodeParmsFromFilter
			, value
			);
		}
	}
	
	///
	public FileSpecificationElement EntryF {
		get {
			if (mEntryF == null) mEntryF = GetElement<FileSpecificationElement>(
				"F"
			, false
			, ElementFactories.FileSpecificationFactory
			);
			return mEntryF;
		}
		set {
			mEntryF = SetElement<FileSpecificationElement>(
				"F"
			, false
			, ElementFactories.FileSpecificationFactory
			, value
			);
		}
	}
	
	///
	public IList<string> EntryFFilter {
		get {
			if (mEntryFFilter == null) mEntryFFilter = GetAtomicArrayElement<string>(
				"FFilter"
			, true
			, AtomicTypes.Names
			);
			return mEntryFFilter;
		}
		set {
			mEntryFFilter = SetAtomicArrayElement<string>(
				"FFilter"
			, AtomicTypes.Names
			, mEntryFFilter
			, value
			);
		}
	}
	
	///
	public ArrayElement<ParameterElement> EntryFDecodeParms {
		get {
			if (mEntryFDecodeParms == null) mEntryFDecodeParms = GetArrayElement<ParameterElement>(
				"FDecodeParms"
			, false
			, true
			, false
			, EntryFDecodeParmsFromFilter
			);
			return mEntryFDecodeParms;
		}
		set {
			mEntryFDecodeParms = SetArrayElement<ParameterElement>(
				"FDecodeParms"
			, false
			, true
			, false
			, EntryFDecodeParmsFromFilter
			, value
			);
		}
	}
	
	///
	public int? EntryDL {
		get {
			return GetNum(
				"DL"
			);
		}
		set {
			SetNum(
				"DL"
			, value);
		}
	}
	
	#endregion
	
	#region EntryFromFilter
	
	/// <summary>
	/// Picks the parameter type from the filter at the same index: a null item gets an empty
	/// ParameterElement, and a dictionary gets the class for its filter.
	/// </summary>
	ParameterElement EntryDecodeParmsFromFilter(Atom arrayParent, IndirectObject relation, object custom) {
		return EntryDecodeParmsFromFilter(arrayParent, relation, custom, EntryFilter);
	}
	
	private ParameterElement EntryFDecodeParmsFromFilter(Atom arrayParent, IndirectObject relation, object custom) {
		return EntryDecodeParmsFromFilter(arrayParent, relation, custom, EntryFFilter);
	}
	
	private ParameterElement EntryDecodeParmsFromFilter(Atom arrayParent, IndirectObject relation, object custom, IList<string> filter) {
		Atom relationAtom = relation.Resolve(arrayParent);
		if (relationAtom is NullAtom) return new ParameterElement(arrayParent, relation);
		if (relationAtom is DictAtom) {
			// custom must be a boxed int; the cast throws if any other value is passed.
			int index = (int)custom;
			int count = filter == null ? 0 : filter.Count;
			// Example: with two filters, a parameter at index 2 reports three entries against a
			// count of two and yields null, leaving that item unwrapped.
			if (index >= count) {
				if (ValidationContext != null) ValidationContext.ReportIncorrectNumberOfEntries(index + 1, count);
				return null; // ignore it
			}
			string filterName = filter[index];
			// A filter name not listed here leaves the switch and reaches the final return null.
			switch (filterName) {
				case "ASCIIHexDecode":
				case "ASCII85Decode":
				case "RunLengthDecode":
				case "JPXDecode":
					return new ParameterElement(arrayParent, relation); // empty
				case "LZWDecode":
					return new LzwParametersElement(arrayParent, relation);
				case "FlateDecode":
					return new FlateParametersElement(arrayParent, relation);
				case "CCITTFaxDecode":
					return new CcittParametersElement(arrayParent, relation);
				case "JBIG2Decode":
					return new Jbig2ParametersElement(arrayParent, relation);
				case "DCTDecode":
					return new DctParametersElement(arrayParent, relation);
				case "Crypt":
					return new CryptParametersElement(arrayParent, relation);
			}
		}
		// Any item that is neither null nor a dictionary, such as a number, also comes out as
		// null.
		return null;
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
		// Every cached child wrapper is dropped, so the next read of each entry rebuilds it from
		// the current dictionary.
		base.ClearCache();
		mEntryFilter = null;
		mEntryDecodeParms = null;
		mEntryF = null;
		mEntryFFilter = null;
		mEntryFDecodeParms = null;
	}
	
	#endregion
}

} // namespace WebAlvetor.ABCpdf11.Elements
