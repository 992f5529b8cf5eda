/*
 * Wraps a PDF stream dictionary and exposes its Length, Filter, DecodeParms, F, FFilter,
 * FDecodeParms and DL entries as typed properties over the underlying object. The array and
 * file-specification entries are built lazily into the m-prefixed fields and dropped again by
 * ClearCache, while the scalar entries are read fresh on every access. Validate walks the entries
 * in a fixed order, opening each with validation.Start before reporting on it, and hands the
 * validation to the cached arrays while they are iterated. DecodeParms and FDecodeParms items are
 * built by CreateDecodeParameters, which picks the parameter class from the filter name at the
 * same array position, so the filter arrays are read whenever those items are materialised.
 * GetEntryVersion reports the PDF version each entry needs, adding PDF 1.5 to Filter and FFilter
 * when either of two particular filter names appears.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Elements {
	/// <summary>
	/// Represents a stream element, a dictionary in a document's element tree.
	/// </summary>
	public class StreamElement : Element {
		/// <summary>
		/// See <see cref="EntryFilter"/>.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsableAttribute (System.Diagnostics.DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<string> mEntryFilter;
		/// <summary>
		/// See <see cref="EntryDecodeParms"/>.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsableAttribute (System.Diagnostics.DebuggerBrowsableState.Never)]
		protected ArrayElement<ParameterElement> mEntryDecodeParms;
		/// <summary>
		/// See <see cref="EntryF"/>.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsableAttribute (System.Diagnostics.DebuggerBrowsableState.Never)]
		protected FileSpecificationElement mEntryF;
		/// <summary>
		/// See <see cref="EntryFFilter"/>.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsableAttribute (System.Diagnostics.DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<string> mEntryFFilter;
		/// <summary>
		/// See <see cref="EntryFDecodeParms"/>.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsableAttribute (System.Diagnostics.DebuggerBrowsableState.Never)]
		protected ArrayElement<ParameterElement> mEntryFDecodeParms;

		/// <summary>
		/// Constructs a new instance of StreamElement.
		/// </summary>
		public StreamElement() : base() {
			// Streams default to indirect objects; the relation constructor can still switch to
			// direct afterwards, because it chains through this constructor first.
			Indirect = true;
		}
		/// <summary>
		/// Constructs a new instance of StreamElement.
		/// </summary>
		/// <param name="atom">A wrapped atom this element.</param>
		/// <param name="host">The host of the element (indirect object, page, etc).</param>
		public StreamElement(Atom atom, IndirectObject host) : this() {
			// Assign fails, and so this throws, when the atom's object is not a StreamObject (see
			// the Assign override).
			if (!Assign(atom, host)) throw new ArgumentException(am.bkh(-420744256));
		}
		/// <summary>
		/// Constructs a new instance of StreamElement.
		/// </summary>
		/// <param name="obj">The actual object of the element.</param>
		public StreamElement(IndirectObject obj) : this() {
			if (!Assign(obj)) throw new ArgumentException(am.bkh(-420744436));
		}
		/// <summary>
		/// Constructs a new instance of StreamElement.
		/// </summary>
		/// <param name="relation">An existing element which defines the host for the new element.</param>
		/// <param name="options">Indirect and direct creation options.</param>
		public StreamElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
			// CreationOptions.Default matches neither test, so it keeps the Indirect value set by
			// the parameterless constructor, which is true.
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			// The relation is used only for its Host, which decides where the new stream object is
			// created.
			Create(relation.Host);
		}
		/// <inheritdoc />
		protected override void Create(IndirectObject host) {
			// Builds a fresh StreamObject in the host's soup and wraps it; the host is used only
			// for its soup.
			Assign(new StreamObject(host.Soup));
		}
		/// <inheritdoc />
		public override bool Assign(Atom atom, IndirectObject host) {
			// Narrows the base check so that only atoms whose object is a StreamObject are
			// accepted; a plain dictionary makes this return false even though the base assignment
			// has already run.
			return base.Assign(atom, host) && Object is StreamObject;
		}
		/// <inheritdoc />
		public override object Clone() => Element.Clone(this, Indirect);
		internal override void GetRequiredEntries(List<string> entries) {
			base.GetRequiredEntries(entries);

			// Length is added to the inherited required entries, so any check of required entries
			// sees it alongside those from the base.
			entries.AddRange(new[] {
				am.bkh(-420805511) /*@"Length"*/,
			});
		}
		/// <inheritdoc />
		public override PDFVersion GetEntryVersion(string entry) {
			PDFVersion ver = base.GetEntryVersion(entry);
			if (ver != PDFVersion.Unknown) return ver; // explicit version always first

			if (entry == am.bkh(-420805511) /*@"Length"*/) return PDFVersion.PDF10;
			// Filter starts at PDF 1.0, and GetFilterVersion may OR in the PDF 1.5 flag, so the
			// result can carry both flags.
			if (entry == am.bkh(-420792930) /*@"Filter"*/) {
				ver = PDFVersion.PDF10;
				ver = GetFilterVersion(EntryFilter, ver);
				return ver;
			}
			if (entry == am.bkh(-420784291) /*@"DecodeParms"*/) return PDFVersion.PDF10;
			if (entry == am.bkh(-420757864) /*@"F"*/) return PDFVersion.PDF12;
			// FFilter follows the same rule as Filter but starts from a PDF 1.2 base.
			if (entry == am.bkh(-420784317) /*@"FFilter"*/) {
				ver = PDFVersion.PDF12;
				ver = GetFilterVersion(EntryFFilter, ver);
				return ver;
			}
			if (entry == am.bkh(-420788035) /*@"FDecodeParms"*/) return PDFVersion.PDF12;
			if (entry == am.bkh(-420788064) /*@"DL"*/) return PDFVersion.PDF15;

			// Entries not listed here fall through and return the base's Unknown.
			return ver;
		}
		/// <summary>
		/// Scans every name in the list; a null list, or one holding neither of the two compared
		/// names, returns the version unchanged. Example: a PDF10 base and a list containing one of
		/// those names returns PDF10 | PDF15.
		/// </summary>
		private static PDFVersion GetFilterVersion(IList<string> filters, PDFVersion version) {
			if (filters != null) foreach (var filter in filters) {
				if (filter == am.bkh(-420788165) || filter == am.bkh(-420788111)) version |= PDFVersion.PDF15;
			}
			return version;
		}
		/// <inheritdoc />
		public override void Validate(Validation validation) {
			try {
				if (!validation.Start(this)) return;
				base.Validate(validation);
	
				// Published so that item factories such as CreateDecodeParameters can report
				// problems while items are materialised during validation; the outer finally
				// clears it again.
				ValidationContext = validation;

				validation.Start(am.bkh(-420805511) /*@"Length"*/);
				// Only the presence of Length is checked; its value is not tested here.
				if (!EntryLength.HasValue) validation.ReportMissingRequiredEntry();

				validation.Start(am.bkh(-420792930) /*@"Filter"*/);
				var EntryFilter_ = EntryFilter;
				if (EntryFilter_ != null) {
					int count = EntryFilter_.Count;
					try {
						// Lets the array wrapper report problems against the Filter entry during
						// the loop; the inner finally clears it even if an item throws.
						mEntryFilter.ValidationContext = ValidationContext;
						for (int i = 0; i < count; ++i) {
							var filterName = EntryFilter_[i];
							// Dispatches on length and then first character, so each name is
							// compared with at most one or two candidates. A match continues to
							// the next item, and anything else falls through to the report.
							// Example: "FlateDecode" has length 11 and starts with 'F', so it
							// matches and is skipped; a name of length 7 hits no case and is
							// reported.
							if (filterName != null) switch (filterName.Length) {
								case 14:
									switch (filterName[0]) {
									case 'A': if (filterName == am.bkh(-420788071)) continue; break;
									case 'C': if (filterName == am.bkh(-420788094) /*@"CCITTFaxDecode"*/) continue; break;
								} break;
								case 9:
									switch (filterName[0]) {
									case 'D': if (filterName == am.bkh(-420788021) /*@"DCTDecode"*/) continue; break;
									case 'J': if (filterName == am.bkh(-420788165)) continue; break;
									case 'L': if (filterName == am.bkh(-420788005) /*@"LZWDecode"*/) continue; break;
								} break;
								case 11:
									switch (filterName[0]) {
									case 'F': if (filterName == am.bkh(-420788181) /*@"FlateDecode"*/) continue; break;
									case 'J': if (filterName == am.bkh(-420788199) /*@"JBIG2Decode"*/) continue; break;
								} break;
								case 13: if (filterName == am.bkh(-420787977)) continue; break;
								case 15: if (filterName == am.bkh(-420788209)) continue; break;
								case 5: if (filterName == am.bkh(-420788111)) continue; break;
							}
							// Null items are skipped without a report.
							if (filterName != null) validation.ReportIncorrectEntryValue(filterName);
						}
					} finally {
						mEntryFilter.ValidationContext = null;
					}
				}

				validation.Start(am.bkh(-420784291) /*@"DecodeParms"*/);
				var EntryDecodeParms_ = EntryDecodeParms;
				if (EntryDecodeParms_ != null) {
					int count = EntryDecodeParms_.Count;
					try {
						mEntryDecodeParms.ValidationContext = ValidationContext;
						for (int i = 0; i < count; ++i) {
							// Reading each item runs CreateDecodeParameters, which may report too
							// many items through the context set above and then yield null.
							var parameters = EntryDecodeParms_[i];
							// Each non-null item validates itself, using the parameter subtype
							// chosen from the filter name at the same position.
							if (parameters != null && parameters != null) parameters.Validate(validation);
						}
					} finally {
						mEntryDecodeParms.ValidationContext = null;
					}
				}

				validation.Start(am.bkh(-420757864) /*@"F"*/);
				var fileSpec = EntryF;
				// An absent F entry is skipped without a report.
				fileSpec?.Validate(validation);

				validation.Start(am.bkh(-420784317) /*@"FFilter"*/);
				// Applies the same allowed-name check as Filter to the filters of the external
				// file.
				var EntryFFilter_ = EntryFFilter;
				if (EntryFFilter_ != null) {
					int count = EntryFFilter_.Count;
					try {
						mEntryFFilter.ValidationContext = ValidationContext;
						for (int i = 0; i < count; ++i) {
							var filterName = EntryFFilter_[i];
							if (filterName != null) switch (filterName.Length) {
								case 14:
									switch (filterName[0]) {
									case 'A': if (filterName == am.bkh(-420788071)) continue; break;
									case 'C': if (filterName == am.bkh(-420788094) /*@"CCITTFaxDecode"*/) continue; break;
								} break;
								case 9:
									switch (filterName[0]) {
									case 'D': if (filterName == am.bkh(-420788021) /*@"DCTDecode"*/) continue; break;
									case 'J': if (filterName == am.bkh(-420788165)) continue; break;
									case 'L': if (filterName == am.bkh(-420788005) /*@"LZWDecode"*/) continue; break;
								} break;
								case 11:
									switch (filterName[0]) {
									case 'F': if (filterName == am.bkh(-420788181) /*@"FlateDecode"*/) continue; break;
									case 'J': if (filterName == am.bkh(-420788199) /*@"JBIG2Decode"*/) continue; break;
								} break;
								case 13: if (filterName == am.bkh(-420787977)) continue; break;
								case 15: if (filterName == am.bkh(-420788209)) continue; break;
								case 5: if (filterName == am.bkh(-420788111)) continue; break;
							}
							if (filterName != null) validation.ReportIncorrectEntryValue(filterName);
						}
					} finally {
						mEntryFFilter.ValidationContext = null;
					}
				}

				validation.Start(am.bkh(-420788035) /*@"FDecodeParms"*/);
				var EntryFDecodeParms_ = EntryFDecodeParms;
				if (EntryFDecodeParms_ != null) {
					int count = EntryFDecodeParms_.Count;
					try {
						mEntryFDecodeParms.ValidationContext = ValidationContext;
						for (int i = 0; i < count; ++i) {
							var parameters = EntryFDecodeParms_[i];
							// FDecodeParms items are validated the same way as DecodeParms items,
							// paired with FFilter instead of Filter.
							if (parameters != null) parameters.Validate(validation);
						}
					} finally {
						mEntryFDecodeParms.ValidationContext = null;
					}
				}

				validation.Start(am.bkh(-420788064) /*@"DL"*/);
				var EntryDL_ = EntryDL;
				// A null DL compares false and is not reported; only a present negative value is.
				if (EntryDL_ < 0) validation.ReportIncorrectEntryValue(EntryDL_.ToString());
			} catch (Exception ex) { validation.ReportException(this, ex); } finally { ValidationContext = null; validation.Finish(this); }
		}
		/// <summary>
		/// Gets or sets the <see href="javascript: void OpenTopic('html/EntryLength_C_PDFRef.htm')">Length</see> entry.
		/// </summary>
		public int? EntryLength { get => GetNum(am.bkh(-420805511) /*@"Length"*/); set => SetNum(am.bkh(-420805511) /*@"Length"*/, value); }
		/// <summary>
		/// Gets or sets the <see href="javascript: void OpenTopic('html/EntryFilter_C_PDFRef.htm')">Filter</see> entry.
		/// </summary>
		public IList<string> EntryFilter { get { if (mEntryFilter == null) mEntryFilter = GetAtomicArrayElement<string>(am.bkh(-420792930) /*@"Filter"*/, true, AtomicTypes.Names); return mEntryFilter; } set => mEntryFilter = SetAtomicArrayElement(am.bkh(-420792930) /*@"Filter"*/, AtomicTypes.Names, mEntryFilter, value); }
		/// <summary>
		/// Gets or sets the <see href="javascript: void OpenTopic('html/EntryDecodeParms_C_PDFRef.htm')">DecodeParms</see> entry.
		/// </summary>
		public ArrayElement<ParameterElement> EntryDecodeParms { get { if (mEntryDecodeParms == null) mEntryDecodeParms = GetArrayElement<ParameterElement>(am.bkh(-420784291) /*@"DecodeParms"*/, false, true, true, CreateDecodeParameters); return mEntryDecodeParms; } set => mEntryDecodeParms = SetArrayElement<ParameterElement>(am.bkh(-420784291) /*@"DecodeParms"*/, false, true, true, CreateDecodeParameters, value); }
		/// <summary>
		/// Gets or sets the <see href="javascript: void OpenTopic('html/EntryF_C_PDFRef.htm')">F</see> entry.
		/// </summary>
		public FileSpecificationElement EntryF { get { if (mEntryF == null) mEntryF = GetElement<FileSpecificationElement>(am.bkh(-420757864) /*@"F"*/, false, ElementFactories.FileSpecificationFactory); return mEntryF; } set => mEntryF = SetElement(am.bkh(-420757864) /*@"F"*/, false, ElementFactories.FileSpecificationFactory, value); }
		/// <summary>
		/// Gets or sets the <see href="javascript: void OpenTopic('html/EntryFFilter_C_PDFRef.htm')">FFilter</see> entry.
		/// </summary>
		public IList<string> EntryFFilter { get { if (mEntryFFilter == null) mEntryFFilter = GetAtomicArrayElement<string>(am.bkh(-420784317) /*@"FFilter"*/, true, AtomicTypes.Names); return mEntryFFilter; } set => mEntryFFilter = SetAtomicArrayElement(am.bkh(-420784317) /*@"FFilter"*/, AtomicTypes.Names, mEntryFFilter, value); }
		/// <summary>
		/// Gets or sets the <see href="javascript: void OpenTopic('html/EntryFDecodeParms_C_PDFRef.htm')">FDecodeParms</see> entry.
		/// </summary>
		public ArrayElement<ParameterElement> EntryFDecodeParms { get { if (mEntryFDecodeParms == null) mEntryFDecodeParms = GetArrayElement<ParameterElement>(am.bkh(-420788035) /*@"FDecodeParms"*/, false, true, false, CreateFDecodeParameters); return mEntryFDecodeParms; } set => mEntryFDecodeParms = SetArrayElement<ParameterElement>(am.bkh(-420788035) /*@"FDecodeParms"*/, false, true, false, CreateFDecodeParameters, value); }
		/// <summary>
		/// Gets or sets the <see href="javascript: void OpenTopic('html/EntryDL_C_PDFRef.htm')">DL</see> entry.
		/// </summary>
		public int? EntryDL { get => GetNum(am.bkh(-420788064) /*@"DL"*/); set => SetNum(am.bkh(-420788064) /*@"DL"*/, value); }
		/// <summary>
		/// Pairs each DecodeParms item with the Filter array by position.
		/// </summary>
		private ParameterElement CreateDecodeParameters(Atom atom, IndirectObject host, object context) { return CreateDecodeParameters(atom, host, context, EntryFilter); }
		/// <summary>
		/// As CreateDecodeParameters, for an FDecodeParms item and the FFilter name at its position.
		/// </summary>
		private ParameterElement CreateFDecodeParameters(Atom atom, IndirectObject host, object context) { return CreateDecodeParameters(atom, host, context, EntryFFilter); }
		/// <summary>
		/// context carries the item's index in the array. The atom is resolved through the host
		/// first, so indirect references are followed before the type tests.
		/// </summary>
		private ParameterElement CreateDecodeParameters(Atom atom, IndirectObject host, object context, IList<string> filterNames) {
			string filterName;

			var resolved = host.Resolve(atom);
			// An explicit null item still yields a generic ParameterElement, which keeps the
			// parameter positions aligned with the filters.
			if (resolved is NullAtom) return new ParameterElement(atom, host);
			if (resolved is DictAtom) {
				int index = (int) context;
				int filterCount = filterNames == null ? 0 : filterNames.Count;
				// More parameter items than filters is an error. With Filter [FlateDecode,
				// DCTDecode], index 2 reports 3 entries against 2 and returns null. The report is
				// made only while Validate has set ValidationContext.
				if (index >= filterCount) {
					if (ValidationContext != null) ValidationContext.ReportIncorrectNumberOfEntries(index + 1, filterCount);
					return null;
				}
				// In that example, index 0 reads FlateDecode and yields a FlateParametersElement,
				// and index 1 reads DCTDecode and yields a DctParametersElement.
				filterName = filterNames[index];
				// Uses the same length and first-character dispatch as Validate. Some names get
				// only a generic ParameterElement, while a null or unknown name, or a non-null
				// atom that is not a dictionary, falls through to null.
				if (filterName != null) switch (filterName.Length) {
					case 14:
						switch (filterName[0]) {
						case 'A': if (filterName == am.bkh(-420788071)) return new ParameterElement(atom, host); break;
						case 'C': if (filterName == am.bkh(-420788094) /*@"CCITTFaxDecode"*/) return new CcittParametersElement(atom, host); break;
					} break;
					case 9:
						switch (filterName[0]) {
						case 'D': if (filterName == am.bkh(-420788021) /*@"DCTDecode"*/) return new DctParametersElement(atom, host); break;
						case 'J': if (filterName == am.bkh(-420788165)) return new ParameterElement(atom, host); break;
						case 'L': if (filterName == am.bkh(-420788005) /*@"LZWDecode"*/) return new LzwParametersElement(atom, host); break;
					} break;
					case 11:
						switch (filterName[0]) {
						case 'F': if (filterName == am.bkh(-420788181) /*@"FlateDecode"*/) return new FlateParametersElement(atom, host); break;
						case 'J': if (filterName == am.bkh(-420788199) /*@"JBIG2Decode"*/) return new Jbig2ParametersElement(atom, host); break;
					} break;
					case 13: if (filterName == am.bkh(-420787977)) return new ParameterElement(atom, host); break;
					case 15: if (filterName == am.bkh(-420788209)) return new ParameterElement(atom, host); break;
					case 5: if (filterName == am.bkh(-420788111)) return new CryptParametersElement(atom, host); break;
				}
			}

			return null;
		}
		/// <inheritdoc />
		public override void ClearCache() {
			// Dropping the cached wrappers makes the next getter rebuild them from the dictionary;
			// Length and DL are never cached and need no reset.
			base.ClearCache();
			mEntryFilter = null;
			mEntryDecodeParms = null;
			mEntryF = null;
			mEntryFFilter = null;
			mEntryFDecodeParms = null;
		}
	}
}
