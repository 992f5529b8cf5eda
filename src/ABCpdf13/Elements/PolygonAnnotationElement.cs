/*
 * Wraps a PDF annotation dictionary whose Subtype must equal one fixed name, and exposes its
 * Vertices, LE, BS, IC, BE, IT, Measure and Path entries as properties. Most getters read their
 * entry once through base-class helpers and keep the wrapper in a protected field. Setters write
 * through and store the returned wrapper, and ClearCache drops all seven fields so later reads
 * rebuild them. Validate walks the entries in a fixed order, reports missing required entries and
 * out-of-range names or numbers, and recurses into child elements. GetEntryVersion maps each of
 * its own entry keys to a PDFVersion once the base class has no answer.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;

namespace WebAlvetor.ABCpdf13.Elements {

	// ------------------------------------------------------------------------------
	// PolygonAnnotationElement ---	
	// ------------------------------------------------------------------------------

	public class PolygonAnnotationElement : MarkupAnnotationElement {
		/// <summary>
		/// Cached entry wrappers: null means not yet read or cleared by ClearCache, and the
		/// matching getter fills the field on first access.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryVertices;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected ArrayElement<Element> mEntryLE;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected BorderStyleElement mEntryBS;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryIC;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected BorderEffectElement mEntryBE;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected MeasureElement mEntryMeasure;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected ArrayElement<Element> mEntryPath;

		// --	

		public PolygonAnnotationElement() : base() {
			// Instances default to indirect objects; only the relation constructor can override
			// this, and it does so before Create runs.
			Indirect = true;
		}

		public PolygonAnnotationElement(Atom atom, IndirectObject host) : this() {
			// A failed Assign throws, so an instance built this way is always bound to the given
			// atom and host.
			if (!Assign(atom, host)) throw new ArgumentException(am.bkh(-420744256));
		}

		public PolygonAnnotationElement(IndirectObject obj) : this() {
			if (!Assign(obj)) throw new ArgumentException(am.bkh(-420744436));
		}

		public PolygonAnnotationElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
			// Only the explicit Indirect or Direct options change the flag; Default keeps the true
			// set by the parameterless constructor, and the new element is created in the same
			// host as relation.
			if ((options == CreationOptions.Indirect)) Indirect = true;
			if ((options == CreationOptions.Direct)) Indirect = false;
			Create(relation.Host);
		}

		// --

		public override object Clone() {
			// The clone keeps this element's current Indirect setting.
			return Element.Clone(this, Indirect);
		}

		internal override void GetRequiredEntries(List<string> entries) {
			// Base keys come first, then this type's two keys, the same Subtype and Vertices keys
			// that Validate reports as missing when absent.
			base.GetRequiredEntries(entries);
			entries.AddRange(new string[] {
				am.bkh(-420772616),
				am.bkh(-420783345),
			});
		}

		// -- version

		public override PDFVersion GetEntryVersion(string entry) {
			// The base class answers first and only a None result falls through to this type's
			// keys; for example the EntryIT key gives PDF16, the EntryPath key gives PDF20, and an
			// unknown key stays None.
			PDFVersion ret = base.GetEntryVersion(entry);
			if (ret != PDFVersion.None) return ret;
			else if (entry == am.bkh(-420772616)) ret = PDFVersion.PDF10;
			else if (entry == am.bkh(-420783345)) ret = PDFVersion.PDF10;
			else if (entry == am.bkh(-420795856)) ret = PDFVersion.PDF10;
			else if (entry == am.bkh(-420745682)) ret = PDFVersion.PDF10;
			else if (entry == am.bkh(-420745689)) ret = PDFVersion.PDF14;
			else if (entry == am.bkh(-420745700)) ret = PDFVersion.PDF10;
			else if (entry == am.bkh(-420746532)) ret = PDFVersion.PDF16;
			else if (entry == am.bkh(-420795654)) ret = PDFVersion.PDF17;
			else if (entry == am.bkh(-420794723)) ret = PDFVersion.PDF20;
			return ret;
		}

		// ---------------------------------------------------------------------------
		// Validation
		// ---------------------------------------------------------------------------

		public override void Validate(Validation validation) {
			try {
				// When Start returns false nothing is checked, but the finally block still clears
				// the context and calls Finish.
				if (!validation.Start(this)) return;
				base.Validate(validation);
				// Set after base validation so the array wrappers below can report through it; the
				// outer finally clears it again.
				this.ValidationContext = validation;

				// Entry Subtype (R) (Name)
				validation.Start(am.bkh(-420772616));
				// A null Subtype is reported only as missing, because the value check below skips
				// null.
				string entrySubtype = EntrySubtype;

				// Required Check
				if (entrySubtype == null) validation.ReportMissingRequiredEntry();

				// Value Check
				if (entrySubtype != am.bkh(-420793470) && entrySubtype != null) validation.ReportIncorrectEntryValue(entrySubtype);

				// Entry Vertices (R) (Double[])
				validation.Start(am.bkh(-420783345));
				IList<double> entryVertices = EntryVertices;

				// Required Check
				if (entryVertices == null) validation.ReportMissingRequiredEntry();

				// Value List Check
				if (entryVertices != null) {
					int entryVertices_count = entryVertices.Count;
					try {
						// mEntryVertices is non-null here because the getter just stored the
						// wrapper it returned; the same holds for the other array fields below.
						mEntryVertices.ValidationContext = ValidationContext;
						for (int x = 0; x < entryVertices_count; x++) {
							// no check
							_ = entryVertices[x];
						}
					} finally {
						// Clearing in finally keeps the context from staying on the wrapper if
						// reading an item throws.
						mEntryVertices.ValidationContext = null;
					}
				}

				// Entry LE (O) (Element[])
				validation.Start(am.bkh(-420795856));
				ArrayElement<Element> entryLE = EntryLE;

				// Validate child elements Independent
				if (entryLE != null) {
					int entryLE_count = entryLE.Count;
					try {
						mEntryLE.ValidationContext = ValidationContext;
						for (int x = 0; x < entryLE_count; x++) {
							Element entryLE_element = entryLE[x];
							// Null slots are skipped; each child runs its own Validate against the
							// same validation object.
							if (entryLE_element != null) entryLE_element.Validate(validation);
						}
					} finally {
						mEntryLE.ValidationContext = null;
					}
				}

				// Entry BS (O) (BorderStyle)
				// PDF Version PDF10
				validation.Start(am.bkh(-420745682));
				BorderStyleElement entryBS = EntryBS;

				// Validate child elements Independent
				if (entryBS != null) entryBS.Validate(validation);

				// Entry IC (O) (Double[])
				validation.Start(am.bkh(-420745689));
				IList<double> entryIC = EntryIC;

				// Value List Check
				if (entryIC != null) {
					int entryIC_count = entryIC.Count;
					try {
						mEntryIC.ValidationContext = ValidationContext;
						for (int x = 0; x < entryIC_count; x++) {
							double entryIC_element = entryIC[x];
							// Each IC item must lie between 0 and 1 inclusive: 1.5 trips only the
							// upper check, -0.2 only the lower, and 0 or 1 pass.
							if ((entryIC_element < 0)) validation.ReportIncorrectEntryValue(entryIC_element.ToString());
							if ((entryIC_element > 1)) validation.ReportIncorrectEntryValue(entryIC_element.ToString());
						}
					} finally {
						mEntryIC.ValidationContext = null;
					}
				}

				// Entry BE (O) (BorderEffect)
				// PDF Version PDF10
				validation.Start(am.bkh(-420745700));
				BorderEffectElement entryBE = EntryBE;

				// Validate child elements Independent
				if (entryBE != null) entryBE.Validate(validation);

				// Entry IT (O) (Name)
				validation.Start(am.bkh(-420746532));
				string entryIT = EntryIT;
				// Any of three names is accepted, and a null (absent) IT is never reported because
				// the entry is optional.
				if (!(entryIT == am.bkh(-420783234) || entryIT == am.bkh(-420783251) || entryIT == am.bkh(-420783275)) && entryIT != null) validation.ReportIncorrectEntryValue(entryIT);

				// Entry Measure (O) (Measure)
				// PDF Version PDF17
				validation.Start(am.bkh(-420795654));
				MeasureElement entryMeasure = EntryMeasure;

				// Validate child elements Independent
				if (entryMeasure != null) entryMeasure.Validate(validation);

				// Entry Path (O) (Element[])
				validation.Start(am.bkh(-420794723));
				ArrayElement<Element> entryPath = EntryPath;

				// Validate child elements Independent
				if (entryPath != null) {
					int entryPath_count = entryPath.Count;
					try {
						mEntryPath.ValidationContext = ValidationContext;
						for (int x = 0; x < entryPath_count; x++) {
							Element entryPath_element = entryPath[x];
							if (entryPath_element != null) entryPath_element.Validate(validation);
						}
					} finally {
						mEntryPath.ValidationContext = null;
					}
				}
			} catch (Exception ex) {
				// Any exception thrown by the checks is recorded against this element instead of
				// reaching the caller.
				validation.ReportException(this, ex);
			} finally {
				// Runs on every path, so each Start of this element is matched by a Finish.
				this.ValidationContext = null;
				validation.Finish(this);
			}
		}

		// Entry- Entry-Vertices (R)
		public IList<double> EntryVertices {
			// The first read wraps the entry and caches it; later reads return that wrapper until
			// ClearCache or the setter replaces it.
			get { if (mEntryVertices == null) mEntryVertices = GetAtomicArrayElement<double>(am.bkh(-420783345), false, AtomicTypes.Numbers); return mEntryVertices; }
			// The current wrapper is passed to the helper, and whatever it returns becomes the new
			// cached value.
			set { mEntryVertices = SetAtomicArrayElement<double>(am.bkh(-420783345), AtomicTypes.Numbers, mEntryVertices, value); }
		}
		// Entry- Entry-LE (O)
		public ArrayElement<Element> EntryLE {
			get { if (mEntryLE == null) mEntryLE = GetArrayElement<Element>(am.bkh(-420795856), false, false, false, ElementFactories.AutodetectFactory); return mEntryLE; }
			set { mEntryLE = SetArrayElement<Element>(am.bkh(-420795856), false, false, false, ElementFactories.AutodetectFactory, value); }
		}
		// Entry- Entry-BS (O)
		public BorderStyleElement EntryBS {
			get { if (mEntryBS == null) mEntryBS = GetElement<BorderStyleElement>(am.bkh(-420745682), false, null); return mEntryBS; }
			set { mEntryBS = SetElement<BorderStyleElement>(am.bkh(-420745682), false, null, value); }
		}
		// Entry- Entry-IC (O)
		public IList<double> EntryIC {
			get { if (mEntryIC == null) mEntryIC = GetAtomicArrayElement<double>(am.bkh(-420745689), false, AtomicTypes.Numbers); return mEntryIC; }
			set { mEntryIC = SetAtomicArrayElement<double>(am.bkh(-420745689), AtomicTypes.Numbers, mEntryIC, value); }
		}
		// Entry- Entry-BE (O)
		public BorderEffectElement EntryBE {
			get { if (mEntryBE == null) mEntryBE = GetElement<BorderEffectElement>(am.bkh(-420745700), false, null); return mEntryBE; }
			set { mEntryBE = SetElement<BorderEffectElement>(am.bkh(-420745700), false, null, value); }
		}
		// Entry- Entry-IT (O)
		public override string EntryIT {
			// Not cached: every get reads the name again from the dictionary.
			get { return GetName(am.bkh(-420746532)); }
			set { SetName(am.bkh(-420746532), value); }
		}
		// Entry- Entry-Measure (O)
		public MeasureElement EntryMeasure {
			get { if (mEntryMeasure == null) mEntryMeasure = GetElement<MeasureElement>(am.bkh(-420795654), false, ElementFactories.MeasureElementFactory); return mEntryMeasure; }
			set { mEntryMeasure = SetElement<MeasureElement>(am.bkh(-420795654), false, ElementFactories.MeasureElementFactory, value); }
		}
		// Entry- Entry-Path (O)
		public ArrayElement<Element> EntryPath {
			get { if (mEntryPath == null) mEntryPath = GetArrayElement<Element>(am.bkh(-420794723), false, false, false, ElementFactories.AutodetectFactory); return mEntryPath; }
			set { mEntryPath = SetArrayElement<Element>(am.bkh(-420794723), false, false, false, ElementFactories.AutodetectFactory, value); }
		}

		// --

		public override void ClearCache() {
			base.ClearCache();
			// All seven cached wrappers are reset, so the next getter call rebuilds each one from
			// the dictionary.
			mEntryVertices = null;
			mEntryLE = null;
			mEntryBS = null;
			mEntryIC = null;
			mEntryBE = null;
			mEntryMeasure = null;
			mEntryPath = null;
		}

	}
}
