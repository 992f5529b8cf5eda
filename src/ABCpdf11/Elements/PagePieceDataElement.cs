/*
 * Wraps two kinds of PDF dictionary as typed elements. The first is a page-piece data dictionary
 * with a required LastModified string and an optional Private object. The second is a page-tree
 * node with Type, Parent, Kids and Count, plus optional Resources, MediaBox, CropBox and Rotate.
 * Each class accepts only a dictionary atom in Assign, lists its required keys and the lowest PDF
 * version for each key, and validates its keys in a fixed order between validation.Start and
 * validation.Finish. Object-valued entries are read lazily into protected fields, and ClearCache
 * resets those fields so the next read goes back to the dictionary.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;

namespace WebAlvetor.ABCpdf11.Elements
{
    /// <summary>
    /// Describes &lt;&lt;/LastModified&gt; ... &lt;/Private&gt; ...&gt;&gt;.
	/// </summary>
	public class PagePieceDataElement : Element
	{
		#region Attributes

		/// <summary>
		/// Cached result of EntryPrivate. It stays null until the first successful read and is
		/// reset by ClearCache. A null lookup is not remembered, so each get retries until a value
		/// is found.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Element mEntryPrivate = null;

		#endregion Attributes

		#region Constructors

		public PagePieceDataElement()
			: base() {
		}
		/// <summary>
		/// Wraps an existing atom and throws ArgumentException when Assign rejects it, for example
		/// when the atom is an array rather than a dictionary.
		/// </summary>
		public PagePieceDataElement(Atom atom, IndirectObject host)
			: this() {
			if (!this.Assign(atom, host)) {
				throw new ArgumentException(LText.asT_atom_does_not_match_element_constructor);
			}
		}
		/// <summary>
		/// Wraps an indirect object and throws when the inherited Assign(IndirectObject) reports a
		/// mismatch.
		/// </summary>
		public PagePieceDataElement(IndirectObject obj)
			: this() {
			if (!this.Assign(obj)) {
				throw new ArgumentException(LText.asT_object_does_not_match_element_constructor);
			}
		}
		/// <summary>
		/// Creates a new dictionary in the same host as relation. Indirect and Direct force the
		/// Indirect flag before Create runs, and Default leaves whatever the base constructor set.
		/// A null relation fails when relation.Host is read.
		/// </summary>
		public PagePieceDataElement(Element relation, CreationOptions options = CreationOptions.Default)
			: this() {
			if (options == CreationOptions.Indirect) {
                this.Indirect = true;
			}
			if (options == CreationOptions.Direct) {
                this.Indirect = false;
			}
			this.Create(relation.Host);
		}
		#endregion Constructors

		#region Assign

		/// <summary>
		/// The base must accept the atom first. Because &amp;&amp; short-circuits, the dictionary
		/// test runs only after the base has assigned Atom.
		/// </summary>
		public override bool Assign(Atom atom, IndirectObject host) {
			return base.Assign(atom, host)
				&& this.Atom is DictAtom;
		}

		#endregion Assign

		#region Clone

		/// <summary>
		/// Copies this element, keeping it indirect or direct as the source is.
		/// </summary>
		public override Object Clone() {
			return Clone<PagePieceDataElement>(this, this.Indirect);
		}

		#endregion Clone

		#region GetRequiredEntries

		/// <summary>
		/// Appends LastModified to the names already collected by the base classes. Private is
		/// optional, so it is not listed.
		/// </summary>
		internal override void GetRequiredEntries(List<String> entries)
		{
			base.GetRequiredEntries(entries);

			entries.AddRange(new string[]
			{
                LText.PagePieceDataElement_EntryLastModified,
			});
		}

		#endregion GetRequiredEntries

		#region GetEntryVersion

		/// <summary>
		/// Base rules win, so any answer other than AnyVersion is returned unchanged. Otherwise
		/// LastModified and Private map to PDF10, and any other key stays AnyVersion.
		/// </summary>
		public override PDFVersion GetEntryVersion(String entry)
		{
			PDFVersion version = base.GetEntryVersion(entry);
			if (version != PDFVersion.AnyVersion) {
				return version;
			}
			switch (entry) {
                case LText.PagePieceDataElement_EntryLastModified:
                case LText.PagePieceDataElement_EntryPrivate:
                version = PDFVersion.PDF10;
                break;
            }
			return version;
		}

		#endregion GetEntryVersion

		#region Validation

		/// <summary>
		/// When Start refuses, the early return still passes through finally, so Finish is called
		/// after every Start(this). ValidationContext is set only after base validation and is
		/// cleared in finally, so it is non-null only while this method runs.
		/// </summary>
		public override void Validate(Validation validation) {
			try {
				if (!validation.Start(this)) {
					return;
				}
				base.Validate(validation);
				this.ValidationContext = validation;
				validation.Start(LText.PagePieceDataElement_EntryLastModified);
				if (this.EntryLastModified == null) {
					validation.ReportMissingRequiredEntry();
				}
				// Private has no fixed element type, so it gets no deeper validation. It is only
				// passed by its reference to Seen on the current context.
				validation.Start(LText.PagePieceDataElement_EntryPrivate);
				var entryPrivate = this.EntryPrivate;
				if (entryPrivate != null && this.ValidationContext != null)
				{
                    this.ValidationContext.Seen(entryPrivate.Ref);
                }
            }
			catch (Exception ex) {
				validation.ReportException(this, ex);
			}
			finally {
				this.ValidationContext = null;
				validation.Finish(this);
			}
		}

		#endregion Validation

		#region Entry Accessors
		public String EntryLastModified
		{
			get {
				return this.GetString(LText.PagePieceDataElement_EntryLastModified);
			}
			set {
				this.SetString(LText.PagePieceDataElement_EntryLastModified, value);
			}
		}

		/// <summary>
		/// Reads Private lazily as a plain Element. The setter stores whatever SetElement returns,
		/// so the cache holds the object that was written.
		/// </summary>
		public Element EntryPrivate
		{
			get {
				if ((this.mEntryPrivate == null))
				{
					this.mEntryPrivate = this.GetElement<Element>(LText.PagePieceDataElement_EntryPrivate);
				}
				return this.mEntryPrivate;
			}
			set {
				this.mEntryPrivate = this.SetElement<Element>(LText.PagePieceDataElement_EntryPrivate, false, null, value);
			}
		}
		#endregion

		#region ClearCache
		/// <summary>
		/// Drops the cached Private element after the base ClearCache, so the next get reads the
		/// dictionary again.
		/// </summary>
		public override void ClearCache() {
			base.ClearCache();
            this.mEntryPrivate = null;
        }

        #endregion
	}
}

namespace WebAlvetor.ABCpdf11.Elements
{
	/// <summary>
	/// Describes &lt;&lt;/Type /Pages&gt; ... &lt;/Parent&gt; ...&gt;&gt;.
	/// </summary>
	public class PageTreeNodeElement : Element
	{
		#region Attributes

		/// <summary>
		/// Lazily loaded entry objects. Each is filled on its first non-null get, replaced by its
		/// setter, and set back to null by ClearCache.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected PageTreeNodeElement mEntryParent = null;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<Element> mEntryKids = null;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ResourceElement mEntryResources = null;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected RectangleElement mEntryMediaBox = null;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected RectangleElement mEntryCropBox = null;

		#endregion Attributes

		#region Constructors

		/// <summary>
		/// Page-tree nodes default to indirect. The relation constructor can still switch a node to
		/// direct.
		/// </summary>
		public PageTreeNodeElement()
			: base() {
			Indirect = true;
		}
		public PageTreeNodeElement(Atom atom, IndirectObject host)
			: this() {
			if (!this.Assign(atom, host)) {
				throw new ArgumentException(LText.asT_atom_does_not_match_element_constructor);
			}
		}
		public PageTreeNodeElement(IndirectObject obj)
			: this() {
			if (!this.Assign(obj)) {
				throw new ArgumentException(LText.asT_object_does_not_match_element_constructor);
			}
		}
		/// <summary>
		/// With Default, the node stays indirect as the parameterless constructor set it. Create
		/// then places it in the host of relation.
		/// </summary>
		public PageTreeNodeElement(Element relation, CreationOptions options = CreationOptions.Default)
			: this() {
			if (options == CreationOptions.Indirect) {
                this.Indirect = true;
			}
			if (options == CreationOptions.Direct) {
                this.Indirect = false;
			}
			this.Create(relation.Host);
		}
		#endregion Constructors

		#region Assign

		public override bool Assign(Atom atom, IndirectObject host)
		{
			return base.Assign(atom, host)
				&& this.Atom is DictAtom;
		}

		#endregion Assign

		#region Clone

		public override Object Clone() {
			return Clone<PageTreeNodeElement>(this, Indirect);
		}

		#endregion Clone

		#region GetRequiredEntries

		/// <summary>
		/// Type, Parent, Kids and Count are listed here. Validate reports an absent value only for
		/// Type, Kids and Count, and accepts an absent Parent.
		/// </summary>
		internal override void GetRequiredEntries(List<String> entries)
		{
			base.GetRequiredEntries(entries);

			entries.AddRange(new string[]
			{
                LText.PageTreeNodeElement_EntryType,
                LText.PageTreeNodeElement_EntryParent,
                LText.PageTreeNodeElement_EntryKids,
                LText.PageTreeNodeElement_EntryCount
			});
		}

		#endregion GetRequiredEntries

		#region GetEntryVersion

		/// <summary>
		/// When the base leaves AnyVersion, each of the eight known keys maps to PDF10. Unknown
		/// keys stay AnyVersion.
		/// </summary>
		public override PDFVersion GetEntryVersion(String entry)
		{
			PDFVersion version = base.GetEntryVersion(entry);
			if (version != PDFVersion.AnyVersion) {
				return version;
			}
			switch (entry) {
                case LText.PageTreeNodeElement_EntryType:
                case LText.PageTreeNodeElement_EntryParent:
                case LText.PageTreeNodeElement_EntryKids:
                case LText.PageTreeNodeElement_EntryCount:
                case LText.PageTreeNodeElement_EntryResources:
                case LText.PageTreeNodeElement_EntryMediaBox:
                case LText.PageTreeNodeElement_EntryCropBox:
                case LText.PageTreeNodeElement_EntryRotate:
                version = PDFVersion.PDF10;
                break;
			}
			return version;
		}

		#endregion GetEntryVersion

		#region Validation

		/// <summary>
		/// Walks the keys in a fixed order and calls Start with each key name before checking it,
		/// so each report follows the Start for its own key.
		/// </summary>
		public override void Validate(Validation validation) {
			try {
				if (!validation.Start(this)) {
					return;
				}
				base.Validate(validation);
				this.ValidationContext = validation;
				validation.Start(LText.PageTreeNodeElement_EntryType);
				var entryType = this.EntryType;
				if (entryType == null) {
					validation.ReportMissingRequiredEntry();
				}
				// Example: /Type /Page is reported as an incorrect value "Page". A missing Type is
				// reported only once, above, because null is excluded here.
				if (entryType != LText.PageTreeNodeElement_ValuePages
					&& entryType != null
				) {
					validation.ReportIncorrectEntryValue(entryType);
				}
				validation.Start(LText.PageTreeNodeElement_EntryParent);
				var entryParent = this.EntryParent;
				// The parent must be indirect, so a null Ref is reported through
				// ValidationContext. The parent is then validated as well. If its Kids include
				// this node, the walk ends only because validation.Start returns false for a node
				// already started.
				if (entryParent != null) {
					if ((entryParent.Ref == null) && (ValidationContext != null)) {
						ValidationContext.ReportNotIndirectObject();
					}
					entryParent.Validate(validation);
				}
				validation.Start(LText.PageTreeNodeElement_EntryKids);
				var entryKids = this.EntryKids;
				if (entryKids == null) {
					validation.ReportMissingRequiredEntry();
				}
				if (entryKids != null) {
					// entryKids came from the getter, which returns mEntryKids, so setting the
					// context on the field sets it on the same array. The finally block clears it
					// even if a kid throws.
					int count = entryKids.Count;
					try {
						mEntryKids.ValidationContext = this.ValidationContext;
						for (int i = 0; i < count; i++) {
							var entryKidsItem = entryKids[i];
							// Null items are skipped. Each other item is validated as whatever the
							// page-or-node factory built for it.
							if (entryKidsItem != null) {
								entryKidsItem.Validate(validation);
							}
						}
					}
					finally {
						mEntryKids.ValidationContext = null;
					}
				}
				validation.Start(LText.PageTreeNodeElement_EntryCount);
				if (this.EntryCount == null) {
					validation.ReportMissingRequiredEntry();
				}
				validation.Start(LText.PageTreeNodeElement_EntryResources);
				var entryResources = this.EntryResources;
				if (entryResources != null) {
					entryResources.Validate(validation);
				}
				validation.Start(LText.PageTreeNodeElement_EntryMediaBox);
				var entryMediaBox = this.EntryMediaBox;
				if (entryMediaBox != null) {
					entryMediaBox.Validate(validation);
				}
				validation.Start(LText.PageTreeNodeElement_EntryCropBox);
				var entryCropBox = this.EntryCropBox;
				if (entryCropBox != null) {
					entryCropBox.Validate(validation);
				}
				validation.Start(LText.PageTreeNodeElement_EntryRotate);
				// Rotate is only read, and nothing is reported about its value. If the read
				// throws, the catch below passes the exception to ReportException.
				var entryRotate = this.EntryRotate;
			}
			catch (Exception ex) {
				validation.ReportException(this, ex);
			}
			finally {
				this.ValidationContext = null;
				validation.Finish(this);
			}
		}

		#endregion Validation

		#region Entry Accessors
		public String EntryType
		{
			get {
				return this.GetName(LText.PageTreeNodeElement_EntryType);
			}
			set {
				this.SetName(LText.PageTreeNodeElement_EntryType, value);
			}
		}

		/// <summary>
		/// The cached parent is itself a PageTreeNodeElement, so reading EntryParent on it climbs
		/// the tree one dictionary at a time.
		/// </summary>
		public PageTreeNodeElement EntryParent
		{
			get {
				if ((this.mEntryParent == null))
				{
					this.mEntryParent = this.GetElement<PageTreeNodeElement>(LText.PageTreeNodeElement_EntryParent, true);
				}
				return this.mEntryParent;
			}
			set {
                this.mEntryParent = this.SetElement<PageTreeNodeElement>(LText.PageTreeNodeElement_EntryParent, true, null, value);
			}
		}

		/// <summary>
		/// Items are built by PageOrPageNodeFactory, so each item is either a page or another node.
		/// Reading and writing pass the same required, nulls and nullref flags.
		/// </summary>
		public ArrayElement<Element> EntryKids
		{
			get {
				if ((this.mEntryKids == null))
				{
                    this.mEntryKids = this.GetArrayElement<Element>(
						LText.PageTreeNodeElement_EntryKids,
						required: true,
						nulls: false,
						nullref: false,
                        ElementFactories.PageOrPageNodeFactory);
                }
                return this.mEntryKids;
			}
			set {
                this.mEntryKids = this.SetArrayElement(
					LText.PageTreeNodeElement_EntryKids, 
					required: true, 
					nulls: false,
					nullref: false,
                    ElementFactories.PageOrPageNodeFactory,
					value);
			}
		}

		/// <summary>
		/// Count is read as an integer, and Validate treats null here as a missing required entry.
		/// </summary>
		public int? EntryCount
		{
			get {
				return this.GetNum(LText.PageTreeNodeElement_EntryCount);
			}
			set {
				this.SetNum(LText.PageTreeNodeElement_EntryCount, value);
			}
		}

		public ResourceElement EntryResources
		{
			get {
				if ((this.mEntryResources == null))
				{
					this.mEntryResources = this.GetElement<ResourceElement>(LText.PageTreeNodeElement_EntryResources);
				}
				return this.mEntryResources;
			}
			set {
				this.mEntryResources = this.SetElement<ResourceElement>(LText.PageTreeNodeElement_EntryResources, false, null, value);
			}
		}

		public RectangleElement EntryMediaBox
		{
			get {
				if ((this.mEntryMediaBox == null))
				{
					this.mEntryMediaBox = this.GetElement<RectangleElement>(LText.PageTreeNodeElement_EntryMediaBox);
				}
				return this.mEntryMediaBox;
			}
			set {
				this.mEntryMediaBox = this.SetElement<RectangleElement>(LText.PageTreeNodeElement_EntryMediaBox, false, null, value);
			}
		}

		public RectangleElement EntryCropBox
		{
			get {
				if ((this.mEntryCropBox == null))
				{
					this.mEntryCropBox = this.GetElement<RectangleElement>(LText.PageTreeNodeElement_EntryCropBox);
				}
				return this.mEntryCropBox;
			}
			set {
				this.mEntryCropBox = this.SetElement<RectangleElement>(LText.PageTreeNodeElement_EntryCropBox, false, null, value);
			}
		}

		public int? EntryRotate
		{
			get {
				return this.GetNum(LText.PageTreeNodeElement_EntryRotate);
			}
			set {
				this.SetNum(LText.PageTreeNodeElement_EntryRotate, value);
			}
		}
		#endregion

		#region ClearCache
		/// <summary>
		/// Resets all five cached entry objects after the base ClearCache. Type, Count and Rotate
		/// have no cache and are read from the dictionary on each access.
		/// </summary>
		public override void ClearCache() {
			base.ClearCache();
			this.mEntryParent = null;
			this.mEntryKids = null;
            this.mEntryResources = null;
            this.mEntryMediaBox = null;
            this.mEntryCropBox = null;
        }

        #endregion
	}
}
