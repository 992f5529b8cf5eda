using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf11.Atoms;
using System.Linq;
using WebAlvetor.ABCpdf11.Objects;
using System;
namespace WebAlvetor.ABCpdf11.Elements {
	/// <summary>
	/// Typed view of a portfolio collection dictionary, caching its sub-dictionary wrappers on
	/// first access.
	/// </summary>
	public class CollectionElement : Element {
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected CollectionSchemaElement mEntrySchema;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected CollectionSortElement mEntrySort;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected NavigatorElement mEntryNavigator;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected NameTreeNodeElement<StreamElement> mEntryResources;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected CollectionColorsElement mEntryColors;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected FolderElement mEntryFolders;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected CollectionSplitElement mEntrySplit;
		public CollectionElement() : base() { }
		public CollectionElement(Atom atom, IndirectObject host) : this() {
			if (!Assign(atom, host)) throw new ArgumentException(am.bkh(-420744256));
		}
		public CollectionElement(IndirectObject obj) : this() {
			if (!Assign(obj)) throw new ArgumentException(am.bkh(-420744436));
		}
		public CollectionElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}
		public override bool Assign(Atom atom, IndirectObject host) {
			return base.Assign(atom, host) && Atom is DictAtom;
		}
		public override object Clone() {
			return Clone(this, Indirect);
		}
		/// <summary>
		/// Adds this dictionary's required keys to those the base class already lists; validation
		/// of missing entries relies on this list.
		/// </summary>
		internal override void GetRequiredEntries(List<string> entries) {
			base.GetRequiredEntries(entries);
		}
		#region Entries

