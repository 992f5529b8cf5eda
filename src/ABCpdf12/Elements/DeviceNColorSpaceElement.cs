using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.KeyCompatibility;
using WebAlvetor.ABCpdf12.Objects;
using System.Collections.Generic;
using System.Diagnostics;
using System;

namespace WebAlvetor.ABCpdf12.Elements
{
	/// <summary>
	/// Represents an <see cref="ColorSpaceElement"/> that may have any number of color components. 
	/// Colors are specified in a color space tint transform.
	/// </summary>
	public class DeviceNColorSpaceElement : ColorSpaceElement
	{
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private AtomicArrayElement<string> mEntryNames;

		/// <summary>
		/// Initializes a new instance of the <see cref="DeviceNColorSpaceElement"/> class.
		/// </summary>
		public DeviceNColorSpaceElement() { }

		/// <summary>
		/// Initializes a new instance of the <see cref="DeviceNColorSpaceElement"/> class from the specified <see cref="Atom"/> and host <see cref="IndirectObject"/>.
		/// </summary>
		/// <param name="atom">An <see cref="Atom"/> to construct the element from.</param>
		/// <param name="host">A host <see cref="IndirectObject"/> for the element.</param>
		/// <exception cref="ArgumentException">Thrown when element cannot be constructed from the specified <see cref="Atom"/> and host <see cref="IndirectObject"/>.</exception>
		public DeviceNColorSpaceElement(Atom atom, IndirectObject host)
			: this()
		{
			if (!Assign(atom, host)) throw new ArgumentException("Parameter not allowed.");
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="DeviceNColorSpaceElement"/> class from the specified <see cref="IndirectObject"/>.
		/// </summary>
		/// <param name="obj">An <see cref="IndirectObject"/> to construct the element from.</param>
		/// <exception cref="ArgumentException">Thrown when element cannot be constructed from the specified <see cref="IndirectObject"/>.</exception>
		public DeviceNColorSpaceElement(IndirectObject obj)
			: this()
		{
			if (!Assign(obj)) throw new ArgumentException("Parameter not allowed.");
		}

        /// <summary>
        /// Initializes a new instance of the <see cref="DeviceNColorSpaceElement"/> class based upon an existing <see cref="Element"/>.
        /// </summary>
        /// <param name="relation">An <see cref="Element"/> to reference when constructing the new element.</param>
        /// <param name="options">A value from the <see cref="CreationOptions"/> enumeration.</param>
        public DeviceNColorSpaceElement(Element relation, CreationOptions options = CreationOptions.Default)
            : this()
        {
            if (options == CreationOptions.Indirect) Indirect = true;
            if (options == CreationOptions.Direct) Indirect = false;
            Create(relation.Host);
        }


		/// <exclude/>
		public override PDFVersion GetEntryVersion(string entry)
		{
			// A version known to the base class wins; every other entry is reported as PDF 1.3.
			PDFVersion version = base.GetEntryVersion(entry);
			if (version != PDFVersion.None) return version;

			else return PDFVersion.PDF13;
		}


		/// <exclude />
		public override void Validate(Validation validation)
		{
			try
			{
				if (!validation.Start(this)) return;

				base.Validate(validation);
				this.ValidationContext = validation;

				validation.Start("Names");
				IList<string> entryNames = this.EntryNames;
				// Names, the alternate space and the tint transform are required; each absence is
				// reported separately.
				if (entryNames == null) validation.ReportMissingRequiredEntry();
				if (entryNames != null)
				{
					int count = entryNames.Count;
					for (int i = 0; i < count; ++i)
					{
						string name = entryNames[i];
					}
				}

				validation.Start("AlternateColorSpace");
				ColorSpaceElement entryAlternateColorSpace = this.EntryAlternateColorSpace;
				if (entryAlternateColorSpace == null) validation.ReportMissingRequiredEntry();
				if (entryAlternateColorSpace != null) entryAlternateColorSpace.Validate(validation);

				validation.Start("TintTransform");
				FunctionElement entryTintTransform = this.EntryTintTransform;
				if (entryTintTransform == null) validation.ReportMissingRequiredEntry();
				if (entryTintTransform != null) entryTintTransform.Validate(validation);

				validation.Start("Attributes");
				DeviceNColorSpaceAttributesElement entryAttributes = this.EntryAttributes;
				// Attributes are optional and validated only when present.
				if (entryAttributes != null) entryAttributes.Validate(validation);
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
		/// Represents the <c>Names</c> entry of the DeviceN color space. Must not be <c>null</c>.
		/// </summary>
		/// <remarks>Value should be an array of names, of at least <c>1</c> element.</remarks>
		public IList<string> EntryNames
		{
			get
			{
				if (this.mEntryNames == null)
				{
					// Names is array index 1, after the colour space name at index 0; the wrapper
					// is cached for later reads.
					this.mEntryNames = new AtomicArrayElement<string>(this.ArrayAtom[1], this.Host);
					if (this.mEntryNames != null) this.mEntryNames.AtomicTypes = AtomicTypes.Names;
				}

				return this.mEntryNames;
			}
			set
			{
				if (this.mEntryNames == null)
				{
					// When the cached wrapper is unset and reading Names still gives null, an
					// empty array is put at index 1.
					if (this.EntryNames == null) this.ArrayAtom[1] = new ArrayAtom();
				}

				// If Names still cannot be read, the assignment is silently dropped.
				if (this.EntryNames == null) return;

				// The existing names are cleared first, so a null value leaves an empty Names
				// array.
				this.mEntryNames.Clear();
				if (value != null)
				{
					foreach (string name in value) this.mEntryNames.Add(name);
				}
			}
		}

		/// <summary>
		/// Represents the <c>AlternateColorSpace</c> entry of the DeviceN color space. Must not be <c>null</c>.
		/// </summary>
		public ColorSpaceElement EntryAlternateColorSpace
		{
			// The alternate space is array index 2; it is not cached, so each read builds a new
			// element.
			get { return GetElement<ColorSpaceElement>(2, false, ElementFactories.ColorSpaceFactory); }
			set { SetElement<ColorSpaceElement>(2, false, ElementFactories.ColorSpaceFactory, value); }
		}

		/// <summary>
		/// Represents the <c>TintTransform</c> entry of the DeviceN color space. Must not be <c>null</c>.
		/// </summary>
		public FunctionElement EntryTintTransform
		{
			// The tint transform is index 3 and is built with the autodetecting factory, since
			// several function types are possible.
			get { return GetElement<FunctionElement>(3, false, ElementFactories.AutodetectFactory); }
			set { SetElement<FunctionElement>(3, false, ElementFactories.AutodetectFactory, value); }
		}

		/// <summary>
		/// Represents the <c>Attributes</c> entry of the DeviceN color space.
		/// </summary>
		public DeviceNColorSpaceAttributesElement EntryAttributes
		{
			get
			{
				// Attributes is optional index 4; an array of four or fewer entries has none, and
				// null is returned.
				if (this.ArrayAtom.Count <= 4) return null;
				return GetElement<DeviceNColorSpaceAttributesElement>(4, false, null);
			}
			set
			{
				// Assigning null removes index 4 and any later entries, trimming the array back to
				// four.
				if (value == null)
				{
					while (this.ArrayAtom.Count > 4) 
						this.ArrayAtom.RemoveAt(this.ArrayAtom.Count - 1);
					return;
				}

				while (this.ArrayAtom.Count < 4) this.ArrayAtom.Add(new NullAtom());
				// Short arrays are padded with null atoms first so that index 4 can be written.
				SetElement<DeviceNColorSpaceAttributesElement>(4, false, null, value);
			}
		}

		/// <exclude />
		public override void ClearCache()
		{
			base.ClearCache();
			this.mEntryNames = null;
		}
    }
}
