using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;

using WebAlvetor.ABCpdf11;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;
using WebAlvetor.ABCpdf11.Test;

namespace WebAlvetor.ABCpdf11.Elements
{
	/// <summary>
	/// Dictionary representation of georeferencing measurement.
	/// </summary>
	public class GeospatialMeasureElement : MeasureElement
	{
		/// <summary>
		/// Entry id backing field.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryBounds;
		/// <summary>
		/// Entry id backing field.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ProjectedCoordinateSystemElement mEntryGCS;
		/// <summary>
		/// Entry id backing field.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ProjectedCoordinateSystemElement mEntryDCS;
		/// <summary>
		/// Entry id backing field.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<string> mEntryPDU;
		/// <summary>
		/// Entry id backing field.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryGPTS;
		/// <summary>
		/// Entry id backing field.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryLPTS;
		/// <summary>
		/// Entry id backing field.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryPCSM;

		/// <summary>
		/// Initializes a new instance of the <see cref="GeospatialMeasureElement"/> class.
		/// </summary>
		public GeospatialMeasureElement() : base() { }

		/// <summary>
		/// Initializes a new instance of the <see cref="GeospatialMeasureElement"/> class from an atom and host.
		/// </summary>
		/// <param name="atom">The underlying atom.</param>
		/// <param name="host">The host object.</param>
		public GeospatialMeasureElement(Atom atom, IndirectObject host)
			: this()
		{
			// Assign returning false means the atom and host cannot back this element, so
			// construction fails rather than leave an unbound instance.
			if (!Assign(atom, host))
				throw new ArgumentException("atom and host");
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="GeospatialMeasureElement"/> class from an indirect object.
		/// </summary>
		/// <param name="obj">The indirect object.</param>
		public GeospatialMeasureElement(IndirectObject obj)
			: this()
		{
			if (!Assign(obj))
				throw new ArgumentException("obj");
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="GeospatialMeasureElement"/> class from a parent relation.
		/// In most cases, the constructor for its PDF equivalent will be used instead.
		/// </summary>
		/// <param name="relation">The relation from the parent.</param>
		/// <param name="options">Various creation options.</param>
		public GeospatialMeasureElement(Element relation, CreationOptions options = CreationOptions.Default)
			: this()
		{
			// Default leaves Indirect as set by the base constructor; only the explicit Indirect
			// and Direct options override it.
			if (options == CreationOptions.Indirect)
				Indirect = true;
			if (options == CreationOptions.Direct)
				Indirect = false;
			// The new dictionary is created in the relation's host so that it belongs to the same
			// document as its parent.
			Create(relation.Host);
		}

		/// <summary>
		/// Clones the <see cref="Element"/>.
		/// </summary>
		/// <returns></returns>
		public override object Clone()
		{
			return Clone<GeospatialMeasureElement>(this, Indirect);
		}

		/// <summary>
		/// Gets the names of the entries required by this element.
		/// </summary>
		/// <param name="entries">The list that the entry names are added to.</param>
		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			// Only Subtype, GCS and GPTS are required here; Bounds, DCS, PDU, LPTS and PCSM stay
			// optional and are checked only when present.
			entries.AddRange(new string[] { "Subtype", "GCS", "GPTS" });
		}

		/// <summary>
		/// Gets the version of PDF referenced by the specified entry.
		/// </summary>
		/// <param name="entry">The entry name.</param>
		/// <returns>
		/// The corresponding PDF version.
		/// </returns>
		public override PDFVersion GetEntryVersion(string entry)
		{
			// Only a base answer of PDF10 is refined below, so a later version reported by the
			// base always wins. Entry names not listed keep PDF10.
			PDFVersion retVal = base.GetEntryVersion(entry);
			if (retVal != PDFVersion.PDF10)
				return retVal;
			switch (entry)
			{
				case "Type" :
					retVal = PDFVersion.PDF10;
					break;
				case "Subtype" :
					retVal = PDFVersion.PDF17Extension3;
					break;
				case "Bounds" :
					retVal = PDFVersion.PDF17Extension3;
					break;
				case "GCS" :
					retVal = PDFVersion.PDF17Extension3;
					break;
				case "DCS" :
					retVal = PDFVersion.PDF17Extension3;
					break;
				case "PDU" :
					retVal = PDFVersion.PDF17Extension3;
					break;
				case "GPTS" :
					retVal = PDFVersion.PDF17Extension3;
					break;
				case "LPTS" :
					retVal = PDFVersion.PDF17Extension3;
					break;
				// PCSM needs PDF 2.0, later than the other geospatial entries.
				case "PCSM" :
					retVal = PDFVersion.PDF20;
					break;
			}
			return retVal;
		}

		/// <summary>
		/// Recursively validates the <see cref="Element"/>.
		/// </summary>
		/// <param name="validation">The <see cref="WebAlvetor.ABCpdf11.Test.Validation"/> state that oversees validation.</param>
		public override void Validate( Validation validation )
		{
			try
			{
				// Returning here still runs the finally block, so Finish is called even when Start
				// declines this element.
				if (!validation.Start(this))
					return;
				base.Validate(validation);
				// The context is set only for the rest of this call and is cleared in the finally
				// block, so cached wrappers report only while this validation runs.
				ValidationContext = validation;
				int ii;
				validation.Start("Type");
				string entryT = EntryType;
				// Type is optional. A missing Type passes, and any value other than Measure is
				// reported.
				if (entryT == "Measure" || entryT == null)
				{
				}
				else
					validation.ReportIncorrectEntryValue(entryT);
				validation.Start("Subtype");
				string entryS = EntrySubtype;
				// A missing Subtype is reported once, as missing. The null test below keeps it
				// from also being reported as a wrong value.
				if (entryS == null)
					validation.ReportMissingRequiredEntry();
				if (entryS == "GEO" || entryS == null)
				{
				}
				else
					validation.ReportIncorrectEntryValue(entryS);
				validation.Start("Bounds");
				IList<double> entryBounds = EntryBounds;
				if (entryBounds != null)
				{
					int bounds_Count = entryBounds.Count;
					try
					{
						// Each number is read only so that the array, while holding this context,
						// can check it. The value itself is discarded.
						mEntryBounds.ValidationContext = ValidationContext;
						for (ii = 0; ii < bounds_Count; ii++)
						{
							double _ = entryBounds[ii];
						}
					}
					finally
					{
						// Clearing the context in finally stops later reads outside validation
						// from reporting into a finished validation.
						mEntryBounds.ValidationContext = null;
					}
				}
				validation.Start("GCS");
				ProjectedCoordinateSystemElement gCS = EntryGCS;
				if (gCS == null)
					validation.ReportMissingRequiredEntry();
				// GCS may also hold a geographic coordinate system, which is validated as one.
				if (gCS != null && gCS.EntryType == "GEOGCS")
					new GeographicCoordinateSystemElement(gCS.Atom, gCS.Host).Validate(validation);
				else if (gCS != null)
					gCS.Validate(validation);
				validation.Start("DCS");
				ProjectedCoordinateSystemElement dCS = EntryDCS;
				if (dCS != null)
					dCS.Validate(validation);
				validation.Start("PDU");
				IList<string> entryPDU = EntryPDU;
				if (entryPDU != null)
				{
					int ipdu = entryPDU.Count;
					// PDU must hold exactly three names. A wrong count is reported, but each name
					// present is still checked.
					if (ipdu != 3)
						validation.ReportIncorrectNumberOfEntries(3, ipdu);
					try
					{
						mEntryPDU.ValidationContext = ValidationContext;
						for (ii = 0; ii < ipdu; ii++)
						{
							string entry = entryPDU[ii];
							// A null item is passed over here. Any name outside the listed units
							// is reported as a wrong value.
							if (entry == null)
							{}
							else if (entry == "." || entry == "A" || entry == "M") {}
							else if (entry == "FT") {}
							else if (entry == "KM") {}
							else if (entry == "MI") {}
							else if (entry == "NM") {}
							else if (entry == "HA") {}
							else if (entry == "USFT") {}
							else if (entry == "SQFT") {}
							else if (entry == "SQKM") {}
							else if (entry == "SQMI") {}
							else if (entry == "SQM") {}
							else if (entry == "DEG") {}
							else if (entry == "GRD") {}
							else
								validation.ReportIncorrectEntryValue(entry);
						}
					}
					finally
					{
						mEntryPDU.ValidationContext = null;
					}
				}
				validation.Start("GPTS");
				IList<double> entryGPTS = EntryGPTS;
				// GPTS is required, so a missing array is reported. Its length is not checked
				// here.
				if (entryGPTS == null)
					validation.ReportMissingRequiredEntry();
				if (entryGPTS != null)
				{
					int gpts_Count = entryGPTS.Count;
					try
					{
						mEntryGPTS.ValidationContext = ValidationContext;
						for (ii = 0; ii < gpts_Count; ii++)
						{
							double _ = entryGPTS[ii];
						}
					}
					finally
					{
						mEntryGPTS.ValidationContext = null;
					}
				}
				validation.Start("LPTS");
				IList<double> entryLPTS = EntryLPTS;
				if (entryLPTS != null)
				{
					int lpts_Count = entryLPTS.Count;
					try
					{
						mEntryLPTS.ValidationContext = ValidationContext;
						for (ii = 0; ii < lpts_Count; ii++)
						{
							double _ = entryLPTS[ii];
						}
					}
					finally
					{
						mEntryLPTS.ValidationContext = null;
					}
				}
				validation.Start("PCSM");
				IList<double> entryPCSM = EntryPCSM;
				if (entryPCSM != null)
				{
					int pcsm_Count = entryPCSM.Count;
					// PCSM must hold exactly twelve numbers. With fewer or more, the count is
					// reported and the items present are still read.
					if (pcsm_Count != 12)
						validation.ReportIncorrectNumberOfEntries(12, pcsm_Count);
					try
					{
						mEntryPCSM.ValidationContext = ValidationContext;
						for (ii = 0; ii < pcsm_Count; ii++)
						{
							double _ = entryPCSM[ii];
						}
					}
					finally
					{
						mEntryPCSM.ValidationContext = null;
					}
				}
			}
			catch (Exception ex)
			{
				// Any exception thrown while validating is recorded against this element instead
				// of propagating, so validation of the rest of the document continues.
				validation.ReportException(this, ex);
			}
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}

		#region entry properties
		/// <summary>
		/// Gets or sets the 'Bounds' entry of the element.
		/// </summary>
		public IList<double> EntryBounds
		{
			get
			{
				// The wrapper is fetched on first access and cached. If the entry is absent, null
				// is cached, so the lookup repeats on each get.
				if (mEntryBounds == null)
					mEntryBounds = GetAtomicArrayElement<double>("Bounds", false, AtomicTypes.Numbers);
				return mEntryBounds;
			}
			set
			{
				// The current cached wrapper is passed in along with the new value, and the
				// returned wrapper replaces the cache.
				mEntryBounds = SetAtomicArrayElement<double>("Bounds", AtomicTypes.Numbers, mEntryBounds, value);
			}
		}

		/// <summary>
		/// Gets or sets the 'GCS' entry of the element.
		/// </summary>
		public ProjectedCoordinateSystemElement EntryGCS
		{
			get
			{
				if (mEntryGCS == null)
					mEntryGCS = GetElement<ProjectedCoordinateSystemElement>("GCS", false, null);
				return mEntryGCS;
			}
			set
			{
				mEntryGCS = SetElement<ProjectedCoordinateSystemElement>("GCS", false, null, value);
			}
		}

		/// <summary>
		/// Gets or sets the 'DCS' entry of the element.
		/// </summary>
		public ProjectedCoordinateSystemElement EntryDCS
		{
			get
			{
				if (mEntryDCS == null)
					mEntryDCS = GetElement<ProjectedCoordinateSystemElement>("DCS", false, null);
				return mEntryDCS;
			}
			set
			{
				mEntryDCS = SetElement<ProjectedCoordinateSystemElement>("DCS", false, null, value);
			}
		}

		/// <summary>
		/// Gets or sets the 'PDU' entry of the element.
		/// </summary>
		public IList<string> EntryPDU
		{
			get
			{
				if (mEntryPDU == null)
					mEntryPDU = GetAtomicArrayElement<string>("PDU", false, AtomicTypes.Names);
				return mEntryPDU;
			}
			set
			{
				mEntryPDU = SetAtomicArrayElement<string>("PDU", AtomicTypes.Names, mEntryPDU, value);
			}
		}

		/// <summary>
		/// Gets or sets the 'GPTS' entry of the element.
		/// </summary>
		public IList<double> EntryGPTS
		{
			get
			{
				if (mEntryGPTS == null)
					mEntryGPTS = GetAtomicArrayElement<double>("GPTS", false, AtomicTypes.Numbers);
				return mEntryGPTS;
			}
			set
			{
				mEntryGPTS = SetAtomicArrayElement<double>("GPTS", AtomicTypes.Numbers, mEntryGPTS, value);
			}
		}

		/// <summary>
		/// Gets or sets the 'LPTS' entry of the element.
		/// </summary>
		public IList<double> EntryLPTS
		{
			get
			{
				if (mEntryLPTS == null)
					mEntryLPTS = GetAtomicArrayElement<double>("LPTS", false, AtomicTypes.Numbers);
				return mEntryLPTS;
			}
			set
			{
				mEntryLPTS = SetAtomicArrayElement<double>("LPTS", AtomicTypes.Numbers, mEntryLPTS, value);
			}
		}

		/// <summary>
		/// Gets or sets the 'PCSM' entry of the element.
		/// </summary>
		public IList<double> EntryPCSM
		{
			get
			{
				if (mEntryPCSM == null)
					mEntryPCSM = GetAtomicArrayElement<double>("PCSM", false, AtomicTypes.Numbers);
				return mEntryPCSM;
			}
			set
			{
				mEntryPCSM = SetAtomicArrayElement<double>("PCSM", AtomicTypes.Numbers, mEntryPCSM, value);
			}
		}
		#endregion

		/// <summary>
		/// Clears and reinitializes all cached entry values.
		/// </summary>
		public override void ClearCache()
		{
			// After the underlying dictionary changes, this must be called so the getters re-read
			// every entry instead of returning stale wrappers.
			base.ClearCache();
			mEntryBounds = null;
			mEntryGCS = null;
			mEntryDCS = null;
			mEntryPDU = null;
			mEntryGPTS = null;
			mEntryLPTS = null;
			mEntryPCSM = null;
		}
	}
}
