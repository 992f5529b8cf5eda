using System;
using WebAlvetor.ABCpdf12.Objects;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Handlers;
using WebAlvetor.ABCpdf12.Xml;
using System.Security;

namespace WebAlvetor.ABCpdf12.Elements
{
	/// <summary>
	/// LabColorSpace. Refers to PDF.6.2.4.0
	/// </summary>
	public class LabColorSpaceElement : ColorSpaceElement
	{
		/// <summary>
		/// Creates a new element.
		/// </summary>
		public LabColorSpaceElement()
		{
		}

		/// <summary>
		/// Creates a new element, based on existing atom.
		/// </summary>
		public LabColorSpaceElement( Atom atom, IndirectObject host ) : this()
		{
			// Assign returning false means the atom cannot back this element, so the constructor
			// throws rather than leave an unbound element.
			if (!Assign( atom, host ))
				throw new ArgumentException( am.bkh((-420744256)));
		}

		/// <summary>
		/// Creates a new element, based on existing indirect object.
		/// </summary>
		public LabColorSpaceElement( IndirectObject obj ) : this()
		{
			if (!Assign(obj))
				throw new ArgumentException( am.bkh((-420744436)));
		}

		/// <summary>
		/// Creates a new element, based on an existing element. Creation options can be supplied.
		/// </summary>
		public LabColorSpaceElement( Element relation, CreationOptions options = CreationOptions.Default )
			: this()
		{
			// Only Indirect and Direct change Indirect; Default leaves it as the base class set
			// it.
			if (options == CreationOptions.Indirect)
				Indirect = true;
			if (options == CreationOptions.Direct)
				Indirect = false;
			// Only the host of relation is used; nothing else from relation is copied.
			Create( relation.Host );
		}

        /// <summary>
        /// Get the required PDF version for the implementation of an entry.
        /// </summary>
		public override PDFVersion GetEntryVersion( string entry )
		{
			var v = base.GetEntryVersion( entry );
			// The base class wins whenever it knows the entry; default(PDFVersion) means it does
			// not.
			if (v != default(PDFVersion))
				return v;
			switch (entry)
			{
                    default: return PDFVersion.PDF10;
			}
		}

		/// <summary>
		/// Validates PDF /LabColorSpace
		/// </summary>
		/// <param name="validation">Validation information and reporting interface.</param>
		public override void Validate( Validation validation )
		{try {if( !validation.Start( this ) )return;
			base.Validate( validation);

			ValidationContext = validation;

			validation.Start( am.bkh((-420746503)));
			// validate EntryAttributes : LabColorSpaceAttributes
			{
				var a = EntryAttributes;
				if (a == null)
					validation.ReportMissingRequiredEntry();


				if (a != null)
					a.Validate( validation );
			}

			}
catch ( Exception ex )
{
validation.ReportException( this, ex );
}
finally
{
ValidationContext = null;
// This runs even when Start(this) returned false, so Finish is called on every path.
validation.Finish( this );
			}}




		/// <summary>
		/// /Attributes
		/// </summary>
		public LabColorSpaceAttributesElement EntryAttributes
		{
			// Attributes are read by position 1, not by key.
			get { return base.GetElement<LabColorSpaceAttributesElement>(1, false, null); }
			set { base.SetElement<LabColorSpaceAttributesElement>( 1,  false,  null,  value); }
		}

	}
}
