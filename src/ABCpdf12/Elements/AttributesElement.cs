/*
 * Wraps a PDF attribute-object dictionary, giving typed access to its O name and its NS namespace
 * entry, with PDF-version lookup and validation. Validation checks the optional stream element,
 * requires O and limits it to five owner names, and requires that NS, when present, be an indirect
 * object before validating it in turn. The NS element is cached in mEntryNS, and ClearCache resets
 * that cache.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Internal;
using WebAlvetor.ABCpdf12.Objects;

namespace WebAlvetor.ABCpdf12.Elements {
	public class AttributesElement : Element {
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected NamespaceElement mEntryNS;

		#region ctor
		public AttributesElement()
			: base() {
		}

		public AttributesElement(Atom atom, IndirectObject host)
			: this() {
			if(!Assign(atom, host)) throw new ArgumentException("Attributes Element cannot be created from atom and host");
		}

		public AttributesElement(IndirectObject obj)
			: this() {
			if(!Assign(obj)) throw new ArgumentException("Attributes Element cannot be created from object");
		}

		public AttributesElement(Element relation, CreationOptions options = CreationOptions.Default)
			: this() {
			if(options == CreationOptions.Indirect) Indirect = true;
			if(options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}

		public override bool Assign(Atom atom, IndirectObject host) {
			return base.Assign(atom, host) && Atom is DictAtom;
		}

		public override object Clone() { return Clone(this, Indirect); }
		#endregion

		#region Validation
		internal override void GetRequiredEntries(List<string> entries) {
			base.GetRequiredEntries(entries);
			entries.AddRange(new string[] { "O", "NS" });
		}

		/// <summary>
		/// The base version is checked first, then the stream element's version. After that, O maps
		/// to PDF 1.0, NS to PDF 2.0, and any other entry stays Unknown.
		/// </summary>
		public override PDFVersion GetEntryVersion(string entry) {
			PDFVersion version = base.GetEntryVersion(entry);
			if(version != PDFVersion.Unknown) return version;
			StreamElement stream = StreamElement;
			if(stream != null) {
				version = stream.GetEntryVersion(entry);
				if(version != PDFVersion.Unknown) return version;
			}
			if(entry == "O") {
				return PDFVersion.PDF10;
			}
			if(entry == "NS") {
				return PDFVersion.PDF20;
			}
			return version;
		}

		public override void Validate(Validation validation) {
			try {
				// Returning here still runs the finally block, so validation.Finish is called even
				// when Start declines.
				if(!validation.Start(this)) return;
				base.Validate(validation);
				// Set after base.Validate so that the entry checks below report through this
				// validation; it is cleared again in finally.
				ValidationContext = validation;

				StreamElement stream = StreamElement;
				if(stream != null) stream.Validate(validation);

				#region O
				validation.Start("O");
				string entryO = EntryO;
				if(entryO == null) validation.ReportMissingRequiredEntry();
				// The null case is excluded because a missing O was already reported just above,
				// so it is reported only once.
				if(entryO != "Layout" && entryO != "List" && entryO != "PrintField" && entryO != "Table" && entryO != "HTML4" && entryO != null) {
					validation.ReportIncorrectEntryValue(entryO);
				}
				#endregion

				#region NS
				validation.Start("NS");
				NamespaceElement entryNS = EntryNS;
				if(entryNS != null) {
					// NS must be an indirect object; a direct one is reported but still validated.
					if(entryNS.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject();
					entryNS.Validate(validation);
				}
				#endregion
				return;
			}
			catch(Exception exception) {
				// Any exception is recorded against this element instead of propagating to the
				// caller.
				validation.ReportException(this, exception);
			} finally {
				ValidationContext = null;
				validation.Finish(this);
			}
		}
		#endregion

		#region Entries
		public StreamElement StreamElement { get { return GetStreamElement(); } }

		public string EntryO { get { return GetName("O"); } set { SetName("O", value); } }

		public NamespaceElement EntryNS {
			get {
				// Only a non-null lookup result is kept, so a missing NS is looked up again on
				// each get.
				if(mEntryNS == null) mEntryNS = GetElement<NamespaceElement>("NS", true, null);
				return mEntryNS;
			}
			set {
				mEntryNS = SetElement<NamespaceElement>("NS", true, null, value);
			}
		}
		#endregion

		public override void ClearCache() {
			base.ClearCache();
			mEntryNS = null;
		}
	}	// class
}
