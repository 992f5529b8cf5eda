/*
 * Wraps a dictionary holding an array of groups, a configuration dictionary and an optional array
 * of further configurations. The group array and the configuration dictionary are required:
 * GetRequiredEntries lists their keys, and Validate reports each one when it is absent, then
 * validates whatever is present. All three entries go through wrappers that are built on first
 * read and cached, and ClearCache discards them. The arrays borrow this element's
 * ValidationContext only while their member loops run.
 */
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;

namespace WebAlvetor.ABCpdf13.Elements {
	public class OptionalContentPropertiesElement : Element {

		// //////////////////////////////////////////////////////////
		// Attribute interface
		// //////////////////////////////////////////////////////////

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<OptionalContentGroupElement> mEntryOCGs;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected OptionalContentConfigElement mEntryD;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<OptionalContentConfigElement> mEntryConfigs;

		// //////////////////////////////////////////////////////////
		// Constructors
		// //////////////////////////////////////////////////////////

		public OptionalContentPropertiesElement() {
		}
		public OptionalContentPropertiesElement(Atom atom, IndirectObject host): this() {
			if (!Assign(atom, host)) throw new System.ArgumentException(am.bkh(-420744256));
		}
		public OptionalContentPropertiesElement(IndirectObject obj): this() {
			if (!Assign(obj)) throw new System.ArgumentException(am.bkh(-420744436));
		}
		public OptionalContentPropertiesElement(Element relation, CreationOptions options = CreationOptions.Default): this() {
			// With Default neither branch runs, so Indirect keeps the value it had after the
			// parameterless constructor.
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}

		// //////////////////////////////////////////////////////////
		// Assignment and cloning
		// //////////////////////////////////////////////////////////			

		public override bool Assign(Atom atom, IndirectObject host) {
			return (base.Assign(atom, host) && this.Atom is DictAtom);
		}

		public override object Clone() {
			return Clone(this, Indirect);
		}

		// //////////////////////////////////////////////////////////
		// Content
		// //////////////////////////////////////////////////////////

		internal override void GetRequiredEntries(List<string> entries) {
			base.GetRequiredEntries(entries);
			// The two keys appended here are those behind EntryOCGs and EntryD, which Validate
			// reports when missing.
			entries.AddRange(new string[]{
				am.bkh(-420796465)
				,am.bkh(-420743909)
			});
		}

		public override PDFVersion GetEntryVersion(string entry) {
			// Each of the three keys maps to PDF10 when the base returns Unknown; any other key
			// stays Unknown.
			PDFVersion ret = base.GetEntryVersion(entry);
			if (ret != PDFVersion.Unknown) return ret;
			if (entry == am.bkh(-420796465)) return PDFVersion.PDF10;
			if (entry == am.bkh(-420743909)) return PDFVersion.PDF10;
			if (entry == am.bkh(-420796671)) return PDFVersion.PDF10;
			return ret;
		}

		// //////////////////////////////////////////////////////////
		// Validation
		// //////////////////////////////////////////////////////////

		public override void Validate(Validation validation) {
			try {
				if (!validation.Start(this)) return;
				base.Validate(validation);
				ValidationContext = validation;
				{  // Array of OCGs "OCGs".
					validation.Start(am.bkh(-420796465));
					ArrayElement<OptionalContentGroupElement> entElements = this.EntryOCGs;
					// A missing array is reported but does not stop validation: the next test is
					// false, and checking moves on to the configuration entry.
					if (entElements == null) validation.ReportMissingRequiredEntry();
					if (entElements != null) {
						int nLength = entElements.Count;
						try {
							// This is the same object as entElements, since the EntryOCGs getter
							// stores its result in this field before returning it.
							this.mEntryOCGs.ValidationContext = this.ValidationContext;
							for (int n = 0; n < nLength; ++n) {
								OptionalContentGroupElement entElement = entElements[n];
								if (entElement != null) {
									if (entElement != null) entElement.Validate(validation);
								}
							}
						} finally {
							this.mEntryOCGs.ValidationContext = null;
						}
					}
				}
				{  // Dictionary of OptionalContentConfigElement "D".
					validation.Start(am.bkh(-420743909));
					OptionalContentConfigElement entElement = this.EntryD;
					// Absence is reported, and a present configuration is validated with the same
					// Validation object.
					if (entElement == null) validation.ReportMissingRequiredEntry();
					if (entElement != null) entElement.Validate(validation);
				}
				{  // Array of OptionalContentConfigElement "Configs".
					validation.Start(am.bkh(-420796671));
					ArrayElement<OptionalContentConfigElement> entElements = this.EntryConfigs;
					// The configuration array is optional, so absence produces no report; present
					// members are validated in order, and null slots are skipped.
					if (entElements != null) {
						int nLength = entElements.Count;
						try {
							this.mEntryConfigs.ValidationContext = this.ValidationContext;
							for (int n = 0; n < nLength; ++n) {
								OptionalContentConfigElement entElement = entElements[n];
								if (entElement != null) {
									if (entElement != null) entElement.Validate(validation);
								}
							}
						} finally {
							// Cleared in the finally block so that an exception from a member's
							// Validate cannot leave the array holding this element's context.
							this.mEntryConfigs.ValidationContext = null;
						}
					}
				}
			} catch (System.Exception exc) {
				validation.ReportException(this, exc);
			} finally {
				ValidationContext = null;
				validation.Finish(this);
			}
		}

		// //////////////////////////////////////////////////////////
		// Typed entries
		// //////////////////////////////////////////////////////////

		public ArrayElement<OptionalContentGroupElement> EntryOCGs { // Required Array of OptionalContentGroupElement
			get {
				// This group array is built with flags true, false, false, unlike the membership
				// wrapper's false, true, true; the getter and setter here pass the same values.
				if (mEntryOCGs == null) mEntryOCGs = GetArrayElement<OptionalContentGroupElement>(am.bkh(-420796465), true, false, false, null);
				return mEntryOCGs;
			}
			set {
				mEntryOCGs = SetArrayElement<OptionalContentGroupElement>(am.bkh(-420796465), true, false, false, null, value);
			}
		}
		public OptionalContentConfigElement EntryD { // Required dictionary
			get {
				if (mEntryD == null) mEntryD = GetElement<OptionalContentConfigElement>(am.bkh(-420743909), false, null);
				return mEntryD;
			}
			set {
				mEntryD = SetElement<OptionalContentConfigElement>(am.bkh(-420743909), false, null, value);
			}
		}
		public ArrayElement<OptionalContentConfigElement> EntryConfigs {
			get {
				if (mEntryConfigs == null) mEntryConfigs = GetArrayElement<OptionalContentConfigElement>(am.bkh(-420796671), false, false, false, null);
				return mEntryConfigs;
			}
			set {
				mEntryConfigs = SetArrayElement<OptionalContentConfigElement>(am.bkh(-420796671), false, false, false, null, value);
			}
		}

		// //////////////////////////////////////////////////////////

		public override void ClearCache() {
			base.ClearCache();
			// Resetting all three fields makes the next read of each property rebuild its wrapper
			// from the dictionary.
			mEntryOCGs = null;
			mEntryD = null;
			mEntryConfigs = null;
		}
	}
}
