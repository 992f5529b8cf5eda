using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf13.Objects;

namespace WebAlvetor.ABCpdf13.Elements {
	/// <summary>
	/// Base class for storing type 3 shading elements.
	/// </summary>
	public class Type3ShadingElement : ShadingElement {

		// -- members --

		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryCoords;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryDomain;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected ArrayElement<FunctionElement> mEntryFunction;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<bool> mEntryExtend;

		// -- interface --

		/// <summary>
		/// Create a new type 3 shading element.
		/// </summary>
		public Type3ShadingElement() {
		}

		/// <summary>
		/// Construct from an existing <see cref="Atoms.Atom"/> and host.
		/// </summary>
		/// <param name="atom">Atom to use.</param>
		/// <param name="host">Host that owns this element.</param>
		/// <exception cref="ArgumentException">If the atom and/or host
		///	are not compatible with this element.</exception>
		public Type3ShadingElement(Atoms.Atom atom, IndirectObject host)
			: this() {
			// A failed Assign throws, so the element is never left unbound.
			if (Assign(atom, host) == false) throw new ArgumentException(am.bkh(-420744256));
		}

		/// <summary>
		/// Construct from an existing <see cref="IndirectObject"/>.
		/// </summary>
		/// <param name="obj">Object to use.</param>
		/// <exception cref="ArgumentException">If the object
		/// is not compatible with this element.</exception>
		public Type3ShadingElement(IndirectObject obj)
			: this() {
			if (Assign(obj) == false) throw new ArgumentException(am.bkh(-420744436));
		}

		/// <summary>
		/// Create a new type 3 shading element attached to the host
		/// of an <see cref="Element"/>.
		/// </summary>
		/// <param name="relation">Element that this element
		/// belongs to.</param>
		/// <param name="options">Object creation options.</param>
		public Type3ShadingElement(Element relation, CreationOptions options = CreationOptions.Default)
			: this() {
			// With the Default option, Indirect keeps its default value.
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}

		/// <summary>
		/// Create a complete copy of this element, which shares
		/// no objects with the original.
		/// </summary>
		/// <returns>A new <see cref="Type3ShadingElement"/> object that shares
		/// no objects with the original.</returns>
		public override object Clone() {
			// The copy keeps the current Indirect setting.
			return Clone(this, Indirect);
		}

		// -- privates --

		internal override void GetRequiredEntries(List<string> entries) {
			// Domain and Extend have versions listed below but are not required, so they are not
			// added here.
			base.GetRequiredEntries(entries);
			entries.AddRange(new string[] {
							 am.bkh(-420793120),
							 am.bkh(-420786796),
							 am.bkh(-420786761),
							 });
		}

