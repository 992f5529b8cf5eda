using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;

namespace WebAlvetor.ABCpdf13.Elements
{
	/// <summary>
	/// WindowsLaunchParameterElement represents PDF Windows launch parameter object.
	/// </summary>
	public class WindowsLaunchParameterElement : Element
	{
		/// <summary>
		/// Creates a new Windows launch parameter element.
		/// </summary>
		public WindowsLaunchParameterElement() : base() 
		{
		}

        /// <summary>
        /// Creates a new instance from the atom.
        /// </summary>
        public WindowsLaunchParameterElement(Atom atom, IndirectObject host) : this()
        {
            // Throws when the atom is not a dictionary, since Assign below rejects other atoms.
            if (!Assign(atom, host)) throw new ArgumentException(ABCMsg.I(-420744256));
        }
        /// <summary>
        /// Creates a new instance from the indirect object.
        /// </summary>
        public WindowsLaunchParameterElement(IndirectObject obj) : this()
        {
            if (!Assign(obj)) throw new ArgumentException(ABCMsg.I(-420744436));
        }
        /// <summary>
        /// Create a new direct or indirect instance within the relation owner.
        /// </summary>
        /// <param name="relation">The relation owner.</param>
        /// <param name="options">Direct or indirect creation option.</param>
        public WindowsLaunchParameterElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
        {
            // Unlike the widget, this type has no indirect default, so Default keeps the base
            // setting.
            if (options == CreationOptions.Indirect) Indirect = true;
            if (options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
        }
		
		/// <summary>
		/// Sets the atom.
		/// </summary>
		/// <param name="atom">The atom.</param>
		/// <param name="host">The host object.</param>
		public override bool Assign(Atom atom, Objects.IndirectObject host) 
		{
			// Only dictionary atoms are accepted; base assignment still runs first and its result
			// must also succeed.
			return base.Assign(atom, host) && Atom is DictAtom;
		}

		/// <summary>
		/// Clones the object.
		/// </summary>
		public override object Clone()
		{
			return (WindowsLaunchParameterElement)Element.Clone(this, this.Indirect);
		}

        /// <summary>
        /// Gets required keys.
        /// </summary>
        internal override void GetRequiredEntries(List<string> entries)
        {
            base.GetRequiredEntries(entries);

            // The single entry read by EntryF is required, and validation reports it when absent.
            entries.AddRange(new string[] {
                ABCMsg.I(-420757864)
            });
        }

		/// <summary>
		/// Gets version of the override at the mentioned entry.
		/// Only those required with version equal to 1.0 are checked.
		/// </summary>
		/// <returns>Version of the override at the entry.</returns>
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion version = base.GetEntryVersion(entry);
			if (version != PDFVersion.Unknown) return version;

			// All four launch entries date from the first format version; other names fall back to
			// Unknown.
			if (entry == ABCMsg.I(-420757864))
				version = PDFVersion.PDF10;
			else if (entry == ABCMsg.I(-420743909))
				version = PDFVersion.PDF10;
			else if (entry == ABCMsg.I(-420747089))
				version = PDFVersion.PDF10;
			else if (entry == ABCMsg.I(-420773322))
				version = PDFVersion.PDF10;
			return version;
		}

		#region Validation
		/// <summary>
		/// Validates the object.
		/// </summary>
		/// <param name="validation">The validation.</param>
		public override void Validate(Validation validation)
		{
			try
			{
				if (!validation.Start(this)) return;

				base.Validate(validation);
                ValidationContext = validation;

				validation.Start(ABCMsg.I(-420757864));
				// Only the file entry is checked for presence; the remaining entries are just read
				// under their own validation scope.
				if (EntryF == null) validation.ReportMissingRequiredEntry();

				validation.Start(ABCMsg.I(-420743909));
				// Reading each optional entry inside its Start scope lets any read failure be
				// reported against that entry.
				string o = EntryD;

				validation.Start(ABCMsg.I(-420747089));
				o = EntryO;

				validation.Start(ABCMsg.I(-420773322));
				o = EntryP;
			}
			catch (Exception exception)
			{
				validation.ReportException(this, exception);
			}
			finally
			{
                // Cleared before Finish so no context outlives this validation pass.
                ValidationContext = null;
				validation.Finish(this);
			}
		}
		#endregion

        #region Properties
        public String EntryF
        {
            get
            {
                return GetString(ABCMsg.I(-420757864));
            }
            set
            {
                SetString(ABCMsg.I(-420757864), value);
            }
        }
        public String EntryD
        {
            get
            {
                return GetString(ABCMsg.I(-420743909));
            }
            set
            {
                SetString(ABCMsg.I(-420743909), value);
            }
        }
        public String EntryO
        {
            get
            {
                return GetString(ABCMsg.I(-420747089));
            }
            set
            {
                SetString(ABCMsg.I(-420747089), value);
            }
        }
        public String EntryP
        {
            get
            {
                return GetString(ABCMsg.I(-420773322));
            }
            set
            {
                SetString(ABCMsg.I(-420773322), value);
            }
        }
        #endregion

        #region ClearCache
		/// <summary>
		/// Clear the cache.
		/// </summary>
		public override void ClearCache() 
		{
			// No entry wrappers are cached by this class, so only the base cache is cleared.
			base.ClearCache();
		}
		#endregion
	}
}
