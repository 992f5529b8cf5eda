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
	/// <para>Type 2 patterns, or shading patterns, define a gradient fill that varies under the control of a shading object.</para>
	/// </summary>
	public class Type2PatternElement : PatternElement
	{
		/// <summary>
		/// Shading, Matrix and ExtGState wrappers are cached after first read and reset by
		/// ClearCache.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ShadingElement mEntryShading;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryMatrix;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected GraphicsStateParameterElement mEntryExtGState;

		#region Construction

		/// <summary>
		/// Initializes a new instance of the <see cref="Type2PatternElement"/> class.
		/// </summary>
		public Type2PatternElement()
		{ }

		/// <summary>
		/// Initializes a new instance of the <see cref="Type2PatternElement"/> class from the supplied <see cref="IndirectObject"/> and host.
		/// </summary>
		/// <param name="atom">The atom of the <see cref="IndirectObject"/>.</param>
		/// <param name="host">The host <see cref="IndirectObject"/> that owns <paramref name="atom"/>.</param>
		/// <exception cref="ArgumentException">Thrown if <paramref name="atom"/> is not a <see cref="IndirectObject"/> element or <paramref name="host"/> is null.</exception>
		/// <see cref="Element.Assign(Atom, IndirectObject)"/>
		public Type2PatternElement(Atom atom, IndirectObject host) : this()
		{ if (!Assign(atom, host)) throw new ArgumentException(Xlat._("PDF object expected")); }

		/// <summary>
		/// Initializes a new instance of the <see cref="Type2PatternElement"/> class from the supplied instance.
		/// </summary>
		/// <param name="obj">The <see cref="IndirectObject"/> element that acts as model for the new element</param>
		/// <exception cref="ArgumentException"><paramref name="obj"/> doesn't contain the required entries.</exception>
		public Type2PatternElement(IndirectObject obj) : this()
		{ if (!Assign(obj)) throw new ArgumentException(Xlat._("Missing required entries")); }

		/// <summary>
		/// Initializes a new instance of the <see cref="Type2PatternElement"/> class that is
		/// related to the supplied <see cref="Element"/>.
		/// </summary>
		/// <param name="relation">The relation <see cref="Element"/> that is the subject of the
		/// new property accessor instance.</param>
		/// <param name="options">Specify <see cref="CreationOptions.Indirect"/> to create an indirect
		/// <see cref="Element"/> or <see cref="CreationOptions.Direct"/> to create a direct one.</param>
		public Type2PatternElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			// Default leaves Indirect at the base setting; only an explicit option overrides it.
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
		public override object Clone() { return Clone<Type2PatternElement>(this, Indirect); }

		/// <summary>
		/// Collect required entries for a dictionary of this type.
		/// </summary>
		/// <param name="entries">A list of entries to populate</param>
		internal override void GetRequiredEntries(List<string> entries)
		{
			// Base required entries come first, and PatternType and Shading are appended to them.
			base.GetRequiredEntries(entries);
			entries.AddRange(new string []
			{
				@"PatternType"         /* Required, integer */,
				@"Shading"             /* Required, dictionary or stream */
	});
		}

		/// <summary>
		/// Get feature version where an entry was deprecated or introduced
		/// </summary>
		/// <param name="entry">the source entry</param>
		/// <returns>the version</returns>
		public override PDFVersion GetEntryVersion(string entry)
		{
			// A version known to the base class is returned unchanged; this switch only answers
			// for entries the base leaves Unknown.
			var retVal = base.GetEntryVersion(entry);
			if (retVal != PDFVersion.Unknown) return retVal;
			switch (entry)
			{
			case "PatternType": return PDFVersion.PDF10;
			case "Shading": return PDFVersion.PDF10;
			case "Matrix": return PDFVersion.PDF10;
			case "ExtGState": return PDFVersion.PDF10;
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
			// A refused start skips all checks, but the finally block still clears
			// ValidationContext and calls Finish.
			if (!validation.Start(this)) return;
			base.Validate(validation);
			// Set after base.Validate so the base cannot leave this element without the context
			// its nested arrays borrow.
			ValidationContext = validation;
																			validation.Start(@"PatternType");
			var entryPatternType = EntryPatternType;
			if (!entryPatternType.HasValue) { validation.ReportMissingRequiredEntry(); }
			// Only a present value other than 2 is flagged, so a missing PatternType yields a
			// single missing-entry report.
			if (entryPatternType.HasValue && entryPatternType != 2) { validation.ReportIncorrectEntryValue(entryPatternType.ToString()); }
																			validation.Start(@"Shading");
			var entryShading = EntryShading;
			if (entryShading == null) { validation.ReportMissingRequiredEntry(); }
			// The nested shading validates itself against the same context, so its reports appear
			// under this pattern's validation.
			if (entryShading != null) { entryShading.Validate(validation); }
																			validation.Start(@"Matrix");
			var entryMatrix = EntryMatrix;
			// A present Matrix must hold exactly six numbers; a wrong count is reported yet every
			// item present is still read so bad values are reported too.
			if (entryMatrix != null)
			{ var count = entryMatrix.Count; if (count != 6) { validation.ReportIncorrectNumberOfEntries(6, count); } try { mEntryMatrix.ValidationContext = ValidationContext; for (var i = 0; i < count; i++) { _ = entryMatrix[i]; } } finally { mEntryMatrix.ValidationContext = null; }}
																			validation.Start(@"ExtGState");
			var entryExtGState = EntryExtGState;
			// ExtGState is optional, so absence is not reported and only a present dictionary is
			// validated.
			if (entryExtGState != null) { entryExtGState.Validate(validation); }
			}
			catch (Exception e) { validation.ReportException(this, e); }
			finally { ValidationContext = null; validation.Finish(this); }
		}
		#endregion

		#region Nested Concepts

		#endregion

		#region Entry accessors

		/// <summary>
		/// Get or set the value of the <see cref="N:PatternType"/> entry.
		/// </summary>
		public int? EntryPatternType { get { return GetNum(@"PatternType"); } set { SetNum(@"PatternType", value); } }

		/// <summary>
		/// Get or set the value of the <see cref="N:Shading"/> entry.
		/// </summary>
		public ShadingElement EntryShading { get { if (mEntryShading == null) mEntryShading = GetElement<ShadingElement>(@"Shading", false, ElementFactories.AutodetectFactory); return mEntryShading; } set { mEntryShading = SetElement(@"Shading", false, ElementFactories.AutodetectFactory, value); } }

		/// <summary>
		/// Get or set the value of the <see cref="N:Matrix"/> entry.
		/// </summary>
		public IList<double> EntryMatrix { get { if (mEntryMatrix == null) mEntryMatrix = GetAtomicArrayElement<double>(@"Matrix", false, AtomicTypes.Numbers); return mEntryMatrix; } set { mEntryMatrix = SetAtomicArrayElement(@"Matrix", AtomicTypes.Numbers, mEntryMatrix, value); } }

		/// <summary>
		/// Get or set the value of the <see cref="N:ExtGState"/> entry.
		/// </summary>
		public GraphicsStateParameterElement EntryExtGState { get { if (mEntryExtGState == null) mEntryExtGState = GetElement<GraphicsStateParameterElement>(@"ExtGState", false, null); return mEntryExtGState; } set { mEntryExtGState = SetElement(@"ExtGState", false, null, value); } }
		#endregion

		#region Caching

		/// <summary>
		/// Clear ancillary state
		/// </summary>
		public override void ClearCache()
		{
			// Dropping the cached wrappers forces the accessors to reread the dictionary on next
			// use.
			base.ClearCache();
			mEntryShading = null;
			mEntryMatrix = null;
			mEntryExtGState = null;
		}
		#endregion
	}
}
