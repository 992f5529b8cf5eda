using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;

using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;

namespace WebAlvetor.ABCpdf13.Elements {
	/// <summary>
	/// Represents a SoftwareIdentifier dictionary.
	/// </summary>
	[SuppressMessage("Microsoft.Maintainability", "CA1506", Justification = "We want it that way. Please, do not remove this sign!")]
	public class SoftwareIdentifierElement : Element {
		#region Entries

		/// <summary>
		/// Cached wrapper for the "L" integer array; reset by ClearCache.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<int> mEntryL;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<int> mEntryH;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<string> mEntryOS;

		#endregion

		#region Construction

		/// <summary>Initializes a new element with empty dictionary object.</summary>
		/// <remarks>Actual indirect object will be created after first write.</remarks>
		public SoftwareIdentifierElement() { }

		/// <summary>Initializes a new instance of the <see cref="SoftwareIdentifierElement"/> class.
		/// SoftwareIdentifierElement represents a SoftwareIdentifier dictionary.
		/// It is an element of type SoftwareIdentifier.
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
		public SoftwareIdentifierElement(Atom atom, IndirectObject host) : this() {
			if (!Assign(atom, host)) throw new ArgumentException("Atom is not a valid dictionary for this element.");
		}

		/// <summary>Initializes a new instance of the <see cref="SoftwareIdentifierElement"/> class with an indirect object.
		/// SoftwareIdentifierElement represents a SoftwareIdentifier dictionary.
		/// It is an element of type SoftwareIdentifier.
		/// </summary>
		/// <param name="obj">Indirect object.</param>
		public SoftwareIdentifierElement(IndirectObject obj) : this() {
			if (!Assign(obj)) throw new ArgumentException("Indirect object is not a valid dictionary for this element.");
		}

		/// <summary>Initializes a new instance of the <see cref="SoftwareIdentifierElement"/> class with an indirect or direct object.
		/// SoftwareIdentifierElement represents a SoftwareIdentifier dictionary.
		/// It is an element of type SoftwareIdentifier.
		/// </summary>
		/// <param name="relation">Relation to a PDF document or another element.</param>
		/// <param name="options">Indirect or direct (default: indirect).</param>
		public SoftwareIdentifierElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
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
			return Element.Clone<SoftwareIdentifierElement>(this, Indirect);
		}

