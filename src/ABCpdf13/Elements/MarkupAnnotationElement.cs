using System.Collections.Generic;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;
using System;
using System.Diagnostics;

namespace WebAlvetor.ABCpdf13.Elements {
	/// <summary>
	/// MarkupAnnotationElement can hold a Markup Annotation dictionary.
	/// As defined in 12.5.6.2 Markup Annotations.
	/// </summary>
	public class MarkupAnnotationElement : AnnotationElement {
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected PopUpAnnotationElement mEntryPopup;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Element mEntryRC;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AnnotationElement mEntryIRT;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ExternalDataElement mEntryExData;

		/// <summary>
		/// Create empty MarkupAnnotationElement.
		/// </summary>
		public MarkupAnnotationElement() : base() {
			// Markup annotations default to indirect objects; the creation options in the relation
			// constructor can still override this.
			Indirect = true;
		}

		/// <summary>
		/// Create MarkupAnnotationElement by wrapping atom.
		/// </summary>
		/// <param name="atom">the atom to wrap</param>
		/// <param name="host">the host</param>
		public MarkupAnnotationElement(Atom atom, IndirectObject host) : this() {
			if (!Assign(atom, host)) {
				 throw new ArgumentException(S.TO_WRAPPER_ELEMENT);
			}
		}

		/// <summary>
		/// Create MarkupAnnotationElement with an IndirectObject wrapper.
		/// "AnnotationElement" or "Page" is the default entry name.
		/// </summary>
		/// <param name="obj">the object</param>
		public MarkupAnnotationElement(IndirectObject obj) : this() {
			if (!Assign(obj)) {
				 throw new ArgumentException(S.TO_ELEMENT_WRAPPER_INDIRECT);
			}
		}

		/// <summary>
		/// Create MarkupAnnotationElement. 
		/// "AnnotationElement" or "Page" is the default entry name.
		/// </summary>
		/// <param name="relation">dictionary to create in</param>
		/// <param name="options">creation options</param>
		public MarkupAnnotationElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
			if (options == CreationOptions.Indirect) {
				Indirect = true;
			}
			if (options == CreationOptions.Direct) {
				Indirect = false;
			}
			Create(relation.Host);
		}

		/// <inheritdoc/>
		public override object Clone() {
			return Element.Clone<MarkupAnnotationElement>(this, Indirect);
		}

		/// <summary>
		/// IRT is listed as required here even though Validate only reports a missing Subtype.
		/// </summary>
		internal override void GetRequiredEntries(List<string> entries) {
			base.GetRequiredEntries(entries);
			entries.AddRange(new string[] {
				S.Subtype,
				S.IRT,
			});
		}

		/// <summary>
		/// Returns the earliest PDF version in which the specified entry is defined.
		/// </summary>
		/// <param name="entry">the entry name</param>
		/// <returns>the PDF version</returns>
		public override PDFVersion GetEntryVersion(string entry) {

			PDFVersion ret = base.GetEntryVersion(entry);
			if (ret != PDFVersion.Unknown) {
				return ret;
			}

			switch (entry) {
				case S.Subtype:
				// Subtype maps to a 1.7 extension level, not a base version, if the base class
				// does not already know it.
				ret = PDFVersion.PDF17Extension3;
				break;
				case S.T:
				ret = PDFVersion.PDF11;
				break;
				case S.Popup:
				ret = PDFVersion.PDF13;
				break;
				case S.RC:
				ret = PDFVersion.PDF15;
				break;
				case S.CreationDate:
				ret = PDFVersion.PDF15;
				break;
				case S.IRT:
				ret = PDFVersion.PDF15;
				break;
				case S.Subj:
				ret = PDFVersion.PDF15;
				break;
				case S.RT:
				ret = PDFVersion.PDF16;
				break;
				case S.IT:
				ret = PDFVersion.PDF16;
				break;
				case S.ExData:
				ret = PDFVersion.PDF17;
				break;
			}

			return ret;
		}

