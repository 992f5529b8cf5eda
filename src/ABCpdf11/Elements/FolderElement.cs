using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;

#nullable enable

namespace WebAlvetor.ABCpdf11.Elements {
	/// <summary>
	/// A FolderElement represents a Folder Dictionary.
	/// </summary>
	public class FolderElement : Element {
		/*
		 * CONSTRUCT
		 */

		/// <summary>
		/// Creates a new, empty folder element.
		/// </summary>
		public FolderElement() {
			// Folder dictionaries default to indirect objects, since Parent, Child and Next must
			// refer to them by reference.
			Indirect = true;
		}

		/// <summary>
		/// Recreates an element from the supplied atom without affecting the
		/// atom's links to any wrapper.
		/// </summary>
		/// <param name="atom">The atom that contains the element.</param>
		/// <param name="host">The object that hosts the atom.</param>
		public FolderElement(Atom atom, IndirectObject host) : this() {
			// Assign fails when the atom is not a dictionary, so non-dictionary data is rejected
			// here.
			if (!Assign(atom, host))
				throw new ArgumentException("Invalid data");
		}

		/// <summary>
		/// Recreates the element from its host object.
		/// </summary>
		/// <param name="obj">The element's host object.</param>
		public FolderElement(IndirectObject obj) : this() {
			if (!Assign(obj))
				throw new ArgumentException("Invalid data");
		}

		/// <summary>
		/// Creates a new folder element in the document that hosts the specified element.
		/// </summary>
		/// <param name="relation">An element whose host the new element is created in.</param>
		/// <param name="options">Options for controlling whether the element is indirect or direct.</param>
		public FolderElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
			// CreationOptions.Default leaves the indirect default from the parameterless
			// constructor unchanged.
			if (options == CreationOptions.Indirect)
				Indirect = true;
			if (options == CreationOptions.Direct)
				Indirect = false;
			Create(relation.Host);
		}

		/// <summary>
		/// Initializes the element with its atom and host.
		/// </summary>
		/// <param name="atom">The element's atom.</param>
		/// <param name="host">The element's host object.</param>
		public override bool Assign(Atom atom, IndirectObject host)
			=> base.Assign(atom, host) && Atom is DictAtom;

		/// <summary>
		/// Creates a copy of the element.
		/// </summary>
		/// <returns>A copy of the element.</returns>
		public override object? Clone() {
			return Clone<FolderElement>(this, Indirect);
		}

		/// <summary>
		/// Obtains a list of the element's required entries.
		/// </summary>
		/// <param name="entries">A list that will be populated with entries that can be passed to GetEntryVersion.</param>
		internal override void GetRequiredEntries(List<string> entries) {
			base.GetRequiredEntries(entries);
			// These entries are required beyond those of the base class; Validate reports only
			// missing ID and Name.
			entries.AddRange(new string[] {
				"ID",
				"Name",
				"Parent",
				"Child",
				"Next"
			});
		}

		/// <summary>
		/// Reports the minimum pdf version required to understand the specified entry.
		/// </summary>
		/// <param name="entry">One of the element's entries.</param>
		/// <returns>The minimal pdf specification version that supports the entry.</returns>
		public override PDFVersion GetEntryVersion(string entry) {
			PDFVersion ret = base.GetEntryVersion(entry);
			// A version from the base class for a shared entry takes precedence; only entries it
			// leaves as Any are resolved here.
			if (ret != PDFVersion.Any)
				return ret;
			switch (entry) {
			case "Type":
			case "ID":
			case "Name":
			case "Parent":
			case "Child":
			case "Next":
			case "CI":
			case "Desc":
			case "CreationDate":
			case "ModDate":
			case "Thumb":
			case "Free":
				// All folder dictionary entries, Type included, need PDF 1.7 Extension Level 3.
				return PDFVersion.PDF17Extension3;
			}
			return ret;
		}
		/*
		 * VALIDATE
		 */

