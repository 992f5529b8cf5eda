using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;

namespace WebAlvetor.ABCpdf11.Elements {
	/// <summary>
	/// RubberStampAnnotationElement
	/// </summary>
	public class RubberStampAnnotationElement : MarkupAnnotationElement {
	
		/// <summary>
		/// Create a RubberStampAnnotationElement.
		/// </summary>
		public RubberStampAnnotationElement() {
			// Annotations default to indirect objects; only the Direct creation option overrides
			// this.
			Indirect = true;
		}
		
		/// <summary>
		/// Create a RubberStampAnnotationElement.
		/// </summary>
		/// <param name="atom">Creation atom.</param>
		/// <param name="host">Creation host.</param>
		public RubberStampAnnotationElement(Atom atom, IndirectObject host) : this() {
			if (!Assign(atom, host)) {
				throw new ArgumentException(am.bkh(-420744256));
			}

		}
		
		/// <summary>
		/// Create a RubberStampAnnotationElement.
		/// </summary>
		/// <param name="obj">Creation object.</param>
		public RubberStampAnnotationElement(IndirectObject obj) : this() {
			if (!Assign(obj)) {
				throw new ArgumentException(am.bkh(-420744436));
			}
		} 
		
		/// <summary>
		/// Create a RubberStampAnnotationElement.
		/// </summary>
		/// <param name="relation">The relation for the new element.</param>
		/// <param name="options">Creation options.</param>
		public RubberStampAnnotationElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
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
			return Clone<RubberStampAnnotationElement>(this, Indirect);
		}
		
		/// <summary>
		/// Get Required Entries
		/// </summary>
		/// <param name="entries">The list to add the required entry names to.</param>
		internal override void GetRequiredEntries(List<string> entries) {
			base.GetRequiredEntries(entries);
			// The subtype entry is added to the base list; duplicates with base entries are not
			// filtered here.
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
			// Entries are checked in order and the first match wins; a name not listed stays
			// Unknown.
			if (entry == am.bkh(-420772616)) {
				version = PDFVersion.PDF10;
			}
			else if (entry == am.bkh(-420805212)) {
				version = PDFVersion.PDF10;
			}
			else if (entry == am.bkh(-420746532)) {
				version = PDFVersion.PDF20;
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
				// A missing subtype reports a missing required entry, and the check below is
				// skipped for null so it is not reported twice.
				if (Subtype == null) {
					validation.ReportMissingRequiredEntry();
				}
				if (!(Subtype == am.bkh(-420793660)) && Subtype != null) {
					validation.ReportIncorrectEntryValue(Subtype);
				}
				validation.Start(am.bkh(-420805212));

				string Name = EntryName;
				// Name and IT are read without any value check, so reading them only exercises
				// lookup errors that the catch block reports.
				validation.Start(am.bkh(-420746532));

				string IT = EntryIT;
			} catch (Exception e) {
				validation.ReportException(this, e);
			} finally {
				ValidationContext = null;
				validation.Finish(this);
			}
		}
		
		/// <summary>
		/// Get set the Name entry
		/// </summary>
		public string EntryName {
			get { 
				return GetName(am.bkh(-420805212));
			}
			set { 
				SetName(am.bkh(-420805212), value);
			}
		}
		/// <summary>
		/// Get set the IT entry
		/// </summary>
		public string EntryIT {
			get { 
				return GetName(am.bkh(-420746532));
			}
			set { 
				SetName(am.bkh(-420746532), value);
			}
		}
		/// <summary>
		/// Clear any cached object references held by this element.
		/// </summary>
		public override void ClearCache() {
			// No links of this class are cached, so there is only the base state to clear.
			base.ClearCache();
		}
		
	}
}
