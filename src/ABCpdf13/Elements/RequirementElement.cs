/*
 * Models a RequirementElement dictionary with these entries: two names read directly, a cached
 * array of RequirementHandlerElement items, an entry that may be a name or an ExtensionsElement, a
 * number, and cached encryption and signature elements. GetEntryVersion assigns each known key
 * PDF10 or PDF20 by switching on key length and first character. Validate checks EntryType and
 * EntryS, then walks the handler array and the nested elements. It lends its ValidationContext to
 * the array while the handlers are checked.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;

namespace WebAlvetor.ABCpdf13.Elements
{
	public class RequirementElement : Element
	{
		/// <summary>
		/// Caches filled by the property getters on first read and cleared by ClearCache. Validate
		/// relies on the EntryRH getter having filled mEntryRH before it uses the field.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<RequirementHandlerElement> mEntryRH;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Element mEntryV;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected EncryptionElement mEntryEncrypt;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected SignatureElement mEntryDigSig;

		public RequirementElement()
		{
		}

		public RequirementElement(Atom atom, IndirectObject host)
			: this()
		{
			if (!Assign(atom, host))
			{
				throw new ArgumentException(am.bkh(-420744256));
			}
		}

		public RequirementElement(IndirectObject obj)
			: this()
		{
			if (!Assign(obj))
			{
				throw new ArgumentException(am.bkh(-420744436));
			}
		}

		public RequirementElement(Element relation, CreationOptions options = CreationOptions.Default)
			: this()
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

		public override bool Assign(Atom atom, IndirectObject host)
		{
			return base.Assign(atom, host) && Atom is DictAtom;
		}

		public override object Clone()
		{
			return Element.Clone(this, Indirect);
		}

		/// <summary>
		/// Adds three required keys to the base's list.
		/// </summary>
		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			entries.AddRange(new string[3]
			{
				am.bkh(-420750033),
				am.bkh(-420805430),
				am.bkh(-420782780)
			});
		}

		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion entryVersion = base.GetEntryVersion(entry);
			if (entryVersion != 0)
			{
				return entryVersion;
			}
			// A null key skips the switch and returns the base's zero result.
			if (entry != null)
			{
				// Key length and then first character narrow the choice to at most one candidate.
				// For example, a one-character key 'V' returns PDF20 and 'S' returns PDF10, while
				// any other one-character key breaks out and returns the base's result.
				switch (entry.Length)
				{
				case 1:
					switch (entry[0])
					{
					case 'S':
						return PDFVersion.PDF10;
					case 'V':
						return PDFVersion.PDF20;
					}
					break;
				// Seven-character keys are split by first letter and then compared in full. An 'E'
				// key gives PDF10 and a 'P' key gives PDF20 only on an exact match.
				case 7:
					switch (entry[0])
					{
					case 'E':
						if (entry == am.bkh(-420805430))
						{
							return PDFVersion.PDF10;
						}
						break;
					case 'P':
						if (entry == am.bkh(-420782418))
						{
							return PDFVersion.PDF20;
						}
						break;
					}
					break;
				case 4:
					if (entry == am.bkh(-420760090))
					{
						return PDFVersion.PDF10;
					}
					break;
				case 2:
					if (entry == am.bkh(-420782415))
					{
						return PDFVersion.PDF10;
					}
					break;
				case 6:
					if (entry == am.bkh(-420782780))
					{
						return PDFVersion.PDF20;
					}
					break;
				}
			}
			return entryVersion;
		}

		public override void Validate(Validation validation)
		{
			// Exceptions are reported, not thrown. The finally block resets ValidationContext and
			// calls Finish even after the early return.
			try
			{
				if (!validation.Start(this))
				{
					return;
				}
				base.Validate(validation);
				ValidationContext = validation;
				validation.Start(am.bkh(-420760090));
				string entryType = EntryType;
				if ((!(entryType == am.bkh(-420790279))) && entryType != null)
				{
					validation.ReportIncorrectEntryValue(entryType);
				}
				validation.Start(am.bkh(-420750033));
				string text = EntryS;
				// A null EntryS is reported as missing. Any present value other than the one
				// accepted name is reported as incorrect.
				if (text == null)
				{
					validation.ReportMissingRequiredEntry();
				}
				if ((!(text == am.bkh(-420793520))) && text != null)
				{
					validation.ReportIncorrectEntryValue(text);
				}
				validation.Start(am.bkh(-420782415));
				ArrayElement<RequirementHandlerElement> entryRH = EntryRH;
				// The count is read once before the loop, and null items are skipped. The array
				// borrows this element's ValidationContext during the loop and has it cleared in
				// the finally block, even if a handler throws.
				if (entryRH != null)
				{
					int count = entryRH.Count;
					try
					{
						// The EntryRH getter returns mEntryRH, so the field is non-null whenever
						// entryRH is.
						mEntryRH.ValidationContext = ValidationContext;
						for (int i = 0; i < count; i++)
						{
							RequirementHandlerElement element = entryRH[i];
							element?.Validate(validation);
						}
					}
					finally
					{
						mEntryRH.ValidationContext = null;
					}
				}
				validation.Start(am.bkh(-420746856));
				Element entryV = EntryV;
				if (entryV != null && entryV.Atom is NameAtom nameAtom)
				{
					string text2 = nameAtom.Text;
				}
				// EntryV is validated whether it holds a plain name element or an extensions
				// element.
				entryV?.Validate(validation);
				validation.Start(am.bkh(-420782418));
				int? entryPenalty = EntryPenalty;
				validation.Start(am.bkh(-420805430));
				EncryptionElement entryEncrypt = EntryEncrypt;
				entryEncrypt?.Validate(validation);
				validation.Start(am.bkh(-420782780));
				SignatureElement entryDigSig = EntryDigSig;
				// The signature element is validated only when present.
				if (entryDigSig != null)
				{
					entryDigSig.Validate(validation);
				}
			}
			catch (Exception e)
			{
				validation.ReportException(this, e);
			}
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}

		public string EntryType
		{
			get
			{
				return GetName(am.bkh(-420760090));
			}
			set
			{
				SetName(am.bkh(-420760090), value);
			}
		}

		public string EntryS
		{
			get
			{
				return GetName(am.bkh(-420750033));
			}
			set
			{
				SetName(am.bkh(-420750033), value);
			}
		}

		public ArrayElement<RequirementHandlerElement> EntryRH
		{
			get
			{
				if (mEntryRH == null)
				{
					mEntryRH = GetArrayElement<RequirementHandlerElement>(am.bkh(-420782415));
				}
				return mEntryRH;
			}
			set
			{
				mEntryRH = SetArrayElement<RequirementHandlerElement>(am.bkh(-420782415), false, false, false, null, value);
			}
		}

		public Element EntryV
		{
			get
			{
				if (mEntryV == null)
				{
					// The resolved atom decides the type. A name wraps the unresolved atom in a
					// plain Element, anything else is read as an ExtensionsElement, and a missing
					// entry leaves the cache null.
					Atom atom = DictAtom[am.bkh(-420746856)];
					Atom o = Host.Resolve(atom);
					if (o != null)
					{
						mEntryV = ((!(o is NameAtom)) ? GetElement<ExtensionsElement>(am.bkh(-420746856)) : new Element(atom, Host));
					}
				}
				return mEntryV;
			}
			set
			{
				// The branch depends on the value: a name-atom element, an ExtensionsElement, any
				// other element, or null. Every branch passes required: false, and the cache holds
				// the result of SetElement.
				if (value != null && value.Atom is NameAtom)
				{
					mEntryV = SetElement<Element>(am.bkh(-420746856), required: false, ElementFactories.AutodetectFactory, value);
				}
				else if (value is ExtensionsElement)
				{
					mEntryV = SetElement<ExtensionsElement>(am.bkh(-420746856), required: false, null, value as ExtensionsElement);
				}
				else if (value != null)
				{
					mEntryV = SetElement<Element>(am.bkh(-420746856), required: false, ElementFactories.AutodetectFactory, value);
				}
				else
				{
					mEntryV = SetElement<Element>(am.bkh(-420746856), required: false, null, null);
				}
			}
		}

		public int? EntryPenalty
		{
			get
			{
				return GetNum(am.bkh(-420782418));
			}
			set
			{
				SetNum(am.bkh(-420782418), value);
			}
		}

		public EncryptionElement EntryEncrypt
		{
			get
			{
				if (mEntryEncrypt == null)
				{
					// The encryption-specific factory is used both here and in the setter, so
					// reads and writes build the element the same way.
					mEntryEncrypt = GetElement<EncryptionElement>(am.bkh(-420805430), required: false, ElementFactories.EncryptionElementFromAtom);
				}
				return mEntryEncrypt;
			}
			set
			{
				mEntryEncrypt = SetElement<EncryptionElement>(am.bkh(-420805430), required: false, ElementFactories.EncryptionElementFromAtom, value);
			}
		}

		public SignatureElement EntryDigSig
		{
			get
			{
				if (mEntryDigSig == null)
				{
					mEntryDigSig = GetElement<SignatureElement>(am.bkh(-420782780));
				}
				return mEntryDigSig;
			}
			set
			{
				mEntryDigSig = SetElement<SignatureElement>(am.bkh(-420782780), required: false, null, value);
			}
		}

		/// <summary>
		/// Clears all four cached entries after the base's own clearing.
		/// </summary>
		public override void ClearCache()
		{
			base.ClearCache();
			mEntryRH = null;
			mEntryV = null;
			mEntryEncrypt = null;
			mEntryDigSig = null;
		}
	}
}
