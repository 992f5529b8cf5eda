using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Elements {
	/// <summary>
	/// Represents a standard structure attributes element, a dictionary in a document's element tree.
	/// </summary>
	public class StandardStructureAttributesElement : AttributesElement {
		/// <summary>
		/// See <see cref="EntryHeaders"/>.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsableAttribute (System.Diagnostics.DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<string> mEntryHeaders;

		/// <summary>
		/// Constructs a new instance of StandardStructureAttributesElement.
		/// </summary>
		public StandardStructureAttributesElement() : base() {}
		/// <summary>
		/// Constructs a new instance of StandardStructureAttributesElement.
		/// </summary>
		/// <param name="atom">A wrapped atom this element.</param>
		/// <param name="host">The host of the element (indirect object, page, etc).</param>
		public StandardStructureAttributesElement(Atom atom, IndirectObject host) : this() {
			// Assign rejects the atom and host pair when they cannot back this element, so
			// construction fails rather than yielding an element with no backing object.
			if (!Assign(atom, host)) throw new ArgumentException(am.bkh(-420744256));
		}
		/// <summary>
		/// Constructs a new instance of StandardStructureAttributesElement.
		/// </summary>
		/// <param name="obj">The actual object of the element.</param>
		public StandardStructureAttributesElement(IndirectObject obj) : this() {
			if (!Assign(obj)) throw new ArgumentException(am.bkh(-420744436));
		}
		/// <summary>
		/// Constructs a new instance of StandardStructureAttributesElement.
		/// </summary>
		/// <param name="relation">An existing element which defines the host for the new element.</param>
		/// <param name="options">Indirect and direct creation options.</param>
		public StandardStructureAttributesElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
			// Default leaves Indirect at whatever the parameterless constructor set; only an
			// explicit Indirect or Direct option overrides it, and this must happen before Create
			// so the new object is made with the chosen form.
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}
		/// <inheritdoc />
		public override object Clone() => Element.Clone(this, Indirect);
		/// <summary>
		/// Adds the O entry to the base list of required entries; Validate reports a missing O
		/// through ReportMissingRequiredEntry.
		/// </summary>
		internal override void GetRequiredEntries(List<string> entries) {
			base.GetRequiredEntries(entries);

			entries.AddRange(new[] {
				am.bkh(-420747089), //@"O",
			});
		}
		/// <inheritdoc />
		public override PDFVersion GetEntryVersion(string entry) {
			// A version already known to the base class wins; the table below is consulted only
			// when the base answer is Unknown.
			PDFVersion ver = base.GetEntryVersion(entry);
			if (ver != PDFVersion.Unknown) return ver; // explicit version always first

			if (entry == am.bkh(-420747089) /*@"O"*/) return PDFVersion.PDF10;
			if (entry == am.bkh(-420784438) /*@"ListNumbering"*/) return PDFVersion.PDF10;
			if (entry == am.bkh(-420784578) /*@"ContinuedList"*/) return PDFVersion.PDF20;
			if (entry == am.bkh(-420784606) /*@"ContinuedFrom"*/) return PDFVersion.PDF20;
			if (entry == am.bkh(-420784618) /*@"Role"*/) return PDFVersion.PDF10;
			// Lowercase checked is flagged as PDF 1.0 and deprecated in 2.0, while the capitalised
			// Checked below is 2.0 only, so both spellings are accepted and versioned separately.
			if (entry == am.bkh(-420784627) /*@"checked"*/) return PDFVersion.PDF10 | PDFVersion.PDF20Deprecated;
			if (entry == am.bkh(-420784513) /*@"Checked"*/) return PDFVersion.PDF20;
			if (entry == am.bkh(-420745454) /*@"Desc"*/) return PDFVersion.PDF10;
			if (entry == am.bkh(-420784549) /*@"RowSpan"*/) return PDFVersion.PDF10;
			if (entry == am.bkh(-420784535) /*@"ColSpan"*/) return PDFVersion.PDF10;
			if (entry == am.bkh(-420784555) /*@"Headers"*/) return PDFVersion.PDF15;
			if (entry == am.bkh(-420784207) /*@"Scope"*/) return PDFVersion.PDF15;
			if (entry == am.bkh(-420784569) /*@"Summary"*/) return PDFVersion.PDF17;
			if (entry == am.bkh(-420784211) /*@"Short"*/) return PDFVersion.PDF20;

			// Any entry not listed here falls through with Unknown.
			return ver;
		}
		/// <inheritdoc />
		public override void Validate(Validation validation) {
			try {
				// Start returning false means this element should not be validated now, so the
				// method returns before touching any entry; Finish still runs from the finally
				// block.
				if (!validation.Start(this)) return;
				base.Validate(validation);
	
				// Entry getters that build cached arrays report problems through
				// ValidationContext, so it is set for the whole pass and cleared in finally.
				ValidationContext = validation;

				validation.Start(am.bkh(-420747089) /*@"O"*/);
				// O is required; a null value is reported as missing, and any value outside the
				// four accepted owners is reported as incorrect.
				switch (EntryO) {
					case null: validation.ReportMissingRequiredEntry(); break;
					default:
						if (EntryO == am.bkh(-420747097) /*@"UserProperties"*/) break;
						if (EntryO == am.bkh(-420758158) /*@"PrintField"*/) break;
						if (EntryO == am.bkh(-420747120) /*@"Table"*/) break;
						if (EntryO == am.bkh(-420747135) /*@"Layout"*/) break;
						validation.ReportIncorrectEntryValue(EntryO);
						break;
				}

				validation.Start(am.bkh(-420784438) /*@"ListNumbering"*/);
				// Read once into a local so the getter runs a single time for all the comparisons
				// below.
				var EntryListNumbering_ = EntryListNumbering;
				if (EntryListNumbering_ != null
					&& EntryListNumbering_ != am.bkh(-420746559)
					&& EntryListNumbering_ != am.bkh(-420784231)
					&& EntryListNumbering_ != am.bkh(-420784236)
					&& EntryListNumbering_ != am.bkh(-420745707)
					&& EntryListNumbering_ != am.bkh(-420793436) /*@"Square"*/
					&& EntryListNumbering_ != am.bkh(-420784250)
					&& EntryListNumbering_ != am.bkh(-420784137)
					&& EntryListNumbering_ != am.bkh(-420784156)
					&& EntryListNumbering_ != am.bkh(-420784171))
					validation.ReportIncorrectEntryValue(EntryListNumbering_);

				validation.Start(am.bkh(-420784578) /*@"ContinuedList"*/);
				// The value is read but not checked; reading it is enough to let the getter report
				// a wrong type while the ContinuedList entry is current in the validation.
				var continuedList = EntryContinuedList;

				validation.Start(am.bkh(-420784606) /*@"ContinuedFrom"*/);
				// Read only so the getter can report problems under the ContinuedFrom entry.
				var continuedFrom = EntryContinuedFrom;

				validation.Start(am.bkh(-420784618) /*@"Role"*/);
				var EntryRole_ = EntryRole;
				// A missing Role is allowed; only a present value outside the four listed names is
				// reported.
				if (EntryRole_ != null
					&& EntryRole_ != am.bkh(-420784326) /*@"LBody"*/
					&& EntryRole_ != am.bkh(-420784333) /*@"LI"*/
					&& EntryRole_ != am.bkh(-420784344) /*@"TD"*/
					&& EntryRole_ != am.bkh(-420784351) /*@"TH"*/)
					validation.ReportIncorrectEntryValue(EntryRole_);

				validation.Start(am.bkh(-420784627) /*@"checked"*/);
				var Entry_checked_ = Entry_checked;
				if (Entry_checked_ != null
					&& Entry_checked_ != am.bkh(-420784354) /*@"off"*/
					&& Entry_checked_ != am.bkh(-420784361) /*@"on"*/
					&& Entry_checked_ != am.bkh(-420784371) /*@"neutral"*/)
					validation.ReportIncorrectEntryValue(Entry_checked_);

				validation.Start(am.bkh(-420784513) /*@"Checked"*/);
				var EntryChecked_ = EntryChecked;
				// Checked accepts the same three values as the lowercase checked entry above.
				if (EntryChecked_ != null
					&& EntryChecked_ != am.bkh(-420784354) /*@"off"*/
					&& EntryChecked_ != am.bkh(-420784361) /*@"on"*/
					&& EntryChecked_ != am.bkh(-420784371) /*@"neutral"*/)
					validation.ReportIncorrectEntryValue(EntryChecked_);

				validation.Start(am.bkh(-420745454) /*@"Desc"*/);
				// Desc, RowSpan and ColSpan are read only so that type problems are reported under
				// each entry's name; their values are not range checked.
				var desc = EntryDesc;

				validation.Start(am.bkh(-420784549) /*@"RowSpan"*/);
				var rowSpan = EntryRowSpan;

				validation.Start(am.bkh(-420784535) /*@"ColSpan"*/);
				var colSpan = EntryColSpan;

				validation.Start(am.bkh(-420784555) /*@"Headers"*/);
				var EntryHeaders_ = EntryHeaders;
				// A missing Headers array is allowed.
				if (EntryHeaders_ != null) {
					int count = EntryHeaders_.Count;
					try {
						// The cached array needs the context while each item is read so that bad
						// items are reported; the finally block clears it even if reading throws.
						mEntryHeaders.ValidationContext = ValidationContext;
						for (int i = 0; i < count; ++i) {
							// Reading each item is what triggers the per item checks; the value
							// itself is discarded.
							var header = EntryHeaders_[i];
						}
					} finally {
						mEntryHeaders.ValidationContext = null;
					}
				}

				validation.Start(am.bkh(-420784207) /*@"Scope"*/);
				var EntryScope_ = EntryScope;
				if (EntryScope_ != null
					&& EntryScope_ != am.bkh(-420784257) /*@"Row"*/
					&& EntryScope_ != am.bkh(-420784267) /*@"Column"*/
					&& EntryScope_ != am.bkh(-420784282) /*@"Both"*/)
					validation.ReportIncorrectEntryValue(EntryScope_);

				validation.Start(am.bkh(-420784569) /*@"Summary"*/);
				var summary = EntrySummary;

				validation.Start(am.bkh(-420784211) /*@"Short"*/);
				var shortText = EntryShort;
			} catch (Exception ex) { validation.ReportException(this, ex); } finally { ValidationContext = null; validation.Finish(this); }
		}
		/// <summary>
		/// Gets or sets the <see href="javascript: void OpenTopic('html/EntryListNumbering_C_PDFRef.htm')">ListNumbering</see> entry.
		/// </summary>
		public string EntryListNumbering { get => GetName(am.bkh(-420784438) /*@"ListNumbering"*/); set => SetName(am.bkh(-420784438) /*@"ListNumbering"*/, value); }
		/// <summary>
		/// Gets or sets the <see href="javascript: void OpenTopic('html/EntryContinuedList_C_PDFRef.htm')">ContinuedList</see> entry.
		/// </summary>
		public bool? EntryContinuedList { get => GetBool(am.bkh(-420784578) /*@"ContinuedList"*/); set => SetBool(am.bkh(-420784578) /*@"ContinuedList"*/, value); }
		/// <summary>
		/// Gets or sets the <see href="javascript: void OpenTopic('html/EntryContinuedFrom_C_PDFRef.htm')">ContinuedFrom</see> entry.
		/// </summary>
		public string EntryContinuedFrom { get => GetString(am.bkh(-420784606) /*@"ContinuedFrom"*/); set => SetString(am.bkh(-420784606) /*@"ContinuedFrom"*/, value); }
		/// <summary>
		/// Gets or sets the <see href="javascript: void OpenTopic('html/EntryRole_C_PDFRef.htm')">Role</see> entry.
		/// </summary>
		public string EntryRole { get => GetName(am.bkh(-420784618) /*@"Role"*/); set => SetName(am.bkh(-420784618) /*@"Role"*/, value); }
		/// <summary>
		/// Gets or sets the <see href="javascript: void OpenTopic('html/Entry_checked_C_PDFRef.htm')">checked</see> entry.
		/// </summary>
		public string Entry_checked { get => GetName(am.bkh(-420784627) /*@"checked"*/); set => SetName(am.bkh(-420784627) /*@"checked"*/, value); }
		/// <summary>
		/// Gets or sets the <see href="javascript: void OpenTopic('html/EntryChecked_C_PDFRef.htm')">Checked</see> entry.
		/// </summary>
		public string EntryChecked { get => GetName(am.bkh(-420784513) /*@"Checked"*/); set => SetName(am.bkh(-420784513) /*@"Checked"*/, value); }
		/// <summary>
		/// Gets or sets the <see href="javascript: void OpenTopic('html/EntryDesc_C_PDFRef.htm')">Desc</see> entry.
		/// </summary>
		public string EntryDesc { get => GetString(am.bkh(-420745454) /*@"Desc"*/); set => SetString(am.bkh(-420745454) /*@"Desc"*/, value); }
		/// <summary>
		/// Gets or sets the <see href="javascript: void OpenTopic('html/EntryRowSpan_C_PDFRef.htm')">RowSpan</see> entry.
		/// </summary>
		public int? EntryRowSpan { get => GetNum(am.bkh(-420784549) /*@"RowSpan"*/); set => SetNum(am.bkh(-420784549) /*@"RowSpan"*/, value); }
		/// <summary>
		/// Gets or sets the <see href="javascript: void OpenTopic('html/EntryColSpan_C_PDFRef.htm')">ColSpan</see> entry.
		/// </summary>
		public int? EntryColSpan { get => GetNum(am.bkh(-420784535) /*@"ColSpan"*/); set => SetNum(am.bkh(-420784535) /*@"ColSpan"*/, value); }
		/// <summary>
		/// Gets or sets the <see href="javascript: void OpenTopic('html/EntryHeaders_C_PDFRef.htm')">Headers</see> entry.
		/// </summary>
		public IList<string> EntryHeaders { get { if (mEntryHeaders == null) mEntryHeaders = GetAtomicArrayElement<string>(am.bkh(-420784555) /*@"Headers"*/, false, AtomicTypes.Strings); return mEntryHeaders; } set => mEntryHeaders = SetAtomicArrayElement(am.bkh(-420784555) /*@"Headers"*/, AtomicTypes.Strings, mEntryHeaders, value); }
		/// <summary>
		/// Gets or sets the <see href="javascript: void OpenTopic('html/EntryScope_C_PDFRef.htm')">Scope</see> entry.
		/// </summary>
		public string EntryScope { get => GetName(am.bkh(-420784207) /*@"Scope"*/); set => SetName(am.bkh(-420784207) /*@"Scope"*/, value); }
		/// <summary>
		/// Gets or sets the <see href="javascript: void OpenTopic('html/EntrySummary_C_PDFRef.htm')">Summary</see> entry.
		/// </summary>
		public string EntrySummary { get => GetString(am.bkh(-420784569) /*@"Summary"*/); set => SetString(am.bkh(-420784569) /*@"Summary"*/, value); }
		/// <summary>
		/// Gets or sets the <see href="javascript: void OpenTopic('html/EntryShort_C_PDFRef.htm')">Short</see> entry.
		/// </summary>
		public string EntryShort { get => GetString(am.bkh(-420784211) /*@"Short"*/); set => SetString(am.bkh(-420784211) /*@"Short"*/, value); }
		/// <inheritdoc />
		public override void ClearCache() {
			// Drops the cached Headers array so the next read rebuilds it from the underlying
			// object.
			base.ClearCache();
			mEntryHeaders = null;
		}
	}
}