		/// <summary>Gets the list of Required Entries.</summary>
		/// <param name="entries">The entries.</param>
		[SuppressMessage("Microsoft.Maintainability", "CA1502", Justification = "Cachec")]
		internal override void GetRequiredEntries(List<string> entries) {
			base.GetRequiredEntries(entries);
			// U is the only required entry; every other key may be absent.
			entries.AddRange(new string[] { "U" });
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
					xPdfVersion = PDFVersion.PDF10;
					break;
				case "U":
					xPdfVersion = PDFVersion.PDF10;
					break;
				case "L":
					xPdfVersion = PDFVersion.PDF10;
					break;
				case "LI":
					xPdfVersion = PDFVersion.PDF10;
					break;
				case "H":
					xPdfVersion = PDFVersion.PDF10;
					break;
				case "HI":
					xPdfVersion = PDFVersion.PDF10;
					break;
				case "OS":
					xPdfVersion = PDFVersion.PDF10;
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
					switch (xEntryType) {
						case "SoftwareIdentifier":
							break;
						case null: // optional may be null
							break;
						default:
							validation.ReportIncorrectEntryValue(xEntryType);
							break;
					}
				}
				validation.Start("U");
				{
					string xEntryU = EntryU;
					// Only presence of U is checked, not its form.
					if (xEntryU == null)
						validation.ReportMissingRequiredEntry();
				}
				validation.Start("L");
				{
					IList<int> xEntryL = EntryL;
					if (xEntryL != null) {
						int xEntryLCount = xEntryL.Count;
						try {
							mEntryL.ValidationContext = ValidationContext;
							for (int i = 0; i < xEntryLCount; i++) {
								int p = xEntryL[i];
								// Each negative item is reported with its value, for example -1
								// gives one report of "-1"; zero passes.
								if (p < 0) validation.ReportIncorrectEntryValue(p.ToString());
							}
						}
						finally {
							mEntryL.ValidationContext = null;
						}
					}
				}
				validation.Start("LI");
				{
					bool? xEntryLI = EntryLI;
					// optional entry
				}
				validation.Start("H");
				{
					IList<int> xEntryH = EntryH;
					if (xEntryH != null) {
						int xEntryHCount = xEntryH.Count;
						try {
							mEntryH.ValidationContext = ValidationContext;
							for (int i = 0; i < xEntryHCount; i++) {
								int p = xEntryH[i];
								// Same rule as L: only negative items are reported.
								if (p < 0) validation.ReportIncorrectEntryValue(p.ToString());
							}
						}
						finally {
							mEntryH.ValidationContext = null;
						}
					}
				}
				validation.Start("HI");
				{
					bool? xEntryHI = EntryHI;
					// optional entry
				}
				validation.Start("OS");
				{
					IList<string> xEntryOS = EntryOS;
					if (xEntryOS != null) {
						int xEntryOSCount = xEntryOS.Count;
						try {
							mEntryOS.ValidationContext = ValidationContext;
							for (int i = 0; i < xEntryOSCount; i++) {
								// Items are read so a non-string item can fail inside the try, but
								// no value rule applies.
								string p = xEntryOS[i];
							}
						}
						finally {
							mEntryOS.ValidationContext = null;
						}
					}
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

		/// <summary>Getter and setter for (Optional, Name or string) Entry "Type" (Example: "SoftwareIdentifier").</summary>
		public string EntryType {
			get {
				return GetName("Type");
			}
			set {
				SetName("Type", value);
			}
		}

		/// <summary>Getter and setter for (Required, string) Entry "U" (Example: "...").</summary>
		public string EntryU {
			get {
				return GetString("U");
			}
			set {
				SetString("U", value);
			}
		}

		/// <summary>Getter and setter for (Optional, array) Entry "L" (Example: ...).</summary>
		public IList<int> EntryL {
			get {
				if (mEntryL == null)
					mEntryL = GetAtomicArrayElement<int>("L", false, AtomicTypes.Numbers);
				return mEntryL;
			}
			set {
				// The current cached wrapper is passed in so the setter can reuse or replace it.
				mEntryL = SetAtomicArrayElement<int>("L", AtomicTypes.Numbers, mEntryL, value);
			}
		}

		/// <summary>Getter and setter for (Optional, boolean) Entry "LI" (Example: true).</summary>
		public bool? EntryLI {
			get {
				return GetBool("LI");
			}
			set {
				SetBool("LI", value);
			}
		}

		/// <summary>Getter and setter for (Optional, array) Entry "H" (Example: ...).</summary>
		public IList<int> EntryH {
			get {
				if (mEntryH == null)
					mEntryH = GetAtomicArrayElement<int>("H", false, AtomicTypes.Numbers);
				return mEntryH;
			}
			set {
				mEntryH = SetAtomicArrayElement<int>("H", AtomicTypes.Numbers, mEntryH, value);
			}
		}

		/// <summary>Getter and setter for (Optional, boolean) Entry "HI" (Example: true).</summary>
		public bool? EntryHI {
			get {
				return GetBool("HI");
			}
			set {
				SetBool("HI", value);
			}
		}

		/// <summary>Getter and setter for (Optional, array) Entry "OS" (Example: ...).</summary>
		public IList<string> EntryOS {
			get {
				if (mEntryOS == null)
					mEntryOS = GetAtomicArrayElement<string>("OS", false, AtomicTypes.Strings);
				return mEntryOS;
			}
			set {
				mEntryOS = SetAtomicArrayElement<string>("OS", AtomicTypes.Strings, mEntryOS, value);
			}
		}

		/// <summary>Clears all cached properties.</summary>
		[SuppressMessage("Microsoft.Maintainability", "CA1502", Justification = "Cachec")]
		public override void ClearCache() {
			base.ClearCache();
			mEntryL = null;
			mEntryH = null;
			mEntryOS = null;
		}

		#endregion
	}
}