		/// <summary>
		/// Reports any validation errors via the supplied validation object.
		/// </summary>
		/// <param name="validation">The validation object.</param>
		public override void Validate(Validation validation) {
			try {
				// A false return skips all checks; Finish still runs in the finally block.
				if (!validation.Start(this))
					return;
				base.Validate(validation);
				// Entry getters report type problems through ValidationContext, so it must be set
				// before any entry below is read.
				ValidationContext = validation;
				validation.Start("Type");
				switch (EntryType) {
				case null:
				case "Folder":
					break;
				default:
					validation.ReportIncorrectEntryValue(EntryType);
					break;
				}
				validation.Start("ID");
				int? num = EntryID;
				if (num == null)
					validation.ReportMissingRequiredEntry();
				// A null ID has already been reported as missing; the lifted comparison is false
				// for null, so it is not reported twice.
				if (num < 0)
					validation.ReportIncorrectEntryValue(num.ToString());
				validation.Start("Name");
				if (EntryName == null)
					validation.ReportMissingRequiredEntry();
				validation.Start("Parent");
				FolderElement? parent = EntryParent;
				if (parent != null) {
					// Parent, Child, Next and Thumb must be indirect references; a direct
					// dictionary here has no Ref.
					if (parent.Ref == null)
						ValidationContext?.ReportNotIndirectObject();
					// Linked folders are validated recursively; validation.Start(this) is what the
					// shown code relies on to stop cycles through Parent, Child and Next links.
					parent.Validate(validation);
				}
				validation.Start("Child");
				FolderElement? child = EntryChild;
				if (child != null) {
					if (child.Ref == null)
						ValidationContext?.ReportNotIndirectObject();
					child.Validate(validation);
				}
				validation.Start("Next");
				FolderElement? next = EntryNext;
				if (next != null) {
					if (next.Ref == null)
						ValidationContext?.ReportNotIndirectObject();
					next.Validate(validation);
				}
				validation.Start("CI");
				CollectionItemElement? ci = EntryCI;
				if (ci != null) {
					ci.Validate(validation);
				}
				validation.Start("Desc");
				// The value is discarded; the read alone lets the getter report a wrong atom type
				// through ValidationContext. The same holds for the two dates below.
				_ = EntryDesc;
				validation.Start("CreationDate");
				_ = EntryCreationDate;
				validation.Start("ModDate");
				_ = EntryModDate;
				validation.Start("Thumb");
				ImageXObjectElement? thumb = EntryThumb;
				if (thumb != null) {
					if (thumb.Ref == null)
						ValidationContext?.ReportNotIndirectObject();
					thumb.Validate(validation);
				}
				validation.Start("Free");
				IList<double>? free = EntryFree;
				if (free != null) {
					int cnt = free.Count;
					try {
						// Point the Free array wrapper at the active validation so that each
						// element read in the loop below reports bad values against this entry.
						// Reading EntryFree first is what guarantees mEntryFree is set here.
						mEntryFree!.ValidationContext = ValidationContext;
						for (int i = 0; i < cnt; i++)
							_ = free[i];
					}
					finally {
						// Detach the context even when a read throws, so later ordinary reads of
						// Free outside validation report nothing.
						mEntryFree!.ValidationContext = null;
					}
				}
			}
			catch (Exception ex) {
				validation.ReportException(this, ex);
			}
			finally {
				// Cleared in finally so that entry reads after Validate returns, including after
				// an exception, no longer report into this validation.
				ValidationContext = null;
				validation.Finish(this);
			}
		}

		/*
		 * ENTRIES
		 */


		/// <summary>
		/// Gets or sets the Type entry, a name that must be the value Folder. Can be null.
		/// </summary>
		public string? EntryType {
			get => GetName("Type");
			set => SetName("Type", value);
		}

		/// <summary>
		/// Gets or sets the ID entry, an integer serving as the persistent identifier for this folder within its collection. Can be null.
		/// </summary>
		public int? EntryID {
			get => GetNum("ID");
			set => SetNum("ID", value);
		}

		/// <summary>
		/// Gets or sets the Name entry, a text string representing the folder's name as it appears within the left pane of the portfolio layout. Can be null.
		/// </summary>
		public string? EntryName {
			get => GetString("Name");
			set => SetString("Name", value);
		}

