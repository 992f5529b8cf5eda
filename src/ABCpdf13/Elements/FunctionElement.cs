using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Graphing.Objects;
using WebAlvetor.ABCpdf13.Objects;

namespace WebAlvetor.ABCpdf13.Elements {
	///<summary>
	///Functions as described in Part 7.10 of the Adobe PDF Reference.  Regretfully there are no
	///ABCpdfVB objects that deal directly with this abstraction, but every pattern, color
	///space, and shading deals somehow with functions.  This is described by an Atom of type dict.
	///The Type is a constant integer, but may be one of 0, 2, 3, 4.  Id types 2, 3, or 4 then another
	///type of object describes it.  Types 2 and 3 are described by a dictionary (atom type Dict) and type 4
	///by a stream (Atom type Stm).
	///</summary>
	public class FunctionElement : Element {
		///<summary>Cached EntryDomain storage.</summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] protected AtomicArrayElement<double> mEntryDomain;
		///<summary>Cached EntryRange storage.</summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] protected AtomicArrayElement<double> mEntryRange;
		#region Initialization
		///<summary>
		///Constructs an empty FunctionElement.
		///</summary>
		public FunctionElement() {
		}
		///<summary>
		///Constructs a FunctionElement from the given Atom.
		///</summary>
		///<param name="atom">The Atom to wrap.</param>
		///<param name="host">The host of the Atom.</param>
		///<exception cref="ArgumentException">Thrown if the Atom have cannot be interpreted as an Element of this type.</exception>
		public FunctionElement(Atom atom, WebAlvetor.ABCpdf13.Objects.IndirectObject host): this() {
			// Assign is the overload below, so an atom that is not a dictionary throws here.
			if (!Assign(atom, host))
				throw new ArgumentException("atom");
		}
		///<summary>
		///Constructs a FunctionElement from the given indirect object.
		///</summary>
		///<param name="obj">The indirect object to wrap.</param>
		///<exception cref="ArgumentException">Thrown if the object cannot be interpreted as an Element of this type.</exception>
		public FunctionElement(WebAlvetor.ABCpdf13.Objects.IndirectObject obj): this() {
			if (!Assign(obj))
				throw new ArgumentException("obj");
		}
		///<summary>
		///Constructs a FunctionElement from scratch.
		///</summary>
		///<param name="relation">The object to host the new element.</param>
		///<param name="options">Describes where the Atom will be created.</param>
		public FunctionElement(Element relation, CreationOptions options = CreationOptions.Default): this() {
			// Default keeps whatever Indirect the base element starts with; only the explicit
			// options change it.
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}
		///<summary>
		///Assigns an atom to this element.  If this fails either this element will remain unchanged.
		///</summary>
		///<param name="atom">The atom to assign to this element.</param>
		///<param name="host">The host of the atom.</param>
		///<returns>True if the atom passed can correctly treated as an Element of the relevant type.</returns>
		///<remarks>
		///<para>Regular Clone operations on Elements are unlikely to work unless a Doc is preset.
		///In that case items may be embedded correctly, depending on the result of atom analysis.</para>
		///</remarks>
		public override bool Assign(Atom atom, WebAlvetor.ABCpdf13.Objects.IndirectObject host) {
			// Only dictionary atoms are accepted, so a function stored as a stream is rejected by
			// this wrapper.
			return base.Assign(atom, host) && Atom is WebAlvetor.ABCpdf13.Atoms.DictAtom;
		}
		#endregion

		///<summary>
		///Creates a clone of this element.
		///</summary>
		///<returns>A copy of the Element.</returns>
		public override object Clone() {
			return Clone<FunctionElement>(this, Indirect);
		}

		internal override void GetRequiredEntries(List<string> entries) {
			base.GetRequiredEntries(entries);
			// Range is listed as required even though its property and validation treat it as
			// optional.
			entries.AddRange(new string[] {Constants.FunctionType, Constants.Domain, Constants.Range});
		}

