using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;
/**
  * <summary>
  *   CryptParameters are used by CryptFilter in document encrypted 
  *   with Public key encryption method (see PKCS#7) (PDF 2.0 spec).
  * </summary>
 **/
namespace WebAlvetor.ABCpdf12.Elements
{
	/// <summary>
	/// This class has no Assign override, so atom acceptance follows ParameterElement.
	/// </summary>
	public class CryptParametersElement : ParameterElement
	{
		#region Public Constructors
		public CryptParametersElement() : base()
		{
		}
		
		public CryptParametersElement(Atom atom, IndirectObject host) : this()
		{
			if (!Assign(atom, host))
                throw new System.ArgumentException(am.bkh(-420744256));
		}
		public CryptParametersElement(IndirectObject obj) : this()
		{
			if (!Assign(obj))
                throw new System.ArgumentException(am.bkh(-420744436));
		}
		public CryptParametersElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			if (options == CreationOptions.Indirect)
				Indirect = true;
			if (options == CreationOptions.Direct)
				Indirect = false;
			Create(relation.Host);
		}
		#endregion

		#region Protected Constructors
		#endregion

		#region Internal Constructors
		#endregion

		#region Public Implementation
		/// <summary>
		/// The clone keeps the same direct or indirect setting as this element.
		/// </summary>
		public override object Clone()
		{
			return Clone<CryptParametersElement>(this, Indirect);
		}
		
		public override PDFVersion GetEntryVersion(string entry)
		{
			// The base version wins unless it is Compatible. Type and Name are valid from PDF 1.0.
			PDFVersion basic = base.GetEntryVersion(entry);
			if (basic != PDFVersion.Compatible)
				return basic;
			if (entry == am.bkh(-420760090) /* Type */
				|| entry == am.bkh(-420805212) /* Name */)
				return PDFVersion.PDF10;
			return PDFVersion.Compatible;
		}
		
		public override void Validate(Validation validation)
		{
			try
			{
				// Validation returns early if Start declines this element. Finish still runs in
				// the finally block.
				if (!validation.Start(this))
					return;
				base.Validate(validation);
				ValidationContext = validation;
				
				validation.Start(am.bkh(-420760090) /* Type */);
				string entryType = EntryType;
				// Type is optional. A present value other than CryptParameters is reported.
				if (entryType != null && (entryType != am.bkh(-420805229))/* CryptParameters */)
					validation.ReportIncorrectEntryValue(entryType);
				
				validation.Start(am.bkh(-420805212) /* Name */);
				// Name is read so that a failure to read it is reported through the exception
				// handler. Any name value is accepted.
				string entryName = EntryName;
			}
			catch(System.Exception e)
			{
				// Exceptions during the checks are recorded as validation results.
				validation.ReportException(this, e);
			}
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}
		#endregion
		
		#region Public Properties
		/**
		 * <summary>
		 *   Gets or sets the optional <c>Type</c> entry, 
		 *   which should have name <c>CryptParameters</c> for
		 *   a CryptParameters element.
		 * </summary>
		 */
		public string EntryType
		{
			get
			{
				return GetName(am.bkh(-420760090) /* Type */);
			}
			set
			{
				SetName(am.bkh(-420760090) /* Type */, value);
			}
		}
		
		/**
		 * <summary>
		 *   Gets or sets the <c>Name</c> entry (optional), which 
		 *   which specifies which crypt filter should be used to 
		 *   decrypt the device's data.
		 * </summary>
		 */
		public string EntryName
		{
			get
			{
				return GetName(am.bkh(-420805212) /* Name */);
			}
			set
			{
				SetName(am.bkh(-420805212) /* Name */, value);
			}
		}
		#endregion
		
		#region Public Methods
		/**
		  * <summary>
		  *   The <b>ClearCache</b> method removes all local structures cached
		  *   during parsing and creation. This may be called at any point, so
		  *   that the next time the structure is accessed it will be re-extracted
		  *   from its atom.
		  * </summary>
		 */
		public override void ClearCache()
		{
			// There are no cached entries of its own, so only the base cache is cleared.
			base.ClearCache();
		}
		
		#endregion
		
		#region Internal Methods
		#endregion

		#region Protected Implementation
		#endregion
		
		#region Protected Methods
		#endregion
		
		#region Internal Methods
		#endregion
		
		#region Public Fields
		#endregion
		
		#region Protected Properties
		#endregion
		
		#region Internal Properties
		#endregion
		
		#region Protected Fields
		#endregion
	}

}
