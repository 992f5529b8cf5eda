/*
 * Wraps one dictionary-based element as typed properties, and checks its entries for validity and
 * for the PDF version they need. Array entries and the S entry are read lazily through getters and
 * cached in protected fields. ClearCache drops those cached wrappers so the next read fetches them
 * again from the underlying object. String and number entries are not cached and are read or
 * written on every access. Validate walks the entries in a fixed order, reporting each finding
 * under the key most recently passed to validation.Start.
 */
using System;
using System.Diagnostics;
using System.Collections.Generic;

using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;

namespace WebAlvetor.ABCpdf13.Elements
{
	public class D3DPerpendicularMeasurementElement : D3DMeasurementElement
	{
		/// <summary>
		/// Cached wrappers for the array entries. Each stays null until its property getter first
		/// runs, and is reset to null by ClearCache.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryAP = null;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryA1 = null;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryA2 = null;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryD1 = null;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryTP = null;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryTY = null;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryC = null;
		/// <summary>
		/// Cached wrapper for the S entry, filled by the EntryS getter and cleared by ClearCache.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ProjectionAnnotationElement mEntryS = null;
		public D3DPerpendicularMeasurementElement()
		{
		}
		/// <summary>
		/// Binds to an existing atom within a host object. If Assign reports failure, construction
		/// throws ArgumentException instead of leaving an unbound element.
		/// </summary>
		public D3DPerpendicularMeasurementElement(Atom atom, IndirectObject host) : this()
		{
			if (!Assign(atom, host)) throw new ArgumentException(am.bkh(-420744256));
		}
		/// <summary>
		/// Binds directly to an indirect object; a failed Assign throws ArgumentException.
		/// </summary>
		public D3DPerpendicularMeasurementElement(IndirectObject obj) : this()
		{
			if (!Assign(obj)) throw new ArgumentException(am.bkh(-420744436));
		}
		/// <summary>
		/// Creates a new element in the same host as relation. Default leaves Indirect at whatever
		/// the parameterless constructor set, and the two other options force it on or off before
		/// Create runs.
		/// </summary>
		public D3DPerpendicularMeasurementElement(Element relation, CreationOptions options = CreationOptions.Default): this()
		{
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}
		public override object Clone()
		{
			// The clone keeps this element's Indirect setting.
			return Element.Clone<D3DPerpendicularMeasurementElement>(this, Indirect);
		}
		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			// Appends this type's nine required keys after those of the base class, so callers
			// receive the combined list.
			entries.AddRange(new string[]{am.bkh(-420772616), am.bkh(-420760789), am.bkh(-420804932), am.bkh(-420804958), am.bkh(-420804939), am.bkh(-420743405), am.bkh(-420804983), am.bkh(-420746856), am.bkh(-420743917)});
		}
		/// <summary>
		/// Returns the base class's version when it has one. Otherwise it tests the keys known
		/// here, and returns PDFVersion.Unspecified for any key it does not recognise.
		/// </summary>
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion version = base.GetEntryVersion(entry);
			if (version != PDFVersion.Unspecified) return version;
			// A null entry skips the switch. Keys are grouped first by length and then by a single
			// character, so each key is compared against only a few constants. For example, a
			// two-character key ending in 'Y' is compared with just one string.
			if (entry != null) switch(entry.Length)
			{
				case 2:
					switch (entry[1])
					{
						case 'P':
							if (entry == am.bkh(-420760789)) return PDFVersion.PDF17Extension3;
							if (entry == am.bkh(-420743405)) return PDFVersion.PDF17Extension3;
							break;
						case '1':
							if (entry == am.bkh(-420804932)) return PDFVersion.PDF17Extension3;
							if (entry == am.bkh(-420804986)) return PDFVersion.PDF17Extension3;
							if (entry == am.bkh(-420804939)) return PDFVersion.PDF17Extension3;
							break;
						case '2':
							if (entry == am.bkh(-420804958)) return PDFVersion.PDF17Extension3;
							if (entry == am.bkh(-420804865)) return PDFVersion.PDF17Extension3;
							break;
						case 'Y':
							if (entry == am.bkh(-420804983)) return PDFVersion.PDF17Extension3;
							break;
						case 'S':
							if (entry == am.bkh(-420804876)) return PDFVersion.PDF17Extension3;
							break;
						case 'T':
							if (entry == am.bkh(-420804883)) return PDFVersion.PDF17Extension3;
							break;
					}
					break;
				case 1:
					switch (entry[0])
					{
						case 'C':
						case 'V':
						case 'U':
						case 'P':
						case 'S':
							// Any one-character key starting with C, V, U, P or S maps to the
							// extension version without a full string comparison.
							return PDFVersion.PDF17Extension3;
					}
					break;
				case 4:
					if (entry==am.bkh(-420760090)) return PDFVersion.PDF17Extension3;
					break;
				case 7:
					if (entry==am.bkh(-420772616)) return PDFVersion.PDF17Extension3;
					break;
			}
			return version;
		}
		public override void Validate(Validation validation)
		{
			try
			{
				// Start returning false ends validation early. Because the return sits inside try,
				// the finally block still clears ValidationContext and calls Finish.
				if (!validation.Start(this)) return;
				base.Validate(validation);
				// Set only after base.Validate has run, so the base class's checks run without
				// this context. The context is also handed to each array wrapper in turn.
				ValidationContext = validation;
				validation.Start(am.bkh(-420760090));
				string type = this.EntryType;
				// A missing type is accepted; only a present but wrong value is reported.
				if (type != am.bkh(-420804909) && type != null)
				{
					validation.ReportIncorrectEntryValue(type);
				}
				validation.Start(am.bkh(-420772616));
				string subtype = this.EntrySubtype;
				// Unlike the type, the subtype is required, so a null value is reported as
				// missing.
				if (subtype == null) validation.ReportMissingRequiredEntry();
				if (subtype != am.bkh(-420792074) && subtype != null)
				{
					validation.ReportIncorrectEntryValue(subtype);
				}
				validation.Start(am.bkh(-420760789));
				IList<double> valueOfAP = this.EntryAP;
				if (valueOfAP == null) validation.ReportMissingRequiredEntry();
				if (valueOfAP != null)
				{
					int n = valueOfAP.Count;
					// The wrapper holds the shared context only while its items are read. The
					// finally block detaches it even if reading throws, so a later use of the
					// wrapper does not report into this validation.
					try
					{
						mEntryAP.ValidationContext = ValidationContext;
						for (int i = 0; i < n; ++i)
						{
							double element = valueOfAP[i];
						}
					}
					finally
					{
						mEntryAP.ValidationContext = null;
					}
				}
				validation.Start(am.bkh(-420804932));
				IList<double> valueOfA1 = this.EntryA1;
				if (valueOfA1 == null) validation.ReportMissingRequiredEntry();
				if (valueOfA1 != null)
				{
					int n = valueOfA1.Count;
					try
					{
						mEntryA1.ValidationContext = ValidationContext;
						for (int i = 0; i < n; ++i)
						{
							double element = valueOfA1[i];
						}
					}
					finally
					{
						mEntryA1.ValidationContext = null;
					}
				}
				validation.Start(am.bkh(-420804986));
				string n1 = this.EntryN1;
				validation.Start(am.bkh(-420804958));
				IList<double> valueOfA2 = this.EntryA2;
				if (valueOfA2 == null) validation.ReportMissingRequiredEntry();
				if (valueOfA2 != null)
				{
					int n = valueOfA2.Count;
					try
					{
						mEntryA2.ValidationContext = ValidationContext;
						for (int i = 0; i < n; ++i)
						{
							double element = valueOfA2[i];
						}
					}
					finally
					{
						mEntryA2.ValidationContext = null;
					}
				}
				validation.Start(am.bkh(-420804865));
				string n2 = this.EntryN2;
				validation.Start(am.bkh(-420804939));
				IList<double> valueOfD1 = this.EntryD1;
				if (valueOfD1 == null) validation.ReportMissingRequiredEntry();
				if (valueOfD1 != null)
				{
					int n = valueOfD1.Count;
					try
					{
						mEntryD1.ValidationContext = ValidationContext;
						for (int i = 0; i < n; ++i)
						{
							double element = valueOfD1[i];
						}
					}
					finally
					{
						mEntryD1.ValidationContext = null;
					}
				}
				validation.Start(am.bkh(-420743405));
				IList<double> valueOfTP = this.EntryTP;
				if (valueOfTP == null) validation.ReportMissingRequiredEntry();
				if (valueOfTP != null)
				{
					int n = valueOfTP.Count;
					try
					{
						mEntryTP.ValidationContext = ValidationContext;
						for (int i = 0; i < n; ++i)
						{
							double element = valueOfTP[i];
						}
					}
					finally
					{
						mEntryTP.ValidationContext = null;
					}
				}
				validation.Start(am.bkh(-420804983));
				IList<double> valueOfTY = this.EntryTY;
				if (valueOfTY == null) validation.ReportMissingRequiredEntry();
				if (valueOfTY != null)
				{
					int n = valueOfTY.Count;
					try
					{
						mEntryTY.ValidationContext = ValidationContext;
						for (int i = 0; i < n; ++i)
						{
							double element = valueOfTY[i];
						}
					}
					finally
					{
						mEntryTY.ValidationContext = null;
					}
				}
				validation.Start(am.bkh(-420804876));
				double? entryTS = this.EntryTS;
				validation.Start(am.bkh(-420743548));
				IList<double> valueOfC = this.EntryC;
				// C is optional, but when present it must hold exactly three numbers, each in the
				// range 0 to 1. For example, [0.2, 1.5] reports a count of 2 where 3 was expected,
				// then reports 1.5 as an incorrect value.
				if (valueOfC != null)
				{
					int n = valueOfC.Count;
					if (n != 3)
					{
						validation.ReportIncorrectNumberOfEntries(3, n);
					}
					try
					{
						mEntryC.ValidationContext = ValidationContext;
						// The loop uses the actual count rather than 3, so every item present is
						// range-checked even after a count error.
						for (int i = 0; i < n; ++i)
						{
							double element = valueOfC[i];
							if (element<0.0d)
							{
								validation.ReportIncorrectEntryValue(element.ToString());
							}
							if (element>1.0d)
							{
								validation.ReportIncorrectEntryValue(element.ToString());
							}
						}
					}
					finally
					{
						mEntryC.ValidationContext = null;
					}
				}
				validation.Start(am.bkh(-420746856));
				double? entryV = this.EntryV;
				if (entryV == null) validation.ReportMissingRequiredEntry();
				validation.Start(am.bkh(-420743917));
				string entryU = this.EntryU;
				if (entryU == null) validation.ReportMissingRequiredEntry();
				validation.Start(am.bkh(-420773322));
				int? entryP = this.EntryP;
				validation.Start(am.bkh(-420804883));
				string entryUT = this.EntryUT;
				validation.Start(am.bkh(-420750033));
				ProjectionAnnotationElement entryS = this.EntryS;
				// S is optional. When present it must be an indirect object, and a null Ref is
				// reported as not indirect. It is then validated recursively with the same
				// validation instance.
				if (entryS != null)
				{
					if (entryS.Ref == null&&ValidationContext!=null)
					{
						ValidationContext.ReportNotIndirectObject();
					}
					entryS.Validate(validation);
				}
			}
			catch (Exception exception)
			{
				validation.ReportException(this, exception);
			}
			finally
			{
				// The context is cleared before Finish, so this element's context does not persist
				// after its validation has finished.
				ValidationContext = null;
				validation.Finish(this);
			}
		}
		/// <summary>
		/// Each array property follows the same pattern. The getter fetches and caches the wrapper
		/// on first use. The setter stores whatever SetAtomicArrayElement returns, given the old
		/// cached wrapper and the new value, so the cache stays in step with the written entry.
		/// </summary>
		public IList<double> EntryAP
		{
			get
			{
				if (mEntryAP == null)
				{
					mEntryAP = this.GetAtomicArrayElement<double>(am.bkh(-420760789), false, AtomicTypes.Numbers);
				}
				return mEntryAP;
			}
			set
			{
				mEntryAP = this.SetAtomicArrayElement<double>(am.bkh(-420760789), AtomicTypes.Numbers, mEntryAP, value);
			}
		}
		public IList<double> EntryA1
		{
			get
			{
				if (mEntryA1 == null)
				{
					mEntryA1 = this.GetAtomicArrayElement<double>(am.bkh(-420804932), false, AtomicTypes.Numbers);
				}
				return mEntryA1;
			}
			set
			{
				mEntryA1 = this.SetAtomicArrayElement<double>(am.bkh(-420804932), AtomicTypes.Numbers, mEntryA1, value);
			}
		}
		/// <summary>
		/// String entries go straight to the underlying object on every get and set, with no cached
		/// copy to reset.
		/// </summary>
		public string EntryN1
		{
			get
			{
				return this.GetString(am.bkh(-420804986));
			}
			set
			{
				this.SetString(am.bkh(-420804986), value);
			}
		}
		public IList<double> EntryA2
		{
			get
			{
				if (mEntryA2 == null)
				{
					mEntryA2 = this.GetAtomicArrayElement<double>(am.bkh(-420804958), false, AtomicTypes.Numbers);
				}
				return mEntryA2;
			}
			set
			{
				mEntryA2 = this.SetAtomicArrayElement<double>(am.bkh(-420804958), AtomicTypes.Numbers, mEntryA2, value);
			}
		}
		public string EntryN2
		{
			get
			{
				return this.GetString(am.bkh(-420804865));
			}
			set
			{
				this.SetString(am.bkh(-420804865), value);
			}
		}
		public IList<double> EntryD1
		{
			get
			{
				if (mEntryD1 == null)
				{
					mEntryD1 = this.GetAtomicArrayElement<double>(am.bkh(-420804939), false, AtomicTypes.Numbers);
				}
				return mEntryD1;
			}
			set
			{
				mEntryD1 = this.SetAtomicArrayElement<double>(am.bkh(-420804939), AtomicTypes.Numbers, mEntryD1, value);
			}
		}
		public IList<double> EntryTP
		{
			get
			{
				if (mEntryTP == null)
				{
					mEntryTP = this.GetAtomicArrayElement<double>(am.bkh(-420743405), false, AtomicTypes.Numbers);
				}
				return mEntryTP;
			}
			set
			{
				mEntryTP = this.SetAtomicArrayElement<double>(am.bkh(-420743405), AtomicTypes.Numbers, mEntryTP, value);
			}
		}
		public IList<double> EntryTY
		{
			get
			{
				if (mEntryTY == null)
				{
					mEntryTY = this.GetAtomicArrayElement<double>(am.bkh(-420804983), false, AtomicTypes.Numbers);
				}
				return mEntryTY;
			}
			set
			{
				mEntryTY = this.SetAtomicArrayElement<double>(am.bkh(-420804983), AtomicTypes.Numbers, mEntryTY, value);
			}
		}
		/// <summary>
		/// Validate treats a null from EntryV as the entry being missing, while TS is read but
		/// never checked for null.
		/// </summary>
		public double? EntryTS
		{
			get
			{
				return this.GetReal(am.bkh(-420804876));
			}
			set
			{
				this.SetReal(am.bkh(-420804876), value);
			}
		}
		public IList<double> EntryC
		{
			get
			{
				if (mEntryC== null)
				{
					mEntryC = this.GetAtomicArrayElement<double>(am.bkh(-420743548), false, AtomicTypes.Numbers);
				}
				return mEntryC;
			}
			set
			{
				mEntryC = this.SetAtomicArrayElement<double>(am.bkh(-420743548), AtomicTypes.Numbers, mEntryC, value);
			}
		}
		public double? EntryV
		{
			get
			{
				return this.GetReal(am.bkh(-420746856));
			}
			set
			{
				this.SetReal(am.bkh(-420746856), value);
			}
		}
		public string EntryU
		{
			get
			{
				return this.GetString(am.bkh(-420743917));
			}
			set
			{
				this.SetString(am.bkh(-420743917), value);
			}
		}
		/// <summary>
		/// Integer entry read and written through GetNum and SetNum each time; Validate reads it
		/// without checking for null.
		/// </summary>
		public int? EntryP
		{
			get
			{
				return this.GetNum(am.bkh(-420773322));
			}
			set
			{
				this.SetNum(am.bkh(-420773322), value);
			}
		}
		public string EntryUT
		{
			get
			{
				return this.GetString(am.bkh(-420804883));
			}
			set
			{
				this.SetString(am.bkh(-420804883), value);
			}
		}
		/// <summary>
		/// Unlike the array getters, this passes true to GetElement, and the cached result is kept
		/// in mEntryS until it is replaced by the setter or cleared by ClearCache.
		/// </summary>
		public ProjectionAnnotationElement EntryS
		{
			get
			{
				if (mEntryS == null)
				{
					mEntryS = this.GetElement<ProjectionAnnotationElement>(am.bkh(-420750033), true, null);
				}
				return mEntryS;
			}
			set
			{
				mEntryS = this.SetElement<ProjectionAnnotationElement>(am.bkh(-420750033), true, null, value);
			}
		}
		/// <summary>
		/// Resets every cached wrapper after the base class has cleared its own, so the next getter
		/// call rebuilds each one from the underlying object.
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
