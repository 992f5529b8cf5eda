using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;

namespace WebAlvetor.ABCpdf11.Elements
{
	/// <summary>
	/// Represents a specialized PDF halftone dictionary of a Type10
	/// (https://wwww.adobe.com/go/pdfstandards viz. 8.4.5.3 Type 10 halftones)
	/// </summary>
	public class Type10HalftoneElement : HalftoneElement
	{
		/// <summary>
		/// private map for field EntryTransferFunction -see type 10 halftone
		/// see https://wwww.adobe.com/go/pdfstandards viz. 8.4.3.3 Type 10 halftones
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Element mEntryTransferFunction = null;

		/// <summary>
		/// Initializes a new instance of the Type10HalftoneElement class.
		/// </summary>
		public Type10HalftoneElement() : base()
		{
		}

		/// <summary>
		/// Initializes a new instance of the Type10HalftoneElement class with the specified atom held by host IndirectObject.
		/// </summary>
		/// <param name="atom">An Atom.</param>
		/// <param name="host">An IndirectObject.</param>
		public Type10HalftoneElement(Atom atom, IndirectObject host) : this()
		{
			// Assign returns false when the atom cannot back this element; the constructor then
			// throws, so no half-bound instance escapes.
			if (!Assign(atom, host))
			{
				throw new ArgumentException(StringTable.Get(-420744256));
			}
		}

		/// <summary>
		/// Initializes a new instance of the Type10HalftoneElement class with the specified indirect object.
		/// </summary>
		/// <param name="obj">An IndirectObject.</param>
		public Type10HalftoneElement(IndirectObject obj) : this()
		{
			if (!Assign(obj))
			{
				throw new ArgumentException(StringTable.Get(-420744436));
			}
		}

		/// <summary>
		/// Initializes a new instance of the Type10HalftoneElement class using the given element and creation options.
		/// </summary>
		/// <param name="relation">An Element.</param>
		/// <param name="options">The binding options.</param>
		public Type10HalftoneElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			// Only the explicit Indirect and Direct options change Indirect; Default keeps
			// whatever the base constructor chose.
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			// The new dictionary is created in the same host as relation, so both share one
			// document.
			Create(relation.Host);
		}

		/// <summary>
		/// Clones an Element.
		/// </summary>
		/// <returns>A new, cloned Element.</returns>
		public override object Clone()
		{
			// The clone keeps this element's Indirect setting.
			return Element.Clone<Type10HalftoneElement>(this, Indirect);
		}

		/// <summary>
		/// Adds names of required entries to the given list.
		/// </summary>
		/// <param name="entries">A list of strings.</param>
		internal override void GetRequiredEntries(List<string> entries)
		{
			// The base entries come first; this override only appends the names this halftone kind
			// adds.
			base.GetRequiredEntries(entries);
			entries.AddRange(new[] { StringTable.Get(-420793130), StringTable.Get(-420787285), StringTable.Get(-420787291) });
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
				entry == StringTable.Get(-420787285) ||
				entry == StringTable.Get(-420787291) ||
				entry == StringTable.Get(-420787206))
			{
				version = PDFVersion.PDF10;
			}
			// Unknown entries return zero, which callers can take as "not defined for this
			// dictionary".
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
                // other than 10 counts as incorrect.
                if (value7_ != null && value7_.Value != 10)
                {
                    validation.ReportIncorrectEntryValue(value7_.ToString());
                }

                validation.Start(StringTable.Get(-420787305));
                // Optional entry: it is read so any access problem is reported under its own
                // Start, but no value is rejected.
                var EntryHalftoneName = this.EntryHalftoneName;

                validation.Start(StringTable.Get(-420787285));
                if (this.EntryXsquare == null) validation.ReportMissingRequiredEntry();

                validation.Start(StringTable.Get(-420787291));
                if (this.EntryYsquare == null) validation.ReportMissingRequiredEntry();

                validation.Start(StringTable.Get(-420787206));
                var EntryTransferFunction = this.EntryTransferFunction;

                // A name is the only non-function form allowed, and only one name value passes; a
                // null name text is not reported.
                if (EntryTransferFunction != null && EntryTransferFunction.Atom is NameAtom)
                {
                    string value24_ = ((NameAtom)EntryTransferFunction.Atom).Text;
                    if (value24_ != StringTable.Get(-420753574) && value24_ != null)
                    {
                        validation.ReportIncorrectEntryValue(value24_);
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
		/// See https://wwww.adobe.com/go/pdfstandards viz. 8.4.5.3 Type 10 halftones.
		/// </summary>
		public string EntryHalftoneName
		{
			get { return GetString(StringTable.Get(-420787305)); ; }
			set { SetString(StringTable.Get(-420787305), value); }
		}

		/// <summary>
		/// Gets or sets a <b>Xsquare</b> being an integer, which is required.
		/// See https://wwww.adobe.com/go/pdfstandards viz. 8.4.5.3 Type 10 halftones.
		/// </summary>
		public int? EntryXsquare
		{
			get { return GetNum(StringTable.Get(-420787285)); ; }
			set { SetNum(StringTable.Get(-420787285), value); }
		}

		/// <summary>
		/// Gets or sets a <b>Ysquare</b> being an integer, which is required.
		/// See https://wwww.adobe.com/go/pdfstandards viz. 8.4.5.3 Type 10 halftones.
		/// </summary>
		public int? EntryYsquare
		{
			get { return GetNum(StringTable.Get(-420787291)); ; }
			set { SetNum(StringTable.Get(-420787291), value); }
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
							// Any non-name value is read through the autodetect factory, which
							// chooses the FunctionElement subtype.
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
