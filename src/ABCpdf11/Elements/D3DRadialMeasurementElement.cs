using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;

namespace WebAlvetor.ABCpdf11.Elements {
	/// <summary>A container for a 3D radial measurement.</summary>
	public class D3DRadialMeasurementElement : D3DMeasurementElement {
		/// <summary>Create an element with no value.</summary>
		public D3DRadialMeasurementElement() { }

		/// <summary>Create an element from an existing atom and object.</summary>
		/// <param name="atom">An existing atom.</param>
		/// <param name="host">The host of the atom.</param>
		/// <exception cref="System.ArgumentException">Thrown when the atom and containing object are incorrect.</exception>
		public D3DRadialMeasurementElement(Atom atom, IndirectObject host) : this() {
			// Assign rejects an atom and host this element cannot wrap, so a constructed element
			// always holds a usable atom.
			if (!Assign(atom, host)) {
				throw new ArgumentException(KeyChain.Get(-420744256));
			}
		}

		/// <summary>Create an element from an existing indirect object.</summary>
		/// <param name="obj">An existing object.</param>
		/// <exception cref="System.ArgumentException">Thrown when the atom and containing object are incorrect.</exception>
		public D3DRadialMeasurementElement(IndirectObject obj) : this() {
			if (!Assign(obj)) {
				throw new ArgumentException(KeyChain.Get(-420744436));
			}
		}

		/// <summary>Create a new element using the host of a related element.</summary>
		/// <param name="relation">An element whose host is used to create this element.</param>
		/// <param name="options">An optional specification of whether the element should be created directly or indirectly.</param>
		public D3DRadialMeasurementElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
			// Default leaves Indirect as it stands, so only an explicit Direct or Indirect option
			// overrides it.
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			// The new element is created in the same host as the relation, so both belong to the
			// same document.
			Create(relation.Host);
		}


		/// <summary>Clone this element.</summary>
		/// <returns>A clone of the element.</returns>
		public override object Clone() { return Clone(this, Indirect); }


		/// <summary>Fills a list of all possible relevant entries for this element.</summary>
		/// <param name="entries">A list of strings to which any relevant entries should be added.</param>
		internal override void GetRequiredEntries(List<string> entries) {
			// Base entries come first; this list only appends, and duplicates from the base are
			// not removed.
			base.GetRequiredEntries(entries);
			// These are the entries Validate reports as missing when absent; optional entries are
			// left out of this list.
			entries.AddRange(new string[] {
				KeyChain.Get(-420772616),
				KeyChain.Get(-420760789),
				KeyChain.Get(-420804932),
				KeyChain.Get(-420804958),
				KeyChain.Get(-420792084),
				KeyChain.Get(-420792091),
				KeyChain.Get(-420743405),
				KeyChain.Get(-420804976),
				KeyChain.Get(-420804983),
				KeyChain.Get(-420746856),
				KeyChain.Get(-420743917),
			});
		}


		/// <summary>Determines the PDF Version tag of this element (PDFVersion.PDF10, etc).</summary>
		/// <param name="entry">The name of any entry associated with the element.</param>
		/// <returns>The version number of the element and associated entry, in the lowest 12 bits. Zero indicates that the element creates no document dependencies.</returns>
		public override PDFVersion GetEntryVersion(string entry) {
			// A nonzero base answer wins, so an entry the base class knows keeps its own version
			// even if it also appears below.
			PDFVersion ver = base.GetEntryVersion(entry);
			if (ver != 0) return ver;
			// Every entry this element defines, whether required or optional, needs the same
			// extension level, so one combined test covers them all.
			if (entry == KeyChain.Get(-420760090)
				|| entry == KeyChain.Get(-420772616)
				|| entry == KeyChain.Get(-420760789)
				|| entry == KeyChain.Get(-420804932)
				|| entry == KeyChain.Get(-420804958)
				|| entry == KeyChain.Get(-420804865)
				|| entry == KeyChain.Get(-420792084)
				|| entry == KeyChain.Get(-420792091)
				|| entry == KeyChain.Get(-420743405)
				|| entry == KeyChain.Get(-420804976)
				|| entry == KeyChain.Get(-420804983)
				|| entry == KeyChain.Get(-420792110)
				|| entry == KeyChain.Get(-420804876)
				|| entry == KeyChain.Get(-420743548)
				|| entry == KeyChain.Get(-420746856)
				|| entry == KeyChain.Get(-420743917)
				|| entry == KeyChain.Get(-420773322)
				|| entry == KeyChain.Get(-420804883)
				|| entry == KeyChain.Get(-420770801)
				|| entry == KeyChain.Get(-420750981)
				|| entry == KeyChain.Get(-420750033))
				return PDFVersion.PDF17Extension3;
			// Here ver is zero, meaning the entry creates no version dependency for this element.
			return ver;
		}


