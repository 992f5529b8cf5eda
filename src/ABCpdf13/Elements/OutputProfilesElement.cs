/*
 * Wraps a dictionary atom as an output-profile element. Six entries are exposed as properties that
 * read and write through base-class helpers, with the two array entries cached in fields until
 * ClearCache drops them. GetRequiredEntries lists all six keys, and GetEntryVersion maps each of
 * them to PDF 2.0 unless the base reports something else. Validate visits the entries in a fixed
 * order under one Validation, and it recurses into each file specification.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;
using Border = WebAlvetor.ABCpdf13.Atoms.Border;

namespace WebAlvetor.ABCpdf13.Elements
{
	/// <summary>
	/// Element OutputProfiles.
	/// </summary>
	public class OutputProfilesElement : Element
	{
		#region OutputProfiles

		#region Construction

	/// <summary>
	/// Create a <see cref="OutputProfilesElement"/> element. 
	/// </summary>
		public OutputProfilesElement()
		{
		}

		/// <summary>
		/// Create a <see cref="OutputProfilesElement"/> element from a prototype atom.
		/// </summary>
		/// <param name="atom">Prototype atom.</param>
		/// <param name="host">The object which will host the element.</param>
		public OutputProfilesElement(Atom atom, IndirectObject host) : this()
		{
			// Assign fails when the base assignment fails or the atom is not a DictAtom, and the
			// constructor then throws, so no element is returned bound to a non-dictionary atom.
			if (!Assign(atom, host))
			{
				throw new ArgumentException(am.bkh(-420744256));
			}
		}

		/// <summary>
		/// Create a <see cref="OutputProfilesElement"/> for the given indirect object.
		/// </summary>
		/// <param name="obj">Indirect object.</param>
		public OutputProfilesElement(IndirectObject obj) : this()
		{
			// The constructor throws whenever assignment from the indirect object reports failure.
			if (!Assign(obj))
			{
				throw new ArgumentException(am.bkh(-420744436));
			}
		}

		/// <summary>
		/// Create a new <see cref="OutputProfilesElement"/> based on the host of an existing element.
		/// </summary>
		/// <param name="relation">Linked element.</param>
		/// <param name="options">Creation options.</param>
		public OutputProfilesElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			// Default changes nothing, so Indirect keeps its prior value; only the Indirect and
			// Direct options override it, and both checks run before Create.
			if (options == CreationOptions.Indirect)
			{
				Indirect = true;
			}
			if (options == CreationOptions.Direct)
			{
				Indirect = false;
			}
			// Create receives the related element's Host, not the element itself, after the
			// Indirect choice has been made.
			Create(relation.Host);
		}
		#endregion
		#region Methods
		public override bool Assign(Atom atom, IndirectObject host)
		{
			// The check short-circuits, so the DictAtom test runs only after base.Assign succeeds;
			// a non-dictionary atom yields false.
			return base.Assign(atom, host) && Atom is DictAtom;
		}
		
		public override object Clone()
		{
			return Element.Clone(this, Indirect);
		}

		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			// The six keys are appended after the base's entries, and they are the same keys the
			// six properties below read and write.
			entries.AddRange(new string[] {am.bkh(-420793029), am.bkh(-420783653), am.bkh(-420783665), am.bkh(-420783812), am.bkh(-420783828), am.bkh(-420783854)});
		}

		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion eV = base.GetEntryVersion(entry);
			// Any base answer other than PDF10 wins unchanged. For example, if the base reports
			// PDF10 for the ColorantTable key, the table below raises it to PDF20, while an
			// unlisted key stays PDF10.
			if (eV != PDFVersion.PDF10)
			{
				return eV;
			}
			if (entry == am.bkh(-420793029))
			{
				eV = PDFVersion.PDF20;
				return eV;
			}
			if (entry == am.bkh(-420783653))
			{
				eV = PDFVersion.PDF20;
				return eV;
			}
			if (entry == am.bkh(-420783665))
			{
				eV = PDFVersion.PDF20;
				return eV;
			}
			if (entry == am.bkh(-420783812))
			{
				eV = PDFVersion.PDF20;
				return eV;
			}
			if (entry == am.bkh(-420783828))
			{
				eV = PDFVersion.PDF20;
				return eV;
			}
			if (entry == am.bkh(-420783854))
			{
				eV = PDFVersion.PDF20;
			}
			return eV;
		}

		public override void Validate(Validation validation)
		{
			try
			{
				// Returning here still runs the finally block, so Finish(this) is called and
				// ValidationContext is cleared.
				if (!validation.Start(this))
				{
					return;
				}
				base.Validate(validation);
				// ValidationContext is set only for the duration of this pass, and the array
				// wrappers below receive the same context.
				ValidationContext = validation;
				validation.Start(am.bkh(-420793029));
				// Each getter is read after its Start call and inside the try, so an entry whose
				// read throws is passed to ReportException rather than escaping.
				string entryCheckSumVar = EntryCheckSum;
				validation.Start(am.bkh(-420783653));
				IList<string> entryColorantTableVar = EntryColorantTable;
				if (entryColorantTableVar != null)
				{
					int entryColorantTableCount = entryColorantTableVar.Count;
					try
					{
						// The getter above filled mEntryColorantTable, so the field is non-null
						// here. The finally block resets its context even if reading an item
						// throws.
						mEntryColorantTable.ValidationContext = ValidationContext;
						for (int entryColorantTableIndex = 0; entryColorantTableIndex < entryColorantTableCount; entryColorantTableIndex++)
						{
							string entryColorantTable = entryColorantTableVar[entryColorantTableIndex];
						}
					}
					finally
					{
						mEntryColorantTable.ValidationContext = null;
					}
				}
				validation.Start(am.bkh(-420783665));
				string entryICCVersionVar = EntryICCVersion;
				validation.Start(am.bkh(-420783812));
				string entryProfileCSVar = EntryProfileCS;
				validation.Start(am.bkh(-420783828));
				string entryProfileNameVar = EntryProfileName;
				validation.Start(am.bkh(-420783854));
				ArrayElement<FileSpecificationElement> entryURLsVar = EntryURLs;
				if (entryURLsVar != null)
				{
					int entryURLsCount = entryURLsVar.Count;
					try
					{
						mEntryURLs.ValidationContext = ValidationContext;
						for (int entryURLsIndex = 0; entryURLsIndex < entryURLsCount; entryURLsIndex++)
						{
							FileSpecificationElement entryURLs = entryURLsVar[entryURLsIndex];
							// Null items are skipped, and each non-null file specification is
							// validated recursively with the same Validation.
							if (entryURLs != null)
							{
								entryURLs.Validate(validation);
							}
						}
					}
					finally
					{
						mEntryURLs.ValidationContext = null;
					}
				}
				return;
			}
			catch (Exception exception)
			{
				// The exception is recorded against this element and not rethrown, so the caller's
				// validation continues.
				validation.ReportException(this, exception);
			}
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}
		#endregion

		#region Properties
		/// <summary>
		/// Entry CheckSum.
		/// </summary>
		/// <remarks>The entry is required.</remarks>
		public string EntryCheckSum
		{
			get
			{
				return GetString(am.bkh(-420793029));
			}
			set
			{
				SetString(am.bkh(-420793029), value);
			}
		}

		/// <summary>
		/// Entry ColorantTable.
		/// </summary>
		/// <remarks>The entry is required.</remarks>
		public IList<string> EntryColorantTable
		{
			get
			{
				// Built lazily on first access; if the lookup yields null, every later access
				// retries it.
				if (mEntryColorantTable == null)
				{
					mEntryColorantTable = GetAtomicArrayElement<string>(am.bkh(-420783653), false, AtomicTypes.Names);
				}
				return mEntryColorantTable;
			}
			set
			{
				// The previous cached wrapper is passed in, and whatever the helper returns
				// becomes the new cache.
				mEntryColorantTable = SetAtomicArrayElement(am.bkh(-420783653), AtomicTypes.Names, mEntryColorantTable, value);
			}
		}

		/// <summary>
		/// Entry ICCVersion.
		/// </summary>
		/// <remarks>The entry is required.</remarks>
		public string EntryICCVersion
		{
			get
			{
				return GetString(am.bkh(-420783665));
			}
			set
			{
				SetString(am.bkh(-420783665), value);
			}
		}

		/// <summary>
		/// Entry ProfileCS.
		/// </summary>
		/// <remarks>The entry is required.</remarks>
		public string EntryProfileCS
		{
			get
			{
				return GetString(am.bkh(-420783812));
			}
			set
			{
				SetString(am.bkh(-420783812), value);
			}
		}

		/// <summary>
		/// Entry ProfileName.
		/// </summary>
		/// <remarks>The entry is required.</remarks>
		public string EntryProfileName
		{
			get
			{
				return GetString(am.bkh(-420783828));
			}
			set
			{
				SetString(am.bkh(-420783828), value);
			}
		}

		/// <summary>
		/// Entry URLs.
		/// </summary>
		/// <remarks>The entry is required.</remarks>
		public ArrayElement<FileSpecificationElement> EntryURLs
		{
			get
			{
				if (mEntryURLs == null)
				{
					// The three false flags match those in the setter, so reads and writes use the
					// same options.
					mEntryURLs = GetArrayElement(am.bkh(-420783854), false, false, false, ElementFactories.FileSpecificationFactory);
				}
				return mEntryURLs;
			}
			set
			{
				mEntryURLs = SetArrayElement(am.bkh(-420783854), false, false, false, ElementFactories.FileSpecificationFactory, value);
			}
		}
		#endregion

		#region Overrides
		/// <summary>
		/// The base cache is cleared first. Nulling both array fields forces the next getter to
		/// rebuild its wrapper from the underlying dictionary.
		/// </summary>
		public override void ClearCache()
		{
			base.ClearCache();
			// OutputProfiles
			mEntryColorantTable = null;
			mEntryURLs = null;
		}
		#endregion

		#region Fields
		// OutputProfiles
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<string> mEntryColorantTable;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<FileSpecificationElement> mEntryURLs;

		#endregion
		#endregion
		private static class FactoryCache
		{
#region OutputProfiles
			public static Element.Factory ElementFactory;
#endregion
		}
	}
}
