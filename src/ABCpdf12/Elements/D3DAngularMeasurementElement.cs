using System;
using System.Diagnostics;
using WebAlvetor.ABCpdf12;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Delegates;
using WebAlvetor.ABCpdf12.Objects;

namespace WebAlvetor.ABCpdf12.Elements
{
	/// <summary>
	/// <para>The D3DAngularMeasurementElement class represents a 3D angular measurement dictionary.
	/// This corresponds to the PDF 'D3DAngularMeasurement' dictionary.
	/// </para>
	/// </summary>
	public class D3DAngularMeasurementElement : D3DMeasurementElement
	{
		/// <summary>
		/// The MCI for the EntryAP.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<Double> mEntryAP;

		/// <summary>
		/// The MCI for the EntryA1.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<Double> mEntryA1;

		/// <summary>
		/// The MCI for the EntryD1.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<Double> mEntryD1;

		/// <summary>
		/// The MCI for the EntryA2.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<Double> mEntryA2;

		/// <summary>
		/// The MCI for the EntryD2.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<Double> mEntryD2;

		/// <summary>
		/// The MCI for the EntryTP.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<Double> mEntryTP;

		/// <summary>
		/// The MCI for the EntryTX.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<Double> mEntryTX;

		/// <summary>
		/// The MCI for the EntryTY.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<Double> mEntryTY;

		/// <summary>
		/// The MCI for the EntryC.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<Double> mEntryC;

		/// <summary>
		/// The MCI for the EntryS.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ProjectionAnnotationElement mEntryS;

		/// <summary>
		/// Initializes a new instance of the D3DAngularMeasurementElement class.
		/// </summary>
		public D3DAngularMeasurementElement()
		{
		}

		/// <summary>
		/// Initializes a new instance of the D3DAngularMeasurementElement class.
		/// </summary>
		/// <param name="atom">The DictAtom instance that will be used as a starting point.</param>
		/// <param name="host">The IndirectObject instance that will be used as a starting point.</param>
		public D3DAngularMeasurementElement(Atom atom, IndirectObject host) : this()
		{
			// Throws when the atom cannot be assigned. Assign is not overridden in this class, so
			// the base class hierarchy decides which atoms are accepted.
			if (!Assign(atom, host))
			{
				throw new ArgumentException(am.bkh(-420744256));
			}
		}

		/// <summary>
		/// Initializes a new instance of the D3DAngularMeasurementElement class.
		/// </summary>
		/// <param name="obj">The IndirectObject instance that will be used as a starting point.</param>
		public D3DAngularMeasurementElement(IndirectObject obj) : this()
		{
			// Rejects an indirect object that cannot be assigned to this element, with the same
			// rule as the atom constructor.
			if (!Assign(obj))
			{
				throw new ArgumentException(am.bkh(-420744436));
			}
		}

		/// <summary>
		/// Initializes a new instance of the D3DAngularMeasurementElement class.
		/// </summary>
		/// <param name="relation">The element that will be used as a starting point.</param>
		/// <param name="options">An optional Element.CreationOptions parameter that controls how the new element is assigned when 
		/// its parent is not known. Default uses the options as per the parents lifetime, direct is only valid for transient parents,
		/// and indirect is always valid.</param>
		public D3DAngularMeasurementElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			// Only Indirect and Direct override the lifetime. Default keeps whatever the base
			// class set.
			if (options == CreationOptions.Indirect)
			{
				Indirect = true;
			}
			if (options == CreationOptions.Direct)
			{
				Indirect = false;
			}

			// The dictionary is created in the host of the relation after the lifetime is chosen.
			// Only the host of relation is used.
			Create(relation.Host);
		}

		/// <summary>
		/// Creates an independent copy of this object. 
		/// </summary>
		/// <returns>The copy of this object.</returns>
		public override object Clone()
		{
			return Element.Clone<D3DAngularMeasurementElement>(this, Indirect);
		}

