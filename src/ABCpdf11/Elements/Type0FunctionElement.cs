using System;
using System.Collections.Generic;
using System.Diagnostics;

using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;

namespace WebAlvetor.ABCpdf11.Elements
{
	/// <summary>
	/// Produces a value for every point in an <c>m</c>-dimensional domain.
	/// </summary>
	/// <remarks>
	/// <para>A <see cref="Type0FunctionElement"/> is built on a <a href="StreamAtomicDictElement.html">stream object</a> externally
	/// with a lookup table in the stream.</para>
	/// </remarks>
	public class Type0FunctionElement : FunctionElement
	{
		/** @name Inner Entries */
		/*@{*/
		/// <summary>
		/// The entry <c>/Size</c>.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<int> mEntrySize;
		/// <summary>
		/// The entry <c>/Encode</c>.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryEncode;
		/// <summary>
		/// The entry <c>/Decode</c>.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryDecode;
		/*@}*/

		///<summary>Construct a new blank Type0 Function.</summary>
		public Type0FunctionElement()
		{
			// Functions default to indirect objects, as the data lives in a stream object.
			Indirect = true;
		}
		///<summary>Construct from an atom in an object soup.</summary>
		public Type0FunctionElement(Atom atom, IndirectObject host)
			: this()
		{
			// Assign fails unless the object is a stream, so a non-stream atom throws here.
			if (!Assign(atom, host))
				throw new ArgumentException("not Type0Function");
		}
		///<summary>Construct from an indirect object in an object soup.</summary>
		public Type0FunctionElement(IndirectObject obj)
			: this()
		{
			// A failed assignment of the indirect object throws an ArgumentException.
			if (!Assign(obj))
				throw new ArgumentException("not Type0Function");
		}
		///<summary>Construct with identical host to another element.</summary>
		public Type0FunctionElement(Element relation, CreationOptions options = CreationOptions.Default)
			: this()
		{
			// Default keeps the indirect setting; only explicit options change it.
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			// Create is overridden to build a new stream object in the related element's soup.
			Create(relation.Host);
		}

		/// <summary>Creates a default object in a given host.</summary>
		///<param name="host">The object soup to create in.</param>
		protected override void Create(IndirectObject host) { Assign(new StreamObject(host.Soup)); }

		// Documented in Element.cs
		public override bool Assign(Atom atom, IndirectObject host) { return base.Assign(atom, host) && Object is StreamObject; }

		/// <summary>Performs a deep copy of the element.</summary>
		public override object Clone() { return Element.Clone(this, Indirect); }

		// Documented in Element.cs
		internal override void GetRequiredEntries(List<string> entries)
		{
			// Inherited required keys are added before the sampled-function ones.
			base.GetRequiredEntries(entries);
			entries.AddRange(new string[] { Keys.FunctionType, Keys.Size, Keys.BitsPerSample });
		}
		// Documented in Element.cs
		public override PDFVersion GetEntryVersion(string entry)
		{
			// The base class answers first, then the stream element, and only then this switch.
			PDFVersion ret = base.GetEntryVersion(entry);
			if (ret != PDFVersion.Unknown) return ret;
			// Stream dictionary entries get their versions from the stream element.
			var t = StreamElement;
			if (t != null) { ret = t.GetEntryVersion(entry); if (ret != PDFVersion.Unknown) return ret; }
			switch (entry)
			{
				case Keys.FunctionType: return PDFVersion.PDF10;
				case Keys.Size: return PDFVersion.PDF10;
				case Keys.BitsPerSample: return PDFVersion.PDF10;
				case Keys.Order: return PDFVersion.PDF10;
				case Keys.Encode: return PDFVersion.PDF10;
				case Keys.Decode: return PDFVersion.PDF10;
			}
			return ret;
		}
		// Documented in Element.cs
		public override void Validate(Validation validation)
		{
			try
			{
				if (!validation.Start(this)) return;
				base.Validate(validation);
				// Validation
				ValidationContext = validation;
				// The stream holds the sample table, so a missing stream is reported as a missing
				// required entry.
				var stm = StreamElement;
				if (stm != null) stm.Validate(validation); if (stm == null) validation.ReportMissingRequiredEntry();
				// FunctionType must be exactly 0; a missing and a wrong value are reported
				// separately.
				validation.Start(Keys.FunctionType); { int? _r = EntryFunctionType; if (_r == null) validation.ReportMissingRequiredEntry(); if (_r != 0) if (_r != null) validation.ReportIncorrectEntryValue(_r.ToString()); }
				// Each Size value must be at least 1; values of 0 or below are each reported with
				// their value.
				validation.Start(Keys.Size); { var _s = EntrySize; if (_s == null) validation.ReportMissingRequiredEntry(); if (_s != null) { int ____iM = _s.Count; try { mEntrySize.ValidationContext = ValidationContext; for (int ____i = 0; ____i < ____iM; ____i++) { var _r = _s[____i]; if (_r < 1) validation.ReportIncorrectEntryValue(_r.ToString()); } } finally { mEntrySize.ValidationContext = null; } } }
				// BitsPerSample is checked only for presence, not for its allowed values.
				validation.Start(Keys.BitsPerSample); { int? _r = EntryBitsPerSample; if (_r == null) validation.ReportMissingRequiredEntry(); }
				// Order, when present, must lie from 1 to 3; 0 and 4 are both reported as
				// incorrect.
				validation.Start(Keys.Order); { int? _r = EntryOrder; if (_r < 1) if (_r != null) validation.ReportIncorrectEntryValue(_r.ToString()); if (_r > 3) if (_r != null) validation.ReportIncorrectEntryValue(_r.ToString()); }
				// Encode and Decode items are read but not range-checked; each array borrows the
				// context only while it is read.
				validation.Start(Keys.Encode); { var _e = EntryEncode; if (_e != null) { int ____iM = _e.Count; try { mEntryEncode.ValidationContext = ValidationContext; for (int ____i = 0; ____i < ____iM; ____i++) { var _r = _e[____i]; } } finally { mEntryEncode.ValidationContext = null; } } }
				validation.Start(Keys.Decode); { var _d = EntryDecode; if (_d != null) { int ____iM = _d.Count; try { mEntryDecode.ValidationContext = ValidationContext; for (int ____i = 0; ____i < ____iM; ____i++) { var _r = _d[____i]; } } finally { mEntryDecode.ValidationContext = null; } } }
			}
			catch (Exception ex) { validation.ReportException(this, ex); }
			finally { ValidationContext = null; validation.Finish(this); }
		}

