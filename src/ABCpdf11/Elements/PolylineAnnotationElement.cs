using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;

namespace WebAlvetor.ABCpdf11.Elements { 


 /// <summary>
 /// Typed view of a polyline annotation dictionary. Each dictionary-valued or array entry is read
 /// lazily into a cached field, so ClearCache must reset every one of those fields.
 /// </summary>
 public class PolylineAnnotationElement : MarkupAnnotationElement {

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryVertices; // N
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<string> mEntryLE; // N
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected BorderStyleElement mEntryBS; // N
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryIC; // N
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Element mEntryBE; // N
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected MeasureElement mEntryMeasure; // N
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<Element> mEntryPath; // N
		#region Constructors
		public PolylineAnnotationElement() {
			// Annotations default to indirect objects; the relation constructor can override this
			// through CreationOptions.
			Indirect = true;
		}

		public PolylineAnnotationElement(Atom atom, IndirectObject host)
			: this() {
			if (!Assign(atom, host)) {
				throw new ArgumentException("Invalid element dictionary");
			}
		}

		public PolylineAnnotationElement(IndirectObject obj)
			: this() {
			if (!Assign(obj)) {
				throw new ArgumentException("Invalid element indirect object");
			}
		}

		/// <summary>
		/// Only Indirect and Direct change the default; any other option keeps the indirect default
		/// set by the parameterless constructor.
		/// </summary>
		public PolylineAnnotationElement(Element relation, CreationOptions options = CreationOptions.Default)
			: this() {
			if (options == CreationOptions.Indirect) {
				Indirect = true;
			}
			if (options == CreationOptions.Direct) {
				Indirect = false;
			}
			Create(relation.Host);
		}
		#endregion

		#region Dispose
		#endregion

		#region Clone
		/// <summary>
		/// Returns a deep copy of this object.
		/// </summary>
		/// <returns>A new object that is a copy of this instance</returns>
		public override object Clone() {
			return Clone(this, Indirect);
		}
		#endregion

		#region Shared
		internal override void GetRequiredEntries(List<string> entries) {
			base.GetRequiredEntries(entries);
			entries.AddRange(new string[] { "Subtype", "Vertices" });
		}

		/// <summary>
		/// Entries known to the base class take its version first, so only polyline-specific keys
		/// reach the switch below.
		/// </summary>
		public override PDFVersion GetEntryVersion(string entry) {
			PDFVersion result = base.GetEntryVersion(entry);
			if (result != PDFVersion.Unknown) {
				return result;
			}
			switch (entry) {
				case "Subtype": return PDFVersion.PDF10;
				case "Vertices": return PDFVersion.PDF10;
				case "LE": return PDFVersion.PDF10;
				case "BS": return PDFVersion.PDF10;
				case "IC": return PDFVersion.PDF14;
				case "BE": return PDFVersion.PDF10;
				// IT has no cached field because it is read straight from the dictionary as a
				// name.
				case "IT": return PDFVersion.PDF16;
				case "Measure": return PDFVersion.PDF17;
				case "Path": return PDFVersion.PDF20;
				default: return PDFVersion.Unknown;
			}
		}

