/*
 * Wraps a dictionary of eight optional sub-dictionaries. Each is exposed as a typed property that
 * builds its wrapper on first read and caches it in a matching field. No required keys are added,
 * so the class's own checks report no missing entry. Validate visits the eight entries in a fixed
 * order, calling validation.Start with each key and validating only the sub-dictionaries that are
 * present. ClearCache drops all eight cached wrappers, and the group element reaches this class
 * through its usage property.
 */
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;

namespace WebAlvetor.ABCpdf13.Elements {
	public class OptionalContentUsageElement : Element {

		// //////////////////////////////////////////////////////////
		// Attribute interface
		// //////////////////////////////////////////////////////////

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected OptionalContentUsageCreatorElement mEntryCreatorInfo;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected OptionalContentUsageLanguageElement mEntryLanguage;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected OptionalContentUsageExportElement mEntryExport;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected OptionalContentUsageZoomElement mEntryZoom;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected OptionalContentUsagePrintElement mEntryPrint;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected OptionalContentUsageViewElement mEntryView;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected OptionalContentUsageUserElement mEntryUser;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected OptionalContentUsagePageElement mEntryPageElement;

		// //////////////////////////////////////////////////////////
		// Constructors
		// //////////////////////////////////////////////////////////

		public OptionalContentUsageElement() {
		}
		public OptionalContentUsageElement(Atom atom, IndirectObject host): this() {
			if (!Assign(atom, host)) throw new System.ArgumentException(am.bkh(-420744256));
		}
		public OptionalContentUsageElement(IndirectObject obj): this() {
			if (!Assign(obj)) throw new System.ArgumentException(am.bkh(-420744436));
		}
		public OptionalContentUsageElement(Element relation, CreationOptions options = CreationOptions.Default): this() {
			// With Default neither flag is changed; relation must be non-null because its Host is
			// read.
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}

		// //////////////////////////////////////////////////////////
		// Assignment and cloning
		// //////////////////////////////////////////////////////////			

		public override bool Assign(Atom atom, IndirectObject host) {
			// Rejects any atom that is not a dictionary, which makes the adopting constructors
			// throw ArgumentException.
			return (base.Assign(atom, host) && this.Atom is DictAtom);
		}

		public override object Clone() {
			return Clone(this, Indirect);
		}

		// //////////////////////////////////////////////////////////
		// Content
		// //////////////////////////////////////////////////////////

		public override PDFVersion GetEntryVersion(string entry) {
			// Each of the eight sub-dictionary keys maps to PDF10 once the base returns Unknown.
			// Example: an unrecognised key fails all eight comparisons and returns ret, which is
			// still Unknown.
			PDFVersion ret = base.GetEntryVersion(entry);
			if (ret != PDFVersion.Unknown) return ret;
			if (entry == am.bkh(-420796557)) return PDFVersion.PDF10;
			if (entry == am.bkh(-420796585)) return PDFVersion.PDF10;
			if (entry == am.bkh(-420796602)) return PDFVersion.PDF10;
			if (entry == am.bkh(-420783949)) return PDFVersion.PDF10;
			if (entry == am.bkh(-420783963)) return PDFVersion.PDF10;
			if (entry == am.bkh(-420745245)) return PDFVersion.PDF10;
			if (entry == am.bkh(-420783954)) return PDFVersion.PDF10;
			if (entry == am.bkh(-420796575)) return PDFVersion.PDF10;
			return ret;
		}

		// //////////////////////////////////////////////////////////
		// Validation
		// //////////////////////////////////////////////////////////

		public override void Validate(Validation validation) {
			try {
				// A false Start skips each check, yet the finally block still clears
				// ValidationContext and calls Finish.
				if (!validation.Start(this)) return;
				base.Validate(validation);
				// Set only for the entry checks below, and cleared in the finally block whether
				// they finish or throw.
				ValidationContext = validation;
				{  // Dictionary "CreatorInfo".
					// Start is called with the key before the value is read, even when the entry
					// turns out to be absent.
					validation.Start(am.bkh(-420796557));
					OptionalContentUsageCreatorElement entElement = this.EntryCreatorInfo;
					// An absent sub-dictionary is not reported, because each entry in this
					// dictionary is optional.
					if (entElement != null) entElement.Validate(validation);
				}
				{  // Dictionary "Language".
					validation.Start(am.bkh(-420796585));
					OptionalContentUsageLanguageElement entElement = this.EntryLanguage;
					if (entElement != null) entElement.Validate(validation);
				}
				{  // Dictionary "Export".
					validation.Start(am.bkh(-420796602));
					OptionalContentUsageExportElement entElement = this.EntryExport;
					if (entElement != null) entElement.Validate(validation);
				}
				{  // Dictionary "Zoom".
					validation.Start(am.bkh(-420783949));
					OptionalContentUsageZoomElement entElement = this.EntryZoom;
					if (entElement != null) entElement.Validate(validation);
				}
				{  // Dictionary "Print".
					validation.Start(am.bkh(-420783963));
					OptionalContentUsagePrintElement entElement = this.EntryPrint;
					if (entElement != null) entElement.Validate(validation);
				}
				{  // Dictionary "View".
					validation.Start(am.bkh(-420745245));
					OptionalContentUsageViewElement entElement = this.EntryView;
					if (entElement != null) entElement.Validate(validation);
				}
				{  // Dictionary "User".
					validation.Start(am.bkh(-420783954));
					OptionalContentUsageUserElement entElement = this.EntryUser;
					if (entElement != null) entElement.Validate(validation);
				}
				{  // Dictionary "PageElement".
					validation.Start(am.bkh(-420796575));
					OptionalContentUsagePageElement entElement = this.EntryPageElement;
					if (entElement != null) entElement.Validate(validation);
				}
			} catch (System.Exception exc) {
				// An exception from any sub-dictionary stops the remaining checks and is reported
				// against this element rather than thrown on.
				validation.ReportException(this, exc);
			} finally {
				ValidationContext = null;
				validation.Finish(this);
			}
		}

