/*
 * Wraps a dictionary atom with an optional type name and a required real-valued version read
 * through EntryVersion. Construction, Assign and Clone follow the same pattern as the other
 * dictionary elements, and Validate reports problems into the Validation object passed in. No
 * child elements are cached, so ClearCache only defers to the base.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Elements
{
	public class OpiElement : Element
	{
		#region Construction

		public OpiElement()
		{
		}

		public OpiElement(Atom atom, IndirectObject host) :
		this()
		{
			if (!Assign(atom, host)) throw new ArgumentException(am.bkh(-420744256));
		}
		public OpiElement(IndirectObject obj) :
		this()
		{
			if (!Assign(obj)) throw new ArgumentException(am.bkh(-420744436));
		}

		public OpiElement(Element relation, CreationOptions options = CreationOptions.Default) :
		this()
		{
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
            Create(relation.Host);
		}

		public override bool Assign(Atom atom, IndirectObject host)
		{
			// Returns false when the base assignment fails or the atom is not a DictAtom; the atom
			// constructors turn that false into ArgumentException.
			return
				base.Assign(atom, host) &&
				Atom is DictAtom;
		}
		public override object Clone()
		{
			return Clone<OpiElement>(this, Indirect);
		}
		#endregion

		#region Required Entries
		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			// Only the EntryVersion key is added. The EntryType key stays optional, so Validate
			// checks its value only when one is present.
			entries.AddRange(new[] {
				am.bkh(-420746712)
			});
		}
		#endregion

        #region Customization
        public override PDFVersion GetEntryVersion(string entry)
        {
            PDFVersion version = base.GetEntryVersion(entry);
            // Both keys listed here give PDF10, the same as the final return, so a higher version
            // can only come from the base.
            if (version != PDFVersion.PDF10) return version;
            if (entry == am.bkh(-420760090))
                return PDFVersion.PDF10;
            if (entry == am.bkh(-420746712))
                return PDFVersion.PDF10;
            return version;
        }
        #endregion

		#region Validation
		public override void Validate(Validation validation)
		{
			try
			{
				if (!validation.Start(this)) return;
				base.Validate(validation);
				ValidationContext = validation;
				
				// Type
				validation.Start(am.bkh(-420760090));
				string entryType = EntryType;
				// An absent type passes. Any value other than the one expected name is reported,
				// with the value itself.
				if (entryType != am.bkh(-420795699) && entryType != null)
					validation.ReportIncorrectEntryValue(entryType);
				
				// Version
				validation.Start(am.bkh(-420746712));
				// Presence is the only test; any number read through GetReal passes.
				if (!EntryVersion.HasValue)
					validation.ReportMissingRequiredEntry();
			}
			catch (Exception exception)
			{
				validation.ReportException(this, exception);
			}
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}
		#endregion

		#region Element Entries
		public string EntryType
		{
			get { return GetName(am.bkh(-420760090)); }
            set { SetName(am.bkh(-420760090), value); }
		}
		public double? EntryVersion
		{
			get { return GetReal(am.bkh(-420746712)); }
            set { SetReal(am.bkh(-420746712), value); }
		}
		#endregion
		
        #region Housekeeping
        public override void ClearCache()
        {
            base.ClearCache();
        }
        #endregion
	}
}
