using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;

namespace WebAlvetor.ABCpdf11.Elements { 


 /// <summary>
 /// Typed view of a projected coordinate system dictionary. Unlike the annotation views, it keeps
 /// the base class's default for Indirect.
 /// </summary>
 public class ProjectedCoordinateSystemElement : Element {

		#region Constructors
		public ProjectedCoordinateSystemElement() {
		}

		public ProjectedCoordinateSystemElement(Atom atom, IndirectObject host)
			: this() {
			if (!Assign(atom, host)) {
				throw new ArgumentException("Invalid element dictionary");
			}
		}

		public ProjectedCoordinateSystemElement(IndirectObject obj)
			: this() {
			if (!Assign(obj)) {
				throw new ArgumentException("Invalid element indirect object");
			}
		}

		public ProjectedCoordinateSystemElement(Element relation, CreationOptions options = CreationOptions.Default)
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
		/// <summary>
		/// Assignment also fails when the atom is not a dictionary, so the atom-based constructors
		/// throw for arrays or scalars.
		/// </summary>
		public override bool Assign(Atom atom, IndirectObject host) {
			return base.Assign(atom, host) && Atom is DictAtom;
		}
		internal override void GetRequiredEntries(List<string> entries) {
			base.GetRequiredEntries(entries);
			entries.AddRange(new string[] { "Type" });
		}

		public override PDFVersion GetEntryVersion(string entry) {
			PDFVersion result = base.GetEntryVersion(entry);
			if (result != PDFVersion.Unknown) {
				return result;
			}
			switch (entry) {
				// Every entry here first appears in extension level 3 of PDF 1.7.
				case "Type": return PDFVersion.PDF17Extension3;
				case "EPSG": return PDFVersion.PDF17Extension3;
				case "WKT": return PDFVersion.PDF17Extension3;
				default: return PDFVersion.Unknown;
			}
		}

		public override void Validate(Validation validation) {
			try {
				if (!validation.Start(this)) {
					return;
				}
				base.Validate(validation);
				var context = ValidationContext = validation;

				validation.Start("Type");
				var entryType = EntryType;
				if (entryType == null) {
					validation.ReportMissingRequiredEntry();
				}
				switch (entryType) {
					case "ProjCS": break;
					default:
						if (entryType!=null)
						validation.ReportIncorrectEntryValue(entryType);
						break;
				}

				// EPSG and WKT are optional and read only so that conversion errors are reported;
				// neither value is checked further, and both may be present together.
				validation.Start("EPSG");
				var entryEPSG = EntryEPSG;
				validation.Start("WKT");
				var entryWKT = EntryWKT;
			}
			catch (Exception ex) {
				validation.ReportException(this, ex);
			}
			finally {
				ValidationContext = null;
				validation.Finish(this);
			}
		}

		#region Entries
		/// <summary>
		/// (Required) Identifier of the object type to which this dictionary shall apply; must be ProjCS for a projected coordinate system dictionary.
		/// </summary>
		public string EntryType {
			get {
				return GetName("Type");
			}
			set {
				SetName("Type", value);
			}
		}

		/// <summary>
		/// (Optional) An integer representing the PROJCS number of the projected coordinate system in the EPSG registry (see the Bibliography).
		/// </summary>
		public int? EntryEPSG {
			get {
				// Returns null when EPSG is absent, which validation does not treat as an error.
				return GetNum("EPSG");
			}
			set {
				SetNum("EPSG", value);
			}
		}

		/// <summary>
		/// (Optional) A text string specifying the projected coordinate system WKT encoding of this coordinate system. (See Coordinate Transformation Services: Well Known Text Representation of Coordinate Reference Systems in the Bibliography.) If a value for EPSG or WKT is specified and a valid compatible coordinate system is found (perhaps via an implementation-specific human assisted process), the system shall use that coordinate system, in which case the GS and PCM entries are not needed.
		/// </summary>
		public string EntryWKT {
			get {
				return GetString("WKT");
			}
			set {
				SetString("WKT", value);
			}
		}
		#endregion

		#endregion

		#region Internal
		public override void ClearCache() {
			base.ClearCache();
		}
		#endregion
	}
}
