using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;

namespace WebAlvetor.ABCpdf11.Elements { 


 /// <summary>
 /// Typed view of a pop-up annotation dictionary. Only Parent is cached; Open is read directly on
 /// each access.
 /// </summary>
 public class PopUpAnnotationElement : AnnotationElement {

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AnnotationElement mEntryParent; // N
		#region Constructors
		public PopUpAnnotationElement() {
			Indirect = true;
		}

		public PopUpAnnotationElement(Atom atom, IndirectObject host)
			: this() {
			if (!Assign(atom, host)) {
				throw new ArgumentException("Invalid element dictionary");
			}
		}

		public PopUpAnnotationElement(IndirectObject obj)
			: this() {
			if (!Assign(obj)) {
				throw new ArgumentException("Invalid element indirect object");
			}
		}

		public PopUpAnnotationElement(Element relation, CreationOptions options = CreationOptions.Default)
			: this() {
			if (options == CreationOptions.Indirect) {
				Indirect = true;
			}
			if (options == CreationOptions.Direct) {
				Indirect = false;
			}
			Create(relation.Host);
		}
		#endregion

		#region Dispose
		#endregion

		#region Clone
		/// <summary>
		/// Returns a deep copy of this object.
		/// </summary>
		/// <returns>A new object that is a copy of this instance</returns>
		public override object Clone() {
			return Clone(this, Indirect);
		}
		#endregion

		#region Shared
		internal override void GetRequiredEntries(List<string> entries) {
			base.GetRequiredEntries(entries);
			entries.AddRange(new string[] { "Subtype" });
		}

		public override PDFVersion GetEntryVersion(string entry) {
			PDFVersion result = base.GetEntryVersion(entry);
			if (result != PDFVersion.Unknown) {
				return result;
			}
			switch (entry) {
				case "Subtype": return PDFVersion.PDF10;
				case "Parent": return PDFVersion.PDF10;
				case "Open": return PDFVersion.PDF10;
				default: return PDFVersion.Unknown;
			}
		}

		/// <summary>
		/// Open is read only so that a conversion failure is caught and reported; no value range is
		/// checked for it.
		/// </summary>
		public override void Validate(Validation validation) {
			try {
				if (!validation.Start(this)) {
					return;
				}
				base.Validate(validation);
				var context = ValidationContext = validation;

				validation.Start("Subtype");
				var entrySubtype = EntrySubtype;
				if (entrySubtype == null) {
					validation.ReportMissingRequiredEntry();
				}
				switch (entrySubtype) {
					case "Popup": break;
					default:
						if (entrySubtype!=null)
						validation.ReportIncorrectEntryValue(entrySubtype);
						break;
				}

				validation.Start("Parent");
				var entryParent = EntryParent;
				if (entryParent!=null) {
					// Parent must be an indirect reference. A direct dictionary is reported but
					// still validated, so its own problems are listed too.
					if (entryParent.Ref == null && context != null) {
					context.ReportNotIndirectObject();
					}
					entryParent.Validate(validation);
				}
				validation.Start("Open");
				var entryOpen = EntryOpen;
			}
			catch (Exception ex) {
				validation.ReportException(this, ex);
			}
			finally {
				ValidationContext = null;
				validation.Finish(this);
			}
		}

		#region Entries
		/// <summary>
		/// (Optional; must be an indirect reference) The parent annotation with which this pop-up annotation shall be displayed.<p />
		/// This annotation and the parent annotation shall both be in the same page of the document. No more than one pop-up annotation shall have a particular parent.<p />
		/// Parent shall not be present if the pop-up annotation is referenced by a widget annotation. In this case, the pop-up annotation's Open entry shall also not be present and the pop-up shall be displayed whenever the mouse hovers over the widget annotation.
		/// </summary>
		public AnnotationElement EntryParent {
			get {
				if (mEntryParent==null) {
					// The true argument requests that Parent be stored as an indirect object,
					// matching the check made during validation.
					mEntryParent = GetElement<AnnotationElement>("Parent", true, ElementFactories.AutodetectFactory);
				}
				return mEntryParent;
			}
			set {
				mEntryParent=SetElement("Parent", true, ElementFactories.AutodetectFactory, value);
			}
		}

		/// <summary>
		/// (Optional) A flag specifying whether the pop-up annotation shall initially be displayed open.
		/// </summary>
		public bool? EntryOpen {
			get {
				return GetBool("Open");
			}
			set {
				SetBool("Open", value);
			}
		}
		#endregion

		#endregion

		#region Internal
		/// <summary>
		/// Resets the cached Parent so that a change to the underlying dictionary is seen on the
		/// next read.
		/// </summary>
		public override void ClearCache() {
			base.ClearCache();
			mEntryParent = null;
		}
		#endregion
	}
}
