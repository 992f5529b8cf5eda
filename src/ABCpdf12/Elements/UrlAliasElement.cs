using System;
using System.Diagnostics;
using System.Collections.Generic;
using System.ComponentModel;

using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;

namespace WebAlvetor.ABCpdf12.Elements
{
	/// <summary>
	/// Represents a UrlAlias dictionary.
	/// </summary>
	/// <seealso cref="Element"/>
	public class UrlAliasElement : Element
	{
		/// <summary>
		/// Creates a new instance of UrlAliasElement.
		/// </summary>
		public UrlAliasElement() : base()
		{
		}

		/// <summary>
		/// Wraps an existing Atom and represents the result as an UrlAliasElement.
		/// </summary>
		/// <param name="atom">Atom to be wrapped.</param>
		/// <param name="host">Host IndirectObject (owner).</param>
		public UrlAliasElement(Atom atom, IndirectObject host) : this()
		{
			if (!Assign(atom, host)) throw new ArgumentException("Cannot assign arguments to element.");
		}

		/// <summary>
		/// Wraps an existing IndirectObject and represents the result as an UrlAliasElement.
		/// </summary>
		/// <param name="obj">IndirectObject to be wrapped.</param>
		public UrlAliasElement(IndirectObject obj) : this()
		{
			if (!Assign(obj)) throw new ArgumentException("Cannot assign arguments to element.");
		}

		/// <summary>
		/// Creates an UrlAliasElement relative to an existing Element.
		/// </summary>
		/// <param name="relation">Relative Element.</param>
		/// <param name="options">Creation options.</param>
		public UrlAliasElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}

		/// <summary>
		/// Assigns the UrlAliasElement an existing Atom.
		/// </summary>
		/// <param name="atom">Atom to be wrapped.</param>
		/// <param name="host">Host IndirectObject (owner).</param>
		/// <returns>True if the Element could be assigned the arguments and false otherwise.</returns>
		public override bool Assign(Atom atom, IndirectObject host)
		{
			// Wrapping succeeds only when the underlying atom is a dictionary; any other atom type
			// makes Assign return false.
			return base.Assign(atom, host) && Atom is DictAtom;
		}

		/// <summary>
		/// Clones the UrlAliasElement. This method may be slow for elements with a large number of
		/// indirect descendants.
		/// </summary>
		/// <returns>Cloned Element.</returns>
		public override object Clone()
		{
			return Element.Clone(this, Indirect);
		}
		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			// Only U is required; C is optional and absent from this list.
			entries.AddRange(new string[] { Constants.U });
		}
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion baseResult = base.GetEntryVersion(entry);
			if (baseResult != PDFVersion.PDF10) return baseResult;
			switch (entry)
			{
				case Constants.U: return PDFVersion.PDF10;
				case Constants.C: return PDFVersion.PDF10;
			}
			return PDFVersion.PDF10;
		}
		public override void Validate(Validation validation)
		{
			try
			{
				if (!validation.Start(this)) return;
				base.Validate(validation);
				ValidationContext = validation;
				validation.Start(Constants.U);
				// A missing U is reported, but validation continues so that C is still checked.
				if (EntryU == null) validation.ReportMissingRequiredEntry();
				validation.Start(Constants.C);
				ArrayElement<Element> entryC = EntryC;
				// C is optional, so a null array is not reported.
				if (entryC != null)
				{
					// The count is taken once before the loop, so items are walked over the array
					// as it was when validation started.
					int entryCCount = entryC.Count;
					try
					{
						// The array wrapper shares this element's context while its items
						// validate, and it is cleared in finally even if an item throws.
						mEntryC.ValidationContext = ValidationContext;
						for (int i = 0; i < entryCCount; i++)
						{
							Element entryC_i = entryC[i];
							// Null items are skipped rather than reported.
							if (entryC_i != null) entryC_i.Validate(validation);
						}
					}
					finally
					{
						mEntryC.ValidationContext = null;
					}
				}
			}
			catch (Exception x)
			{
				validation.ReportException(this, x);
			}
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}
		/// <summary>
		/// The factory is held in a static field shared by every instance; it is passed as is to
		/// the array accessors.
		/// </summary>
		private static class CachedFactories
		{
			// cached factories
			public static Element.Factory ItemFactory;
		}
		// entries
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<Element> mEntryC;
		/// <summary>
		/// Required U entry.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public string EntryU
		{
			get
			{
				return GetString(Constants.U);
			}
			set
			{
				SetString(Constants.U, value);
			}
		}
		/// <summary>
		/// Optional C entry, an array of elements.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public ArrayElement<Element> EntryC
		{
			get
			{
				// The array wrapper is cached after the first read; ClearCache drops it so the
				// next read rebuilds it.
				if (mEntryC == null) mEntryC = GetArrayElement<Element>(Constants.C, isOptional: false, isAltFactory: false, shouldDereferenceAll: false, CachedFactories.ItemFactory);
				return mEntryC;
			}
			set
			{
				// The setter stores the wrapper it gets back, so the cache always matches the
				// dictionary entry.
				mEntryC = SetArrayElement<Element>(Constants.C, isOptional: false, isAltFactory: false, shouldDereferenceAll: false, CachedFactories.ItemFactory, value);
			}
		}
		public override void ClearCache()
		{
			base.ClearCache();
			// The cached array must be dropped with the base cache, or it could point at stale
			// data.
			mEntryC = null;
		}
	}
}
