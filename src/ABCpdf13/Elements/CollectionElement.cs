/*
 * Wraps a PDF dictionary with a type name, a string D, a name View and seven child elements. Each
 * child is fetched through GetElement on first use and cached in a protected field until its
 * setter or ClearCache replaces it. Navigator, Resources and Folders pass true as GetElement's
 * second argument, and Validate reports Navigator and Folders when they lack a Ref. Validate
 * checks this dictionary's own values, then calls Validate on each child that is present, using
 * the same validation object.
 */
using System;
using System.Collections.Generic;

using am = WebAlvetor.ABCpdf13.LocalizeString;

namespace WebAlvetor.ABCpdf13.Elements
{
	public class CollectionElement : Element
	{
		/// <summary>
		/// Each child cache stays null until its getter finds the entry. Its setter replaces it
		/// with the element SetElement returns, and ClearCache resets it.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected CollectionSchemaElement mEntrySchema;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected CollectionSortElement mEntrySort;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected NavigatorElement mEntryNavigator;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected NameTreeNodeElement<StreamElement> mEntryResources;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected CollectionColorsElement mEntryColors;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected FolderElement mEntryFolders;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected CollectionSplitElement mEntrySplit;

		public CollectionElement() : base()
		{
		}
		public CollectionElement(WebAlvetor.ABCpdf13.Atoms.Atom atom, WebAlvetor.ABCpdf13.Objects.IndirectObject host) : this()
		{
			if (!Assign(atom, host)) throw new System.ArgumentException(am.bkh(-420744256));
		}
		public CollectionElement(WebAlvetor.ABCpdf13.Objects.IndirectObject obj) : this()
		{
			if (!Assign(obj)) throw new System.ArgumentException(am.bkh(-420744436));
		}
		/// <summary>
		/// Default leaves Indirect as the parameterless constructor set it, and the new dictionary
		/// is created in relation.Host.
		/// </summary>
		public CollectionElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			{ Create(relation.Host); }
		}
		public override bool Assign(WebAlvetor.ABCpdf13.Atoms.Atom atom, WebAlvetor.ABCpdf13.Objects.IndirectObject host)
		{
			return base.Assign(atom, host) && this.Atom is WebAlvetor.ABCpdf13.Atoms.DictAtom;
		}
		public override object Clone()
		{
			return WebAlvetor.ABCpdf13.Elements.Element.Clone(this, Indirect);
		}
		// ENTRIES

		public string EntryType
		{
			get { return GetName(am.bkh(-420760090)); }
			set { this.SetName(am.bkh(-420760090), value); }
		}

		public CollectionSchemaElement EntrySchema
		{
			get
			{
				// The child is looked up once. A null result is not cached, so a later get tries
				// again.
				if (mEntrySchema == null) mEntrySchema = GetElement<CollectionSchemaElement>(am.bkh(-420745250), false, null);
				return mEntrySchema;
			}
			set
			{
				mEntrySchema = SetElement<CollectionSchemaElement>(am.bkh(-420745250), false, null, value);
			}
		}

		public string EntryD
		{
			get { return GetString(am.bkh(-420743909)); }
			set { this.SetString(am.bkh(-420743909), value); }
		}

		public CollectionSortElement EntrySort
		{
			get
			{
				if (mEntrySort == null) mEntrySort = GetElement<CollectionSortElement>(am.bkh(-420745228), false, null);
				return mEntrySort;
			}
			set
			{
				mEntrySort = SetElement<CollectionSortElement>(am.bkh(-420745228), false, null, value);
			}
		}

		public string EntryView
		{
			get { return GetName(am.bkh(-420745245)); }
			set { this.SetName(am.bkh(-420745245), value); }
		}

		public NavigatorElement EntryNavigator
		{
			get
			{
				// Unlike Schema, Sort, Colors and Split, this child is fetched and stored with the
				// second argument true, as Resources and Folders are.
				if (mEntryNavigator == null) mEntryNavigator = GetElement<NavigatorElement>(am.bkh(-420745334), true, null);
				return mEntryNavigator;
			}
			set
			{
				mEntryNavigator = SetElement<NavigatorElement>(am.bkh(-420745334), true, null, value);
			}
		}

		public NameTreeNodeElement<StreamElement> EntryResources
		{
			get
			{
				// ElementFactory is cleared on the node right after a successful lookup. A node
				// assigned through the setter keeps its own ElementFactory.
				if (mEntryResources == null) { mEntryResources = GetElement<NameTreeNodeElement<StreamElement>>(am.bkh(-420760626), true, null); if (mEntryResources != null) mEntryResources.ElementFactory = null; }
				return mEntryResources;
			}
			set
			{
				mEntryResources = SetElement<NameTreeNodeElement<StreamElement>>(am.bkh(-420760626), true, null, value);
			}
		}

