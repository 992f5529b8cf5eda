using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;

using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;

namespace WebAlvetor.ABCpdf12.Elements {
	/// <summary>
	/// Class that represents Type3 Shading PDF object.
	/// </summary>
	///
	/// <remarks>
	/// Associated to ShadingType Radial.
	/// </remarks>
	public class Type3ShadingElement : ShadingElement {

		#region Construction

		/// <inheritdoc />
		public Type3ShadingElement() {
		}

		/// <inheritdoc />
		/// <param name="atom">Atom to construct from.</param>
		/// <param name="host">Host to construct into.</param>
		public Type3ShadingElement(Atom atom, IndirectObject host) : this() {
			if (Assign(atom, host) == false) {
				throw new System.ArgumentException(am.bkh(-420744256));
			}
		}
		
		/// <inheritdoc />
		/// <param name="obj">The indirect handle to construct from.</param>
		public Type3ShadingElement(IndirectObject obj) : this() {
			if (Assign(obj) == false) {
				throw new System.ArgumentException(am.bkh(-420744436));
			}
		}
		
		/// <inheritdoc />
		/// <param name="relation">Relative element of the new element.</param>
		/// <param name="options">Creation options.</param>
		public Type3ShadingElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
			// Only the explicit options change Indirect; Default keeps the base class setting.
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
		/// Domain and Extend are left out here because they are optional, but they still get
		/// versions below and are checked when present.
		/// </summary>
		internal override void GetRequiredEntries(List<string> entries) {
			base.GetRequiredEntries(entries);
			entries.AddRange(new string[] {
			am.bkh(-420793120),
			am.bkh(-420786796),
			am.bkh(-420786761),
			});
		}

		/// <inheritdoc />
		/// <param name="entry">Name of the table.</param>
		public override PDFVersion GetEntryVersion(string entry) {
			var version = base.GetEntryVersion(entry);
			if (version != PDFVersion.Unknown) {
				return version;
			}
			// This table also covers the optional Domain and Extend entries, so their version is
			// known even though they are not required.
			if (entry == am.bkh(-420793120)) {
				version = PDFVersion.PDF10;
			}
			else if (entry == am.bkh(-420786796)) {
				version = PDFVersion.PDF10;
			}
			else if (entry == am.bkh(-420795434)) {
				version = PDFVersion.PDF10;
			}
			else if (entry == am.bkh(-420786761)) {
				version = PDFVersion.PDF10;
			}
			else if (entry == am.bkh(-420786815)) {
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
				ValidationContext = validation;
				validation.Start(am.bkh(-420793120));
				{
					var shadingtype = this.EntryShadingType;
					if (!shadingtype.HasValue) {
						validation.ReportMissingRequiredEntry();
					}
					// A missing shading type is reported only once; any value other than 3 is
					// reported as wrong.
					if (shadingtype.HasValue && shadingtype != 3) {
						validation.ReportIncorrectEntryValue(shadingtype.ToString());
					}

				}
				validation.Start(am.bkh(-420786796));
				var coords = this.EntryCoords; int coords_count = 0;
				if (coords == null) {
					validation.ReportMissingRequiredEntry();
				}
				if (coords != null) {
					coords_count = coords.Count;
					// The coordinates must be exactly six numbers; a wrong count is reported and
					// the items are still read.
					if (coords_count != 6) {
						validation.ReportIncorrectNumberOfEntries(6, coords_count);
					}
					try {
						mEntryCoords.ValidationContext = ValidationContext;
						for (var coords_i = 0; coords_i < coords_count; coords_i++) {
							var coords_Item = coords[coords_i];
						}
					} finally {
						mEntryCoords.ValidationContext = null;
					}
				}
				validation.Start(am.bkh(-420795434));
				var domain = this.EntryDomain; int domain_count = 0;
				// Domain is optional, so it is checked only when present, and then it must hold
				// exactly two numbers.
				if (domain != null) {
					domain_count = domain.Count;
					if (domain_count != 2) {
						validation.ReportIncorrectNumberOfEntries(2, domain_count);
					}
					try {
						mEntryDomain.ValidationContext = ValidationContext;
						for (var domain_i = 0; domain_i < domain_count; domain_i++) {
							var domain_Item = domain[domain_i];
						}
					} finally {
						mEntryDomain.ValidationContext = null;
					}
				}
				validation.Start(am.bkh(-420786761));
				var function = this.EntryFunction;
				if (function == null) {
					validation.ReportMissingRequiredEntry();
				}
				// Every function that is present is validated, whether it was stored as one
				// function or as an array of them.
				if (function != null) {
					var function_count = function.Count;
					try {
						mEntryFunction.ValidationContext = ValidationContext;
						for (var function_i = 0; function_i < function_count; function_i++) {
							var function_Item = function[function_i];
							if (function_Item != null) {
								function_Item.Validate(validation);
							}
						}
					} finally {
						mEntryFunction.ValidationContext = null;
					}
				}
				validation.Start(am.bkh(-420786815));
				var extend = this.EntryExtend; int extend_count = 0;
				// Extend is optional, but when present it must hold exactly two booleans.
				if (extend != null) {
					extend_count = extend.Count;
					if (extend_count != 2) {
						validation.ReportIncorrectNumberOfEntries(2, extend_count);
					}
					try {
						mEntryExtend.ValidationContext = ValidationContext;
						for (var extend_i = 0; extend_i < extend_count; extend_i++) {
							var extend_Item = extend[extend_i];
						}
					} finally {
						mEntryExtend.ValidationContext = null;
					}
				}
			}
			catch (Exception exception_) {
				validation.ReportException(this, exception_);
			}
			finally {
				// The context is always cleared and Finish is always called, even after an
				// exception has been caught and reported.
				ValidationContext = null;
				validation.Finish(this);
			}
		}