		/// <summary>
		/// Validation runs only if Start accepts this element, which lets a repeated visit be
		/// skipped. Any exception is reported rather than thrown, and Finish always runs so the
		/// validator's state is unwound.
		/// </summary>
		public override void Validate(Validation validation) {
			try {
				if (!validation.Start(this)) {
					return;
				}
				base.Validate(validation);
				var context = ValidationContext = validation;

				validation.Start("Subtype");
				var entrySubtype = EntrySubtype;
				if (entrySubtype == null) {
					validation.ReportMissingRequiredEntry();
				}
				// A null Subtype was already reported as missing, so the default branch reports a
				// wrong value only when one is present.
				switch (entrySubtype) {
					case "PolyLine": break;
					default:
						if (entrySubtype!=null)
						validation.ReportIncorrectEntryValue(entrySubtype);
						break;
				}

				validation.Start("Vertices");
				var entryVertices = EntryVertices;
				if (entryVertices == null) {
					validation.ReportMissingRequiredEntry();
				}
				if (entryVertices != null) {
					// The loop only reads each vertex, so a value that fails number conversion
					// surfaces through the array's validation context while it is set. No check is
					// made here on an even count of coordinates.
					var c8 = entryVertices.Count;
					try {
						mEntryVertices.ValidationContext = context;
						for (var i = 0; i < c8; i++) {
							var tv4 = entryVertices[i];
						}
					}
					finally {
						mEntryVertices.ValidationContext = null;
					}
				}

				validation.Start("LE");
				var entryLE = EntryLE;
				if (entryLE != null) {
					var c9 = entryLE.Count;
					// LE must hold exactly two names, one for each end of the line. The count is
					// reported, but each name is still checked.
					if (c9 != 2) {
						validation.ReportIncorrectNumberOfEntries(2, c9);
					}
					try {
						mEntryLE.ValidationContext = context;
						for (var i = 0; i < c9; i++) {
							var v10 = entryLE[i];
						switch (v10) {
							case "Square": break;
							case "Circle": break;
							case "Diamond": break;
							case "OpenArrow": break;
							case "ClosedArrow": break;
							case "None": break;
							case "Butt": break;
							case "ROpenArrow": break;
							case "RClosedArrow": break;
							case "Slash": break;
							default:
								if (v10!=null)
								validation.ReportIncorrectEntryValue(v10);
								break;
							}
						}
					}
					finally {
						mEntryLE.ValidationContext = null;
					}
				}
				validation.Start("BS");
				var entryBS = EntryBS;
				if (entryBS!=null) {
					entryBS.Validate(validation);
				}
				validation.Start("IC");
				var entryIC = EntryIC;
				if (entryIC != null) {
					// Each component is checked against 0 to 1 independently, so a value such as
					// 1.5 produces one report. The array length itself is not checked here.
					var c12 = entryIC.Count;
					try {
						mEntryIC.ValidationContext = context;
						for (var i = 0; i < c12; i++) {
							var v13 = entryIC[i];
							if (v13 < 0) {
							validation.ReportIncorrectEntryValue(v13.ToString());
							}
							if (v13 > 1) {
							validation.ReportIncorrectEntryValue(v13.ToString());
							}
						}
					}
					finally {
						mEntryIC.ValidationContext = null;
					}
				}
				validation.Start("BE");
				var entryBE = EntryBE;
				if (entryBE!=null) {
					entryBE.Validate(validation);
				}
				validation.Start("IT");
				var entryIT = EntryIT;
				// IT is optional; null falls through the default branch without a report.
				switch (entryIT) {
					case "PolyLineDimension": break;
					case "PolygonDimension": break;
					case "PolygonCloud": break;
					default:
						if (entryIT!=null)
						validation.ReportIncorrectEntryValue(entryIT);
						break;
				}

				validation.Start("Measure");
				var entryMeasure = EntryMeasure;
				if (entryMeasure!=null) {
					entryMeasure.Validate(validation);
				}
				validation.Start("Path");
				var entryPath = EntryPath;
				if (entryPath != null) {
					// Null items in Path are skipped; every other item validates itself against
					// the same validator.
					var c15 = entryPath.Count;
					try {
						mEntryPath.ValidationContext = context;
						for (var i = 0; i < c15; i++) {
							var e16 = entryPath[i];
							if (e16 != null) {
								e16.Validate(validation);
							}
						}
					}
					finally {
						mEntryPath.ValidationContext = null;
					}
				}
			}
			catch (Exception ex) {
				validation.ReportException(this, ex);
			}
			finally {
				// The context is cleared even after an exception so later reads through the
				// entries do not report into a finished validation.
				ValidationContext = null;
				validation.Finish(this);
			}
		}

		#region Entries
		/// <summary>
		/// (Required) An array of numbers specifying the alternating horizontal and vertical coordinates, respectively, of each vertex, in default user space.
		/// </summary>
		public IList<double> EntryVertices {
			get {
				if (mEntryVertices==null) {
					mEntryVertices = GetAtomicArrayElement<double>("Vertices", false, AtomicTypes.Numbers);
				}
				return mEntryVertices;
			}
			set {
				mEntryVertices=SetAtomicArrayElement<double>("Vertices", AtomicTypes.Numbers, mEntryVertices, value);
			}
		}

