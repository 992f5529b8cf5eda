#if ABCPDF

namespace WebAlvetor.ABCpdf13.Elements
{
	using System;
	using System.Collections.Generic;
	using Atoms;
	using WebAlvetor.ABCpdf13;
	using WebAlvetor.ABCpdf13.Objects;

	public class D3DLinearMeasurementElement : D3DMeasurementElement
	{
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryAP;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryA1;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryA2;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryTP;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryTY;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryC;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected ProjectionAnnotationElement mEntryS;

		// MARK: -
		// MARK: Lifecycle
		// MARK: -

		public D3DLinearMeasurementElement()
		{
		}

		public D3DLinearMeasurementElement(Atom atom, IndirectObject host) : this()
		{
			if (!Assign(atom, host)) throw new ArgumentException(am.bkh(-420744256));
		}

		public D3DLinearMeasurementElement(IndirectObject obj) : this()
		{
			if (!Assign(obj)) throw new ArgumentException(am.bkh(-420744436));
		}

		public D3DLinearMeasurementElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}

		// MARK: -
		// MARK: NSCopying

		public override Object Clone()
		{
			return Clone<D3DLinearMeasurementElement>(this, Indirect);
		}

		// MARK: -
		// MARK: Required
		// MARK: -

		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			entries.AddRange(new string[] { am.bkh(-420772616), am.bkh(-420760789), am.bkh(-420804932), am.bkh(-420804958), am.bkh(-420743405), am.bkh(-420804983), am.bkh(-420746856), am.bkh(-420743917) }); // Subtype // AP // A1 // A2 // TP // TY // V // U

		}

		// MARK: -
		// MARK: Versioning
		// MARK: -

		public override PDFVersion GetEntryVersion(string entry)
		{
			var version = base.GetEntryVersion(entry);
			if (version != PDFVersion.Null) return version;
			if (entry == am.bkh(-420760090) // Type
				|| entry == am.bkh(-420772616) // Subtype
				|| entry == am.bkh(-420760789) // AP
				|| entry == am.bkh(-420804932) // A1
				|| entry == am.bkh(-420804986) // N1
				|| entry == am.bkh(-420804958) // A2
				|| entry == am.bkh(-420804865) // N2
				|| entry == am.bkh(-420743405) // TP
				|| entry == am.bkh(-420804983) // TY
				|| entry == am.bkh(-420804876) // TS
				|| entry == am.bkh(-420743548) // C
				|| entry == am.bkh(-420746856) // V
				|| entry == am.bkh(-420743917) // U
				|| entry == am.bkh(-420773322) // P
				|| entry == am.bkh(-420804883) // UT
				|| entry == am.bkh(-420750033)) // S
				return PDFVersion.PDF17Extension3;
			return PDFVersion.Null;
		}

		// MARK: -
		// MARK: Validation
		// MARK: -

		public override void Validate(Validation validation)
		{
			try
			{
				if (!validation.Start(this)) return;
				base.Validate(validation);
				ValidationContext = validation;

				// required
				validation.Start(am.bkh(-420760090));
				string type = EntryType;
				if (type != am.bkh(-420804909) && type != null) validation.ReportIncorrectEntryValue(type);
				validation.Start(am.bkh(-420772616));
				string subtype = EntrySubtype;
				if (subtype == null) validation.ReportMissingRequiredEntry();
				if (subtype != am.bkh(-420792142) && subtype != null) validation.ReportIncorrectEntryValue(subtype);

				{
					validation.Start(am.bkh(-420760789));
					IList<double> value = EntryAP; if (value == null) validation.ReportMissingRequiredEntry();
					if (value != null) { int nc = value.Count; try { mEntryAP.ValidationContext = ValidationContext; for (int c = 0; c < nc; ++c) { var number = value[c]; } } finally { mEntryAP.ValidationContext = null; } }
				}
				{
					validation.Start(am.bkh(-420804932));
					IList<double> value = EntryA1; if (value == null) validation.ReportMissingRequiredEntry();
					if (value != null) { int nc = value.Count; try { mEntryA1.ValidationContext = ValidationContext; for (int c = 0; c < nc; ++c) { var number = value[c]; } } finally { mEntryA1.ValidationContext = null; } }
				}
				{
					validation.Start(am.bkh(-420804986));
					_ = EntryN1;
				}
				{
					validation.Start(am.bkh(-420804958));
					IList<double> value = EntryA2; if (value == null) validation.ReportMissingRequiredEntry();
					if (value != null) { int nc = value.Count; try { mEntryA2.ValidationContext = ValidationContext; for (int c = 0; c < nc; ++c) { var number = value[c]; } } finally { mEntryA2.ValidationContext = null; } }
				}
				{
					validation.Start(am.bkh(-420804865));
					_ = EntryN2;
				}
				{
					validation.Start(am.bkh(-420743405));
					IList<double> value = EntryTP; if (value == null) validation.ReportMissingRequiredEntry();
					if (value != null) { int nc = value.Count; try { mEntryTP.ValidationContext = ValidationContext; for (int c = 0; c < nc; ++c) { var number = value[c]; } } finally { mEntryTP.ValidationContext = null; } }
				}
				{
					validation.Start(am.bkh(-420804983));
					IList<double> value = EntryTY; if (value == null) validation.ReportMissingRequiredEntry();
					if (value != null) { int nc = value.Count; try { mEntryTY.ValidationContext = ValidationContext; for (int c = 0; c < nc; ++c) { var number = value[c]; } } finally { mEntryTY.ValidationContext = null; } }
				}
				{
					validation.Start(am.bkh(-420804876));
					_ = EntryTS;
				}

				// optional
				{
					validation.Start(am.bkh(-420743548));
					var value = EntryC;
					if (value != null)
					{
						int nc = value.Count;
						if (nc != 3) validation.ReportIncorrectNumberOfEntries(3, nc);
						try { mEntryC.ValidationContext = ValidationContext; for (int c = 0; c < nc; ++c)
						{
							var number = value[c];
							{
								if (number < 0.0) validation.ReportIncorrectEntryValue(number.ToString());
								if (number > 1.0) validation.ReportIncorrectEntryValue(number.ToString());
							}
						} } finally { mEntryC.ValidationContext = null; }
					}
				}
				{
					validation.Start(am.bkh(-420746856));
					if (EntryV == null) validation.ReportMissingRequiredEntry();
				}
				{
					validation.Start(am.bkh(-420743917));
					if (EntryU == null) validation.ReportMissingRequiredEntry();
				}
				{
					validation.Start(am.bkh(-420773322));
					_ = EntryP;
				}
				{
					validation.Start(am.bkh(-420804883));
					_ = EntryUT;
				}
				{
					validation.Start(am.bkh(-420750033));
					var element = EntryS;
					if (element != null)
					{
						if (element.Ref == null) if (ValidationContext != null) ValidationContext.ReportNotIndirectObject();
						element.Validate(validation);
					}
				}
			}
			catch (Exception exception)
			{
				validation.ReportException(this, exception);
			}
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}

		// MARK: -
		// MARK: Properties
		// MARK: -

		public IList<double> EntryAP { get { if (mEntryAP == null) mEntryAP = GetAtomicArrayElement<double>(am.bkh(-420760789)/* AP */, false, AtomicTypes.Numbers); return mEntryAP; } set { mEntryAP = SetAtomicArrayElement(am.bkh(-420760789)/* AP */, AtomicTypes.Numbers, mEntryAP, value); } }
		public IList<double> EntryA1 { get { if (mEntryA1 == null) mEntryA1 = GetAtomicArrayElement<double>(am.bkh(-420804932)/* A1 */, false, AtomicTypes.Numbers); return mEntryA1; } set { mEntryA1 = SetAtomicArrayElement(am.bkh(-420804932)/* A1 */, AtomicTypes.Numbers, mEntryA1, value); } }
		public string EntryN1 { get { return GetString(am.bkh(-420804986)/* N1 */); } set { SetString(am.bkh(-420804986)/* N1 */, value); } }
		public IList<double> EntryA2 { get { if (mEntryA2 == null) mEntryA2 = GetAtomicArrayElement<double>(am.bkh(-420804958)/* A2 */, false, AtomicTypes.Numbers); return mEntryA2; } set { mEntryA2 = SetAtomicArrayElement(am.bkh(-420804958)/* A2 */, AtomicTypes.Numbers, mEntryA2, value); } }
		public string EntryN2 { get { return GetString(am.bkh(-420804865)/* N2 */); } set { SetString(am.bkh(-420804865)/* N2 */, value); } }
		public IList<double> EntryTP { get { if (mEntryTP == null) mEntryTP = GetAtomicArrayElement<double>(am.bkh(-420743405)/* TP */, false, AtomicTypes.Numbers); return mEntryTP; } set { mEntryTP = SetAtomicArrayElement(am.bkh(-420743405)/* TP */, AtomicTypes.Numbers, mEntryTP, value); } }
		public IList<double> EntryTY { get { if (mEntryTY == null) mEntryTY = GetAtomicArrayElement<double>(am.bkh(-420804983)/* TY */, false, AtomicTypes.Numbers); return mEntryTY; } set { mEntryTY = SetAtomicArrayElement(am.bkh(-420804983)/* TY */, AtomicTypes.Numbers, mEntryTY, value); } }
		public double? EntryTS { get { return GetReal(am.bkh(-420804876)/* TS */); } set { SetReal(am.bkh(-420804876)/* TS */, value); } }
		public IList<double> EntryC { get { if (mEntryC == null) mEntryC = GetAtomicArrayElement<double>(am.bkh(-420743548)/* C */, false, AtomicTypes.Numbers); return mEntryC; } set { mEntryC = SetAtomicArrayElement(am.bkh(-420743548)/* C */, AtomicTypes.Numbers, mEntryC, value); } }
		public double? EntryV { get { return GetReal(am.bkh(-420746856)/* V */); } set { SetReal(am.bkh(-420746856)/* V */, value); } }
		public string EntryU { get { return GetString(am.bkh(-420743917)/* U */); } set { SetString(am.bkh(-420743917)/* U */, value); } }
		public int? EntryP { get { return GetNum(am.bkh(-420773322)/* P */); } set { SetNum(am.bkh(-420773322)/* P */, value); } }
		public string EntryUT { get { return GetString(am.bkh(-420804883)/* UT */); } set { SetString(am.bkh(-420804883)/* UT */, value); } }
		public ProjectionAnnotationElement EntryS { get { if (mEntryS == null) mEntryS = GetElement<ProjectionAnnotationElement>(am.bkh(-420750033)/* S */, true, null); return mEntryS; } set { mEntryS = SetElement(am.bkh(-420750033)/* S */, true, null, value); } }

		// MARK: -
		// MARK: Cache
		// MARK: -

		public override void ClearCache()
		{
			base.ClearCache();
			mEntryAP = null;
			mEntryA1 = null;
			mEntryA2 = null;
			mEntryTP = null;
			mEntryTY = null;
			mEntryC = null;
			mEntryS = null;
		}
	}
}
#endif
