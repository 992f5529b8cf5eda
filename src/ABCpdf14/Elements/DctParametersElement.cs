/*
 * Exposes one integer entry of a parameter dictionary through EntryColorTransform, reports the PDF
 * version for that key, and checks in Validate that a present value is 0 or 1.
 */
using System;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf14.Elements
{
	public class DctParametersElement : ParameterElement
	{
		/// <summary>
		/// Leaves Indirect at whatever the base class sets, unlike element types that force it in
		/// their constructors.
		/// </summary>
		public DctParametersElement()
		{
		}

		public DctParametersElement(Atom atom, IndirectObject host)
			: this()
		{
			if (!Assign(atom, host))
			{
				throw new ArgumentException(InternalAlloc.id[-420744256]);
			}
		}

		public DctParametersElement(IndirectObject obj)
			: this()
		{
			if (!Assign(obj))
			{
				throw new ArgumentException(InternalAlloc.id[-420744436]);
			}
		}

		public DctParametersElement(Element relation, CreationOptions options = CreationOptions.Default)
			: this()
		{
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

		public override object Clone()
		{
			return Clone<DctParametersElement>(this, Indirect);
		}

		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion pDFVersion = base.GetEntryVersion(entry);
			if (pDFVersion != 0)
			{
				return pDFVersion;
			}
			if (entry == InternalAlloc.id[-420792055])
			{
				pDFVersion = PDFVersion.PDF10;
			}
			return pDFVersion;
		}

		public override void Validate(Validation validation)
		{
			try
			{
				if (!validation.Start(this))
				{
					return;
				}
				base.Validate(validation);
				base.ValidationContext = validation;
				validation.Start(InternalAlloc.id[-420792055]);
				int? entryColorTransform = EntryColorTransform;
				// Lifted comparisons with null are false, so an absent value passes; 2 or -1 is
				// reported, while 0 and 1 pass.
				if (entryColorTransform < 0 || entryColorTransform > 1)
				{
					validation.ReportIncorrectEntryValue(entryColorTransform.ToString());
				}
			}
			catch (Exception e)
			{
				validation.ReportException(this, e);
			}
			finally
			{
				base.ValidationContext = null;
				validation.Finish(this);
			}
		}

		public int? EntryColorTransform
		{
			get
			{
				// Read from the atom each time; this class keeps no cached fields, so ClearCache
				// only defers to the base.
				return GetNum(InternalAlloc.id[-420792055]);
			}
			set
			{
				SetNum(InternalAlloc.id[-420792055], value);
			}
		}

		public override void ClearCache()
		{
			base.ClearCache();
		}
	}
}