		/// <summary>
		/// <para>
		/// Gets the list of required entries.
		/// </para>
		/// </summary>
		/// <param name="entries">
		/// <para>The list of required entries.</para>
		/// </param>
		internal override void GetRequiredEntries(System.Collections.Generic.List<string> entries)
		{
			base.GetRequiredEntries(entries);
			// Appended after the base class entries. Every key added here must also appear in the
			// GetEntryVersion table. The keys match the entries that Validate reports as missing.
			entries.AddRange(new String[] { am.bkh(-420772616), am.bkh(-420760789), am.bkh(-420804932), am.bkh(-420804939), am.bkh(-420804958), am.bkh(-420804965), am.bkh(-420743405), am.bkh(-420804976), am.bkh(-420804983), am.bkh(-420746856) });
		}

		/// <summary>
		/// <para>
		/// Gets the minimum PDF version that supports the given entry.
		/// </para>
		/// </summary>
		/// <param name="entry">
		/// <para>The entry, which is the key into the PDF dictionary.</para>
		/// </param>
		/// <returns>
		/// <para>The minimum PDF version that supports the entry.</para>
		/// </returns>
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion result = base.GetEntryVersion(entry);
			// A non-default result from the base class wins. The local table only covers keys the
			// base does not recognise.
			if (result != default(PDFVersion))
			{
				return result;
			}
			// Every entry of this dictionary, required or optional, needs the extension level.
			// Keys not listed return default(PDFVersion).
			if (entry == am.bkh(-420760090) ||
				entry == am.bkh(-420772616) ||
				entry == am.bkh(-420760789) ||
				entry == am.bkh(-420804932) ||
				entry == am.bkh(-420804939) ||
				entry == am.bkh(-420804986) ||
				entry == am.bkh(-420804958) ||
				entry == am.bkh(-420804965) ||
				entry == am.bkh(-420804865) ||
				entry == am.bkh(-420743405) ||
				entry == am.bkh(-420804976) ||
				entry == am.bkh(-420804983) ||
				entry == am.bkh(-420804876) ||
				entry == am.bkh(-420743548) ||
				entry == am.bkh(-420746856) ||
				entry == am.bkh(-420773322) ||
				entry == am.bkh(-420804883) ||
				entry == am.bkh(-420804902) ||
				entry == am.bkh(-420750033))
			{
				result = PDFVersion.PDF17Extension3;
			}
			return result;
		}

		/// <summary>
		/// <para>
		/// Validates this element and its children.
		/// </para>
		/// </summary>
		/// <param name="validation">
		/// <para>An instance of the Validation class that records validation issues.</para>
		/// </param>
		public override void Validate(Validation validation)
		{
			try
			{
				if (!validation.Start(this)) return;

				base.Validate(validation);
				ValidationContext = validation;

				// Type - 2
				validation.Start(am.bkh(-420760090));
				String eType = EntryType;
				// Type is optional. If present, it must equal the single accepted name.
				if (eType != am.bkh(-420804909) && eType != null)
				{
					validation.ReportIncorrectEntryValue(eType);
				}
				// Subtype - 3
				validation.Start(am.bkh(-420772616));
				String eSubtype = EntrySubtype;
				// A missing Subtype is reported as missing only. The value check below excludes
				// null, so a missing entry is never reported twice.
				if (eSubtype == null)
				{
					validation.ReportMissingRequiredEntry();
				}
				if (eSubtype != am.bkh(-420804925) && eSubtype != null)
				{
					validation.ReportIncorrectEntryValue(eSubtype);
				}
				// AP - 3
				validation.Start(am.bkh(-420760789));
				// This getter fills the mEntryAP cache, and the block below relies on that. The
				// field is dereferenced only when the returned list is non-null.
				System.Collections.Generic.IList<Double> eAP = EntryAP;
				if (eAP == null)
				{
					validation.ReportMissingRequiredEntry();
				}
				if (eAP != null)
				{
					int __cnt = eAP.Count;
					try
					{
						// The context is attached to the cached array while its items are read, so
						// problems with individual items are reported under the AP key. The
						// finally block detaches it even if a read throws.
						mEntryAP.ValidationContext = ValidationContext;
						for(int __i = 0; __i < __cnt; __i++)
						{
							Double __item = eAP[__i];
						}
					}
					finally
					{
						mEntryAP.ValidationContext = null;
					}
				}
				// A1 - 3
				validation.Start(am.bkh(-420804932));
				System.Collections.Generic.IList<Double> eA1 = EntryA1;
				if (eA1 == null)
				{
					validation.ReportMissingRequiredEntry();
				}
				if (eA1 != null)
				{
					int __cnt = eA1.Count;
					try
					{
						mEntryA1.ValidationContext = ValidationContext;
						for(int __i = 0; __i < __cnt; __i++)
						{
							Double __item = eA1[__i];
						}
					}
					finally
					{
						mEntryA1.ValidationContext = null;
					}
				}
				// D1 - 3
				validation.Start(am.bkh(-420804939));
				System.Collections.Generic.IList<Double> eD1 = EntryD1;
				if (eD1 == null)
				{
					validation.ReportMissingRequiredEntry();
				}
				if (eD1 != null)
				{
					int __cnt = eD1.Count;
					try
					{
						mEntryD1.ValidationContext = ValidationContext;
						for(int __i = 0; __i < __cnt; __i++)
						{
							Double __item = eD1[__i];
						}
					}
					finally
					{
						mEntryD1.ValidationContext = null;
					}
				}
				// N1 - 3
				validation.Start(am.bkh(-420804986));
				// N1 and N2 are optional strings. They are read under their own Start call, and no
				// value is rejected.
				String eN1 = EntryN1;
				// A2 - 3
				validation.Start(am.bkh(-420804958));
				System.Collections.Generic.IList<Double> eA2 = EntryA2;
				if (eA2 == null)
				{
					validation.ReportMissingRequiredEntry();
				}
				if (eA2 != null)
				{
					int __cnt = eA2.Count;
					try
					{
						mEntryA2.ValidationContext = ValidationContext;
						for(int __i = 0; __i < __cnt; __i++)
						{
							Double __item = eA2[__i];
						}
					}
					finally
					{
						mEntryA2.ValidationContext = null;
					}
				}
				// D2 - 3
				validation.Start(am.bkh(-420804965));
				System.Collections.Generic.IList<Double> eD2 = EntryD2;
				if (eD2 == null)
				{
					validation.ReportMissingRequiredEntry();
				}
				if (eD2 != null)
				{
					int __cnt = eD2.Count;
					try
					{
						mEntryD2.ValidationContext = ValidationContext;
						for(int __i = 0; __i < __cnt; __i++)
						{
							Double __item = eD2[__i];
						}
					}
					finally
					{
						mEntryD2.ValidationContext = null;
					}
				}
				// N2 - 3
				validation.Start(am.bkh(-420804865));
				String eN2 = EntryN2;
				// TP - 3
				validation.Start(am.bkh(-420743405));
				System.Collections.Generic.IList<Double> eTP = EntryTP;
				if (eTP == null)
				{
					validation.ReportMissingRequiredEntry();
				}
				if (eTP != null)
				{
					int __cnt = eTP.Count;
					try
					{
						mEntryTP.ValidationContext = ValidationContext;
						for(int __i = 0; __i < __cnt; __i++)
						{
							Double __item = eTP[__i];
						}
					}
					finally
					{
						mEntryTP.ValidationContext = null;
					}
				}
				// TX - 3
				validation.Start(am.bkh(-420804976));
				System.Collections.Generic.IList<Double> eTX = EntryTX;
				if (eTX == null)
				{
					validation.ReportMissingRequiredEntry();
				}
				if (eTX != null)
				{
					int __cnt = eTX.Count;
					try
					{
						mEntryTX.ValidationContext = ValidationContext;
						for(int __i = 0; __i < __cnt; __i++)
						{
							Double __item = eTX[__i];
						}
					}
					finally
					{
						mEntryTX.ValidationContext = null;
					}
				}
				// TY - 3
				validation.Start(am.bkh(-420804983));
				System.Collections.Generic.IList<Double> eTY = EntryTY;
				if (eTY == null)
				{
					validation.ReportMissingRequiredEntry();
				}
				if (eTY != null)
				{
					int __cnt = eTY.Count;
					try
					{
						mEntryTY.ValidationContext = ValidationContext;
						for(int __i = 0; __i < __cnt; __i++)
						{
							Double __item = eTY[__i];
						}
					}
					finally
					{
						mEntryTY.ValidationContext = null;
					}
				}
				// TS - 3
				validation.Start(am.bkh(-420804876));
				// TS is optional, and any number is accepted.
				Nullable<Double> eTS = EntryTS;
				// C - 3
				validation.Start(am.bkh(-420743548));
				// C is optional. When present, it must have exactly three items, each from 0 to 1
				// inclusive.
				System.Collections.Generic.IList<Double> eC = EntryC;
				if (eC != null)
				{
					Int32 n = eC.Count;
					// The wrong count is reported, but the items are still checked. The loop runs
					// over the actual count, so a list with four items has all four range checked.
					if (n != 3) validation.ReportIncorrectNumberOfEntries(3, n);
					try
					{
						mEntryC.ValidationContext = ValidationContext;
						for(int i = 0; i < n; i++)
						{
							Double v = eC[i];
							// The bounds are checked separately, so each item can be reported at
							// most once. For example, for {0.5, 1.2, -0.1}, the value 1.2 fails
							// the upper bound, -0.1 fails the lower bound, and 0.5 passes.
							if (v < 0)
							{
								validation.ReportIncorrectEntryValue(v.ToString());
							}
							if (v > 1)
							{
								validation.ReportIncorrectEntryValue(v.ToString());
							}
						}
					}
					finally
					{
						mEntryC.ValidationContext = null;
					}
				}
				// V - 3
				validation.Start(am.bkh(-420746856));
				// V is checked only for presence. Any number is accepted.
				if (!EntryV.HasValue)
				{
					validation.ReportMissingRequiredEntry();
				}
				// P - 3
				validation.Start(am.bkh(-420773322));
				Nullable<Int32> eP = EntryP;
				// UT - 3
				validation.Start(am.bkh(-420804883));
				String eUT = EntryUT;
				// DR - 3
				validation.Start(am.bkh(-420804902));
				Nullable<Boolean> eDR = EntryDR;
				// S - 3
				validation.Start(am.bkh(-420750033));
				ProjectionAnnotationElement eS = EntryS;
				if (eS != null)
				{
					// S must be stored as an indirect object. A null Ref means it is direct. The
					// report is skipped when there is no context.
					if (eS.Ref == null && ValidationContext != null)
					{
						ValidationContext.ReportNotIndirectObject();
					}
					// S is validated as a child whether or not it is indirect.
					eS.Validate(validation);
				}
			}
			catch (Exception ex)
			{
				validation.ReportException(this, ex);
			}
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		} 

		// -----------------------------------------------------------------------------

		/// <summary>
		/// <para>
		/// Gets or sets the AP entry.
		/// </para>
		/// </summary>
		/// <value>
		/// <para>The PDF value associated with this property.</para>
		/// </value>
		/// <remarks>
		/// <para>
		/// The AP entry.
		/// </para>
		/// <para>This property is in PDF versions 1.7, Extension Level 3 and upwards.</para>
		/// </remarks>
		public System.Collections.Generic.IList<Double> EntryAP
		{
			get
			{
				if (mEntryAP == null)
				{
					mEntryAP = GetAtomicArrayElement<Double>(am.bkh(-420760789), false, AtomicTypes.Numbers);
				}
				return mEntryAP;
			}
			set
			{
				// The current cache is passed in, and the cache is replaced with the result, so
				// the getter afterwards returns what was written.
				mEntryAP = SetAtomicArrayElement<Double>(am.bkh(-420760789), AtomicTypes.Numbers, mEntryAP, value);
			}
		}

		/// <summary>
		/// <para>
		/// Gets or sets the A1 entry.
		/// </para>
		/// </summary>
		/// <value>
		/// <para>The PDF value associated with this property.</para>
		/// </value>
		/// <remarks>
		/// <para>
		/// The A1 entry.
		/// </para>
		/// <para>This property is in PDF versions 1.7, Extension Level 3 and upwards.</para>
		/// </remarks>
		public System.Collections.Generic.IList<Double> EntryA1
		{
			get
			{
				if (mEntryA1 == null)
				{
					mEntryA1 = GetAtomicArrayElement<Double>(am.bkh(-420804932), false, AtomicTypes.Numbers);
				}
				return mEntryA1;
			}
			set
			{
				mEntryA1 = SetAtomicArrayElement<Double>(am.bkh(-420804932), AtomicTypes.Numbers, mEntryA1, value);
			}
		}

		/// <summary>
		/// <para>
		/// Gets or sets the D1 entry.
		/// </para>
		/// </summary>
		/// <value>
		/// <para>The PDF value associated with this property.</para>
		/// </value>
		/// <remarks>
		/// <para>
		/// The D1 entry.
		/// </para>
		/// <para>This property is in PDF versions 1.7, Extension Level 3 and upwards.</para>
		/// </remarks>
		public System.Collections.Generic.IList<Double> EntryD1
		{
			get
			{
				if (mEntryD1 == null)
				{
					mEntryD1 = GetAtomicArrayElement<Double>(am.bkh(-420804939), false, AtomicTypes.Numbers);
				}
				return mEntryD1;
			}
			set
			{
				mEntryD1 = SetAtomicArrayElement<Double>(am.bkh(-420804939), AtomicTypes.Numbers, mEntryD1, value);
			}
		}

		/// <summary>
		/// <para>
		/// Gets or sets the N1 entry.
		/// </para>
		/// </summary>
		/// <value>
		/// <para>The PDF value associated with this property.</para>
		/// </value>
		/// <remarks>
		/// <para>
		/// The N1 entry.
		/// </para>
		/// <para>This property is in PDF versions 1.7, Extension Level 3 and upwards.</para>
		/// </remarks>
		public String EntryN1
		{
			get
			{
			    return GetString(am.bkh(-420804986));
			}
			set
			{
			    SetString(am.bkh(-420804986), value);
			}   
		}

		/// <summary>
		/// <para>
		/// Gets or sets the A2 entry.
		/// </para>
		/// </summary>
		/// <value>
		/// <para>The PDF value associated with this property.</para>
		/// </value>
		/// <remarks>
		/// <para>
		/// The A2 entry.
		/// </para>
		/// <para>This property is in PDF versions 1.7, Extension Level 3 and upwards.</para>
		/// </remarks>
		public System.Collections.Generic.IList<Double> EntryA2
		{
			get
			{
				if (mEntryA2 == null)
				{
					mEntryA2 = GetAtomicArrayElement<Double>(am.bkh(-420804958), false, AtomicTypes.Numbers);
				}
				return mEntryA2;
			}
			set
			{
				mEntryA2 = SetAtomicArrayElement<Double>(am.bkh(-420804958), AtomicTypes.Numbers, mEntryA2, value);
			}
		}

		/// <summary>
		/// <para>
		/// Gets or sets the D2 entry.
		/// </para>
		/// </summary>
		/// <value>
		/// <para>The PDF value associated with this property.</para>
		/// </value>
		/// <remarks>
		/// <para>
		/// The D2 entry.
		/// </para>
		/// <para>This property is in PDF versions 1.7, Extension Level 3 and upwards.</para>
		/// </remarks>
		public System.Collections.Generic.IList<Double> EntryD2
		{
			get
			{
				if (mEntryD2 == null)
				{
					mEntryD2 = GetAtomicArrayElement<Double>(am.bkh(-420804965), false, AtomicTypes.Numbers);
				}
				return mEntryD2;
			}
			set
			{
				mEntryD2 = SetAtomicArrayElement<Double>(am.bkh(-420804965), AtomicTypes.Numbers, mEntryD2, value);
			}
		}

		/// <summary>
		/// <para>
		/// Gets or sets the N2 entry.
		/// </para>
		/// </summary>
		/// <value>
		/// <para>The PDF value associated with this property.</para>
		/// </value>
		/// <remarks>
		/// <para>
		/// The N2 entry.
		/// </para>
		/// <para>This property is in PDF versions 1.7, Extension Level 3 and upwards.</para>
		/// </remarks>
		public String EntryN2
		{
			get
			{
			    return GetString(am.bkh(-420804865));
			}
			set
			{
			    SetString(am.bkh(-420804865), value);
			}   
		}

		/// <summary>
		/// <para>
		/// Gets or sets the TP entry.
		/// </para>
		/// </summary>
		/// <value>
		/// <para>The PDF value associated with this property.</para>
		/// </value>
		/// <remarks>
		/// <para>
		/// The TP entry.
		/// </para>
		/// <para>This property is in PDF versions 1.7, Extension Level 3 and upwards.</para>
		/// </remarks>
		public System.Collections.Generic.IList<Double> EntryTP
		{
			get
			{
				if (mEntryTP == null)
				{
					mEntryTP = GetAtomicArrayElement<Double>(am.bkh(-420743405), false, AtomicTypes.Numbers);
				}
				return mEntryTP;
			}
			set
			{
				mEntryTP = SetAtomicArrayElement<Double>(am.bkh(-420743405), AtomicTypes.Numbers, mEntryTP, value);
			}
		}

		/// <summary>
		/// <para>
		/// Gets or sets the TX entry.
		/// </para>
		/// </summary>
		/// <value>
		/// <para>The PDF value associated with this property.</para>
		/// </value>
		/// <remarks>
		/// <para>
		/// The TX entry.
		/// </para>
		/// <para>This property is in PDF versions 1.7, Extension Level 3 and upwards.</para>
		/// </remarks>
		public System.Collections.Generic.IList<Double> EntryTX
		{
			get
			{
				if (mEntryTX == null)
				{
					mEntryTX = GetAtomicArrayElement<Double>(am.bkh(-420804976), false, AtomicTypes.Numbers);
				}
				return mEntryTX;
			}
			set
			{
				mEntryTX = SetAtomicArrayElement<Double>(am.bkh(-420804976), AtomicTypes.Numbers, mEntryTX, value);
			}
		}

		/// <summary>
		/// <para>
		/// Gets or sets the TY entry.
		/// </para>
		/// </summary>
		/// <value>
		/// <para>The PDF value associated with this property.</para>
		/// </value>
		/// <remarks>
		/// <para>
		/// The TY entry.
		/// </para>
		/// <para>This property is in PDF versions 1.7, Extension Level 3 and upwards.</para>
		/// </remarks>
		public System.Collections.Generic.IList<Double> EntryTY
		{
			get
			{
				if (mEntryTY == null)
				{
					mEntryTY = GetAtomicArrayElement<Double>(am.bkh(-420804983), false, AtomicTypes.Numbers);
				}
				return mEntryTY;
			}
			set
			{
				mEntryTY = SetAtomicArrayElement<Double>(am.bkh(-420804983), AtomicTypes.Numbers, mEntryTY, value);
			}
		}

		/// <summary>
		/// <para>
		/// Gets or sets the TS entry.
		/// </para>
		/// </summary>
		/// <value>
		/// <para>The PDF value associated with this property.</para>
		/// </value>
		/// <remarks>
		/// <para>
		/// The TS entry.
		/// </para>
		/// <para>This property is in PDF versions 1.7, Extension Level 3 and upwards.</para>
		/// </remarks>
		public Nullable<Double> EntryTS
		{
			get
			{
			    return GetReal(am.bkh(-420804876));
			}
			set
			{
			    SetReal(am.bkh(-420804876), value);
			}   
		}

		/// <summary>
		/// <para>
		/// Gets or sets the C entry.
		/// </para>
		/// </summary>
		/// <value>
		/// <para>The PDF value associated with this property.</para>
		/// </value>
		/// <remarks>
		/// <para>
		/// The C entry.
		/// </para>
		/// <para>This property is in PDF versions 1.7, Extension Level 3 and upwards.</para>
		/// </remarks>
		public System.Collections.Generic.IList<Double> EntryC
		{
			get
			{
				if (mEntryC == null)
				{
					mEntryC = GetAtomicArrayElement<Double>(am.bkh(-420743548), false, AtomicTypes.Numbers);
				}
				return mEntryC;
			}
			set
			{
				mEntryC = SetAtomicArrayElement<Double>(am.bkh(-420743548), AtomicTypes.Numbers, mEntryC, value);
			}
		}

		/// <summary>
		/// <para>
		/// Gets or sets the V entry.
		/// </para>
		/// </summary>
		/// <value>
		/// <para>The PDF value associated with this property.</para>
		/// </value>
		/// <remarks>
		/// <para>
		/// The V entry.
		/// </para>
		/// <para>This property is in PDF versions 1.7, Extension Level 3 and upwards.</para>
		/// </remarks>
		public Nullable<Double> EntryV
		{
			get
			{
			    return GetReal(am.bkh(-420746856));
			}
			set
			{
			    SetReal(am.bkh(-420746856), value);
			}   
		}

		/// <summary>
		/// <para>
		/// Gets or sets the P entry.
		/// </para>
		/// </summary>
		/// <value>
		/// <para>The PDF value associated with this property.</para>
		/// </value>
		/// <remarks>
		/// <para>
		/// The P entry.
		/// </para>
		/// <para>This property is in PDF versions 1.7, Extension Level 3 and upwards.</para>
		/// </remarks>
		public Nullable<Int32> EntryP
		{
			get
			{
			    return GetNum(am.bkh(-420773322));
			}
			set
			{
			    SetNum(am.bkh(-420773322), value);
			}   
		}

		/// <summary>
		/// <para>
		/// Gets or sets the UT entry.
		/// </para>
		/// </summary>
		/// <value>
		/// <para>The PDF value associated with this property.</para>
		/// </value>
		/// <remarks>
		/// <para>
		/// The UT entry.
		/// </para>
		/// <para>This property is in PDF versions 1.7, Extension Level 3 and upwards.</para>
		/// </remarks>
		public String EntryUT
		{
			get
			{
			    return GetString(am.bkh(-420804883));
			}
			set
			{
			    SetString(am.bkh(-420804883), value);
			}   
		}

		/// <summary>
		/// <para>
		/// Gets or sets the DR entry.
		/// </para>
		/// </summary>
		/// <value>
		/// <para>The PDF value associated with this property.</para>
		/// </value>
		/// <remarks>
		/// <para>
		/// The DR entry.
		/// </para>
		/// <para>This property is in PDF versions 1.7, Extension Level 3 and upwards.</para>
		/// </remarks>
		public Nullable<Boolean> EntryDR
		{
			get
			{
			    return GetBool(am.bkh(-420804902));
			}
			set
			{
			    SetBool(am.bkh(-420804902), value);
			}   
		}

		/// <summary>
		/// <para>
		/// Gets or sets the S entry.
		/// </para>
		/// </summary>
		/// <value>
		/// <para>The PDF value associated with this property.</para>
		/// </value>
		/// <remarks>
		/// <para>
		/// The S entry.
		/// </para>
		/// <para>This property is in PDF versions 1.7, Extension Level 3 and upwards.</para>
		/// </remarks>
		public ProjectionAnnotationElement EntryS
		{
			get
			{
				if (mEntryS == null)
				{
					// S is fetched with true as the second argument, while the array entries use
					// false. This distinction is kept by the setter as well.
					mEntryS = GetElement<ProjectionAnnotationElement>(am.bkh(-420750033), true, null);
				}
				return mEntryS;
			}
			set
			{
				mEntryS = SetElement<ProjectionAnnotationElement>(am.bkh(-420750033), true, null, value);
			}
		}

		/// <summary>
		/// <para>
		/// Clears any internal caches.
		/// </para>
		/// </summary>
		/// <remarks>
		/// <para>Caches are used to avoid recreating high level elements each time they are requested. If an atom is changed it <b>MUST</b> be removed from the cache to prevent the system referring to an out of date atom.</para>
		/// <para>In addition if you intend to change the Atom of the Host then you <b>MUST</b> clear the cache.</para>
		/// </remarks>
		public override void ClearCache()
		{
			base.ClearCache();
			// Every cached array and element wrapper is dropped, so the next access reads the
			// current dictionary. Entries read directly, such as TS, V, P, UT, DR, N1 and N2, have
			// no cache.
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
	}
}
