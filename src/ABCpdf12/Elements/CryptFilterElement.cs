using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;
/**
  * <summary>
  *   CryptFilter specifies the application-level encryption algorithm
  *   used for decryption in MetadataFilter, StdCF, Identity, 
  *   EmbeddedFileFilter and Author named encryption filters (PDF 2.0 spec).
  * </summary>
 **/
namespace WebAlvetor.ABCpdf12.Elements
{
	public class CryptFilterElement : Element
	{
		#region Public Constructors
		public CryptFilterElement() : base()
		{
		}
		
		public CryptFilterElement(Atom atom, IndirectObject host) : this()
		{
			if (!Assign(atom, host))
                throw new System.ArgumentException(am.bkh(-420744256));
		}
		public CryptFilterElement(IndirectObject obj) : this()
		{
			if (!Assign(obj))
                throw new System.ArgumentException(am.bkh(-420744436));
		}
		public CryptFilterElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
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
		public override bool Assign(Atom atom, IndirectObject host)
		{
			// Only dictionary atoms can back a crypt filter.
			return base.Assign(atom, host) && Atom is DictAtom;
		}
		
		public override object Clone()
		{
			return Clone<CryptFilterElement>(this, Indirect);
		}
		
		public override PDFVersion GetEntryVersion(string entry)
		{
			// Versions from the base class take precedence over the entries listed here.
			PDFVersion basic = base.GetEntryVersion(entry);
			if (basic != PDFVersion.Compatible)
				return basic;
			if (entry == am.bkh(-420760090) /* Type */
				|| entry == am.bkh(-420805613) /* CFM */
				|| entry == am.bkh(-420805623) /* AuthEvent */)
				return PDFVersion.PDF10;
			// Length is valid from PDF 1.0 but flagged as deprecated in PDF 2.0, so both flags are
			// combined.
			if (entry == am.bkh(-420805511) /* Length */)
				return PDFVersion.PDF10 | PDFVersion.PDF20Deprecated;
			return PDFVersion.Compatible;
		}
		
