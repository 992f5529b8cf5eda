/*
 * Wraps a rendition action dictionary and exposes its entries as typed properties that are checked
 * during validation. EntryR, EntryAN and EntryJS are read lazily into protected fields and kept
 * until ClearCache resets them. EntryOP reads from and writes to the dictionary on every access.
 * Validate checks the entries in a fixed order, calling Start with each key before checking that
 * entry. Nested elements are passed the same Validation through their own Validate calls.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;

namespace WebAlvetor.ABCpdf13.Elements
{
	public class RenditionActionElement : ActionElement
	{
		/// <summary>
		/// Caches for the element-valued entries. Each is filled on its first get. A missing entry
		/// leaves the field null, so the lookup is repeated on the next get.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected RenditionElement mEntryR;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ScreenAnnotationElement mEntryAN;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Element mEntryJS;

		public RenditionActionElement()
		{
		}

		/// <summary>
		/// Wraps an existing atom within its host and throws ArgumentException when Assign rejects
		/// it, so a successfully constructed instance is always assigned.
		/// </summary>
		public RenditionActionElement(Atom atom, IndirectObject host)
			: this()
		{
			if (!Assign(atom, host))
			{
				throw new ArgumentException(am.bkh(-420744256));
			}
		}

		public RenditionActionElement(IndirectObject obj)
			: this()
		{
			if (!Assign(obj))
			{
				throw new ArgumentException(am.bkh(-420744436));
			}
		}

		/// <summary>
		/// Builds a new element in the host of relation. Only the Indirect and Direct options
		/// change Indirect; Default keeps the starting value. A null relation throws when
		/// relation.Host is read.
		/// </summary>
		public RenditionActionElement(Element relation, CreationOptions options = CreationOptions.Default)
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

		/// <summary>
		/// The copy keeps this element's Indirect setting.
		/// </summary>
		public override object Clone()
		{
			return Element.Clone(this, Indirect);
		}

		/// <summary>
		/// Appends this type's five required keys after the keys the base reports.
		/// </summary>
		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			entries.AddRange(new string[5]
			{
				am.bkh(-420750033),
				am.bkh(-420750981),
				am.bkh(-420792285),
				am.bkh(-420795348),
				am.bkh(-420794639)
			});
		}

		/// <summary>
		/// A nonzero version from the base takes priority. Otherwise each of the five keys known
		/// here maps to PDF10, and any other key returns the base's zero result.
		/// </summary>
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion entryVersion = base.GetEntryVersion(entry);
			if (entryVersion != 0)
			{
				return entryVersion;
			}
			if (!(entry == am.bkh(-420750033)))
			{
				if (entry == am.bkh(-420750981) || entry == am.bkh(-420792285) || entry == am.bkh(-420795348) || entry == am.bkh(-420794639))
				{
					return PDFVersion.PDF10;
				}
				return entryVersion;
			}
			return PDFVersion.PDF10;
		}

		public override void Validate(Validation validation)
		{
			// Exceptions are reported to validation rather than thrown. The finally block clears
			// ValidationContext and calls Finish even when Start returns false and the method
			// returns early.
			try
			{
				if (!validation.Start(this))
				{
					return;
				}
				base.Validate(validation);
				ValidationContext = validation;
				// Each Start with a key comes before that entry's checks and nested Validate
				// calls, so reports belong to the entry just named.
				validation.Start(am.bkh(-420750033));
				string entryS = EntryS;
				// A null EntryS is reported as a missing required entry. A present value other
				// than the one accepted name is reported as incorrect.
				if (entryS == null)
				{
					validation.ReportMissingRequiredEntry();
				}
				if ((!(entryS == am.bkh(-420744114))) && entryS != null)
				{
					validation.ReportIncorrectEntryValue(entryS);
				}
				validation.Start(am.bkh(-420750981));
				EntryR?.Validate(validation);
				validation.Start(am.bkh(-420792285));
				ScreenAnnotationElement entryAN = EntryAN;
				if (entryAN != null)
				{
					// The annotation is reported as not indirect when it has no Ref.
					// ValidationContext was set above, so this check runs here.
					if (entryAN.Ref == null && ValidationContext != null)
					{
						ValidationContext.ReportNotIndirectObject();
					}
					entryAN.Validate(validation);
				}
				validation.Start(am.bkh(-420795348));
				int? entryOP = EntryOP;
				// Comparisons on a null int? are false, so an absent EntryOP passes. A present
				// value must lie in 0 through 4: for example, 5 fails the second test and -1 fails
				// the first.
				if (entryOP < 0 && entryOP.HasValue)
				{
					validation.ReportIncorrectEntryValue(entryOP.ToString());
				}
				if (entryOP > 4 && entryOP.HasValue)
				{
					validation.ReportIncorrectEntryValue(entryOP.ToString());
				}
				validation.Start(am.bkh(-420794639));
				Element entryJS = EntryJS;
				if (entryJS != null && entryJS.Atom is StringAtom stringAtom)
				{
					string text = stringAtom.Text;
				}
				entryJS?.Validate(validation);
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

		public RenditionElement EntryR
		{
			get
			{
				if (mEntryR == null)
				{
					mEntryR = GetElement<RenditionElement>(am.bkh(-420750981), required: false, ElementFactories.AutodetectFactory);
				}
				return mEntryR;
			}
			set
			{
				mEntryR = SetElement<RenditionElement>(am.bkh(-420750981), required: false, ElementFactories.AutodetectFactory, value);
			}
		}

		public ScreenAnnotationElement EntryAN
		{
			get
			{
				if (mEntryAN == null)
				{
					mEntryAN = GetElement<ScreenAnnotationElement>(am.bkh(-420792285), required: true);
				}
				return mEntryAN;
			}
			set
			{
				mEntryAN = SetElement<ScreenAnnotationElement>(am.bkh(-420792285), required: true, null, value);
			}
		}

		public int? EntryOP
		{
			get
			{
				return GetNum(am.bkh(-420795348));
			}
			set
			{
				SetNum(am.bkh(-420795348), value);
			}
		}

		public Element EntryJS
		{
			get
			{
				if (mEntryJS == null)
				{
					// The raw atom is kept, and its resolved form decides the type. A string wraps
					// the unresolved atom in a plain Element, and anything else is read as a
					// StreamElement.
					Atom atom = DictAtom[am.bkh(-420794639)];
					Atom o = Host.Resolve(atom);
					if (o != null)
					{
						mEntryJS = ((!(o is StringAtom)) ? GetElement<StreamElement>(am.bkh(-420794639), required: true) : new Element(atom, Host));
					}
				}
				return mEntryJS;
			}
			set
			{
				// The branch depends on the value: a string-atom element, a StreamElement, any
				// other element, or null. Each branch calls SetElement with its own required flag
				// and factory, and the cache holds what SetElement returns.
				if (value != null && value.Atom is StringAtom)
				{
					mEntryJS = SetElement<Element>(am.bkh(-420794639), required: false, ElementFactories.AutodetectFactory, value);
				}
				else if (value is StreamElement)
				{
					mEntryJS = SetElement<StreamElement>(am.bkh(-420794639), required: true, null, value as StreamElement);
				}
				else if (value != null)
				{
					mEntryJS = SetElement<Element>(am.bkh(-420794639), required: true, ElementFactories.AutodetectFactory, value);
				}
				else
				{
					mEntryJS = SetElement<Element>(am.bkh(-420794639), required: false, null, null);
				}
			}
		}

		/// <summary>
		/// Drops the three cached elements after the base clears its own state, so the next get
		/// rereads the dictionary.
		/// </summary>
		public override void ClearCache()
		{
			base.ClearCache();
			mEntryR = null;
			mEntryAN = null;
			mEntryJS = null;
		}
	}
}
