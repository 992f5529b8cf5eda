/*
 * Wraps a PDF measure dictionary whose Subtype is GEO, exposing its Bounds, GCS, DCS, PDU, GPTS,
 * LPTS and PCSM entries as typed properties that read the dictionary once and cache the wrapper in
 * a protected field. Setters write through SetElement or SetAtomicArrayElement and keep the
 * wrapper those calls return. ClearCache drops every cached wrapper, so the next read goes back to
 * the dictionary. Validate visits the entries in a fixed order and calls validation.Start before
 * checking each one, so any report it makes is attached to that entry. Constructors either bind to
 * an existing atom or object, or create a new dictionary in another element's host.
 */
using System;
using System.CodeDom.Compiler;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Security;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Internal;
using WebAlvetor.ABCpdf13.Objects;

namespace WebAlvetor.ABCpdf13.Elements
{
	/// <summary>
	/// Measure dictionary that specifies source data and map information.
	/// </summary>
	public partial class GeospatialMeasureElement : MeasureElement
	{
		/// <summary>
		/// Associates a bounds element.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<System.Double> mEntryBounds;
		/// <summary>
		/// Associates a gcs element.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ProjectedCoordinateSystemElement mEntryGCS;
		/// <summary>
		/// Associates a dcs element.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ProjectedCoordinateSystemElement mEntryDCS;
		/// <summary>
		/// Associates a pdu element.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<System.String> mEntryPDU;
		/// <summary>
		/// Associates a gpts element.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<System.Double> mEntryGPTS;
		/// <summary>
		/// Associates a lpts element.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<System.Double> mEntryLPTS;
		/// <summary>
		/// Associates a pcsm element.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<System.Double> mEntryPCSM;

