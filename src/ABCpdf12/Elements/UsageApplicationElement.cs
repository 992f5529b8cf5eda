using System;
using System.Diagnostics;
using System.Collections.Generic;
using System.ComponentModel;

using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;

namespace WebAlvetor.ABCpdf12.Elements
{
	/// <summary>
	/// Represents a UsageApplication dictionary.
	/// </summary>
	/// <seealso cref="Element"/>
	public class UsageApplicationElement : Element
	{
		/// <summary>
		/// Creates a new instance of UsageApplicationElement.
		/// </summary>
		public UsageApplicationElement() : base()
		{
		}

		/// <summary>
		/// Wraps an existing Atom and represents the result as an UsageApplicationElement.
		/// </summary>
		/// <param name="atom">Atom to be wrapped.</param>
		/// <param name="host">Host IndirectObject (owner).</param>
		public UsageApplicationElement(Atom atom, IndirectObject host) : this()
		{
			if (!Assign(atom, host)) throw new ArgumentException("Cannot assign arguments to element.");
		}

		/// <summary>
		/// Wraps an existing IndirectObject and represents the result as an UsageApplicationElement.
		/// </summary>
		/// <param name="obj">IndirectObject to be wrapped.</param>
		public UsageApplicationElement(IndirectObject obj) : this()
		{
			if (!Assign(obj)) throw new ArgumentException("Cannot assign arguments to element.");
		}

		/// <summary>
		/// Creates an UsageApplicationElement relative to an existing Element.
		/// </summary>
		/// <param name="relation">Relative Element.</param>
		/// <param name="options">Creation options.</param>
		public UsageApplicationElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}

		/// <summary>
		/// Assigns the UsageApplicationElement an existing Atom.
		/// </summary>
		/// <param name="atom">Atom to be wrapped.</param>
		/// <param name="host">Host IndirectObject (owner).</param>
		/// <returns>True if the Element could be assigned the arguments and false otherwise.</returns>
		public override bool Assign(Atom atom, IndirectObject host)
		{
			// Only a dictionary atom can be wrapped; Assign fails for any other atom.
			return base.Assign(atom, host) && Atom is DictAtom;
		}

		/// <summary>
		/// Clones the UsageApplicationElement. This method may be slow for elements with a large number of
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
			// Event and Category are required; OCGs is optional.
			entries.AddRange(new string[] { Constants.Event, Constants.Category });
		}
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion baseResult = base.GetEntryVersion(entry);
			if (baseResult != PDFVersion.PDF10) return baseResult;
			switch (entry)
			{
				case Constants.Event: return PDFVersion.PDF10;
				case Constants.OCGs: return PDFVersion.PDF10;
				case Constants.Category: return PDFVersion.PDF10;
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
				validation.Start(Constants.Event);
				string entryEvent = EntryEvent;
				if (entryEvent == null) validation.ReportMissingRequiredEntry();
				// Event must be one of View, Print or Export; a null value is only reported as
				// missing, not also as incorrect.
				if (!(entryEvent == Constants.View)
				&& !(entryEvent == Constants.Print)
				&& !(entryEvent == Constants.Export)
				&& entryEvent != null) validation.ReportIncorrectEntryValue(entryEvent);
				validation.Start(Constants.OCGs);
				ArrayElement<OptionalContentGroupElement> entryOCGs = EntryOCGs;
				// OCGs is optional, so a null array raises no report.
				if (entryOCGs != null)
				{
					int entryOCGsCount = entryOCGs.Count;
					try
					{
						// Items validate with the array's context set, and the finally block
						// clears it even if an item throws.
						mEntryOCGs.ValidationContext = ValidationContext;
						for (int i = 0; i < entryOCGsCount; i++)
						{
							OptionalContentGroupElement entryOCGs_i = entryOCGs[i];
							// Null groups are skipped.
							if (entryOCGs_i != null) entryOCGs_i.Validate(validation);
						}
					}
					finally
					{
						mEntryOCGs.ValidationContext = null;
					}
				}
				validation.Start(Constants.Category);
				IList<string> entryCategory = EntryCategory;
				// A missing Category is reported, and the loop below is then skipped.
				if (entryCategory == null) validation.ReportMissingRequiredEntry();
				if (entryCategory != null)
				{
					int entryCategoryCount = entryCategory.Count;
					try
					{
						mEntryCategory.ValidationContext = ValidationContext;
						// Each name is only read; names are not checked against any set of allowed
						// values.
						for (int i = 0; i < entryCategoryCount; i++)
						{
							string entryCategory_i = entryCategory[i];
						}
					}
					finally
					{
						mEntryCategory.ValidationContext = null;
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
		// entries
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<OptionalContentGroupElement> mEntryOCGs;
		/// <summary>
		/// Category is held as names, not strings, matching the Names atomic type used by its
		/// accessors.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<string> mEntryCategory;
		/// <summary>
		/// Required entry.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public string EntryEvent
		{
			get
			{
				return GetName(Constants.Event);
			}
			set
			{
				SetName(Constants.Event, value);
			}
		}
		/// <summary>
		/// Optional entry defining an array of optional content groups.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public ArrayElement<OptionalContentGroupElement> EntryOCGs
		{
			get
			{
				if (mEntryOCGs == null) mEntryOCGs = GetArrayElement<OptionalContentGroupElement>(Constants.OCGs, isOptional: false, isAltFactory: false, shouldDereferenceAll: false, altFactory: null);
				return mEntryOCGs;
			}
			set
			{
				mEntryOCGs = SetArrayElement<OptionalContentGroupElement>(Constants.OCGs, isOptional: false, isAltFactory: false, shouldDereferenceAll: false, altFactory: null, value);
			}
		}
		/// <summary>
		/// Required entry defining an array of names specifying categories to which this OCG usage
		/// behavior applies.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IList<string> EntryCategory
		{
			get
			{
				// The list is built once and cached until ClearCache.
				if (mEntryCategory == null) mEntryCategory = GetAtomicArrayElement<string>(Constants.Category, isOptional: false, AtomicTypes.Names);
				return mEntryCategory;
			}
			set
			{
				// The current cached list is passed to the setter along with the new value.
				mEntryCategory = SetAtomicArrayElement<string>(Constants.Category, AtomicTypes.Names, mEntryCategory, value);
			}
		}
		public override void ClearCache()
		{
			base.ClearCache();
			// Both cached arrays are reset so later reads reflect the underlying dictionary.
			mEntryOCGs = null;
			mEntryCategory = null;
		}
	}
}