		public override void Validate(Validation validation)
		{
			try
			{
				// Validation returns at once when Start declines this element. The finally block
				// still clears the context and calls Finish.
				if (!validation.Start(this))
					return;
				base.Validate(validation);
				ValidationContext = validation;
				
				// NOTE:
				// Type must be CryptFilter, we don't check it explicitly since this element is used for both
				// the encrypt dictionary (no Type entry) and in CF.
				
				validation.Start(am.bkh(-420760090) /* Type */);
				string entryType = EntryType;
				// A present Type other than CryptFilter is reported. An absent Type is accepted.
				if (!(entryType == am.bkh(-420805526))/* CryptFilter */ && entryType != null)
					validation.ReportIncorrectEntryValue(entryType);

				// NOTE:
				// CFM could reference an external encoding plug-in defined by a filter dictionary in the
				// Filter array but we do not support this.

				validation.Start(am.bkh(-420805613) /* CFM */);
				string entryCFM = EntryCFM;
				// CFM is optional. When present it must be None, V2, AESV2 or AESV3, and any other
				// name is reported, including one naming an external filter.
				if (entryCFM != null && (entryCFM != am.bkh(-420746559))/* None */ && (entryCFM != am.bkh(-420805544))/* V2 */ && (entryCFM != am.bkh(-420805551))/* AESV2 */ && (entryCFM != am.bkh(-420805555))/* AESV3 */)
					validation.ReportIncorrectEntryValue(entryCFM);
			
				validation.Start(am.bkh(-420805623) /* AuthEvent */);
				string entryAuthEvent = EntryAuthEvent;
				// AuthEvent is optional. When present only DocOpen or EFOpen are accepted.
				if (entryAuthEvent != null && (entryAuthEvent != am.bkh(-420805191))/* DocOpen */ && (entryAuthEvent != am.bkh(-420805205))/* EFOpen */)
					validation.ReportIncorrectEntryValue(entryAuthEvent);
			
				validation.Start(am.bkh(-420805511) /* Length */);
				// Length is read, so a failure to read it is caught below and reported as an
				// exception. Its value is not range-checked.
				int? entryLength = EntryLength;
			}
			catch(System.Exception e)
			{
				// Exceptions are recorded against this element instead of propagating.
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
		 *   Gets or sets the <c>Type</c> entry, which (required) contains
		 *   the name <c>CryptFilter</c> for a CryptFilter Element.
		 * 
		 *   Note that this entry is <b>required</b> in <c>CryptFilter</c>
		 *   dictionaries stored in the <c>CF</c> dictionary, but is 
		 *   <b>invalid</b> in the encryption dictionary stored in the 
		 *   <c>Encrypt</c> entry of the trailer.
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
		 *   Gets or sets the <c>CFM</c> entry (optional), 
		 *   which specifies the method by which the data shall be decrypted.
		 *   
		 *   Allowable values are:
		 *   <list type="table">
		 * 
		 *     <listheader>
		 *         <term>Value</term>
		 *         <description>Description</description>
		 *     </listheader>
		 * 
		 *     <item>
		 *         <term><b>None</b></term>
		 *         <description>
		 *             The method used is the one specified by the <c>StrF</c>
		 *             key in the <see cref="EncryptionElement"/> dictionary.
		 *         </description>
		 *     </item>
		 *     <item>
		 *         <term><b>V2</b></term>
		 *         <description>
		 *             The application shall use some algorithm to decipher the data.
		 *         </description>
		 *     </item>
		 *     <item>
		 *         <term><b>AESV2</b></term>
		 *         <description>
		 *             The application shall use the AES-128 algorithm in Cipher
		 *             Block-Chaining (CBC) mode with a 16-byte block size and an
		 *             initialization vector that is randomly generated and placed
		 *             as the first 16 bytes in the stream or string. The key for the
		 *             AES-128 algorithm shall be the same as the file encryption key
		 *             used for V2 encryption.
		 *         </description>
		 *     </item>
		 *     <item>
		 *         <term><b>AESV3</b></term>
		 *         <description>
		 *             (PDF 2.0) The application shall use the AES-256 algorithm in
		 *             Cipher Block-Chaining (CBC) mode with no initialization vector.
		 *             A different initialization vector shall be used for encrypting
		 *             each stream or string.
		 *         </description>
		 *     </item>
		 *   </list>
		 * </summary>
		 */
		public string EntryCFM
		{
			get
			{
				return GetName(am.bkh(-420805613) /* CFM */);
			}
			set
			{
				SetName(am.bkh(-420805613) /* CFM */, value);
			}
		}
		
		/**
		 * <summary>
		 *   Gets or sets the <c>AuthEvent</c> entry, which (optional)
		 *   Specifies the event to be used to trigger the authorization
		 *   that is required to access keys used to decrypt contents.
		 * 
		 *   Allowable values are:
		 *   <list type="table">
		 * 
		 *     <listheader>
		 *         <term>Value</term>
		 *         <description>Description</description>
		 *     </listheader>
		 * 
		 *     <item>
		 *         <term><b>DocOpen</b></term>
		 *         <description>
		 *             Authorization is required when a document is
		 *             opened.
		 *         </description>
		 *     </item>
		 *     <item>
		 *         <term><b>EFOpen</b></term>
		 *         <description>
		 *             When a document is opened, authorization may be
		 *             deferred until any of its embedded files are accessed.
		 *             This allows embedded files to be encrypted using
		 *             an independent means from the containing document.
		 *             This value shall be used only when the value of
		 *             StmF or StrF in the document's <see cref="EncryptionElement"/>
		 *             dictionary is Identity.
		 *         </description>
		 *     </item>
		 *   </list>
		 * </summary>
		 */
		public string EntryAuthEvent
		{
			get
			{
				return GetName(am.bkh(-420805623) /* AuthEvent */);
			}
			set
			{
				SetName(am.bkh(-420805623) /* AuthEvent */, value);
			}
		}
		
		/**
		 * <summary>
		 *   Gets or sets the optional <c>Length</c> entry,
		 *   which specifies the bit length of the key used by
		 *   the CFM.
		 * 
		 *   For all standard security handlers the length in bytes
		 *   should be used, e.g. 16 for AES-128. For E.2 extension
		 *   handlers the length should be expressed in bytes
		 *   instead of bits.
		 * </summary>
		 */
		public int? EntryLength
		{
			get
			{
				return GetNum(am.bkh(-420805511) /* Length */);
			}
			set
			{
				SetNum(am.bkh(-420805511) /* Length */, value);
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
			// This class caches nothing of its own, so only the base cache is cleared.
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
