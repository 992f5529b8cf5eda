using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;

namespace WebAlvetor.ABCpdf11.Elements {

	/// <summary>
	/// ScreenAnnotationElement
	/// </summary>
	public class ScreenAnnotationElement : AnnotationElement {
	
		/// <summary>
		/// Create a ScreenAnnotationElement.
		/// </summary>
		public ScreenAnnotationElement() {
			// Screen annotations default to indirect objects unless the Direct option is passed.
			Indirect = true;
		}
		
		/// <summary>
		/// Create a ScreenAnnotationElement.
		/// </summary>
		/// <param name="atom">Creation atom.</param>
		/// <param name="host">Creation host.</param>
		public ScreenAnnotationElement(Atom atom, IndirectObject host) : this() {
			if (!Assign(atom, host)) {
				throw new ArgumentException(am.bkh(-420744256));
			}

		}
		
		/// <summary>
		/// Create a ScreenAnnotationElement.
		/// </summary>
		/// <param name="obj">Creation object.</param>
		public ScreenAnnotationElement(IndirectObject obj) : this() {
			if (!Assign(obj)) {
				throw new ArgumentException(am.bkh(-420744436));
			}
		} 
		
		/// <summary>
		/// Create a ScreenAnnotationElement.
		/// </summary>
		/// <param name="relation">The relation for the new element.</param>
		/// <param name="options">Creation options.</param>
		public ScreenAnnotationElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
			if (options == CreationOptions.Indirect) {
				Indirect = true;
			}
			if (options == CreationOptions.Direct) {
				Indirect = false;
			}
			Create(relation.Host);
		}
		
		/// <summary>
		/// Clone this element (deep copy exluding indirect element references)
		/// </summary>
		/// <returns>A clone of the element</returns>
		public override object Clone() {
			return Clone<ScreenAnnotationElement>(this, Indirect);
		}
		
		/// <summary>
		/// Get Required Entries
		/// </summary>
		/// <param name="entries">The list to add the required entry names to.</param>
		internal override void GetRequiredEntries(List<string> entries) {
			base.GetRequiredEntries(entries);
			entries.AddRange(new string[] {am.bkh(-420772616),});
		}
		
		/// <summary>
		/// Find the PDF version that an entry was first defined in.
		/// </summary>
		/// <param name="entry">Entry name.</param>
		/// <returns>A <see cref="PDFVersion"/> enumeration value indicating PDF version.</returns>
		public override PDFVersion GetEntryVersion(string entry) {
			PDFVersion version = base.GetEntryVersion(entry);
			if (version != PDFVersion.Unknown) {
				return version;
			}
			if (entry == am.bkh(-420772616)) {
				version = PDFVersion.PDF10;
			}
			else if (entry == am.bkh(-420746848)) {
				version = PDFVersion.PDF10;
			}
			else if (entry == am.bkh(-420785959)) {
				version = PDFVersion.PDF10;
			}
			else if (entry == am.bkh(-420750951)) {
				version = PDFVersion.PDF11;
			}
			else if (entry == am.bkh(-420746463)) {
				version = PDFVersion.PDF12;
			}
			return version;
		}
		
		/// <summary>
		/// Validate this element.
		/// </summary>
		/// <param name="validation">The validation context.</param>
		public override void Validate(Validation validation) {
			try {
				if (!validation.Start(this)) {
					return;
				}
				base.Validate(validation);
				ValidationContext = validation;
				validation.Start(am.bkh(-420772616));

				string Subtype = EntrySubtype;
				if (Subtype == null) {
					validation.ReportMissingRequiredEntry();
				}
				// Any subtype other than the expected name is reported, even though the element
				// was already bound to this class.
				if (!(Subtype == am.bkh(-420743447)) && Subtype != null) {
					validation.ReportIncorrectEntryValue(Subtype);
				}
				validation.Start(am.bkh(-420746848));

				// T is read as a string without checks; a lookup failure reaches the catch block.
				string T = EntryT;
				validation.Start(am.bkh(-420785959));

				AppearanceCharacteristicsElement characteristics = EntryMK;
				if (characteristics != null) {
					characteristics.Validate(validation);
				}
				validation.Start(am.bkh(-420750951));

				ActionElement action = EntryA;
				if (action != null) {
					action.Validate(validation);
				}
				validation.Start(am.bkh(-420746463));

				AnnotationAdditionalActionsElement additionalActions = EntryAA;
				if (additionalActions != null) {
					additionalActions.Validate(validation);
				}
			} catch (Exception e) {
				validation.ReportException(this, e);
			} finally {
				ValidationContext = null;
				validation.Finish(this);
			}
		}
		
		/// <summary>
		/// Get set the T entry
		/// </summary>
		public string EntryT {
			get { 
				return GetString(am.bkh(-420746848));
			}
			set { 
				SetString(am.bkh(-420746848), value);
			}
		}
		
		/// <summary>
		/// Get set the MK entry
		/// </summary>
		public AppearanceCharacteristicsElement EntryMK {
			get {
				if (mEntryMK == null) {
					mEntryMK = GetElement<AppearanceCharacteristicsElement>(am.bkh(-420785959), false, null);
				}
				return mEntryMK;
			}
			set { 
				mEntryMK = SetElement<AppearanceCharacteristicsElement>(am.bkh(-420785959), false, null, value);
			}
		}
		/// <summary>
		/// Get set the A entry
		/// </summary>
		public ActionElement EntryA {
			get {
				if (mEntryA == null) {
					// The autodetect factory picks the concrete action class from the stored
					// dictionary, so the cached value may be a subclass of ActionElement.
					mEntryA = GetElement<ActionElement>(am.bkh(-420750951), false, ElementFactories.AutodetectFactory);
				}
				return mEntryA;
			}
			set { 
				mEntryA = SetElement<ActionElement>(am.bkh(-420750951), false, ElementFactories.AutodetectFactory, value);
			}
		}
		/// <summary>
		/// Get set the AA entry
		/// </summary>
		public AnnotationAdditionalActionsElement EntryAA {
			get {
				if (mEntryAA == null) {
					mEntryAA = GetElement<AnnotationAdditionalActionsElement>(am.bkh(-420746463), false, null);
				}
				return mEntryAA;
			}
			set { 
				mEntryAA = SetElement<AnnotationAdditionalActionsElement>(am.bkh(-420746463), false, null, value);
			}
		}
		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
		protected AppearanceCharacteristicsElement mEntryMK;
		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
		protected ActionElement mEntryA;
		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
		protected AnnotationAdditionalActionsElement mEntryAA;
		/// <summary>
		/// Clear any cached object references held by this element.
		/// </summary>
		public override void ClearCache() {
			// All three cached links are dropped together so no stale element survives a change to
			// the dictionary.
			base.ClearCache();
			mEntryMK = null;
			mEntryA = null;
			mEntryAA = null;
		}
		
	}
}
