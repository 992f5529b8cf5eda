using System;
using System.Collections.Generic;
using System.Diagnostics;

using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;

namespace WebAlvetor.ABCpdf11.Elements
{
	/// <summary>
	/// Represents media clip data dictionary.
	/// </summary>
	public class MediaClipDataElement : MediaClipElement
	{
		#region Constructors

		/// <summary>
		/// Create a default MediaClipData.
		/// </summary>
		public MediaClipDataElement() : base() { }

		/// <summary>
		/// Constructs an element using a valid Atom and Host.
		/// </summary>
		/// <param name="atom">Atom containing Ref.</param>
		/// <param name="host">Owner of the Atom.</param>
		public MediaClipDataElement(Atom atom, IndirectObject host) : this()
		{
			// Assign comes from MediaClipElement; a rejected atom makes the constructor throw
			// ArgumentException.
			if (!Assign(atom, host))
				throw(new System.ArgumentException(Errors.InvalidAtomType));
		}

		/// <summary>
		/// Constructs an element using an IndirectObject.
		/// </summary>
		/// <param name="obj">An IndirectObject.</param>
		public MediaClipDataElement(IndirectObject obj) : this()
		{
			if (!Assign(obj)) throw(new System.ArgumentException(Errors.InvalidAtomType));
		}

		/// <summary>
		/// Constructs a new element using another element for context.
		/// </summary>
		/// <param name="relation">Source element.</param>
		/// <param name="options">Creation options.</param>
		public MediaClipDataElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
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
			return Element.Clone<MediaClipDataElement>(this, Indirect);
		}

		#endregion