		/// <summary>Validates a PDF dictionary.</summary>
		/// <param name="validation">A Validation object that provides context and collects validation messages.</param>
		public override void Validate(Validation validation) {
			try {
				// Start returning false means this element is already being validated or should be
				// skipped, so returning early prevents repeated work and endless recursion through
				// shared objects.
				if (!validation.Start(this)) return;
				base.Validate(validation);

				// Array and child checks report through ValidationContext, so it must be set
				// before any entry is read; the finally block clears it again even on an
				// exception.
				ValidationContext = validation;
				validation.Start(KeyChain.Get(-420760090));
				// Type is optional, so only a value that is present and wrong gets reported.
				if (EntryType is string type && !type.Equals(KeyChain.Get(-420804909))) validation.ReportIncorrectEntryValue(type);

				validation.Start(KeyChain.Get(-420772616));
				string subtype = EntrySubtype;
				// Subtype is both required and fixed: a missing value and a wrong value are
				// reported separately.
				if (subtype == null) validation.ReportMissingRequiredEntry();
				if (subtype != null && !subtype.Equals(KeyChain.Get(-420792117))) validation.ReportIncorrectEntryValue(subtype);

				validation.Start(KeyChain.Get(-420760789));
				IList<double> ap = EntryAP;
				if (ap == null) validation.ReportMissingRequiredEntry();
				if (ap != null) {
					int apCount = ap.Count;
					// Reading each item with the context attached lets the array element report
					// non-numeric items; the loop keeps no values.
					try {
						// The array's context is cleared in finally so a later read outside
						// validation reports nothing.
						mEntryAP.ValidationContext = ValidationContext;
						for (var apI = 0; apI < apCount; apI++) {
							_ = ap[apI];
						}
					} finally {
						mEntryAP.ValidationContext = null;
					}
				}

				validation.Start(KeyChain.Get(-420804932));
				IList<double> a1 = EntryA1;
				if (a1 == null) validation.ReportMissingRequiredEntry();
				if (a1 != null) {
					int a1Count = a1.Count;
					try {
						mEntryA1.ValidationContext = ValidationContext;
						for (var a1I = 0; a1I < a1Count; a1I++) {
							_ = a1[a1I];
						}
					} finally {
						mEntryA1.ValidationContext = null;
					}
				}

				validation.Start(KeyChain.Get(-420804958));
				IList<double> a2 = EntryA2;
				if (a2 == null) validation.ReportMissingRequiredEntry();
				if (a2 != null) {
					int a2Count = a2.Count;
					try {
						mEntryA2.ValidationContext = ValidationContext;
						for (var a2I = 0; a2I < a2Count; a2I++) {
							_ = a2[a2I];
						}
					} finally {
						mEntryA2.ValidationContext = null;
					}
				}

				validation.Start(KeyChain.Get(-420804865));
				// Reading optional scalars still lets the getter report a value of the wrong type,
				// even though nothing is checked here.
				_ = EntryN2;

				validation.Start(KeyChain.Get(-420792084));
				// Optional arrays are checked only when present; absence is not an error.
				if (EntryA3 is IList<double> a3) {
					int a3Count = a3.Count;
					try {
						mEntryA3.ValidationContext = ValidationContext;
						for (var a3I = 0; a3I < a3Count; a3I++) {
							_ = a3[a3I];
						}
					} finally {
						mEntryA3.ValidationContext = null;
					}
				}

				validation.Start(KeyChain.Get(-420792091));
				if (EntryA4 is IList<double> a4) {
					int a4Count = a4.Count;
					try {
						mEntryA4.ValidationContext = ValidationContext;
						for (var a4I = 0; a4I < a4Count; a4I++) {
							_ = a4[a4I];
						}
					} finally {
						mEntryA4.ValidationContext = null;
					}
				}

				validation.Start(KeyChain.Get(-420743405));
				IList<double> tp = EntryTP;
				if (tp == null) validation.ReportMissingRequiredEntry();
				if (tp != null) {
					int tpCount = tp.Count;
					try {
						mEntryTP.ValidationContext = ValidationContext;
						for (var tpI = 0; tpI < tpCount; tpI++) {
							_ = tp[tpI];
						}
					} finally {
						mEntryTP.ValidationContext = null;
					}
				}

				validation.Start(KeyChain.Get(-420804976));
				IList<double> tx = EntryTX;
				if (tx == null) validation.ReportMissingRequiredEntry();
				if (tx != null) {
					int txCount = tx.Count;
					try {
						mEntryTX.ValidationContext = ValidationContext;
						for (var txI = 0; txI < txCount; txI++) {
							_ = tx[txI];
						}
					} finally {
						mEntryTX.ValidationContext = null;
					}
				}

				validation.Start(KeyChain.Get(-420804983));
				IList<double> ty = EntryTY;
				if (ty == null) validation.ReportMissingRequiredEntry();
				if (ty != null) {
					int tyCount = ty.Count;
					try {
						mEntryTY.ValidationContext = ValidationContext;
						for (var tyI = 0; tyI < tyCount; tyI++) {
							_ = ty[tyI];
						}
					} finally {
						mEntryTY.ValidationContext = null;
					}
				}

				validation.Start(KeyChain.Get(-420792110));
				_ = EntryEL;

				validation.Start(KeyChain.Get(-420804876));
				_ = EntryTS;

				validation.Start(KeyChain.Get(-420743548));
				if (EntryC is IList<double> c) {
					int cCount = c.Count;
					// C must hold exactly three numbers; a wrong count is reported, and the items
					// present are still range-checked.
					if (cCount != 3) validation.ReportIncorrectNumberOfEntries(3, cCount);
					try {
						mEntryC.ValidationContext = ValidationContext;
						for (var cI = 0; cI < cCount; cI++) {
							double cj = c[cI];
							// Each component must lie in 0 to 1 inclusive; for example 1.2 or -0.1
							// are reported, while 0 and 1 pass.
							if (cj < 0) validation.ReportIncorrectEntryValue(cj.ToString());
							if (cj > 1) validation.ReportIncorrectEntryValue(cj.ToString());
						}
					} finally {
						mEntryC.ValidationContext = null;
					}
				}

				validation.Start(KeyChain.Get(-420746856));
				// V is read as a nullable number, so a missing or non-numeric value both show up
				// as no value.
				if (!EntryV.HasValue) validation.ReportMissingRequiredEntry();

				validation.Start(KeyChain.Get(-420743917));
				if (EntryU == null) validation.ReportMissingRequiredEntry();

				validation.Start(KeyChain.Get(-420773322));
				_ = EntryP;

				validation.Start(KeyChain.Get(-420804883));
				_ = EntryUT;

				validation.Start(KeyChain.Get(-420770801));
				_ = EntrySC;

				validation.Start(KeyChain.Get(-420750981));
				_ = EntryR;

				validation.Start(KeyChain.Get(-420750033));
				if (EntryS is ProjectionAnnotationElement s) {
					// The projection dictionary must be an indirect object; a direct one is
					// reported but still validated.
					if (s.Ref is null && ValidationContext != null)
						ValidationContext.ReportNotIndirectObject();
					s.Validate(validation);
				}
			} catch (Exception e) { validation.ReportException(this, e); } finally {
				ValidationContext = null;
				validation.Finish(this);
			}
		}


