using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;

namespace WebAlvetor.ABCpdf13.Elements {
	/// <summary>
	/// Representation of a PDF link annotation.   
	/// </summary>
	public class LinkAnnotationElement : AnnotationElement {
		/// <summary>
		/// An optional action to be performed when the link annotation is activated.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ActionElement mEntryA;
		/// <summary>
		/// An optional destination to be displayed when the annotation is activated.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Element mEntryDest;
		/// <summary>
		/// A URI action to be performed when the link is activated.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected UriActionElement mEntryPA;
		/// <summary>
		/// An optional array of eight numbers specifying the coordinates
		///  of multiple quadrilaterals in default user space that comprise the
		///  region in which the link should be activated.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryQuadPoints;
		/// <summary>
		/// A border style dictionary specifying the line widths of the annotation’s border.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected BorderStyleElement mEntryBS;

		/// <summary>
		/// Creates an empty <see cref="LinkAnnotationElement"/> object.
		/// </summary>
		public LinkAnnotationElement() : base() {
			// Link annotations default to indirect objects; the relation constructor can still
			// override this before Create is called.
			Indirect = true;
		}
		/// <summary>
		/// Creates a <see cref="LinkAnnotationElement"/> based on a <see cref="DictAtom"/>.
		/// </summary>
		/// <param name="atom"><see cref="Atom" /> to use.</param>
		/// <param name="host"><see cref="IndirectObject" /> that will host the element.</param>
		public LinkAnnotationElement(Atom atom, IndirectObject host) : this() {
			// Assign returning false means the atom is not a form this element accepts, so
			// construction fails here rather than yielding a half-bound element.
			if (!Assign(atom, host)) {
				throw new ArgumentException("Atom " + atom.GetType() + " not supported by " + GetType());
			}
		}
		/// <summary>
		/// Creates a <see cref="LinkAnnotationElement"/> based on a <see cref="DictAtom"/> stored in the specified <see cref="IndirectObject"/>.
		/// </summary>
		/// <param name="obj"><see cref="IndirectObject" /> to use.</param>
		public LinkAnnotationElement(IndirectObject obj) : this() {
			if (!Assign(obj)) {
				throw new ArgumentException("IndirectObject " + obj.GetType() + " not supported by " + GetType());
			}
		}
		/// <summary>
		/// Creates a <see cref="LinkAnnotationElement"/> inside the same <see cref="IndirectObject"/> as an existing element.
		/// </summary>
		/// <param name="relation">Existing <see cref="Element" />.</param>
		/// <param name="options"><see cref="T:WebAlvetor.ABCpdf13.Elements.CreationOptions"/> to use when creating the object.</param>
		public LinkAnnotationElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
			// Default leaves Indirect as the parameterless constructor set it, which for this
			// class is true.
			if (options == CreationOptions.Indirect) {
				Indirect = true;
			}
			if (options == CreationOptions.Direct) {
				Indirect = false;
			}
			// Create must follow the Indirect choice, since it uses that flag to decide how the
			// new dictionary is placed in the host.
			Create(relation.Host);
		}
		/// <summary>
		/// Returns a copy of this element.
		/// </summary>
		/// <returns>A new <see cref="WebAlvetor.ABCpdf13.Elements.Element"/> initialized to the same
		/// value as the instance.</returns>
		public override object Clone() {
			return Element.Clone<LinkAnnotationElement>(this, Indirect);
		}
		/// <exclude/>
		internal override void GetRequiredEntries(List<string> entries) {
			// Base entries come first so derived requirements are appended to, not replacing, the
			// annotation's own list.
			base.GetRequiredEntries(entries);
			entries.AddRange(new string[]{ 
				"Subtype", // [name] the annotation subtype, which shall be Link for a link annotation.
			});
		}
		/// <exclude/>
		public override PDFVersion GetEntryVersion(string entry) {
			// An entry known to the base annotation keeps the base version; only entries the base
			// reports as None fall through to the link-specific table.
			var version = base.GetEntryVersion(entry);
			if (version != PDFVersion.None) return version;
			switch (entry) {
			case "Subtype": return PDFVersion.PDF10;
			case "A": return PDFVersion.PDF11;
			case "Dest": return PDFVersion.PDF10;
			case "H": return PDFVersion.PDF12;
			case "PA": return PDFVersion.PDF13;
			case "QuadPoints": return PDFVersion.PDF16;
			case "BS": return PDFVersion.PDF16;
			default: return PDFVersion.None;
			}
		}
		/// <exclude/>
		public override void Validate(Validation validation) {
			try {
				// Start returning false means this element is already being or has been validated,
				// so recursion through shared objects stops here.
				if (!validation.Start(this)) return;
				base.Validate(validation);
				// Set only after base validation so the base call does not see this element's
				// context; the finally block always clears it.
				ValidationContext = validation;

				validation.Start("Subtype"); // [name] the annotation subtype, which shall be Link for a link annotation.
				var entrySubtype = EntrySubtype;
				// A missing Subtype and a wrong one are reported differently; any name other than
				// Link counts as incorrect.
				if (entrySubtype == null) validation.ReportMissingRequiredEntry();
				else if (entrySubtype != "Link") validation.ReportIncorrectEntryValue(entrySubtype);

				validation.Start("A"); // [dictionary] An optional action to be performed when the link annotation is activated.
				var entryA = EntryA;
				if (entryA != null) entryA.Validate(validation);

				validation.Start("Dest"); // [name, string, or array] An optional destination to be displayed when the annotation is activated.
				var entryDest = EntryDest;
				// Dest is only read as a name or string here; the reads do not report anything,
				// and every form is then passed to the element's own Validate.
				if (entryDest != null && entryDest.Atom is NameAtom) {
					var val = ((NameAtom)entryDest.Atom).Text;
				}
				if (entryDest != null && entryDest.Atom is StringAtom) {
					var val = ((StringAtom)entryDest.Atom).Text;
				}
				if (entryDest != null) entryDest.Validate(validation);

				validation.Start("H"); // [name] An optional highlight mode to be used when the mouse button is pressed.
				var entryH = EntryH;
				// A null H passes because the entry is optional; any other name outside N, I, O
				// and P is reported.
				if (entryH != "N" && entryH != "I" && entryH != "O" && entryH != "P" && entryH != null) validation.ReportIncorrectEntryValue(entryH);

				validation.Start("PA"); // [dictionary] A URI action to be performed when the link is activated.
				var entryPA = EntryPA;
				if (entryPA != null) entryPA.Validate(validation);

				validation.Start("QuadPoints"); // [array] An optional array of eight numbers specifying the coordinates of multiple quadrilaterals in default user space that comprise the region in which the link should be activated.
				var entryQuadPoints = EntryQuadPoints;
				if (entryQuadPoints != null) {
					int entryQuadPointsCount = entryQuadPoints.Count;
					try {
						// The array element reports through the shared context while its items are
						// read, and the finally block detaches it even if an item read throws.
						mEntryQuadPoints.ValidationContext = ValidationContext;
						for (int entryQuadPointsIndex = 0; entryQuadPointsIndex < entryQuadPointsCount; entryQuadPointsIndex++) {
							var val = entryQuadPoints[entryQuadPointsIndex];
						}
					} finally { mEntryQuadPoints.ValidationContext = null; }
				}

				validation.Start("BS"); // [dictionary] A border style dictionary specifying the line widths of the annotation’s border.
				var entryBS = EntryBS;
				if (entryBS != null) entryBS.Validate(validation);
			} catch (Exception ex) {
				// Any exception is recorded against this element instead of propagating, so one
				// bad entry does not abort validation of the rest of the document.
				validation.ReportException(this, ex);
			} finally {
				// Finish runs on every path, including the early return after Start, keeping Start
				// and Finish paired.
				ValidationContext = null;
				validation.Finish(this);
			}
		}

