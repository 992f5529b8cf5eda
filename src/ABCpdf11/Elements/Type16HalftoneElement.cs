using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;

namespace WebAlvetor.ABCpdf11.Elements
{
	/// <summary>
	/// Represents a specialized PDF halftone dictionary of a Type16
	/// (https://wwww.adobe.com/go/pdfstandards viz. 8.4.5.4 Type 16 halftones)
	/// </summary>
	public class Type16HalftoneElement : HalftoneElement
	{
		/// <summary>
		/// private map for field EntryTransferFunction -see type 16 halftone
		/// see https://wwww.adobe.com/go/pdfstandards viz. 8.4.3.4 Type 16 halftones
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Element mEntryTransferFunction = null;

		/// <summary>
		/// Initializes a new instance of the Type16HalftoneElement class.
		/// </summary>
		public Type16HalftoneElement() : base()
		{
		}

		/// <summary>
		/// Initializes a new instance of the Type16HalftoneElement class with the specified atom held by host IndirectObject.
		/// </summary>
		/// <param name="atom">An Atom.</param>
		/// <param name="host">An IndirectObject.</param>
		public Type16HalftoneElement(Atom atom, IndirectObject host) : this()
		{
			// Assign returns false when the atom cannot back this element; the constructor then
			// throws, so no half-bound instance escapes.
			if (!Assign(atom, host))
			{
				throw new ArgumentException(StringTable.Get(-420744256));
			}
		}

		/// <summary>
		/// Initializes a new instance of the Type16HalftoneElement class with the specified indirect object.
		/// </summary>
		/// <param name="obj">An IndirectObject.</param>
		public Type16HalftoneElement(IndirectObject obj) : this()
		{
			if (!Assign(obj))
			{
				throw new ArgumentException(StringTable.Get(-420744436));
			}
		}

		/// <summary>
		/// Initializes a new instance of the Type16HalftoneElement class using the given element and creation options.
		/// </summary>
		/// <param name="relation">An Element.</param>
		/// <param name="options">The binding options.</param>
		public Type16HalftoneElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			// Only the explicit Indirect and Direct options change Indirect; Default keeps
			// whatever the base constructor chose.
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}

		/// <summary>
		/// Clones an Element.
		/// </summary>
		/// <returns>A new, cloned Element.</returns>
		public override object Clone()
		{
			return Element.Clone<Type16HalftoneElement>(this, Indirect);
		}

