/*
 * Wraps three dictionary-backed element types and exposes their entries as typed properties over
 * the Element base helpers. Sub-elements and arrays are built on first read and cached in
 * protected fields until a setter replaces them or ClearCache drops them. Scalar properties read
 * and write the dictionary directly on each call. Validate walks the entries in a fixed order and
 * calls validation.Start for each entry before reporting problems against it. GetEntryVersion
 * consults the base class first and falls back to a local table only when the base returns zero.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using WebAlvetor.ABCpdf11.Objects;
using WebAlvetor.ABCpdf11.Atoms;

namespace WebAlvetor.ABCpdf11.Elements {
	/// <summary>
	/// Element over a dictionary whose required EntryV holds exactly two non-negative integers,
	/// with optional EntryType and EntryM entries; Assign refuses any atom that is not a DictAtom.
	/// </summary>
	public class MinimumScreenSizeElement : Element {
		/// <summary>
		/// Variable to contain V.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsableAttribute
			(System.Diagnostics.DebuggerBrowsableState.Never)] protected AtomicArrayElement<System.Int32> mEntryV;
		public MinimumScreenSizeElement() {}
		/// <summary>
		/// Wraps an existing atom owned by host and throws ArgumentException when Assign returns
		/// false, for example when the atom is not a dictionary.
		/// </summary>
		public MinimumScreenSizeElement(Atom atom, IndirectObject host) : this() {
			if (!Assign(atom, host)) throw new ArgumentException(am.bkh(-420744256));
		}
		/// <summary>
		/// Attaches to an existing indirect object and throws ArgumentException when Assign returns
		/// false.
		/// </summary>
		public MinimumScreenSizeElement(IndirectObject obj) : this() {
			if (!Assign(obj)) throw new ArgumentException(am.bkh(-420744436));
		}
		/// <summary>
		/// Creates a new object in the same host as relation. Indirect or Direct fixes the Indirect
		/// flag before Create runs, while Default leaves the flag as the parameterless constructor
		/// left it.
		/// </summary>
		public MinimumScreenSizeElement(WebAlvetor.ABCpdf11.Elements.Element relation, WebAlvetor.ABCpdf11.Elements.CreationOptions options = CreationOptions.Default) : this() {
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}
		/// <summary>
		/// Succeeds only when the base accepts the atom and the resulting Atom is a DictAtom, so
		/// the dictionary accessors below can rely on a dictionary.
		/// </summary>
		public override bool Assign(Atom atom, IndirectObject host) {
			return base.Assign(atom, host) && Atom is DictAtom;
		}
		public override object Clone() {
			return Clone<MinimumScreenSizeElement>(this, Indirect);
		}
		/// <summary>
		/// Adds the EntryV key to the base class's required list; Validate reports the same entry
		/// as missing when it is absent.
		/// </summary>
		internal override void GetRequiredEntries(List<System.String> entries) {
			base.GetRequiredEntries(entries);
			entries.AddRange(new string[]{am.bkh(-420746856)});
		}
		/// <summary>
		/// A nonzero base result wins. Otherwise the keys read by EntryType, EntryV and EntryM map
		/// to PDF10, and any other key stays 0.
		/// </summary>
		public override PDFVersion GetEntryVersion(System.String entry) {
			PDFVersion version = base.GetEntryVersion(entry);
			if (version != 0) return version;
			switch (entry) {
				case am.bkh(-420760090): version = PDFVersion.PDF10; break;
				case am.bkh(-420746856): version = PDFVersion.PDF10; break;
				case am.bkh(-420743540): version = PDFVersion.PDF10; break;
			}
			return version;
		}
		/// <summary>
		/// When validation.Start(this) returns false the method returns at once, but the finally
		/// block still clears ValidationContext and calls Finish.
		/// </summary>
		public override void Validate(Validation validation) {
			try {
				if (!validation.Start(this)) return;
				base.Validate(validation);
				// ValidationContext is set only for the span of this call so child arrays can
				// report into it; the outer finally resets it to null.
				ValidationContext = validation;
				// Each Start names the entry that the following reports belong to, so every report
				// must stay after its own Start.
				validation.Start(am.bkh(-420760090));
				System.String eType = EntryType;
				switch (eType) {
					// EntryType may be absent or one fixed name; any other name is reported as an
					// incorrect value.
					case am.bkh(-420793706):
					case null: break;
					default: validation.ReportIncorrectEntryValue(eType); break;
				}
				validation.Start(am.bkh(-420746856));
				IList<System.Int32> eV = EntryV;
				// A missing EntryV is reported. When present, it must hold exactly two items, each
				// at least 0. Example: [640, -1] passes the count check, but -1 is reported.
				if (eV == null) validation.ReportMissingRequiredEntry();
				if (eV != null) {
					int eVCount = eV.Count;
					if (eVCount != (2)) validation.ReportIncorrectNumberOfEntries((2), eVCount);
					try {
						// The array borrows this element's ValidationContext while its items are
						// read. The inner finally unbinds it even if a read throws.
						mEntryV.ValidationContext = ValidationContext;
						for (int eVI = 0; eVI < eVCount; eVI++) {
							int item = eV[eVI];
							if (item < (0)) validation.ReportIncorrectEntryValue(item.ToString());
						}
					} finally {
						mEntryV.ValidationContext = null;
					}
				}
				validation.Start(am.bkh(-420743540));
				System.Int32? eM = EntryM;
			} catch (Exception x) {
				validation.ReportException(this, x);
			} finally {
				ValidationContext = null;
				validation.Finish(this);
			}
		}
		/// <summary>
		/// Variable for minimum_screen_size.
		/// </summary>
		public System.String EntryType {
			get { return GetName(am.bkh(-420760090)); }
			set { SetName(am.bkh(-420760090), value); }
		}
		/// <summary>
		/// Variable for minimum_screen_size.
		/// </summary>
		public IList<System.Int32> EntryV {
			// Built on first read and cached in mEntryV, so later reads return the same list until
			// the setter or ClearCache replaces it.
			get {
				if (mEntryV == null) mEntryV = GetAtomicArrayElement<System.Int32>(am.bkh(-420746856), false, AtomicTypes.Numbers);
				return mEntryV;
			}
			// Passes the current cache to SetAtomicArrayElement and keeps whatever it returns as
			// the new cache.
			set { mEntryV = SetAtomicArrayElement<System.Int32>(am.bkh(-420746856), AtomicTypes.Numbers, mEntryV, value); }
		}
		/// <summary>
		/// Variable for minimum_screen_size.
		/// </summary>
		public System.Nullable<System.Int32> EntryM {
			get { return GetNum(am.bkh(-420743540)); }
			set { SetNum(am.bkh(-420743540), value); }
		}
		/// <summary>
		/// Clear local caches any references they have to other elements.
		/// </summary>
		public override void ClearCache() {
			// After this, the next EntryV read rebuilds the list from the dictionary.
			base.ClearCache();
			mEntryV = null;
		}
	}
}
namespace WebAlvetor.ABCpdf11.Elements {
	/// <summary>
	/// Action element with a required EntryS that must equal one fixed name, an optional
	/// EntryAnnotation that must be indirect, an optional EntryT string and an optional
	/// EntryOperation chosen from four names.
	/// </summary>
	public class MovieActionElement : ActionElement {
		/// <summary>
		/// Variable to contain Annotation.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsableAttribute
			(System.Diagnostics.DebuggerBrowsableState.Never)] protected MovieAnnotationElement mEntryAnnotation;
		public MovieActionElement() {}
		public MovieActionElement(Atom atom, IndirectObject host) : this() {
			if (!Assign(atom, host)) throw new ArgumentException(am.bkh(-420744256));
		}
		public MovieActionElement(IndirectObject obj) : this() {
			if (!Assign(obj)) throw new ArgumentException(am.bkh(-420744436));
		}
		public MovieActionElement(WebAlvetor.ABCpdf11.Elements.Element relation, WebAlvetor.ABCpdf11.Elements.CreationOptions options = CreationOptions.Default) : this() {
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}
		public override object Clone() {
			return Clone<MovieActionElement>(this, Indirect);
		}
		internal override void GetRequiredEntries(List<System.String> entries) {
			base.GetRequiredEntries(entries);
			entries.AddRange(new string[]{am.bkh(-420750033)});
		}
		/// <summary>
		/// A nonzero base result wins. Otherwise the keys for EntryS, EntryAnnotation, EntryT and
		/// EntryOperation map to PDF10, and other keys stay 0.
		/// </summary>
		public override PDFVersion GetEntryVersion(System.String entry) {
			PDFVersion version = base.GetEntryVersion(entry);
			if (version != 0) return version;
			switch (entry) {
				case am.bkh(-420750033): version = PDFVersion.PDF10; break;
				case am.bkh(-420798200): version = PDFVersion.PDF10; break;
				case am.bkh(-420746848): version = PDFVersion.PDF10; break;
				case am.bkh(-420798087): version = PDFVersion.PDF10; break;
			}
			return version;
		}
		public override void Validate(Validation validation) {
			try {
				if (!validation.Start(this)) return;
				base.Validate(validation);
				ValidationContext = validation;
				validation.Start(am.bkh(-420750033));
				System.String eS = EntryS;
				// A missing EntryS is reported here. The null case in the switch then avoids a
				// second, incorrect-value report for the same absence.
				if (eS == null) validation.ReportMissingRequiredEntry();
				switch (eS) {
					case am.bkh(-420743951): break;
					case null: break;
					default: validation.ReportIncorrectEntryValue(eS); break;
				}
				validation.Start(am.bkh(-420798200));
				MovieAnnotationElement eAnnotation = EntryAnnotation;
				if (eAnnotation != null) {
					// A direct dictionary (Ref is null) is reported as not indirect, but it is
					// still validated recursively afterwards.
					if (eAnnotation.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject();
					eAnnotation.Validate(validation);
				}
				validation.Start(am.bkh(-420746848));
				System.String eT = EntryT;
				validation.Start(am.bkh(-420798087));
				System.String eOperation = EntryOperation;
				// EntryOperation may be absent or one of four names; any other value is reported.
				switch (eOperation) {
					case am.bkh(-420798103): break;
					case am.bkh(-420798108): break;
					case am.bkh(-420798125): break;
					case am.bkh(-420798129): break;
					case null: break;
					default: validation.ReportIncorrectEntryValue(eOperation); break;
				}
			} catch (Exception x) {
				validation.ReportException(this, x);
			} finally {
				ValidationContext = null;
				validation.Finish(this);
			}
		}
		/// <summary>
		/// Variable for Movie.
		/// </summary>
		public MovieAnnotationElement EntryAnnotation {
			get {
				// Cached in mEntryAnnotation after the first read until the setter or ClearCache
				// replaces it.
				if (mEntryAnnotation == null) mEntryAnnotation = GetElement<MovieAnnotationElement>(am.bkh(-420798200), true, null);
				return mEntryAnnotation;
			}
			set { mEntryAnnotation = SetElement<MovieAnnotationElement>(am.bkh(-420798200), true, null, value); }
		}
		/// <summary>
		/// Variable for Movie.
		/// </summary>
		public System.String EntryT {
			get { return GetString(am.bkh(-420746848)); }
			set { SetString(am.bkh(-420746848), value); }
		}
		/// <summary>
		/// Variable for Movie.
		/// </summary>
		public System.String EntryOperation {
			get { return GetName(am.bkh(-420798087)); }
			set { SetName(am.bkh(-420798087), value); }
		}
		/// <summary>
		/// Clear local caches any references they have to other elements.
		/// </summary>
		public override void ClearCache() {
			base.ClearCache();
			// The next EntryAnnotation read rebuilds the element from the dictionary.
			mEntryAnnotation = null;
		}
	}
}
namespace WebAlvetor.ABCpdf11.Elements {
	/// <summary>
	/// Dictionary-only element holding playback entries: EntryStart and EntryDuration as a number,
	/// string or array; EntryRate; EntryVolume in 0..1; EntryShowControls; EntryMode from four
	/// names; EntrySynchronous; EntryFWScale as two integers of at least 1; and EntryFWPosition as
	/// two reals in 0..1.
	/// </summary>
	public class MovieActivationElement : Element {
		/// <summary>
		/// Variable to contain Start.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsableAttribute
			(System.Diagnostics.DebuggerBrowsableState.Never)] protected Element mEntryStart;
		/// <summary>
		/// Variable to contain Duration.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsableAttribute
			(System.Diagnostics.DebuggerBrowsableState.Never)] protected Element mEntryDuration;
		/// <summary>
		/// Variable to contain FWScale.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsableAttribute
			(System.Diagnostics.DebuggerBrowsableState.Never)] protected AtomicArrayElement<System.Int32> mEntryFWScale;
		/// <summary>
		/// Variable to contain FWPosition.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsableAttribute
			(System.Diagnostics.DebuggerBrowsableState.Never)] protected AtomicArrayElement<System.Double> mEntryFWPosition;
		public MovieActivationElement() {}
		public MovieActivationElement(Atom atom, IndirectObject host) : this() {
			if (!Assign(atom, host)) throw new ArgumentException(am.bkh(-420744256));
		}
		public MovieActivationElement(IndirectObject obj) : this() {
			if (!Assign(obj)) throw new ArgumentException(am.bkh(-420744436));
		}
		public MovieActivationElement(WebAlvetor.ABCpdf11.Elements.Element relation, WebAlvetor.ABCpdf11.Elements.CreationOptions options = CreationOptions.Default) : this() {
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}
		public override bool Assign(Atom atom, IndirectObject host) {
			return base.Assign(atom, host) && Atom is DictAtom;
		}
		public override object Clone() {
			return Clone<MovieActivationElement>(this, Indirect);
		}
		/// <summary>
		/// A nonzero base result is returned as is. Every other key gets PDF17Obsolescent added: a
		/// listed key yields PDF10 with the flag, and an unlisted key yields just the flag.
		/// </summary>
		public override PDFVersion GetEntryVersion(System.String entry) {
			PDFVersion version = base.GetEntryVersion(entry);
			if (version != 0) return version;
			switch (entry) {
				case am.bkh(-420791230): version = PDFVersion.PDF10; break;
				case am.bkh(-420797768): version = PDFVersion.PDF10; break;
				case am.bkh(-420797781): version = PDFVersion.PDF10; break;
				case am.bkh(-420797795): version = PDFVersion.PDF10; break;
				case am.bkh(-420797810): version = PDFVersion.PDF10; break;
				case am.bkh(-420797786): version = PDFVersion.PDF10; break;
				case am.bkh(-420797699): version = PDFVersion.PDF10; break;
				case am.bkh(-420797725): version = PDFVersion.PDF10; break;
				case am.bkh(-420797731): version = PDFVersion.PDF10; break;
			}
			return version | PDFVersion.PDF17Obsolescent;
		}
		public override void Validate(Validation validation) {
			try {
				if (!validation.Start(this)) return;
				base.Validate(validation);
				ValidationContext = validation;
				validation.Start(am.bkh(-420791230));
				Element eStart = EntryStart;
				// EntryStart can take three forms, so each form is tested separately. A numeric
				// start below 0 is reported (for example -5), and an array has each non-null item
				// validated in turn.
				if (eStart != null && eStart.Atom is NumAtom) {
					System.Int32? vi = ((NumAtom)eStart.Atom).Num;
					if (vi != null) {
						if (vi < (0)) validation.ReportIncorrectEntryValue(vi.ToString());
					}
				}
				if (eStart != null && eStart.Atom is StringAtom) {
					System.String vs = ((StringAtom)eStart.Atom).Text;
				}
				// Arrays are recognised by the generic type definition ArrayElement<> rather than
				// by atom type, matching what the EntryStart getter builds for an array.
				if (eStart != null && eStart.GetType().IsGenericType && eStart.GetType().GetGenericTypeDefinition() == typeof(ArrayElement<>)) {
					IList<Element> vl = eStart as IList<Element>;
					if (vl != null) {
						int vlCount = vl.Count;
						for (int vlI = 0; vlI < vlCount; vlI++) {
							Element item = vl[vlI];
							if (item != null) item.Validate(validation);
						}
					}
				}
				validation.Start(am.bkh(-420797768));
				Element eDuration = EntryDuration;
				if (eDuration != null && eDuration.Atom is NumAtom) {
					System.Int32? vi = ((NumAtom)eDuration.Atom).Num;
				}
				if (eDuration != null && eDuration.Atom is StringAtom) {
					System.String vs = ((StringAtom)eDuration.Atom).Text;
				}
				if (eDuration != null && eDuration.GetType().IsGenericType && eDuration.GetType().GetGenericTypeDefinition() == typeof(ArrayElement<>)) {
					IList<Element> vl = eDuration as IList<Element>;
					if (vl != null) {
						int vlCount = vl.Count;
						for (int vlI = 0; vlI < vlCount; vlI++) {
							Element item = vl[vlI];
							if (item != null) item.Validate(validation);
						}
					}
				}
				validation.Start(am.bkh(-420797781));
				System.Double? eRate = EntryRate;
				validation.Start(am.bkh(-420797795));
				System.Double? eVolume = EntryVolume;
				// A present volume must lie within 0.0 to 1.0 inclusive. For example, 1.5 and -0.1
				// are each reported once, and no single value can trigger both checks.
				if (eVolume != null) {
					if (eVolume < (0.0)) validation.ReportIncorrectEntryValue(eVolume.ToString());
					if (eVolume > (1.0)) validation.ReportIncorrectEntryValue(eVolume.ToString());
				}
				validation.Start(am.bkh(-420797810));
				System.Boolean? eShowControls = EntryShowControls;
				validation.Start(am.bkh(-420797786));
				System.String eMode = EntryMode;
				// EntryMode may be absent or one of four names; any other value is reported.
				switch (eMode) {
					case am.bkh(-420797758): break;
					case am.bkh(-420797895): break;
					case am.bkh(-420797900): break;
					case am.bkh(-420797919): break;
					case null: break;
					default: validation.ReportIncorrectEntryValue(eMode); break;
				}
				validation.Start(am.bkh(-420797699));
				System.Boolean? eSynchronous = EntrySynchronous;
				validation.Start(am.bkh(-420797725));
				IList<System.Int32> eFWScale = EntryFWScale;
				// Exactly two items are expected, each at least 1. The loop still checks every
				// item after a count report: [2, 0, 3] reports the count and then 0.
				if (eFWScale != null) {
					int eFWScaleCount = eFWScale.Count;
					if (eFWScaleCount != (2)) validation.ReportIncorrectNumberOfEntries((2), eFWScaleCount);
					try {
						mEntryFWScale.ValidationContext = ValidationContext;
						for (int eFWScaleI = 0; eFWScaleI < eFWScaleCount; eFWScaleI++) {
							int item = eFWScale[eFWScaleI];
							if (item < (1)) validation.ReportIncorrectEntryValue(item.ToString());
						}
					} finally {
						mEntryFWScale.ValidationContext = null;
					}
				}
				validation.Start(am.bkh(-420797731));
				IList<System.Double> eFWPosition = EntryFWPosition;
				// Exactly two reals are expected, each within 0.0 to 1.0 inclusive. For example,
				// [0.5, 1.2] reports only 1.2.
				if (eFWPosition != null) {
					int eFWPositionCount = eFWPosition.Count;
					if (eFWPositionCount != (2)) validation.ReportIncorrectNumberOfEntries((2), eFWPositionCount);
					try {
						mEntryFWPosition.ValidationContext = ValidationContext;
						for (int eFWPositionI = 0; eFWPositionI < eFWPositionCount; eFWPositionI++) {
							double item = eFWPosition[eFWPositionI];
							if (item < (0.0)) validation.ReportIncorrectEntryValue(item.ToString());
							if (item > (1.0)) validation.ReportIncorrectEntryValue(item.ToString());
						}
					} finally {
						mEntryFWPosition.ValidationContext = null;
					}
				}
			} catch (Exception x) {
				validation.ReportException(this, x);
			} finally {
				ValidationContext = null;
				validation.Finish(this);
			}
		}
		static class FactoryCache {
			public static WebAlvetor.ABCpdf11.Elements.Element.Factory Value;
		}
		/// <summary>
		/// Variable for MovieActivation.
		/// </summary>
		public Element EntryStart {
			// Resolves the raw atom through Host only to pick its form. A number or string is
			// wrapped over the unresolved atom, and an array goes through GetArrayElement with the
			// autodetect factory. An absent entry or any other form leaves the cache null, so the
			// lookup is repeated on the next read.
			get {
				if (mEntryStart == null) {
					Atom atom = DictAtom[am.bkh(-420791230)];
					Atom atom2 = Host.Resolve(atom);
					if (atom2 != null) {
						if (atom2 is NumAtom) mEntryStart = new Element(atom, Host);
						else if (atom2 is StringAtom) mEntryStart = new Element(atom, Host);
						else if (atom2 is ArrayAtom) mEntryStart = GetArrayElement<Element>(am.bkh(-420791230), false, false, false, ElementFactories.AutodetectFactory);
					}
				}
				return mEntryStart;
			}
			// Numbers and strings are stored as single elements through the autodetect factory.
			// Any other non-null value is passed to SetArrayElement cast with as, so a value that
			// is not an ArrayElement<Element> arrives there as null. A null value is passed to
			// SetElement as null.
			set {
				if (value != null && value.Atom is NumAtom) {
					mEntryStart = SetElement<Element>(am.bkh(-420791230), false, ElementFactories.AutodetectFactory, value);
				} else if (value != null && value.Atom is StringAtom) {
					mEntryStart = SetElement<Element>(am.bkh(-420791230), false, ElementFactories.AutodetectFactory, value);
				} else if (value != null) {
					mEntryStart = SetArrayElement<Element>(am.bkh(-420791230), false, false, false, ElementFactories.AutodetectFactory, value as ArrayElement<Element>);
				} else mEntryStart = SetElement<Element>(am.bkh(-420791230), false, null, null);
			}
		}
		/// <summary>
		/// Variable for MovieActivation.
		/// </summary>
		public Element EntryDuration {
			// Same three-way dispatch as EntryStart, applied to the EntryDuration entry.
			get {
				if (mEntryDuration == null) {
					Atom atom = DictAtom[am.bkh(-420797768)];
					Atom atom2 = Host.Resolve(atom);
					if (atom2 != null) {
						if (atom2 is NumAtom) mEntryDuration = new Element(atom, Host);
						else if (atom2 is StringAtom) mEntryDuration = new Element(atom, Host);
						else if (atom2 is ArrayAtom) mEntryDuration = GetArrayElement<Element>(am.bkh(-420797768), false, false, false, ElementFactories.AutodetectFactory);
					}
				}
				return mEntryDuration;
			}
			// Same rules as the EntryStart setter, applied to the EntryDuration entry.
			set {
				if (value != null && value.Atom is NumAtom) {
					mEntryDuration = SetElement<Element>(am.bkh(-420797768), false, ElementFactories.AutodetectFactory, value);
				} else if (value != null && value.Atom is StringAtom) {
					mEntryDuration = SetElement<Element>(am.bkh(-420797768), false, ElementFactories.AutodetectFactory, value);
				} else if (value != null) {
					mEntryDuration = SetArrayElement<Element>(am.bkh(-420797768), false, false, false, ElementFactories.AutodetectFactory, value as ArrayElement<Element>);
				} else mEntryDuration = SetElement<Element>(am.bkh(-420797768), false, null, null);
			}
		}
		/// <summary>
		/// Variable for MovieActivation.
		/// </summary>
		public System.Nullable<System.Double> EntryRate {
			get { return GetReal(am.bkh(-420797781)); }
			set { SetReal(am.bkh(-420797781), value); }
		}
		/// <summary>
		/// Variable for MovieActivation.
		/// </summary>
		public System.Nullable<System.Double> EntryVolume {
			get { return GetReal(am.bkh(-420797795)); }
			set { SetReal(am.bkh(-420797795), value); }
		}
		/// <summary>
		/// Variable for MovieActivation.
		/// </summary>
		public System.Nullable<System.Boolean> EntryShowControls {
			get { return GetBool(am.bkh(-420797810)); }
			set { SetBool(am.bkh(-420797810), value); }
		}
		/// <summary>
		/// Variable for MovieActivation.
		/// </summary>
		public System.String EntryMode {
			get { return GetName(am.bkh(-420797786)); }
			set { SetName(am.bkh(-420797786), value); }
		}
		/// <summary>
		/// Variable for MovieActivation.
		/// </summary>
		public System.Nullable<System.Boolean> EntrySynchronous {
			get { return GetBool(am.bkh(-420797699)); }
			set { SetBool(am.bkh(-420797699), value); }
		}
		/// <summary>
		/// Variable for MovieActivation.
		/// </summary>
		public IList<System.Int32> EntryFWScale {
			get {
				// Cached in mEntryFWScale after the first read; the setter below hands this cache
				// to SetAtomicArrayElement and keeps its result.
				if (mEntryFWScale == null) mEntryFWScale = GetAtomicArrayElement<System.Int32>(am.bkh(-420797725), false, AtomicTypes.Numbers);
				return mEntryFWScale;
			}
			set { mEntryFWScale = SetAtomicArrayElement<System.Int32>(am.bkh(-420797725), AtomicTypes.Numbers, mEntryFWScale, value); }
		}
		/// <summary>
		/// Variable for MovieActivation.
		/// </summary>
		public IList<System.Double> EntryFWPosition {
			get {
				// Cached in mEntryFWPosition in the same way as EntryFWScale, but read as doubles.
				if (mEntryFWPosition == null) mEntryFWPosition = GetAtomicArrayElement<System.Double>(am.bkh(-420797731), false, AtomicTypes.Numbers);
				return mEntryFWPosition;
			}
			set { mEntryFWPosition = SetAtomicArrayElement<System.Double>(am.bkh(-420797731), AtomicTypes.Numbers, mEntryFWPosition, value); }
		}
		/// <summary>
		/// Clear local caches any references they have to other elements.
		/// </summary>
		public override void ClearCache() {
			// Drops all four cached sub-elements so the next reads rebuild them. The scalar
			// entries read the dictionary on every access and keep no cache.
			base.ClearCache();
			mEntryStart = null;
			mEntryDuration = null;
			mEntryFWScale = null;
			mEntryFWPosition = null;
		}
	}
}