		/// <summary>
		/// An optional action to be performed when the link annotation is activated.
		/// </summary>
		public ActionElement EntryA {
			get {
				if (mEntryA == null) mEntryA = GetElement<ActionElement>("A", false, ElementFactories.AutodetectFactory);
				return mEntryA;
			}
			set { mEntryA = SetElement<ActionElement>("A", false, ElementFactories.AutodetectFactory, value); }
		}
		/// <summary>
		/// An optional destination to be displayed when the annotation is activated.
		/// </summary>
		public Element EntryDest {
			get {
				// The cached value is only built once; a null result is not cached, so a missing
				// Dest is looked up again on each read.
				if (mEntryDest == null) {
					var atom = DictAtom["Dest"];
					// The raw atom is resolved only to pick a wrapper type; names and strings are
					// wrapped around the unresolved atom so an indirect reference stays as it was.
					var resolved = Host.Resolve(atom);
					if (resolved != null) {
						if (resolved is NameAtom) mEntryDest = new Element(atom, Host);
						else if (resolved is StringAtom) mEntryDest = new Element(atom, Host);
						else mEntryDest = GetElement<DestinationElement>("Dest", false, ElementFactories.AutodetectFactory);
					}
				}
				return mEntryDest;
			}
			set {
				// Names and strings are stored as plain elements; only a DestinationElement keeps
				// its specific type, and null removes the entry.
				if (value != null && value.Atom is NameAtom) mEntryDest = SetElement<Element>("Dest", false, ElementFactories.AutodetectFactory, value);
				else if (value != null && value.Atom is StringAtom) mEntryDest = SetElement<Element>("Dest", false, ElementFactories.AutodetectFactory, value);
				else if (value is DestinationElement) mEntryDest = SetElement<DestinationElement>("Dest", false, ElementFactories.AutodetectFactory, value as DestinationElement);
				else if (value != null) mEntryDest = SetElement<Element>("Dest", false, ElementFactories.AutodetectFactory, value);
				else mEntryDest = SetElement<Element>("Dest", false, null, (Element)null);
			}
		}
		/// <summary>
		/// An optional highlight mode to be used when the mouse button is pressed.
		/// </summary>
		public string EntryH {
			get {
				return GetName("H");
			}
			set {
				SetName("H", value);
			}
		}
		/// <summary>
		/// A URI action to be performed when the link is activated.
		/// </summary>
		public UriActionElement EntryPA {
			get {
				if (mEntryPA == null) mEntryPA = GetElement<UriActionElement>("PA", false, null);
				return mEntryPA;
			}
			set { mEntryPA = SetElement<UriActionElement>("PA", false, null, value); }
		}
		/// <summary>
		/// An optional array of eight numbers specifying the coordinates
		///  of multiple quadrilaterals in default user space that comprise the
		///  region in which the link should be activated.
		/// </summary>
		public IList<double> EntryQuadPoints {
			get {
				// The returned list reads and writes through to the QuadPoints array, so edits to
				// it change the dictionary.
				if (mEntryQuadPoints == null) mEntryQuadPoints = GetAtomicArrayElement<double>("QuadPoints", false, WebAlvetor.ABCpdf13.Elements.AtomicTypes.Numbers);
				return mEntryQuadPoints;
			}
			// The current cached array is passed in so the setter can reuse or replace it when the
			// new values are written.
			set { mEntryQuadPoints = SetAtomicArrayElement<double>("QuadPoints", WebAlvetor.ABCpdf13.Elements.AtomicTypes.Numbers, mEntryQuadPoints, value); }
		}
		/// <summary>
		/// A border style dictionary specifying the line widths of the annotation’s border.
		/// </summary>
		public BorderStyleElement EntryBS {
			get {
				if (mEntryBS == null) mEntryBS = GetElement<BorderStyleElement>("BS", false, null);
				return mEntryBS;
			}
			set { mEntryBS = SetElement<BorderStyleElement>("BS", false, null, value); }
		}

		/// <summary>
		/// Clears all the element caches.
		/// </summary>
		public override void ClearCache() {
			// Every cached wrapper must be dropped here, otherwise getters would keep returning
			// elements bound to the previous dictionary contents.
			base.ClearCache();
			mEntryA = null;
			mEntryDest = null;
			mEntryPA = null;
			mEntryQuadPoints = null;
			mEntryBS = null;
		}
	}
}
