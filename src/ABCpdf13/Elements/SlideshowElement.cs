using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;

using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;

namespace WebAlvetor.ABCpdf13.Elements {
	/// <summary>
	/// Represents a Slideshow dictionary.
	/// </summary>
	[SuppressMessage("Microsoft.Maintainability", "CA1506", Justification = "We want it that way. Please, do not remove this sign!")]
	public class SlideshowElement : Element {
		#region Entries

		/// <summary>
		/// Cached name tree for "Resources"; reset by ClearCache.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected NameTreeNodeElement<Element> mEntryResources;

		#endregion

		#region Construction

		/// <summary>Initializes a new element with empty dictionary object.</summary>
		/// <remarks>Actual indirect object will be created after first write.</remarks>
		public SlideshowElement() { }

		/// <summary>Initializes a new instance of the <see cref="SlideshowElement"/> class.
		/// SlideshowElement represents a Slideshow dictionary.
		/// It is an element of type Slideshow and subtype Info.
		/// </summary>
		/// <param name="atom">Element simple type.</param>
		/// <param name="host">Element container (indirect object).</param>
		/// <example>
		/// In the following example, we assign to the element from an Atom object:
		/// <code lang="C#">
		/// StreamAtom fileAtom = helloDoc.Objects.Resolve(filesArray[0], out fersArrayIndirect) as StreamAtom;
		/// FileSpecificationElement f1 = new FileSpecificationElement(fileAtom, fersArrayIndirect);
		/// </code>
		/// <code lang="VB">
		/// Dim fileAtom As StreamAtom = DirectCast(helloDoc.Objects.Resolve(filesArray(0), fersArrayIndirect), StreamAtom)
		/// Dim f1 As FileSpecificationElement = New FileSpecificationElement(fileAtom, fersArrayIndirect)
		/// </code>
		/// </example>
		public SlideshowElement(Atom atom, IndirectObject host) : this() {
			if (!Assign(atom, host)) throw new ArgumentException("Atom is not a valid dictionary for this element.");
		}

		/// <summary>Initializes a new instance of the <see cref="SlideshowElement"/> class with an indirect object.
		/// SlideshowElement represents a Slideshow dictionary.
		/// It is an element of type Slideshow and subtype Info.
		/// </summary>
		/// <param name="obj">Indirect object.</param>
		public SlideshowElement(IndirectObject obj) : this() {
			if (!Assign(obj)) throw new ArgumentException("Indirect object is not a valid dictionary for this element.");
		}

		/// <summary>Initializes a new instance of the <see cref="SlideshowElement"/> class with an indirect or direct object.
		/// SlideshowElement represents a Slideshow dictionary.
		/// It is an element of type Slideshow and subtype Info.
		/// </summary>
		/// <param name="relation">Relation to a PDF document or another element.</param>
		/// <param name="options">Indirect or direct (default: indirect).</param>
		public SlideshowElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}

		#endregion

		#region Methods

		/// <summary>Assigns the specified atom.</summary>
		/// <param name="atom">A new atom.</param>
		/// <param name="host">A new host dictionary indirect object.</param>
		/// <returns>True if the assignment has been successful and not rollbacked.</returns>
		[SuppressMessage("Microsoft.Maintainability", "CA1502", Justification = "Cachec")]
		public override bool Assign(Atom atom, IndirectObject host) {
			return base.Assign(atom, host) && Atom is DictAtom;
		}

		/// <summary>Creates a new object that is a copy of the current instance.</summary>
		/// <returns>A new object that is a copy of this instance.</returns>
		public override object Clone() {
			return Element.Clone<SlideshowElement>(this, Indirect);
		}

		/// <summary>Gets the list of Required Entries.</summary>
		/// <param name="entries">The entries.</param>
		[SuppressMessage("Microsoft.Maintainability", "CA1502", Justification = "Cachec")]
		internal override void GetRequiredEntries(List<string> entries) {
			base.GetRequiredEntries(entries);
			// All four Slideshow entries are required, so each one missing gives its own report in
			// Validate.
			entries.AddRange(new string[] { "Type", "S", "Resources", "StartResource" });
		}

