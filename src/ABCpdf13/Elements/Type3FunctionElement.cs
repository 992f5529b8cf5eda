using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf13.Objects;

namespace WebAlvetor.ABCpdf13.Elements {
	/// <summary>
	/// Base class for storing type 3 function elements.
	/// </summary>
	public class Type3FunctionElement : FunctionElement {

		// -- members --

		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected ArrayElement<FunctionElement> mEntryFunctions;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryBounds;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryEncode;

		// -- interface --

		/// <summary>
		/// Create a new type 3 function element.
		/// </summary>
		public Type3FunctionElement() {
		}

		/// <summary>
		/// Construct from an existing <see cref="Atoms.Atom"/> and host.
		/// </summary>
		/// <param name="atom">Atom to use.</param>
		/// <param name="host">Host that owns this element.</param>
		/// <exception cref="ArgumentException">If the atom and/or host
		///	are not compatible with this element.</exception>
		public Type3FunctionElement(Atoms.Atom atom, IndirectObject host)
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
		public Type3FunctionElement(IndirectObject obj)
			: this() {
			if (Assign(obj) == false) throw new ArgumentException(am.bkh(-420744436));
		}

		/// <summary>
		/// Create a new type 3 function element attached to the host
		/// of an <see cref="Element"/>.
		/// </summary>
		/// <param name="relation">Element that this element
		/// belongs to.</param>
		/// <param name="options">Object creation options.</param>
		public Type3FunctionElement(Element relation, CreationOptions options = CreationOptions.Default)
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
		/// <returns>A new <see cref="Type3FunctionElement"/> object that shares
		/// no objects with the original.</returns>
		public override object Clone() {
			// The copy keeps the current Indirect setting.
			return Clone(this, Indirect);
		}

		// -- privates --

		internal override void GetRequiredEntries(List<string> entries) {
			// Base entries first, then the four added for this function type.
			base.GetRequiredEntries(entries);
			entries.AddRange(new string[] {
							 am.bkh(-420793201),
							 am.bkh(-420786733),
							 am.bkh(-420795521),
							 am.bkh(-420787266),
							 });
		}

		/// <summary>
		/// Get the PDF version required for a specific entry.
		/// </summary>
		/// <param name="entry">Entry to check.</param>
		/// <returns>The required PDF version.</returns>
		public override PDFVersion GetEntryVersion(string entry) {
			PDFVersion ret = base.GetEntryVersion(entry);
			// A version answered by the base class wins. Only Unknown falls through to this
			// class's checks.
			if (ret != PDFVersion.Unknown) return ret;

			if (entry == am.bkh(-420793201))
				return PDFVersion.PDF10;
			if (entry == am.bkh(-420786733))
				return PDFVersion.PDF10;
			if (entry == am.bkh(-420795521))
				return PDFVersion.PDF10;
			if (entry == am.bkh(-420787266))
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

				// The arrays below borrow this context while they are read.
				ValidationContext = validation;

				validation.Start(am.bkh(-420793201));
				{
					int? value = EntryFunctionType;
					if (value == null) validation.ReportMissingRequiredEntry();
					// FunctionType must equal 3. Any other number is reported as its string form,
					// for example "2".
					if (value != null && value != 3) validation.ReportIncorrectEntryValue(value.ToString());
				}

				validation.Start(am.bkh(-420786733));
				{
					int count;
					ArrayElement<FunctionElement> value = EntryFunctions;
					// Functions is required. Each non-null function in it is validated recursively
					// with the same Validation.
					if (value == null) validation.ReportMissingRequiredEntry();
					if (value != null) {
						count = value.Count;
						try {
							// The finally block below clears the array's context even if a child
							// Validate throws.
							mEntryFunctions.ValidationContext = ValidationContext;
							for (int i = 0; i < count; i++) {
								FunctionElement val = value[i];
								if (val != null) val.Validate(validation);
							}
						} finally {
							mEntryFunctions.ValidationContext = null;
						}
					}
				}

				validation.Start(am.bkh(-420795521));
				{
					int count;
					// Bounds is required here. Its length is not compared with the Functions
					// count.
					IList<double> value = EntryBounds;
					if (value == null) validation.ReportMissingRequiredEntry();
					if (value != null) {
						count = value.Count;
						try {
							mEntryBounds.ValidationContext = ValidationContext;
							for (int i = 0; i < count; i++) {
								double val = value[i];
							}
						} finally {
							mEntryBounds.ValidationContext = null;
						}
					}
				}

				validation.Start(am.bkh(-420787266));
				{
					int count;
					// Encode is required. Its length is not checked here.
					IList<double> value = EntryEncode;
					if (value == null) validation.ReportMissingRequiredEntry();
					if (value != null) {
						count = value.Count;
						try {
							mEntryEncode.ValidationContext = ValidationContext;
							for (int i = 0; i < count; i++) {
								double val = value[i];
							}
						} finally {
							mEntryEncode.ValidationContext = null;
						}
					}
				}

			}
			catch (Exception e) {
				// Exceptions are reported against this element and swallowed.
				validation.ReportException(this, e);
			}
			finally {
				// The context is reset before Finish, on every path out of the method.
				ValidationContext = null;
				validation.Finish(this);
			}
		}

		/// <summary>Get or set the Functions entry.</summary>
		public ArrayElement<FunctionElement> EntryFunctions {
			get {
				if (mEntryFunctions == null) {
					// Functions is read with the same flags in the getter and the setter. Keep the
					// two calls matched.
					mEntryFunctions = GetArrayElement<FunctionElement>(am.bkh(-420786733), false, false, false, (Element.Factory)ElementFactories.AutodetectFactory);
				}
				return mEntryFunctions;
			}
			set {
				mEntryFunctions = SetArrayElement<FunctionElement>(am.bkh(-420786733), false, false, false, (Element.Factory)ElementFactories.AutodetectFactory, value);
			}
		}

		/// <summary>Get or set the Bounds entry.</summary>
		public IList<double> EntryBounds {
			get {
				if (mEntryBounds == null) {
					mEntryBounds = GetAtomicArrayElement<double>(am.bkh(-420795521), false, AtomicTypes.Numbers);
				}
				return mEntryBounds;
			}
			set {
				// The existing cached array is passed in so the setter can update it.
				mEntryBounds = SetAtomicArrayElement<double>(am.bkh(-420795521), AtomicTypes.Numbers, mEntryBounds, value);
			}
		}

		/// <summary>Get or set the Encode entry.</summary>
		public IList<double> EntryEncode {
			get {
				if (mEntryEncode == null) {
					mEntryEncode = GetAtomicArrayElement<double>(am.bkh(-420787266), false, AtomicTypes.Numbers);
				}
				return mEntryEncode;
			}
			set {
				mEntryEncode = SetAtomicArrayElement<double>(am.bkh(-420787266), AtomicTypes.Numbers, mEntryEncode, value);
			}
		}

		/// <summary>
		/// Clear cached Element objects so they get fresh ones from the dictionary.
		/// </summary>
		public override void ClearCache() {
			base.ClearCache();
			// Each cached field must be cleared, or stale arrays would survive a dictionary
			// change.
			mEntryFunctions = null;
			mEntryBounds = null;
			mEntryEncode = null;
		}
	}
}
