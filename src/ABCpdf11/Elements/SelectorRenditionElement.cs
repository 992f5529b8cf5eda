using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;

namespace WebAlvetor.ABCpdf11.Elements {

	/// <summary>
	/// SelectorRenditionElement
	/// </summary>
	public class SelectorRenditionElement : RenditionElement {
	
		/// <summary>
		/// Create a SelectorRenditionElement.
		/// </summary>
		public SelectorRenditionElement() {
		}
		
		/// <summary>
		/// Create a SelectorRenditionElement.
		/// </summary>
		/// <param name="atom">Creation atom.</param>
		/// <param name="host">Creation host.</param>
		public SelectorRenditionElement(Atom atom, IndirectObject host) : this() {
			if (!Assign(atom, host)) {
				throw new ArgumentException(am.bkh(-420744256));
			}

		}
		
		/// <summary>
		/// Create a SelectorRenditionElement.
		/// </summary>
		/// <param name="obj">Creation object.</param>
		public SelectorRenditionElement(IndirectObject obj) : this() {
			if (!Assign(obj)) {
				throw new ArgumentException(am.bkh(-420744436));
			}
		} 
		
		/// <summary>
		/// Create a SelectorRenditionElement.
		/// </summary>
		/// <param name="relation">The relation for the new element.</param>
		/// <param name="options">Creation options.</param>
		public SelectorRenditionElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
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
			return Clone<SelectorRenditionElement>(this, Indirect);
		}
		
		/// <summary>
		/// Get Required Entries
		/// </summary>
		/// <param name="entries">The list to add the required entry names to.</param>
		internal override void GetRequiredEntries(List<string> entries) {
			base.GetRequiredEntries(entries);
			// Both entries are required for this rendition; Validate reports each one separately
			// when it is absent.
			entries.AddRange(new string[] {am.bkh(-420750033), am.bkh(-420750981),});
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
			if (entry == am.bkh(-420760090)) {
				version = PDFVersion.PDF10;
			}
			else if (entry == am.bkh(-420750033)) {
				version = PDFVersion.PDF10;
			}
			else if (entry == am.bkh(-420750981)) {
				version = PDFVersion.PDF10;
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
				validation.Start(am.bkh(-420760090));

				string Type = EntryType;
				if (!(Type == am.bkh(-420744114)) && Type != null) {
					validation.ReportIncorrectEntryValue(Type);
				}
				validation.Start(am.bkh(-420750033));

				string S = EntryS;
				if (S == null) {
					validation.ReportMissingRequiredEntry();
				}
				// S must be present and hold exactly the expected name; null is reported above,
				// not here.
				if (!(S == am.bkh(-420793167)) && S != null) {
					validation.ReportIncorrectEntryValue(S);
				}
				validation.Start(am.bkh(-420750981));

				ArrayElement<RenditionElement> renditions = EntryR;
				if (renditions == null) {
					validation.ReportMissingRequiredEntry();
				}
				if (renditions != null) {
					// The count is read once before the loop, so children added during validation
					// are not visited.
					int count = renditions.Count;
					try {
						// Read through the property above, so the cached field is non-null here;
						// the array shares this context while its children are checked.
						mEntryR.ValidationContext = ValidationContext;
						for (int i = 0; i < count; ++i) {
							RenditionElement child = renditions[i];
							// Null slots, such as entries that cannot be resolved, are skipped
							// rather than reported.
							if (child != null) {
								child.Validate(validation);
							}
						}
					}
					finally {
						mEntryR.ValidationContext = null;
					}
				}
			} catch (Exception e) {
				validation.ReportException(this, e);
			} finally {
				ValidationContext = null;
				validation.Finish(this);
			}
		}
		
		/// <summary>
		/// Get set the R entry
		/// </summary>
		public ArrayElement<RenditionElement> EntryR {
			get {
				if (mEntryR == null) {
					// Members are built by the autodetect factory, so each slot may hold a
					// different rendition subclass.
					mEntryR = GetArrayElement<RenditionElement>(am.bkh(-420750981), false, false, false, ElementFactories.AutodetectFactory);
				}
				return mEntryR;
			}
			set { 
				mEntryR = SetArrayElement<RenditionElement>(am.bkh(-420750981), false, false, false, ElementFactories.AutodetectFactory, value);
			}
		}
		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
		protected ArrayElement<RenditionElement> mEntryR;
		/// <summary>
		/// Clear any cached object references held by this element.
		/// </summary>
		public override void ClearCache() {
			base.ClearCache();
			mEntryR = null;
		}
		
	}
}
