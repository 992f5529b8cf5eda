using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf13.Objects;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Exceptions;
using Xlat = WebAlvetor.ABCpdf13.Xlat.Localization;

namespace WebAlvetor.ABCpdf13.Elements
{
	/// <summary>
	/// <para>Type 2 functions are exponential interpolation functions.</para>
	/// </summary>
	/// <remarks>
	/// A Type 2 function is identified by having <see cref="WebAlvetor.ABCpdf13.Elements.FunctionElement.EntryFunctionType"/>
	/// set to 2. Additional information can be exposed by the function:
	/// <list type="bullet">
	/// <item><term><see cref="EntryC0"/></term>
	/// <description>Specifies the vector of output values when <i>x</i> = 0.</description>
	/// </item>
	/// <item><term><see cref="EntryC1"/></term>
	/// <description>Specifies the vector of output values when <i>x</i> = 1.</description>
	/// </item>
	/// <item><term><see cref="EntryN"/></term>
	/// <description>Specifies the interpolation exponent.</description>
	/// </item>
	/// </list></remarks>
	public class Type2FunctionElement : FunctionElement
	{
		/// <summary>
		/// The C0 array is cached here after first read so validation can attach its context to the
		/// same instance the accessor returns; ClearCache resets it.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryC0;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryC1;

		#region Construction

		/// <summary>
		/// Initializes a new instance of the <see cref="Type2FunctionElement"/> class.
		/// </summary>
		public Type2FunctionElement()
		{ }

		/// <summary>
		/// Initializes a new instance of the <see cref="Type2FunctionElement"/> class from the supplied <see cref="IndirectObject"/> and host.
		/// </summary>
		/// <param name="atom">The atom of the <see cref="IndirectObject"/>.</param>
		/// <param name="host">The host <see cref="IndirectObject"/> that owns <paramref name="atom"/>.</param>
		/// <exception cref="ArgumentException">Thrown if <paramref name="atom"/> is not a <see cref="IndirectObject"/> element or <paramref name="host"/> is null.</exception>
		/// <see cref="Element.Assign(Atom, IndirectObject)"/>
		public Type2FunctionElement(Atom atom, IndirectObject host) : this()
		{ if (!Assign(atom, host)) throw new ArgumentException(Xlat._("PDF object expected")); }

		/// <summary>
		/// Initializes a new instance of the <see cref="Type2FunctionElement"/> class from the supplied instance.
		/// </summary>
		/// <param name="obj">The <see cref="IndirectObject"/> element that acts as model for the new element</param>
		/// <exception cref="ArgumentException"><paramref name="obj"/> doesn't contain the required entries.</exception>
		public Type2FunctionElement(IndirectObject obj) : this()
		{ if (!Assign(obj)) throw new ArgumentException(Xlat._("Missing required entries")); }

		/// <summary>
		/// Initializes a new instance of the <see cref="Type2FunctionElement"/> class that is
		/// related to the supplied <see cref="Element"/>.
		/// </summary>
		/// <param name="relation">The relation <see cref="Element"/> that is the subject of the
		/// new property accessor instance.</param>
		/// <param name="options">Specify <see cref="CreationOptions.Indirect"/> to create an indirect
		/// <see cref="Element"/> or <see cref="CreationOptions.Direct"/> to create a direct one.</param>
		public Type2FunctionElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			// Default leaves Indirect at whatever the base chose, so only an explicit Indirect or
			// Direct option overrides it.
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}

		#endregion

		#region Core

		/// <summary>
		/// Clone the element creating a new host and element chain.
		/// </summary>
		/// <returns>Injected clone</returns>
		public override object Clone() { return Clone<Type2FunctionElement>(this, Indirect); }

		/// <summary>
		/// Collect required entries for a dictionary of this type.
		/// </summary>
		/// <param name="entries">A list of entries to populate</param>
		internal override void GetRequiredEntries(List<string> entries)
		{
			// Base entries are added first, so this list extends the inherited required set rather
			// than replacing it.
			base.GetRequiredEntries(entries);
			entries.AddRange(new string []
			{
				@"FunctionType"        /* Required, integer */,
				@"N"                   /* Required, number */
	});
		}

