using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;

namespace WebAlvetor.ABCpdf11.Elements { 


 /// <summary>
 /// Typed view of a PostScript XObject. Every entry, including those from the base class, is
 /// flagged as obsolescent in PDF 1.7 and deprecated in PDF 2.0.
 /// </summary>
 public class PostScriptXObjectElement : XObjectElement {

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected StreamElement mEntryLevel1; // N
		#region Constructors
		public PostScriptXObjectElement() {
			Indirect = true;
		}

		public PostScriptXObjectElement(Atom atom, IndirectObject host)
			: this() {
			if (!Assign(atom, host)) {
				throw new ArgumentException("Invalid element dictionary");
			}
		}

		public PostScriptXObjectElement(IndirectObject obj)
			: this() {
			if (!Assign(obj)) {
				throw new ArgumentException("Invalid element indirect object");
			}
		}

		public PostScriptXObjectElement(Element relation, CreationOptions options = CreationOptions.Default)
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

		/// <summary>
		/// A version found by the base class returns unmarked. Unknown keys still receive the
		/// obsolescence flags combined with Unknown.
		/// </summary>
		public override PDFVersion GetEntryVersion(string entry) {
			PDFVersion result = base.GetEntryVersion(entry);
			if (result != PDFVersion.Unknown) {
				return result;
			}
			switch (entry) {
				case "Subtype": result = PDFVersion.PDF10; break;
				case "Level1": result = PDFVersion.PDF10; break;
			}
			// The flags are OR-ed onto the version, so PDFVersion must be a flags enum for callers
			// to separate the version from these markers.
			return result|PDFVersion.PDF17Obsolescent|PDFVersion.PDF20Deprecated;
		}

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
					case "PS": break;
					default:
						if (entrySubtype!=null)
						validation.ReportIncorrectEntryValue(entrySubtype);
						break;
				}

				validation.Start("Level1");
				var entryLevel1 = EntryLevel1;
				if (entryLevel1!=null) {
					// Level1 is a stream, so it must be indirect; a direct value is reported but
					// its content is still validated.
					if (entryLevel1.Ref == null && context != null) {
					context.ReportNotIndirectObject();
					}
					entryLevel1.Validate(validation);
				}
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
		/// (Required) The type of PDF XObject that this dictionary describes; must be PS for a PostScript XObject.
		/// </summary>
		public string EntrySubtype {
			get {
				return GetName("Subtype");
			}
			set {
				SetName("Subtype", value);
			}
		}

		/// <summary>
		/// (Optional) A PDF content stream containing code to be executed by a PostScript interpreter. Beginning with PDF 1.4, the Level1 entry is deprecated and should not be used; if both Level1 and Resources are present, Resources shall take precedence.
		/// </summary>
		public StreamElement EntryLevel1 {
			get {
				if (mEntryLevel1==null) {
					mEntryLevel1 = GetElement<StreamElement>("Level1", true, null);
				}
				return mEntryLevel1;
			}
			set {
				mEntryLevel1=SetElement("Level1", true, null, value);
			}
		}
		#endregion

		#endregion

		#region Internal
		public override void ClearCache() {
			base.ClearCache();
			mEntryLevel1 = null;
		}
		#endregion
	}
}