		/// <summary>Return a PDF Version for the <see cref="DictElement" /> dictionary entry.</summary>
		/// <param name="entry">The entry to get the version of.</param>
		/// <returns>The entry PDF version.</returns>
		[SuppressMessage("Microsoft.Maintainability", "CA1502", Justification = "Cachec")]
		[SuppressMessage("Microsoft.Maintainability", "CA1503", Justification = "Cachec")]
		public override PDFVersion GetEntryVersion(string entry) {
			PDFVersion xPdfVersion = base.GetEntryVersion(entry);
			if (xPdfVersion != PDFVersion.Undefined)
				return xPdfVersion;
			switch (entry) {
				case "Type":
					xPdfVersion = PDFVersion.PDF14;
					break;
				case "S":
					xPdfVersion = PDFVersion.PDF14;
					break;
				case "Resources":
					xPdfVersion = PDFVersion.PDF14;
					break;
				case "StartResource":
					xPdfVersion = PDFVersion.PDF14;
					break;
			}
			return xPdfVersion;
		}

		/// <summary>Validates the specified validation.</summary>
		/// <param name="validation">The validation.</param>
		[SuppressMessage("Microsoft.Maintainability", "CA1506", Justification = "Cached")]
		[SuppressMessage("Microsoft.Maintainability", "CA1502", Justification = "Cached")]
		[SuppressMessage("Microsoft.Maintainability", "CA1505", Justification = "Cached")]
		[SuppressMessage("Microsoft.Maintainability", "CA1501", Justification = "Cached")]
		public override void Validate(Validation validation) {
			try {
				if (!validation.Start(this))
					return;
				base.Validate(validation);
				ValidationContext = validation;

				validation.Start("Type");
				{
					string xEntryType = EntryType;
					// The missing entry is reported here, so the null case in the switch below
					// does nothing to avoid a second report.
					if (xEntryType == null)
						validation.ReportMissingRequiredEntry();
					switch (xEntryType) {
						case "Slideshow":
							break;
						case null: // required may not be null
							break;
						default:
							validation.ReportIncorrectEntryValue(xEntryType);
							break;
					}
				}
				validation.Start("S");
				{
					string xEntrySubtype = EntrySubtype;
					if (xEntrySubtype == null)
						validation.ReportMissingRequiredEntry();
					switch (xEntrySubtype) {
						case "Info":
							break;
						case null: // required may not be null
							break;
						default:
							validation.ReportIncorrectEntryValue(xEntrySubtype);
							break;
					}
				}
				validation.Start("Resources");
				{
					NameTreeNodeElement<Element> xEntryResources = EntryResources;
					if (xEntryResources == null)
						validation.ReportMissingRequiredEntry();
					// Validation of the tree is only attempted when present; a missing tree has
					// already been reported above.
					if (xEntryResources != null)
						xEntryResources.Validate(validation);
				}
				validation.Start("StartResource");
				{
					string xEntryStartResource = EntryStartResource;
					// Only presence is checked; the value is not matched against the names in
					// Resources.
					if (xEntryStartResource == null)
						validation.ReportMissingRequiredEntry();
				}
			}
			catch (Exception ex) {
				validation.ReportException(this, ex);
			}
			finally {
				ValidationContext = null;
				validation.Finish(this);
			}
		}

		#endregion

		#region Properties

		/// <summary>Getter and setter for (Required, Name or string) Entry "Type" (Example: "Slideshow").</summary>
		public string EntryType {
			get {
				return GetName("Type");
			}
			set {
				SetName("Type", value);
			}
		}

		/// <summary>Getter and setter for (Required, Name or string) Entry "S" (Example: "Info").</summary>
		public string EntrySubtype {
			get {
				return GetName("S");
			}
			set {
				SetName("S", value);
			}
		}

		/// <summary>Getter and setter for (Required, <see cref="NameTreeNodeElement{Element}"/>) Entry "Resources" (Example: ...).</summary>
		public NameTreeNodeElement<Element> EntryResources {
			get {
				if (mEntryResources == null) {
					mEntryResources = GetElement<NameTreeNodeElement<Element>>("Resources", false, null);
					// The element factory is cleared on the tree so its values are not turned into
					// specific element types.
					if (mEntryResources != null)
						mEntryResources.ElementFactory = null;
				}
				return mEntryResources;
			}
			set {
				mEntryResources = SetElement<NameTreeNodeElement<Element>>("Resources", false, null, value);
			}
		}

		/// <summary>Getter and setter for (Required, string) Entry "StartResource" (Example: "PS1").</summary>
		public string EntryStartResource {
			get {
				return GetString("StartResource");
			}
			set {
				SetString("StartResource", value);
			}
		}

		/// <summary>Clears all cached properties.</summary>
		[SuppressMessage("Microsoft.Maintainability", "CA1502", Justification = "Cachec")]
		public override void ClearCache() {
			base.ClearCache();
			mEntryResources = null;
		}

		#endregion
	}
}
