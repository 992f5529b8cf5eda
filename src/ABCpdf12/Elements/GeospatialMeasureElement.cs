/** @addtogroup elements
 *  @{
 */

using System;
using System.Collections.Generic;
using System.Diagnostics;

using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;
using WebAlvetor.ABCpdf12.Delegates;

namespace WebAlvetor.ABCpdf12.Elements
{
/** @} */

/**
<summary>Defines a geospatial measurement dictionary.</summary>
<remarks>Introduced with PDF 1.7 Extension Level 3.</remarks>
*/

public class GeospatialMeasureElement
	: MeasureElement
{
	#region 'GEO'-specific

	/**
	<summary>An array of numbers describing the bounds of the region.</summary>
	*/
	public IList<double> EntryBounds
	{
		get
		{
			// The array view is fetched once and cached; ClearCache must reset this field or later
			// reads keep returning a view of the old atom.
			if (mEntryBounds == null) {
				mEntryBounds = GetAtomicArrayElement<double>(NameAtom.BuildName("Bounds"),
					false, AtomicTypes.Numbers);
			}
			return mEntryBounds;
		}
		set
		{
			// The setter hands over the cached view so it can be replaced or reused, and stores
			// what comes back so the cache matches the dictionary.
			mEntryBounds = SetAtomicArrayElement<double>(NameAtom.BuildName("Bounds"),
				AtomicTypes.Numbers, mEntryBounds, value);
		}
	}
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected AtomicArrayElement<double> mEntryBounds;

	/**
	<summary>The geographic coordinate system element.</summary>
	*/
	public ProjectedCoordinateSystemElement EntryGCS
	{
		get
		{
			if (mEntryGCS == null) {
				// No factory is passed, so GCS is always read as a
				// ProjectedCoordinateSystemElement whatever its dictionary holds; Validate
				// validates a geographic one as such.
				mEntryGCS = GetElement<ProjectedCoordinateSystemElement>(NameAtom.BuildName("GCS"), false, null);
			}
			return mEntryGCS;
		}
		set
		{
			mEntryGCS = SetElement<ProjectedCoordinateSystemElement>(NameAtom.BuildName("GCS"), false, null, value);
		}
	}
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected ProjectedCoordinateSystemElement mEntryGCS;

	/**
	<summary>The display coordinate system element.
	</summary>
	*/
	public ProjectedCoordinateSystemElement EntryDCS
	{
		get
		{
			if (mEntryDCS == null) {
				mEntryDCS = GetElement<ProjectedCoordinateSystemElement>(NameAtom.BuildName("DCS"), false, null);
			}
			return mEntryDCS;
		}
		set
		{
			mEntryDCS = SetElement<ProjectedCoordinateSystemElement>(NameAtom.BuildName("DCS"), false, null, value);
		}
	}
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected ProjectedCoordinateSystemElement mEntryDCS;

	/**
	<summary>An array of three names describing the preferred units.
	</summary>
	*/
	public IList<string> EntryPDU
	{
		get
		{
			if (mEntryPDU == null) {
				mEntryPDU = GetAtomicArrayElement<string>(NameAtom.BuildName("PDU"),
					false, AtomicTypes.Names);
			}
			return mEntryPDU;
		}
		set
		{
			mEntryPDU = SetAtomicArrayElement<string>(NameAtom.BuildName("PDU"),
				AtomicTypes.Names, mEntryPDU, value);
		}
	}
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected AtomicArrayElement<string> mEntryPDU;

	/**
	<summary>An array of numbers in the GCS matching the size of the Bounds in user space.</summary>
	*/
	public IList<double> EntryGPTS
	{
		get
		{
			if (mEntryGPTS == null) {
				mEntryGPTS = GetAtomicArrayElement<double>(NameAtom.BuildName("GPTS"),
					false, AtomicTypes.Numbers);
			}
			return mEntryGPTS;
		}
		set
		{
			mEntryGPTS = SetAtomicArrayElement<double>(NameAtom.BuildName("GPTS"),
				AtomicTypes.Numbers, mEntryGPTS, value);
		}
	}
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected AtomicArrayElement<double> mEntryGPTS;

	/**
	<summary>An array of numbers in the DCS matching the size of the Bounds in user space.</summary>
	*/
	public IList<double> EntryLPTS
	{
		get
		{
			if (mEntryLPTS == null) {
				mEntryLPTS = GetAtomicArrayElement<double>(NameAtom.BuildName("LPTS"),
					false, AtomicTypes.Numbers);
			}
			return mEntryLPTS;
		}
		set
		{
			mEntryLPTS = SetAtomicArrayElement<double>(NameAtom.BuildName("LPTS"),
				AtomicTypes.Numbers, mEntryLPTS, value);
		}
	}
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected AtomicArrayElement<double> mEntryLPTS;

	/**
	<summary>An array of 12 numbers.</summary>
	*/
	public IList<double> EntryPCSM
	{
		get
		{
			if (mEntryPCSM == null) {
				mEntryPCSM = GetAtomicArrayElement<double>(NameAtom.BuildName("PCSM"),
					false, AtomicTypes.Numbers);
			}
			return mEntryPCSM;
		}
		set
		{
			mEntryPCSM = SetAtomicArrayElement<double>(NameAtom.BuildName("PCSM"),
				AtomicTypes.Numbers, mEntryPCSM, value);
		}
	}
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected AtomicArrayElement<double> mEntryPCSM;

	#endregion

	#region Construction

	/**
	<summary>Default constructor.</summary>
	*/
	public GeospatialMeasureElement()
	{
	}

	/**
	<summary>Constructs an element from an atom and containing object.</summary>
	*/
	public GeospatialMeasureElement(Atom atom, IndirectObject host)
		: this()
	{
		// Assign returns false when the atom cannot back this element; that is reported as a bad
		// argument rather than leaving a half-built object.
		if (!Assign(atom, host)) {
			throw new ArgumentException(Errors.BadConstructorArgs);
		}
	}

	/**
	<summary>Constructs an element from an indirect object.</summary>
	*/
	public GeospatialMeasureElement(IndirectObject obj)
		: this()
	{
		if (!Assign(obj)) {
			throw new ArgumentException(Errors.BadConstructorArgs);
		}
	}

	/**
	<summary>Constructs an element based on a relation.</summary>
	<param name="relation">Element specifying relation through <c>Host</c> and ancestry.</param>
	<param name="options">Whether to be <c>Indirect</c> or <c>Direct</c>.</param>
	*/
	public GeospatialMeasureElement(Element relation, CreationOptions options = CreationOptions.Default)
		: this()
	{
		// Default leaves Indirect as it is, so only the two explicit options change it before
		// Create.
		if (options == CreationOptions.Indirect) Indirect = true;
		if (options == CreationOptions.Direct) Indirect = false;
		// Only the relation's Host is used; the new dictionary is created in that document and not
		// linked into the relation.
		Create(relation.Host);
	}

	#endregion

	#region Element

	/**
	<summary>Clone an element.</summary>
	*/
	public override object Clone()
	{
		return Element.Clone(this, Indirect);
	}

	/**
	<summary>Get the required list of entries from the implementation.</summary>
	*/
	internal override void GetRequiredEntries(List<string> entries)
	{
		// Base entries come first, so the list holds the inherited required names followed by
		// Subtype, GCS and GPTS.
		base.GetRequiredEntries(entries);
		entries.AddRange(new string[] {
			NameAtom.BuildName("Subtype"),
			NameAtom.BuildName("GCS"),
			NameAtom.BuildName("GPTS")
		});
	}

	/**
	<summary>Gets the PDF version in which a given dictionary entry was defined.</summary>
	<param name="entry">Entry to check version of.</param>
	<return>PDF version in which the entry was defined. Returns zero
	if the entry has been around forever, or is an unknown entry.</return>
	*/
	public override PDFVersion GetEntryVersion(string entry)
	{
		PDFVersion pdfVersion = base.GetEntryVersion(entry);
		// Any entry the base class dates to a later version keeps that answer; only entries the
		// base calls PDF10, including unknown ones, are looked up here.
		if (pdfVersion != PDFVersion.PDF10) return pdfVersion;
		switch(entry)
		{
			case "Type":		pdfVersion = PDFVersion.PDF10; break;
			case "Subtype":		pdfVersion = PDFVersion.PDF17Extension3; break;
			case "Bounds":		pdfVersion = PDFVersion.PDF17Extension3; break;
			case "GCS":			pdfVersion = PDFVersion.PDF17Extension3; break;
			case "DCS":			pdfVersion = PDFVersion.PDF17Extension3; break;
			case "PDU":			pdfVersion = PDFVersion.PDF17Extension3; break;
			case "GPTS":		pdfVersion = PDFVersion.PDF17Extension3; break;
			case "LPTS":		pdfVersion = PDFVersion.PDF17Extension3; break;
			// PCSM alone is dated PDF 2.0; the other GEO entries date from 1.7 Extension Level 3.
			case "PCSM":		pdfVersion = PDFVersion.PDF20; break;
		}
		return pdfVersion;
	}

	#endregion

	#region Validation

	/**
	<summary>Checks whether an element complies with the PDF specification.</summary>
	<param name="validation">The object accumulating validation errors.</param>
	*/
	public override void Validate(Validation validation)
	{
		try {
			// Start returning false means this element is already being or has been validated,
			// which stops cycles between shared objects.
			if (!validation.Start(this)) return;

			base.Validate(validation);
			// Set after base.Validate so the base's own run cannot clear it before this class's
			// entries are checked.
			ValidationContext = validation;

			validation.Start(NameAtom.BuildName("Type"));
			string entryTypeValue = EntryType;
			switch(entryTypeValue)
			{
				case "Measure":
				break;
				default:
					if (entryTypeValue != null) {
						validation.ReportIncorrectEntryValue(entryTypeValue);
					}
				break;
			}
			validation.Start(NameAtom.BuildName("Subtype"));
			string entrySubtypeValue = EntrySubtype;
			// A missing Subtype is reported once here; the switch below skips null so it is not
			// also reported as a wrong value.
			if (entrySubtypeValue == null) {
				validation.ReportMissingRequiredEntry();
			}
			switch(entrySubtypeValue)
			{
				case "GEO":
				break;
				default:
					if (entrySubtypeValue != null) {
						validation.ReportIncorrectEntryValue(entrySubtypeValue);
					}
				break;
			}
			validation.Start(NameAtom.BuildName("Bounds"));
			IList<double> entryBoundsValue = EntryBounds;
			if (entryBoundsValue != null)
			{
				var count = entryBoundsValue.Count;
				try {
					// The array view reports its element problems through ValidationContext, so it
					// is set for the loop and always cleared in finally.
					mEntryBounds.ValidationContext = ValidationContext;
					for(int n = 0; n < count; n++) {
						var eEntryBoundsValue = entryBoundsValue[n];
					}
				} finally {
					mEntryBounds.ValidationContext = null;
				}
			}
			validation.Start(NameAtom.BuildName("GCS"));
			var entryGCSValue = EntryGCS;
			if (entryGCSValue == null) {
				validation.ReportMissingRequiredEntry();
			}
			if (entryGCSValue != null) {
				// GCS may also hold a geographic coordinate system, which is validated as one.
				if (entryGCSValue.EntryType == "GEOGCS") new GeographicCoordinateSystemElement(entryGCSValue.Atom, entryGCSValue.Host).Validate(validation);
				else entryGCSValue.Validate(validation);
			}
			validation.Start(NameAtom.BuildName("DCS"));
			var entryDCSValue = EntryDCS;
			if (entryDCSValue != null) {
				entryDCSValue.Validate(validation);
			}
			validation.Start(NameAtom.BuildName("PDU"));
			IList<string> entryPDUValue = EntryPDU;
			if (entryPDUValue != null)
			{
				var count = entryPDUValue.Count;
				// A wrong PDU length is reported but each name present is still checked, e.g. two
				// names give one count error plus any bad names.
				if (count != 3) {
					validation.ReportIncorrectNumberOfEntries(3, count);
				}
				try {
					mEntryPDU.ValidationContext = ValidationContext;
					for(int n = 0; n < count; n++) {
						var eEntryPDUValue = entryPDUValue[n];
						switch(eEntryPDUValue)
						{
							case "M":
							case "KM":
							case "FT":
							case "USFT":
							case "MI":
							case "NM":
							case "SQM":
							case "HA":
							case "SQKM":
							case "SQFT":
							case "A":
							case "SQMI":
							case "DEG":
							case "GRD":
							// A single period is accepted alongside the unit names.
							case ".":
							break;
							default:
								if (eEntryPDUValue != null) {
									validation.ReportIncorrectEntryValue(eEntryPDUValue);
								}
							break;
						}
					}
				} finally {
					mEntryPDU.ValidationContext = null;
				}
			}
			validation.Start(NameAtom.BuildName("GPTS"));
			IList<double> entryGPTSValue = EntryGPTS;
			if (entryGPTSValue == null) {
				validation.ReportMissingRequiredEntry();
			}
			if (entryGPTSValue != null)
			{
				var count = entryGPTSValue.Count;
				try {
					mEntryGPTS.ValidationContext = ValidationContext;
					for(int n = 0; n < count; n++) {
						var eEntryGPTSValue = entryGPTSValue[n];
					}
				} finally {
					mEntryGPTS.ValidationContext = null;
				}
			}
			validation.Start(NameAtom.BuildName("LPTS"));
			IList<double> entryLPTSValue = EntryLPTS;
			if (entryLPTSValue != null)
			{
				var count = entryLPTSValue.Count;
				try {
					mEntryLPTS.ValidationContext = ValidationContext;
					for(int n = 0; n < count; n++) {
						var eEntryLPTSValue = entryLPTSValue[n];
					}
				} finally {
					mEntryLPTS.ValidationContext = null;
				}
			}
			validation.Start(NameAtom.BuildName("PCSM"));
			IList<double> entryPCSMValue = EntryPCSM;
			if (entryPCSMValue != null)
			{
				var count = entryPCSMValue.Count;
				// Exactly 12 numbers are expected; any other count is reported once and the values
				// are still walked.
				if (count != 12) {
					validation.ReportIncorrectNumberOfEntries(12, count);
				}
				try {
					mEntryPCSM.ValidationContext = ValidationContext;
					for(int n = 0; n < count; n++) {
						var eEntryPCSMValue = entryPCSMValue[n];
					}
				} finally {
					mEntryPCSM.ValidationContext = null;
				}
			}
		} catch(Exception e) {
			// Exceptions from any entry are recorded as a validation error instead of escaping, so
			// one bad entry does not abort the caller's whole validation.
			validation.ReportException(this, e);
		} finally {
			// Runs on every path, including the early return after Start, so Finish always pairs
			// with Start.
			ValidationContext = null;
			validation.Finish(this);
		}
	}

	#endregion

	#region Caching

	/**
	<summary>Clear any internal object caches, ensuring full sync with low-level Atoms/Objects.</summary>
	*/
	public override void ClearCache()
	{
		// Every cached entry view must be dropped here; a field missed would stay out of step with
		// the underlying atoms.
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
}
}
