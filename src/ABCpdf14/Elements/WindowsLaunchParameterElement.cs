/*
 * Wraps a dictionary with four string entries, read and written by key through EntryF, EntryD,
 * EntryO and EntryP, and checks it in Validate, where only the EntryF key is required. Assign
 * accepts only dictionary atoms, so the constructors that assign an existing atom throw
 * ArgumentException for any other kind.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Elements
{
	public class WindowsLaunchParameterElement : Element
	{
		public WindowsLaunchParameterElement()
		{
		}
		public WindowsLaunchParameterElement(Atom atom, IndirectObject host)
			: this()
		{
			// This fails for non-dictionary atoms because of the Assign override below.
			if (!Assign(atom, host))
			{
				throw new ArgumentException(am.bkh(-420744256));
			}
		}
		public WindowsLaunchParameterElement(IndirectObject obj)
			: this()
		{
			if (!Assign(obj))
			{
				throw new ArgumentException(am.bkh(-420744436));
			}
		}
		public WindowsLaunchParameterElement(Element relation, CreationOptions options = CreationOptions.Default)
			: this()
		{
			// Default leaves Indirect as the base Element sets it, because this class's
			// parameterless constructor sets nothing.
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
			// Both conditions must hold: the base must accept the atom, and the atom it then
			// stores must be a DictAtom.
			return base.Assign(atom, host) && Atom is DictAtom;
		}
		public override object Clone()
		{
			return Clone<WindowsLaunchParameterElement>(this, Indirect);
		}
		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			entries.AddRange(new string[]
			{
				am.bkh(-420757864)
			});
		}
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion version = base.GetEntryVersion(entry);
			if (version != PDFVersion.PDF10)
			{
				return version;
			}
			// Each of the four own keys is listed as PDF10, and any other key keeps the PDF10
			// value that reached this point from the base.
			if (!(entry == am.bkh(-420757864)))
			{
				if (entry == am.bkh(-420743909))
				{
					version = PDFVersion.PDF10;
				}
				else if (entry == am.bkh(-420747089))
				{
					version = PDFVersion.PDF10;
				}
				else if (entry == am.bkh(-420773322))
				{
					version = PDFVersion.PDF10;
				}
			}
			else
			{
				version = PDFVersion.PDF10;
			}
			return version;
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
				validation.Start(am.bkh(-420757864));
				// Only EntryF is required; a null result is reported as a missing entry under its
				// key.
				if (EntryF == null)
				{
					validation.ReportMissingRequiredEntry();
				}
				validation.Start(am.bkh(-420743909));
				string entryD = EntryD;
				validation.Start(am.bkh(-420747089));
				string entryO = EntryO;
				validation.Start(am.bkh(-420773322));
				string entryP = EntryP;
			}
			catch (Exception exc)
			{
				// Any exception from the getters is recorded for this element instead of escaping
				// Validate.
				validation.ReportException(this, exc);
			}
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}
		public string EntryF
		{
			get
			{
				return GetString(am.bkh(-420757864));
			}
			set
			{
				SetString(am.bkh(-420757864), value);
			}
		}
		public string EntryD
		{
			get
			{
				return GetString(am.bkh(-420743909));
			}
			set
			{
				SetString(am.bkh(-420743909), value);
			}
		}
		public string EntryO
		{
			get
			{
				return GetString(am.bkh(-420747089));
			}
			set
			{
				SetString(am.bkh(-420747089), value);
			}
		}
		public string EntryP
		{
			get
			{
				return GetString(am.bkh(-420773322));
			}
			set
			{
				SetString(am.bkh(-420773322), value);
			}
		}
		public override void ClearCache()
		{
			base.ClearCache();
		}
	}
}
