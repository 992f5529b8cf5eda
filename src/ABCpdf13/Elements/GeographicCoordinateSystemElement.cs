using System;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Graphing.Objects;
using WebAlvetor.ABCpdf13.Objects;

namespace WebAlvetor.ABCpdf13.Elements {
	///<summary>
	///Geographic Coordinate System as described in Part 8.9.6 of the PDF Reference.
	///</summary>
	public class GeographicCoordinateSystemElement : Element {
		#region Initialization
		///<summary>
		///Constructs an empty GeographicCoordinateSystemElement.
		///</summary>
		public GeographicCoordinateSystemElement() {
		}
		///<summary>
		///Constructs a GeographicCoordinateSystemElement from the given Atom.
		///</summary>
		///<param name="atom">The Atom to wrap.</param>
		///<param name="host">The host of the Atom.</param>
		///<exception cref="ArgumentException">Thrown if the Atom have cannot be interpreted as an Element of this type.</exception>
		public GeographicCoordinateSystemElement(Atom atom, WebAlvetor.ABCpdf13.Objects.IndirectObject host): this() {
			if (!Assign(atom, host))
				throw new ArgumentException("atom");
		}
		///<summary>
		///Constructs a GeographicCoordinateSystemElement from the given indirect object.
		///</summary>
		///<param name="obj">The indirect object to wrap.</param>
		///<exception cref="ArgumentException">Thrown if the object cannot be interpreted as an Element of this type.</exception>
		public GeographicCoordinateSystemElement(WebAlvetor.ABCpdf13.Objects.IndirectObject obj): this() {
			if (!Assign(obj))
				throw new ArgumentException("obj");
		}
		///<summary>
		///Constructs a GeographicCoordinateSystemElement from scratch.
		///</summary>
		///<param name="relation">The object to host the new element.</param>
		///<param name="options">Describes where the Atom will be created.</param>
		public GeographicCoordinateSystemElement(Element relation, CreationOptions options = CreationOptions.Default): this() {
			// Only the explicit Indirect and Direct options change Indirect; Default leaves the
			// base setting in place.
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			// Indirect is settled before Create so that the new atom is created in the chosen
			// place.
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
			// Base assignment runs first, so the dictionary test looks at the atom just assigned;
			// any other atom type makes this return false.
			return base.Assign(atom, host) && Atom is WebAlvetor.ABCpdf13.Atoms.DictAtom;
		}
		#endregion

		///<summary>
		///Creates a clone of this element.
		///</summary>
		///<returns>A copy of the Element.</returns>
		public override object Clone() {
			return Clone<GeographicCoordinateSystemElement>(this, Indirect);
		}

		internal override void GetRequiredEntries(System.Collections.Generic.List<string> entries) {
			base.GetRequiredEntries(entries);
			// Only Type is required here; EPSG and WKT are both optional.
			entries.AddRange(new string[] {Constants.Type});
		}

		///<summary>
		///Gets the minimum PDF version for entry.
		///</summary>
		///<param name="entry">The entry to check.</param>
		///<returns>The version for the entry, or zero if not recognised.</returns>
		public override PDFVersion GetEntryVersion(string entry) {
			PDFVersion ret = base.GetEntryVersion(entry);
			// Recognised base entries keep the base version; all three entries here need the PDF
			// 1.7 Extension Level 3 version.
			if (ret != PDFVersion.None) return ret;
			if (entry == Constants.Type) return PDFVersion.PDF17Extension3;
			if (entry == Constants.EPSG) return PDFVersion.PDF17Extension3;
			if (entry == Constants.WKT) return PDFVersion.PDF17Extension3;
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
				validation.Start(Constants.Type);
				string tagged = EntryType;
				// A missing Type is reported once as missing; the next check skips null so that it
				// is not also reported as an incorrect value.
				if (tagged == null) validation.ReportMissingRequiredEntry();
				// A present Type must be GEOGCS; any other name is reported as an incorrect value.
				if (!(tagged == Constants.GEOGCS || tagged == null)) validation.ReportIncorrectEntryValue(tagged);
				validation.Start(Constants.EPSG);
				// EPSG and WKT are read only so that the getters report wrongly typed values; no
				// rule links the two.
				var eEPSG = EntryEPSG;
				validation.Start(Constants.WKT);
				var eWKT = EntryWKT;
			} catch (Exception e) {
				validation.ReportException(this, e);
			} finally {
				// The context is always cleared and Finish is always called, even after an early
				// return or an exception.
				ValidationContext = null;
				validation.Finish(this);
			}
		}

		#region Properties
		///<summary>
		///Gets or sets Type (required) as described in Adobe Reference, Part 8.9.6, Table 3.6.
		///</summary>
		///<remarks>
		///<para> An exception may be thrown if there is not enough memory to construct the string. </para>
		///</remarks>
		public string EntryType {
			get {
				return GetName(Constants.Type);
			}
			set {
				SetName(Constants.Type, value);
			}
		}
		///<summary>
		///Gets or sets EPSG (optional) as described in Adobe Reference, Part 8.9.6, Table 3.6.
		///</summary>
		public int? EntryEPSG {
			get {
				return GetNum(Constants.EPSG);
			}
			set {
				SetNum(Constants.EPSG, value);
			}
		}
		///<summary>
		///Gets or sets WKT (optional) as described in Adobe Reference, Part 8.9.6, Table 3.6.
		///</summary>
		///<remarks>
		///<para> An exception may be thrown if there is not enough memory to construct the string. </para>
		///</remarks>
		public string EntryWKT {
			get {
				return GetString(Constants.WKT);
			}
			set {
				SetString(Constants.WKT, value);
			}
		}
		#endregion

		///<summary>
		///Clears cached Elements, which may have been invalidated by operations on the host Doc.
		///</summary>
		public override void ClearCache() {
			// This element caches no wrappers of its own, so only the base cache is cleared.
			base.ClearCache();
		}
	}
}
