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
	/// <para>The Type 2 shading definition specifies an axial gradient that blends between two points.</para>
	/// </summary>
	public class Type2ShadingElement : ShadingElement
	{
		/// <summary>
		/// Each array wrapper is cached on first read so validation can set its context on the
		/// instance the accessor returned.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryCoords;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryDomain;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<FunctionElement> mEntryFunction;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<bool> mEntryExtend;

		#region Construction

		/// <summary>
		/// Initializes a new instance of the <see cref="Type2ShadingElement"/> class.
		/// </summary>
		public Type2ShadingElement()
		{ }

		/// <summary>
		/// Initializes a new instance of the <see cref="Type2ShadingElement"/> class from the supplied <see cref="IndirectObject"/> and host.
		/// </summary>
		/// <param name="atom">The atom of the <see cref="IndirectObject"/>.</param>
		/// <param name="host">The host <see cref="IndirectObject"/> that owns <paramref name="atom"/>.</param>
		/// <exception cref="ArgumentException">Thrown if <paramref name="atom"/> is not a <see cref="IndirectObject"/> element or <paramref name="host"/> is null.</exception>
		/// <see cref="Element.Assign(Atom, IndirectObject)"/>
		public Type2ShadingElement(Atom atom, IndirectObject host) : this()
		{ if (!Assign(atom, host)) throw new ArgumentException(Xlat._("PDF object expected")); }

		/// <summary>
		/// Initializes a new instance of the <see cref="Type2ShadingElement"/> class from the supplied instance.
		/// </summary>
		/// <param name="obj">The <see cref="IndirectObject"/> element that acts as model for the new element</param>
		/// <exception cref="ArgumentException"><paramref name="obj"/> doesn't contain the required entries.</exception>
		public Type2ShadingElement(IndirectObject obj) : this()
		{ if (!Assign(obj)) throw new ArgumentException(Xlat._("Missing required entries")); }

		/// <summary>
		/// Initializes a new instance of the <see cref="Type2ShadingElement"/> class that is
		/// related to the supplied <see cref="Element"/>.
		/// </summary>
		/// <param name="relation">The relation <see cref="Element"/> that is the subject of the
		/// new property accessor instance.</param>
		/// <param name="options">Specify <see cref="CreationOptions.Indirect"/> to create an indirect
		/// <see cref="Element"/> or <see cref="CreationOptions.Direct"/> to create a direct one.</param>
		public Type2ShadingElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			// Default leaves Indirect at the base setting; only an explicit Indirect or Direct
			// option changes it.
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
		public override object Clone() { return Clone<Type2ShadingElement>(this, Indirect); }

		/// <summary>
		/// Collect required entries for a dictionary of this type.
		/// </summary>
		/// <param name="entries">A list of entries to populate</param>
		internal override void GetRequiredEntries(List<string> entries)
		{
			// ShadingType, Coords and Function extend the base required entries rather than
			// replacing them.
			base.GetRequiredEntries(entries);
			entries.AddRange(new string []
			{
				@"ShadingType"         /* Required, integer */,
				@"Coords"              /* Required, array */,
				@"Function"            /* Required, function or array */
	});
		}

		/// <summary>
		/// Get feature version where an entry was deprecated or introduced
		/// </summary>
		/// <param name="entry">the source entry</param>
		/// <returns>the version</returns>
		public override PDFVersion GetEntryVersion(string entry)
		{
			// Entries the base class knows keep its version; only those it reports Unknown are
			// resolved here.
			var retVal = base.GetEntryVersion(entry);
			if (retVal != PDFVersion.Unknown) return retVal;
			switch (entry)
			{
			case "ShadingType": return PDFVersion.PDF10;
			case "Coords": return PDFVersion.PDF10;
			case "Domain": return PDFVersion.PDF10;
			case "Function": return PDFVersion.PDF10;
			case "Extend": return PDFVersion.PDF10;
			}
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
			// A refused start skips all checks, while the finally block still clears the context
			// and calls Finish.
			if (!validation.Start(this)) return;
			base.Validate(validation);
			// Assigned after base.Validate so nested array reads below report through this
			// validation.
			ValidationContext = validation;
																			validation.Start(@"ShadingType");
			var entryShadingType = EntryShadingType;
			if (!entryShadingType.HasValue) { validation.ReportMissingRequiredEntry(); }
			// Only a present ShadingType other than 2 is flagged; a missing one gets just the
			// missing-entry report.
			if (entryShadingType.HasValue && entryShadingType != 2) { validation.ReportIncorrectEntryValue(entryShadingType.ToString()); }
																			validation.Start(@"Coords");
			var entryCoords = EntryCoords;
			if (entryCoords == null) { validation.ReportMissingRequiredEntry(); }
			// Coords must hold four numbers; on a wrong count every item present is still read so
			// bad values are also reported.
			if (entryCoords != null)
			{ var count = entryCoords.Count; if (count != 4) { validation.ReportIncorrectNumberOfEntries(4, count); } try { mEntryCoords.ValidationContext = ValidationContext; for (var i = 0; i < count; i++) { _ = entryCoords[i]; } } finally { mEntryCoords.ValidationContext = null; }}
																			validation.Start(@"Domain");
			var entryDomain = EntryDomain;
			// Domain is optional but, if present, must hold exactly two numbers.
			if (entryDomain != null)
			{ var count = entryDomain.Count; if (count != 2) { validation.ReportIncorrectNumberOfEntries(2, count); } try { mEntryDomain.ValidationContext = ValidationContext; for (var i = 0; i < count; i++) { _ = entryDomain[i]; } } finally { mEntryDomain.ValidationContext = null; }}
																			validation.Start(@"Function");
			var entryFunction = EntryFunction;
			if (entryFunction == null) { validation.ReportMissingRequiredEntry(); }
			// Each function in the array is validated in turn; null items are skipped without a
			// report.
			if (entryFunction != null)
			{ var count = entryFunction.Count; try { mEntryFunction.ValidationContext = ValidationContext; for (var i = 0; i < count; i++) { var element = entryFunction[i]; if (element != null) element.Validate(validation); } } finally { mEntryFunction.ValidationContext = null; }}
																			validation.Start(@"Extend");
			var entryExtend = EntryExtend;
			// Extend is optional but, if present, must hold exactly two booleans.
			if (entryExtend != null)
			{ var count = entryExtend.Count; if (count != 2) { validation.ReportIncorrectNumberOfEntries(2, count); } try { mEntryExtend.ValidationContext = ValidationContext; for (var i = 0; i < count; i++) { _ = entryExtend[i]; } } finally { mEntryExtend.ValidationContext = null; }}
			}
			catch (Exception e) { validation.ReportException(this, e); }
			finally { ValidationContext = null; validation.Finish(this); }
		}
		#endregion

		#region Nested Concepts

		#endregion

		#region Entry accessors

		/// <summary>
		/// Get or set the value of the <see cref="N:Coords"/> entry.
		/// </summary>
		public IList<double> EntryCoords { get { if (mEntryCoords == null) mEntryCoords = GetAtomicArrayElement<double>(@"Coords", false, AtomicTypes.Numbers); return mEntryCoords; } set { mEntryCoords = SetAtomicArrayElement(@"Coords", AtomicTypes.Numbers, mEntryCoords, value); } }

		/// <summary>
		/// Get or set the value of the <see cref="N:Domain"/> entry.
		/// </summary>
		public IList<double> EntryDomain { get { if (mEntryDomain == null) mEntryDomain = GetAtomicArrayElement<double>(@"Domain", false, AtomicTypes.Numbers); return mEntryDomain; } set { mEntryDomain = SetAtomicArrayElement(@"Domain", AtomicTypes.Numbers, mEntryDomain, value); } }

		/// <summary>
		/// Get or set the value of the <see cref="N:Function"/> entry.
		/// </summary>
		public ArrayElement<FunctionElement> EntryFunction { get { if (mEntryFunction == null) mEntryFunction = GetArrayElement<FunctionElement>(@"Function", false, true, false, ElementFactories.AutodetectFactory); return mEntryFunction; } set { mEntryFunction = SetArrayElement(@"Function", false, true, false, ElementFactories.AutodetectFactory, value); } }

		/// <summary>
		/// Get or set the value of the <see cref="N:Extend"/> entry.
		/// </summary>
		public IList<bool> EntryExtend { get { if (mEntryExtend == null) mEntryExtend = GetAtomicArrayElement<bool>(@"Extend", false, AtomicTypes.Booleans); return mEntryExtend; } set { mEntryExtend = SetAtomicArrayElement(@"Extend", AtomicTypes.Booleans, mEntryExtend, value); } }
		#endregion

		#region Caching

		/// <summary>
		/// Clear ancillary state
		/// </summary>
		public override void ClearCache()
		{
			// Cached wrappers are reset so the accessors rebuild them from the dictionary on next
			// use.
			base.ClearCache();
			mEntryCoords = null;
			mEntryDomain = null;
			mEntryFunction = null;
			mEntryExtend = null;
		}
		#endregion
	}
}