		/// <summary>
		/// Adds names of required entries to the given list.
		/// </summary>
		/// <param name="entries">A list of strings.</param>
		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			// Width and Height are required here, while Width2 and Height2 stay optional and are
			// only dated in GetEntryVersion.
			entries.AddRange(new[] { StringTable.Get(-420793130), StringTable.Get(-420763248), StringTable.Get(-420763252) });
		}

		/// <summary>
		/// Gets the PDF version in which specified entry is specified in the PDF Reference.
		/// </summary>
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion version = base.GetEntryVersion(entry);
			// A nonzero version from the base wins, so entries the base knows are never re-dated
			// here.
			if (version != 0) return version;
			if (entry == StringTable.Get(-420760090) ||
				entry == StringTable.Get(-420793130) ||
				entry == StringTable.Get(-420787305) ||
				entry == StringTable.Get(-420763248) ||
				entry == StringTable.Get(-420763252) ||
				entry == StringTable.Get(-420787219) ||
				entry == StringTable.Get(-420787234) ||
				entry == StringTable.Get(-420787206))
			{
				version = PDFVersion.PDF10;
			}
			return version;
		}

        /// <summary>
        /// Validates this Element and all its children.
        /// </summary>
        /// <param name="validation">The current validation state.</param>
        public override void Validate(Validation validation)
        {
            try
            {
                // Start returns false when this element should not be checked again, so it is
                // validated only once.
                if (!validation.Start(this)) return;

                base.Validate(validation);

                // Child accessors report through ValidationContext while it is set; the finally
                // block clears it even if a check throws.
                ValidationContext = validation;

                validation.Start(StringTable.Get(-420760090));

                string EntryType = this.EntryType;
                if (EntryType != StringTable.Get(-420794943) && EntryType != null)
                {
                    validation.ReportIncorrectEntryValue(EntryType);
                }

                validation.Start(StringTable.Get(-420793130));

                int? value7_ = this.EntryHalftoneType;
                if (!value7_.HasValue)
                {
                    validation.ReportMissingRequiredEntry();
                }
                // A missing HalftoneType is reported once as missing, and only a present value
                // other than 16 counts as incorrect.
                if (value7_ != null && value7_.Value != 16)
                {
                    validation.ReportIncorrectEntryValue(value7_.ToString());
                }

                validation.Start(StringTable.Get(-420787305));
                var EntryHalftoneName = this.EntryHalftoneName;

                validation.Start(StringTable.Get(-420763248));
                if (this.EntryWidth == null) validation.ReportMissingRequiredEntry();

                validation.Start(StringTable.Get(-420763252));
                if (this.EntryHeight == null) validation.ReportMissingRequiredEntry();

                validation.Start(StringTable.Get(-420787219));
                // Width2 and Height2 are optional, so they are only read and no value is rejected,
                // not even when one is set without the other.
                var EntryWidth2 = this.EntryWidth2;

                validation.Start(StringTable.Get(-420787234));
                var EntryHeight2 = this.EntryHeight2;

                validation.Start(StringTable.Get(-420787206));
                var EntryTransferFunction = this.EntryTransferFunction;

                // A name is the only non-function form allowed, and only one name value passes; a
                // null name text is not reported.
                if (EntryTransferFunction != null && EntryTransferFunction.Atom is NameAtom)
                {
                    string value34_ = ((NameAtom)EntryTransferFunction.Atom).Text;
                    if (value34_ != StringTable.Get(-420753574) && value34_ != null)
                    {
                        validation.ReportIncorrectEntryValue(value34_);
                    }
                }
                if (EntryTransferFunction != null)
                {
                    EntryTransferFunction.Validate(validation);
                }
            }
            catch (Exception ex)
            {
                // Exceptions are recorded against this element rather than thrown, so one bad
                // entry does not stop the rest of the validation.
                validation.ReportException(this, ex);
            }
            finally
            {
                ValidationContext = null;
                validation.Finish(this);
            }
        }

		/// <summary>
		/// Gets or sets a <b>HalftoneName</b> being an PDF name object, which is optional.
		/// See https://wwww.adobe.com/go/pdfstandards viz. 8.4.5.4 Type 16 halftones.
		/// </summary>
		public string EntryHalftoneName
		{
			get { return GetString(StringTable.Get(-420787305)); ; }
			set { SetString(StringTable.Get(-420787305), value); }
		}

		/// <summary>
		/// Gets or sets a <b>Width</b> being an integer, which is required.
		/// See https://wwww.adobe.com/go/pdfstandards viz. 8.4.5.4 Type 16 halftones.
		/// </summary>
		public int? EntryWidth
		{
			get { return GetNum(StringTable.Get(-420763248)); ; }
			set { SetNum(StringTable.Get(-420763248), value); }
		}

		/// <summary>
		/// Gets or sets a <b>Height</b> being an integer, which is required.
		/// See https://wwww.adobe.com/go/pdfstandards viz. 8.4.5.4 Type 16 halftones.
		/// </summary>
		public int? EntryHeight
		{
			get { return GetNum(StringTable.Get(-420763252)); ; }
			set { SetNum(StringTable.Get(-420763252), value); }
		}

		/// <summary>
		/// Gets or sets a <b>Width2</b> being an optional integer,
		/// See https://wwww.adobe.com/go/pdfstandards viz. 8.4.5.4 Type 16 halftones.
		/// </summary>
		public int? EntryWidth2
		{
			get { return GetNum(StringTable.Get(-420787219)); ; }
			set { SetNum(StringTable.Get(-420787219), value); }
		}

		/// <summary>
		/// Gets or sets a <b>Height2</b> being an optional integer,
		/// See https://wwww.adobe.com/go/pdfstandards viz. 8.4.5.4 Type 16 halftones.
		/// </summary>
		public int? EntryHeight2
		{
			get { return GetNum(StringTable.Get(-420787234)); ; }
			set { SetNum(StringTable.Get(-420787234), value); }
		}

		/// <summary>
		/// Gets or sets an <b>TransferFunction</b> of type <a href="FunctionElement.html">FunctionElement</a> or of type <a href="Element.html">Element</a> as name,
		/// being an object representing a function. 
		/// See https://wwww.adobe.com/go/pdfstandards viz. 7.10 Functions
		/// </summary>
		public Element EntryTransferFunction
		{
			get
			{
				// The element is cached after the first read; ClearCache resets it so the next
				// read sees the dictionary again.
				if (mEntryTransferFunction == null)
				{
					Atom atom = DictAtom[StringTable.Get(-420787206)];
					// The entry may be an indirect reference, so the resolved atom decides the
					// kind while the unresolved atom is kept in the wrapper.
					Atom atomCheck = Host.Resolve(atom);
					if (atomCheck != null)
					{
						if (atomCheck is NameAtom)
						{
							mEntryTransferFunction = new Element(atom, Host);
						}
						else
						{
							mEntryTransferFunction = GetElement<FunctionElement>(StringTable.Get(-420787206), false, ElementFactories.AutodetectFactory);
						}
					}
				}
				return mEntryTransferFunction;
			}
			set
			{
				if (value != null && value.Atom is NameAtom)
				{
					mEntryTransferFunction = SetElement(StringTable.Get(-420787206), false, ElementFactories.AutodetectFactory, value);
				}
				else if (value is FunctionElement)
				{
					mEntryTransferFunction = SetElement(StringTable.Get(-420787206), false, ElementFactories.AutodetectFactory, value as FunctionElement);
				}
				else if (value != null)
				{
					mEntryTransferFunction = SetElement(StringTable.Get(-420787206), false, ElementFactories.AutodetectFactory, value);
				}
				else
				{
					// Assigning null removes the entry and leaves the cache null.
					mEntryTransferFunction = SetElement<Element>(StringTable.Get(-420787206), false, null, null);
				}
			}
		}
		/// <summary>
		/// Clears any direct objects held by this Element.
		/// </summary>
		public override void ClearCache()
		{
			base.ClearCache();
			// Only the cached wrapper is dropped; the dictionary entry itself stays.
			mEntryTransferFunction = null;
		}
	}
}
