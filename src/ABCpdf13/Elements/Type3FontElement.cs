using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf13.Objects;

namespace WebAlvetor.ABCpdf13.Elements {

	/// <summary>
	/// Base class for storing type 3 font elements.
	/// </summary>
	public class Type3FontElement : FontElement {

		// -- members --

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected RectangleElement mEntryFontBBox;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryFontMatrix;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected DictElement<StreamElement> mEntryCharProcs;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected EncodingElement mEntryEncoding;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryWidths;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected FontDescriptorElement mEntryFontDescriptor;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ResourceElement mEntryResources;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected StreamElement mEntryToUnicode;

		// -- interface --

		/// <summary>
		/// Create a new type 3 font element.
		/// </summary>
		public Type3FontElement() {
			// safe default
			Indirect = true;
		}

		/// <summary>
		/// Construct from an existing <see cref="Atoms.Atom"/> and host.
		/// </summary>
		/// <param name="atom">Atom to use.</param>
		/// <param name="host">Host that owns this element.</param>
		/// <exception cref="ArgumentException">If the atom and/or host
		///	are not compatible with this element.</exception>
		public Type3FontElement(Atoms.Atom atom, IndirectObject host)
			: this() {
			// Assign returning false means the atom or host does not fit this element, so the
			// constructor throws rather than hand back a half-built element.
			if (Assign(atom, host) == false) throw new ArgumentException(am.bkh(-420744256));
		}

		/// <summary>
		/// Construct from an existing <see cref="IndirectObject"/>.
		/// </summary>
		/// <param name="obj">Object to use.</param>
		/// <exception cref="ArgumentException">If the object
		/// is not compatible with this element.</exception>
		public Type3FontElement(IndirectObject obj)
			: this() {
			// A failed Assign throws here as well, so a constructed instance is always bound to a
			// compatible object.
			if (Assign(obj) == false) throw new ArgumentException(am.bkh(-420744436));
		}

		/// <summary>
		/// Create a new type 3 font element attached to the host
		/// of an <see cref="Element"/>.
		/// </summary>
		/// <param name="relation">Element that this element
		/// belongs to.</param>
		/// <param name="options">Object creation options.</param>
		public Type3FontElement(Element relation, CreationOptions options = CreationOptions.Default)
			: this() {
			// Default leaves Indirect as the parameterless constructor set it, which is true for
			// this class. Only an explicit Indirect or Direct option overrides it.
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			// This runs after Indirect is settled, so the new object is created in the relation's
			// host with the chosen form.
			Create(relation.Host);
		}

		/// <summary>
		/// Create a complete copy of this element, which shares
		/// no objects with the original.
		/// </summary>
		/// <returns>A new <see cref="Type3FontElement"/> object that shares
		/// no objects with the original.</returns>
		public override object Clone() {
			// The copy keeps this element's current Indirect setting.
			return Clone(this, Indirect);
		}

		// -- privates --

		internal override void GetRequiredEntries(List<string> entries) {
			// Base entries come first; this class only appends the entries it adds.
			base.GetRequiredEntries(entries);
			entries.AddRange(new string[] {
							 am.bkh(-420760090),
							 am.bkh(-420772616),
							 am.bkh(-420805212),
							 am.bkh(-420757625),
							 am.bkh(-420786702),
							 am.bkh(-420786717),
							 am.bkh(-420773055),
							 am.bkh(-420787586),
							 am.bkh(-420787602),
							 am.bkh(-420787623),
							 am.bkh(-420772656),
							 am.bkh(-420760626),
							 });
		}

