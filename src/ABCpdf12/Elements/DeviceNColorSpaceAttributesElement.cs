using WebAlvetor.ABCpdf12.Atoms;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf12.Objects;
using System;
using WebAlvetor.ABCpdf12.KeyCompatibility;

namespace WebAlvetor.ABCpdf12.Elements
{
	/// <summary>
	///Represents an <see cref="DeviceNColorSpaceElement"/> that includes additional information about the colorants and the behavior of the <see cref="DeviceNColorSpaceElement"/> color space.
	/// </summary>
	public class DeviceNColorSpaceAttributesElement : Element
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected DictElement<ColorSpaceElement> mEntryColorants;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected DeviceNProcessElement mEntryProcess;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected DeviceNMixingHintsElement mEntryMixingHints;

		/// <summary>
		/// Initializes a new instance of the <see cref="DeviceNColorSpaceAttributesElement"/> class.
		/// </summary>
		public DeviceNColorSpaceAttributesElement() { }

		/// <summary>
		/// Initializes a new instance of the <see cref="DeviceNColorSpaceAttributesElement"/> class from the specified <see cref="Atom"/> and host <see cref="IndirectObject"/>.
		/// </summary>
		/// <param name="atom">An <see cref="Atom"/> to construct the element from.</param>
		/// <param name="host">A host <see cref="IndirectObject"/> for the element.</param>
		/// <exception cref="ArgumentException">Thrown when element cannot be constructed from the specified <see cref="Atom"/> and host <see cref="IndirectObject"/>.</exception>
		public DeviceNColorSpaceAttributesElement(Atom atom, IndirectObject host)
			: this()
		{
			// Assign failing means the atom is not a dictionary, so construction is refused.
			if (!Assign(atom, host)) throw new ArgumentException("Parameter not allowed.");
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="DeviceNColorSpaceAttributesElement"/> class from the specified <see cref="IndirectObject"/>.
		/// </summary>
		/// <param name="obj">An <see cref="IndirectObject"/> to construct the element from.</param>
		/// <exception cref="ArgumentException">Thrown when element cannot be constructed from the specified <see cref="IndirectObject"/>.</exception>
		public DeviceNColorSpaceAttributesElement(IndirectObject obj)
			: this()
		{
			if (!Assign(obj)) throw new ArgumentException("Parameter not allowed.");
		}

        /// <summary>
        /// Initializes a new instance of the <see cref="DeviceNColorSpaceAttributesElement"/> referring to an existing <see cref="Element"/>.
        /// </summary>
        /// <param name="relation">An <see cref="Element"/> to reference when constructing the new element.</param>
        /// <param name="options">A value from the <see cref="CreationOptions"/> enumeration.</param>
        public DeviceNColorSpaceAttributesElement(Element relation, CreationOptions options = CreationOptions.Default)
            : this()
        {
            // Only the explicit Indirect and Direct options change the flag; Default keeps the
            // base choice.
            if (options == CreationOptions.Indirect) Indirect = true;
            if (options == CreationOptions.Direct) Indirect = false;
            Create(relation.Host);
        }


		/// <exclude />
		public override bool Assign(Atom atom, IndirectObject host)
		{
			// Only a dictionary atom is accepted; any other atom makes Assign return false.
			return base.Assign(atom, host) && this.Atom is DictAtom;
		}


		/// <returns>A copy of the object.</returns>
		public override object Clone()
		{
            // The clone keeps the indirect setting of the source.
            return Element.Clone<DeviceNColorSpaceAttributesElement>(this, this.Indirect);
		}


		/// <exclude/>
		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			// Colorants and Process are optional, as Validate treats them, so nothing is added.
		}
				

		/// <exclude/>
		public override PDFVersion GetEntryVersion(string entry)
		{
			// A version known to the base class takes precedence; Colorants alone is reported as
			// PDF 1.0.
			PDFVersion version = base.GetEntryVersion(entry);
			if (version != PDFVersion.None) return version;

			else if (entry == "Subtype") return PDFVersion.PDF16;
			else if (entry == "Colorants") return PDFVersion.PDF10;
			else if (entry == "Process") return PDFVersion.PDF16;
			else if (entry == "MixingHints") return PDFVersion.PDF16;
			return PDFVersion.None;
		}


