/*
 * Wraps a PDF dictionary for a 3D perpendicular measurement and exposes each of its entries as a
 * typed property. Array entries and the S dictionary are fetched lazily and cached in protected
 * fields, while string, real and integer entries are read from the dictionary on every access.
 * GetRequiredEntries and GetEntryVersion tell the base class which keys are mandatory and which
 * PDF version introduced them. Validate walks the entries in a fixed order and reports problems to
 * a Validation object instead of throwing, and ClearCache drops the cached wrappers so the next
 * read fetches them again.
 */
using System;
using WebAlvetor.ABCpdf14.Atoms;
using System.Collections.Generic;
using System.Diagnostics;
namespace WebAlvetor.ABCpdf14.Elements
{
	public class D3DPerpendicularMeasurementElement : D3DMeasurementElement
	{
		/// <summary>
		/// Cached wrappers filled by the first get of the matching Entry property and replaced by
		/// each set; they are null until then and again after ClearCache.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryAP;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryA1;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryA2;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryD1;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryTP;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryTY;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryC;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ProjectionAnnotationElement mEntryS;

		public D3DPerpendicularMeasurementElement() : base() { }
		/// <summary>
		/// Throws if the atom cannot be bound to this element type within the given host.
		/// </summary>
		public D3DPerpendicularMeasurementElement(Atoms.Atom atom, Objects.IndirectObject host) : this() { if (!Assign(atom, host)) throw new ArgumentException(am.bkh(-420744256)); }
		public D3DPerpendicularMeasurementElement(Objects.IndirectObject obj) : this() { if (!Assign(obj)) throw new ArgumentException(am.bkh(-420744436)); }
		/// <summary>
		/// The new element is created in the same host as relation; with CreationOptions.Default
		/// the Indirect setting inherited from the base constructor is left unchanged.
		/// </summary>
		public D3DPerpendicularMeasurementElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}

		/// <summary>
		/// Passes the current Indirect flag, so the copy keeps the same direct or indirect form as
		/// this element.
		/// </summary>
		public override object Clone() { return Clone<D3DPerpendicularMeasurementElement>(this, Indirect); }

		internal override void GetRequiredEntries(List<string> entries)
		{
			// Base keys come first; the nine added here are the ones Validate reports as missing
			// for Subtype, EntryAP, EntryA1, EntryA2, EntryD1, EntryTP, EntryTY, EntryV and
			// EntryU.
			base.GetRequiredEntries(entries);
			entries.AddRange(new string[]
			{
				am.bkh(-420772616),
				am.bkh(-420760789),
				am.bkh(-420804932),
				am.bkh(-420804958),
				am.bkh(-420804939),
				am.bkh(-420743405),
				am.bkh(-420804983),
				am.bkh(-420746856),
				am.bkh(-420743917)
			});
		}

		public override PDFVersion GetEntryVersion(string entry)
		{
			var v = base.GetEntryVersion(entry);
			// A version the base class already assigns takes precedence over this class's mapping.
			if (v != default(PDFVersion)) return v;
			// Any of the seventeen keys this class reads, including the Type key checked in
			// Validate, maps to PDF17Extension3; an unrecognised key keeps the default value.
			if (entry == am.bkh(-420772616)
				|| entry == am.bkh(-420760789)
				|| entry == am.bkh(-420804932)
				|| entry == am.bkh(-420804986)
				|| entry == am.bkh(-420804958)
				|| entry == am.bkh(-420804865)
				|| entry == am.bkh(-420804939)
				|| entry == am.bkh(-420743405)
				|| entry == am.bkh(-420804983)
				|| entry == am.bkh(-420804876)
				|| entry == am.bkh(-420760090)
				|| entry == am.bkh(-420743548)
				|| entry == am.bkh(-420746856)
				|| entry == am.bkh(-420743917)
				|| entry == am.bkh(-420773322)
				|| entry == am.bkh(-420804883)
				|| entry == am.bkh(-420750033))
				v = PDFVersion.PDF17Extension3;
			return v;
		}