		/// <summary>
		/// Get feature version where an entry was deprecated or introduced
		/// </summary>
		/// <param name="entry">the source entry</param>
		/// <returns>the version</returns>
		public override PDFVersion GetEntryVersion(string entry)
		{
			// A version known to the base class wins, so only entries the base does not recognise
			// fall through to this switch.
			var retVal = base.GetEntryVersion(entry);
			if (retVal != PDFVersion.Unknown) return retVal;
			switch (entry)
			{
			case "FunctionType": return PDFVersion.PDF10;
			case "C0": return PDFVersion.PDF10;
			case "C1": return PDFVersion.PDF10;
			case "N": return PDFVersion.PDF10;
			}
			// Any entry not named here, including C0 and C1 misspelt, reports Unknown rather than
			// a default version.
			return PDFVersion.Unknown;
		}

		/// <summary>
		/// Perform full validation of element.
		/// </summary>
		/// <param name="validation">A validation context.</param>
		public override void Validate(Validation validation)
		{
			try
			{
			// If the validation context refuses to start this element, nothing is checked and the
			// finally block still calls Finish.
			if (!validation.Start(this)) return;
			base.Validate(validation);
			// ValidationContext must be set after base.Validate, since the base may clear it in
			// its own finally block.
			ValidationContext = validation;
																			validation.Start(@"FunctionType");
			var entryFunctionType = EntryFunctionType;
			if (!entryFunctionType.HasValue) { validation.ReportMissingRequiredEntry(); }
			// A present FunctionType other than 2 is reported as wrong, while an absent one is
			// reported only as missing, never both.
			if (entryFunctionType.HasValue && entryFunctionType != 2) { validation.ReportIncorrectEntryValue(entryFunctionType.ToString()); }
																			validation.Start(@"C0");
			// C0 and C1 are optional, so a null array is not reported; only present arrays have
			// their items read.
			var entryC0 = EntryC0;
			if (entryC0 != null)
			{ var count = entryC0.Count; try { mEntryC0.ValidationContext = ValidationContext; for (var i = 0; i < count; i++) { _ = entryC0[i]; } } finally { mEntryC0.ValidationContext = null; }}
																			validation.Start(@"C1");
			var entryC1 = EntryC1;
			if (entryC1 != null)
			{ var count = entryC1.Count; try { mEntryC1.ValidationContext = ValidationContext; for (var i = 0; i < count; i++) { _ = entryC1[i]; } } finally { mEntryC1.ValidationContext = null; }}
																			// N is required but its value is not range checked
																			// here; any number passes, including zero or
																			// negative.
																			validation.Start(@"N");
			if (!EntryN.HasValue) { validation.ReportMissingRequiredEntry(); }
			}
			catch (Exception e) { validation.ReportException(this, e); }
			finally { ValidationContext = null; validation.Finish(this); }
		}
		#endregion

		#region Nested Concepts

		#endregion

		#region Entry accessors

		/// <summary>
		/// Get or set the entry value that specifies the vector of output values when <i>x</i> = 0.
		/// </summary>
		public IList<double> EntryC0 { get { if (mEntryC0 == null) mEntryC0 = GetAtomicArrayElement<double>(@"C0", false, AtomicTypes.Numbers); return mEntryC0; } set { mEntryC0 = SetAtomicArrayElement(@"C0", AtomicTypes.Numbers, mEntryC0, value); } }

		/// <summary>
		/// Get or set the entry value that specifies the vector of output values when <i>x</i> = 1.
		/// </summary>
		public IList<double> EntryC1 { get { if (mEntryC1 == null) mEntryC1 = GetAtomicArrayElement<double>(@"C1", false, AtomicTypes.Numbers); return mEntryC1; } set { mEntryC1 = SetAtomicArrayElement(@"C1", AtomicTypes.Numbers, mEntryC1, value); } }

		/// <summary>
		/// Get or set the entry value that specifies the interpolation exponent.
		/// </summary>
		public double? EntryN { get { return GetReal(@"N"); } set { SetReal(@"N", value); } }
		#endregion

		#region Caching

		/// <summary>
		/// Clear ancillary state
		/// </summary>
		public override void ClearCache()
		{
			// Cached arrays are dropped so the next accessor call rereads them from the
			// dictionary.
			base.ClearCache();
			mEntryC0 = null;
			mEntryC1 = null;
		}
		#endregion
	}
}
