using System;
using System.Diagnostics;
using System.Collections;
using System.Collections.Generic;

using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;
using WebAlvetor.ABCpdf12.Operations;

namespace WebAlvetor.ABCpdf12.Elements {
	/// <summary>
	/// Class that represents Type3 Function PDF object.
	/// </summary>
	///
	/// <remarks>
	/// Associated to PDFName.Functions, PDFName.Bounds and PDFName.Encode entries.
	/// </remarks>
	public class Type3FunctionElement : FunctionElement {

		#region Construction

		/// <inheritdoc />
		public Type3FunctionElement() {
		}

		/// <inheritdoc />
		/// <param name="atom">Atom to construct from.</param>
		/// <param name="host">Host to construct into.</param>
		public Type3FunctionElement(Atom atom, IndirectObject host) : this() {
			// Assign reports failure by returning false, so the constructor turns that into an
			// exception; a half-built element is never returned.
			if (Assign(atom, host) == false) {
				throw new System.ArgumentException(am.bkh(-420744256));
			}
		}
		
		/// <inheritdoc />
		/// <param name="obj">The indirect handle to construct from.</param>
		public Type3FunctionElement(IndirectObject obj) : this() {
			if (Assign(obj) == false) {
				throw new System.ArgumentException(am.bkh(-420744436));
			}
		}
		
		/// <inheritdoc />
		/// <param name="relation">Relative element of the new element.</param>
		/// <param name="options">Creation options.</param>
		public Type3FunctionElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
			// Unlike the Type3 font, this class does not set Indirect in its parameterless
			// constructor, so Default keeps the base setting.
			if (options == CreationOptions.Indirect) {
				Indirect = true;
			}
			if (options == CreationOptions.Direct) {
				Indirect = false;
			}
			Create(relation.Host);
		}

		/// <inheritdoc />
		public override object Clone() {
			return Clone(this, Indirect);
		}

		#endregion

		#region Support

		/// <summary>
		/// The required entries here are the function type, the list of subfunctions, the bounds
		/// and the encode array, and they are added on top of the base entries.
		/// </summary>
		internal override void GetRequiredEntries(List<string> entries) {
			base.GetRequiredEntries(entries);
			entries.AddRange(new string[] {
			am.bkh(-420793201),
			am.bkh(-420786733),
			am.bkh(-420795521),
			am.bkh(-420787266),
			});
		}

		/// <inheritdoc />
		/// <param name="entry">Name of the table.</param>
		public override PDFVersion GetEntryVersion(string entry) {
			// Entries the base class knows come back with its version; every entry added here is
			// reported as PDF 1.0.
			var version = base.GetEntryVersion(entry);
			if (version != PDFVersion.Unknown) {
				return version;
			}
			if (entry == am.bkh(-420793201)) {
				version = PDFVersion.PDF10;
			}
			else if (entry == am.bkh(-420786733)) {
				version = PDFVersion.PDF10;
			}
			else if (entry == am.bkh(-420795521)) {
				version = PDFVersion.PDF10;
			}
			else if (entry == am.bkh(-420787266)) {
				version = PDFVersion.PDF10;
			}
			return version;
		}

		/// <inheritdoc />
		/// <param name="validation">Validation structure.</param>
		public override void Validate(Validation validation) {
			try {
				if (validation.Start(this) == false) {
					return;
				}
				base.Validate(validation);
				// The context is set after the base class has been validated, and the finally
				// block always clears it.
				ValidationContext = validation;
				validation.Start(am.bkh(-420793201));
				{
					var functiontype = this.EntryFunctionType;
					if (!functiontype.HasValue) {
						validation.ReportMissingRequiredEntry();
					}
					// A missing function type is reported once only; a value other than 3 is
					// reported as wrong.
					if (functiontype.HasValue && functiontype != 3) {
						validation.ReportIncorrectEntryValue(functiontype.ToString());
					}

				}
				validation.Start(am.bkh(-420786733));
				var functions = EntryFunctions;
				if (functions == null) {
					validation.ReportMissingRequiredEntry();
				}
				if (functions != null) {
					var functions_count = functions.Count;
					try {
						mEntryFunctions.ValidationContext = ValidationContext;
						for (var functions_i = 0; functions_i < functions_count; functions_i++) {
							var functions_Item = functions[functions_i];
							// Null items are skipped rather than reported. Each subfunction that
							// is present is validated on its own, which can recurse into nested
							// functions.
							if (functions_Item != null) {
								functions_Item.Validate(validation);
							}
						}
					} finally {
						mEntryFunctions.ValidationContext = null;
					}
				}
				// Bounds and Encode are only checked for presence and readable items. Their counts
				// are not checked against the number of functions.
				validation.Start(am.bkh(-420795521));
				var bounds = this.EntryBounds; int bounds_count = 0;
				if (bounds == null) {
					validation.ReportMissingRequiredEntry();
				}
				if (bounds != null) {
					bounds_count = bounds.Count;
					try {
						mEntryBounds.ValidationContext = ValidationContext;
						for (var bounds_i = 0; bounds_i < bounds_count; bounds_i++) {
							var bounds_Item = bounds[bounds_i];
						}
					} finally {
						mEntryBounds.ValidationContext = null;
					}
				}
				validation.Start(am.bkh(-420787266));
				var encode = this.EntryEncode; int encode_count = 0;
				if (encode == null) {
					validation.ReportMissingRequiredEntry();
				}
				if (encode != null) {
					encode_count = encode.Count;
					try {
						mEntryEncode.ValidationContext = ValidationContext;
						for (var encode_i = 0; encode_i < encode_count; encode_i++) {
							var encode_Item = encode[encode_i];
						}
					} finally {
						mEntryEncode.ValidationContext = null;
					}
				}
			}
			catch (Exception exception_) {
				// An exception is reported for this element and then swallowed, so validation of
				// the rest of the document goes on.
				validation.ReportException(this, exception_);
			}
			finally {
				ValidationContext = null;
				validation.Finish(this);
			}
		}