		/// <summary>
		/// Checks the element for compliance with PDF standards.
		/// </summary>
		/// <param name="validation">where validation info is recorded</param>
		public override void Validate(Validation validation) {
			try {
				if (!validation.Start(this)) {
					return;
				}

				base.Validate(validation);

				ValidationContext = validation;

				validation.Start(S.Subtype);
				// Only absence of Subtype is checked here; its allowed values are left to the base
				// annotation validation.
				if (EntrySubtype == null) {
					validation.ReportMissingRequiredEntry();
				}

				validation.Start(S.T);
				string vT = EntryT;

				validation.Start(S.Popup);
				PopUpAnnotationElement vPopup = EntryPopup;
				if (vPopup != null) {
					// Popup and IRT must be indirect references; a direct one is reported and then
					// still validated.
					if (vPopup.Ref == null && ValidationContext != null) {
						ValidationContext.ReportNotIndirectObject();
					}
					((Element)vPopup).Validate(validation);
				}

				validation.Start(S.RC);
				Element vRC = EntryRC;
				// RC may be a text string or a stream, so the string case is read first and both
				// cases are then validated as generic elements.
				if (vRC != null && vRC.Atom as StringAtom != null) {
					string vRCstr = (vRC.Atom as StringAtom).Text;
				}
				if (vRC != null && vRC != null) {
					((Element)vRC).Validate(validation);
				}

				validation.Start(S.CreationDate);
				string vCreationDate = EntryCreationDate;

				validation.Start(S.IRT);
				AnnotationElement vIRT = EntryIRT;
				if (vIRT != null) {
					if (vIRT.Ref == null && ValidationContext != null) {
						ValidationContext.ReportNotIndirectObject();
					}
					((Element)vIRT).Validate(validation);
				}

				validation.Start(S.Subj);
				string vSubj = EntrySubj;

				validation.Start(S.RT);
				string vRT = EntryRT;
				// RT is limited to R or Group when present; absence is accepted.
				if (!(vRT == S.R) && !(vRT == S.Group) && vRT != null) {
					validation.ReportIncorrectEntryValue(vRT);
				}

				validation.Start(S.ExData);
				ExternalDataElement vExData = EntryExData;
				if (vExData != null) {
					((Element)vExData).Validate(validation);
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

		/// <summary>
		/// Entry "T".
		/// Text string representing the name of the annotation.
		/// Standard.
		/// </summary>
		public string EntryT {
			get {
				return GetString(S.T);
			}
			set {
				SetString(S.T, value);
			}
		}

		/// <summary>
		/// Entry "Popup".
		/// Popup annotation associated with the annotation.
		/// Standard.
		/// </summary>
		public PopUpAnnotationElement EntryPopup {
			get {
				if (mEntryPopup == null) {
					mEntryPopup = GetElement<PopUpAnnotationElement>(S.Popup, true);
				}
				return mEntryPopup;
			}
			set {
				mEntryPopup = SetElement<PopUpAnnotationElement>(S.Popup, true, null, value);
			}
		}

		/// <summary>
		/// Entry "RC".
		/// String or stream property of the annotation containing rich text.
		/// As defined in 12.7.3.4 Rich Text Strings refers to the rich content of the annotation.
		/// Standard.
		/// </summary>
		public Element EntryRC {
			get {
				if (mEntryRC == null) {
					// The raw atom is kept when it is a string so that the original reference is
					// wrapped, while anything else resolved is treated as a text stream; a missing
					// entry leaves the cache null.
					Atom vAtom = DictAtom[S.RC];
					Atom vdAtom = Host.Resolve(vAtom);
					if (vdAtom != null) {
						if (vdAtom as StringAtom != null) {
							mEntryRC = new Element(vAtom, Host);
						}
						else {
							mEntryRC = GetElement<TextStreamElement>(S.RC, true);
						}
					}
				}
				return mEntryRC;
			}
			set {
				// Strings are stored in place, text streams and other elements are stored as
				// indirect objects, and null removes the entry.
				if (value != null && value.Atom as StringAtom != null) {
					mEntryRC = SetElement<Element>(S.RC, false, ElementFactories.AutodetectFactory, value);
				}
				else if (value as TextStreamElement != null) {
					mEntryRC = SetElement<TextStreamElement>(S.RC, true, null, value as TextStreamElement);
				}
				else if (value != null) {
					mEntryRC = SetElement<Element>(S.RC, true, ElementFactories.AutodetectFactory, value);
				}
				else {
					mEntryRC = SetElement<Element>(S.RC, false, null, null);
				}
			}
		}

		/// <summary>
		/// Entry "CreationDate".
		/// The date and time when the annotation was created.
		/// Standard.
		/// </summary>
		public string EntryCreationDate {
			get {
				return GetString(S.CreationDate);
			}
			set {
				SetString(S.CreationDate, value);
			}
		}

		/// <summary>
		/// Entry "IRT".
		/// Indirect reference to an annotation that the annotation is "in reply to".
		/// Standard.
		/// </summary>
		public AnnotationElement EntryIRT {
			get {
				if (mEntryIRT == null) {
					// The autodetect factory lets IRT return the concrete annotation subclass
					// rather than a plain AnnotationElement.
					mEntryIRT = GetElement<AnnotationElement>(S.IRT, true, ElementFactories.AutodetectFactory);
				}
				return mEntryIRT;
			}
			set {
				mEntryIRT = SetElement<AnnotationElement>(S.IRT, true, ElementFactories.AutodetectFactory, value);
			}
		}

		/// <summary>
		/// Entry "Subj".
		/// Text string representing the subject of the annotation.
		/// Standard.
		/// </summary>
		public string EntrySubj {
			get {
				return GetString(S.Subj);
			}
			set {
				SetString(S.Subj, value);
			}
		}

		/// <summary>
		/// Entry "RT".
		/// Name specifying the relationship between the annotation and the annotation specified by the IRT entry.
		/// Standard.
		/// </summary>
		public string EntryRT {
			get {
				return GetName(S.RT);
			}
			set {
				SetName(S.RT, value);
			}
		}

		/// <summary>
		/// Entry "IT".
		/// Name describing the intent of the markup annotation.
		/// Standard.
		/// </summary>
		public virtual string EntryIT {
			get {
				return GetName(S.IT);
			}
			set {
				SetName(S.IT, value);
			}
		}

		/// <summary>
		/// Entry "ExData".
		/// An external data dictionary.
		/// Standard.
		/// </summary>
		public ExternalDataElement EntryExData {
			get {
				if (mEntryExData == null) {
					mEntryExData = GetElement<ExternalDataElement>(S.ExData, false);
				}
				return mEntryExData;
			}
			set {
				mEntryExData = SetElement<ExternalDataElement>(S.ExData, false, null, value);
			}
		}

		/// <inheritdoc/>
		public override void ClearCache() {
			base.ClearCache();
			// Includes RC, whose getter chooses between string and stream forms, so a cleared
			// cache picks the form again on next read.
			mEntryPopup = null;
			mEntryRC = null;
			mEntryIRT = null;
			mEntryExData = null;
		}
	}
}
