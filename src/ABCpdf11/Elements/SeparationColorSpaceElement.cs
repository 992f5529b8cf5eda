using System;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;

namespace WebAlvetor.ABCpdf11.Elements {
	/// <summary>
	/// SeparationColorSpaceElement
	/// </summary>
	public class SeparationColorSpaceElement : ColorSpaceElement {
	
		/// <summary>
		/// Create a SeparationColorSpaceElement.
		/// </summary>
		public SeparationColorSpaceElement() {
		}
		
		/// <summary>
		/// Create a SeparationColorSpaceElement.
		/// </summary>
		/// <param name="atom">Creation atom.</param>
		/// <param name="host">Creation host.</param>
		public SeparationColorSpaceElement(Atom atom, IndirectObject host) : this() {
			if (!Assign(atom, host)) {
				throw new ArgumentException(am.bkh(-420744256));
			}

		}
		
		/// <summary>
		/// Create a SeparationColorSpaceElement.
		/// </summary>
		/// <param name="obj">Creation object.</param>
		public SeparationColorSpaceElement(IndirectObject obj) : this() {
			if (!Assign(obj)) {
				throw new ArgumentException(am.bkh(-420744436));
			}
		} 
		
		/// <summary>
		/// Create a SeparationColorSpaceElement.
		/// </summary>
		/// <param name="relation">The relation for the new element.</param>
		/// <param name="options">Creation options.</param>
		public SeparationColorSpaceElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
			if (options == CreationOptions.Indirect) {
				Indirect = true;
			}
			if (options == CreationOptions.Direct) {
				Indirect = false;
			}
			Create(relation.Host);
		}
		
		/// <summary>
		/// Find the PDF version that an entry was first defined in.
		/// </summary>
		/// <param name="entry">Entry name.</param>
		/// <returns>A <see cref="PDFVersion"/> enumeration value indicating PDF version.</returns>
		public override PDFVersion GetEntryVersion(string entry) {
			PDFVersion version = base.GetEntryVersion(entry);
			if (version != PDFVersion.Unknown) {
				return version;
			}
			// Any entry the base does not recognise is reported as PDF 1.2 instead of Unknown,
			// because this color space is an array with positional members rather than named
			// entries.
			return PDFVersion.PDF12;
		}
		
		/// <summary>
		/// Validate this element.
		/// </summary>
		/// <param name="validation">The validation context.</param>
		public override void Validate(Validation validation) {
			try {
				if (!validation.Start(this)) {
					return;
				}
				base.Validate(validation);
				ValidationContext = validation;
				validation.Start(am.bkh(-420805212));

				string Name = EntryName;
				if (Name == null) {
					validation.ReportMissingRequiredEntry();
				}
				validation.Start(am.bkh(-420791785));

				// Missing alternate color space and tint transform are each reported, and only
				// present values are validated recursively.
				ColorSpaceElement alternateColorSpace = EntryAlternateColorSpace;
				if (alternateColorSpace == null) {
					validation.ReportMissingRequiredEntry();
				}
				if (alternateColorSpace != null) {
					alternateColorSpace.Validate(validation);
				}
				validation.Start(am.bkh(-420791683));

				FunctionElement tintTransform = EntryTintTransform;
				if (tintTransform == null) {
					validation.ReportMissingRequiredEntry();
				}
				if (tintTransform != null) {
					tintTransform.Validate(validation);
				}
			} catch (Exception e) {
				validation.ReportException(this, e);
			} finally {
				ValidationContext = null;
				validation.Finish(this);
			}
		}
		
		/// <summary>
		/// Get set the Name in the array
		/// </summary>
		public string EntryName {
			get { 
				// Position 0 of the array holds the family name, so the colorant name is at index
				// 1, the alternate space at 2 and the tint transform at 3.
				return GetName(ArrayAtom, 1);
			}
			set { 
				SetName(ArrayAtom, 1, value);
			}
		}
		/// <summary>
		/// Get set the alternate color space in the array
		/// </summary>
		public ColorSpaceElement EntryAlternateColorSpace {
			get {
				// These positional members are not cached; each get builds a new element from the
				// array.
				return GetElement<ColorSpaceElement>(2, false, ElementFactories.ColorSpaceFactory);
			}
			set { 
				SetElement<ColorSpaceElement>(2, false, ElementFactories.ColorSpaceFactory, value);
			}
		}
		/// <summary>
		/// Get set the TintTransform in the array
		/// </summary>
		public FunctionElement EntryTintTransform {
			get {
				return GetElement<FunctionElement>(3, false, ElementFactories.AutodetectFactory);
			}
			set { 
				SetElement<FunctionElement>(3, false, ElementFactories.AutodetectFactory, value);
			}
		}
		
	}
}