		#region Validate

		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			// S and D are added to the base class's required entries, so the base list is gathered
			// first.
			entries.AddRange(new string[] { DictNames.S, DictNames.D });
		}

		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion verOK = base.GetEntryVersion(entry);
			// Versions known to MediaClipElement win; only entries it leaves unspecified are
			// looked up here.
			if (verOK != PDFVersion.PDFUnpecified) return verOK;
			switch (entry)
			{
				case DictNames.Type: verOK = PDFVersion.PDF10; break;
				case DictNames.S: verOK = PDFVersion.PDF10; break;
				case DictNames.D: verOK = PDFVersion.PDF10; break;
				case DictNames.CT: verOK = PDFVersion.PDF10; break;
				case DictNames.P: verOK = PDFVersion.PDF10; break;
				case DictNames.Alt: verOK = PDFVersion.PDF10; break;
				case DictNames.PL: verOK = PDFVersion.PDF10; break;
				case DictNames.MH: verOK = PDFVersion.PDF10; break;
				case DictNames.BE: verOK = PDFVersion.PDF10; break;
			}
			return verOK;
		}

		public override void Validate(Validation validation)
		{
			try
			{
				if (!validation.Start(this)) return;
				base.Validate(validation);

				this.ValidationContext = validation;
				validation.Start(DictNames.Type);
				// Type is optional, but when present it must be MediaClip.
				switch (EntryType)
				{
					case EntryNames.MediaClip: break; // optional
					default:
						if (EntryType != null) validation.ReportIncorrectEntryValue(EntryType);
						break;
				}

				validation.Start(DictNames.S);
				string entryS = EntryS;
				// A missing S is reported once; the default branch then reports a wrong value only
				// for a non-null name other than MediaClipData.
				if (entryS == null)
					validation.ReportMissingRequiredEntry(); // required
				switch (entryS)
				{
					case EntryNames.MediaClipData: break; // required
					default:
						if (entryS != null) validation.ReportIncorrectEntryValue(entryS);
						break;
				}

				validation.Start(DictNames.D);
				// D is listed as required, but a missing D is not reported here; only a present D
				// is validated.
				Element entryD = EntryD;
				if (entryD != null)
					entryD.Validate(validation); // required

				validation.Start(DictNames.CT);
				string entryCT = EntryCT;

				validation.Start(DictNames.P);
				MediaPermissionsElement entryP = EntryP;
				if (entryP != null)
					entryP.Validate(validation); // optional

				validation.Start(DictNames.Alt);
				// The items are read only to exercise the getter under the current validation
				// context; no value rule is applied to them.
				IList<string> entryAlt = EntryAlt;
				if (entryAlt != null)
				{
					int iCount = entryAlt.Count;
					try
					{
						// mEntryAlt is the field the getter just cached, so the context is set on
						// the same object being read, and cleared in finally even if a read
						// throws.
						this.mEntryAlt.ValidationContext = ValidationContext;
						for (int i = 0; i < iCount; i++)
						{
							string str = entryAlt[i];
						}
					}
					finally
					{
						this.mEntryAlt.ValidationContext = null;
					}
				} // optional

				validation.Start(DictNames.PL);
				MediaPlayersElement entryPL = EntryPL;
				if (entryPL != null)
					entryPL.Validate(validation); // optional

				validation.Start(DictNames.MH);
				Element entryMH = EntryMH;
				if (entryMH != null)
					entryMH.Validate(validation); // optional

				validation.Start(DictNames.BE);
				Element entryBE = EntryBE;
				if (entryBE != null)
					entryBE.Validate(validation); // optional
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
		protected Element mEntryD;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected MediaPermissionsElement mEntryP;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<string> mEntryAlt;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected MediaPlayersElement mEntryPL;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Element mEntryMH;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Element mEntryBE;

		/// <summary>
		/// The file specification or a stream containing the data.
		/// </summary>
		public Element EntryD
		{
			get
			{
				if (this.mEntryD == null)
				{
					Atom atom = this.DictAtom[DictNames.D],
						body = this.Host.Resolve(atom);
					if (body != null)
					{
						// A string or a resolved dictionary without a stream Length key is read as a
						// file specification; every other body, including a stream, is read as a form XObject.
						if (body is StringAtom || (body is DictAtom && ((DictAtom)body)["Length"] == null))
						{
							this.mEntryD = GetElement<FileSpecificationElement>(DictNames.D, true, ElementFactories.FileSpecificationFactory);
						}
						else
						{
							this.mEntryD = GetElement<FormXObjectElement>(DictNames.D, true);
						}
					}
				}
				return this.mEntryD;
			}
			set
			{
				// The order matters: file specifications and form XObjects keep their own typed
				// storage, any other element is autodetected, and null removes the entry.
				if (value is FileSpecificationElement)
				{
					this.mEntryD = SetElement<FileSpecificationElement>(DictNames.D, true, ElementFactories.FileSpecificationFactory, value as FileSpecificationElement);
				}
				else if (value is FormXObjectElement)
				{
					this.mEntryD = SetElement<FormXObjectElement>(DictNames.D, true, null, value as FormXObjectElement);
				}
				else if (value != null)
				{
					this.mEntryD = SetElement<Element>(DictNames.D, true, ElementFactories.AutodetectFactory, value);
				}
				else
				{
					this.mEntryD = SetElement<Element>(DictNames.D, false, null, null);
				}
			}
		}

		/// <summary>
		/// The MIME type of the data.
		/// </summary>
		public string EntryCT
		{
			get { return GetString(DictNames.CT); }
			set { SetString(DictNames.CT, value); }
		}

		/// <summary>
		/// The media permissions dictionary.
		/// </summary>
		public MediaPermissionsElement EntryP
		{
			get
			{
				if (this.mEntryP == null)
				{
					this.mEntryP = GetElement<MediaPermissionsElement>(DictNames.P, false);
				}
				return this.mEntryP;
			}
			set
			{
				this.mEntryP = SetElement<MediaPermissionsElement>(DictNames.P, false, null, value);
			}
		}

		/// <summary>
		/// A list of alternate filenames.
		/// </summary>
		public IList<string> EntryAlt
		{
			get
			{
				if (this.mEntryAlt == null)
				{
					this.mEntryAlt = GetAtomicArrayElement<string>(DictNames.Alt, false, AtomicTypes.Strings);
				}
				return this.mEntryAlt;
			}
			set
			{
				// The current cache is passed in so that SetAtomicArrayElement can reuse or
				// replace it when storing the new list.
				this.mEntryAlt = SetAtomicArrayElement<string>(DictNames.Alt, AtomicTypes.Strings, this.mEntryAlt, value);
			}
		}

		/// <summary>
		/// A list of alternate media player descriptors.
		/// </summary>
		public MediaPlayersElement EntryPL
		{
			get
			{
				if (this.mEntryPL == null)
				{
					this.mEntryPL = GetElement<MediaPlayersElement>(DictNames.PL, false);
				}
				return this.mEntryPL;
			}
			set
			{
				this.mEntryPL = SetElement<MediaPlayersElement>(DictNames.PL, false, null, value);
			}
		}

		/// <summary>
		/// A list of name-value pairs specifying parameters such as a Flash application's Flashvars parameters.
		/// </summary>
		public Element EntryMH
		{
			get
			{
				if (this.mEntryMH == null)
				{
					this.mEntryMH = GetElement<Element>(DictNames.MH, false);
				}
				return this.mEntryMH;
			}
			set
			{
				this.mEntryMH = SetElement<Element>(DictNames.MH, false, null, value);
			}
		}

		/// <summary>
		/// A collection of parameters used by a media player to configure and display a list of common options presented to the end user.
		/// </summary>
		public Element EntryBE
		{
			get
			{
				if (this.mEntryBE == null)
				{
					this.mEntryBE = GetElement<Element>(DictNames.BE, false);
				}
				return this.mEntryBE;
			}
			set
			{
				this.mEntryBE = SetElement<Element>(DictNames.BE, false, null, value);
			}
		}

		/// <summary>
		/// Every cached entry field must be reset here, or a getter would keep returning an element
		/// from the previous dictionary state.
		/// </summary>
		public override void ClearCache()
		{
			base.ClearCache();
			this.mEntryD = null;
			this.mEntryP = null;
			this.mEntryAlt = null;
			this.mEntryPL = null;
			this.mEntryMH = null;
			this.mEntryBE = null;
		}

		#endregion
	}
}
