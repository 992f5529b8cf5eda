using System;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;

namespace WebAlvetor.ABCpdf11.Elements
{
	/// <summary>
	/// Represents a <see cref="CalRGBColorSpaceAttributesElement"/> array color space. Use this element as an
	/// element in <see cref="ColorSpaceArrayElement"/>.
	/// </summary>
	/// <relates><see cref="ColorSpaceNode.CalRGB"/></relates>
	public class CalRGBColorSpaceElement : ColorSpaceElement
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="CalRGBColorSpaceElement" /> class.
		/// </summary>
		public CalRGBColorSpaceElement()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="CalRGBColorSpaceElement" /> class with <see cref="Element.Atom" />.
		/// </summary>
		/// <param name="atom">The atom.</param>
		/// <param name="host">The host.</param>
		/// <exception cref="System.ArgumentException">Invalid atom</exception>
		public CalRGBColorSpaceElement(Atom atom, IndirectObject host)
			: this()
		{
			// The array atom is accepted as the base allows; no dictionary check applies to the
			// color space array.
			if (!Assign(atom, host))
			{
				throw new ArgumentException("Invalid atom");
			}
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="CalRGBColorSpaceElement" /> class with <see cref="Element.Atom" />.
		/// </summary>
		/// <param name="obj">The obj.</param>
		/// <exception cref="System.ArgumentException">Element atom is incompatible</exception>
		public CalRGBColorSpaceElement(IndirectObject obj)
			: this()
		{
			if (!Assign(obj))
			{
				throw new ArgumentException("Element atom is incompatible");
			}
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="CalRGBColorSpaceElement" /> class without <see cref="Element.Atom" />.
		/// </summary>
		/// <param name="relation">Indirect object for default Host and Doc.</param>
		/// <param name="options">The direct/indirect options.</param>
		/// <event cref="Element.Create" />
		public CalRGBColorSpaceElement(Element relation, CreationOptions options = CreationOptions.Default)
			: this()
		{
			// Only Indirect and Direct override the flag; Default keeps the constructor's setting.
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

		/// <summary>
		/// Gets the Entry version.
		/// </summary>
		/// <param name="entry">The entry.</param>
		/// <returns><see cref="PDFVersion"/>.</returns>
		public override PDFVersion GetEntryVersion(string entry)
		{
			var ver = base.GetEntryVersion(entry);
			if (ver != default(PDFVersion))
			{
				return ver;
			}

			// Like the gray array, this reports PDF 1.1 for entries the
			// base does not version.
			return PDFVersion.PDF11;
		}

		/// <summary>
		/// Validates the specified PDF element.
		/// </summary>
		/// <param name="validation">The instantiated validation object.</param>
		/// <remarks>
		/// Validation occurs for a single element. Validation within an element does not imply the
		/// element is safe against changes to properties or the underlying atom.
		/// </remarks>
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

				// Attributes are the dictionary at array index 1, reported under the name CalRGB.
				validation.Start("CalRGB");
				var entryAttributes = EntryAttributes;
				if (entryAttributes == null)
				{
					validation.ReportMissingRequiredEntry();
				}
				else
				{
					// The nested dictionary validates with the same validation object, so its
					// reports join this run.
					entryAttributes.Validate(validation);
				}
			}
			catch (Exception ex)
			{
				validation.ReportException(this, ex);
			}
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}

		/// <summary>
		/// Gets or sets the attributes of the calibrated RGB color space (required).
		/// </summary>
		/// <value>The attributes of the calibrated RGB color space.</value>
		public CalRGBColorSpaceAttributesElement EntryAttributes
		{
			get
			{
				// Index 1 follows the family name at index 0; the element is not cached, so each
				// read rebinds.
				return GetElement<CalRGBColorSpaceAttributesElement>(1, false);
			}
			set
			{
				SetElement(1, false, value);
			}
		}
	}
}