		/// <summary>
		/// Get the PDF version required for a specific entry.
		/// </summary>
		/// <param name="entry">Entry to check.</param>
		/// <returns>The required PDF version.</returns>
		public override PDFVersion GetEntryVersion(string entry) {
			// Entries known to the base class take its version. This method answers only when the
			// base returns Unknown.
			PDFVersion ret = base.GetEntryVersion(entry);
			if (ret != PDFVersion.Unknown) return ret;

			if (entry == am.bkh(-420760090))
				return PDFVersion.PDF10;
			if (entry == am.bkh(-420772616))
				return PDFVersion.PDF10;
			if (entry == am.bkh(-420805212))
				return PDFVersion.PDF10;
			if (entry == am.bkh(-420757625))
				return PDFVersion.PDF10;
			if (entry == am.bkh(-420786702))
				return PDFVersion.PDF10;
			if (entry == am.bkh(-420786717))
				return PDFVersion.PDF10;
			if (entry == am.bkh(-420773055))
				return PDFVersion.PDF10;
			if (entry == am.bkh(-420787586))
				return PDFVersion.PDF10;
			if (entry == am.bkh(-420787602))
				return PDFVersion.PDF10;
			if (entry == am.bkh(-420787623))
				return PDFVersion.PDF10;
			if (entry == am.bkh(-420772656))
				return PDFVersion.PDF10;
			// These two entries need PDF 1.2, while every other entry listed here needs PDF 1.0.
			if (entry == am.bkh(-420760626))
				return PDFVersion.PDF12;
			if (entry == am.bkh(-420757587))
				return PDFVersion.PDF12;

			// An entry not recognised here returns Unknown, passed through from the base result.
			return ret;
		}

