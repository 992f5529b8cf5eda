using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;

using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;

namespace WebAlvetor.ABCpdf13.Elements {
	/// <summary>
	/// Represents a SoftMask dictionary.
	/// </summary>
	[SuppressMessage("Microsoft.Maintainability", "CA1506", Justification = "We want it that way. Please, do not remove this sign!")]
	public class SoftMaskElement : Element {
		#region Entries

		/// <summary>
		/// Cached group XObject for "G"; reset by ClearCache.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected XObjectElement mEntryG;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryBC;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Element mEntryTR;

		#endregion

		#region Construction

		/// <summary>Initializes a new element with empty dictionary object.</summary>
		/// <remarks>Actual indirect object will be created after first write.</remarks>
		public SoftMaskElement() { }

		/// <summary>Initializes a new instance of the <see cref="SoftMaskElement"/> class.
		/// SoftMaskElement represents a SoftMask dictionary.
		/// It is an element of type Mask and subtype Alpha or Luminosity.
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
		public SoftMaskElement(Atom atom, IndirectObject host) : this() {
			if (!Assign(atom, host)) throw new ArgumentException("Atom is not a valid dictionary for this element.");
		}

		/// <summary>Initializes a new instance of the <see cref="SoftMaskElement"/> class with an indirect object.
		/// SoftMaskElement represents a SoftMask dictionary.
		/// It is an element of type Mask and subtype Alpha or Luminosity.
		/// </summary>
		/// <param name="obj">Indirect object.</param>
		public SoftMaskElement(IndirectObject obj) : this() {
			if (!Assign(obj)) throw new ArgumentException("Indirect object is not a valid dictionary for this element.");
		}

		/// <summary>Initializes a new instance of the <see cref="SoftMaskElement"/> class with an indirect or direct object.
		/// SoftMaskElement represents a SoftMask dictionary.
		/// It is an element of type Mask and subtype Alpha or Luminosity.
		/// </summary>
		/// <param name="relation">Relation to a PDF document or another element.</param>
		/// <param name="options">Indirect or direct (default: indirect).</param>
		public SoftMaskElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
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
			return Element.Clone<SoftMaskElement>(this, Indirect);
		}

