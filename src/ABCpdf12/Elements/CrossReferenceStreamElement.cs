using System.Diagnostics;
using System.Collections.Generic;
using WebAlvetor.ABCpdf12.Atoms;
using System.Runtime.CompilerServices;
using WebAlvetor.ABCpdf12.Objects;
/**
  * <summary>
  *   CrossReferenceStream holds information about the locations of indirect objects
  *   within the document, which may be used to optimize access to specific objects.
  * </summary>
 **/
namespace WebAlvetor.ABCpdf12.Elements
{
	public class CrossReferenceStreamElement : Element
	{
		#region Public Constructors
		public CrossReferenceStreamElement() : base()
		{
			// Cross-reference streams default to indirect. The relation constructor can still
			// override this through its options.
			Indirect = true;
		}
		
		public CrossReferenceStreamElement(Atom atom, IndirectObject host) : this()
		{
			// An atom that base.Assign rejects, or one that is not a dictionary, makes
			// construction fail.
			if (!Assign(atom, host))
                throw new System.ArgumentException(am.bkh(-420744256));
		}
		public CrossReferenceStreamElement(IndirectObject obj) : this()
		{
			if (!Assign(obj))
                throw new System.ArgumentException(am.bkh(-420744436));
		}
		public CrossReferenceStreamElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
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
		protected override void Create(IndirectObject host)
		{
			// A new element is backed by a new stream object in the host's soup, not by a plain
			// dictionary.
			Assign(new StreamObject(host.Soup));
		}
		
		public override bool Assign(Atom atom, IndirectObject host)
		{
			// Assignment succeeds only when the base accepts the atom and the atom is a
			// dictionary.
			return base.Assign(atom, host) && Atom is DictAtom;
		}
		
		public override object Clone()
		{
			return Clone<CrossReferenceStreamElement>(this, Indirect);
		}
		
		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			// These keys are added to the ones the base class requires.
			entries.AddRange(new string[] {
				am.bkh(-420760090) /* Type */,
				am.bkh(-420745463) /* Size */,
				am.bkh(-420805408) /* Prev */,
				am.bkh(-420754843) /* W */,
				am.bkh(-420805409) /* Root */,
				am.bkh(-420805430) /* Encrypt */,
				am.bkh(-420805436) /* ID */
			});
		}
		public override PDFVersion GetEntryVersion(string entry)
		{
			// The base class and the stream dictionary are asked first. Only when both answer
			// Compatible do the entries listed here decide.
			PDFVersion basic = base.GetEntryVersion(entry);
			if (basic != PDFVersion.Compatible)
				return basic;
			StreamElement stream = StreamElement;
			if (stream != null)
			{
				basic = stream.GetEntryVersion(entry);
				if (basic != PDFVersion.Compatible)
					return basic;
			}
			if (entry == am.bkh(-420745463) /* Size */
				|| entry == am.bkh(-420760090) /* Type */
				|| entry == am.bkh(-420805592) /* Index */
				|| entry == am.bkh(-420805408) /* Prev */
				|| entry == am.bkh(-420754843) /* W */
				|| entry == am.bkh(-420805409) /* Root */
				|| entry == am.bkh(-420805571) /* Info */)
				return PDFVersion.PDF10;
			// Encrypt and ID need PDF 1.1. The other listed entries are valid from PDF 1.0.
			if (entry == am.bkh(-420805430) /* Encrypt */)
				return PDFVersion.PDF11;
			if (entry == am.bkh(-420805436) /* ID */)
				return PDFVersion.PDF11;
			return PDFVersion.Compatible;
		}
		
