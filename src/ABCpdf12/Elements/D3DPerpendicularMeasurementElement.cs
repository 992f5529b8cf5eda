/*
 * Wraps a PDF dictionary whose Subtype is PerpendicularMeasurement. Array-valued entries and the S
 * element are loaded lazily into protected fields on first read. Setters write through helper
 * calls and keep whatever those helpers return. ClearCache drops the cached values so the next
 * read reloads them from the dictionary. Validate walks every entry in a fixed order, reporting
 * missing required entries, wrong Type or Subtype values, and C arrays of the wrong length or with
 * out-of-range items.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Collections.Concurrent;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;

namespace WebAlvetor.ABCpdf12.Elements
{
	/// <summary>
	/// Scalar and string entries are read from the dictionary on each access, while numeric arrays
	/// and the S element are kept in the fields below.
	/// </summary>
	public class D3DPerpendicularMeasurementElement : D3DMeasurementElement
	{
		/// <summary>
		/// Each array field starts null, meaning not loaded yet; the matching Entry getter fills it
		/// on first access and ClearCache resets it.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryAP; // Numbers
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryA1; // Numbers
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryA2; // Numbers
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryD1; // Numbers
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryTP; // Numbers
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryTY; // Numbers
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryC; // Numbers
		/// <summary>
		/// Holds the S element once EntryS has loaded it; reset by ClearCache like the array
		/// fields.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ProjectionAnnotationElement mEntryS; // Element
		
		public D3DPerpendicularMeasurementElement() {}

		/// <summary>
		/// Throws ArgumentException when Assign returns false, so a constructed instance is always
		/// bound to its atom and host.
		/// </summary>
		public D3DPerpendicularMeasurementElement(Atoms.Atom atom, IndirectObject host) : this()
		{
			if (!Assign(atom, host))
				throw new ArgumentException("conversion");
		}
		public D3DPerpendicularMeasurementElement(IndirectObject obj) : this()
		{
			if (!Assign(obj))
				throw new ArgumentException("conversion");
		}
		/// <summary>
		/// Indirect and Direct force the Indirect flag; Default leaves it at the base default.
		/// Create uses relation.Host, so the new element belongs to the same document as relation.
		/// </summary>
		public D3DPerpendicularMeasurementElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			if (options == CreationOptions.Indirect)
				Indirect = true;
			if (options == CreationOptions.Direct)
				Indirect = false;
			Create(relation.Host);
		}

		/// <summary>
		/// Passes the current Indirect flag, so the clone keeps this object's direct or indirect
		/// form.
		/// </summary>
		public override object Clone()
		{
			return (Element.Clone<D3DPerpendicularMeasurementElement>(this, Indirect));
		}

		/// <summary>
		/// Base entries are added first. Optional keys such as Type, N1, N2, TS, C, P, UT and S are
		/// left out of this list.
		/// </summary>
		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			entries.AddRange(new string[]{
				"Subtype", "AP", "A1", "A2", "D1", "TP", "TY", "V", "U"
			});
		}
 
		/// @nodoc
		public override PDFVersion GetEntryVersion(string entry)
		{
			// The base class answer wins whenever it is not Null. Otherwise each listed key maps
			// to PDF17Extension3, and any other key falls through and returns Null.
			var p = base.GetEntryVersion(entry);
			if (p != PDFVersion.Null) return p;
			switch (entry)
			{
				case "Type":
				case "Subtype":
				case "AP":
				case "A1":
				case "N1":
				case "A2":
				case "N2":
				case "D1":
				case "TP":
				case "TY":
				case "TS":
				case "C":
				case "V":
				case "U":
				case "P":
				case "UT":
				case "S":
					return PDFVersion.PDF17Extension3;
			}
			return p;
		}
		
		public override void Validate(Validation validation)
		{
			try
			{
				// Returning here still runs the finally block, so Finish is called and
				// ValidationContext is cleared even when Start declines.
				if (!validation.Start(this)) return;
				base.Validate(validation);
				// Set before the array checks so each wrapper can be handed the same context while
				// its items are read.
				ValidationContext = validation;
				validation.Start("Type");
				// Type is optional, so a null value passes. Any value other than 3DMeasure is
				// reported.
				switch (EntryType)
				{
					case "3DMeasure":
					case null: break;
					default: validation.ReportIncorrectEntryValue(EntryType); break;
				}
				validation.Start("Subtype");
				var indexSubtype = EntrySubtype;
				// A null Subtype is reported once here; the null case in the switch below keeps it
				// from being reported a second time as an incorrect value.
				if (indexSubtype == null) validation.ReportMissingRequiredEntry();
				switch (indexSubtype)
				{
					case "PerpendicularMeasurement":
					case null: break;
					default: validation.ReportIncorrectEntryValue(indexSubtype); break;
				}
				validation.Start("AP");
				var indexAP = EntryAP;
				if (indexAP == null) validation.ReportMissingRequiredEntry();
				if (indexAP != null)
				{
					// Every item is read while the wrapper holds the context, so anything reported
					// during the read is tied to AP. The finally block clears the context even if
					// a read throws.
					var __len = indexAP.Count;
					try 
					{
						mEntryAP.ValidationContext = ValidationContext;
						for (int __index = 0; __index < __len; __index++)
						{
							var __value = indexAP[__index];
						}
					}
					finally 
					{
						mEntryAP.ValidationContext = null;
					}
				}
				validation.Start("A1");
				var indexA1 = EntryA1;
				if (indexA1 == null) validation.ReportMissingRequiredEntry();
				if (indexA1 != null)
				{
					var __len = indexA1.Count;
					try 
					{
						mEntryA1.ValidationContext = ValidationContext;
						for (int __index = 0; __index < __len; __index++)
						{
							var __value = indexA1[__index];
						}
					}
					finally 
					{
						mEntryA1.ValidationContext = null;
					}
				}
				// N1 is only read; no value or presence check is made on it.
				validation.Start("N1");
				var indexN1 = EntryN1;
				validation.Start("A2");
				var indexA2 = EntryA2;
				if (indexA2 == null) validation.ReportMissingRequiredEntry();
				if (indexA2 != null)
				{
					var __len = indexA2.Count;
					try 
					{
						mEntryA2.ValidationContext = ValidationContext;
						for (int __index = 0; __index < __len; __index++)
						{
							var __value = indexA2[__index];
						}
					}
					finally 
					{
						mEntryA2.ValidationContext = null;
					}
				}
				// N2 is only read, like N1.
				validation.Start("N2");
				var indexN2 = EntryN2;
				validation.Start("D1");
				var indexD1 = EntryD1;
				if (indexD1 == null) validation.ReportMissingRequiredEntry();
				if (indexD1 != null)
				{
					var __len = indexD1.Count;
					try 
					{
						mEntryD1.ValidationContext = ValidationContext;
						for (int __index = 0; __index < __len; __index++)
						{
							var __value = indexD1[__index];
						}
					}
					finally 
					{
						mEntryD1.ValidationContext = null;
					}
				}
				validation.Start("TP");
				var indexTP = EntryTP;
				if (indexTP == null) validation.ReportMissingRequiredEntry();
				if (indexTP != null)
				{
					var __len = indexTP.Count;
					try 
					{
						mEntryTP.ValidationContext = ValidationContext;
						for (int __index = 0; __index < __len; __index++)
						{
							var __value = indexTP[__index];
						}
					}
					finally 
					{
						mEntryTP.ValidationContext = null;
					}
				}
				validation.Start("TY");
				var indexTY = EntryTY;
				if (indexTY == null) validation.ReportMissingRequiredEntry();
				if (indexTY != null)
				{
					var __len = indexTY.Count;
					try 
					{
						mEntryTY.ValidationContext = ValidationContext;
						for (int __index = 0; __index < __len; __index++)
						{
							var __value = indexTY[__index];
						}
					}
					finally 
					{
						mEntryTY.ValidationContext = null;
					}
				}
				// TS is optional and is only read, with no range check.
				validation.Start("TS");
				var indexTS = EntryTS;
				validation.Start("C");
				{
				var indexC = EntryC;
				if (indexC != null)
				{
					var __len = indexC.Count;
					// A length other than 3 is reported, but the loop still checks each item that
					// is present. For example, [0.2, 1.5] reports a count of 2 and also reports
					// 1.5.
					if (__len != 3) { validation.ReportIncorrectNumberOfEntries(3, __len); }
					try 
					{
						mEntryC.ValidationContext = ValidationContext;
						for (int __index = 0; __index < __len; __index++)
						{
							var __value = indexC[__index];
							// Items must lie in the closed range 0 to 1; 0 and 1 pass, while -0.1
							// and 1.01 are reported.
							if (__value < 0) { validation.ReportIncorrectEntryValue(__value.ToString()); }
							if (__value > 1) { validation.ReportIncorrectEntryValue(__value.ToString()); }
						}
					}
					finally 
					{
						mEntryC.ValidationContext = null;
					}
				}
				}
				// V and U are required but are checked only for presence, not for their values.
				validation.Start("V");
				var indexV = EntryV;
				if (indexV == null) validation.ReportMissingRequiredEntry();
				validation.Start("U");
				var indexU = EntryU;
				if (indexU == null) validation.ReportMissingRequiredEntry();
				// P and UT are optional and are only read.
				validation.Start("P");
				var indexP = EntryP;
				validation.Start("UT");
				var indexUT = EntryUT;
				validation.Start("S");
				{
				var __value = EntryS;
				if (__value != null)
				{
					// A null Ref means S is stored directly; that is reported, and S is still
					// validated in full afterwards.
					if (__value.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject();
					__value.Validate(validation);
				}
				}
			return;
			}
			catch(Exception e)
			{
				// Any exception during the walk is recorded on the validation rather than
				// propagated, so one bad entry does not abort the caller.
				validation.ReportException(this, e);
				return;
			}
			finally
			{
				// Runs on every exit path, so the context never outlives this call and Finish
				// always pairs with Start.
				ValidationContext = null;
				validation.Finish(this);
			}
		}

		/// @nodoc
		public IList<double> EntryAP
		{
			get
			{
				// Loaded only once per cache lifetime. Validate treats a null result as a missing
				// AP entry.
				if (mEntryAP == null) { mEntryAP = GetAtomicArrayElement<double>("AP", false, (AtomicTypes.Numbers)); }
				return mEntryAP;
			}
			// The field takes the helper's return value, so later reads use the wrapper the helper
			// produced rather than the value that was assigned.
			set { mEntryAP = SetAtomicArrayElement<double>("AP", AtomicTypes.Numbers, mEntryAP, value); }
		}
		/// @nodoc
		public IList<double> EntryA1
		{
			get
			{
				if (mEntryA1 == null) { mEntryA1 = GetAtomicArrayElement<double>("A1", false, (AtomicTypes.Numbers)); }
				return mEntryA1;
			}
			set { mEntryA1 = SetAtomicArrayElement<double>("A1", AtomicTypes.Numbers, mEntryA1, value); }
		}
		/// @nodoc
		public string EntryN1
		{
			// String and number entries have no cache field, so each get reads the dictionary
			// again and needs no reset in ClearCache.
			get { return GetString("N1"); }
			set { SetString("N1", value); }
		}
		/// @nodoc
		public IList<double> EntryA2
		{
			get
			{
				if (mEntryA2 == null) { mEntryA2 = GetAtomicArrayElement<double>("A2", false, (AtomicTypes.Numbers)); }
				return mEntryA2;
			}
			set { mEntryA2 = SetAtomicArrayElement<double>("A2", AtomicTypes.Numbers, mEntryA2, value); }
		}
		/// @nodoc
		public string EntryN2
		{
			get { return GetString("N2"); }
			set { SetString("N2", value); }
		}
		/// @nodoc
		public IList<double> EntryD1
		{
			get
			{
				if (mEntryD1 == null) { mEntryD1 = GetAtomicArrayElement<double>("D1", false, (AtomicTypes.Numbers)); }
				return mEntryD1;
			}
			set { mEntryD1 = SetAtomicArrayElement<double>("D1", AtomicTypes.Numbers, mEntryD1, value); }
		}
		/// @nodoc
		public IList<double> EntryTP
		{
			get
			{
				if (mEntryTP == null) { mEntryTP = GetAtomicArrayElement<double>("TP", false, (AtomicTypes.Numbers)); }
				return mEntryTP;
			}
			set { mEntryTP = SetAtomicArrayElement<double>("TP", AtomicTypes.Numbers, mEntryTP, value); }
		}
		/// @nodoc
		public IList<double> EntryTY
		{
			get
			{
				if (mEntryTY == null) { mEntryTY = GetAtomicArrayElement<double>("TY", false, (AtomicTypes.Numbers)); }
				return mEntryTY;
			}
			set { mEntryTY = SetAtomicArrayElement<double>("TY", AtomicTypes.Numbers, mEntryTY, value); }
		}
		/// @nodoc
		public double? EntryTS
		{
			// Returns null when TS is absent, which is why the type is nullable.
			get { return GetReal("TS"); }
			set { SetReal("TS", value); }
		}
		/// @nodoc
		public IList<double> EntryC
		{
			get
			{
				if (mEntryC == null) { mEntryC = GetAtomicArrayElement<double>("C", false, (AtomicTypes.Numbers)); }
				return mEntryC;
			}
			set { mEntryC = SetAtomicArrayElement<double>("C", AtomicTypes.Numbers, mEntryC, value); }
		}
		/// @nodoc
		public double? EntryV
		{
			get { return GetReal("V"); }
			set { SetReal("V", value); }
		}
		/// @nodoc
		public string EntryU
		{
			get { return GetString("U"); }
			set { SetString("U", value); }
		}
		/// @nodoc
		public int? EntryP
		{
			get { return GetNum("P"); }
			set { SetNum("P", value); }
		}
		/// @nodoc
		public string EntryUT
		{
			get { return GetString("UT"); }
			set { SetString("UT", value); }
		}
		/// @nodoc
		public ProjectionAnnotationElement EntryS
		{
			get
			{
				// Cached like the arrays; Validate treats a null result as S being absent.
				if (mEntryS == null) { mEntryS = GetElement<ProjectionAnnotationElement>("S", true, null); }
				return mEntryS;
			}
			set { mEntryS = SetElement<ProjectionAnnotationElement>("S", true, null, value); }
		}
		
		/// <summary>
		/// Only cached wrappers are nulled here; uncached scalar and string entries always read
		/// fresh, so they need no reset.
		/// </summary>
		public override void ClearCache()
		{
			base.ClearCache();
			mEntryAP = null;
			mEntryA1 = null;
			mEntryA2 = null;
			mEntryD1 = null;
			mEntryTP = null;
			mEntryTY = null;
			mEntryC = null;
			mEntryS = null;
		}
	}
}