		/// <summary>
		/// (Optional; PDF 1.4 if L is a polyline) An array of two names specifying the line ending styles that shall be used in drawing the line. The first and second elements of the array shall specify the line ending styles for the endpoints defined, respectively, by the first and last pairs of coordinates in the Vertices array.
		/// </summary>
		public IList<string> EntryLE {
			get {
				if (mEntryLE==null) {
					mEntryLE = GetAtomicArrayElement<string>("LE", false, AtomicTypes.Names);
				}
				return mEntryLE;
			}
			set {
				mEntryLE=SetAtomicArrayElement<string>("LE", AtomicTypes.Names, mEntryLE, value);
			}
		}

		/// <summary>
		/// (Optional) A border style dictionary (see Table 168) specifying the line width and dash pattern that shall be used in drawing the line.
		/// </summary>
		public BorderStyleElement EntryBS {
			get {
				if (mEntryBS==null) {
					mEntryBS = GetElement<BorderStyleElement>("BS", false, null);
				}
				return mEntryBS;
			}
			set {
				mEntryBS=SetElement("BS", false, null, value);
			}
		}

		/// <summary>
		/// (Optional; PDF 1.4) An array of three numbers in the range 0.0 to 1.0 specifying the components, in the DeviceRGB colour space, of the interior colour with which to fill the annotation’s line endings. The colour array's length shall be 3; therefore, CMYK and grayscale colours cannot be used.
		/// </summary>
		public IList<double> EntryIC {
			get {
				if (mEntryIC==null) {
					mEntryIC = GetAtomicArrayElement<double>("IC", false, AtomicTypes.Numbers);
				}
				return mEntryIC;
			}
			set {
				mEntryIC=SetAtomicArrayElement<double>("IC", AtomicTypes.Numbers, mEntryIC, value);
			}
		}

		/// <summary>
		/// (Optional) A border effect dictionary specifying an effect that shall be applied to the border of the annotation.
		/// </summary>
		public Element EntryBE {
			get {
				if (mEntryBE==null) {
					mEntryBE = GetElement<Element>("BE", false, null);
				}
				return mEntryBE;
			}
			set {
				mEntryBE=SetElement("BE", false, null, value);
			}
		}

		/// <summary>
		/// (Optional; PDF 1.6) A name describing the intent of the polyline annotation. If the annotation intent is not known, the annotation's IT entry should be absent.
		/// </summary>
		public string EntryIT {
			get {
				return GetName("IT");
			}
			set {
				SetName("IT", value);
			}
		}

		/// <summary>
		/// (Optional; PDF 1.7) A measure dictionary (see Table 261) that shall specify the scale and units that apply to the line annotation.
		/// </summary>
		public MeasureElement EntryMeasure {
			get {
				if (mEntryMeasure==null) {
					mEntryMeasure = GetElement<MeasureElement>("Measure", false, ElementFactories.MeasureElementFactory);
				}
				return mEntryMeasure;
			}
			set {
				mEntryMeasure=SetElement("Measure", false, ElementFactories.MeasureElementFactory, value);
			}
		}

		/// <summary>
		/// (Optional; PDF 2.0) An array of arrays, each representing a subpath of the cloud's centerline.  Each subpath is in turn an array of at least two points, each point expressed as an (x, y) pair of numbers.  The Path entry shall override the Vertices entry. Each subarray shall be closed implicitly by connecting the last point to the first.
		/// </summary>
		public ArrayElement<Element> EntryPath {
			get {
				if (mEntryPath==null) {
					// Items are built by autodetection because each subpath is an array, not a
					// typed dictionary.
					mEntryPath = GetArrayElement<Element>("Path", false, false, false, ElementFactories.AutodetectFactory);
				}
				return mEntryPath;
			}
			set {
				mEntryPath=SetArrayElement("Path", false, false, false, ElementFactories.AutodetectFactory, value);
			}
		}
		#endregion

		#endregion

		#region Internal
		/// <summary>
		/// Dropping the cached views forces the next property read to rebuild them from the
		/// underlying dictionary.
		/// </summary>
		public override void ClearCache() {
			base.ClearCache();
			mEntryVertices = null;
			mEntryLE = null;
			mEntryBS = null;
			mEntryIC = null;
			mEntryBE = null;
			mEntryMeasure = null;
			mEntryPath = null;
		}
		#endregion
	}
}