		///<summary>
		///Gets the minimum PDF version for entry.
		///</summary>
		///<param name="entry">The entry to check.</param>
		///<returns>The version for the entry, or zero if not recognised.</returns>
		public override PDFVersion GetEntryVersion(string entry) {
			PDFVersion ret = base.GetEntryVersion(entry);
			// Entries known to the base class keep its version; all three entries here date from
			// PDF 1.0.
			if (ret != PDFVersion.None) return ret;
			if (entry == Constants.FunctionType) return PDFVersion.PDF10;
			if (entry == Constants.Domain) return PDFVersion.PDF10;
			if (entry == Constants.Range) return PDFVersion.PDF10;
			return ret;
		}
	
		///<summary>
		///Validates this element and sub elements.
		///</summary>
		///<param name="validation">The validation in progress.</param>
		public override void Validate(Validation validation) {
			try {
				if (!validation.Start(this)) return;
				base.Validate(validation);
				ValidationContext = validation;
				validation.Start(Constants.FunctionType);
				// A missing FunctionType is reported, but its value is not checked against the
				// function types.
				if (EntryFunctionType == null) validation.ReportMissingRequiredEntry();
				validation.Start(Constants.Domain);
				var eDomain = EntryDomain;
				if (eDomain == null) validation.ReportMissingRequiredEntry();
				// Each Domain item is read with the array's context set, so non-numeric members
				// are reported; the context is cleared even if a read throws.
				if (eDomain != null) { int eDomainCount = eDomain.Count; try { mEntryDomain.ValidationContext = ValidationContext; for (int i = 0; i < eDomainCount; i++){ var t = eDomain[i]; } } finally { mEntryDomain.ValidationContext = null; } }
				validation.Start(Constants.Range);
				// A missing Range is not reported, matching its optional status in the property
				// docs.
				var eRange = EntryRange;
				if (eRange != null) { int eRangeCount = eRange.Count; try { mEntryRange.ValidationContext = ValidationContext; for (int i = 0; i < eRangeCount; i++){ var t = eRange[i]; } } finally { mEntryRange.ValidationContext = null; } }
			} catch (Exception e) {
				validation.ReportException(this, e);
			} finally {
				// The context is always cleared so that property reads outside validation report
				// nothing.
				ValidationContext = null;
				validation.Finish(this);
			}
		}

		#region Properties
		///<summary>
		///Gets or sets FunctionType (required) as described in Adobe Reference, Part 7.10, Table 3.38.
		///</summary>
		public int? EntryFunctionType {
			get {
				return GetNum(Constants.FunctionType);
			}
			set {
				SetNum(Constants.FunctionType, value);
			}
		}
		///<summary>
		///Gets or sets Domain (required) as described in Adobe Reference, Part 7.10, Table 3.38.
		///</summary>
		public IList<double> EntryDomain {
			get {
				// Domain and Range wrappers are cached until ClearCache or the setter replaces
				// them; a missing entry leaves the cache null.
				if (mEntryDomain == null) mEntryDomain = GetAtomicArrayElement<double>(Constants.Domain, false, AtomicTypes.Numbers);
				return mEntryDomain;
			}
			set {
				mEntryDomain = SetAtomicArrayElement(Constants.Domain, AtomicTypes.Numbers, mEntryDomain, value);
			}
		}
		///<summary>
		///Gets or sets Range (optional) as described in Adobe Reference, Part 7.10, Table 3.38.
		///</summary>
		public IList<double> EntryRange {
			get {
				if (mEntryRange == null) mEntryRange = GetAtomicArrayElement<double>(Constants.Range, false, AtomicTypes.Numbers);
				return mEntryRange;
			}
			set {
				mEntryRange = SetAtomicArrayElement(Constants.Range, AtomicTypes.Numbers, mEntryRange, value);
			}
		}
		#endregion

		///<summary>
		///Clears cached Elements, which may have been invalidated by operations on the host Doc.
		///</summary>
		public override void ClearCache() {
			base.ClearCache();
			// Both cached arrays are dropped so that the next read wraps the current atoms of the
			// host Doc.
			mEntryDomain = null;
			mEntryRange = null;
		}
	}
}