		/// <summary>The AP entry, a required array of numbers.</summary>
		public IList<double> EntryAP {
			get {
				// The array wrapper is created on first read and cached; ClearCache must drop it
				// when the underlying dictionary changes.
				if (mEntryAP == null) mEntryAP = GetAtomicArrayElement<double>(KeyChain.Get(-420760789), false, AtomicTypes.Numbers);
				return mEntryAP;
			}
			// The setter stores the returned wrapper so the cache always matches what was written.
			set { mEntryAP = SetAtomicArrayElement(KeyChain.Get(-420760789), AtomicTypes.Numbers, mEntryAP, value); }
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected AtomicArrayElement<double> mEntryAP;


		/// <summary>The A1 entry, a required array of numbers.</summary>
		public IList<double> EntryA1 {
			get {
				if (mEntryA1 == null) mEntryA1 = GetAtomicArrayElement<double>(KeyChain.Get(-420804932), false, AtomicTypes.Numbers);
				return mEntryA1;
			}
			set { mEntryA1 = SetAtomicArrayElement(KeyChain.Get(-420804932), AtomicTypes.Numbers, mEntryA1, value); }
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected AtomicArrayElement<double> mEntryA1;


		/// <summary>The A2 entry, a required array of numbers.</summary>
		public IList<double> EntryA2 {
			get {
				if (mEntryA2 == null) mEntryA2 = GetAtomicArrayElement<double>(KeyChain.Get(-420804958), false, AtomicTypes.Numbers);
				return mEntryA2;
			}
			set { mEntryA2 = SetAtomicArrayElement(KeyChain.Get(-420804958), AtomicTypes.Numbers, mEntryA2, value); }
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected AtomicArrayElement<double> mEntryA2;


		/// <summary>The N2 entry, an optional string.</summary>
		public string EntryN2 {
			get { return GetString(KeyChain.Get(-420804865)); }
			set { SetString(KeyChain.Get(-420804865), value); }
		}


		/// <summary>The A3 entry, an optional array of numbers.</summary>
		public IList<double> EntryA3 {
			get {
				if (mEntryA3 == null) mEntryA3 = GetAtomicArrayElement<double>(KeyChain.Get(-420792084), false, AtomicTypes.Numbers);
				return mEntryA3;
			}
			set { mEntryA3 = SetAtomicArrayElement(KeyChain.Get(-420792084), AtomicTypes.Numbers, mEntryA3, value); }
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected AtomicArrayElement<double> mEntryA3;


		/// <summary>The A4 entry, an optional array of numbers.</summary>
		public IList<double> EntryA4 {
			get {
				if (mEntryA4 == null) mEntryA4 = GetAtomicArrayElement<double>(KeyChain.Get(-420792091), false, AtomicTypes.Numbers);
				return mEntryA4;
			}
			set { mEntryA4 = SetAtomicArrayElement(KeyChain.Get(-420792091), AtomicTypes.Numbers, mEntryA4, value); }
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected AtomicArrayElement<double> mEntryA4;


		/// <summary>The TP entry, a required array of numbers.</summary>
		public IList<double> EntryTP {
			get {
				if (mEntryTP == null) mEntryTP = GetAtomicArrayElement<double>(KeyChain.Get(-420743405), false, AtomicTypes.Numbers);
				return mEntryTP;
			}
			set { mEntryTP = SetAtomicArrayElement(KeyChain.Get(-420743405), AtomicTypes.Numbers, mEntryTP, value); }
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected AtomicArrayElement<double> mEntryTP;


		/// <summary>The TX entry, a required array of numbers.</summary>
		public IList<double> EntryTX {
			get {
				if (mEntryTX == null) mEntryTX = GetAtomicArrayElement<double>(KeyChain.Get(-420804976), false, AtomicTypes.Numbers);
				return mEntryTX;
			}
			set { mEntryTX = SetAtomicArrayElement(KeyChain.Get(-420804976), AtomicTypes.Numbers, mEntryTX, value); }
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected AtomicArrayElement<double> mEntryTX;


		/// <summary>The TY entry, a required array of numbers.</summary>
		public IList<double> EntryTY {
			get {
				if (mEntryTY == null) mEntryTY = GetAtomicArrayElement<double>(KeyChain.Get(-420804983), false, AtomicTypes.Numbers);
				return mEntryTY;
			}
			set { mEntryTY = SetAtomicArrayElement(KeyChain.Get(-420804983), AtomicTypes.Numbers, mEntryTY, value); }
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected AtomicArrayElement<double> mEntryTY;


		/// <summary>The EL entry, an optional number.</summary>
		public double? EntryEL {
			get { return GetReal(KeyChain.Get(-420792110)); }
			set { SetReal(KeyChain.Get(-420792110), value); }
		}


		/// <summary>The TS entry, an optional number.</summary>
		public double? EntryTS {
			get { return GetReal(KeyChain.Get(-420804876)); }
			set { SetReal(KeyChain.Get(-420804876), value); }
		}


		/// <summary>An optional array of three numbers in the range 0 to 1.</summary>
		public IList<double> EntryC {
			get {
				if (mEntryC == null) mEntryC = GetAtomicArrayElement<double>(KeyChain.Get(-420743548), false, AtomicTypes.Numbers);
				return mEntryC;
			}
			set { mEntryC = SetAtomicArrayElement(KeyChain.Get(-420743548), AtomicTypes.Numbers, mEntryC, value); }
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected AtomicArrayElement<double> mEntryC;


		/// <summary>The V entry, a required number.</summary>
		public double? EntryV {
			get { return GetReal(KeyChain.Get(-420746856)); }
			set { SetReal(KeyChain.Get(-420746856), value); }
		}


		/// <summary>The U entry, a required string.</summary>
		public string EntryU {
			get { return GetString(KeyChain.Get(-420743917)); }
			set { SetString(KeyChain.Get(-420743917), value); }
		}


		/// <summary>The P entry, an optional integer.</summary>
		public int? EntryP {
			get { return GetNum(KeyChain.Get(-420773322)); }
			set { SetNum(KeyChain.Get(-420773322), value); }
		}


		/// <summary>The UT entry, an optional string.</summary>
		public string EntryUT {
			get { return GetString(KeyChain.Get(-420804883)); }
			set { SetString(KeyChain.Get(-420804883), value); }
		}


		/// <summary>The SC entry, an optional flag.</summary>
		public bool? EntrySC {
			get { return GetBool(KeyChain.Get(-420770801)); }
			set { SetBool(KeyChain.Get(-420770801), value); }
		}


		/// <summary>The R entry, an optional flag.</summary>
		public bool? EntryR {
			get { return GetBool(KeyChain.Get(-420750981)); }
			set { SetBool(KeyChain.Get(-420750981), value); }
		}


		/// <summary>Optional projection annotation dictionary.</summary>
		public ProjectionAnnotationElement EntryS {
			get {
				// The getter caches the child element; the true argument matches the setter, which
				// writes it as an indirect reference.
				if (mEntryS == null) mEntryS = GetElement<ProjectionAnnotationElement>(KeyChain.Get(-420750033), true);
				return mEntryS;
			}
			set { mEntryS = SetElement(KeyChain.Get(-420750033), true, null, value); }
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected ProjectionAnnotationElement mEntryS;


		/// <summary>Clears any cached entries.</summary>
		public override void ClearCache() {
			// Only entries with cached wrappers need resetting; scalar entries are read fresh on
			// each access.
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