		/// <exclude />
		public override void Validate(Validation validation)
		{
			try
			{
				if (!validation.Start(this)) return;

				base.Validate(validation);
				this.ValidationContext = validation;

				validation.Start("Subtype");
				string entrySubtype = this.EntrySubtype;
				// A missing Subtype is allowed; a present one must be DeviceN or NChannel.
				if (entrySubtype != "DeviceN" && entrySubtype != "NChannel" && entrySubtype != null)
					validation.ReportIncorrectEntryValue(entrySubtype);

				validation.Start("Colorants");
				DictElement<ColorSpaceElement> entryColorants = this.EntryColorants;
				// Each colorant is validated as a colour space, and null values in the dictionary
				// are skipped.
				if (entryColorants != null)
					foreach (KeyValuePair<string, ColorSpaceElement> kvp in entryColorants)
					{
						if (kvp.Value != null) kvp.Value.Validate(validation);
					}

				validation.Start("Process");
				DeviceNProcessElement entryProcess = this.EntryProcess;
				if (entryProcess != null) entryProcess.Validate(validation);

				validation.Start("MixingHints");
				DeviceNMixingHintsElement entryMixingHints = this.EntryMixingHints;
				if (entryMixingHints != null) entryMixingHints.Validate(validation);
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

		/// <summary>
		/// Represents the <c>Subtype</c> entry of the DeviceN color space attributes dictionary. May be <c>null</c>.
		/// </summary>
		/// <remarks>Should be a name with value "DeviceN" or "NChannel".</remarks>
		public string EntrySubtype
		{
			get { return GetName("Subtype"); }
			set { SetName("Subtype", value); }
		}

		/// <summary>
		/// Represents the <c>Colorants</c> entry of the DeviceN color space attributes dictionary. May be <c>null</c>.
		/// </summary>
		public DictElement<ColorSpaceElement> EntryColorants
		{
			get
			{
				if (this.mEntryColorants == null)
				{
					// The colorant dictionary is read with the colour space factory so each value
					// becomes the matching element type.
					this.mEntryColorants = GetDictElement<ColorSpaceElement>("Colorants", false, KeyCompatibility.ElementFactories.ColorSpaceFactory);
				}
				return this.mEntryColorants;
			}
			set
			{
				this.mEntryColorants = SetDictElement<ColorSpaceElement>("Colorants", false, KeyCompatibility.ElementFactories.ColorSpaceFactory, value);
			}
		}

		/// <summary>
		/// Represents the <c>Process</c> entry of the DeviceN color space attributes dictionary. May be <c>null</c>.
		/// </summary>
		public DeviceNProcessElement EntryProcess
		{
			get
			{
				if (this.mEntryProcess == null)
				{
					// Process and MixingHints use no factory and are built as their declared
					// element types.
					this.mEntryProcess = GetElement<DeviceNProcessElement>("Process", false, null);
				}
				return this.mEntryProcess;
			}
			set
			{
				this.mEntryProcess = SetElement<DeviceNProcessElement>("Process", false, null, value);
			}
		}

		/// <summary>
		/// Represents the <c>MixingHints</c> entry of the DeviceN color space attributes dictionary. May be <c>null</c>.
		/// </summary>
		public DeviceNMixingHintsElement EntryMixingHints
		{
			get
			{
				if (this.mEntryMixingHints == null)
				{
					this.mEntryMixingHints = GetElement<DeviceNMixingHintsElement>("MixingHints", false, null);
				}
				return this.mEntryMixingHints;
			}
			set
			{
				this.mEntryMixingHints = SetElement<DeviceNMixingHintsElement>("MixingHints", false, null, value);
			}
		}
		
		/// <exclude />
        public override void ClearCache()
        {
            base.ClearCache();
			// All three cached children are dropped so the next reads rebuild them from the
			// dictionary.
			this.mEntryColorants = null;
			this.mEntryProcess = null;
			this.mEntryMixingHints = null;
        }
    }
}
