/*
 * Wraps a Lab colour space whose attributes sit at index 1 of the underlying object, and checks
 * that part during validation. Construction either binds to an existing atom or indirect object,
 * throwing ArgumentException if binding fails, or creates a new object in the host of a related
 * element. Validate opens a validation scope, reports a missing attributes element, recurses into
 * it when present, and always finishes the scope in finally.
 */
using System;
using System.Diagnostics.CodeAnalysis;
namespace WebAlvetor.ABCpdf13.Elements
{
	public class LabColorSpaceElement : ColorSpaceElement
	{
		
		public LabColorSpaceAttributesElement EntryAttributes
		{
			get
			{
				// Reads by position 1 rather than by a named key; a null result is what Validate
				// reports as a missing required entry.
				return this.GetElement<LabColorSpaceAttributesElement>(1, false, null);
			}
			set
			{
				this.SetElement<LabColorSpaceAttributesElement>(1, false, null, value);
			}
		}

		
		public LabColorSpaceElement()
		{
		}

		
		public LabColorSpaceElement(Atoms.Atom atom, Objects.IndirectObject host) : this()
		{
			if (!base.Assign(atom, host))
			{
				throw new ArgumentException(am.bkh(-420744256));
			}
		}

		
		public LabColorSpaceElement(Objects.IndirectObject obj) : this()
		{
			if (!base.Assign(obj))
			{
				throw new ArgumentException(am.bkh(-420744436));
			}
		}

		
		public LabColorSpaceElement(Element relation, Element.CreationOptions options = Element.CreationOptions.Default) : this()
		{
			switch (options)
			{
			case Element.CreationOptions.Indirect:
				this.Indirect = true;
				break;
			case Element.CreationOptions.Direct:
				this.Indirect = false;
				break;
			}
			this.Create(relation.Host);
		}

		
		public override Validation.PDFVersion GetEntryVersion(string entry)
		{
			Validation.PDFVersion entryVersion = base.GetEntryVersion(entry);
			// A nonzero version from the base class wins; otherwise every entry gets PDF10,
			// whatever its name.
			if (entryVersion != 0)
			{
				return entryVersion;
			}
			return Validation.PDFVersion.PDF10;
		}

		
		public override void Validate(Validation validation)
		{
			try
			{
				if (validation.Start(this))
				{
					base.Validate(validation);
					this.ValidationContext = validation;
					validation.Start(am.bkh(-420746503));
					LabColorSpaceAttributesElement entryAttributes = this.EntryAttributes;
					if (entryAttributes == null)
					{
						validation.ReportMissingRequiredEntry();
					}
					if (entryAttributes != null)
					{
						entryAttributes.Validate(validation);
					}
				}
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
	}
}
