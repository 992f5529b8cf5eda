/*
 * Wraps a geospatial measure dictionary and exposes each of its entries as a typed, lazily cached
 * property. Each getter reads its entry once through GetAtomicArrayElement or GetElement and keeps
 * the result in a protected field until ClearCache nulls it. Each setter writes the entry and
 * replaces the cached field with what the Set call returns. Validate visits the entries in a fixed
 * order, opening a named scope per key before reporting, and reads them through the same
 * properties, so it sees cached values. GetRequiredEntries and GetEntryVersion add this class's
 * keys on top of what MeasureElement reports.
 */
#region WebAlvetor.ABCpdf14.Elements.GeospatialMeasureElement
using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;
namespace WebAlvetor.ABCpdf14.Elements {
#region Class
/// <summary>
/// Represents a PDF Geospatial Measure Element.
/// </summary>
public class GeospatialMeasureElement : MeasureElement {
	#region Constructors
	/// <summary>
	/// Creates an unattached GeospatialMeasureElement element.
	/// </summary>
	public GeospatialMeasureElement() {
	}
	/// <summary>
	/// Initializes a new instance of the GeospatialMeasureElement class.
	/// </summary>
	public GeospatialMeasureElement(Atom atom, IndirectObject host) : this() {
		// Assign reports failure by returning false, and the constructor turns that into an
		// ArgumentException, so a caller never receives an instance that is not bound to the given
		// atom and host.
		if(!Assign(atom, host)) {
			throw new ArgumentException(StringTable.Get(-420744256));
		}
	}
	/// <summary>
	/// Initializes a new instance of the GeospatialMeasureElement class.
	/// </summary>
	public GeospatialMeasureElement(IndirectObject obj) : this() {
		if(!Assign(obj)) {
			throw new ArgumentException(StringTable.Get(-420744436));
		}
	}
	/// <summary>
	/// Initializes a new instance of the GeospatialMeasureElement class.
	/// </summary>
	public GeospatialMeasureElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
		// Default changes neither setting and leaves Indirect at its initial value, while Indirect
		// and Direct force it before Create runs. A null relation throws NullReferenceException at
		// relation.Host.
		if(options == CreationOptions.Indirect) { Indirect = true; }
		if(options == CreationOptions.Direct) { Indirect = false; }
		Create(relation.Host);
	}
	#endregion
	#region Cloning
	public override object Clone() {
		// The copy keeps this element's current Indirect setting.
		return Element.Clone<GeospatialMeasureElement>(this, Indirect);
	}
	#endregion
	#region GetRequiredEntries
	internal override void GetRequiredEntries(List<string> entries) {
		base.GetRequiredEntries(entries);
		// The three keys appended here after the base keys are the same ones Validate reports as
		// missing: the subtype key, the key read by EntryGCS and the key read by EntryGPTS.
		entries.AddRange(new string[] {StringTable.Get(-420772616), StringTable.Get(-420795616), StringTable.Get(-420795618)});
	}
	#endregion
	#region GetEntryVersion
	public override PDFVersion GetEntryVersion(string entry) {
		// The base class takes precedence, and the local table is consulted only when the base
		// returns Unspecified. A key that matches none of the branches below stays Unspecified.
		PDFVersion version = base.GetEntryVersion(entry);
		if(version != PDFVersion.Unspecified) { return version; }
		if(entry == StringTable.Get(-420760090)) {
			version = PDFVersion.PDF10;
		}
		else if(entry == StringTable.Get(-420772616)) {
			// Each key in this chain except the first and the last maps to PDF17Extension3. For
			// example, the key read by EntryBounds gets Unspecified from the base, misses the
			// first two tests and stops at the third.
			version = PDFVersion.PDF17Extension3;
		}
		else if(entry == StringTable.Get(-420795521)) {
			version = PDFVersion.PDF17Extension3;
		}
		else if(entry == StringTable.Get(-420795616)) {
			version = PDFVersion.PDF17Extension3;
		}
		else if(entry == StringTable.Get(-420795544)) {
			version = PDFVersion.PDF17Extension3;
		}
		else if(entry == StringTable.Get(-420795546)) {
			version = PDFVersion.PDF17Extension3;
		}
		else if(entry == StringTable.Get(-420795618)) {
			version = PDFVersion.PDF17Extension3;
		}
		else if(entry == StringTable.Get(-420795627)) {
			version = PDFVersion.PDF17Extension3;
		}
		else if(entry == StringTable.Get(-420795648)) {
			// The key read by EntryPCSM is the only one mapped to PDF20.
			version = PDFVersion.PDF20;
		}
		return version;
	}
	#endregion
	#region Validate
	public override void Validate(Validation validation) {
		try {
			// Returning here still runs the finally block, so Finish is paired with Start and
			// ValidationContext is cleared even when validation is skipped.
			if(!validation.Start(this)) { return; }
			base.Validate(validation);
			// The context is stored so the cached array elements below can be given it while their
			// items are read.
			ValidationContext = validation;
			#region Type
			validation.Start(StringTable.Get(-420760090));
			string entryType = EntryType;
			// This entry is optional: a null value passes, and only a non-null value that differs
			// from the expected name is reported.
			if(entryType != StringTable.Get(-420795654) && entryType != null) {
				validation.ReportIncorrectEntryValue(entryType);
			}
			#endregion
			#region Subtype
			validation.Start(StringTable.Get(-420772616));
			string entrySubtype = EntrySubtype;
			// A missing subtype is reported once as missing. The value check below skips null, so
			// the same absence is not also reported as an incorrect value.
			if(entrySubtype == null) {
				validation.ReportMissingRequiredEntry();
			}
			if(entrySubtype != StringTable.Get(-420805052) && entrySubtype != null) {
				validation.ReportIncorrectEntryValue(entrySubtype);
			}
			#endregion
			#region Bounds
			validation.Start(StringTable.Get(-420795521));
			IList<double> entryBounds = EntryBounds;
			if(entryBounds != null) {
				int entryBoundsCount = entryBounds.Count;
				try {
					// mEntryBounds is the same object the EntryBounds getter just returned, so it
					// is non-null here. The finally block detaches the context even if reading an
					// item throws.
					mEntryBounds.ValidationContext = ValidationContext;
					for(int entryBoundsNdx = 0; entryBoundsNdx < entryBoundsCount; ++entryBoundsNdx) {
						double entryBoundsItem = entryBounds[entryBoundsNdx];
					}
				}
				finally {
					mEntryBounds.ValidationContext = null;
				}
			}
			#endregion
			#region GCS
			validation.Start(StringTable.Get(-420795616));
			ProjectedCoordinateSystemElement entryGCS = EntryGCS;
			// This entry is required. When present, it is always obtained as a
			// ProjectedCoordinateSystemElement by the getter, and the branch below decides how it
			// is validated.
			if(entryGCS == null) {
				validation.ReportMissingRequiredEntry();
			}
			if(entryGCS != null) {
				// GCS may also hold a geographic coordinate system, which is validated as one.
				if(entryGCS.EntryType == "GEOGCS") { new GeographicCoordinateSystemElement(entryGCS.Atom, entryGCS.Host).Validate(validation); }
				else { entryGCS.Validate(validation); }
			}
			#endregion
			#region DCS
			validation.Start(StringTable.Get(-420795544));
			ProjectedCoordinateSystemElement entryDCS = EntryDCS;
			// This entry is optional and is validated only when present.
			if(entryDCS != null) {
				entryDCS.Validate(validation);
			}
			#endregion
			#region PDU
			validation.Start(StringTable.Get(-420795546));
			IList<string> entryPDU = EntryPDU;
			if(entryPDU != null) {
				int pduCount = entryPDU.Count;
				// A wrong count is reported, but the items are still checked. For example, two
				// items give ReportIncorrectNumberOfEntries(3, 2) and then two per-item checks.
				if(pduCount != 3) {
					validation.ReportIncorrectNumberOfEntries(3, pduCount);
				}
				try {
					mEntryPDU.ValidationContext = ValidationContext;
					for(int entryPDUNdx = 0; entryPDUNdx < pduCount; ++entryPDUNdx) {
						string entryPDUItem = entryPDU[entryPDUNdx];
						if(entryPDUItem != null) {
							// Items are narrowed first by length and then by one character before
							// being compared with a full string. A match uses continue to skip to
							// the next item, and anything else falls through to the report below.
							// Single-character items '.', 'A' and 'M' are accepted without a
							// string comparison.
							switch(entryPDUItem.Length) {
							case 1:
								switch(entryPDUItem[0]) {
								case '.':
									continue;
								case 'A':
									continue;
								case 'M':
									continue;
								}
								break;
							case 2:
								switch(entryPDUItem[0]) {
								case 'F': {
									if(entryPDUItem == StringTable.Get(-420792858)) { continue; }
								}
								break;
								case 'K': {
									if(entryPDUItem == StringTable.Get(-420795556)) { continue; }
								}
								break;
								case 'M': {
									if(entryPDUItem == StringTable.Get(-420795563)) { continue; }
								}
								break;
								case 'N': {
									if(entryPDUItem == StringTable.Get(-420743865)) { continue; }
								}
								break;
								case 'H': {
									if(entryPDUItem == StringTable.Get(-420795582)) { continue; }
								}
								break;
								}
								break;
							case 4:
								// Four-character items are told apart by their third character,
								// not their first.
								switch(entryPDUItem[2]) {
								case 'F': {
									if(entryPDUItem == StringTable.Get(-420795205)) { continue; }
									if(entryPDUItem == StringTable.Get(-420795210)) { continue; }
								}
								break;
								case 'K': {
									if(entryPDUItem == StringTable.Get(-420795219)) { continue; }
								}
								break;
								case 'M': {
									if(entryPDUItem == StringTable.Get(-420795240)) { continue; }
								}
								break;
								}
								break;
							case 3:
								switch(entryPDUItem[0]) {
								case 'S': {
									if(entryPDUItem == StringTable.Get(-420795241)) { continue; }
								}
								break;
								case 'D': {
									if(entryPDUItem == StringTable.Get(-420795251)) { continue; }
								}
								break;
								case 'G': {
									if(entryPDUItem == StringTable.Get(-420795141)) { continue; }
								}
								break;
								case '4': {
									if(entryPDUItem == StringTable.Get(-420795151)) { continue; }
								}
								break;
								}
								break;
							}
						}
						// Control reaches this line only when no case above matched. A null item
						// is neither accepted nor reported.
						if(entryPDUItem != null) {
							validation.ReportIncorrectEntryValue(entryPDUItem);
						}
					}
				}
				finally {
					mEntryPDU.ValidationContext = null;
				}
			}
			#endregion
			#region GPTS
			validation.Start(StringTable.Get(-420795618));
			IList<double> entryGPTS = EntryGPTS;
			// This entry is required. Its items are read, but there is no count check, unlike the
			// entries read by EntryPDU and EntryPCSM.
			if(entryGPTS == null) {
				validation.ReportMissingRequiredEntry();
			}
			if(entryGPTS != null) {
				int gptsCount = entryGPTS.Count;
				try {
					mEntryGPTS.ValidationContext = ValidationContext;
					for(int entryGPTSNdx = 0; entryGPTSNdx < gptsCount; ++entryGPTSNdx) {
						double entryGPTSItem = entryGPTS[entryGPTSNdx];
					}
				}
				finally {
					mEntryGPTS.ValidationContext = null;
				}
			}
			#endregion
			#region LPTS
			validation.Start(StringTable.Get(-420795627));
			IList<double> entryLPTS = EntryLPTS;
			if(entryLPTS != null) {
				int lptsCount = entryLPTS.Count;
				try {
					mEntryLPTS.ValidationContext = ValidationContext;
					for(int entryLPTSNdx = 0; entryLPTSNdx < lptsCount; ++entryLPTSNdx) {
						double entryLPTSItem = entryLPTS[entryLPTSNdx];
					}
				}
				finally {
					mEntryLPTS.ValidationContext = null;
				}
			}
			#endregion
			#region PCSM
			validation.Start(StringTable.Get(-420795648));
			IList<double> entryPCSM = EntryPCSM;
			if(entryPCSM != null) {
				int pcsmCount = entryPCSM.Count;
				// Exactly twelve numbers are expected. For example, nine numbers give
				// ReportIncorrectNumberOfEntries(12, 9), and the loop still runs nine times.
				if(pcsmCount != 12) {
					validation.ReportIncorrectNumberOfEntries(12, pcsmCount);
				}
				try {
					mEntryPCSM.ValidationContext = ValidationContext;
					for(int entryPCSMNdx = 0; entryPCSMNdx < pcsmCount; ++entryPCSMNdx) {
						double entryPCSMItem = entryPCSM[entryPCSMNdx];
					}
				}
				finally {
					mEntryPCSM.ValidationContext = null;
				}
			}
			#endregion
		}
		catch(Exception exception) {
			// Any exception thrown while checking entries is recorded against this element instead
			// of propagating, so validating sibling elements can continue.
			validation.ReportException(this, exception);
		}
		finally {
			ValidationContext = null;
			validation.Finish(this);
		}
	}
	#endregion
	#region ClearCache
	/// <summary>
	/// Nulling the cached fields makes the next access to each property read its entry again from
	/// the dictionary, which discards values cached before the dictionary changed.
	/// </summary>
	public override void ClearCache() {
		base.ClearCache();
		mEntryBounds = null;
		mEntryGCS = null;
		mEntryDCS = null;
		mEntryPDU = null;
		mEntryGPTS = null;
		mEntryLPTS = null;
		mEntryPCSM = null;
	}
	#endregion
	#region EntryBounds
	/// <summary>
	/// Gets or sets the value of the Bounds entry. The result is an IList(double).
	/// </summary>
	public IList<double> EntryBounds {
		get {
			if(mEntryBounds == null) {
				// When the entry is absent the field stays null, so later reads retry the lookup
				// instead of caching the absence.
				mEntryBounds = GetAtomicArrayElement<double>(StringTable.Get(-420795521), false, AtomicTypes.Numbers);
			}
			return mEntryBounds;
		}
		set {
			// The element returned by SetAtomicArrayElement becomes the new cache, so later reads
			// return it without another lookup.
			mEntryBounds = SetAtomicArrayElement<double>(StringTable.Get(-420795521), AtomicTypes.Numbers, mEntryBounds, value);
		}
	}
	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected AtomicArrayElement<double> mEntryBounds;
	#endregion
	#region EntryGCS
	/// <summary>
	/// Gets or sets the value of the GCS entry. The result is an ProjectedCoordinateSystemElement.
	/// </summary>
	public ProjectedCoordinateSystemElement EntryGCS {
		get {
			if(mEntryGCS == null) {
				// No factory is passed, so the entry is always wrapped as a
				// ProjectedCoordinateSystemElement, whatever kind of coordinate system it holds.
				mEntryGCS = GetElement<ProjectedCoordinateSystemElement>(StringTable.Get(-420795616), false);
			}
			return mEntryGCS;
		}
		set {
			mEntryGCS = SetElement<ProjectedCoordinateSystemElement>(StringTable.Get(-420795616), false, null, value);
		}
	}
	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected ProjectedCoordinateSystemElement mEntryGCS;
	#endregion
	#region EntryDCS
	/// <summary>
	/// Gets or sets the value of the DCS entry. The result is an ProjectedCoordinateSystemElement.
	/// </summary>
	public ProjectedCoordinateSystemElement EntryDCS {
		get {
			if(mEntryDCS == null) {
				mEntryDCS = GetElement<ProjectedCoordinateSystemElement>(StringTable.Get(-420795544), false);
			}
			return mEntryDCS;
		}
		set {
			mEntryDCS = SetElement<ProjectedCoordinateSystemElement>(StringTable.Get(-420795544), false, null, value);
		}
	}
	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected ProjectedCoordinateSystemElement mEntryDCS;
	#endregion
	#region EntryPDU
	/// <summary>
	/// Gets or sets the value of the PDU entry. The result is an IList(string).
	/// </summary>
	public IList<string> EntryPDU {
		get {
			if(mEntryPDU == null) {
				mEntryPDU = GetAtomicArrayElement<string>(StringTable.Get(-420795546), false, AtomicTypes.Names);
			}
			return mEntryPDU;
		}
		set {
			mEntryPDU = SetAtomicArrayElement<string>(StringTable.Get(-420795546), AtomicTypes.Names, mEntryPDU, value);
		}
	}
	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected AtomicArrayElement<string> mEntryPDU;
	#endregion
	#region EntryGPTS
	/// <summary>
	/// Gets or sets the value of the GPTS entry. The result is an IList(double).
	/// </summary>
	public IList<double> EntryGPTS {
		get {
			if(mEntryGPTS == null) {
				mEntryGPTS = GetAtomicArrayElement<double>(StringTable.Get(-420795618), false, AtomicTypes.Numbers);
			}
			return mEntryGPTS;
		}
		set {
			mEntryGPTS = SetAtomicArrayElement<double>(StringTable.Get(-420795618), AtomicTypes.Numbers, mEntryGPTS, value);
		}
	}
	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected AtomicArrayElement<double> mEntryGPTS;
	#endregion
	#region EntryLPTS
	/// <summary>
	/// Gets or sets the value of the LPTS entry. The result is an IList(double).
	/// </summary>
	public IList<double> EntryLPTS {
		get {
			if(mEntryLPTS == null) {
				mEntryLPTS = GetAtomicArrayElement<double>(StringTable.Get(-420795627), false, AtomicTypes.Numbers);
			}
			return mEntryLPTS;
		}
		set {
			mEntryLPTS = SetAtomicArrayElement<double>(StringTable.Get(-420795627), AtomicTypes.Numbers, mEntryLPTS, value);
		}
	}
	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected AtomicArrayElement<double> mEntryLPTS;
	#endregion
	#region EntryPCSM
	/// <summary>
	/// Gets or sets the value of the PCSM entry. The result is an IList(double).
	/// </summary>
	public IList<double> EntryPCSM {
		get {
			if(mEntryPCSM == null) {
				mEntryPCSM = GetAtomicArrayElement<double>(StringTable.Get(-420795648), false, AtomicTypes.Numbers);
			}
			return mEntryPCSM;
		}
		set {
			mEntryPCSM = SetAtomicArrayElement<double>(StringTable.Get(-420795648), AtomicTypes.Numbers, mEntryPCSM, value);
		}
	}
	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected AtomicArrayElement<double> mEntryPCSM;
	#endregion
}
#endregion
}
#endregion