		public CollectionColorsElement EntryColors
		{
			get
			{
				if (mEntryColors == null) mEntryColors = GetElement<CollectionColorsElement>(am.bkh(-420745269), false, null);
				return mEntryColors;
			}
			set
			{
				mEntryColors = SetElement<CollectionColorsElement>(am.bkh(-420745269), false, null, value);
			}
		}

		public FolderElement EntryFolders
		{
			get
			{
				if (mEntryFolders == null) mEntryFolders = GetElement<FolderElement>(am.bkh(-420745222), true, null);
				return mEntryFolders;
			}
			set
			{
				mEntryFolders = SetElement<FolderElement>(am.bkh(-420745222), true, null, value);
			}
		}

		public CollectionSplitElement EntrySplit
		{
			get
			{
				if (mEntrySplit == null) mEntrySplit = GetElement<CollectionSplitElement>(am.bkh(-420745276), false, null);
				return mEntrySplit;
			}
			set
			{
				mEntrySplit = SetElement<CollectionSplitElement>(am.bkh(-420745276), false, null, value);
			}
		}


		///////////

		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			// Navigator and Folders are optional, so nothing is added to the base list.
		}
		public override PDFVersion GetEntryVersion(string entry)
		{
			// The base answer wins. Among this class's keys, type, Schema, D, Sort and View give
			// PDF10, the other five give PDF17Extension3, and any other key stays None.
			PDFVersion version = base.GetEntryVersion(entry);
			if (version == PDFVersion.None)
			{
				if (entry == am.bkh(-420760090)
					|| entry == am.bkh(-420745250)
					|| entry == am.bkh(-420743909)
					|| entry == am.bkh(-420745228)
					|| entry == am.bkh(-420745245))
					version = PDFVersion.PDF10;
				else if (entry == am.bkh(-420745334)
					|| entry == am.bkh(-420760626)
					|| entry == am.bkh(-420745269)
					|| entry == am.bkh(-420745222)
					|| entry == am.bkh(-420745276))
					version = PDFVersion.PDF17Extension3;
			}
			return version;
		}
		public override void Validate(Validation validation)
		{
			try
			{
				// As in the colours element, the finally block runs on this early return too, so
				// Finish(this) is still called.
				if (!validation.Start(this)) return;
				base.Validate(validation);
				ValidationContext = validation;
				validation.Start(am.bkh(-420760090));
				{
					string str = EntryType;
					if (str != am.bkh(-420746311) && str != null) validation.ReportIncorrectEntryValue(str);
				}
				validation.Start(am.bkh(-420745250));
				{
					CollectionSchemaElement obj = EntrySchema;
					// A present child runs its own Validate with the same validation object, so
					// its Start and Finish pair falls inside this element's.
					if(obj != null) obj.Validate(validation);
				}
				validation.Start(am.bkh(-420743909));
				{
					// D is only read, so nothing is reported for it unless the read throws, which
					// ends validation through the catch below.
					string _ = EntryD;
				}
				validation.Start(am.bkh(-420745228));
				{
					CollectionSortElement obj = EntrySort;
					if(obj != null) obj.Validate(validation);
				}
				validation.Start(am.bkh(-420745245));
				{
					string str = EntryView;
                    // View must be absent or one of four accepted names; anything else is
                    // reported.
                    if (str != am.bkh(-420743909) && str != am.bkh(-420746848) && str != am.bkh(-420745424) && str != am.bkh(-420743548) && str != null) validation.ReportIncorrectEntryValue(str);
				}
				validation.Start(am.bkh(-420745334));
				{
					NavigatorElement obj = EntryNavigator;
					// ValidationContext was set near the top of this method, so a child with no
					// Ref is always reported as not indirect here. It is still validated
					// afterwards.
					if (obj != null) { if(obj.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject(); obj.Validate(validation); }
				}
				validation.Start(am.bkh(-420760626));
				{
					NameTreeNodeElement<StreamElement> obj = EntryResources;
					if(obj != null) obj.Validate(validation);
				}
				validation.Start(am.bkh(-420745269));
				{
					CollectionColorsElement obj = EntryColors;
					if(obj != null) obj.Validate(validation);
				}
				validation.Start(am.bkh(-420745222));
				{
					FolderElement obj = EntryFolders;
					if (obj != null) { if(obj.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject(); obj.Validate(validation); }
				}
				validation.Start(am.bkh(-420745276));
				{
					CollectionSplitElement obj = EntrySplit;
					if(obj != null) obj.Validate(validation);
				}
			}
			catch (System.Exception e)
			{
				// An exception skips every entry after the one that threw and is reported against
				// this element.
				validation.ReportException(this, e);
			}
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}
		public override void ClearCache()
		{
			// Clearing all seven child caches makes the next getters fetch the children again.
			base.ClearCache();
			mEntrySchema = null;
			mEntrySort = null;
			mEntryNavigator = null;
			mEntryResources = null;
			mEntryColors = null;
			mEntryFolders = null;
			mEntrySplit = null;
		}
	}
}
