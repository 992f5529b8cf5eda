namespace WebAlvetor.ABCpdf14.Elements
{
	using System;
	using System.Collections.Generic;
	using WebAlvetor.ABCpdf14.Atoms;
	using WebAlvetor.ABCpdf14.Objects;

	/// <summary>
	/// Element holding an Angular Measurement Dictionary.
	/// </summary>
	public class D3DAngularMeasurementElement : D3DMeasurementElement
	{
		#region D3DAngularMeasurementElement
		/// <summary>
		/// Create instance of D3DAngularMeasurementElement as part of an existing
		/// arrangement, for internal use.
		/// </summary>
		public D3DAngularMeasurementElement()
		{
		}

		/// <summary>
		/// Create instance of D3DAngularMeasurementElement as part of an existing
		/// arrangement, for internal use.
		/// </summary>
		/// <param name="atom">An existing Atom object.</param>
		/// <param name="host">An existing indirect object that will be the 
		/// host document.</param>
		public D3DAngularMeasurementElement(Atom atom, IndirectObject host) : this()
		{
			// Assign is inherited from the measurement base class, so which atom kinds are
			// accepted depends on that class.
			if (!Assign(atom, host)) { throw new ArgumentException("A problem occurred creating a new D3DAngularMeasurementElement."); }
		}

		/// <summary>
		/// Create instance of D3DAngularMeasurementElement as part of an existing
		/// arrangement, for internal use.
		/// </summary>
		/// <param name="obj">The indirect object that will be the 
		/// host document.</param>
		public D3DAngularMeasurementElement(IndirectObject obj) : this()
		{
			if (!Assign(obj)) { throw new ArgumentException("A problem occurred creating a new D3DAngularMeasurementElement."); }
		}

		/// <summary>
		/// Create instance of D3DAngularMeasurementElement using the host document to a
		/// specified relation.
		/// </summary>
		/// <param name="relation">An object providing the host for a new
		/// D3DAngularMeasurementElement.</param>
		/// <param name="options">Options indicating whether the D3DAngularMeasurementElement
		/// is to be direct or indirect.</param>
		public D3DAngularMeasurementElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			if (CreationOptions.Indirect == options) Indirect = true;
			if (CreationOptions.Direct == options) Indirect = false;
			Create(relation.Host);
		}
		#endregion
		#region Clone
		/// <summary>
		/// Create a copy of this element as part of a new host document.
		/// </summary>
		/// <returns>A new D3DAngularMeasurementElement.</returns>
		public override object Clone()
		{
			return Element.Clone<D3DAngularMeasurementElement>(this, Indirect);
		}
		#endregion
		#region GetRequiredEntries
		/// <summary>
		/// Get entries that must be output, regardless of whether they are the default.
		/// </summary>
		/// <param name="entries">A list of entries (the parameter).</param>
		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			// These entries are written even when they hold default values; Type, N1, N2, TS, C,
			// P, UT, DR and S are left out and may be omitted.
			entries.AddRange(new string[] {
				Name.Subtype,
				Name.AP,
				Name.A1,
				Name.D1,
				Name.A2,
				Name.D2,
				Name.TP,
				Name.TX,
				Name.TY,
				Name.V
			});
		}
		#endregion
		#region GetEntryVersion
		/// <summary>
		/// Gets the PDF version associated with an entry. PDFVersion.PDF10 is 
		/// returned when the entry has always been a part of PDF.
		/// </summary>
		/// <param name="entry">An entry name.</param>
		/// <returns>A PDFVersion for the entry.</returns>
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion version = base.GetEntryVersion(entry);
			// Any nonzero version from the base measurement class overrides this table, so a
			// shared entry is reported at the base version.
			if (version != PDFVersion.PDF10) return version;
			switch (entry)
			{
				// Every entry of this dictionary dates from the third 1.7 extension level; unknown
				// entries return the base result, which here is always PDF10.
				case Name.Type: return PDFVersion.PDF17Extension3;
				case Name.Subtype: return PDFVersion.PDF17Extension3;
				case Name.AP: return PDFVersion.PDF17Extension3;
				case Name.A1: return PDFVersion.PDF17Extension3;
				case Name.D1: return PDFVersion.PDF17Extension3;
				case Name.N1: return PDFVersion.PDF17Extension3;
				case Name.A2: return PDFVersion.PDF17Extension3;
				case Name.D2: return PDFVersion.PDF17Extension3;
				case Name.N2: return PDFVersion.PDF17Extension3;
				case Name.S: return PDFVersion.PDF17Extension3;
				case Name.TS: return PDFVersion.PDF17Extension3;
				case Name.TP: return PDFVersion.PDF17Extension3;
				case Name.TX: return PDFVersion.PDF17Extension3;
				case Name.TY: return PDFVersion.PDF17Extension3;
				case Name.C: return PDFVersion.PDF17Extension3;
				case Name.P: return PDFVersion.PDF17Extension3;
				case Name.UT: return PDFVersion.PDF17Extension3;
				case Name.DR: return PDFVersion.PDF17Extension3;
				case Name.V: return PDFVersion.PDF17Extension3;
				default: return version;
			}
		}
		#endregion
		#region Validate
		/// <summary>
		/// Extract and validate all information contained in the element's
		/// dictionary.
		/// </summary>
		/// <param name="validation">An object that implements the
		/// <see cref="WebAlvetor.ABCpdf14.Objects.IValidation"/> interface.</param>
		public override void Validate(Validation validation)
		{
			try
			{
				if (validation.Start(this) == false) return;
				base.Validate(validation);
				ValidationContext = validation;
				validation.Start(Name.Type);
				string type = EntryType;
				switch (type)
				{
					case Name.Measure: break;
					default: if (type != null) validation.ReportIncorrectEntryValue(type); break;
				
				}
				validation.Start(Name.Subtype);
				string subtype = EntrySubtype;
				// A missing Subtype is reported once as a required entry; the switch then skips
				// the null, so it is not also flagged as a wrong value.
				if (subtype == null) validation.ReportMissingRequiredEntry();
				switch (subtype)
				{
					case Name.AD3: break;
					default: if (subtype != null) validation.ReportIncorrectEntryValue(subtype); break;
				
				}
				validation.Start(Name.AP);
				// AP is required but only its presence is checked; its length and values are not
				// constrained beyond being numbers.
				IList<double> ap = EntryAP;
				if (ap == null) validation.ReportMissingRequiredEntry();
				if (ap != null)
				{
					int apLength = ap.Count;
					try
					{
						// The cached array shares the context for the duration of the loop, so any
						// report raised while reading items lands on this entry, and finally
						// detaches it even on a throw.
						mEntryAP.ValidationContext = ValidationContext;
						for (int i = 0; i < apLength; i++)
						{
							// The items are read only to trigger conversion of each member; no
							// range is applied to them.
							double item = ap[i];
						}
					}
					finally { mEntryAP.ValidationContext = null; }
				}
				validation.Start(Name.A1);
				IList<double> a1 = EntryA1;
				if (a1 == null) validation.ReportMissingRequiredEntry();
				if (a1 != null)
				{
					int a1Length = a1.Count;
					try
					{
						mEntryA1.ValidationContext = ValidationContext;
						for (int i = 0; i < a1Length; i++)
						{
							double item = a1[i];
						}
					}
					finally { mEntryA1.ValidationContext = null; }
				}
				validation.Start(Name.D1);
				IList<double> d1 = EntryD1;
				if (d1 == null) validation.ReportMissingRequiredEntry();
				if (d1 != null)
				{
					int d1Length = d1.Count;
					try
					{
						mEntryD1.ValidationContext = ValidationContext;
						for (int i = 0; i < d1Length; i++)
						{
							double item = d1[i];
						}
					}
					finally { mEntryD1.ValidationContext = null; }
				}
				validation.Start(Name.N1);
				// N1 and N2 are optional text labels with no checks beyond reading them.
				string n1 = EntryN1;
				validation.Start(Name.A2);
				IList<double> a2 = EntryA2;
				if (a2 == null) validation.ReportMissingRequiredEntry();
				if (a2 != null)
				{
					int a2Length = a2.Count;
					try
					{
						mEntryA2.ValidationContext = ValidationContext;
						for (int i = 0; i < a2Length; i++)
						{
							double item = a2[i];
						}
					}
					finally { mEntryA2.ValidationContext = null; }
				}
				validation.Start(Name.D2);
				IList<double> d2 = EntryD2;
				if (d2 == null) validation.ReportMissingRequiredEntry();
				if (d2 != null)
				{
					int d2Length = d2.Count;
					try
					{
						mEntryD2.ValidationContext = ValidationContext;
						for (int i = 0; i < d2Length; i++)
						{
							double item = d2[i];
						}
					}
					finally { mEntryD2.ValidationContext = null; }
				}
				validation.Start(Name.N2);
				string n2 = EntryN2;
				validation.Start(Name.TP);
				IList<double> tp = EntryTP;
				if (tp == null) validation.ReportMissingRequiredEntry();
				if (tp != null)
				{
					int tpLength = tp.Count;
					try
					{
						mEntryTP.ValidationContext = ValidationContext;
						for (int i = 0; i < tpLength; i++)
						{
							double item = tp[i];
						}
					}
					finally { mEntryTP.ValidationContext = null; }
				}
				validation.Start(Name.TX);
				IList<double> tx = EntryTX;
				if (tx == null) validation.ReportMissingRequiredEntry();
				if (tx != null)
				{
					int txLength = tx.Count;
					try
					{
						mEntryTX.ValidationContext = ValidationContext;
						for (int i = 0; i < txLength; i++)
						{
							double item = tx[i];
						}
					}
					finally { mEntryTX.ValidationContext = null; }
				}
				validation.Start(Name.TY);
				IList<double> ty = EntryTY;
				if (ty == null) validation.ReportMissingRequiredEntry();
				if (ty != null)
				{
					int tyLength = ty.Count;
					try
					{
						mEntryTY.ValidationContext = ValidationContext;
						for (int i = 0; i < tyLength; i++)
						{
							double item = ty[i];
						}
					}
					finally { mEntryTY.ValidationContext = null; }
				}
				validation.Start(Name.TS);
				// TS is optional and unrestricted; V further down is the only required scalar.
				double? ts = EntryTS;
				validation.Start(Name.C);
				IList<double> color = EntryC;
				if (color != null)
				{
					int colorLength = color.Count;
					// The three names give only the expected count of the colour array: a C of
					// four numbers reports expected 3, found 4.
					var componentNames = new NameAtom[] {
						new NameAtom(Name.R),
						new NameAtom(Name.G),
						new NameAtom(Name.B)
					};
					if (colorLength != componentNames.Length) validation.ReportIncorrectNumberOfEntries(componentNames.Length, colorLength);
					try
					{
						mEntryC.ValidationContext = ValidationContext;
						for (int i = 0; i < colorLength; i++)
						{
							double item = color[i];
							// Each colour component must lie in 0 to 1 inclusive; a value of 1.5
							// is reported, and a value below 0 is reported by the first test
							// alone.
							if (item < 0) validation.ReportIncorrectEntryValue(item.ToString());
							if (item > 1) validation.ReportIncorrectEntryValue(item.ToString());
						}
					}
					finally { mEntryC.ValidationContext = null; }
				}
				validation.Start(Name.V);
				double? v = EntryV;
				if (v == null) validation.ReportMissingRequiredEntry();
				validation.Start(Name.P);
				int? p = EntryP;
				validation.Start(Name.UT);
				string ut = EntryUT;
				validation.Start(Name.DR);
				bool? dr = EntryDR;
				validation.Start(Name.S);
				ProjectionAnnotationElement s = EntryS;
				if (s != null)
				{
					// S must be an indirect reference; a direct dictionary is reported but still
					// validated, so its own faults are listed too.
					if (s.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject();
					s.Validate(validation);
				}
			}
			catch (Exception e) { validation.ReportException(this, e); }
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}
		#endregion
		/// <summary>
		/// An D3DAngularMeasurementElement <c>AP</c> entry as array of double (numbers only, IList&lt;double&gt;).
		/// </summary>
		public IList<double> EntryAP
		{
			get
			{
				// Arrays are wrapped once and cached; the setter replaces the cache with whatever
				// SetAtomicArrayElement returns, keeping cache and dictionary in step.
				if (mEntryAP == null) mEntryAP = GetAtomicArrayElement<double>(Name.AP, false, AtomicTypes.Numbers);
				return mEntryAP;
			}
			set { mEntryAP = SetAtomicArrayElement(Name.AP, AtomicTypes.Numbers, mEntryAP, value); }
		}

		/// <summary>
		/// An D3DAngularMeasurementElement <c>A1</c> entry as array of double (numbers only, IList&lt;double&gt;).
		/// </summary>
		public IList<double> EntryA1
		{
			get
			{
				if (mEntryA1 == null) mEntryA1 = GetAtomicArrayElement<double>(Name.A1, false, AtomicTypes.Numbers);
				return mEntryA1;
			}
			set { mEntryA1 = SetAtomicArrayElement(Name.A1, AtomicTypes.Numbers, mEntryA1, value); }
		}

		/// <summary>
		/// An D3DAngularMeasurementElement <c>D1</c> entry as array of double (numbers only, IList&lt;double&gt;).
		/// </summary>
		public IList<double> EntryD1
		{
			get
			{
				if (mEntryD1 == null) mEntryD1 = GetAtomicArrayElement<double>(Name.D1, false, AtomicTypes.Numbers);
				return mEntryD1;
			}
			set { mEntryD1 = SetAtomicArrayElement(Name.D1, AtomicTypes.Numbers, mEntryD1, value); }
		}

		/// <summary>
		/// An D3DAngularMeasurementElement <c>N1</c> entry as text.
		/// </summary>
		public string EntryN1
		{
			get { return GetString(Name.N1); }
			set { SetString(Name.N1, value); }
		}

		/// <summary>
		/// An D3DAngularMeasurementElement <c>A2</c> entry as array of double (numbers only, IList&lt;double&gt;).
		/// </summary>
		public IList<double> EntryA2
		{
			get
			{
				if (mEntryA2 == null) mEntryA2 = GetAtomicArrayElement<double>(Name.A2, false, AtomicTypes.Numbers);
				return mEntryA2;
			}
			set { mEntryA2 = SetAtomicArrayElement(Name.A2, AtomicTypes.Numbers, mEntryA2, value); }
		}

		/// <summary>
		/// An D3DAngularMeasurementElement <c>D2</c> entry as array of double (numbers only, IList&lt;double&gt;).
		/// </summary>
		public IList<double> EntryD2
		{
			get
			{
				if (mEntryD2 == null) mEntryD2 = GetAtomicArrayElement<double>(Name.D2, false, AtomicTypes.Numbers);
				return mEntryD2;
			}
			set { mEntryD2 = SetAtomicArrayElement(Name.D2, AtomicTypes.Numbers, mEntryD2, value); }
		}

		/// <summary>
		/// An D3DAngularMeasurementElement <c>N2</c> entry as text.
		/// </summary>
		public string EntryN2
		{
			get { return GetString(Name.N2); }
			set { SetString(Name.N2, value); }
		}

		/// <summary>
		/// An D3DAngularMeasurementElement <c>TP</c> entry as array of double (numbers only, IList&lt;double&gt;).
		/// </summary>
		public IList<double> EntryTP
		{
			get
			{
				if (mEntryTP == null) mEntryTP = GetAtomicArrayElement<double>(Name.TP, false, AtomicTypes.Numbers);
				return mEntryTP;
			}
			set { mEntryTP = SetAtomicArrayElement(Name.TP, AtomicTypes.Numbers, mEntryTP, value); }
		}

		/// <summary>
		/// An D3DAngularMeasurementElement <c>TX</c> entry as array of double (numbers only, IList&lt;double&gt;).
		/// </summary>
		public IList<double> EntryTX
		{
			get
			{
				if (mEntryTX == null) mEntryTX = GetAtomicArrayElement<double>(Name.TX, false, AtomicTypes.Numbers);
				return mEntryTX;
			}
			set { mEntryTX = SetAtomicArrayElement(Name.TX, AtomicTypes.Numbers, mEntryTX, value); }
		}

		/// <summary>
		/// An D3DAngularMeasurementElement <c>TY</c> entry as array of double (numbers only, IList&lt;double&gt;).
		/// </summary>
		public IList<double> EntryTY
		{
			get
			{
				if (mEntryTY == null) mEntryTY = GetAtomicArrayElement<double>(Name.TY, false, AtomicTypes.Numbers);
				return mEntryTY;
			}
			set { mEntryTY = SetAtomicArrayElement(Name.TY, AtomicTypes.Numbers, mEntryTY, value); }
		}

		/// <summary>
		/// An D3DAngularMeasurementElement <c>TS</c> entry as double (double?).
		/// </summary>
		public double? EntryTS
		{
			get { return GetReal(Name.TS); }
			set { SetReal(Name.TS, value); }
		}

		/// <summary>
		/// An D3DAngularMeasurementElement <c>C</c> entry as array of double (numbers only, IList&lt;double&gt;).
		/// </summary>
		public IList<double> EntryC
		{
			get
			{
				if (mEntryC == null) mEntryC = GetAtomicArrayElement<double>(Name.C, false, AtomicTypes.Numbers);
				return mEntryC;
			}
			set { mEntryC = SetAtomicArrayElement(Name.C, AtomicTypes.Numbers, mEntryC, value); }
		}

		/// <summary>
		/// An D3DAngularMeasurementElement <c>V</c> entry as double (double?).
		/// </summary>
		public double? EntryV
		{
			get { return GetReal(Name.V); }
			set { SetReal(Name.V, value); }
		}

		/// <summary>
		/// An D3DAngularMeasurementElement <c>P</c> entry as int (int?).
		/// </summary>
		public int? EntryP
		{
			get { return GetNum(Name.P); }
			set { SetNum(Name.P, value); }
		}

		/// <summary>
		/// An D3DAngularMeasurementElement <c>UT</c> entry as text.
		/// </summary>
		public string EntryUT
		{
			get { return GetString(Name.UT); }
			set { SetString(Name.UT, value); }
		}

		/// <summary>
		/// An D3DAngularMeasurementElement <c>DR</c> entry as bool (bool?).
		/// </summary>
		public bool? EntryDR
		{
			get { return GetBool(Name.DR); }
			set { SetBool(Name.DR, value); }
		}

		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected ProjectionAnnotationElement mEntryS;

		/// <summary>
		/// An D3DAngularMeasurementElement <c>S</c> container element (indirect).
		/// </summary>
		public ProjectionAnnotationElement EntryS
		{ 
			get
			{
				// True requests that S be stored indirectly, matching the check made during
				// validation.
				if (mEntryS == null) mEntryS = GetElement<ProjectionAnnotationElement>(Name.S, true);
				return mEntryS;
			}
			set	{ mEntryS = SetElement<ProjectionAnnotationElement>(Name.S, true, null, value); }
		}
	
		/// <summary>
		/// Clear locally cached object associations.
		/// </summary>
		public override void ClearCache() {
			base.ClearCache();
			// Every cached array and the S element must be dropped here, or the getters keep
			// returning wrappers over the replaced dictionary.
			mEntryAP = null;
			mEntryA1 = null;
			mEntryD1 = null;
			mEntryA2 = null;
			mEntryD2 = null;
			mEntryTP = null;
			mEntryTX = null;
			mEntryTY = null;
			mEntryC = null;
			mEntryS = null;
		}
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryAP;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryA1;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryD1;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryA2;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryD2;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryTP;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryTX;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryTY;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryC;
	}
}
