using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace WebAlvetor.ABCpdf14.Elements
{
	/// <summary>
	/// The CrossReferenceStreamElement class implements a checked interface
	/// to a cross reference stream data object.
	/// </summary>
	public class CrossReferenceStreamElement: Element
	{
		/// <summary>
		/// The cached Index entry.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected AtomicArrayElement<int> mEntryIndex = null;
		/// <summary>
		/// The cached W entry.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected AtomicArrayElement<int> mEntryW = null;
		/// <summary>
		/// The cached Root entry.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected CatalogElement mEntryRoot = null;
		/// <summary>
		/// The cached Encrypt entry.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected EncryptionElement mEntryEncrypt = null;
		/// <summary>
		/// The cached Info entry.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected DocumentInformationElement mEntryInfo = null;
		/// <summary>
		/// The cached ID entry.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected AtomicArrayElement<string> mEntryID = null;

		/// <summary>
		/// Create an empty indirect CrossReferenceStreamElement.
		/// </summary>
		public CrossReferenceStreamElement(): base()
		{
			Indirect = true;
		}

		/// <summary>
		/// Create a wrapper around an atom, referencing an atom within the
		/// given indirect object.
		/// </summary>
		/// <param name="atom">An atom to wrap.</param>
		/// <param name="host">The indirect object the atom is in, or nothing.</param>
		public CrossReferenceStreamElement(Atom atom, IndirectObject host): this()
		{
			if (!Assign(atom, host))
			{
				throw new ArgumentException(Kernel.SafeSR("PassedArgumentNotCorrectElement"));
			}
		}

		/// <summary>
		/// Create a wrapper around an indirect object.
		/// </summary>
		/// <param name="obj">An indirect object to wrap.</param>
		public CrossReferenceStreamElement(IndirectObject obj): this()
		{
			if (!Assign(obj))
			{
				throw new ArgumentException(Kernel.SafeSR("PassedArgumentNotCorrectElement"));
			}
		}

		/// <summary>
		/// Create a new XREFSTM from an Element's host doc.
		/// </summary>
		/// <param name="relation">An element to take host from.</param>
		/// <param name="options">Indirectness of new object.</param>
		public CrossReferenceStreamElement(Element relation, CreationOptions options = CreationOptions.Default): this()
		{
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}

		/// <summary>
		/// Creates a new XREFSTM in a Host doc's SOUP.
		/// </summary>
		/// <param name="host">Host Indirect Object.</param>
		protected override void Create(IndirectObject host)
		{
			Assign(new StreamObject(host.Soup));
		}

		/// <summary>
		/// Assign this element to some dictionary atom.
		/// </summary>
		/// <param name="atom">Dictionary atom to assign to.</param>
		/// <param name="host">Indirect object containing atom.</param>
		/// <returns>True, if successful.</returns>
		public override bool Assign(Atom atom, IndirectObject host)
		{
			return (base.Assign(atom, host) && (Atom is DictAtom));
		}

		/// <summary>
		/// Copy an existing object.
		/// </summary>
		/// <returns>Object copy.</returns>
		public override object Clone()
		{
			return Element.Clone<CrossReferenceStreamElement>(this, Indirect);
		}

		/// <summary>
		/// Get a list of entries that this object must contain to be valid.
		/// </summary>
		/// <param name="entries">String list of valid key strings.</param>
		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			entries.AddRange(new[] { "Type", "Size", "W", "Root", "ID" });
		}

		/// <summary>
		/// Get the PDF version of an entry.
		/// </summary>
		/// <param name="entry">Key string to identify entry.</param>
		/// <returns>The version the entry was introduced in.</returns>
		public override PDFVersion GetEntryVersion(string entry)
		{
			// Keys known to the base element win first; PDFVersion.Earliest here means the key was
			// not recognised at that level.
			PDFVersion ver = base.GetEntryVersion(entry);
			if (ver != PDFVersion.Earliest) return ver;
			// Stream dictionary keys are checked next, so those shared with any stream take their
			// version from the stream element rather than from the switch below.
			StreamElement dict = StreamElement;
			if (dict != null)
			{
				ver = dict.GetEntryVersion(entry);
				if (ver != PDFVersion.Earliest) return ver;
			}
			// Keys specific to the cross reference stream. A key matched nowhere keeps
			// PDFVersion.Earliest.
			switch (entry)
			{
				case "Type": ver = PDFVersion.PDF10; break;
				case "Size": ver = PDFVersion.PDF10; break;
				case "Index": ver = PDFVersion.PDF10; break;
				case "Prev": ver = PDFVersion.PDF10; break;
				case "W": ver = PDFVersion.PDF10; break;
				case "Root": ver = PDFVersion.PDF10; break;
				case "Encrypt": ver = PDFVersion.PDF11; break;
				case "Info": ver = PDFVersion.PDF10; break;
				case "ID": ver = PDFVersion.PDF11; break;
			}
			return ver;
		}

		/// <summary>
		/// Perform internal validation.
		/// </summary>
		/// <param name="validation">Validation context.</param>
		/// <remarks>Any fatal errors should be reported to the validation rather than by throwing directly.</remarks>
		public override void Validate(Validation validation)
		{
			// Every problem goes to the validation object; the catch turns an unexpected exception
			// into a report so one bad entry does not end validation of the whole document.
			try
			{
				// Start returns false when this element should not be checked, for example when it
				// was already visited through another reference.
				if (!validation.Start(this)) return;

				// Validate parent.
				base.Validate(validation);
				// Set after the parent is validated and cleared in the finally block, so reports
				// from child wrappers go to this validation only while this method runs.
				ValidationContext = validation;

				// Validate Data.
				StreamElement stm = StreamElement;
				// A cross reference stream must carry stream data; without it the dictionary alone
				// is not a valid cross reference stream.
				if (stm != null) stm.Validate(validation);
				else validation.ReportMissingRequiredEntry();

				// Validate Type.
				validation.Start("Type");
				string type = EntryType;
				if (type == null)
				{
					validation.ReportMissingRequiredEntry();
				}
				else if (type != "XRef")
				{
					validation.ReportIncorrectEntryValue(type);
				}

				// Validate Size.
				validation.Start("Size");
				int? size = EntrySize;
				if (!size.HasValue)
				{
					validation.ReportMissingRequiredEntry();
				}				
				// Size is the count of object numbers covered, so zero or a negative value cannot
				// describe any table.
				if (size <= 0)
				{
					validation.ReportIncorrectEntryValue(size.ToString());
				}
				// Size must be a direct number, not a reference to another object.
				if (GetEntryHasReferences("Size"))
				{
					validation.ReportIncorrectEntryValue(size.ToString());
				}

				// Validate Index.
				validation.Start("Index");
				IList<int> index = EntryIndex;
				// Like Size, Index must be written directly in the dictionary.
				if (GetEntryHasReferences("Index"))
				{
					validation.ReportIncorrectEntryValue(index.ToString());
				}
				if (index != null)
				{
					// Index holds pairs of first object number and count, so its length must be
					// even.
					int entryCount = index.Count;
					if (entryCount % 2 != 0)
					{
						// The decrement drops a trailing unpaired number, so the loop below reads
						// only whole pairs. A length of 5 becomes 4 and reads indices 0 to 3.
						validation.ReportIncorrectNumberOfEntries(entryCount + 1, entryCount--);
					}
					try
					{
						// Reading the array through the cached wrapper reports element conversion
						// problems to this validation. The EntryIndex getter above has already
						// filled mEntryIndex when index is not null.
						mEntryIndex.ValidationContext = ValidationContext;
						// Subsections must be ascending and must not overlap. For [0 5 10 3] the
						// first pair ends at 4 and the second starts at 10, so both pass, and
						// lastEnd becomes 12.
						int lastEnd = -1;
						for (int i = 0; i < entryCount; i += 2)
						{
							int objNum = index[i];
							int objCount = index[i + 1];
							if ((objNum < 0) || (objCount < 0) || (lastEnd >= objNum))
							{
								validation.ReportIncorrectEntryValue(index.ToString());
								break;
							}
							// A subsection with a count of zero covers no objects, so it does not
							// move the end mark.
							if (objCount > 0)
							{
								lastEnd = objNum + objCount - 1;
							}
						}
					}
					finally
					{
						mEntryIndex.ValidationContext = null;
					}
				}

				// Validate Prev.
				validation.Start("Prev");
				int? prev = EntryPrev;
				// Prev is a byte offset read as a number and must be direct.
				if (GetEntryHasReferences("Prev"))
				{
					validation.ReportIncorrectEntryValue(prev.ToString());
				}
				
				// Validate W.
				validation.Start("W");
				IList<int> w = EntryW;
				if (w == null)
				{
					validation.ReportMissingRequiredEntry();
				}
				if (w != null)
				{
					int wc = w.Count;
					try
					{
						// As with Index, element reads during the loop report to this validation;
						// the finally block clears the context again even if a read throws.
						mEntryW.ValidationContext = ValidationContext;
						for (int i = 0; i < wc; i++)
						{
							int value = w[i];
							// W gives the byte width of each field in a cross reference entry. A
							// width of zero is allowed, so only negative widths are reported.
							if (value < 0)
							{
								validation.ReportIncorrectEntryValue(value.ToString());
								break;
							}
						}
					}
					finally
					{
						mEntryW.ValidationContext = null;
					}
				}

				// Validate Root.
				validation.Start("Root");
				CatalogElement root = EntryRoot;
				if (root == null)
				{
					validation.ReportMissingRequiredEntry();
				}
				if (root != null)
				{
					// Ref is null when the catalog is a direct dictionary; the Root entry must
					// point to an indirect object.
					if (root.Ref == null && ValidationContext != null)
					{
						ValidationContext.ReportNotIndirectObject();
					}
					root.Validate(validation);
				}

				// Validate Encrypt.
				validation.Start("Encrypt");
				EncryptionElement enc = EntryEncrypt;
				if (enc != null) enc.Validate(validation);

				// Validate Info.
				validation.Start("Info");
				DocumentInformationElement info = EntryInfo;
				if (info != null)
				{
					// Info, when present, must also be an indirect object.
					if (info.Ref == null && ValidationContext != null)
					{
						ValidationContext.ReportNotIndirectObject();
					}
					info.Validate(validation);
				}

				// Validate ID.
				validation.Start("ID");
				IList<string> id = EntryID;
				if (id != null)
				{
					int idc = id.Count;
					// The file identifier is exactly two strings.
					if (idc != 2)
					{
						validation.ReportIncorrectNumberOfEntries(2, idc);
					}
					try
					{
						mEntryID.ValidationContext = ValidationContext;
						for (int i = 0; i < idc; i++)
						{
							string idi = id[i];
						}
					}
					finally
					{
						mEntryID.ValidationContext = null;
					}
				}
			}
			catch (Exception e)
			{
				validation.ReportException(this, e);
			}
			finally
			{
				// Cleared on every exit path so no later call reports to a validation that has
				// finished.
				ValidationContext = null;
				// Finish pairs with the Start at the top and runs even when Start returned false
				// or an exception was caught.
				validation.Finish(this);
			}
		}

		/// <summary>
		/// Gets the Stream portion of a PDF dictionary, can be absent.
		/// </summary>
		/// <remarks>
		/// The container includes properties and the XML format.
		/// </remarks>
		public StreamElement StreamElement
		{
			get { return GetStreamElement(); }
		}

		/// <summary>
		/// Gets or sets the Type entry, returns nothing if one is not found.
		/// </summary>
		/// <remarks>
		/// Required: Yes.
		/// Version: 1.0.
		/// </remarks>
		public string EntryType
		{
			get { return GetName("Type"); }
			set { SetName("Type", value); }
		}

		/// <summary>
		/// Gets or sets the Size entry, returns nothing if one is not found.
		/// </summary>
		/// <remarks>
		/// Use AddRef/RemoveRef on this element rather than directly adding/removing Ref to SizeEntry.
		/// Required: Yes.
		/// Version: 1.0.
		/// </remarks>
		public int? EntrySize
		{
			get { return GetNum("Size"); }
			set { SetNum("Size", value); }
		}

		/// <summary>
		/// Gets or sets the Index entry, returns nothing if one is not found.
		/// </summary>
		/// <remarks>
		/// Version: 1.0.
		/// </remarks>
		public IList<int> EntryIndex
		{
			get
			{
				if (mEntryIndex == null)
				{
					// The wrapper is cached, so later reads return the same list until ClearCache
					// runs.
					mEntryIndex = GetAtomicArrayElement<int>("Index", false, AtomicTypes.Numbers);
				}
				return mEntryIndex;
			}
			set
			{
				// The cached wrapper is passed in so the setter can replace or update it and keep
				// the cache in step with the dictionary.
				mEntryIndex = SetAtomicArrayElement<int>("Index", AtomicTypes.Numbers, mEntryIndex, value);
			}
		}

		/// <summary>
		/// Gets or sets the Prev entry, returns nothing if one is not found.
		/// </summary>
		/// <remarks>
		/// Use AddRef/RemoveRef on this element rather than directly adding/removing Ref to PrevEntry.
		/// Version: 1.0.
		/// </remarks>
		public int? EntryPrev
		{
			get { return GetNum("Prev"); }
			set { SetNum("Prev", value); }
		}

		/// <summary>
		/// Gets or sets the W entry, returns nothing if one is not found.
		/// </summary>
		/// <remarks>
		/// Required: Yes.
		/// Version: 1.0.
		/// </remarks>
		public IList<int> EntryW
		{
			get
			{
				if (mEntryW == null)
				{
					mEntryW = GetAtomicArrayElement<int>("W", false, AtomicTypes.Numbers);
				}
				return mEntryW;
			}
			set
			{
				mEntryW = SetAtomicArrayElement<int>("W", AtomicTypes.Numbers, mEntryW, value);
			}
		}

		/// <summary>
		/// Gets or sets the Root entry, returns nothing if one is not found.
		/// </summary>
		/// <remarks>
		/// Use AddRef/RemoveRef on this element rather than directly adding/removing Ref to RootEntry.
		/// Required: Yes.
		/// Version: 1.0.
		/// </remarks>
		public CatalogElement EntryRoot
		{
			get
			{
				if(mEntryRoot == null)
				{
					mEntryRoot = GetElement<CatalogElement>("Root", true);
				}
				return mEntryRoot;
			}
			set
			{
				mEntryRoot = SetElement<CatalogElement>("Root", true, null, value);
			}
		}

		/// <summary>
		/// Gets or sets the Encrypt entry, returns nothing if one is not found.
		/// </summary>
		/// <remarks>
		/// Use AddRef/RemoveRef on this element rather than directly adding/removing Ref to EncryptEntry.
		/// Version: 1.1.
		/// </remarks>
		public EncryptionElement EntryEncrypt
		{
			get
			{
				if(mEntryEncrypt == null)
				{
					// Built through the encryption factory so the wrapper gets the concrete type
					// that matches the dictionary.
					mEntryEncrypt = GetElement<EncryptionElement>("Encrypt", false, ElementFactories.EncryptionElementFromAtom);
				}
				return mEntryEncrypt;
			}
			set
			{
				mEntryEncrypt = SetElement<EncryptionElement>("Encrypt", false, ElementFactories.EncryptionElementFromAtom, value);
			}
		}

		/// <summary>
		/// Gets or sets the Info entry, returns nothing if one is not found.
		/// </summary>
		/// <remarks>
		/// Use AddRef/RemoveRef on this element rather than directly adding/removing Ref to InfoEntry.
		/// Version: 1.0.
		/// </remarks>
		public DocumentInformationElement EntryInfo
		{
			get
			{
				if(mEntryInfo == null)
				{
					mEntryInfo = GetElement<DocumentInformationElement>("Info", true);
				}
				return mEntryInfo;
			}
			set
			{
				mEntryInfo = SetElement<DocumentInformationElement>("Info", true, null, value);
			}
		}

		/// <summary>
		/// Gets or sets the ID entry, returns nothing if one is not found.
		/// </summary>
		/// <remarks>
		/// Required: Yes.
		/// Version: 1.1.
		/// </remarks>
		public IList<string> EntryID
		{
			get
			{
				if (mEntryID == null)
				{
					mEntryID = GetAtomicArrayElement<string>("ID", false, AtomicTypes.Strings);
				}
				return mEntryID;
			}
			set
			{
				mEntryID = SetAtomicArrayElement<string>("ID", AtomicTypes.Strings, mEntryID, value);
			}
		}

		/// <summary>
		/// Collapse any cached properties into the underlying PDF structure.
		/// </summary>
		public override void ClearCache()
		{
			// Cached wrappers are dropped so the next read builds them again from the current
			// dictionary contents.
			base.ClearCache();
			mEntryIndex = null;
			mEntryW = null;
			mEntryRoot = null;
			mEntryEncrypt = null;
			mEntryInfo = null;
			mEntryID = null;
		}
	}
}