		public override void Validate(Validation validation)
		{
			// The return below still passes through the finally block, so Finish is called and
			// ValidationContext is cleared even when Start refuses this element.
			try
			{
				if (!validation.Start(this)) return;
				base.Validate(validation);
				// Stored on the element so the array wrappers can be given the same context while
				// their items are read.
				ValidationContext = validation;
				{ // Type : N
					validation.Start(am.bkh(-420760090));
					var v = EntryType;
					// Type may be absent; if present it must equal the single accepted name.
					if (!(v == am.bkh(-420804909) || v == null)) validation.ReportIncorrectEntryValue(v);
				}
				{ // Subtype : R
					validation.Start(am.bkh(-420772616));
					var v = EntrySubtype;
					if (v == null) validation.ReportMissingRequiredEntry();
					// The null guard means a missing Subtype is reported only once, as missing,
					// and not also as an incorrect value.
					if (!(v == am.bkh(-420792074)) && v != null) validation.ReportIncorrectEntryValue(v);
				}
				{ // AP : A
					validation.Start(am.bkh(-420760789));
					// Reading EntryAP fills mEntryAP through the lazy getter, so the field is
					// non-null whenever v is.
					var v = EntryAP;
					if (v == null) validation.ReportMissingRequiredEntry();
					if (v != null)
					{
						var n = v.Count;
						try
						{
							// The context is attached only for the loop and removed in finally,
							// even if reading an item throws.
							mEntryAP.ValidationContext = ValidationContext;
							for (var i = 0; i < n; i++)
							{
								var w = v[i];
							}
						}
						finally { mEntryAP.ValidationContext = null; }
					}
				}
				{ // A1 : A
					validation.Start(am.bkh(-420804932));
					var v = EntryA1;
					if (v == null) validation.ReportMissingRequiredEntry();
					if (v != null)
					{
						var n = v.Count;
						try
						{
							mEntryA1.ValidationContext = ValidationContext;
							for (var i = 0; i < n; i++)
							{
								var w = v[i];
							}
						}
						finally { mEntryA1.ValidationContext = null; }
					}
				}
				{ // N1 : S
					validation.Start(am.bkh(-420804986));
					var v = EntryN1;
				}
				{ // A2 : A
					validation.Start(am.bkh(-420804958));
					var v = EntryA2;
					if (v == null) validation.ReportMissingRequiredEntry();
					if (v != null)
					{
						var n = v.Count;
						try
						{
							mEntryA2.ValidationContext = ValidationContext;
							for (var i = 0; i < n; i++)
							{
								var w = v[i];
							}
						}
						finally { mEntryA2.ValidationContext = null; }
					}
				}
				{ // N2 : S
					validation.Start(am.bkh(-420804865));
					var v = EntryN2;
				}
				{ // D1 : A
					validation.Start(am.bkh(-420804939));
					var v = EntryD1;
					if (v == null) validation.ReportMissingRequiredEntry();
					if (v != null)
					{
						var n = v.Count;
						try
						{
							mEntryD1.ValidationContext = ValidationContext;
							for (var i = 0; i < n; i++)
							{
								var w = v[i];
							}
						}
						finally { mEntryD1.ValidationContext = null; }
					}
				}
				{ // TP : A
					validation.Start(am.bkh(-420743405));
					var v = EntryTP;
					if (v == null) validation.ReportMissingRequiredEntry();
					if (v != null)
					{
						var n = v.Count;
						try
						{
							mEntryTP.ValidationContext = ValidationContext;
							for (var i = 0; i < n; i++)
							{
								var w = v[i];
							}
						}
						finally { mEntryTP.ValidationContext = null; }
					}
				}
				{ // TY : A
					validation.Start(am.bkh(-420804983));
					var v = EntryTY;
					if (v == null) validation.ReportMissingRequiredEntry();
					if (v != null)
					{
						var n = v.Count;
						try
						{
							mEntryTY.ValidationContext = ValidationContext;
							for (var i = 0; i < n; i++)
							{
								var w = v[i];
							}
						}
						finally { mEntryTY.ValidationContext = null; }
					}
				}
				{ // TS : R
					validation.Start(am.bkh(-420804876));
					var v = EntryTS;
				}
				{ // C : A
					validation.Start(am.bkh(-420743548));
					var v = EntryC;
					// C is optional, so nothing is reported when it is absent.
					if (v != null)
					{
						var n = v.Count;
						// The count is reported but the loop still checks every item that is
						// present; for [0.5, 1.2] this reports 3 expected versus 2 found, then 1.2
						// as above 1.
						if (n != 3) validation.ReportIncorrectNumberOfEntries(3, n);
						try
						{
							mEntryC.ValidationContext = ValidationContext;
							for (var i = 0; i < n; i++)
							{
								var w = v[i];
								// Each component must lie in the closed range 0 to 1; the ends 0
								// and 1 themselves pass.
								if (w < 0) validation.ReportIncorrectEntryValue(w.ToString());
								if (w > 1) validation.ReportIncorrectEntryValue(w.ToString());
							}
						}
						finally { mEntryC.ValidationContext = null; }
					}
				}
				{ // V : R
					validation.Start(am.bkh(-420746856));
					// V is a number, so only its absence is checked, not its value.
					if (!EntryV.HasValue) validation.ReportMissingRequiredEntry();
				}
				{ // U : S
					validation.Start(am.bkh(-420743917));
					if (EntryU == null) validation.ReportMissingRequiredEntry();
				}
				{ // P : N
					validation.Start(am.bkh(-420773322));
					var v = EntryP;
				}
				{ // UT : S
					validation.Start(am.bkh(-420804883));
					var v = EntryUT;
				}
				{ // S : D
					validation.Start(am.bkh(-420750033));
					var v = EntryS;
					// An S dictionary stored directly rather than by reference is reported, yet it
					// is still validated recursively.
					if (v != null) { if (v.Ref == null && ValidationContext != null) { ValidationContext.ReportNotIndirectObject(); } v.Validate(validation); }
				}
			}
			catch (Exception ex)
			{
				// Exceptions are recorded against this element instead of being thrown to the
				// caller.
				validation.ReportException(this, ex);
			}
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}