		#endregion

		#region Entries

		/// <summary>
		/// Gets or Sets the PDFName.Coords entry.
		/// The order of the values is: x0, y0, r0, x1, y1, r1.
		/// </summary>
		///
		/// <remarks>
		/// Associated to PDFName.Coords entry.
		/// A required entry.
		/// </remarks>
		///
		/// <example>
		/// The example shows how to get and set the Coords.
		/// <code>
		/// [Visual Basic]
		/// Dim doc As New Doc()
		/// doc.Read("myfile.pdf")
		/// 
		/// ' get the value
		/// Dim theType3ShadingElement As Type3ShadingElement = ...
		/// Dim coordsValue As IList(Of Double) = theType3ShadingElement.EntryCoords
		/// 
		/// ' set the value
		/// Dim theType3ShadingElementValue As Double() =  ...
		/// theType3ShadingElement.EntryCoords = theType3ShadingElementValue
		/// </code>
		/// </example>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryCoords;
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
		
		/// <summary>
		/// Gets or Sets the PDFName.Domain entry.
		/// The order of the values is t0, t1.
		/// </summary>
		///
		/// <remarks>
		/// Associated to PDFName.Domain entry.
		/// A optional entry.
		/// </remarks>
		///
		/// <example>
		/// The example shows how to get and set the Domain.
		/// <code>
		/// [Visual Basic]
		/// Dim doc As New Doc()
		/// doc.Read("myfile.pdf")
		/// 
		/// ' get the value
		/// Dim theType3ShadingElement As Type3ShadingElement = ...
		/// Dim domainValue As IList(Of Double) = theType3ShadingElement.EntryDomain
		/// 
		/// ' set the value
		/// Dim theType3ShadingElementValue As Double() =  ...
		/// theType3ShadingElement.EntryDomain = theType3ShadingElementValue
		/// </code>
		/// </example>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryDomain;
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

		/// <summary>
		/// Gets or Sets the PDFName.Function entry.
		/// </summary>
		///
		/// <remarks>
		/// Associated to PDFName.Function entry.
		/// A required entry.
		/// </remarks>
		///
		/// <example>
		/// The example shows how to get and set the Function.
		/// <code>
		/// [Visual Basic]
		/// Dim doc As New Doc()
		/// doc.Read("myfile.pdf")
		/// 
		/// ' get the value
		/// Dim theType3ShadingElement As Type3ShadingElement = ...
		/// Dim functionValue As ArrayElement(Of FunctionElement) = theType3ShadingElement.EntryFunction
		/// 
		/// ' set the value
		/// Dim theType3ShadingElementValue As New ArrayElement(Of FunctionElement)(doc.Document.Objects)
		/// theType3ShadingElement.EntryFunction = theType3ShadingElementValue
		/// </code>
		/// </example>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<FunctionElement> mEntryFunction;
		public ArrayElement<FunctionElement> EntryFunction {
			get {
				if (mEntryFunction == null) {
					// The second flag is true here but false for the Functions entry of the
					// function element, so this entry is read differently from that one.
					mEntryFunction = GetArrayElement<FunctionElement>(am.bkh(-420786761), false, true, false, ElementFactories.AutodetectFactory);
				}
				return mEntryFunction;
			}
			set {
				mEntryFunction = SetArrayElement<FunctionElement>(am.bkh(-420786761), false, true, false, ElementFactories.AutodetectFactory, value);
			}
		}
		
		/// <summary>
		/// Gets or Sets the PDFName.Extend entry.
		/// </summary>
		///
		/// <remarks>
		/// Associated to PDFName.Extend entry.
		/// A optional entry.
		/// </remarks>
		///
		/// <example>
		/// The example shows how to get and set the Extend.
		/// <code>
		/// [Visual Basic]
		/// Dim doc As New Doc()
		/// doc.Read("myfile.pdf")
		/// 
		/// ' get the value
		/// Dim theType3ShadingElement As Type3ShadingElement = ...
		/// Dim extendValue As IList(Of Boolean) = theType3ShadingElement.EntryExtend
		/// 
		/// ' set the value
		/// Dim theType3ShadingElementValue As Boolean() =  ...
		/// theType3ShadingElement.EntryExtend = theType3ShadingElementValue
		/// </code>
		/// </example>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<bool> mEntryExtend;
		public IList<bool> EntryExtend {
			get {
				if (mEntryExtend == null) {
					// The values are read as booleans, not numbers, so they need a different
					// atomic type from the other arrays here.
					mEntryExtend = GetAtomicArrayElement<bool>(am.bkh(-420786815), false, AtomicTypes.Booleans);
				}
				return mEntryExtend;
			}
			set {
				mEntryExtend = SetAtomicArrayElement<bool>(am.bkh(-420786815), AtomicTypes.Booleans, mEntryExtend, value);
			}
		}
		#endregion
		/// <inheritdoc />
		public override void ClearCache() {
			// The base caches are cleared first, then all four cached entries of this class, so
			// every later read comes from the dictionary again.
			base.ClearCache();
			mEntryCoords = null;
			mEntryDomain = null;
			mEntryFunction = null;
			mEntryExtend = null;
		}
	}
}