		public override void Validate(Validation validation)
		{
			try
			{
				// Start returning false means this element is not to be validated now, and
				// validation returns at once. Finish still runs in the finally block.
				if (!validation.Start(this))
					return;
				base.Validate(validation);
				// Set after base validation so that nested checks and cached arrays report against
				// this validation. It is cleared in the finally block, even on an early return or
				// an exception.
				ValidationContext = validation;
			
				StreamElement stream = StreamElement;
				// A cross-reference stream must be a stream. If there is no stream part, this is
				// reported as a missing required entry rather than thrown.
				if (stream != null)
					stream.Validate(validation);
				if (stream == null)
					validation.ReportMissingRequiredEntry();
			
				validation.Start(am.bkh(-420760090) /* Type */);
				string entryType = EntryType;
				if (entryType == null)
					validation.ReportMissingRequiredEntry();
				// Only a present Type with another value is reported as incorrect. A missing Type
				// has already been reported above.
				if (!(entryType == am.bkh(-420805596))/* XRef */ && entryType != null)
					validation.ReportIncorrectEntryValue(entryType);
			
				validation.Start(am.bkh(-420745463) /* Size */);
				int? entrySize = EntrySize;
				if (entrySize == null)
					validation.ReportMissingRequiredEntry();
				// A null Size compares false here, so a missing Size is reported only once, as
				// missing.
				if (entrySize <= 0)
					validation.ReportIncorrectEntryValue(entrySize.ToString());
				// Size is checked for references even when it is absent. The report then carries
				// the text of a null value.
				if (GetEntryHasReferences(am.bkh(-420745463)/* Size */))
					validation.ReportIncorrectEntryValue(entrySize.ToString());	// size can't reference (no point)
			
				validation.Start(am.bkh(-420805592) /* Index */);
				IList<int> entryIndex = EntryIndex;
				if (GetEntryHasReferences(am.bkh(-420776214)))
					validation.ReportIncorrectEntryValue(entryIndex.ToString());	// index can't reference (in this case)
				if (entryIndex != null)
				{
					int numberOfElements = entryIndex.Count;
					// With an odd count, the postfix decrement reports the expected count (e.g. 6)
					// against the actual one (5). It then leaves numberOfElements even (4), so the
					// pair loop never reads a missing count past the end.
					if (numberOfElements % 2 != 0)
						validation.ReportIncorrectNumberOfEntries(numberOfElements + 1, numberOfElements--);
					try
					{
						// The cached array gets the validation context only for the duration of
						// the checks, and the finally block always clears it again.
						mEntryIndex.ValidationContext = ValidationContext;
						int lastObjectNumber = -1;
						// Pairs are read as (first object number, count). lastObjectNumber is the
						// highest number covered so far, so each new subsection must start above
						// it. For [0 1 200 301], the first pair sets it to 0 and the second starts
						// at 200 > 0, leaving it at 500.
						for (int cnt = 0; cnt < numberOfElements; cnt += 2)
						{
							int objectNumber = entryIndex[cnt];
							int numObjects = entryIndex[cnt + 1];
							// negative numbers are bogus
							// skipping to lower numbers than the highest thus far is also bogus
							if (objectNumber < 0 || numObjects < 0 || lastObjectNumber >= objectNumber)
							{
								validation.ReportIncorrectEntryValue(entryIndex.ToString());
								// Only the first bad pair is reported; one report covers the whole
								// array.
								break;
							}
							// A zero-count subsection covers no objects, so it does not advance
							// lastObjectNumber. A later subsection may then start at the same or a
							// nearby number.
							if (numObjects > 0)
								lastObjectNumber = objectNumber + numObjects - 1;
						}
					}
					finally
					{
						mEntryIndex.ValidationContext = null;
					}
				}
			
				validation.Start(am.bkh(-420805408) /* Prev */);
				int? entryPrev = EntryPrev;
				if (GetEntryHasReferences(am.bkh(-420805408)/* Prev */))
					validation.ReportIncorrectEntryValue(entryPrev.ToString());	// prev can't reference (in this case)
			
				validation.Start(am.bkh(-420754843) /* W */);
				IList<int> entryW = EntryW;
				if (entryW == null)
					validation.ReportMissingRequiredEntry();
				if (entryW != null)
				{
					int numberOfElements = entryW.Count;
					try
					{
						mEntryW.ValidationContext = ValidationContext;
						for (int cnt = 0; cnt < numberOfElements; cnt++)
						{
							int number = entryW[cnt];
							// w can't be negative
							if (number < 0)
							{
								validation.ReportIncorrectEntryValue(number.ToString());
								break;
							}
						}
					}
					finally
					{
						mEntryW.ValidationContext = null;
					}
				}
			
				validation.Start(am.bkh(-420805409) /* Root */);
				CatalogElement entryRoot = EntryRoot;
				if (entryRoot == null)
					validation.ReportMissingRequiredEntry();
				// Root must be an indirect object. A direct catalog is reported, and it is still
				// validated.
				if (entryRoot is CatalogElement)
				{
					// ValidationContext is checked for null here even though it was set above.
					if (entryRoot.Ref == null && ValidationContext != null)
						ValidationContext.ReportNotIndirectObject();
					entryRoot.Validate(validation);
				}
			
				validation.Start(am.bkh(-420805430) /* Encrypt */);
				EncryptionElement entryEncrypt = EntryEncrypt;
				if (entryEncrypt is EncryptionElement)
				{
					entryEncrypt.Validate(validation);
				}
			
				validation.Start(am.bkh(-420805571) /* Info */);
				DocumentInformationElement entryInfo = EntryInfo;
				if (entryInfo is DocumentInformationElement)
				{
					// Info must also be indirect. A direct dictionary is reported and then still
					// validated.
					if (entryInfo.Ref == null && ValidationContext != null)
						ValidationContext.ReportNotIndirectObject();
					entryInfo.Validate(validation);
				}
			
				validation.Start(am.bkh(-420805436) /* ID */);
				IList<string> entryID = EntryID;
				if (entryID != null)
				{
					int numberOfElements = entryID.Count;
					// ID must hold exactly two strings. Any other count is reported, with 2 as the
					// expected number.
					if (numberOfElements != 2)
						validation.ReportIncorrectNumberOfEntries(2, numberOfElements);
					try
					{
						mEntryID.ValidationContext = ValidationContext;
						for (int cnt = 0; cnt < numberOfElements; cnt++)
						{
							string elem = entryID[cnt];
						}
					}
					finally
					{
						mEntryID.ValidationContext = null;
					}
				}
			
			}
			catch(System.Exception e)
			{
				// Any exception during the checks is recorded as a validation result instead of
				// propagating to the caller.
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
		 *   Gets the <see cref="StreamElement"/> corresponding to this dictionary.
		 * </summary>
		 */
		public StreamElement StreamElement
		{
			get
			{
				return GetStreamElement();
			}
		}
		
		/**
		 * <summary>
		 *   Gets or sets the <c>Type</c> entry, which (required) contains
		 *   the name <c>XRef</c> for a cross-reference stream.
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
		 *   Gets or sets the <c>Size</c> entry, which (required) contains
		 *   the total number of entries in the file's cross-reference table,
		 *   as defined by the combination of the original section and all
		 *   update sections. The number should match the highest object
		 *   ID, plus one.
		 * 
		 *   This may be set to a <see cref="RefElement"/> or an indirect
		 *   object.
		 * </summary>
		 */
		public int? EntrySize
		{
			get
			{
				return GetNum(am.bkh(-420745463) /* Size */);
			}
			set
			{
				SetNum(am.bkh(-420745463) /* Size */, value);
			}
		}
		
		/**
		 * <summary>
		 *   Gets or sets the <c>Index</c> entry, which (optional) contains
		 *   an array containing pairs of integers for each subsection in
		 *   the stream, the first integer is the first object number and
		 *   the second integer is the number of entries in the subsection.
		 *   For example, <c>[0 1 200 301]</c> describes a first subsection
		 *   containing a single entry, and a second subsection whose first
		 *   object is numbered 200, and which contains 301 entries. The
		 *   default Index value is <c>[0 size]</c>. The subsections shall be
		 *   in ascending order.
		 * 
		 *   Note that this array is returned (and can be defined) as a
		 *   simple <c>IList&#60;int&#62;</c>, but (for performance reasons) is 
		 *   cached as a proper array. This means that after initialization 
		 *   any modifications made to (for example) an <c>IList&#60;int&#62;</c> 
		 *   or <c>List&#60;int&#62;</c> returned as this property 
		 *   <b>will never be written to the PDF file</b>. In order for the 
		 *   property to be updated to reflect modifications made, the 
		 *   application <b>must</b> explicitly assign the changed <c>IList</c> 
		 *   back to the property.
		 * 
		 *   This may be set to a <see cref="RefElement"/> or an indirect
		 *   object.
		 * </summary>
		 */
		public IList<int> EntryIndex
		{
			get
			{
				// The parsed array is cached on first read. Changes to the returned list are kept
				// only if the list is assigned back to the property.
				if (mEntryIndex == null)
					mEntryIndex = GetAtomicArrayElement<int>(am.bkh(-420805592) /* Index */, false, AtomicTypes.Numbers);
				return mEntryIndex;
			}
			set
			{
				// The setter writes to the dictionary and replaces the cache with the value
				// SetAtomicArrayElement returns.
				mEntryIndex = SetAtomicArrayElement(am.bkh(-420805592) /* Index */, AtomicTypes.Numbers, mEntryIndex, value);
			}
		}
		
		/**
		 * <summary>
		 *   Gets or sets the <c>Prev</c> entry, which (optional; PDF 1.5) 
		 *   contains the byte offset from the beginning of 
		 *   the file to the beginning of the previous cross-reference 
		 *   stream.
		 * </summary>
		 */
		public int? EntryPrev
		{
			get
			{
				return GetNum(am.bkh(-420805408) /* Prev */);
			}
			set
			{
				SetNum(am.bkh(-420805408) /* Prev */, value);
			}
		}
		
		/**
		 * <summary>
		 *   Gets or sets the <c>W</c> entry, which (required) contains
		 *   an array of integers representing the size of the fields
		 *   in a single cross-reference entry.
		 * 
		 *   Note that this array is returned (and can be defined) as a
		 *   simple <c>IList&#60;int&#62;</c>, but (for performance reasons) is 
		 *   cached as a proper array. This means that after initialization 
		 *   any modifications made to (for example) an <c>IList&#60;int&#62;</c> 
		 *   or <c>List&#60;int&#62;</c> returned as this property 
		 *   <b>will never be written to the PDF file</b>. In order for the 
		 *   property to be updated to reflect modifications made, the 
		 *   application <b>must</b> explicitly assign the changed <c>IList</c> 
		 *   back to the property.
		 * 
		 *   This may be set to a <see cref="RefElement"/> or an indirect
		 *   object.
		 * </summary>
		 */
		public IList<int> EntryW
		{
			get
			{
				if (mEntryW == null)
					mEntryW = GetAtomicArrayElement<int>(am.bkh(-420754843) /* W */, false, AtomicTypes.Numbers);
				return mEntryW;
			}
			set
			{
				mEntryW = SetAtomicArrayElement(am.bkh(-420754843) /* W */, AtomicTypes.Numbers, mEntryW, value);
			}
		}
		
		/**
		 * <summary>
		 *   Gets or sets the <c>Root</c> entry, which (required) points
		 *   to the catalog dictionary.
		 * </summary>
		 */
		public CatalogElement EntryRoot
		{
			get
			{
				// A null cache means the lookup is repeated on each read when the entry is absent.
				if (mEntryRoot == null)
					mEntryRoot = GetElement<CatalogElement>(am.bkh(-420805409) /* Root */, true);
				return mEntryRoot;
			}
			set
			{
				mEntryRoot = SetElement(am.bkh(-420805409) /* Root */, true, value);
			}
		}
		
		/**
		 * <summary>
		 *   Gets or sets the <c>Encrypt</c> entry, which specifies
		 *   (optional) the document's encryption dictionary.
		 * </summary>
		 */
		public EncryptionElement EntryEncrypt
		{
			get
			{
				// The factory delegate is created once and stored in the shared static cache.
				// Later reads reuse it.
				if (mEntryEncrypt == null)
					mEntryEncrypt = GetElement<EncryptionElement>(am.bkh(-420805430) /* Encrypt */, false, ElementFactoryCache.EncryptionFactory ?? (ElementFactoryCache.EncryptionFactory = ElementFactories.EncryptionElementFromAtom));
				return mEntryEncrypt;
			}
			set
			{
				mEntryEncrypt = SetElement(am.bkh(-420805430) /* Encrypt */, false, ElementFactoryCache.EncryptionFactory ?? (ElementFactoryCache.EncryptionFactory = ElementFactories.EncryptionElementFromAtom), value);
			}
		}
		
		/**
		 * <summary>
		 *   Gets or sets the <c>Info</c> entry, which (optional) specifies
		 *   the document's information dictionary.
		 * 
		 *   This may be set to a <see cref="RefElement"/> or an indirect
		 *   object.
		 * </summary>
		 */
		public DocumentInformationElement EntryInfo
		{
			get
			{
				if (mEntryInfo == null)
					mEntryInfo = GetElement<DocumentInformationElement>(am.bkh(-420805571) /* Info */, true);
				return mEntryInfo;
			}
			set
			{
				mEntryInfo = SetElement(am.bkh(-420805571) /* Info */, true, value);
			}
		}
		
		/**
		 * <summary>
		 *   Gets or sets the <c>ID</c> entry, which (optional) 
		 *   contains a direct array of two strings, used to 
		 *   identify the file.
		 * 
		 *   Note that this array is returned (and can be defined) as a
		 *   simple <c>IList&#60;string&#62;</c>, but (for performance reasons) is 
		 *   cached as a proper array. This means that after initialization 
		 *   any modifications made to (for example) an <c>IList&#60;string&#62;</c> 
		 *   or <c>List&#60;string&#62;</c> returned as this property 
		 *   <b>will never be written to the PDF file</b>. In order for the 
		 *   property to be updated to reflect modifications made, the 
		 *   application <b>must</b> explicitly assign the changed <c>IList</c> 
		 *   back to the property.
		 * </summary>
		 */
		public IList<string> EntryID
		{
			get
			{
				if (mEntryID == null)
					mEntryID = GetAtomicArrayElement<string>(am.bkh(-420805436) /* ID */, false, AtomicTypes.Strings);
				return mEntryID;
			}
			set
			{
				mEntryID = SetAtomicArrayElement(am.bkh(-420805436) /* ID */, AtomicTypes.Strings, mEntryID, value);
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
			base.ClearCache();
			// Every cached parsed entry is dropped, so the next read re-extracts it from the atom.
			// Scalar entries are never cached and need no reset.
			mEntryIndex = null;
			mEntryW = null;
			mEntryRoot = null;
			mEntryEncrypt = null;
			mEntryInfo = null;
			mEntryID = null;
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
		/// <summary>
		/// <b>Index</b> element, cached in parsed form.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<int> mEntryIndex;
		/// <summary>
		/// <b>W</b> element, cached in parsed form.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<int> mEntryW;
		/// <summary>
		/// <b>Root</b> element, cached in parsed form.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected CatalogElement mEntryRoot;
		/// <summary>
		/// <b>Encrypt</b> element, cached in parsed form.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected EncryptionElement mEntryEncrypt;
		/// <summary>
		/// <b>Info</b> element, cached in parsed form.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected DocumentInformationElement mEntryInfo;
		/// <summary>
		/// <b>ID</b> element, cached in parsed form.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<string> mEntryID;
		#endregion

		/// <summary>
		/// Holds factory delegates shared by all instances of this class.
		/// </summary>
		private static class ElementFactoryCache
        {
			public static Element.Factory EncryptionFactory;
		}
	}

}
