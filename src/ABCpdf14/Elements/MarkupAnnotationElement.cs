/*
 * Extends the annotation element with further string, name and reference entries, and makes new
 * instances indirect by default. Reference entries are resolved lazily and cached in protected
 * fields that ClearCache resets. EntryRC alone can hold either a plain string or a text stream, so
 * its getter and setter choose the representation from the atom's type. GetEntryVersion narrows
 * the key by length and first character before comparing strings. Validate runs the base
 * annotation checks first, then reads each entry in a fixed order, reporting a missing subtype,
 * references that are not indirect and an unexpected reply type, and recursing into referenced
 * elements.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Elements
{
	public class MarkupAnnotationElement : AnnotationElement
	{
		/// <summary>
		/// New markup annotations default to indirect; the relation constructor can still switch to
		/// direct when given CreationOptions.Direct.
		/// </summary>
		public MarkupAnnotationElement()
		{
			Indirect = true;
		}
		public MarkupAnnotationElement(Atom atom, IndirectObject host) : this()
		{
			if (!Assign(atom, host))
			{
				throw new ArgumentException(am.bkh(-420744256));
			}
		}
		public MarkupAnnotationElement(IndirectObject obj) : this()
		{
			if (!Assign(obj))
			{
				throw new ArgumentException(am.bkh(-420744436));
			}
		}
		public MarkupAnnotationElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			if (options == CreationOptions.Indirect)
			{
				Indirect = true;
			}
			if (options == CreationOptions.Direct)
			{
				Indirect = false;
			}
			Create(relation.Host);
		}
		public override object Clone()
		{
			return Element.Clone<MarkupAnnotationElement>(this, Indirect);
		}
		/// <summary>
		/// Adds the subtype key and the key behind EntryIRT to whatever the base annotation
		/// requires.
		/// </summary>
		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			entries.AddRange(new string[]
			{
				am.bkh(-420772616),
				am.bkh(-420798035)
			});
		}
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion pdfVersion = base.GetEntryVersion(entry);
			if (pdfVersion != 0)
			{
				return pdfVersion;
			}
			// The length and first-character switches only decide which string comparisons run; a
			// key matching none keeps the zero from the base. For example, a two-character key
			// starting with 'R' is compared against two keys, giving PDF15 for the one read by
			// EntryRC and PDF16 for the one read by EntryRT.
			if (entry != null)
			{
				switch (entry.Length)
				{
				case 2:
					switch (entry[0])
					{
					case 'I':
						if (entry == am.bkh(-420746532))
						{
							pdfVersion = PDFVersion.PDF16;
						}
						break;
					case 'R':
						if (entry == am.bkh(-420743223))
						{
							pdfVersion = PDFVersion.PDF15;
						}
						else if (entry == am.bkh(-420796262))
						{
							pdfVersion = PDFVersion.PDF16;
						}
						break;
					}
					break;
				// The seven-character key is the subtype key that Validate checks first, and it
				// maps to PDF17Extension3.
				case 7:
					if (entry == am.bkh(-420772616))
					{
						pdfVersion = PDFVersion.PDF17Extension3;
					}
					break;
				case 1:
					if (entry == am.bkh(-420746848))
					{
						pdfVersion = PDFVersion.PDF11;
					}
					break;
				case 5:
					if (entry == am.bkh(-420743175))
					{
						pdfVersion = PDFVersion.PDF13;
					}
					break;
				case 12:
					if (entry == am.bkh(-420745354))
					{
						pdfVersion = PDFVersion.PDF15;
					}
					break;
				case 3:
					if (entry == am.bkh(-420798035))
					{
						pdfVersion = PDFVersion.PDF15;
					}
					break;
				case 4:
					if (entry == am.bkh(-420798053))
					{
						pdfVersion = PDFVersion.PDF15;
					}
					break;
				case 6:
					if (entry == am.bkh(-420792635))
					{
						pdfVersion = PDFVersion.PDF17;
					}
					break;
				}
			}
			return pdfVersion;
		}
		public override void Validate(Validation validation)
		{
			try
			{
				if (!validation.Start(this))
				{
					return;
				}
				base.Validate(validation);
				ValidationContext = validation;
				validation.Start(am.bkh(-420772616));
				if (EntrySubtype == null)
				{
					validation.ReportMissingRequiredEntry();
				}
				validation.Start(am.bkh(-420746848));
				string entryT = EntryT;
				validation.Start(am.bkh(-420743175));
				PopUpAnnotationElement entryPopup = EntryPopup;
				if (entryPopup != null)
				{
					// The pop-up, like the reply target below, is reported when it has no Ref but
					// is still validated.
					if (entryPopup.Ref == null && ValidationContext != null)
					{
						ValidationContext.ReportNotIndirectObject();
					}
					entryPopup.Validate(validation);
				}
				validation.Start(am.bkh(-420743223));
				Element entryRC = EntryRC;
				if (entryRC != null && entryRC.Atom is StringAtom)
				{
					string text = ((StringAtom)entryRC.Atom).Text;
				}
				if (entryRC != null && entryRC != null)
				{
					entryRC.Validate(validation);
				}
				validation.Start(am.bkh(-420745354));
				string entryCreationDate = EntryCreationDate;
				validation.Start(am.bkh(-420798035));
				AnnotationElement entryIRT = EntryIRT;
				if (entryIRT != null)
				{
					if (entryIRT.Ref == null && ValidationContext != null)
					{
						ValidationContext.ReportNotIndirectObject();
					}
					entryIRT.Validate(validation);
				}
				validation.Start(am.bkh(-420798053));
				string entrySubj = EntrySubj;
				validation.Start(am.bkh(-420796262));
				string entryRT = EntryRT;
				// A present reply type must equal one of two accepted names, and anything else is
				// reported with its value; null passes.
				if (entryRT != am.bkh(-420750981) && entryRT != am.bkh(-420790510) && entryRT != null)
				{
					validation.ReportIncorrectEntryValue(entryRT);
				}
				validation.Start(am.bkh(-420792635));
				ExternalDataElement entryExData = EntryExData;
				if (entryExData != null)
				{
					// External data is validated without the indirect-object check used for the
					// pop-up and reply target.
					entryExData.Validate(validation);
				}
			}
			catch (Exception ex)
			{
				validation.ReportException(this, ex);
			}
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}
		public string EntryT
		{
			get
			{
				return GetString(am.bkh(-420746848));
			}
			set
			{
				SetString(am.bkh(-420746848), value);
			}
		}
		public PopUpAnnotationElement EntryPopup
		{
			get
			{
				if (this.mEntryPopup == null)
				{
					this.mEntryPopup = GetElement<PopUpAnnotationElement>(am.bkh(-420743175), true, null);
				}
				return this.mEntryPopup;
			}
			set
			{
				this.mEntryPopup = SetElement<PopUpAnnotationElement>(am.bkh(-420743175), true, null, value);
			}
		}
		public Element EntryRC
		{
			get
			{
				if (this.mEntryRC == null)
				{
					// The raw atom is kept for the plain Element, while its resolved form chooses
					// the kind: a string, even one reached through a reference, becomes an Element
					// over the unresolved atom, and anything else is fetched as a
					// TextStreamElement.
					Atom atom = DictAtom[am.bkh(-420743223)];
					Atom resolved = Host.Resolve(atom);
					// When Resolve yields null, nothing is cached and the getter returns null, so
					// the lookup repeats on the next read.
					if (resolved != null)
					{
						if (resolved is StringAtom)
						{
							this.mEntryRC = new Element(atom, Host);
						}
						else
						{
							this.mEntryRC = GetElement<TextStreamElement>(am.bkh(-420743223), true, null);
						}
					}
				}
				return this.mEntryRC;
			}
			set
			{
				// A string value is stored with the flag false, matching the getter's handling of
				// strings.
				if (value != null && value.Atom is StringAtom)
				{
					this.mEntryRC = SetElement<Element>(am.bkh(-420743223), false, ElementFactories.AutodetectFactory, value);
					return;
				}
				// A text stream goes through the typed overload with the flag true and no factory.
				if (value is TextStreamElement)
				{
					this.mEntryRC = SetElement<TextStreamElement>(am.bkh(-420743223), true, null, (TextStreamElement)value);
					return;
				}
				// Any other element is stored with the flag true and the autodetect factory.
				if (value != null)
				{
					this.mEntryRC = SetElement<Element>(am.bkh(-420743223), true, ElementFactories.AutodetectFactory, value);
					return;
				}
				// Null reaches this call with no factory, and the cache takes whatever SetElement
				// returns.
				this.mEntryRC = SetElement<Element>(am.bkh(-420743223), false, null, null);
			}
		}
		public string EntryCreationDate
		{
			get
			{
				return GetString(am.bkh(-420745354));
			}
			set
			{
				SetString(am.bkh(-420745354), value);
			}
		}
		public AnnotationElement EntryIRT
		{
			get
			{
				if (this.mEntryIRT == null)
				{
					// Unlike EntryPopup, this entry is fetched through the autodetect factory, so
					// the factory chooses the element type that is cached.
					this.mEntryIRT = GetElement<AnnotationElement>(am.bkh(-420798035), true, ElementFactories.AutodetectFactory);
				}
				return this.mEntryIRT;
			}
			set
			{
				this.mEntryIRT = SetElement<AnnotationElement>(am.bkh(-420798035), true, ElementFactories.AutodetectFactory, value);
			}
		}
		public string EntrySubj
		{
			get
			{
				return GetString(am.bkh(-420798053));
			}
			set
			{
				SetString(am.bkh(-420798053), value);
			}
		}
		public string EntryRT
		{
			get
			{
				return GetName(am.bkh(-420796262));
			}
			set
			{
				SetName(am.bkh(-420796262), value);
			}
		}
		/// <summary>
		/// This is the only virtual entry in the class, and Validate does not read it.
		/// </summary>
		public virtual string EntryIT
		{
			get
			{
				return GetName(am.bkh(-420746532));
			}
			set
			{
				SetName(am.bkh(-420746532), value);
			}
		}
		public ExternalDataElement EntryExData
		{
			get
			{
				if (this.mEntryExData == null)
				{
					this.mEntryExData = GetElement<ExternalDataElement>(am.bkh(-420792635), false, null);
				}
				return this.mEntryExData;
			}
			set
			{
				this.mEntryExData = SetElement<ExternalDataElement>(am.bkh(-420792635), false, null, value);
			}
		}
		/// <summary>
		/// Resets the four cached references; the string and name entries are read from the
		/// dictionary on each access.
		/// </summary>
		public override void ClearCache()
		{
			base.ClearCache();
			this.mEntryPopup = null;
			this.mEntryRC = null;
			this.mEntryIRT = null;
			this.mEntryExData = null;
		}
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected PopUpAnnotationElement mEntryPopup;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected Element mEntryRC;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected AnnotationElement mEntryIRT;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected ExternalDataElement mEntryExData;
	}
}