		// AP : A
		public IList<double> EntryAP
		{
			// Reads the array once and caches the wrapper; later gets return the same object until
			// a set or ClearCache.
			get { if (mEntryAP == null) mEntryAP = GetAtomicArrayElement<double>(am.bkh(-420760789), false, AtomicTypes.Numbers); return mEntryAP; }
			// The cached field takes the wrapper returned by the setter, so later gets see the new
			// value without reading the dictionary again.
			set { mEntryAP = SetAtomicArrayElement<double>(am.bkh(-420760789), AtomicTypes.Numbers, mEntryAP, value); }
		}

		// A1 : A
		public IList<double> EntryA1
		{
			get { if (mEntryA1 == null) mEntryA1 = GetAtomicArrayElement<double>(am.bkh(-420804932), false, AtomicTypes.Numbers); return mEntryA1; }
			set { mEntryA1 = SetAtomicArrayElement<double>(am.bkh(-420804932), AtomicTypes.Numbers, mEntryA1, value); }
		}

		// N1 : S
		public string EntryN1
		{
			// Not cached, so every get reads the underlying entry.
			get { return GetString(am.bkh(-420804986)); }
			set { SetString(am.bkh(-420804986), value); }
		}

		// A2 : A
		public IList<double> EntryA2
		{
			get { if (mEntryA2 == null) mEntryA2 = GetAtomicArrayElement<double>(am.bkh(-420804958), false, AtomicTypes.Numbers); return mEntryA2; }
			set { mEntryA2 = SetAtomicArrayElement<double>(am.bkh(-420804958), AtomicTypes.Numbers, mEntryA2, value); }
		}

		// N2 : S
		public string EntryN2
		{
			get { return GetString(am.bkh(-420804865)); }
			set { SetString(am.bkh(-420804865), value); }
		}

		// D1 : A
		public IList<double> EntryD1
		{
			get { if (mEntryD1 == null) mEntryD1 = GetAtomicArrayElement<double>(am.bkh(-420804939), false, AtomicTypes.Numbers); return mEntryD1; }
			set { mEntryD1 = SetAtomicArrayElement<double>(am.bkh(-420804939), AtomicTypes.Numbers, mEntryD1, value); }
		}

		// TP : A
		public IList<double> EntryTP
		{
			get { if (mEntryTP == null) mEntryTP = GetAtomicArrayElement<double>(am.bkh(-420743405), false, AtomicTypes.Numbers); return mEntryTP; }
			set { mEntryTP = SetAtomicArrayElement<double>(am.bkh(-420743405), AtomicTypes.Numbers, mEntryTP, value); }
		}

		// TY : A
		public IList<double> EntryTY
		{
			get { if (mEntryTY == null) mEntryTY = GetAtomicArrayElement<double>(am.bkh(-420804983), false, AtomicTypes.Numbers); return mEntryTY; }
			set { mEntryTY = SetAtomicArrayElement<double>(am.bkh(-420804983), AtomicTypes.Numbers, mEntryTY, value); }
		}

		// TS : R
		public double? EntryTS
		{
			// Null when the entry is absent.
			get { return GetReal(am.bkh(-420804876)); }
			set { SetReal(am.bkh(-420804876), value); }
		}

		// C : A
		public IList<double> EntryC
		{
			// Validate requires three items in the range 0 to 1, but the setter itself stores any
			// list it is given.
			get { if (mEntryC == null) mEntryC = GetAtomicArrayElement<double>(am.bkh(-420743548), false, AtomicTypes.Numbers); return mEntryC; }
			set { mEntryC = SetAtomicArrayElement<double>(am.bkh(-420743548), AtomicTypes.Numbers, mEntryC, value); }
		}

		// V : R
		public double? EntryV
		{
			get { return GetReal(am.bkh(-420746856)); }
			set { SetReal(am.bkh(-420746856), value); }
		}

		// U : S
		public string EntryU
		{
			get { return GetString(am.bkh(-420743917)); }
			set { SetString(am.bkh(-420743917), value); }
		}

		// P : N
		public int? EntryP
		{
			// Null when the entry is absent.
			get { return GetNum(am.bkh(-420773322)); }
			set { SetNum(am.bkh(-420773322), value); }
		}

		// UT : S
		public string EntryUT
		{
			get { return GetString(am.bkh(-420804883)); }
			set { SetString(am.bkh(-420804883), value); }
		}

		// S : D
		public ProjectionAnnotationElement EntryS
		{
			// Unlike the array getters, this passes true; Validate reports the S dictionary when
			// it is not held by reference.
			get { if (mEntryS == null) mEntryS = GetElement<ProjectionAnnotationElement>(am.bkh(-420750033), true, null); return mEntryS; }
			set { mEntryS = SetElement<ProjectionAnnotationElement>(am.bkh(-420750033), true, null, value); }
		}

		/// <summary>
		/// Only the fields cached by the getters are reset; string, real and integer entries are
		/// never cached and need no reset.
		/// </summary>
		public override void ClearCache()
		{
			// The base cache is cleared first, then each of the eight cached wrappers, so the next
			// get of any entry reads the dictionary again instead of returning a stale wrapper.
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
