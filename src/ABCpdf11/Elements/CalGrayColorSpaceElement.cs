using System;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;

namespace WebAlvetor.ABCpdf11.Elements
{
	/// <summary>
	/// Represents a <see cref="CalGrayColorSpaceAttributesElement"/> array color space. Use this element as an
	/// element in <see cref="ColorSpaceArrayElement"/>.
	/// </summary>
	/// <relates><see cref="ColorSpaceNode.CalGray"/></relates>
	public class CalGrayColorSpaceElement : ColorSpaceElement
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="CalGrayColorSpaceElement" /> class.
		/// </summary>
		public CalGrayColorSpaceElement()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="CalGrayColorSpaceElement" /> class with <see cref="Element.Atom" />.
		/// </summary>
		/// <param name="atom">The atom.</param>
		/// <param name="host">The host.</param>
		/// <exception cref="System.ArgumentException">Invalid atom</exception>
		public CalGrayColorSpaceElement(Atom atom, IndirectObject host)
			: this()
		{
			// The color space is an array, not a dictionary, so no dictionary check is added to
			// Assign here.
			if (!Assign(atom, host))
			{
				throw new ArgumentException("Invalid atom");
			}
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="CalGrayColorSpaceElement" /> class with <see cref="Element.Atom" />.
		/// </summary>
		/// <param name="obj">The obj.</param>
		/// <exception cref="System.ArgumentException">Element atom is incompatible</exception>
		public CalGrayColorSpaceElement(IndirectObject obj)
			: this()
		{
			if (!Assign(obj))
			{
				throw new ArgumentException("Element atom is incompatible");
			}
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="CalGrayColorSpaceElement" /> class without <see cref="Element.Atom" />.
		/// </summary>
		/// <param name="relation">Indirect object for default Host and Doc.</param>
		/// <param name="options">The direct/indirect options.</param>
		/// <event cref="Element.Create" />
		public CalGrayColorSpaceElement(Element relation, CreationOptions options = CreationOptions.Default)
			: this()
		{
			// Only Indirect and Direct override the flag; Default leaves the constructor's setting
			// unchanged.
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

			// Entries the base does not version are all reported as PDF 1.1, the level this color
			// space array needs.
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
				// An early return still reaches the finally block, so Finish always pairs with
				// Start.
				if (!validation.Start(this))
				{
					return;
				}
				base.Validate(validation);

				ValidationContext = validation;

				// Attributes are the dictionary at array index 1, reported under the name CalGray.
				validation.Start("CalGray");
				var entryAttributes = EntryAttributes;
				if (entryAttributes == null)
				{
					validation.ReportMissingRequiredEntry();
				}
				else
				{
					// The nested dictionary validates itself with the same validation object, so
					// its reports are part of this run.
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
		/// Gets or sets the attributes of the calibrated gray color space (required).
		/// </summary>
		/// <value>The attributes of the calibrated gray color space.</value>
		public CalGrayColorSpaceAttributesElement EntryAttributes
		{
			get
			{
				// Index 1 is read after the family name at index 0; the result is not cached, so
				// every read rebinds.
				return GetElement<CalGrayColorSpaceAttributesElement>(1, false);
			}
			set
			{
				SetElement(1, false, value);
			}
		}
	}
}
