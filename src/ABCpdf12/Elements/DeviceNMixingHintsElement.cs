using WebAlvetor.ABCpdf12.Atoms;
using System.Collections.Generic;
using WebAlvetor.ABCpdf12.Objects;
using System.Diagnostics;
using System;

namespace WebAlvetor.ABCpdf12.Elements
{
	/// <summary>
	/// Represents information intended to be consulted by color management systems (CMS) in blending the inks of overprinting colorants.
	/// </summary>
	/// <remarks>Used by <see cref="DeviceNColorSpaceAttributesElement"/>.</remarks>
	public class DeviceNMixingHintsElement : Element
	{
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected Element mEntrySolidities;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<string> mEntryPrintingOrder;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected Element mEntryDotGain;

		/// <summary>
		/// Initializes a new instance of the <see cref="DeviceNMixingHintsElement"/> class.
		/// </summary>
		public DeviceNMixingHintsElement() { }

		/// <summary>
		/// Initializes a new instance of the <see cref="DeviceNMixingHintsElement"/> class from the specified <see cref="Atom"/> and host <see cref="IndirectObject"/>.
		/// </summary>
		/// <param name="atom">An <see cref="Atom"/> to construct the element from.</param>
		/// <param name="host">A host <see cref="IndirectObject"/> for the element.</param>
		/// <exception cref="ArgumentException">Thrown when element cannot be constructed from the specified <see cref="Atom"/> and host <see cref="IndirectObject"/>.</exception>
		public DeviceNMixingHintsElement(Atom atom, IndirectObject host)
			: this()
		{
			// Assign failing means the atom is not a dictionary, so construction is refused.
			if (!Assign(atom, host)) throw new ArgumentException("Parameter not allowed.");
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="DeviceNMixingHintsElement"/> class from the specified <see cref="IndirectObject"/>.
		/// </summary>
		/// <param name="obj">An <see cref="IndirectObject"/> to construct the element from.</param>
		/// <exception cref="ArgumentException">Thrown when element cannot be constructed from the specified <see cref="IndirectObject"/>.</exception>
		public DeviceNMixingHintsElement(IndirectObject obj)
			: this()
		{
			if (!Assign(obj)) throw new ArgumentException("Parameter not allowed.");
		}

        /// <summary>
        /// Initializes a new instance of the <see cref="DeviceNMixingHintsElement"/> referring to a device color space mixing hint based upon the existing <see cref="Element"/>.
        /// </summary>
        /// <param name="relation">An <see cref="Element"/> to reference when constructing the new element.</param>
        /// <param name="options">A value from the <see cref="CreationOptions"/> enumeration.</param>
        public DeviceNMixingHintsElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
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
            return Element.Clone<DeviceNMixingHintsElement>(this, this.Indirect);
		}


		/// <exclude/>
		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			// Only PrintingOrder is listed as required, though Validate does not report it as
			// missing.
			entries.AddRange(new string[] { "PrintingOrder" });
		}


		/// <exclude/>
		public override PDFVersion GetEntryVersion(string entry)
		{
			// A version known to the base class wins; all three entries listed here are reported
			// as PDF 1.0.
			PDFVersion version = base.GetEntryVersion(entry);
			if (version != PDFVersion.None) return version;

			else if (entry == "Solidities") return PDFVersion.PDF10;
			else if (entry == "PrintingOrder") return PDFVersion.PDF10;
			else if (entry == "DotGain") return PDFVersion.PDF10;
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

				validation.Start("Solidities");
				Element entrySolidities = this.EntrySolidities;
				if (entrySolidities != null) entrySolidities.Validate(validation);

				validation.Start("PrintingOrder");
				IList<string> entryPrintingOrder = this.EntryPrintingOrder;
				if (entryPrintingOrder != null)
				{
					int count = entryPrintingOrder.Count;
					try
					{
						// The reading getter fills the cached field, so it is not null here; its
						// context is set only for the loop.
						this.mEntryPrintingOrder.ValidationContext = this.ValidationContext;
						for (int i = 0; i < count; ++i)
						{
							// Each element is read, which in turn reads the name at that position
							// under the set context.
							string entryPrintingOrderElement = entryPrintingOrder[i];
						}
					}
					finally { this.mEntryPrintingOrder.ValidationContext = null; }
					
				}

				validation.Start("DotGain");
				Element entryDotGain = this.EntryDotGain;
				if (entryDotGain != null) entryDotGain.Validate(validation);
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
		/// Represents the <c>Solidities</c> entry of the mixing hints dictionary. May be <c>null</c>.
		/// </summary>
		public Element EntrySolidities
		{
			get
			{
				if (this.mEntrySolidities == null)
				{
					this.mEntrySolidities = GetElement<Element>("Solidities", false, null);
				}
				return this.mEntrySolidities;
			}
			set
			{
				this.mEntrySolidities = SetElement<Element>("Solidities", false, null, value);
			}
		}

		/// <summary>
		/// Represents the <c>PrintingOrder</c> entry of the mixing hints dictionary. Must not be <c>null</c>.
		/// </summary>
		/// <remarks>Should be an array of at least <c>1</c> element, consisting of names.</remarks>
		public IList<string> EntryPrintingOrder
		{
			get
			{
				if (this.mEntryPrintingOrder == null)
				{
					// PrintingOrder is read as an array of names and cached until ClearCache or
					// the setter replaces it.
					this.mEntryPrintingOrder = GetAtomicArrayElement<string>("PrintingOrder", false, AtomicTypes.Names);
				}
				return this.mEntryPrintingOrder;
			}
			set
			{
				// The current wrapper is passed in, so the setter can reuse it when writing the
				// new names.
				this.mEntryPrintingOrder = SetAtomicArrayElement<string>("PrintingOrder", AtomicTypes.Names, this.mEntryPrintingOrder, value);
			}
		}

		/// <summary>
		/// Represents the <c>DotGain</c> entry of the mixing hints dictionary. May be <c>null</c>.
		/// </summary>
		public Element EntryDotGain
		{
			get
			{
				if (this.mEntryDotGain == null)
				{
					this.mEntryDotGain = GetElement<Element>("DotGain", false, null);
				}
				return this.mEntryDotGain;
			}
			set
			{
				this.mEntryDotGain = SetElement<Element>("DotGain", false, null, value);
			}
		}
		
		/// <exclude />
        public override void ClearCache()
        {
            base.ClearCache();
			// All three cached children are dropped so the next reads rebuild them from the
			// dictionary.
			this.mEntrySolidities = null;
			this.mEntryPrintingOrder = null;
			this.mEntryDotGain = null;
        }
	}
}