		/// <summary>The <see cref="StreamElement"/> containing the function's data.</summary>
		public StreamElement StreamElement { get { return GetStreamElement(); } }

		/// <summary>An array of <c>m</c> numbers which specify the number integer sample values in each dimension.</summary>
		/// <remarks>
		/// <para>Sample values are non-negative numbers.</para>
		/// </remarks>
		public IList<int> EntrySize { get { if (mEntrySize == null) mEntrySize = GetAtomicArrayElement<int>(Keys.Size, false, AtomicTypes.Numbers); return mEntrySize; } set { mEntrySize = SetAtomicArrayElement<int>(Keys.Size, AtomicTypes.Numbers, mEntrySize, value); } }
		
		/// <summary>The number of bits used to represent each sample.</summary>
		/// <remarks>
		/// <para>Has to be 1, 2, 4, 8, 12, 16, 24 or 32.</para>
		/// </remarks>
		public int? EntryBitsPerSample { get { return GetNum(Keys.BitsPerSample); } set { SetNum(Keys.BitsPerSample, value); } }

		/// <summary>The order of interpolation between sample values.</summary>
		/// <remarks>
		/// <para>Must be 1, 2 or 3</para>
		/// </remarks>
		public int? EntryOrder { get { return GetNum(Keys.Order); } set { SetNum(Keys.Order, value); } }

		///<summary>An array of <c>2 x m</c> atomic objects specifying the linear mapping of input values into the domain of the function's sample table.</summary>
		public IList<double> EntryEncode { get { if (mEntryEncode == null) mEntryEncode = GetAtomicArrayElement<double>(Keys.Encode, false, AtomicTypes.Numbers); return mEntryEncode; } set { mEntryEncode = SetAtomicArrayElement<double>(Keys.Encode, AtomicTypes.Numbers, mEntryEncode, value); } }

		///<summary>An array of <c>2 x n</c> numbers specifying the linear mapping of sample values into the range appropriate for the function's output values.</summary>
		public IList<double> EntryDecode { get { if (mEntryDecode == null) mEntryDecode = GetAtomicArrayElement<double>(Keys.Decode, false, AtomicTypes.Numbers); return mEntryDecode; } set { mEntryDecode = SetAtomicArrayElement<double>(Keys.Decode, AtomicTypes.Numbers, mEntryDecode, value); } }

		/// <summary>Clears internal cache and propagates a cache clear down the element tree.</summary>
		public override void ClearCache()
		{
			// Base caches are cleared first, then the cached arrays so later reads return to the
			// dictionary.
			base.ClearCache();
			mEntrySize = null;
			mEntryEncode = null;
			mEntryDecode = null;
		}
	}
}
