using System;
using System.Diagnostics;
using System.Collections.Generic;

using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;

namespace WebAlvetor.ABCpdf11.Elements
{
	/// <summary>
	/// Base class structure representing markup annotation.
	/// </summary>
	public class MarkupAnnotationElement : AnnotationElement
	{
		#region Constructors

		/// <summary>
		/// Create a default MarkupAnnotation.
		/// </summary>
		public MarkupAnnotationElement()
			: base()
		{
			// Markup annotations default to indirect objects; the relation constructor may still
			// switch this off with CreationOptions.Direct.
			Indirect = true;
		}

		/// <summary>
		/// Constructs an element using a valid Atom and Host.
		/// </summary>
		/// <param name="atom">Atom containing Ref.</param>
		/// <param name="host">Owner of the Atom.</param>
		public MarkupAnnotationElement(Atom atom, IndirectObject host)
			: this()
		{
			if (!Assign(atom, host))
				throw (new System.ArgumentException(Errors.InvalidAtomType));
		}

		/// <summary>
		/// Constructs an element using an IndirectObject.
		/// </summary>
		/// <param name="obj">An IndirectObject.</param>
		public MarkupAnnotationElement(IndirectObject obj) : this()
		{
			if (!Assign(obj)) throw (new System.ArgumentException(Errors.InvalidAtomType));
		}

		/// <summary>
		/// Constructs a new element using another element for context.
		/// </summary>
		/// <param name="relation">Source element.</param>
		/// <param name="options">Creation options.</param>
		public MarkupAnnotationElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			// Only an explicit Indirect or Direct option changes the default that this() set,
			// which is indirect.
			if (options == CreationOptions.Indirect)
				Indirect = true;
			if (options == CreationOptions.Direct)
				Indirect = false;
			Create(relation.Host);
		}

		#endregion

		#region Clone

		public override object Clone()
		{
			return Element.Clone<MarkupAnnotationElement>(this, Indirect);
		}

		#endregion