		/// <summary>
		/// Required. Specifies the type of dictionary that is being represented. It shall be Collection.
		/// </summary>
		public string EntryType { 
			get { return GetName(am.bkh(-420760090)); } 
			set { SetName(am.bkh(-420760090), value); } 
		}
		/// <summary>
		/// Optional. A dictionary that contains fields that are globally available to all files in the collection.
		/// </summary>
		public CollectionSchemaElement EntrySchema { 
			// The false argument leaves the schema free to be direct or indirect, unlike the
			// navigator and folders entries.
			get { if (mEntrySchema == null) mEntrySchema = GetElement<CollectionSchemaElement>(am.bkh(-420745250), false, default); return mEntrySchema; } 
			set { mEntrySchema = SetElement<CollectionSchemaElement>(am.bkh(-420745250), false, default, value); } 
		}
		/// <summary>
		/// Optional. A string, dictionary, or stream that specifies that all the items in the collection should be rendered with the specified image, or content. See 12.7.5.4, "Default item (D)".
		/// </summary>
		public string EntryD { 
			get { return GetString(am.bkh(-420743909)); } 
			set { SetString(am.bkh(-420743909), value); } 
		}
		/// <summary>
		/// Optional. A dictionary describing the field that should be used when sorting collection items.
		/// </summary>
		public CollectionSortElement EntrySort { 
			get { if (mEntrySort == null) mEntrySort = GetElement<CollectionSortElement>(am.bkh(-420745228), false, default); return mEntrySort; } 
			set { mEntrySort = SetElement<CollectionSortElement>(am.bkh(-420745228), false, default, value); } 
		}
		/// <summary>
		/// Optional. The method of arranging items in the navigator pane of a conforming reader.
		/// </summary>
		public string EntryView { 
			get { return GetName(am.bkh(-420745245)); } 
			set { SetName(am.bkh(-420745245), value); } 
		}
		/// <summary>
		/// Optional. A rich media resource of type Subtype RichMediaNavigator that provides a custom navigator for the collection. It shall be an indirect reference.
		/// </summary>
		public NavigatorElement EntryNavigator { 
			// The true argument here matches the rule that the navigator shall be an indirect
			// reference.
			get { if (mEntryNavigator == null) mEntryNavigator = GetElement<NavigatorElement>(am.bkh(-420745334), true, default); return mEntryNavigator; } 
			set { mEntryNavigator = SetElement<NavigatorElement>(am.bkh(-420745334), true, default, value); } 
		}
		/// <summary>
		/// Optional. A name tree mapping arbitrary names to rich media resource dictionaries.
		/// </summary>
		public NameTreeNodeElement<StreamElement> EntryResources { 
			// The element factory is cleared only on the freshly read wrapper, before it is
			// cached, so name tree values are not passed through a factory.
			get { if (mEntryResources == null) { mEntryResources = GetElement<NameTreeNodeElement<StreamElement>>(am.bkh(-420760626), true, default); if (mEntryResources != null) mEntryResources.ElementFactory = null;} return mEntryResources; } 
			set { mEntryResources = SetElement<NameTreeNodeElement<StreamElement>>(am.bkh(-420760626), true, default, value); } 
		}
		/// <summary>
		/// Optional. A dictionary containing key/value pair entries that can be used by the navigator to specify colors for UI elements. The key indicates what the value should be applied to. Valid keys are: PageBackground, CardBackground, CardBorder, PrimaryText, SecondaryText.
		/// </summary>
		public CollectionColorsElement EntryColors { 
			get { if (mEntryColors == null) mEntryColors = GetElement<CollectionColorsElement>(am.bkh(-420745269), false, default); return mEntryColors; } 
			set { mEntryColors = SetElement<CollectionColorsElement>(am.bkh(-420745269), false, default, value); } 
		}
		/// <summary>
		/// OPTIONAL A root folder in the collection. The collection may contain more than one folder, but these are reachable through hierarchical navigation from this root folder. The absence of this entry (or the folder being empty) does not preclude the presence of file attachments in the collection, but they cannot easily be reached using the user interface. A rich media resource of type RichMediaCollectionFolder. It shall be an indirect reference.
		/// </summary>
		public FolderElement EntryFolders { 
			// Read as an indirect object, matching the rule that the root folder shall be an
			// indirect reference.
			get { if (mEntryFolders == null) mEntryFolders = GetElement<FolderElement>(am.bkh(-420745222), true, default); return mEntryFolders; } 
			set { mEntryFolders = SetElement<FolderElement>(am.bkh(-420745222), true, default, value); } 
		}
		/// <summary>
		/// Optional. A dictionary containing key/value pair entries that can be used by the navigator to specify how UI elements may be divided. For collections containing multimedia elements that may require a web server setup to be functional (such as PDF portfolio packages), web applications can use those entries to provide better navigation to their user. PDF portfolio packages divide portfolios into documents, media and text sets or files and directory web servers.
		/// </summary>
		public CollectionSplitElement EntrySplit { 
			get { if (mEntrySplit == null) mEntrySplit = GetElement<CollectionSplitElement>(am.bkh(-420745276), false, default); return mEntrySplit; } 
			set { mEntrySplit = SetElement<CollectionSplitElement>(am.bkh(-420745276), false, default, value); } 
		}
		#endregion
		#region Validation
		public override void Validate(Validation validation) {
			try {
				if (!validation.Start(this)) return;
				base.Validate(validation);
				ValidationContext = validation;
				// Required. Specifies the type of dictionary that is being represented. It shall be Collection.
				validation.Start(am.bkh(-420760090));
				string entryType = EntryType;
				if (entryType != am.bkh(-420746311) && entryType != null) validation.ReportIncorrectEntryValue(entryType);
				// Optional. A dictionary that contains fields that are globally available to all files in the collection.
				validation.Start(am.bkh(-420745250));
				// Sub-dictionaries validate themselves, and a missing optional entry is simply
				// skipped.
				EntrySchema?.Validate(validation);
				// Optional. A string, dictionary, or stream that specifies that all the items in the collection should be rendered with the specified image, or content. See 12.7.5.4, "Default item (D)".
				validation.Start(am.bkh(-420743909));
				// D is read so a value of the wrong kind can surface as an exception report; no
				// value check follows.
				var entryD = EntryD;
				// Optional. A dictionary describing the field that should be used when sorting collection items.
				validation.Start(am.bkh(-420745228));
				EntrySort?.Validate(validation);
				// Optional. The method of arranging items in the navigator pane of a conforming reader.
				validation.Start(am.bkh(-420745245));
				string entryView = EntryView;
				// View may only be one of four names, one of which is the same string as the D
				// key; any other present value is reported.
				if (entryView != am.bkh(-420743909) && entryView != am.bkh(-420746848) && entryView != am.bkh(-420745424) && entryView != am.bkh(-420743548) && entryView != null) validation.ReportIncorrectEntryValue(entryView);
				// Optional. A rich media resource of type Subtype RichMediaNavigator that provides a custom navigator for the collection. It shall be an indirect reference.
				validation.Start(am.bkh(-420745334));
				var entryNavigator = EntryNavigator;
				if (entryNavigator != null) {
					// An object without a reference is direct, which breaks the indirect-reference
					// rule, so it is reported before its own contents are checked.
					if (entryNavigator.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject();
					entryNavigator.Validate(validation);
				}
				// Optional. A name tree mapping arbitrary names to rich media resource dictionaries.
				validation.Start(am.bkh(-420760626));
				var entryResources = EntryResources;
				if (entryResources != null) {
					entryResources.Validate(validation);
				}
				// Optional. A dictionary containing key/value pair entries that can be used by the navigator to specify colors for UI elements. The key indicates what the value should be applied to. Valid keys are: PageBackground, CardBackground, CardBorder, PrimaryText, SecondaryText.
				validation.Start(am.bkh(-420745269));
				var entryColors = EntryColors;
				entryColors?.Validate(validation);
				// OPTIONAL A root folder in the collection. The collection may contain more than one folder, but these are reachable through hierarchical navigation from this root folder. The absence of this entry (or the folder being empty) does not preclude the presence of file attachments in the collection, but they cannot easily be reached using the user interface. A rich media resource of type RichMediaCollectionFolder. It shall be an indirect reference.
				validation.Start(am.bkh(-420745222));
				var entryFolders = EntryFolders;
				if (entryFolders != null) {
					// Same indirect-reference rule as the navigator, reported against the folders
					// entry.
					if (entryFolders.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject();
					entryFolders.Validate(validation);
				}
				// Optional. A dictionary containing key/value pair entries that can be used by the navigator to specify how UI elements may be divided. For collections containing multimedia elements that may require a web server setup to be functional (such as PDF portfolio packages), web applications can use those entries to provide better navigation to their user. PDF portfolio packages divide portfolios into documents, media and text sets or files and directory web servers.
				validation.Start(am.bkh(-420745276));
				var entrySplit = EntrySplit;
				entrySplit?.Validate(validation);
			} catch (Exception e) {
				validation.ReportException(this, e);
			} finally { ValidationContext = null; validation.Finish(this); }
		}

		#endregion
		/// <summary>
		/// Dispatches on key length and first letter before the full string compare, so most keys
		/// need just one string comparison.
		/// </summary>
		public override PDFVersion GetEntryVersion(string entry) {
			PDFVersion v = base.GetEntryVersion(entry);
			if (v != 0) return v;
			// A null key would fail on Length below, so it returns the base result straight away.
			if (entry == null) return v;
			switch (entry.Length) {
				case 4:
					switch (entry[0]) {
						case 'S':
							if (entry == am.bkh(-420745228))
							return PDFVersion.PDF10;
							break;
						case 'T':
							if (entry == am.bkh(-420760090))
							return PDFVersion.PDF10;
							break;
						case 'V':
							if (entry == am.bkh(-420745245))
							return PDFVersion.PDF10;
							break;
					}
					break;
				case 6:
					switch (entry[0]) {
						case 'C':
							if (entry == am.bkh(-420745269))
							return PDFVersion.PDF17Extension3;
							break;
						case 'S':
							if (entry == am.bkh(-420745250))
							return PDFVersion.PDF10;
							break;
					}
					break;
				case 9:
					switch (entry[0]) {
						case 'N':
							if (entry == am.bkh(-420745334))
							return PDFVersion.PDF17Extension3;
							break;
						case 'R':
							if (entry == am.bkh(-420760626))
							return PDFVersion.PDF17Extension3;
							break;
					}
					break;
				case 1:
					if (entry == am.bkh(-420743909))
					return PDFVersion.PDF10;
					break;
				case 7:
					if (entry == am.bkh(-420745222))
					return PDFVersion.PDF17Extension3;
					break;
				case 5:
					if (entry == am.bkh(-420745276))
					return PDFVersion.PDF17Extension3;
					break;
			}
			// Keys not matched by any branch keep the base result, normally zero.
			return v;
		}
		/// <summary>
		/// Clears all seven cached sub-element wrappers so later reads rebuild them from the
		/// dictionary.
		/// </summary>
		public override void ClearCache() {
			base.ClearCache();
			mEntrySchema = default;
			mEntrySort = default;
			mEntryNavigator = default;
			mEntryResources = default;
			mEntryColors = default;
			mEntryFolders = default;
			mEntrySplit = default;
		}
	}
}
