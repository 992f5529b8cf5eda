/*
 * Wraps a RequirementHandlerElement dictionary and accepts only dictionary atoms. It has three
 * entries, two names and one string, read straight from the dictionary on each access. Validate
 * checks EntryType against one accepted name and EntryS against two, and reports a missing EntryS.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;

namespace WebAlvetor.ABCpdf13.Elements
{
	public class RequirementHandlerElement : Element
	{
		public RequirementHandlerElement()
		{
		}

		/// <summary>
		/// Throws ArgumentException when Assign rejects the atom, which includes any atom that is
		/// not a dictionary.
		/// </summary>
		public RequirementHandlerElement(Atom atom, IndirectObject host)
			: this()
		{
			if (!Assign(atom, host))
			{
				throw new ArgumentException(am.bkh(-420744256));
			}
		}

		public RequirementHandlerElement(IndirectObject obj)
			: this()
		{
			if (!Assign(obj))
			{
				throw new ArgumentException(am.bkh(-420744436));
			}
		}

		/// <summary>
		/// Creates a new dictionary in relation's host. Indirect changes only for the Indirect and
		/// Direct options.
		/// </summary>
		public RequirementHandlerElement(Element relation, CreationOptions options = CreationOptions.Default)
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
		/// Adds the one required key to the base list.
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
		/// A nonzero version from the base wins. Otherwise the three keys known here map to PDF10,
		/// and other keys keep the base's zero result.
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
				if (entry == am.bkh(-420750033) || entry == am.bkh(-420782440))
				{
					return PDFVersion.PDF10;
				}
				return entryVersion;
			}
			return PDFVersion.PDF10;
		}

		public override void Validate(Validation validation)
		{
			// Exceptions are reported rather than thrown. Finish runs in the finally block on
			// every path, including the early return when Start refuses this element.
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
				if ((!(entryType == am.bkh(-420790468))) && entryType != null)
				{
					validation.ReportIncorrectEntryValue(entryType);
				}
				validation.Start(am.bkh(-420750033));
				string entryS = EntryS;
				// A null EntryS is reported as missing. A present value must match one of two
				// accepted names or is reported as incorrect.
				if (entryS == null)
				{
					validation.ReportMissingRequiredEntry();
				}
				if ((!(entryS == am.bkh(-420794639))) && (!(entryS == am.bkh(-420782443))) && entryS != null)
				{
					validation.ReportIncorrectEntryValue(entryS);
				}
				validation.Start(am.bkh(-420782440));
				string text = EntryScript;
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

		public string EntryScript
		{
			get
			{
				return GetString(am.bkh(-420782440));
			}
			set
			{
				SetString(am.bkh(-420782440), value);
			}
		}

		/// <summary>
		/// This type keeps no cached entries, so clearing is left wholly to the base.
		/// </summary>
		public override void ClearCache()
		{
			base.ClearCache();
		}
	}
}