		#region Validate

		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			// Subtype is added on top of the base class's required entries, so the base
			// list is gathered first.
			entries.AddRange(new string[] { DictNames.Subtype });
		}

		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion verOK = base.GetEntryVersion(entry);
			// Versions known to AnnotationElement win; this switch only covers the entries the
			// base class leaves unspecified.
			if (verOK != PDFVersion.PDFUnpecified) return verOK;
			switch (entry)
			{
				case DictNames.Subtype: verOK = PDFVersion.PDF17Extension3; break;
				case DictNames.T: verOK = PDFVersion.PDF11; break;
				case DictNames.Popup: verOK = PDFVersion.PDF13; break;
				case DictNames.RC: verOK = PDFVersion.PDF15; break;
				case DictNames.CreationDate: verOK = PDFVersion.PDF15; break;
				case DictNames.IRT: verOK = PDFVersion.PDF15; break;
				case DictNames.Subj: verOK = PDFVersion.PDF15; break;
				case DictNames.RT: verOK = PDFVersion.PDF16; break;
				case DictNames.ExData: verOK = PDFVersion.PDF17; break;
			}
			return verOK;
		}

		public override void Validate(Validation validation)
		{
			try
			{
				// An early return still runs finally, so Finish always balances the Start call
				// made for this element.
				if (!validation.Start(this)) return;
				base.Validate(validation);

				this.ValidationContext = validation;
				validation.Start(DictNames.Subtype);
				if (EntrySubtype == null)
					validation.ReportMissingRequiredEntry(); // required

				validation.Start(DictNames.T);
				// T, CreationDate and Subj are read only to exercise the getters; no value rule is
				// applied to them.
				string entryT = EntryT;

				validation.Start(DictNames.Popup);
				PopUpAnnotationElement entryPopup = EntryPopup;
				if (entryPopup != null)
				{
					// Popup and IRT are expected to be indirect references, so an element without
					// a Ref is reported before it is validated.
					if (entryPopup.Ref == null && this.ValidationContext != null) this.ValidationContext.ReportNotIndirectObject();
					entryPopup.Validate(validation); // optional
				}

				validation.Start(DictNames.RC);
				Element entryRC = EntryRC;
				if (entryRC != null)
				{
					// RC may be either a text string or a stream; only the string form is read as
					// text here, and both forms are then validated as elements.
					if (entryRC.Atom is StringAtom) { string entryRCString = ((StringAtom)entryRC.Atom).Text; } // optional
					if (entryRC != null)
						entryRC.Validate(validation); // optional
				}

				validation.Start(DictNames.CreationDate);
				string entryCreationDate = EntryCreationDate;

				validation.Start(DictNames.IRT);
				AnnotationElement entryIRT = EntryIRT;
				if (entryIRT != null)
				{
					if (entryIRT.Ref == null && this.ValidationContext != null) this.ValidationContext.ReportNotIndirectObject();
					entryIRT.Validate(validation); // optional
				}

				validation.Start(DictNames.Subj);
				string entrySubj = EntrySubj;

				validation.Start(DictNames.RT);
				// RT is optional, so a null value falls through the default branch without a
				// report; only R and Group are accepted otherwise.
				switch (EntryRT)
				{
					case EntryNames.R: break; // optional
					case EntryNames.Group: break; // optional
					default: if (EntryRT != null) validation.ReportIncorrectEntryValue(EntryRT); break;
				}

				validation.Start(DictNames.ExData);
				ExternalDataElement entryExData = EntryExData;
				if (entryExData != null)
					entryExData.Validate(validation); // optional
			}
			catch (Exception ex)
			{
				validation.ReportException(this, ex);
			}
			finally
			{
				this.ValidationContext = null;
				validation.Finish(this);
			}
		}

		#endregion

		#region Entries

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected PopUpAnnotationElement mEntryPopup;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Element mEntryRC;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AnnotationElement mEntryIRT;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ExternalDataElement mEntryExData;


		/// <summary>
		/// The annotation's text label.
		/// </summary>
		public string EntryT
		{
			get { return GetString(DictNames.T); }
			set { SetString(DictNames.T, value); }
		}

		/// <summary>
		/// A popup annotation for entering or editing the text associated with this annotation.
		/// </summary>
		public PopUpAnnotationElement EntryPopup
		{
			get
			{
				if (this.mEntryPopup == null)
				{
					this.mEntryPopup = GetElement<PopUpAnnotationElement>(DictNames.Popup, true);
				}
				return this.mEntryPopup;
			}
			set
			{
				this.mEntryPopup = SetElement<PopUpAnnotationElement>(DictNames.Popup, true, null, value);
			}
		}

		/// <summary>
		/// A text<see cref="WebAlvetor.ABCpdf11.Atoms.StringAtom"/>, which can be displayed in place of the T entry.
		/// </summary>
		public Element EntryRC
		{
			get
			{
				if (this.mEntryRC == null)
				{
					// The raw atom is kept for the string case, while the resolved body decides
					// which form is being read.
					Atom atom = this.DictAtom[DictNames.RC],
						body = this.Host.Resolve(atom);
					if (body != null)
					{
						// The data can be provided either directly as a text string or as a stream.
						if (body is StringAtom)
						{
							// A string is wrapped in a plain Element around the original atom
							// rather than being resolved into a stream element.
							this.mEntryRC = new Element(atom, this.Host);
						}
						else
						{
							this.mEntryRC = GetElement<TextStreamElement>(DictNames.RC, true);
						}
					}
				}
				return this.mEntryRC;
			}
			set
			{
				// The order of these checks matters: a string atom is stored directly, a text
				// stream is stored as an indirect reference, any other element is autodetected,
				// and null removes the entry.
				if (value != null && value.Atom is StringAtom)
					this.mEntryRC = SetElement<Element>(DictNames.RC, false, ElementFactories.AutodetectFactory, value);
				else if (value is TextStreamElement)
					this.mEntryRC = SetElement<TextStreamElement>(DictNames.RC, true, null, value as TextStreamElement);
				else if (value != null)
					this.mEntryRC = SetElement<Element>(DictNames.RC, true, ElementFactories.AutodetectFactory, value);
				else
					this.mEntryRC = SetElement<Element>(DictNames.RC, false, null, null);
			}
		}

		/// <summary>
		/// The date and time the annotation was created.
		/// </summary>
		public string EntryCreationDate
		{
			get { return GetString(DictNames.CreationDate); }
			set { SetString(DictNames.CreationDate, value); }
		}

		/// <summary>
		/// The annotation that this annotation is in reply to.
		/// </summary>
		public AnnotationElement EntryIRT
		{
			get
			{
				if (this.mEntryIRT == null)
				{
					// Autodetection lets IRT return the specific annotation subclass instead of a
					// bare AnnotationElement.
					this.mEntryIRT = GetElement<AnnotationElement>(DictNames.IRT, true, ElementFactories.AutodetectFactory);
				}
				return this.mEntryIRT;
			}
			set
			{
				this.mEntryIRT = SetElement<AnnotationElement>(DictNames.IRT, true, ElementFactories.AutodetectFactory, value);
			}
		}

		/// <summary>
		/// Text representing a short description of the subject being addressed by the annotation.
		/// </summary>
		public string EntrySubj
		{
			get { return GetString(DictNames.Subj); }
			set { SetString(DictNames.Subj, value); }
		}

		/// <summary>
		/// A reply type, specifies the behavior of the annotation when it is grouped with another annotation using IRT.
		/// </summary>
		public string EntryRT
		{
			get { return GetName(DictNames.RT); }
			set { SetName(DictNames.RT, value); }
		}

		/// <summary>
		/// An indirect reference to an external data dictionary associated with the annotation.
		/// </summary>
		public ExternalDataElement EntryExData
		{
			get
			{
				if (this.mEntryExData == null)
				{
					this.mEntryExData = GetElement<ExternalDataElement>(DictNames.ExData, false);
				}
				return this.mEntryExData;
			}
			set
			{
				this.mEntryExData = SetElement<ExternalDataElement>(DictNames.ExData, false, null, value);
			}
		}

		/// <summary>
		/// Every cached entry field must be reset here, or a getter would return an element that no
		/// longer matches the dictionary.
		/// </summary>
		public override void ClearCache()
		{
			base.ClearCache();
			this.mEntryPopup = null;
			this.mEntryRC = null;
			this.mEntryIRT = null;
			this.mEntryExData = null;
		}

		#endregion
	}
}