		/// <summary>
		/// Initializes a new instance of the <see cref="GeospatialMeasureElement"/> class.
		/// </summary>
		public GeospatialMeasureElement() : base()
		{
			// Do nothing.
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="GeospatialMeasureElement"/> class.
		/// </summary>
		public GeospatialMeasureElement(WebAlvetor.ABCpdf13.Atoms.Atom atom, WebAlvetor.ABCpdf13.Objects.IndirectObject host) : this()
		{
			// Assign binds this element to the atom within host; a false result means the atom
			// cannot back this element, and the constructor throws instead of returning an unbound
			// instance.
			if (!Assign(atom, host))
			{
				throw new ArgumentException(@"atom");
			}
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="GeospatialMeasureElement"/> class.
		/// </summary>
		public GeospatialMeasureElement(WebAlvetor.ABCpdf13.Objects.IndirectObject obj) : this()
		{
			// Same rule as the atom constructor: an object that Assign rejects causes an
			// ArgumentException.
			if (!Assign(obj))
			{
				throw new ArgumentException(@"obj");
			}
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="GeospatialMeasureElement"/> class.
		/// </summary>
		public GeospatialMeasureElement(WebAlvetor.ABCpdf13.Elements.Element relation, WebAlvetor.ABCpdf13.CreationOptions options = WebAlvetor.ABCpdf13.CreationOptions.Default) : this()
		{
			// CreationOptions.Default matches neither test, so Indirect keeps the value the base
			// constructor gave it; only Indirect and Direct override it.
			if (options == CreationOptions.Indirect)
			{
				this.Indirect = true;
			}
			if (options == CreationOptions.Direct)
			{
				this.Indirect = false;
			}
			// relation must not be null, because its Host is dereferenced here; only that host is
			// taken from relation, so the new dictionary belongs to the same document.
			this.Create(relation.Host);
		}

		/// <summary>
		/// Clones the element.
		/// </summary>
		/// <returns>A copy of the element.</returns>
		public override object Clone()
		{
			// The clone is made with this element's current Indirect setting.
			return WebAlvetor.ABCpdf13.Elements.Element.Clone(this, this.Indirect);
		}

		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			// These three names are added after the base class's entries and are the same ones
			// Validate reports as missing when absent.
			entries.AddRange(new string[] {@"Subtype",@"GCS",@"GPTS"});
		}

		/// <summary>
		/// Returns the min PDF version where the given entry is valid.
		/// </summary>
		/// <returns>The PDF version.</returns>
		public override PDFVersion GetEntryVersion(string entry)
		{
			// The base class is consulted first, so the local Type case is reached only when the
			// base returns Unknown; for example, PCSM yields PDF20, while the other geospatial
			// entries yield PDF17Extension3.
			PDFVersion version = base.GetEntryVersion(entry);
			if (version != PDFVersion.Unknown) return version;
			switch (entry)
			{
				case @"Type": return PDFVersion.PDF10;
				case @"Subtype": return PDFVersion.PDF17Extension3;
				case @"Bounds": return PDFVersion.PDF17Extension3;
				case @"GCS": return PDFVersion.PDF17Extension3;
				case @"DCS": return PDFVersion.PDF17Extension3;
				case @"PDU": return PDFVersion.PDF17Extension3;
				case @"GPTS": return PDFVersion.PDF17Extension3;
				case @"LPTS": return PDFVersion.PDF17Extension3;
				case @"PCSM": return PDFVersion.PDF20;
			}
			return PDFVersion.Unknown;
		}

		/// <summary>
		/// Validates this element.
		/// </summary>
		public override void Validate(WebAlvetor.ABCpdf13.Elements.Validation validation)
		{
			try
			{
				// The return happens inside the try, so the finally block still clears
				// ValidationContext and calls Finish even when Start declines.
				if (!validation.Start(this)) return;

				base.Validate(validation);

				this.ValidationContext = validation;
				// Type is optional: it is reported only when present with a value other than
				// Measure.
				validation.Start(@"Type");
				if (this.EntryType != null && this.EntryType != @"Measure") validation.ReportIncorrectEntryValue(this.EntryType);
				validation.Start(@"Subtype");
				string _errorEntry;
				_errorEntry = this.EntrySubtype;
				// Subtype is required and must equal GEO; a missing value and a wrong value are
				// reported separately.
				if (_errorEntry == null) validation.ReportMissingRequiredEntry();
				if (_errorEntry != null && _errorEntry != @"GEO") validation.ReportIncorrectEntryValue(_errorEntry);
				validation.Start(@"Bounds");
				IList<double> entryBounds = this.EntryBounds;
				if (entryBounds != null)
				{
					int entryBoundsLength = entryBounds.Count;
					// mEntryBounds is the same object that EntryBounds just returned, because the
					// getter caches it. Each element is read while it holds the validation context
					// and the value is discarded. The finally block removes the context even if a
					// read throws.
					try
					{
						this.mEntryBounds.ValidationContext = this.ValidationContext;
						for (int i = 0; i < entryBoundsLength; i++)
						{
							double temp = entryBounds[i];
						}
					}
					finally
					{
						this.mEntryBounds.ValidationContext = null;
					}
				}
				validation.Start(@"GCS");
				ProjectedCoordinateSystemElement entryGCS = this.EntryGCS;
				// GCS is required; when it is present, it is validated by the branch below.
				if (entryGCS == null) validation.ReportMissingRequiredEntry();
				// A geographic coordinate system in GCS is validated as one.
				if (entryGCS != null && entryGCS.EntryType == @"GEOGCS") new GeographicCoordinateSystemElement(entryGCS.Atom, entryGCS.Host).Validate(validation);
				else if (entryGCS != null) entryGCS.Validate(validation);
				validation.Start(@"DCS");
				ProjectedCoordinateSystemElement entryDCS = this.EntryDCS;
				// DCS is optional and is validated only when present.
				if (entryDCS != null) entryDCS.Validate(validation);
				validation.Start(@"PDU");
				IList<string> entryPDU = this.EntryPDU;
				if (entryPDU != null)
				{
					int entryPDULength = entryPDU.Count;
					// PDU must hold exactly three names. A wrong count is reported but does not
					// stop the loop; with two names, ReportIncorrectNumberOfEntries(3, 2) is
					// reported and both names are still checked.
					if (entryPDULength != 3) validation.ReportIncorrectNumberOfEntries(3, entryPDULength);
					try
					{
						this.mEntryPDU.ValidationContext = this.ValidationContext;
						for (int i = 0; i < entryPDULength; i++)
						{
							// Only the listed unit names are accepted. A null element falls into
							// default but is skipped without a report.
							switch (entryPDU[i])
							{
								case @"M":
								case @"A":
								case @".":
								case @"NM":
								case @"KM":
								case @"FT":
								case @"MI":
								case @"HA":
								case @"USFT":
								case @"SQFT":
								case @"SQKM":
								case @"SQMI":
								case @"SQM":
								case @"DEG":
								case @"GRD":
									break;
								default:
								if (entryPDU[i] != null) validation.ReportIncorrectEntryValue(entryPDU[i]);
								break;
							}
						}
					}
					finally
					{
						this.mEntryPDU.ValidationContext = null;
					}
				}
				validation.Start(@"GPTS");
				IList<double> entryGPTS = this.EntryGPTS;
				// GPTS is required; unlike PDU and PCSM, its length is not checked.
				if (entryGPTS == null) validation.ReportMissingRequiredEntry();
				if (entryGPTS != null)
				{
					int entryGPTSLength = entryGPTS.Count;
					try
					{
						this.mEntryGPTS.ValidationContext = this.ValidationContext;
						for (int i = 0; i < entryGPTSLength; i++)
						{
							double temp0 = entryGPTS[i];
						}
					}
					finally
					{
						this.mEntryGPTS.ValidationContext = null;
					}
				}
				validation.Start(@"LPTS");
				IList<double> entryLPTS = this.EntryLPTS;
				if (entryLPTS != null)
				{
					int entryLPTSLength = entryLPTS.Count;
					try
					{
						this.mEntryLPTS.ValidationContext = this.ValidationContext;
						for (int i = 0; i < entryLPTSLength; i++)
						{
							double temp1 = entryLPTS[i];
						}
					}
					finally
					{
						this.mEntryLPTS.ValidationContext = null;
					}
				}
				validation.Start(@"PCSM");
				IList<double> entryPCSM = this.EntryPCSM;
				if (entryPCSM != null)
				{
					int entryPCSMLength = entryPCSM.Count;
					// PCSM must hold twelve numbers; an array of six is reported as
					// ReportIncorrectNumberOfEntries(12, 6), and all six are still read.
					if (entryPCSMLength != 12) validation.ReportIncorrectNumberOfEntries(12, entryPCSMLength);
					try
					{
						this.mEntryPCSM.ValidationContext = this.ValidationContext;
						for (int i = 0; i < entryPCSMLength; i++)
						{
							double temp2 = entryPCSM[i];
						}
					}
					finally
					{
						this.mEntryPCSM.ValidationContext = null;
					}
				}
			}
			catch (Exception exception)
			{
				// Any exception thrown while checking entries is reported against this element
				// instead of escaping to the caller.
				validation.ReportException(this, exception);
			}
			finally
			{
				// Runs on every path, including the early return, so ValidationContext never
				// outlives this call.
				this.ValidationContext = null;
				validation.Finish(this);
			}
		}

		public IList<double> EntryBounds
		{
			// When the entry is absent, GetAtomicArrayElement's result leaves the field null, so
			// every later read tries the dictionary again rather than caching the absence.
			get { if (this.mEntryBounds == null) this.mEntryBounds = this.GetAtomicArrayElement<double>(@"Bounds", false, AtomicTypes.Numbers); return this.mEntryBounds; }
			// The previous cached wrapper is passed in, and the wrapper that comes back replaces
			// it in the cache.
			set { this.mEntryBounds = this.SetAtomicArrayElement(@"Bounds", AtomicTypes.Numbers, this.mEntryBounds, value); }
		}

		public WebAlvetor.ABCpdf13.Elements.ProjectedCoordinateSystemElement EntryGCS
		{
			// The GCS entry is always wrapped as a projected system here; Validate rewraps it as
			// geographic when its Type is GEOGCS.
			get { if (this.mEntryGCS == null) this.mEntryGCS = this.GetElement<ProjectedCoordinateSystemElement>(@"GCS"); return this.mEntryGCS; }
			set { this.mEntryGCS = this.SetElement<ProjectedCoordinateSystemElement>(@"GCS", false, null, value); }
		}

		public WebAlvetor.ABCpdf13.Elements.ProjectedCoordinateSystemElement EntryDCS
		{
			get { if (this.mEntryDCS == null) this.mEntryDCS = this.GetElement<ProjectedCoordinateSystemElement>(@"DCS"); return this.mEntryDCS; }
			set { this.mEntryDCS = this.SetElement<ProjectedCoordinateSystemElement>(@"DCS", false, null, value); }
		}

		/// <returns>null if entry dose not exist or is a 'null' atom.</returns>
		public IList<string> EntryPDU
		{
			// PDU is read as an array of Names atoms, while the other arrays use Numbers.
			get { if (this.mEntryPDU == null) this.mEntryPDU = this.GetAtomicArrayElement<string>(@"PDU", false, AtomicTypes.Names); return this.mEntryPDU; }
			set { this.mEntryPDU = this.SetAtomicArrayElement<string>(@"PDU", AtomicTypes.Names, this.mEntryPDU, value); }
		}

		public IList<double> EntryGPTS
		{
			get { if (this.mEntryGPTS == null) this.mEntryGPTS = this.GetAtomicArrayElement<double>(@"GPTS", false, AtomicTypes.Numbers); return this.mEntryGPTS; }
			set { this.mEntryGPTS = this.SetAtomicArrayElement(@"GPTS", AtomicTypes.Numbers, this.mEntryGPTS, value); }
		}

		public IList<double> EntryLPTS
		{
			get { if (this.mEntryLPTS == null) this.mEntryLPTS = this.GetAtomicArrayElement<double>(@"LPTS", false, AtomicTypes.Numbers); return this.mEntryLPTS; }
			set { this.mEntryLPTS = this.SetAtomicArrayElement(@"LPTS", AtomicTypes.Numbers, this.mEntryLPTS, value); }
		}

		public IList<double> EntryPCSM
		{
			get { if (this.mEntryPCSM == null) this.mEntryPCSM = this.GetAtomicArrayElement<double>(@"PCSM", false, AtomicTypes.Numbers); return this.mEntryPCSM; }
			set { this.mEntryPCSM = this.SetAtomicArrayElement(@"PCSM", AtomicTypes.Numbers, this.mEntryPCSM, value); }
		}
		/// <summary>
		/// After the dictionary is changed by other means, the cached wrappers would be stale;
		/// nulling all seven forces each getter to read the dictionary again.
		/// </summary>
		public override void ClearCache()
		{
			base.ClearCache();
			this.mEntryBounds = null;
			this.mEntryGCS = null;
			this.mEntryDCS = null;
			this.mEntryPDU = null;
			this.mEntryGPTS = null;
			this.mEntryLPTS = null;
			this.mEntryPCSM = null;
		}
	}
}