		/// <summary>
		/// Get the PDF version required for a specific entry.
		/// </summary>
		/// <param name="entry">Entry to check.</param>
		/// <returns>The required PDF version.</returns>
		public override PDFVersion GetEntryVersion(string entry) {
			PDFVersion ret = base.GetEntryVersion(entry);
			// A version answered by the base class wins. Only Unknown is resolved here.
			if (ret != PDFVersion.Unknown) return ret;

			if (entry == am.bkh(-420793120))
				return PDFVersion.PDF10;
			if (entry == am.bkh(-420786796))
				return PDFVersion.PDF10;
			if (entry == am.bkh(-420795434))
				return PDFVersion.PDF10;
			if (entry == am.bkh(-420786761))
				return PDFVersion.PDF10;
			if (entry == am.bkh(-420786815))
				return PDFVersion.PDF10;

			// Any entry not matched here stays Unknown.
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
				// If Start declines, the method returns early, and the finally block still calls
				// Finish.
				if (validation.Start(this) == false) return;
				base.Validate(validation);

				// The arrays below take this context only while they are being read.
				ValidationContext = validation;

				validation.Start(am.bkh(-420793120));
				{
					int? value = EntryShadingType;
					if (value == null) validation.ReportMissingRequiredEntry();
					// ShadingType must equal 3. Any other value is reported by its number.
					if (value != null && value != 3) validation.ReportIncorrectEntryValue(value.ToString());
				}

				validation.Start(am.bkh(-420786796));
				{
					int count;
					IList<double> value = EntryCoords;
					if (value == null) validation.ReportMissingRequiredEntry();
					if (value != null) {
						count = value.Count;
						// Coords must hold exactly six numbers. A wrong count is reported, and the
						// elements are still read.
						if (count != 6) validation.ReportIncorrectNumberOfEntries(6, count);
						try {
							mEntryCoords.ValidationContext = ValidationContext;
							for (int i = 0; i < count; i++) {
								double val = value[i];
							}
						} finally {
							mEntryCoords.ValidationContext = null;
						}
					}
				}

				validation.Start(am.bkh(-420795434));
				{
					int count;
					IList<double> value = EntryDomain;
					// Domain is optional, so it raises no missing-entry report. When present, it
					// must hold two numbers.
					if (value != null) {
						count = value.Count;
						if (count != 2) validation.ReportIncorrectNumberOfEntries(2, count);
						try {
							mEntryDomain.ValidationContext = ValidationContext;
							for (int i = 0; i < count; i++) {
								double val = value[i];
							}
						} finally {
							mEntryDomain.ValidationContext = null;
						}
					}
				}

				validation.Start(am.bkh(-420786761));
				{
					int count;
					ArrayElement<FunctionElement> value = EntryFunction;
					// Function is required. Each non-null function in it is validated with the
					// same Validation.
					if (value == null) validation.ReportMissingRequiredEntry();
					if (value != null) {
						count = value.Count;
						try {
							mEntryFunction.ValidationContext = ValidationContext;
							for (int i = 0; i < count; i++) {
								FunctionElement val = value[i];
								if (val != null) val.Validate(validation);
							}
						} finally {
							mEntryFunction.ValidationContext = null;
						}
					}
				}

				validation.Start(am.bkh(-420786815));
				{
					int count;
					IList<bool> value = EntryExtend;
					// Extend is optional as well. When present, it must hold exactly two booleans.
					if (value != null) {
						count = value.Count;
						if (count != 2) validation.ReportIncorrectNumberOfEntries(2, count);
						try {
							mEntryExtend.ValidationContext = ValidationContext;
							for (int i = 0; i < count; i++) {
								bool val = value[i];
							}
						} finally {
							mEntryExtend.ValidationContext = null;
						}
					}
				}

			}
			catch (Exception e) {
				// Exceptions are recorded against this element and not rethrown.
				validation.ReportException(this, e);
			}
			finally {
				// The context is cleared before Finish on every exit path.
				ValidationContext = null;
				validation.Finish(this);
			}
		}

		/// <summary>Get or set the Coords entry.</summary>
		public IList<double> EntryCoords {
			get {
				if (mEntryCoords == null) {
					mEntryCoords = GetAtomicArrayElement<double>(am.bkh(-420786796), false, AtomicTypes.Numbers);
				}
				return mEntryCoords;
			}
			set {
				mEntryCoords = SetAtomicArrayElement<double>(am.bkh(-420786796), AtomicTypes.Numbers, mEntryCoords, value);
			}
		}

		/// <summary>Get or set the Domain entry.</summary>
		public IList<double> EntryDomain {
			get {
				if (mEntryDomain == null) {
					mEntryDomain = GetAtomicArrayElement<double>(am.bkh(-420795434), false, AtomicTypes.Numbers);
				}
				return mEntryDomain;
			}
			set {
				mEntryDomain = SetAtomicArrayElement<double>(am.bkh(-420795434), AtomicTypes.Numbers, mEntryDomain, value);
			}
		}

		/// <summary>Get or set the Function entry.</summary>
		public ArrayElement<FunctionElement> EntryFunction {
			get {
				if (mEntryFunction == null) {
					// The third flag is true only for this Function entry, while Functions in the
					// function element passes false. The getter and setter must use the same
					// flags.
					mEntryFunction = GetArrayElement<FunctionElement>(am.bkh(-420786761), false, true, false, (Element.Factory)ElementFactories.AutodetectFactory);
				}
				return mEntryFunction;
			}
			set {
				mEntryFunction = SetArrayElement<FunctionElement>(am.bkh(-420786761), false, true, false, (Element.Factory)ElementFactories.AutodetectFactory, value);
			}
		}

		/// <summary>Get or set the Extend entry.</summary>
		public IList<bool> EntryExtend {
			get {
				if (mEntryExtend == null) {
					// Extend is read as booleans, unlike the numeric arrays in this class.
					mEntryExtend = GetAtomicArrayElement<bool>(am.bkh(-420786815), false, AtomicTypes.Booleans);
				}
				return mEntryExtend;
			}
			set {
				mEntryExtend = SetAtomicArrayElement<bool>(am.bkh(-420786815), AtomicTypes.Booleans, mEntryExtend, value);
			}
		}

		/// <summary>
		/// Clear cached Element objects so they get fresh ones from the dictionary.
		/// </summary>
		public override void ClearCache() {
			base.ClearCache();
			// All four cached arrays are dropped so the next read rebuilds them from the
			// dictionary.
			mEntryCoords = null;
			mEntryDomain = null;
			mEntryFunction = null;
			mEntryExtend = null;
		}
	}
}
