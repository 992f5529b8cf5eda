namespace WebAlvetor.ABCpdf14.Elements
{
	#region Usings

	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.Diagnostics;
	using WebAlvetor.ABCpdf14.Atoms;
	using WebAlvetor.ABCpdf14.Objects;
	using WebAlvetor.ABCpdf14.Internal;

	#endregion

	/// <summary>
	/// Represents a file trailer element.
	/// Corresponds to the PDF Trailer.
	/// This class is not thread safe.
	/// </summary>
	public class FileTrailerElement : Element
	{
		#region Private Fields

		/// <summary>
		/// Holds the factory used by the accessors for the Encrypt entry.
		/// </summary>
		private static class Factories
		{
			public static Element.Factory EntryEncryptFactory;
		}

		#endregion

		#region Private Cache

		/// <summary>
		/// Private cache of <see cref="EntryRoot"/>.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected CatalogElement mEntryRoot;
		/// <summary>
		/// Private cache of <see cref="EntryEncrypt"/>.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected EncryptionElement mEntryEncrypt;
		/// <summary>
		/// Private cache of <see cref="EntryInfo"/>.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected DocumentInformationElement mEntryInfo;
		/// <summary>
		/// Private cache of <see cref="EntryID"/>.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<string> mEntryID;
		
		#endregion

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the FileTrailerElement class.
		/// </summary>
		public FileTrailerElement()
		{
		}

		/// <summary>
		/// Initializes a new instance of the FileTrailerElement class
		/// assigning it the specified atom and host.
		/// </summary>
		/// <param name="atom">The Atom representation of this element.</param>
		/// <param name="host">The host IndirectObject for this element.</param>
		/// <exception cref="ArgumentException">
		/// A FileTrailerElement cannot be created from the specified atom and host.
		/// </exception>
		public FileTrailerElement(Atom atom, IndirectObject host) : this()
		{
			if (!Assign(atom, host))
				throw new ArgumentException(String.Format(Defaults.Help.ArgCannotCreateAssignFrom, "FileTrailerElement"));
		}

		/// <summary>
		/// Initializes a new instance of the FileTrailerElement class
		/// assigning it the specified indirect object.
		/// </summary>
		/// <param name="obj">An indirect object.</param>
		/// <exception cref="ArgumentException">
		/// A FileTrailerElement cannot be created from the specified indirect object.
		/// </exception>
		public FileTrailerElement(IndirectObject obj) : this()
		{
			if (!Assign(obj))
				throw new ArgumentException(String.Format(Defaults.Help.ArgCannotCreateAssignFrom, "FileTrailerElement"));
		}

		/// <summary>
		/// Initializes a new instance of the FileTrailerElement class
		/// related to the specified element.
		/// </summary>
		/// <param name="relation">The element to which this element is related.</param>
		/// <param name="options">The creation options.</param>
		public FileTrailerElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			// Any option other than Indirect or Direct leaves Indirect at the value inherited from
			// Element.
			if (options == CreationOptions.Indirect)
				Indirect = true;
			if (options == CreationOptions.Direct)
				Indirect = false;
			Create(relation.Host);
		}
		
		#endregion

		#region IDualCopy Overrides

		/// <summary>
		/// Assigns an atom and host to this element.
		/// </summary>
		/// <param name="atom">The Atom representation of this element.</param>
		/// <param name="host">The host IndirectObject for this element.</param>
		/// <returns>True if successful, otherwise false.</returns>
		public override bool Assign(Atom atom, IndirectObject host)
		{
			// The trailer must be a dictionary. Any other atom makes Assign return false.
			return (base.Assign(atom, host) && Atom is DictAtom);
		}

		/// <summary>
		/// Clones the element. Indirectly linked elements are linked to,
		/// directly linked elements are cloned, atoms are cloned. For other
		/// element types, no changes are made. If the Indirect property
		/// of the element is different from the cloned element then an
		/// appropriate object is created to wrap the cloned element.
		/// </summary>
		/// <returns>A clone of the element.</returns>
		public override object Clone()
		{
			return Clone<FileTrailerElement>(this, Indirect);
		}

		#endregion

		#region APK

		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			entries.AddRange(new string[] { Keys.EntrySize, Keys.EntryRoot, });
		}

		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion version = base.GetEntryVersion(entry);
			// The base result is only refined when it is the generic Dated2008 answer.
			if (version != PDFVersion.Dated2008) return version;
			switch (entry)
			{
				case Keys.EntrySize:
				case Keys.EntryPrev:
				case Keys.EntryRoot:
					return PDFVersion.PDF10;
				// Encrypt and ID need PDF 1.1. Every other trailer key listed here is accepted
				// from PDF 1.0.
				case Keys.EntryEncrypt:
				case Keys.EntryID:
					return PDFVersion.PDF11;
				case Keys.EntryInfo:
					return PDFVersion.PDF10;
				case Keys.EntryXRefStm:
				case Keys.EntryType:
					return PDFVersion.PDF10;
			}
			return version;
		}

		public override void Validate(Validation validation)
		{
			try
			{
				// When Start returns false, the finally block still calls Finish, which keeps
				// Start and Finish paired.
				if (!validation.Start(this))
					return;
				base.Validate(validation);
				// The context is set after base.Validate and cleared in finally, so the nested
				// accessors below report into this run only.
				ValidationContext = validation;
				validation.Start(Keys.EntrySize);
				int? size = EntrySize;
				if (size == null)
					validation.ReportMissingRequiredEntry();
				// A lifted comparison with null gives false, so a missing Size is reported only
				// once, as missing. For example, Size 0 or -3 is reported as incorrect.
				if (size <= 0)
					validation.ReportIncorrectEntryValue(size.ToString());
				// Size must be a direct number, so an indirect reference is flagged even when the
				// value it points to is valid.
				if (GetEntryHasReferences(Keys.EntrySize))
					validation.ReportIncorrectEntryValue(size.ToString());
				validation.Start(Keys.EntryPrev);
				int? prev = EntryPrev;
				// Prev may be 0 but not negative, and it may be absent, since null < 0 is false.
				if (prev < 0)
					validation.ReportIncorrectEntryValue(prev.ToString());
				// Prev must also be a direct number rather than a reference.
				if (GetEntryHasReferences(Keys.EntryPrev))
					validation.ReportIncorrectEntryValue(prev.ToString());
				validation.Start(Keys.EntryRoot);
				var root = EntryRoot;
				if (root == null)
					validation.ReportMissingRequiredEntry();
				if (root != null)
				{
					// Root must be an indirect object. A null Ref means it is stored inline in the
					// trailer.
					if (root.Ref == null && ValidationContext != null)
						ValidationContext.ReportNotIndirectObject();
					// The catalog is validated recursively, even when it has just been reported as
					// not indirect.
					root.Validate(validation);
				}
				validation.Start(Keys.EntryEncrypt);
				var encrypt = EntryEncrypt;
				if (encrypt != null)
					encrypt.Validate(validation);
				validation.Start(Keys.EntryInfo);
				var info = EntryInfo;
				if (info != null)
				{
					// Info, when present, must also be an indirect object.
					if (info.Ref == null && ValidationContext != null)
						ValidationContext.ReportNotIndirectObject();
					info.Validate(validation);
				}
				validation.Start(Keys.EntryID);
				var entryID = EntryID;
				if (entryID != null)
				{
					int count = entryID.Count;
					// ID must hold exactly two strings. Any other count is reported, but the items
					// are still read.
					if (count != 2)
						validation.ReportIncorrectNumberOfEntries(2, count);
					try
					{
						// The context is attached to the cached array, so each read of an item can
						// report a bad element. The finally block always detaches it.
						mEntryID.ValidationContext = ValidationContext;
						for (int i = 0; i < count; i++)
						{
							// Reading each item is the check itself. The value is not used.
							var id = entryID[i];
						}
					}
					finally
					{
						mEntryID.ValidationContext = null;
					}
				}
				validation.Start(Keys.EntryXRefStm);
				int? xRefStm = EntryXRefStm;
				// XRefStm is optional, but when it is present it must be positive.
				if (xRefStm <= 0)
					validation.ReportIncorrectEntryValue(xRefStm.ToString());
			}
			catch (Exception ex)
			{
				// Exceptions are turned into validation reports so that validation of the rest of
				// the document continues.
				validation.ReportException(this, ex);
			}
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}
		#endregion

		#region Entry Accessor Properties
		/// <summary>
		/// Gets or sets the Size entry.
		/// Corresponds to the value of the Size key in the dictionary.
		/// </summary>
		public int? EntrySize
		{
			get => GetNum(Keys.EntrySize);
			set => SetNum(Keys.EntrySize, value);
		}

		/// <summary>
		/// Gets or sets the Prev entry.
		/// Corresponds to the value of the Prev key in the dictionary.
		/// </summary>
		public int? EntryPrev
		{
			get => GetNum(Keys.EntryPrev);
			set => SetNum(Keys.EntryPrev, value);
		}

		/// <summary>
		/// Gets or sets the Root entry.
		/// Corresponds to the value of the Root key in the dictionary.
		/// </summary>
		public CatalogElement EntryRoot
		{
			get
			{
				// The catalog wrapper is built once and cached. ClearCache resets it so it can be
				// rebuilt.
				if (mEntryRoot == null)
					mEntryRoot = GetElement<CatalogElement>(Keys.EntryRoot, true, null);
				return mEntryRoot;
			}
			// The setter stores what SetElement returns, so the cache holds the wrapper that is
			// actually written to the dictionary.
			set => mEntryRoot = SetElement<CatalogElement>(Keys.EntryRoot, true, null, value);
		}

		/// <summary>
		/// Gets or sets the Encrypt entry.
		/// Corresponds to the value of the Encrypt key in the dictionary.
		/// </summary>
		public EncryptionElement EntryEncrypt
		{
			get => GetElementFromAtom(ref mEntryEncrypt, Keys.EntryEncrypt, false, Factories.EntryEncryptFactory);
			set => SetElementFromAtom(ref mEntryEncrypt, value, Keys.EntryEncrypt, false, Factories.EntryEncryptFactory);
		}

		/// <summary>
		/// Gets or sets the Info entry.
		/// Corresponds to the value of the Info key in the dictionary.
		/// </summary>
		public DocumentInformationElement EntryInfo
		{
			get
			{
				if (mEntryInfo == null)
					mEntryInfo = GetElement<DocumentInformationElement>(Keys.EntryInfo, true, null);
				return mEntryInfo;
			}
			set => mEntryInfo = SetElement<DocumentInformationElement>(Keys.EntryInfo, true, null, value);
		}

		/// <summary>
		/// Gets or sets the ID entry.
		/// Corresponds to the value of the ID key in the dictionary.
		/// All items in the array must be ABCpdf.Atoms.StringAtoms.
		/// </summary>
		public IList<string> EntryID
		{
			get
			{
				// The ID array is built lazily and cached. Validate relies on mEntryID being
				// filled by this getter before it sets the array's context.
				if (mEntryID == null)
					mEntryID = GetAtomicArrayElement<string>(Keys.EntryID, false, AtomicTypes.Strings);
				return mEntryID;
			}
			// The current cache is passed in so SetAtomicArrayElement can reuse or replace it.
			set => mEntryID = SetAtomicArrayElement<string>(Keys.EntryID, AtomicTypes.Strings, mEntryID, value);
		}

		/// <summary>
		/// Gets or sets the XRefStm entry.
		/// Corresponds to the value of the XRefStm key in the dictionary.
		/// </summary>
		public int? EntryXRefStm
		{
			get => GetNum(Keys.EntryXRefStm);
			set => SetNum(Keys.EntryXRefStm, value);
		}

		#endregion

		#region ClearCache
		/// <summary>
		/// Clears the cache. Generated content is kept.
		/// </summary>
		public override void ClearCache()
		{
			base.ClearCache();
			// All four cached wrappers are dropped, so later reads reflect the underlying
			// dictionary.
			mEntryRoot = null;
			mEntryEncrypt = null;
			mEntryInfo = null;
			mEntryID = null;
		}
		#endregion
	}
}