		/// <summary>
		/// Validates this element and does some fix-ups.
		/// This will call the Validate method for all child elements.
		/// Note that the validation context is nulled before the method returns.
		/// </summary>
		/// <param name="validation">Validation context to use.</param>
		public override void Validate(Validation validation) {
			try {
				// When Start declines this element, the method returns at once. The finally block
				// still runs and calls Finish.
				if (validation.Start(this) == false) return;
				base.Validate(validation);

				// Child arrays and the indirect-object checks below report through this context.
				// The finally block always resets it to null.
				ValidationContext = validation;

				validation.Start(am.bkh(-420760090));
				{
					string value = EntryType;
					if (value == null) validation.ReportMissingRequiredEntry();
					// A missing value has already been reported above. The null test here keeps it
					// from also being reported as an incorrect value.
					if (value == am.bkh(-420770329) || value == null) {
					} else validation.ReportIncorrectEntryValue(value);
				}

				validation.Start(am.bkh(-420772616));
				{
					string value = EntrySubtype;
					if (value == null) validation.ReportMissingRequiredEntry();
					if (value == am.bkh(-420793636) || value == null) {
					} else validation.ReportIncorrectEntryValue(value);
				}

				validation.Start(am.bkh(-420805212));
				{
					string value = EntryName;
				}

				validation.Start(am.bkh(-420757625));
				{
					// FontBBox is required. When present, it validates itself against the same
					// Validation.
					RectangleElement value = EntryFontBBox;
					if (value == null) validation.ReportMissingRequiredEntry();
					if (value != null) value.Validate(validation);
				}

				validation.Start(am.bkh(-420786702));
				{
					int count;
					IList<double> value = EntryFontMatrix;
					if (value == null) validation.ReportMissingRequiredEntry();
					if (value != null) {
						count = value.Count;
						// FontMatrix must hold exactly six numbers. The count is reported when it
						// differs, but the elements are still walked.
						if (count != 6) validation.ReportIncorrectNumberOfEntries(6, count);
						// The array gets this element's context only while its items are read. The
						// finally block clears it even if a read throws.
						try {
							mEntryFontMatrix.ValidationContext = ValidationContext;
							for (int i = 0; i < count; i++) {
								double val = value[i];
							}
						} finally {
							mEntryFontMatrix.ValidationContext = null;
						}
					}
				}

				validation.Start(am.bkh(-420786717));
				{
					// CharProcs has no missing-entry report here. Each non-null stream in it is
					// validated, and null values are skipped.
					DictElement<StreamElement> value = EntryCharProcs;
					if (value != null) {
						foreach (var kvp in value) {
							if (kvp.Value != null) kvp.Value.Validate(validation);
						}
					}
				}

				validation.Start(am.bkh(-420773055));
				{
					EncodingElement value = EntryEncoding;
					if (value == null) validation.ReportMissingRequiredEntry();
					if (value != null) value.Validate(validation);
				}

				validation.Start(am.bkh(-420787586));
				{
					int? value = EntryFirstChar;
					// FirstChar and LastChar are only checked for presence. Their range is not
					// checked against each other or against Widths.
					if (value == null) validation.ReportMissingRequiredEntry();
				}

				validation.Start(am.bkh(-420787602));
				{
					int? value = EntryLastChar;
					if (value == null) validation.ReportMissingRequiredEntry();
				}

				validation.Start(am.bkh(-420787623));
				{
					int count;
					// Widths has no size check here, unlike FontMatrix.
					IList<double> value = EntryWidths;
					if (value == null) validation.ReportMissingRequiredEntry();
					if (value != null) {
						count = value.Count;
						try {
							mEntryWidths.ValidationContext = ValidationContext;
							for (int i = 0; i < count; i++) {
								double val = value[i];
							}
						} finally {
							mEntryWidths.ValidationContext = null;
						}
					}
				}

				validation.Start(am.bkh(-420772656));
				{
					FontDescriptorElement value = EntryFontDescriptor;
					if (value != null) {
						// The flag is set before Validate so the descriptor applies its Type 3
						// font rules during this call.
						value.ValidateAsType3Font = true;
						// The descriptor must be an indirect object. Without a Ref it is reported,
						// but it is still validated.
						if (value.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject();
						value.Validate(validation);
					}
				}

				validation.Start(am.bkh(-420760626));
				{
					ResourceElement value = EntryResources;
					if (value != null) value.Validate(validation);
				}

				validation.Start(am.bkh(-420757587));
				{
					StreamElement value = EntryToUnicode;
					if (value != null) {
						// ToUnicode must also be indirect. A direct stream is reported and then
						// validated anyway.
						if (value.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject();
						value.Validate(validation);
					}
				}

			}
			catch (Exception e) {
				// Any exception during validation is recorded against this element and not
				// rethrown.
				validation.ReportException(this, e);
			}
			finally {
				// The context is cleared before Finish so this element never keeps a Validation
				// after the call.
				ValidationContext = null;
				validation.Finish(this);
			}
		}

		/// <summary>Get or set the SubType entry.</summary>
		public string EntrySubtype {
			get {
				return GetName(am.bkh(-420772616));
			}
			set {
				SetName(am.bkh(-420772616), value);
			}
		}

		/// <summary>Get or set the Name entry.</summary>
		public string EntryName {
			get {
				return GetName(am.bkh(-420805212));
			}
			set {
				SetName(am.bkh(-420805212), value);
			}
		}

		/// <summary>Get or set the FontBBox entry.</summary>
		public RectangleElement EntryFontBBox {
			get {
				if (mEntryFontBBox == null) {
					// The element is fetched once and cached. ClearCache drops it so the next read
					// sees the dictionary again.
					mEntryFontBBox = GetElement<RectangleElement>(am.bkh(-420757625), false, null);
				}
				return mEntryFontBBox;
			}
			set {
				// The setter stores whatever SetElement returns, so the cache holds the element
				// actually attached to the dictionary.
				mEntryFontBBox = SetElement<RectangleElement>(am.bkh(-420757625), false, null, value);
			}
		}

		/// <summary>Get or set the FontMatrix entry.</summary>
		public IList<double> EntryFontMatrix {
			get {
				if (mEntryFontMatrix == null) {
					mEntryFontMatrix = GetAtomicArrayElement<double>(am.bkh(-420786702), false, AtomicTypes.Numbers);
				}
				return mEntryFontMatrix;
			}
			set {
				// The current cached array is passed in, so an existing array can be reused
				// instead of replaced.
				mEntryFontMatrix = SetAtomicArrayElement<double>(am.bkh(-420786702), AtomicTypes.Numbers, mEntryFontMatrix, value);
			}
		}

		/// <summary>Get or set the CharProcs entry.</summary>
		public DictElement<StreamElement> EntryCharProcs {
			get {
				if (mEntryCharProcs == null) {
					// The autodetect factory picks the element type for each stream in the
					// dictionary.
					mEntryCharProcs = GetDictElement<StreamElement>(am.bkh(-420786717), false, (Element.Factory)ElementFactories.AutodetectFactory);
				}
				return mEntryCharProcs;
			}
			set {
				mEntryCharProcs = SetDictElement<StreamElement>(am.bkh(-420786717), false, (Element.Factory)ElementFactories.AutodetectFactory, value);
			}
		}

		/// <summary>Get or set the Encoding entry.</summary>
		public EncodingElement EntryEncoding {
			get {
				if (mEntryEncoding == null) {
					mEntryEncoding = GetElement<EncodingElement>(am.bkh(-420773055), false, null);
				}
				return mEntryEncoding;
			}
			set {
				mEntryEncoding = SetElement<EncodingElement>(am.bkh(-420773055), false, null, value);
			}
		}

		/// <summary>Get or set the FirstChar entry.</summary>
		public int? EntryFirstChar {
			get {
				return GetNum(am.bkh(-420787586));
			}
			set {
				SetNum(am.bkh(-420787586), value);
			}
		}

		/// <summary>Get or set the LastChar entry.</summary>
		public int? EntryLastChar {
			get {
				return GetNum(am.bkh(-420787602));
			}
			set {
				SetNum(am.bkh(-420787602), value);
			}
		}

		/// <summary>Get or set the Widths entry.</summary>
		public IList<double> EntryWidths {
			get {
				if (mEntryWidths == null) {
					mEntryWidths = GetAtomicArrayElement<double>(am.bkh(-420787623), false, AtomicTypes.Numbers);
				}
				return mEntryWidths;
			}
			set {
				mEntryWidths = SetAtomicArrayElement<double>(am.bkh(-420787623), AtomicTypes.Numbers, mEntryWidths, value);
			}
		}

		/// <summary>Get or set the FontDescriptor entry.</summary>
		public FontDescriptorElement EntryFontDescriptor {
			get {
				if (mEntryFontDescriptor == null) {
					// The second argument is true only for FontDescriptor and ToUnicode, the two
					// entries whose Validate checks require an indirect object.
					mEntryFontDescriptor = GetElement<FontDescriptorElement>(am.bkh(-420772656), true, null);
				}
				return mEntryFontDescriptor;
			}
			set {
				mEntryFontDescriptor = SetElement<FontDescriptorElement>(am.bkh(-420772656), true, null, value);
			}
		}

		/// <summary>Get or set the Resources entry.</summary>
		public ResourceElement EntryResources {
			get {
				if (mEntryResources == null) {
					mEntryResources = GetElement<ResourceElement>(am.bkh(-420760626), false, null);
				}
				return mEntryResources;
			}
			set {
				mEntryResources = SetElement<ResourceElement>(am.bkh(-420760626), false, null, value);
			}
		}

		/// <summary>Get or set the ToUnicode entry.</summary>
		public StreamElement EntryToUnicode {
			get {
				if (mEntryToUnicode == null) {
					mEntryToUnicode = GetElement<StreamElement>(am.bkh(-420757587), true, null);
				}
				return mEntryToUnicode;
			}
			set {
				mEntryToUnicode = SetElement<StreamElement>(am.bkh(-420757587), true, null, value);
			}
		}

		/// <summary>
		/// Clear cached Element objects so they get fresh ones from the dictionary.
		/// </summary>
		public override void ClearCache() {
			base.ClearCache();
			// Every cached field must be cleared here. A field that is missed would keep returning
			// an element detached from the current dictionary.
			mEntryFontBBox = null;
			mEntryFontMatrix = null;
			mEntryCharProcs = null;
			mEntryEncoding = null;
			mEntryWidths = null;
			mEntryFontDescriptor = null;
			mEntryResources = null;
			mEntryToUnicode = null;
		}
	}
}
