/*
 * Wraps a PDF dictionary of radial measurement data (Subtype "RD") and exposes each entry as a
 * typed property, using the base element's dictionary helpers. Array entries and the S
 * sub-dictionary are read lazily into cached wrapper fields. ClearCache drops those fields so the
 * next read reloads them, while scalar entries go to the dictionary on every access. Validate
 * walks the entries in a fixed order, opening each with validation.Start before its checks, and
 * reports missing required entries, wrong fixed values and out-of-range colour components.
 * GetRequiredEntries and GetEntryVersion add this type's entry names and versions on top of the
 * base class's answers.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

using WebAlvetor.ABCpdf12;
using WebAlvetor.ABCpdf12.Objects;
using WebAlvetor.ABCpdf12.Atoms;

namespace WebAlvetor.ABCpdf12.Elements
{

	/// <summary>
	/// EntryType, used in Validate, is not declared here and comes from the base measurement
	/// element.
	/// </summary>
	public class D3DRadialMeasurementElement : D3DMeasurementElement
	{
		#region Constructors

		public D3DRadialMeasurementElement()
			: base()
		{
		}

		/// <summary>
		/// If Assign rejects the atom and host pair, the constructor throws ArgumentException
		/// instead of leaving a half-set element.
		/// </summary>
		public D3DRadialMeasurementElement(Atom atom, IndirectObject host)
			: this()
		{
			if (!Assign(atom, host))
				throw new ArgumentException("atom");
		}

		/// <summary>
		/// Same rule as the atom constructor: a rejected indirect object makes construction throw.
		/// </summary>
		public D3DRadialMeasurementElement(IndirectObject obj)
			: this()
		{
			if (!Assign(obj))
				throw new ArgumentException("obj");
		}

		/// <summary>
		/// Builds a new entry in the same host as relation, so a null relation fails at
		/// relation.Host. With Default the Indirect flag keeps whatever the base constructor set;
		/// only Indirect or Direct change it, and they do so before Create runs.
		/// </summary>
		public D3DRadialMeasurementElement(Element relation, CreationOptions options = CreationOptions.Default)
			: this()
		{
			if (options == CreationOptions.Indirect)
				Indirect = true;

			if (options == CreationOptions.Direct)
				Indirect = false;

			Create(relation.Host);
		}



		#endregion

		#region Public Methods

		/// <summary>
		/// Passes the current Indirect flag, together with the source, to the shared generic clone
		/// helper.
		/// </summary>
		public override object Clone()
		{

			return Clone<D3DRadialMeasurementElement>(this, Indirect);
		}

		#endregion

		#region Internal and Protected Methods

		/// <summary>
		/// The base names are added first and this type's names are appended after them; names that
		/// appear in both lists are not filtered out.
		/// </summary>
		internal override void GetRequiredEntries(List<String> entries)
		{
			base.GetRequiredEntries(entries);

			entries.AddRange(new[]
			{
				"Subtype",
				"AP",
				"A1",
				"A2",
				"TP",
				"TX",
				"TY",
				"V",
				"U",
			});
		}

		/// <summary>
		/// A base answer other than PDF10 wins outright; PDF10 is treated as "no specific version",
		/// and only then is the local table consulted. Example: for "A3", if the base gives PDF10,
		/// the result is PDF17Extension3, while an unlisted name such as "Foo" falls through and
		/// returns PDF10.
		/// </summary>
		public override PDFVersion GetEntryVersion(String entry)
		{
			PDFVersion baseVersion = base.GetEntryVersion(entry);
			if (baseVersion != PDFVersion.PDF10)
				return baseVersion;

			switch (entry)
			{
				case "Type": return PDFVersion.PDF17Extension3;
				case "Subtype": return PDFVersion.PDF17Extension3;
				case "AP": return PDFVersion.PDF17Extension3;
				case "A1": return PDFVersion.PDF17Extension3;
				case "A2": return PDFVersion.PDF17Extension3;
				case "N2": return PDFVersion.PDF17Extension3;
				case "A3": return PDFVersion.PDF17Extension3;
				case "A4": return PDFVersion.PDF17Extension3;
				case "TP": return PDFVersion.PDF17Extension3;
				case "TX": return PDFVersion.PDF17Extension3;
				case "TY": return PDFVersion.PDF17Extension3;
				case "EL": return PDFVersion.PDF17Extension3;
				case "TS": return PDFVersion.PDF17Extension3;
				case "C": return PDFVersion.PDF17Extension3;
				case "V": return PDFVersion.PDF17Extension3;
				case "U": return PDFVersion.PDF17Extension3;
				case "P": return PDFVersion.PDF17Extension3;
				case "UT": return PDFVersion.PDF17Extension3;
				case "SC": return PDFVersion.PDF17Extension3;
				case "R": return PDFVersion.PDF17Extension3;
				case "S": return PDFVersion.PDF17Extension3;
			}

			return baseVersion;
		}

		/// <summary>
		/// An early return when Start(this) is false still runs the finally block, so Finish(this)
		/// is reached on every path. An exception in any entry check is caught below, and the
		/// entries after the failing one go unchecked in that run.
		/// </summary>
		public override void Validate(Validation validation)
		{
			try
			{
				if (!validation.Start(this))
					return;

				base.Validate(validation);

				// This is set after base validation and cleared in finally, so the S check can
				// report through it.
				ValidationContext = validation;

				// Type is optional, but any present value other than "Mea" is reported.
				validation.Start("Type");
				{
					var value = EntryType;
					if (value != "Mea" && value != null)
						validation.ReportIncorrectEntryValue(value);
				}


				// Subtype is required and must be exactly "RD". A missing value is reported only
				// as missing, not also as a wrong value.
				validation.Start("Subtype");
				{
					var value = EntrySubtype;
					if (value == null)
						validation.ReportMissingRequiredEntry();
					if (value != "RD" && value != null)
						validation.ReportIncorrectEntryValue(value);
				}

				validation.Start("AP");
				{
					var value = EntryAP;
					if (value == null)
						validation.ReportMissingRequiredEntry();
					if (value != null)
					{
						int n = value.Count;
						
						// Each item is read while the array wrapper's ValidationContext points at
						// this run, so any report the wrapper makes during a read lands here. The
						// finally block detaches it even if a read throws.
						try
						{
							mEntryAP.ValidationContext = ValidationContext;
							for (int i = 0; i < n; ++i)
							{
								var v = value[i];
							}
						}
						finally
						{
							mEntryAP.ValidationContext = null;
						}
					}
				}

				validation.Start("A1");
				{
					var value = EntryA1;
					if (value == null)
						validation.ReportMissingRequiredEntry();
					if (value != null)
					{
						int n = value.Count;
						try
						{
							mEntryA1.ValidationContext = ValidationContext;
							for (int i = 0; i < n; ++i)
							{
								var v = value[i];
							}
						}
						finally
						{
							mEntryA1.ValidationContext = null;
						}
					}
				}

				validation.Start("A2");
				{
					var value = EntryA2;
					if (value == null)
						validation.ReportMissingRequiredEntry();
						
					if (value != null)
					{
						int n = value.Count;
						try
						{
							mEntryA2.ValidationContext = ValidationContext;
							for (int i = 0; i < n; ++i)
							{
								var v = value[i];
							}
						}
						finally
						{
							mEntryA2.ValidationContext = null;
						}
					}
				}

				// N2 is read, but no rule is applied to it.
				validation.Start("N2");
				{
					var value = EntryN2;
				}

				// A3 and A4 are optional, so their absence is not reported; when present they are
				// read item by item, like AP.
				validation.Start("A3");
				{
					var value = EntryA3;
					if (value != null)
					{
						int n = value.Count;
						try
						{
							mEntryA3.ValidationContext = ValidationContext;
							for (int i = 0; i < n; ++i)
							{
								var v = value[i];
							}
						}
						finally
						{
							mEntryA3.ValidationContext = null;
						}
					}
				}

				validation.Start("A4");
				{
					var value = EntryA4;
					if (value != null)
					{
						int n = value.Count;
						try
						{
							mEntryA4.ValidationContext = ValidationContext;
							for (int i = 0; i < n; ++i)
							{
								var v = value[i];
							}
						}
						finally
						{
							mEntryA4.ValidationContext = null;
						}
					}
				}

				// TP, TX and TY are required arrays and are handled exactly like AP.
				validation.Start("TP");
				{
					var value = EntryTP;
					if (value == null)
						validation.ReportMissingRequiredEntry();
					if (value != null)
					{
						int n = value.Count;
						try
						{
							mEntryTP.ValidationContext = ValidationContext;
							for (int i = 0; i < n; ++i)
							{
								var v = value[i];
							}
						}
						finally
						{
							mEntryTP.ValidationContext = null;
						}
					}
				}

				validation.Start("TX");
				{
					var value = EntryTX;
					if (value == null)
						validation.ReportMissingRequiredEntry();
					if (value != null)
					{
						int n = value.Count;
						try
						{
							mEntryTX.ValidationContext = ValidationContext;
							for (int i = 0; i < n; ++i)
							{
								var v = value[i];
							}
						}
						finally
						{
							mEntryTX.ValidationContext = null;
						}
					}
				}

				validation.Start("TY");
				{
					var value = EntryTY;
					if (value == null)
						validation.ReportMissingRequiredEntry();
					if (value != null)
					{
						int n = value.Count;
						try
						{
							mEntryTY.ValidationContext = ValidationContext;
							for (int i = 0; i < n; ++i)
							{
								var v = value[i];
							}
						}
						finally
						{
							mEntryTY.ValidationContext = null;
						}
					}
				}

				// EL and TS are read with no further rule.
				validation.Start("EL");
				{
					var value = EntryEL;
				}

				validation.Start("TS");
				{
					var value = EntryTS;
				}

				// C is optional. When present it must have 3 items, each between 0 and 1. A wrong
				// count does not stop the item checks: [0.5, 1.2] reports "expected 3, got 2" and
				// then reports 1.2 as out of range.
				validation.Start("C");
				{
					var value = EntryC;
					if (value != null)
					{
						int n = value.Count;
					
						if (n != 3)
							validation.ReportIncorrectNumberOfEntries(3, n);
					
						try
						{
							mEntryC.ValidationContext = ValidationContext;
							for (int i = 0; i < n; ++i)
							{
								var v = value[i];
								if (v < 0)
									validation.ReportIncorrectEntryValue(v.ToString());
								if (v > 1)
									validation.ReportIncorrectEntryValue(v.ToString());
							}
						}
						finally
						{
							mEntryC.ValidationContext = null;
						}
					}
				}

				// V and U are required, but their values are not checked.
				validation.Start("V");
				{
					var value = EntryV;
					if (value == null)
						validation.ReportMissingRequiredEntry();
				}

				validation.Start("U");
				{
					var value = EntryU;
					if (value == null)
						validation.ReportMissingRequiredEntry();
				}

				// P, UT, SC and R are read with no rule applied.
				validation.Start("P");
				{
					var value = EntryP;
				}

				validation.Start("UT");
				{
					var value = EntryUT;
				}

				validation.Start("SC");
				{
					var value = EntrySC;
				}

				validation.Start("R");
				{
					var value = EntryR;
				}

				// S should be an indirect object. An inline dictionary (Ref is null) is reported,
				// but it is still validated recursively.
				validation.Start("S");
				{
					var value = EntryS;
					if (value != null)
					{
						if (value.Ref == null && ValidationContext != null)
							ValidationContext.ReportNotIndirectObject();

						value.Validate(validation);
					}
				}
			}
			catch (Exception ex)
			{
				validation.ReportException(this, ex);
			}
			finally
			{
				// Clearing here keeps this element from staying attached to a finished validation
				// run.
				ValidationContext = null;
				validation.Finish(this);
			}
		}

		#endregion

		#region Public Entries

		/// <summary>
		/// Cached wrapper for AP. The getter builds it on first read as an array of numbers, and
		/// the setter stores whatever SetAtomicArrayElement returns, so the cache follows each
		/// write. A1, A2, A3, A4, TP, TX, TY and C repeat this pattern.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<Double> mEntryAP;
		public IList<double> EntryAP
		{
			get
			{
				if (mEntryAP == null)
					mEntryAP = GetAtomicArrayElement<Double>("AP", false, AtomicTypes.Numbers);
				return mEntryAP;
			}
			set
			{
				mEntryAP = SetAtomicArrayElement("AP", AtomicTypes.Numbers, mEntryAP, value);
			}
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<Double> mEntryA1;
		public IList<double> EntryA1
		{
			get
			{
				if (mEntryA1 == null)
					mEntryA1 = GetAtomicArrayElement<Double>("A1", false, AtomicTypes.Numbers);
				return mEntryA1;
			}
			set
			{
				mEntryA1 = SetAtomicArrayElement("A1", AtomicTypes.Numbers, mEntryA1, value);
			}
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<Double> mEntryA2;
		public IList<double> EntryA2
		{
			get
			{
				if (mEntryA2 == null)
					mEntryA2 = GetAtomicArrayElement<Double>("A2", false, AtomicTypes.Numbers);
				return mEntryA2;
			}
			set
			{
				mEntryA2 = SetAtomicArrayElement("A2", AtomicTypes.Numbers, mEntryA2, value);
			}
		}

		/// <summary>
		/// Scalar entries like this one are not cached: each get reads the dictionary, so
		/// ClearCache has nothing to reset for them.
		/// </summary>
		public String EntryN2
		{
			get
			{
				return GetString("N2");
			}
			set
			{
				SetString("N2", value);
			}
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<Double> mEntryA3;
		public IList<double> EntryA3
		{
			get
			{
				if (mEntryA3 == null)
					mEntryA3 = GetAtomicArrayElement<Double>("A3", false, AtomicTypes.Numbers);
				return mEntryA3;
			}
			set
			{
				mEntryA3 = SetAtomicArrayElement("A3", AtomicTypes.Numbers, mEntryA3, value);
			}
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<Double> mEntryA4;
		public IList<double> EntryA4
		{
			get
			{
				if (mEntryA4 == null)
					mEntryA4 = GetAtomicArrayElement<Double>("A4", false, AtomicTypes.Numbers);
				return mEntryA4;
			}
			set
			{
				mEntryA4 = SetAtomicArrayElement("A4", AtomicTypes.Numbers, mEntryA4, value);
			}
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<Double> mEntryTP;
		public IList<double> EntryTP
		{
			get
			{
				if (mEntryTP == null)
					mEntryTP = GetAtomicArrayElement<Double>("TP", false, AtomicTypes.Numbers);
				return mEntryTP;
			}
			set
			{
				mEntryTP = SetAtomicArrayElement("TP", AtomicTypes.Numbers, mEntryTP, value);
			}
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<Double> mEntryTX;
		public IList<double> EntryTX
		{
			get
			{
				if (mEntryTX == null)
					mEntryTX = GetAtomicArrayElement<Double>("TX", false, AtomicTypes.Numbers);
				return mEntryTX;
			}
			set
			{
				mEntryTX = SetAtomicArrayElement("TX", AtomicTypes.Numbers, mEntryTX, value);
			}
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<Double> mEntryTY;
		public IList<double> EntryTY
		{
			get
			{
				if (mEntryTY == null)
					mEntryTY = GetAtomicArrayElement<Double>("TY", false, AtomicTypes.Numbers);
				return mEntryTY;
			}
			set
			{
				mEntryTY = SetAtomicArrayElement("TY", AtomicTypes.Numbers, mEntryTY, value);
			}
		}

		public Double? EntryEL
		{
			get
			{
				return GetReal("EL");
			}
			set
			{
				SetReal("EL", value);
			}
		}

		public Double? EntryTS
		{
			get
			{
				return GetReal("TS");
			}
			set
			{
				SetReal("TS", value);
			}
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<Double> mEntryC;
		public IList<double> EntryC
		{
			get
			{
				if (mEntryC == null)
					mEntryC = GetAtomicArrayElement<Double>("C", false, AtomicTypes.Numbers);
				return mEntryC;
			}
			set
			{
				mEntryC = SetAtomicArrayElement("C", AtomicTypes.Numbers, mEntryC, value);
			}
		}

		public Double? EntryV
		{
			get
			{
				return GetReal("V");
			}
			set
			{
				SetReal("V", value);
			}
		}

		public String EntryU
		{
			get
			{
				return GetString("U");
			}
			set
			{
				SetString("U", value);
			}
		}

		public Int32? EntryP
		{
			get
			{
				return GetNum("P");
			}
			set
			{
				SetNum("P", value);
			}
		}


		public String EntryUT
		{
			get
			{
				return GetString("UT");
			}
			set
			{
				SetString("UT", value);
			}
		}

		public Boolean? EntrySC
		{
			get
			{
				return GetBool("SC");
			}
			set
			{
				SetBool("SC", value);
			}
		}

		public Boolean? EntryR
		{
			get
			{
				return GetBool("R");
			}
			set
			{
				SetBool("R", value);
			}
		}

		/// <summary>
		/// S is cached like the arrays and is read and written through GetElement and SetElement.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ProjectionAnnotationElement mEntryS;
		public ProjectionAnnotationElement EntryS
		{
			get
			{
				if (mEntryS == null)
					mEntryS = GetElement<ProjectionAnnotationElement>("S", true, null);
				return mEntryS;
			}
			set
			{
				mEntryS = SetElement("S", true, null, value);
			}
		}

		#endregion

		/// <summary>
		/// The base cache is cleared first. Every cached wrapper is then dropped, so the next
		/// getter rebuilds it from the current dictionary instead of returning an older wrapper.
		/// </summary>
		public override void ClearCache()
		{
			base.ClearCache();

			mEntryAP = null;
			mEntryA1 = null;
			mEntryA2 = null;
			mEntryA3 = null;
			mEntryA4 = null;
			mEntryTP = null;
			mEntryTX = null;
			mEntryTY = null;
			mEntryC = null;
			mEntryS = null;
		}
	}
}