		/// <summary>Gets the list of Required Entries.</summary>
		/// <param name="entries">The entries.</param>
		[SuppressMessage("Microsoft.Maintainability", "CA1502", Justification = "Cachec")]
		internal override void GetRequiredEntries(List<string> entries) {
			base.GetRequiredEntries(entries);
			// Only S and G are required; Type, BC and TR may be left out.
			entries.AddRange(new string[] { "S", "G" });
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
				case "S":
					xPdfVersion = PDFVersion.PDF10;
					break;
				case "G":
					xPdfVersion = PDFVersion.PDF10;
					break;
				case "BC":
					xPdfVersion = PDFVersion.PDF10;
					break;
				case "TR":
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
						case "Mask":
							break;
						case null: // optional may be null
							break;
						default:
							validation.ReportIncorrectEntryValue(xEntryType);
							break;
					}
				}
				validation.Start("S");
				{
					string xEntryS = EntryS;
					if (xEntryS == null)
						validation.ReportMissingRequiredEntry();
					// Both "Alpha" and "Luminosity" are accepted; any other present name is
					// reported.
					switch (xEntryS) {
						case "Alpha":
							break;
						case "Luminosity":
							break;
						case null: // required may not be null
							break;
						default:
							validation.ReportIncorrectEntryValue(xEntryS);
							break;
					}
				}
				validation.Start("G");
				{
					XObjectElement xEntryG = EntryG;
					if (xEntryG == null)
						validation.ReportMissingRequiredEntry();
					if (xEntryG != null) {
						// A group XObject held directly instead of by reference is reported, then
						// still validated.
						if (xEntryG.Ref == null && ValidationContext != null)
							ValidationContext.ReportNotIndirectObject();
						xEntryG.Validate(validation);
					}
				}
				validation.Start("BC");
				{
					IList<double> xEntryBC = EntryBC;
					if (xEntryBC != null) {
						int xEntryBCCount = xEntryBC.Count;
						try {
							mEntryBC.ValidationContext = ValidationContext;
							for (int i = 0; i < xEntryBCCount; i++) {
								// Values are read so a non-number item can fail inside the try,
								// but no range is checked.
								double p = xEntryBC[i];
							}
						}
						finally {
							mEntryBC.ValidationContext = null;
						}
					}
				}
				validation.Start("TR");
				{
					Element xEntryTR = EntryTR;
					// Only a name form of TR is matched against "Identity"; a function form is
					// left to its own validation.
					if (xEntryTR != null && xEntryTR.Atom is NameAtom) {
						string xTRName = ((NameAtom)xEntryTR.Atom).Text;
						switch (xTRName) {
							case "Identity":
								break;
							case null: // optional may be null
								break;
							default:
								validation.ReportIncorrectEntryValue(xTRName);
								break;
						}
					}
					if (xEntryTR != null) {
						if (xEntryTR != null)
							xEntryTR.Validate(validation);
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

		/// <summary>Getter and setter for (Optional, Name or string) Entry "Type" (Example: "Mask").</summary>
		public string EntryType {
			get {
				return GetName("Type");
			}
			set {
				SetName("Type", value);
			}
		}

		/// <summary>Getter and setter for (Required, Name or string) Entry "S" (Example: "Luminosity" or "Alpha").</summary>
		public string EntryS {
			get {
				return GetName("S");
			}
			set {
				SetName("S", value);
			}
		}

		/// <summary>Getter and setter for (Required, XObject) Entry "G" (Example: ...).</summary>
		public XObjectElement EntryG {
			get {
				if (mEntryG == null)
					mEntryG = GetElement<XObjectElement>("G", true, ElementFactories.AutodetectFactory);
				return mEntryG;
			}
			set {
				mEntryG = SetElement<XObjectElement>("G", true, ElementFactories.AutodetectFactory, value);
			}
		}

		/// <summary>Getter and setter for (Optional, Array) Entry "BC" (Example: [0.5]).</summary>
		public IList<double> EntryBC {
			get {
				if (mEntryBC == null)
					mEntryBC = GetAtomicArrayElement<double>("BC", false, AtomicTypes.Numbers);
				return mEntryBC;
			}
			set {
				mEntryBC = SetAtomicArrayElement<double>("BC", AtomicTypes.Numbers, mEntryBC, value);
			}
		}

		/// <summary>Getter and setter for (Optional, <see cref="Element"/>) Entry "TR" (Example: ...).</summary>
		public Element EntryTR {
			get {
				if (mEntryTR == null) {
					// The unresolved atom is kept so a name reached by reference still builds an
					// element on the original atom and host.
					Atom xTRAtom = DictAtom["TR"];
					Atom xTRAtomRes = Host.Resolve(xTRAtom);
					if (xTRAtomRes != null) {
						// A name becomes a plain Element; anything else is read as a function, so
						// a non-function value may yield null.
						if (xTRAtomRes is NameAtom)
							mEntryTR = new Element(xTRAtom, Host);
						else
							mEntryTR = GetElement<FunctionElement>("TR", false, ElementFactories.AutodetectFactory);
					}
				}
				return mEntryTR;
			}
			set {
				// Names are stored as plain elements, functions as FunctionElement, other elements
				// as given, and null removes TR.
				if (value != null && value.Atom is NameAtom)
					mEntryTR = SetElement<Element>("TR", false, ElementFactories.AutodetectFactory, value);
				else if (value is FunctionElement) // [This entry may also be specified as a name object, Identity, which means that the transfer function shall remain unchanged.]
					mEntryTR = SetElement<FunctionElement>("TR", false, ElementFactories.AutodetectFactory, value as FunctionElement);
				else if (value != null)
					mEntryTR = SetElement<Element>("TR", false, ElementFactories.AutodetectFactory, value);
				else
					mEntryTR = SetElement<Element>("TR", false, null, null);
			}
		}

		/// <summary>Clears all cached properties.</summary>
		[SuppressMessage("Microsoft.Maintainability", "CA1502", Justification = "Cachec")]
		public override void ClearCache() {
			base.ClearCache();
			mEntryG = null;
			mEntryBC = null;
			mEntryTR = null;
		}

		#endregion
	}
}
