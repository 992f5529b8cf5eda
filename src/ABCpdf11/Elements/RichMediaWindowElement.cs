using System;
using System.Diagnostics;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;

namespace WebAlvetor.ABCpdf11.Elements {
	/// <summary>
	/// RichMediaWindowElement
	/// </summary>
	public class RichMediaWindowElement : Element {
	
		/// <summary>
		/// Create a RichMediaWindowElement.
		/// </summary>
		public RichMediaWindowElement() {
		}
		
		/// <summary>
		/// Create a RichMediaWindowElement.
		/// </summary>
		/// <param name="atom">Creation atom.</param>
		/// <param name="host">Creation host.</param>
		public RichMediaWindowElement(Atom atom, IndirectObject host) : this() {
			// Assign returns false when the atom cannot back this element, and construction then
			// fails instead of leaving a half-bound element.
			if (!Assign(atom, host)) {
				throw new ArgumentException(am.bkh(-420744256));
			}

		}
		
		/// <summary>
		/// Create a RichMediaWindowElement.
		/// </summary>
		/// <param name="obj">Creation object.</param>
		public RichMediaWindowElement(IndirectObject obj) : this() {
			if (!Assign(obj)) {
				throw new ArgumentException(am.bkh(-420744436));
			}
		} 
		
		/// <summary>
		/// Create a RichMediaWindowElement.
		/// </summary>
		/// <param name="relation">The relation for the new element.</param>
		/// <param name="options">Creation options.</param>
		public RichMediaWindowElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
			// Only the Indirect and Direct options override the class default; any other value,
			// including Default, keeps whatever the parameterless constructor set.
			if (options == CreationOptions.Indirect) {
				Indirect = true;
			}
			if (options == CreationOptions.Direct) {
				Indirect = false;
			}
			// The new element is created in the same host document as the relation, so links
			// between the two stay within one document.
			Create(relation.Host);
		}
		
		/// <summary>
		/// Assign this element.
		/// </summary>
		/// <param name="atom">Assignment atom.</param>
		/// <param name="host">Assignment host.</param>
		/// <returns>A <see cref="System.Boolean"/></returns>
		public override bool Assign(Atom atom, IndirectObject host) {
			// An atom that is not a dictionary is rejected even when the base assignment succeeds,
			// because every entry here is read by key.
			return base.Assign(atom, host) && Atom is DictAtom;
		}
		
		/// <summary>
		/// Clone this element (deep copy exluding indirect element references)
		/// </summary>
		/// <returns>A clone of the element</returns>
		public override object Clone() {
			return Clone<RichMediaWindowElement>(this, Indirect);
		}
		
		/// <summary>
		/// Find the PDF version that an entry was first defined in.
		/// </summary>
		/// <param name="entry">Entry name.</param>
		/// <returns>A <see cref="PDFVersion"/> enumeration value indicating PDF version.</returns>
		public override PDFVersion GetEntryVersion(string entry) {
			// Entries known to the base class keep the base answer; this table is consulted only
			// when the base reports Unknown.
			PDFVersion version = base.GetEntryVersion(entry);
			if (version != PDFVersion.Unknown) {
				return version;
			}
			if (entry == am.bkh(-420760090)) {
				version = PDFVersion.PDF17Extension3;
			}
			else if (entry == am.bkh(-420763248)) {
				version = PDFVersion.PDF17Extension3;
			}
			else if (entry == am.bkh(-420763252)) {
				version = PDFVersion.PDF17Extension3;
			}
			else if (entry == am.bkh(-420749057)) {
				version = PDFVersion.PDF17Extension3;
			}
			// A name not listed here is still returned as Unknown.
			return version;
		}
		
		/// <summary>
		/// Validate this element.
		/// </summary>
		/// <param name="validation">The validation context.</param>
		public override void Validate(Validation validation) {
			try {
				// Start returns false when this element should not be checked again, which stops
				// endless recursion through cyclic references.
				if (!validation.Start(this)) {
					return;
				}
				base.Validate(validation);
				// Set only after the base validation, because the base clears its own context in
				// its finally block.
				ValidationContext = validation;
				validation.Start(am.bkh(-420760090));

				string Type = EntryType;
				// A missing Type is allowed; only a present value other than the expected name is
				// reported.
				if (!(Type == am.bkh(-420793864)) && Type != null) {
					validation.ReportIncorrectEntryValue(Type);
				}
				validation.Start(am.bkh(-420763248));

				RichMediaDimensionsElement EntryW = EntryWidth;
				if (EntryW != null) {
					EntryW.Validate(validation);
				}
				validation.Start(am.bkh(-420763252));

				RichMediaDimensionsElement EntryH = EntryHeight;
				if (EntryH != null) {
					EntryH.Validate(validation);
				}
				validation.Start(am.bkh(-420749057));

				RichMediaPositionElement EntryP = EntryPosition;
				if (EntryP != null) {
					EntryP.Validate(validation);
				}
			} catch (Exception e) {
				validation.ReportException(this, e);
			} finally {
				// Cleared on every path, including early return and exceptions, so no later access
				// runs with a stale context.
				ValidationContext = null;
				validation.Finish(this);
			}
		}
		
		/// <summary>
		/// Get set the Type entry
		/// </summary>
		public string EntryType {
			get { 
				return GetName(am.bkh(-420760090));
			}
			set { 
				SetName(am.bkh(-420760090), value);
			}
		}
		
		/// <summary>
		/// Get set the width entry
		/// </summary>
		public RichMediaDimensionsElement EntryWidth {
			get {
				// The linked object is resolved once and cached; ClearCache must be called if the
				// underlying dictionary changes elsewhere.
				if (mEntryWidth == null) {
					mEntryWidth = GetElement<RichMediaDimensionsElement>(am.bkh(-420763248), false, null);
				}
				return mEntryWidth;
			}
			set { 
				// The setter stores whatever SetElement returns, so the cache reflects the element
				// actually written rather than the argument.
				mEntryWidth = SetElement<RichMediaDimensionsElement>(am.bkh(-420763248), false, null, value);
			}
		}
		/// <summary>
		/// Get set the height entry
		/// </summary>
		public RichMediaDimensionsElement EntryHeight {
			get {
				if (mEntryHeight == null) {
					mEntryHeight = GetElement<RichMediaDimensionsElement>(am.bkh(-420763252), false, null);
				}
				return mEntryHeight;
			}
			set { 
				mEntryHeight = SetElement<RichMediaDimensionsElement>(am.bkh(-420763252), false, null, value);
			}
		}
		/// <summary>
		/// Get set the position entry
		/// </summary>
		public RichMediaPositionElement EntryPosition {
			get {
				if (mEntryPosition == null) {
					mEntryPosition = GetElement<RichMediaPositionElement>(am.bkh(-420749057), false, null);
				}
				return mEntryPosition;
			}
			set { 
				mEntryPosition = SetElement<RichMediaPositionElement>(am.bkh(-420749057), false, null, value);
			}
		}
		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
		protected RichMediaDimensionsElement mEntryWidth;
		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
		protected RichMediaDimensionsElement mEntryHeight;
		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
		protected RichMediaPositionElement mEntryPosition;
		/// <summary>
		/// Clear any cached object references held by this element.
		/// </summary>
		public override void ClearCache() {
			// Clear the base caches first, then this class's cached links, so the next property
			// read goes back to the dictionary.
			base.ClearCache();
			mEntryWidth = null;
			mEntryHeight = null;
			mEntryPosition = null;
		}
		
	}
}