		#endregion

		#region Entries

		/// <summary>
		/// Gets or Sets the PDFName.Functions entry.
		/// </summary>
		///
		/// <remarks>
		/// Associated to PDFName.Functions entry.
		/// A required entry.
		/// </remarks>
		///
		/// <example>
		/// The example shows how to get and set the Functions.
		/// <code>
		/// [Visual Basic]
		/// Dim doc As New Doc()
		/// doc.Read("myfile.pdf")
		/// 
		/// ' get the value
		/// Dim theType3FunctionElement As Type3FunctionElement = ...
		/// Dim functionsValue As ArrayElement(Of FunctionElement) = theType3FunctionElement.EntryFunctions
		/// 
		/// ' set the value
		/// Dim theType3FunctionElementValue As New ArrayElement(Of FunctionElement)(doc.Document.Objects)
		/// theType3FunctionElement.EntryFunctions = theType3FunctionElementValue
		/// </code>
		/// </example>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<FunctionElement> mEntryFunctions;
		public ArrayElement<FunctionElement> EntryFunctions {
			get {
				if (mEntryFunctions == null) {
					// With the flags used here, the Functions entry is read as an array only;
					// compare the shading's Function entry, which is read with the second flag
					// set.
					mEntryFunctions = GetArrayElement<FunctionElement>(am.bkh(-420786733), false, false, false, ElementFactories.AutodetectFactory);
				}
				return mEntryFunctions;
			}
			set {
				mEntryFunctions = SetArrayElement<FunctionElement>(am.bkh(-420786733), false, false, false, ElementFactories.AutodetectFactory, value);
			}
		}
		
		/// <summary>
		/// Gets or Sets the PDFName.Bounds entry.
		/// </summary>
		///
		/// <remarks>
		/// Associated to PDFName.Bounds entry.
		/// A required entry.
		/// </remarks>
		///
		/// <example>
		/// The example shows how to get and set the Bounds.
		/// <code>
		/// [Visual Basic]
		/// Dim doc As New Doc()
		/// doc.Read("myfile.pdf")
		/// 
		/// ' get the value
		/// Dim theType3FunctionElement As Type3FunctionElement = ...
		/// Dim boundsValue As IList(Of Double) = theType3FunctionElement.EntryBounds
		/// 
		/// ' set the value
		/// Dim theType3FunctionElementValue As Double() =  ...
		/// theType3FunctionElement.EntryBounds = theType3FunctionElementValue
		/// </code>
		/// </example>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryBounds;
		public IList<double> EntryBounds {
			get {
				if (mEntryBounds == null) {
					mEntryBounds = GetAtomicArrayElement<double>(am.bkh(-420795521), false, AtomicTypes.Numbers);
				}
				return mEntryBounds;
			}
			set {
				mEntryBounds = SetAtomicArrayElement<double>(am.bkh(-420795521), AtomicTypes.Numbers, mEntryBounds, value);
			}
		}
		
		/// <summary>
		/// Gets or Sets the PDFName.Encode entry.
		/// </summary>
		///
		/// <remarks>
		/// Associated to PDFName.Encode entry.
		/// A required entry.
		/// </remarks>
		///
		/// <example>
		/// The example shows how to get and set the Encode.
		/// <code>
		/// [Visual Basic]
		/// Dim doc As New Doc()
		/// doc.Read("myfile.pdf")
		/// 
		/// ' get the value
		/// Dim theType3FunctionElement As Type3FunctionElement = ...
		/// Dim encodeValue As IList(Of Double) = theType3FunctionElement.EntryEncode
		/// 
		/// ' set the value
		/// Dim theType3FunctionElementValue As Double() =  ...
		/// theType3FunctionElement.EntryEncode = theType3FunctionElementValue
		/// </code>
		/// </example>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryEncode;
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
		#endregion
		/// <inheritdoc />
		public override void ClearCache() {
			base.ClearCache();
			// Each cached entry is cleared so the next read comes from the dictionary again; a new
			// cached property has to be cleared here as well.
			mEntryFunctions = null;
			mEntryBounds = null;
			mEntryEncode = null;
		}
	}
}
