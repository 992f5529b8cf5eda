/*
 * Wraps a Pattern color space, which may be a bare name or an array whose later item is an
 * underlying color space. Assign accepts either form, and every key reports at least PDF12.
 * Validate checks only the underlying color space, when one is present, by calling that element's
 * own Validate.
 */
using System;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;

namespace WebAlvetor.ABCpdf11.Elements
{
	public class PatternColorSpaceElement : ColorSpaceElement
	{
        #region Attributes
        #endregion Attributes

        #region Constructors

        public PatternColorSpaceElement()
			: base() {
		}
		public PatternColorSpaceElement(Atom atom, IndirectObject host)
			: this() {
			if (!this.Assign(atom, host)) {
				throw new ArgumentException(LText.asT_atom_does_not_match_element_constructor);
			}
		}
		public PatternColorSpaceElement(IndirectObject obj)
			: this() {
			if (!this.Assign(obj)) {
				throw new ArgumentException(LText.asT_object_does_not_match_element_constructor);
			}
		}
		public PatternColorSpaceElement(Element relation, CreationOptions options = CreationOptions.Default)
			: this() {
			if (options == CreationOptions.Indirect) {
                this.Indirect = true;
			}
			if (options == CreationOptions.Direct) {
                this.Indirect = false;
			}
			this.Create(relation.Host);
		}
		#endregion Constructors
		#region Assign
		/// <summary>
		/// Only arrays and names pass. A dictionary atom makes the atom constructor throw.
		/// </summary>
		public override bool Assign(Atom atom, IndirectObject host) {
			return base.Assign(atom, host) 
                && (this.Atom is ArrayAtom || this.Atom is NameAtom);
		}
		#endregion Assign
		#region GetEntryVersion

		/// <summary>
		/// There is no per-key switch here: any key the base leaves as AnyVersion gets PDF12.
		/// </summary>
		public override PDFVersion GetEntryVersion(String entry)
		{
			PDFVersion version = base.GetEntryVersion(entry);
			if (version != PDFVersion.AnyVersion) {
				return version;
			}
			version = PDFVersion.PDF12;
			return version;
		}

		#endregion GetEntryVersion

		#region Validation
		public override void Validate(Validation validation) {
			try {
				if (!validation.Start(this)) {
					return;
				}
				base.Validate(validation);
				this.ValidationContext = validation;
				// The literal key name is used for reporting, while the accessor below reads by
				// index.
				validation.Start(LText.PatternColorSpaceElement_EntryUnderlyingColorSpace_Literal);
				var entryUnderlyingColorSpace = this.EntryUnderlyingColorSpace;
				if (entryUnderlyingColorSpace != null) {
					entryUnderlyingColorSpace.Validate(validation);
				}
			}
			catch (Exception ex) {
				validation.ReportException(this, ex);
			}
			finally {
				this.ValidationContext = null;
				validation.Finish(this);
			}
		}
        #endregion Validation

        #region Entry Accessors
        /// <summary>
        /// Get returns null for a bare name or a one-item array such as [/Pattern]. With [/Pattern
        /// /DeviceRGB], the later item is built through ColorSpaceFactory.
        /// </summary>
        public ColorSpaceElement EntryUnderlyingColorSpace
        {
            get {
                if (ArrayAtom == null || ArrayAtom.Count <= 1) {
                    return null;
                }
                return GetElement<ColorSpaceElement>(
                    LText.PatternColorSpaceElement_EntryUnderlyingColorSpace_Index,
                    false,
                    ElementFactories.ColorSpaceFactory);
            }
            set {
                // A pattern held as a bare name has no slot for an underlying space, so setting
                // one throws ArgumentException.
                if (ArrayAtom == null && NameAtom != null) {
                    throw new ArgumentException(LText.PatternColorSpaceElement_CannotSetUnderlyingColorSpaceOnNullAtom);
                }
                // A one-item array gets a null placeholder so that the slot SetElement writes to
                // exists.
                if(ArrayAtom.Count == 1) {
                    ArrayAtom.Add(new NullAtom());
                }
                SetElement<ColorSpaceElement>(
                    LText.PatternColorSpaceElement_EntryUnderlyingColorSpace_Index,
                    false,
                    ElementFactories.ColorSpaceFactory,
                    value);
            }
        }
        #endregion
    }
}
