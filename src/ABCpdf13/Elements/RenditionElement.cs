/*
 * Wraps a rendition dictionary and accepts only dictionary atoms. EntryType, EntryS and EntryN
 * read the dictionary directly on each access, while EntryMH and EntryBE are cached nested
 * elements. Validate checks EntryType and EntryS against accepted names, then validates whichever
 * nested elements are present.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;

namespace WebAlvetor.ABCpdf13.Elements
{
	public class RenditionElement : Element
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Element mEntryMH;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Element mEntryBE;

		public RenditionElement()
		{
		}

		public RenditionElement(Atom atom, IndirectObject host)
			: this()
		{
			if (!Assign(atom, host))
			{
				throw new ArgumentException(am.bkh(-420744256));
			}
		}

		public RenditionElement(IndirectObject obj)
			: this()
		{
			if (!Assign(obj))
			{
				throw new ArgumentException(am.bkh(-420744436));
			}
		}

		public RenditionElement(Element relation, CreationOptions options = CreationOptions.Default)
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
		/// Assignment succeeds only when the base accepts the atom and the result is a dictionary.
		/// The constructors turn a false result into an ArgumentException.
		/// </summary>
		public override bool Assign(Atom atom, IndirectObject host)
		{
			return base.Assign(atom, host) && Atom is DictAtom;
		}

		public override object Clone()
		{
			return Element.Clone(this, Indirect);
		}

		/// <summary>
		/// Adds one required key to the base's list.
		/// </summary>
		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			entries.AddRange(new string[1]
			{
				am.bkh(-420750033)
			});
		}

		/// <summary>
		/// A nonzero version from the base wins. Otherwise the five keys known here map to PDF10,
		/// and any other key keeps the base's zero result.
		/// </summary>
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion entryVersion = base.GetEntryVersion(entry);
			if (entryVersion != 0)
			{
				return entryVersion;
			}
			if (!(entry == am.bkh(-420760090)))
			{
				if (entry == am.bkh(-420750033) || entry == am.bkh(-420743424) || entry == am.bkh(-420798076) || entry == am.bkh(-420745700))
				{
					return PDFVersion.PDF10;
				}
				return entryVersion;
			}
			return PDFVersion.PDF10;
		}

		/// <summary>
		/// Exceptions go to ReportException. The finally block resets ValidationContext and calls
		/// Finish on every path, including the early return when Start declines this element.
		/// </summary>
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
				validation.Start(am.bkh(-420760090));
				string entryType = EntryType;
				// EntryType may be absent, but if present it must equal the one accepted name.
				if ((!(entryType == am.bkh(-420744114))) && entryType != null)
				{
					validation.ReportIncorrectEntryValue(entryType);
				}
				validation.Start(am.bkh(-420750033));
				string entryS = EntryS;
				// EntryS is required and must be one of two accepted names. A null value triggers
				// only the missing-entry report, because the second test excludes null.
				if (entryS == null)
				{
					validation.ReportMissingRequiredEntry();
				}
				if ((!(entryS == am.bkh(-420793160))) && (!(entryS == am.bkh(-420793167))) && entryS != null)
				{
					validation.ReportIncorrectEntryValue(entryS);
				}
				validation.Start(am.bkh(-420743424));
				string text = EntryN;
				validation.Start(am.bkh(-420798076));
				Element entryMH = EntryMH;
				// Each nested element validates itself against the same Validation, and only when
				// it is present.
				entryMH?.Validate(validation);
				validation.Start(am.bkh(-420745700));
				Element entryBE = EntryBE;
				entryBE?.Validate(validation);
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

		public string EntryN
		{
			get
			{
				return GetString(am.bkh(-420743424));
			}
			set
			{
				SetString(am.bkh(-420743424), value);
			}
		}

		/// <summary>
		/// MH and BE are read as RenditionMhBeElement and are cached until ClearCache; setting null
		/// removes the entry.
		/// </summary>
		public Element EntryMH
		{
			get
			{
				if (mEntryMH == null)
				{
					mEntryMH = GetElement<RenditionMhBeElement>(am.bkh(-420798076));
				}
				return mEntryMH;
			}
			set
			{
				mEntryMH = SetElement<Element>(am.bkh(-420798076), required: false, null, value);
			}
		}

		public Element EntryBE
		{
			get
			{
				if (mEntryBE == null)
				{
					mEntryBE = GetElement<RenditionMhBeElement>(am.bkh(-420745700));
				}
				return mEntryBE;
			}
			set
			{
				mEntryBE = SetElement<Element>(am.bkh(-420745700), required: false, null, value);
			}
		}

		/// <summary>
		/// Clears both nested caches after the base's own clearing.
		/// </summary>
		public override void ClearCache()
		{
			base.ClearCache();
			mEntryMH = null;
			mEntryBE = null;
		}
	}
}