		// //////////////////////////////////////////////////////////
		// Typed entries
		// //////////////////////////////////////////////////////////

		public OptionalContentUsageCreatorElement EntryCreatorInfo { // Optional dictionary containing information about the conforming product
			get {
				// GetElement is called only while the field is null; a null result leaves the
				// field null, so an absent entry is looked up again on each read.
				if (mEntryCreatorInfo == null) mEntryCreatorInfo = GetElement<OptionalContentUsageCreatorElement>(am.bkh(-420796557), false, null);
				return mEntryCreatorInfo;
			}
			set {
				// The setter caches whatever SetElement returns, not the passed value itself.
				mEntryCreatorInfo = SetElement<OptionalContentUsageCreatorElement>(am.bkh(-420796557), false, null, value);
			}
		}
		public OptionalContentUsageLanguageElement EntryLanguage { // Optional dictionary specifying the language of the optional content group
			get {
				if (mEntryLanguage == null) mEntryLanguage = GetElement<OptionalContentUsageLanguageElement>(am.bkh(-420796585), false, null);
				return mEntryLanguage;
			}
			set {
				mEntryLanguage = SetElement<OptionalContentUsageLanguageElement>(am.bkh(-420796585), false, null, value);
			}
		}
		public OptionalContentUsageExportElement EntryExport { // Optional dictionary specifying the intended audience for export of the contents
			get {
				if (mEntryExport == null) mEntryExport = GetElement<OptionalContentUsageExportElement>(am.bkh(-420796602), false, null);
				return mEntryExport;
			}
			set {
				mEntryExport = SetElement<OptionalContentUsageExportElement>(am.bkh(-420796602), false, null, value);
			}
		}
		public OptionalContentUsageZoomElement EntryZoom { // Optional dictionary specifying recommended zoom ranges based on the current magnification factor
			get {
				if (mEntryZoom == null) mEntryZoom = GetElement<OptionalContentUsageZoomElement>(am.bkh(-420783949), false, null);
				return mEntryZoom;
			}
			set {
				mEntryZoom = SetElement<OptionalContentUsageZoomElement>(am.bkh(-420783949), false, null, value);
			}
		}
		public OptionalContentUsagePrintElement EntryPrint { // Optional dictionary containing descriptive settings for printing content
			get {
				if (mEntryPrint == null) mEntryPrint = GetElement<OptionalContentUsagePrintElement>(am.bkh(-420783963), false, null);
				return mEntryPrint;
			}
			set {
				mEntryPrint = SetElement<OptionalContentUsagePrintElement>(am.bkh(-420783963), false, null, value);
			}
		}
		public OptionalContentUsageViewElement EntryView { // Optional dictionary containing descriptive settings for viewing content
			get {
				if (mEntryView == null) mEntryView = GetElement<OptionalContentUsageViewElement>(am.bkh(-420745245), false, null);
				return mEntryView;
			}
			set {
				mEntryView = SetElement<OptionalContentUsageViewElement>(am.bkh(-420745245), false, null, value);
			}
		}
		public OptionalContentUsageUserElement EntryUser { // Optional dictionary specifying the class of users that the associated optional content group is intended for
			get {
				if (mEntryUser == null) mEntryUser = GetElement<OptionalContentUsageUserElement>(am.bkh(-420783954), false, null);
				return mEntryUser;
			}
			set {
				mEntryUser = SetElement<OptionalContentUsageUserElement>(am.bkh(-420783954), false, null, value);
			}
		}
		public OptionalContentUsagePageElement EntryPageElement { // Optional dictionary containing descriptive settings for pagination
			get {
				// Follows the same lazy pattern as the other seven properties; this is the last
				// entry Validate visits.
				if (mEntryPageElement == null) mEntryPageElement = GetElement<OptionalContentUsagePageElement>(am.bkh(-420796575), false, null);
				return mEntryPageElement;
			}
			set {
				mEntryPageElement = SetElement<OptionalContentUsagePageElement>(am.bkh(-420796575), false, null, value);
			}
		}

		// //////////////////////////////////////////////////////////

		public override void ClearCache() {
			base.ClearCache();
			// All eight fields are reset here. A new cached property needs a line here too, or its
			// getter would keep returning the old wrapper after ClearCache.
			mEntryCreatorInfo = null;
			mEntryLanguage = null;
			mEntryExport = null;
			mEntryZoom = null;
			mEntryPrint = null;
			mEntryView = null;
			mEntryUser = null;
			mEntryPageElement = null;
		}
	}
}
