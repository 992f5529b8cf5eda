using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Elements
{
	public class D3DRadialMeasurementElement : D3DMeasurementElement
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<Double> mEntryAP;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<Double> mEntryA1;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<Double> mEntryA2;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<Double> mEntryA3;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<Double> mEntryA4;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<Double> mEntryTP;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<Double> mEntryTX;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<Double> mEntryTY;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<Double> mEntryC;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ProjectionAnnotationElement mEntryS;



		public
			D3DRadialMeasurementElement()
			: base()
		{
		}

		public
			D3DRadialMeasurementElement(Atom atom, IndirectObject host)
			: this()
		{
			if (!Assign(atom, host))
				throw new ArgumentException(am.G(104370));
		}

		public
			D3DRadialMeasurementElement(IndirectObject obj)
			: this()
		{
			if (!Assign(obj))
				throw new ArgumentException(am.G(104190));
		}

		public
			D3DRadialMeasurementElement(Element relation, CreationOptions options = CreationOptions.Default)
			: this()
		{
			// With the Default option, Indirect keeps whatever value the base constructor set.
			// Only the explicit Indirect and Direct options override it.
			if (options == CreationOptions.Indirect)
				Indirect = true;
			if (options == CreationOptions.Direct)
				Indirect = false;

			// The new element is created in the same host document as the given relation.
			Create(relation.Host);
		}



		public override object Clone()
		{
			return (Element.Clone<D3DRadialMeasurementElement>(this, Indirect));
		}

		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			// Each required entry must also be checked in Validate. This list and the per-entry
			// missing-entry checks there need to stay in step when entries are added or removed.
			entries.AddRange(new string[] { am.G(104350), am.G(104353), am.G(104340), am.G(104339), am.G(104337), am.G(104365), am.G(104364), am.G(104360), am.G(104366) });
		}

		public override PDFVersion GetEntryVersion(string entry)
		{
			// A version the base class reports for an entry takes priority. The switch below is
			// reached only when the base returns Default.
			var version = base.GetEntryVersion(entry);
			if (version != PDFVersion.Default)
				return (version);

			// Entries not listed here keep the Default version. New keys must be added to this
			// switch or they will report no version requirement.
			switch (entry)
			{
				case "Type": version = PDFVersion.PDF17Extension3; break;
				case "Subtype": version = PDFVersion.PDF17Extension3; break;
				case "AP": version = PDFVersion.PDF17Extension3; break;
				case "A1": version = PDFVersion.PDF17Extension3; break;
				case "A2": version = PDFVersion.PDF17Extension3; break;
				case "N2": version = PDFVersion.PDF17Extension3; break;
				case "A3": version = PDFVersion.PDF17Extension3; break;
				case "A4": version = PDFVersion.PDF17Extension3; break;
				case "TP": version = PDFVersion.PDF17Extension3; break;
				case "TX": version = PDFVersion.PDF17Extension3; break;
				case "TY": version = PDFVersion.PDF17Extension3; break;
				case "EL": version = PDFVersion.PDF17Extension3; break;
				case "TS": version = PDFVersion.PDF17Extension3; break;
				case "C": version = PDFVersion.PDF17Extension3; break;
				case "V": version = PDFVersion.PDF17Extension3; break;
				case "U": version = PDFVersion.PDF17Extension3; break;
				case "P": version = PDFVersion.PDF17Extension3; break;
				case "UT": version = PDFVersion.PDF17Extension3; break;
				case "SC": version = PDFVersion.PDF17Extension3; break;
				case "R": version = PDFVersion.PDF17Extension3; break;
				case "S": version = PDFVersion.PDF17Extension3; break;
			}
			return (version);
		}

		public override void Validate(Validation validation)
		{
			try
			{
				// When Start returns false the method exits at once. The finally block still runs,
				// so Finish is called even on this early return.
				if (!validation.Start(this))
					return;
				base.Validate(validation);
				// The context is set after base.Validate has run, so the base validation never
				// sees this element's context. It stays set only until the finally block clears
				// it.
				ValidationContext = validation;

				// check base entries
				validation.Start(am.G(104336));
				{
					var sub = EntryType;
					// A missing Type passes without a report. Only a value other than "Measure" is
					// flagged.
					if ((sub != "Measure") && (sub != null))
						validation.ReportIncorrectEntryValue(sub);
				}

				validation.Start(am.G(104350));
				{
					var sub = EntrySubtype;
					// Subtype is required, and the only value accepted is "RL". An absent value is
					// reported as missing rather than as incorrect.
					if ((sub == null))
						validation.ReportMissingRequiredEntry();
					if ((sub != "RL") && (sub != null))
						validation.ReportIncorrectEntryValue(sub);
				}


				validation.Start(am.G(104353));
				{
					var ary = EntryAP;
					if (ary == null)
						validation.ReportMissingRequiredEntry();
					if (ary != null)
					{
						int cnt = ary.Count;
						try
						{
							// The context is attached to the array only while its items are read,
							// so problems raised while reading an item are reported against this
							// validation. The finally block detaches it even if reading throws.
							mEntryAP.ValidationContext = ValidationContext;
							for (int i = 0; i < cnt; ++i)
							{
								var sub = ary[i];
							}
						}
						finally
						{
							mEntryAP.ValidationContext = null;
						}
					}
				}

				validation.Start(am.G(104340));
				{
					var ary = EntryA1;
					if (ary == null)
						validation.ReportMissingRequiredEntry();
					if (ary != null)
					{
						int cnt = ary.Count;
						try
						{
							mEntryA1.ValidationContext = ValidationContext;
							for (int i = 0; i < cnt; ++i)
							{
								var sub = ary[i];
							}
						}
						finally
						{
							mEntryA1.ValidationContext = null;
						}
					}
				}

				validation.Start(am.G(104339));
				{
					var ary = EntryA2;
					if (ary == null)
						validation.ReportMissingRequiredEntry();
					if (ary != null)
					{
						int cnt = ary.Count;
						try
						{
							mEntryA2.ValidationContext = ValidationContext;
							for (int i = 0; i < cnt; ++i)
							{
								var sub = ary[i];
							}
						}
						finally
						{
							mEntryA2.ValidationContext = null;
						}
					}
				}

				validation.Start(am.G(104338));
				{
					// N2, EL, TS, P, UT, SC and R are read but never range-checked. Reading them
					// only checks that the stored value can be obtained as the expected type.
					var sub = EntryN2;
				}

				validation.Start(am.G(104346));
				{
					var ary = EntryA3;
					// A3 and A4 are optional. Unlike A1 and A2, no missing-entry report is made
					// when they are absent.
					if (ary != null)
					{
						int cnt = ary.Count;
						try
						{
							mEntryA3.ValidationContext = ValidationContext;
							for (int i = 0; i < cnt; ++i)
							{
								var sub = ary[i];
							}
						}
						finally
						{
							mEntryA3.ValidationContext = null;
						}
					}
				}

				validation.Start(am.G(104345));
				{
					var ary = EntryA4;
					if (ary != null)
					{
						int cnt = ary.Count;
						try
						{
							mEntryA4.ValidationContext = ValidationContext;
							for (int i = 0; i < cnt; ++i)
							{
								var sub = ary[i];
							}
						}
						finally
						{
							mEntryA4.ValidationContext = null;
						}
					}
				}

				validation.Start(am.G(104337));
				{
					var ary = EntryTP;
					if (ary == null)
						validation.ReportMissingRequiredEntry();
					if (ary != null)
					{
						int cnt = ary.Count;
						try
						{
							mEntryTP.ValidationContext = ValidationContext;
							for (int i = 0; i < cnt; ++i)
							{
								var sub = ary[i];
							}
						}
						finally
						{
							mEntryTP.ValidationContext = null;
						}
					}
				}

				validation.Start(am.G(104365));
				{
					var ary = EntryTX;
					if (ary == null)
						validation.ReportMissingRequiredEntry();
					if (ary != null)
					{
						int cnt = ary.Count;
						try
						{
							mEntryTX.ValidationContext = ValidationContext;
							for (int i = 0; i < cnt; ++i)
							{
								var sub = ary[i];
							}
						}
						finally
						{
							mEntryTX.ValidationContext = null;
						}
					}
				}

				validation.Start(am.G(104364));
				{
					var ary = EntryTY;
					if (ary == null)
						validation.ReportMissingRequiredEntry();
					if (ary != null)
					{
						int cnt = ary.Count;
						try
						{
							mEntryTY.ValidationContext = ValidationContext;
							for (int i = 0; i < cnt; ++i)
							{
								var sub = ary[i];
							}
						}
						finally
						{
							mEntryTY.ValidationContext = null;
						}
					}
				}

				validation.Start(am.G(104335));
				{
					var sub = EntryEL;
				}

				validation.Start(am.G(104334));
				{
					var sub = EntryTS;
				}

				validation.Start(am.G(104363));
				{
					var ary = EntryC;
					if (ary != null)
					{
						int cnt = ary.Count;
						// C must have exactly three components. A count mismatch is reported, but
						// every component present is still checked.
						if (cnt != 3)
							validation.ReportIncorrectNumberOfEntries(3, cnt);
						try
						{
							mEntryC.ValidationContext = ValidationContext;
							for (int i = 0; i < cnt; ++i)
							{
								var sub = ary[i];
								// Each colour component must lie in the inclusive range 0 to 1.
								// For example, [1, 0.5, 0] passes, while [1.2, 0, -0.1] produces
								// two reports.
								if (sub < 0)
									validation.ReportIncorrectEntryValue(sub.ToString());
								if (sub > 1)
									validation.ReportIncorrectEntryValue(sub.ToString());
							}
						}
						finally
						{
							mEntryC.ValidationContext = null;
						}
					}
				}

				validation.Start(am.G(104360));
				{
					var sub = EntryV;
					// V and U are required, so a null value for either is reported as missing. The
					// values themselves are not checked further.
					if ((sub == null))
						validation.ReportMissingRequiredEntry();
				}

				validation.Start(am.G(104366));
				{
					var sub = EntryU;
					if ((sub == null))
						validation.ReportMissingRequiredEntry();
				}

				validation.Start(am.G(104332));
				{
					var sub = EntryP;
				}

				validation.Start(am.G(104333));
				{
					var sub = EntryUT;
				}

				validation.Start(am.G(104331));
				{
					var sub = EntrySC;
				}

				validation.Start(am.G(104329));
				{
					var sub = EntryR;
				}

				validation.Start(am.G(104328));
				{
					var sub = EntryS;
					if ((sub != null))
					{
						// S is expected to be an indirect object. A direct value is reported, but
						// it is still validated.
						if ((sub.Ref == null) && (ValidationContext != null))
							ValidationContext.ReportNotIndirectObject();

						sub.Validate(validation);
					}
				}
			}
			catch (Exception e)
			{
				validation.ReportException(this, e);
			}
			finally
			{
				// The context is cleared before Finish so that no later access on this element
				// reports into a finished validation.
				ValidationContext = null;
				validation.Finish(this);
			}
		}



		/// <summary>
		/// An array of numbers that specifies the horizontal and vertical distances of a segment, to be interpreted in the coordinate system specified by Orientation. 
		/// </summary>
		public IList<double> EntryAP
		{
			get
			{
				// The array wrapper is created on first access and cached. ClearCache drops it so
				// it will be rebuilt from the underlying dictionary.
				if ((mEntryAP == null))
					mEntryAP = GetAtomicArrayElement<double>(am.G(104353), false, AtomicTypes.Numbers);
				return (mEntryAP);
			}
			set
			{
				// The setter keeps the returned wrapper, so later gets see the new value without
				// reading the dictionary again.
				mEntryAP = SetAtomicArrayElement<double>(am.G(104353), AtomicTypes.Numbers, mEntryAP, value);
			}
		}

		/// <summary>
		/// An array of numbers that specifies the starting points of the measuring segments, to be interpreted in the coordinate system specified by Orientation. These shall include any diagonal distance in the first element as described further above. 
		/// </summary>
		public IList<double> EntryA1
		{
			get
			{
				if ((mEntryA1 == null))
					mEntryA1 = GetAtomicArrayElement<double>(am.G(104340), false, AtomicTypes.Numbers);
				return (mEntryA1);
			}
			set
			{
				mEntryA1 = SetAtomicArrayElement<double>(am.G(104340), AtomicTypes.Numbers, mEntryA1, value);
			}
		}

		/// <summary>
		/// An array of numbers that specifies the end points of the measuring segments, to be interpreted in the coordinate system specified by Orientation. These shall include any diagonal distance in the first element as described further above. 
		/// </summary>
		public IList<double> EntryA2
		{
			get
			{
				if ((mEntryA2 == null))
					mEntryA2 = GetAtomicArrayElement<double>(am.G(104339), false, AtomicTypes.Numbers);
				return (mEntryA2);
			}
			set
			{
				mEntryA2 = SetAtomicArrayElement<double>(am.G(104339), AtomicTypes.Numbers, mEntryA2, value);
			}
		}

		/// <summary>
		/// A request to draw the measure n2 at specific points. The default is a 1:1 mapping between A1 and A2. The object helps translate between the two arrays by specifying pairs of items in both arrays. First item in the pair is an index into A1 and the second item in the pair specifies the index into A2. The viewer shall draw the measure at each of those points. The pairs are tried in the order in which they appear until there is a workable pairing (both indices exist) when diagonal length is not required. Otherwise the first item in the pairing list is used and the entry is then populated with the default mapping. 
		/// </summary>
		public string EntryN2
		{
			get
			{
				return (GetString(am.G(104338)));
			}
			set
			{
				SetString(am.G(104338), value);
			}
		}

		/// <summary>
		/// An array of numbers that specifies an alternate set of starting points of the measuring segments, to be interpreted in the coordinate system specified by Orientation. These shall include any diagonal distance in the first element as described further above. If specified, should be the second set of points to have distance annotations. If there is an odd number of segments, then the last set of points will not have annotations.
		/// </summary>
		public IList<double> EntryA3
		{
			get
			{
				if ((mEntryA3 == null))
					mEntryA3 = GetAtomicArrayElement<double>(am.G(104346), false, AtomicTypes.Numbers);
				return (mEntryA3);
			}
			set
			{
				mEntryA3 = SetAtomicArrayElement<double>(am.G(104346), AtomicTypes.Numbers, mEntryA3, value);
			}
		}

		/// <summary>
		/// An array of numbers that specifies an alternate set of end points of the measuring segments, to be interpreted in the coordinate system specified by Orientation. These shall include any diagonal distance in the first element as described further above. If specified, should be the second set of points to have distance annotations. If there is an odd number of segments, then the last set of points will not have annotations.
		/// </summary>
		public IList<double> EntryA4
		{
			get
			{
				if ((mEntryA4 == null))
					mEntryA4 = GetAtomicArrayElement<double>(am.G(104345), false, AtomicTypes.Numbers);
				return (mEntryA4);
			}
			set
			{
				mEntryA4 = SetAtomicArrayElement<double>(am.G(104345), AtomicTypes.Numbers, mEntryA4, value);
			}
		}

		/// <summary>
		/// An array of numbers that specifies the locations for the measure values (text specified by the R entry). Measurements are placed orthogonal to the AP (+90 degrees) value.
		/// </summary>
		public IList<double> EntryTP
		{
			get
			{
				if ((mEntryTP == null))
					mEntryTP = GetAtomicArrayElement<double>(am.G(104337), false, AtomicTypes.Numbers);
				return (mEntryTP);
			}
			set
			{
				mEntryTP = SetAtomicArrayElement<double>(am.G(104337), AtomicTypes.Numbers, mEntryTP, value);
			}
		}

		/// <summary>
		/// An array of numbers that specifies the points for leader lines (used to place measurements where there is insufficient room, also to illustrate the X axis intercept.)
		/// </summary>
		public IList<double> EntryTX
		{
			get
			{
				if ((mEntryTX == null))
					mEntryTX = GetAtomicArrayElement<double>(am.G(104365), false, AtomicTypes.Numbers);
				return (mEntryTX);
			}
			set
			{
				mEntryTX = SetAtomicArrayElement<double>(am.G(104365), AtomicTypes.Numbers, mEntryTX, value);
			}
		}

		/// <summary>
		/// An array of numbers that specifies the points for leader lines (used to place measurements where there is insufficient room, also to illustrate the Y axis intercept.)
		/// </summary>
		public IList<double> EntryTY
		{
			get
			{
				if ((mEntryTY == null))
					mEntryTY = GetAtomicArrayElement<double>(am.G(104364), false, AtomicTypes.Numbers);
				return (mEntryTY);
			}
			set
			{
				mEntryTY = SetAtomicArrayElement<double>(am.G(104364), AtomicTypes.Numbers, mEntryTY, value);
			}
		}

		/// <summary>
		/// A radial distance (in the diagonal axis which is defined relative to the Orientation and the 0 degree axis) for arc/radial measurement segments. Negative depth is in the drawing direction. (optional, default: the length of the first diagonal segment)
		/// </summary>
		public double? EntryEL
		{
			get
			{
				return (GetReal(am.G(104335)));
			}
			set
			{
				SetReal(am.G(104335), value);
			}
		}

		/// <summary>
		/// An overall scale to apply to the AP, A1, A2, and EL values to allow the distances to be revised without changing those arrays. Since the appearance stream will include the values, if this value is specified an accompanying appearance stream will be required.(optional, default 1.0)
		/// </summary>
		public double? EntryTS
		{
			get
			{
				return (GetReal(am.G(104334)));
			}
			set
			{
				SetReal(am.G(104334), value);
			}
		}

		/// <summary>
		/// The color that should be used for every drawn linear measurement (axis, leader line, distances, annotations). Arguments residing in the Array are the same as the appropriate type of Color Space in DeviceRGB form. 
		/// </summary>
		public IList<double> EntryC
		{
			get
			{
				if ((mEntryC == null))
					mEntryC = GetAtomicArrayElement<double>(am.G(104363), false, AtomicTypes.Numbers);
				return (mEntryC);
			}
			set
			{
				mEntryC = SetAtomicArrayElement<double>(am.G(104363), AtomicTypes.Numbers, mEntryC, value);
			}
		}

		/// <summary>
		/// The value of 1 drawing unit, in the measured real-world units specified by U, to be displayed in the annotation. (required)
		/// </summary>
		public double? EntryV
		{
			get
			{
				return (GetReal(am.G(104360)));
			}
			set
			{
				SetReal(am.G(104360), value);
			}
		}

		/// <summary>
		/// A string expressing the unit label to be displayed with the value of the annotation. For instance, "cm" or "degrees". (required)
		/// </summary>
		public string EntryU
		{
			get
			{
				return (GetString(am.G(104366)));
			}
			set
			{
				SetString(am.G(104366), value);
			}
		}

		/// <summary>
		/// An integral mask of the numeric codepoints for those digits in the A arrays which need to appear on the x- and y- axes, measured relative to Orientation and zero on the X axis. 
		/// </summary>
		public int? EntryP
		{
			get
			{
				return (GetNum(am.G(104332)));
			}
			set
			{
				SetNum(am.G(104332), value);
			}
		}

		/// <summary>
		/// A text string that indicates the format in which the annotation value is expressed. 
		/// </summary>
		public string EntryUT
		{
			get
			{
				return (GetString(am.G(104333)));
			}
			set
			{
				SetString(am.G(104333), value);
			}
		}

		/// <summary>
		/// Use common colors for all measurement annotations, including the axis/origin specified by the Orientation. 
		/// </summary>
		public bool? EntrySC
		{
			get
			{
				return (GetBool(am.G(104331)));
			}
			set
			{
				SetBool(am.G(104331), value);
			}
		}

		/// <summary>
		/// A flag which controls whether the user-interface (or human reading) should see this as offset or negative. (default false) 
		/// </summary>
		public bool? EntryR
		{
			get
			{
				return (GetBool(am.G(104329)));
			}
			set
			{
				SetBool(am.G(104329), value);
			}
		}

		/// <summary>
		/// A Projection annotation that indicates the location and values of the radial axis projected projected on both planes. 
		/// </summary>
		public ProjectionAnnotationElement EntryS
		{
			get
			{
				if ((mEntryS == null))
					mEntryS = GetElement<ProjectionAnnotationElement>(am.G(104328), true, null);
				return (mEntryS);
			}
			set
			{
				mEntryS = SetElement<ProjectionAnnotationElement>(am.G(104328), true, null, value);
			}
		}


		/// <summary>
		/// Every cached wrapper field must be reset here. A field left out would keep returning
		/// stale data after the underlying dictionary changes.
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



	public class D3DReferenceElement : Element
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected D3DStreamElement mEntry3DD;



		public
			D3DReferenceElement()
			: base()
		{
		}

		public
			D3DReferenceElement(Atom atom, IndirectObject host)
			: this()
		{
			if (!Assign(atom, host))
				throw new ArgumentException(am.G(104370));
		}

		public
			D3DReferenceElement(IndirectObject obj)
			: this()
		{
			if (!Assign(obj))
				throw new ArgumentException(am.G(104190));
		}

		public
			D3DReferenceElement(Element relation, CreationOptions options = CreationOptions.Default)
			: this()
		{
			// With the Default option, Indirect keeps whatever value the base constructor set.
			// Only the explicit Indirect and Direct options override it.
			if (options == CreationOptions.Indirect)
				Indirect = true;
			if (options == CreationOptions.Direct)
				Indirect = false;

			Create(relation.Host);
		}



		public override bool Assign(Atom atom, IndirectObject host)
		{
			// An atom is accepted only if the base accepts it and it is a dictionary. A
			// non-dictionary atom makes the constructor throw ArgumentException.
			return (base.Assign(atom, host) && (Atom is DictAtom));
		}

		public override object Clone()
		{
			return (Element.Clone<D3DReferenceElement>(this, Indirect));
		}

		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			entries.AddRange(new string[] { am.G(104327) });
		}

		public override PDFVersion GetEntryVersion(string entry)
		{
			var version = base.GetEntryVersion(entry);
			if (version != PDFVersion.Default)
				return (version);

			switch (entry)
			{
				case "Type": version = PDFVersion.PDF10; break;
				case "3DD": version = PDFVersion.PDF10; break;
			}
			return (version);
		}

		public override void Validate(Validation validation)
		{
			try
			{
				if (!validation.Start(this))
					return;
				base.Validate(validation);
				ValidationContext = validation;

				// check base entries
				validation.Start(am.G(104336));
				{
					var sub = EntryType;
					// A missing Type passes without a report. Only a value other than "3DRef" is
					// flagged.
					if ((sub != "3DRef") && (sub != null))
						validation.ReportIncorrectEntryValue(sub);
				}

				validation.Start(am.G(104327));
				{
					var sub = Entry3DD;
					// 3DD is required and should be an indirect stream. A direct value is reported
					// but still validated.
					if ((sub == null))
						validation.ReportMissingRequiredEntry();
					if ((sub != null))
					{
						if ((sub.Ref == null) && (ValidationContext != null))
							ValidationContext.ReportNotIndirectObject();

						sub.Validate(validation);
					}
				}
			}
			catch (Exception e)
			{
				validation.ReportException(this, e);
			}
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}



		/// <summary>
		/// The type of 3D reference object. The value shall be 3DRef.
		/// </summary>
		public string EntryType
		{
			get
			{
				return (GetName(am.G(104336)));
			}
			set
			{
				SetName(am.G(104336), value);
			}
		}

		/// <summary>
		/// The 3D model (that is, 3DA or 3DU) that the 3D reference object represents.
		/// </summary>
		public D3DStreamElement Entry3DD
		{
			get
			{
				if ((mEntry3DD == null))
					mEntry3DD = GetElement<D3DStreamElement>(am.G(104327), true, null);
				return (mEntry3DD);
			}
			set
			{
				mEntry3DD = SetElement<D3DStreamElement>(am.G(104327), true, null, value);
			}
		}


		public override void ClearCache()
		{
			base.ClearCache();
			mEntry3DD = null;
		}
	}
}
