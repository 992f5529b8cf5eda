/*
 * Wraps a collection dictionary and exposes its entries as typed properties. Type, D and View are
 * read straight from the dictionary each time. Schema, Sort, Navigator, Resources, Colors, Folders
 * and Split are wrapped in element objects and cached in protected fields until ClearCache.
 * Validate checks the name entries itself and calls Validate on each child element that is
 * present, using the same Validation object, so the whole collection tree is checked in one pass.
 * Navigator and Folders are read and written with true as the second argument, and validation
 * reports either one when it has no Ref.
 */
using System;
using System.Diagnostics;
using System.Collections.Generic;

using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Elements
{
	// CollectionElement: PDF 32000-1:2008 - 12.3.5
	public class CollectionElement : Element
	{
		#region Object Management

		public CollectionElement() : base() { }
		/// <summary>
		/// Throws when Assign refuses the atom, which happens whenever the atom is not a
		/// dictionary.
		/// </summary>
		public CollectionElement(Atom atom, IndirectObject host) : this() { if (!Assign(atom, host)) { throw new ArgumentException("atom"); } }
		public CollectionElement(IndirectObject obj) : this() { if (!Assign(obj)) { throw new ArgumentException("obj"); } }
		/// <summary>
		/// With CreationOptions.Default, Indirect keeps its base-constructor value; only Indirect
		/// or Direct override it before Create receives the relation's Host.
		/// </summary>
		public CollectionElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			if (options == CreationOptions.Indirect) { Indirect = true; }
			if (options == CreationOptions.Direct) { Indirect = false; }
			Create(relation.Host);
		}
		#endregion

		#region Assign
		public override bool Assign(Atom atom, IndirectObject host)
		{
			return (base.Assign(atom, host) && Atom is DictAtom);
		}
		#endregion

		#region Clone
		public override object Clone()
		{
			return Element.Clone(this, Indirect);
		}
		#endregion

		#region GetRequiredEntries
		/// <summary>
		/// Navigator and Folders are optional, so nothing is added to the base list.
		/// </summary>
		internal override void GetRequiredEntries(List<String> entries)
		{
			base.GetRequiredEntries(entries);
		}
		#endregion

		#region GetEntryVersion
		public override PDFVersion GetEntryVersion(string entry)
		{
			// Entries known to the base keep the base's version; the switch below is consulted
			// only when the base returns None.
			PDFVersion version = base.GetEntryVersion(entry);
			if (version != PDFVersion.None) { return version; }

			// Type, Schema, D, Sort and View map to PDF10, and the other five map to
			// PDF17Extension3. Any other name stays None.
			switch (entry)
			{
				case "Type": version = PDFVersion.PDF10; break;
				case "Schema": version = PDFVersion.PDF10; break;
				case "D": version = PDFVersion.PDF10; break;
				case "Sort": version = PDFVersion.PDF10; break;
				case "View": version = PDFVersion.PDF10; break;
				case "Navigator": version = PDFVersion.PDF17Extension3; break;
				case "Resources": version = PDFVersion.PDF17Extension3; break;
				case "Colors": version = PDFVersion.PDF17Extension3; break;
				case "Folders": version = PDFVersion.PDF17Extension3; break;
				case "Split": version = PDFVersion.PDF17Extension3; break;
			}
			return version;
		}
		#endregion

		#region Validate
		public override void Validate(Validation validation)
		{
			// following validation of Element
			try
			{
				// An early return here still runs the finally block, which clears
				// ValidationContext and calls Finish.
				if (!validation.Start(this)) { return; }
				base.Validate(validation);
				ValidationContext = validation;

				// Type
				validation.Start("Type");
				const string Type = "Collection";
				String entry_type = EntryType;
				// Absent Type is allowed; any name other than Collection is reported.
				if (!(entry_type == Type || entry_type == null)) { validation.ReportIncorrectEntryValue(entry_type); }

				// Schema
				validation.Start("Schema");
				CollectionSchemaElement entry_schema = EntrySchema;
				// Each child that is present runs its own Validate with the same Validation
				// object; absent children are skipped without a report.
				if (entry_schema != null) { entry_schema.Validate(validation); }

				// D
				validation.Start("D");
				String entry_d = EntryD;

				// Sort
				validation.Start("Sort");
				CollectionSortElement entry_sort = EntrySort;
				if (entry_sort != null) { entry_sort.Validate(validation); }

				// View
				validation.Start("View");
				const string H = "H";
				const string T = "T";
				const string D = "D";
				const string C = "C";
				String entry_view = EntryView;
				// View accepts the names H, T, D and C, or no entry at all. For example, View /X
				// is reported with the value X.
				if (!(entry_view == H || entry_view == T || entry_view == D || entry_view == C || entry_view == null))
				{
					validation.ReportIncorrectEntryValue(entry_view);
				}

				// Navigator
				validation.Start("Navigator");
				NavigatorElement entry_navigator = EntryNavigator;
				if (entry_navigator != null)
				{
					// A Navigator held directly rather than by reference has a null Ref and is
					// reported as not indirect, but it is still validated afterwards.
					if (entry_navigator.Ref == null && ValidationContext != null)
					{
						ValidationContext.ReportNotIndirectObject();
					}
					entry_navigator.Validate(validation);
				}

				// Resources
				validation.Start("Resources");
				NameTreeNodeElement<StreamElement> entry_resources = EntryResources;
				if (entry_resources != null) { entry_resources.Validate(validation); }

				// Colors
				validation.Start("Colors");
				CollectionColorsElement entry_colors = EntryColors;
				if (entry_colors != null) { entry_colors.Validate(validation); }

				// Folders
				validation.Start("Folders");
				FolderElement entry_folders = EntryFolders;
				if (entry_folders != null)
				{
					// Folders gets the same treatment as Navigator: a missing Ref is reported, and
					// validation then continues into the folder.
					if (entry_folders.Ref == null && ValidationContext != null)
					{
						ValidationContext.ReportNotIndirectObject();
					}
					entry_folders.Validate(validation);
				}

				// Split
				validation.Start("Split");
				CollectionSplitElement entry_split = EntrySplit;
				if (entry_split != null)
				{
					entry_split.Validate(validation);
				}
			}
			catch (Exception e)
			{
				// An exception from any entry is recorded against the collection and stops the
				// checking of every entry after it.
				validation.ReportException(this, e);
			}
			finally
			{
				// Clearing here covers every exit path, so the context set above is not kept
				// between validations.
				ValidationContext = null;
				validation.Finish(this);
			}
		}
		#endregion

		#region Properties

		// Type: name, optional
		public String EntryType
		{
			get { return GetName("Type"); }
			set { SetName("Type", value); }
		}

		// Schema: object, optional
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected CollectionSchemaElement mEntrySchema;
		public CollectionSchemaElement EntrySchema
		{
			get { if (mEntrySchema == null) { mEntrySchema = GetElement<CollectionSchemaElement>("Schema", false); } return mEntrySchema; }
			set { mEntrySchema = SetElement<CollectionSchemaElement>("Schema", false, value); }
		}

		// D: text string, optional
		public String EntryD
		{
			get { return GetString("D"); }
			set { SetString("D", value); }
		}

		// Sort: object, optional
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected CollectionSortElement mEntrySort;
		public CollectionSortElement EntrySort
		{
			get { if (mEntrySort == null) { mEntrySort = GetElement<CollectionSortElement>("Sort", false); } return mEntrySort; }
			set { mEntrySort = SetElement<CollectionSortElement>("Sort", false, value); }
		}

		// View: name, optional
		public String EntryView
		{
			get { return GetName("View"); }
			set { SetName("View", value); }
		}

		// Navigator: object
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected NavigatorElement mEntryNavigator;
		public NavigatorElement EntryNavigator
		{
			// Navigator and Folders pass true where the other object entries pass false, and
			// Validate expects these two to be held by reference.
			get { if (mEntryNavigator == null) { mEntryNavigator = GetElement<NavigatorElement>("Navigator", true); } return mEntryNavigator; }
			set { mEntryNavigator = SetElement<NavigatorElement>("Navigator", true, value); }
		}

		// Resources: name tree, optional
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected NameTreeNodeElement<StreamElement> mEntryResources;
		public NameTreeNodeElement<StreamElement> EntryResources
		{
			get
			{
				if (mEntryResources == null)
				{
					// The factory is cleared only on the first successful read, because later
					// reads return the cached node. A node assigned through the setter is stored
					// as SetElement returns it and does not pass through this reset.
					mEntryResources = GetElement<NameTreeNodeElement<StreamElement>>("Resources", true);
					if (mEntryResources != null)
					{
						mEntryResources.ElementFactory = null;
					}
				}
				return mEntryResources;
			}
			set { mEntryResources = SetElement<NameTreeNodeElement<StreamElement>>("Resources", true, value); }
		}

		// Colors: object, optional
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected CollectionColorsElement mEntryColors;
		public CollectionColorsElement EntryColors
		{
			get { if (mEntryColors == null) { mEntryColors = GetElement<CollectionColorsElement>("Colors", false); } return mEntryColors; }
			set { mEntryColors = SetElement<CollectionColorsElement>("Colors", false, value); }
		}

		// Folders: object
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected FolderElement mEntryFolders;
		public FolderElement EntryFolders
		{
			get { if (mEntryFolders == null) { mEntryFolders = GetElement<FolderElement>("Folders", true); } return mEntryFolders; }
			set { mEntryFolders = SetElement<FolderElement>("Folders", true, value); }
		}

		// Split: object, optional
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected CollectionSplitElement mEntrySplit;
		public CollectionSplitElement EntrySplit
		{
			get { if (mEntrySplit == null) { mEntrySplit = GetElement<CollectionSplitElement>("Split", false); } return mEntrySplit; }
			set { mEntrySplit = SetElement<CollectionSplitElement>("Split", false, value); }
		}

		#endregion

		#region ClearCache
		public override void ClearCache()
		{
			base.ClearCache();

			// Resetting every cached child makes the next property read wrap the dictionary entry
			// again; Type, D and View hold no cache.
			mEntrySchema = null;
			mEntrySort = null;
			mEntryNavigator = null;
			mEntryResources = null;
			mEntryColors = null;
			mEntryFolders = null;
			mEntrySplit = null;
		}
		#endregion
	}
}