		/// <summary>
		/// Gets or sets the Parent entry, an indirect reference to a folder dictionary. Can be null.
		/// </summary>
		public FolderElement? EntryParent {
			// The wrapper is cached after the first read; ClearCache must be called if the
			// underlying dictionary is changed by other means, or stale links are returned.
			get => mEntryParent ??= GetElement<FolderElement>("Parent", true, null);
			// The setter stores the wrapper SetElement returns, not the value passed in, so the
			// cache matches what was written.
			set => mEntryParent = SetElement<FolderElement>("Parent", true, null, value);
		}

		/// <summary>
		/// Gets or sets the Child entry, an indirect reference to a folder dictionary. Can be null.
		/// </summary>
		public FolderElement? EntryChild {
			get => mEntryChild ??= GetElement<FolderElement>("Child", true, null);
			set => mEntryChild = SetElement<FolderElement>("Child", true, null, value);
		}

		/// <summary>
		/// Gets or sets the Next entry, an indirect reference to a folder dictionary. Can be null.
		/// </summary>
		public FolderElement? EntryNext {
			get => mEntryNext ??= GetElement<FolderElement>("Next", true, null);
			set => mEntryNext = SetElement<FolderElement>("Next", true, null, value);
		}

		/// <summary>
		/// Gets or sets the CI entry, a collection item dictionary. Can be null.
		/// </summary>
		public CollectionItemElement? EntryCI {
			get => mEntryCI ??= GetElement<CollectionItemElement>("CI", false, null);
			set => mEntryCI = SetElement<CollectionItemElement>("CI", false, null, value);
		}

		/// <summary>
		/// Gets or sets the Desc entry, a text string representing a description of the folder. Can be null.
		/// </summary>
		public string? EntryDesc {
			get => GetString("Desc");
			set => SetString("Desc", value);
		}

		/// <summary>
		/// Gets or sets the CreationDate entry, a text string representing the date that a folder was created. Can be null.
		/// </summary>
		public string? EntryCreationDate {
			get => GetString("CreationDate");
			set => SetString("CreationDate", value);
		}

		/// <summary>
		/// Gets or sets the ModDate entry, a text string representing the date that a folder was last modified. Can be null.
		/// </summary>
		public string? EntryModDate {
			get => GetString("ModDate");
			set => SetString("ModDate", value);
		}

		/// <summary>
		/// Gets or sets the Thumb entry, an indirect reference to an image XObject. Can be null.
		/// </summary>
		public ImageXObjectElement? EntryThumb {
			get => mEntryThumb ??= GetElement<ImageXObjectElement>("Thumb", true, null);
			set => mEntryThumb = SetElement<ImageXObjectElement>("Thumb", true, null, value);
		}

		/// <summary>
		/// Gets or sets the Free entry, an array of numbers. Can be null.
		/// </summary>
		public IList<double>? EntryFree {
			get {
				// Unlike the other cached entries, the array wrapper is kept so that Validate can
				// attach its ValidationContext.
				mEntryFree ??= GetAtomicArrayElement<double>("Free", false, AtomicTypes.Numbers);
				return mEntryFree;
			}
			// The existing wrapper is passed so that SetAtomicArrayElement can reuse or replace
			// it.
			set => mEntryFree = SetAtomicArrayElement<double>("Free", AtomicTypes.Numbers, mEntryFree, value);
		}
		/*
		 * PRIVATE
		 */


		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected FolderElement? mEntryParent;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected FolderElement? mEntryChild;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected FolderElement? mEntryNext;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected CollectionItemElement? mEntryCI;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ImageXObjectElement? mEntryThumb;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double>? mEntryFree;

		/*
		 * CACHE
		 */

		///<inheritdoc/>
		public override void ClearCache() {
			// Every cached entry wrapper is dropped so the next read rebuilds it from the current
			// atoms.
			base.ClearCache();
			mEntryParent = null;
			mEntryChild = null;
			mEntryNext = null;
			mEntryCI = null;
			mEntryThumb = null;
			mEntryFree = null;
		}
	}
}
