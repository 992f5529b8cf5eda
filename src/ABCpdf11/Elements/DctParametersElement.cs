/*
 * Wraps the parameter dictionary of a DCT filter and exposes ColorTransform as a nullable integer
 * that is read and written straight on the dictionary, with nothing cached. Validate only reads
 * ColorTransform inside its validation scope and applies no value check. GetEntryVersion gives
 * PDF10 for that key when the base has no answer.
 */
namespace WebAlvetor.ABCpdf11.Elements
{
	using System;
	using WebAlvetor.ABCpdf11;
	using WebAlvetor.ABCpdf11.Atoms;
	using WebAlvetor.ABCpdf11.Objects;
	
	public class DctParametersElement : ParameterElement
	{
		/// <summary>
		/// Leaves Indirect at its inherited default, so CreationOptions.Default in the relation
		/// constructor does not force an indirect element.
		/// </summary>
		public DctParametersElement()
		{
		}		
		
		public DctParametersElement(Atom atom, IndirectObject host)
			: this()
		{
			if (!Assign(atom, host))
			{
				throw new ArgumentException("Atom incompatible with element.");
			}
		}

		public DctParametersElement(IndirectObject obj)
			: this()
		{
			if (!Assign(obj))
			{
				throw new ArgumentException("Atom incompatible with element.");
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
			return Element.Clone(this, Indirect);
		}
			
        public override PDFVersion GetEntryVersion(string entry)
        {
            PDFVersion version = base.GetEntryVersion(entry);
            if (version != PDFVersion.None)
            {
                return version;
            }
			if (entry == "ColorTransform")
            {
                version = PDFVersion.PDF10;
            }
            return version;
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
								
				ValidationContext = validation;
				validation.Start("ColorTransform");
				// Reading inside the try means a failed read is reported through ReportException
				// instead of being thrown.
				int? EntryColorTransform = this.EntryColorTransform;
			}
			catch (Exception e)
			{
				validation.ReportException(this, e);
			}
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}

		public int? EntryColorTransform
		{
			get
			{
				return this.GetNum("ColorTransform");
			}
			set
			{
				SetNum("ColorTransform", value);
			}
		}

		/// <summary>
		/// This class caches nothing, so only the base cache is cleared.
		/// </summary>
		public override void ClearCache()
        {
			base.ClearCache();
        }
	}
}
