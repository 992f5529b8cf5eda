/*
 * Wraps a PDF bead dictionary, one link in an article thread. It gives lazily cached typed access
 * to Type, T, N, V, P and R, and supports version lookup and validation. Beads are indirect by
 * default. Validation checks that Type, when present, is Bead. It reports a missing N, V, P or R.
 * It requires T, N, V and P to be indirect objects when present, and validates each referenced
 * element through its own Validate. ClearCache drops every cached entry so the next read goes back
 * to the dictionary.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Internal;
using WebAlvetor.ABCpdf12.Objects;

namespace WebAlvetor.ABCpdf12.Elements {
	public class BeadElement : Element {
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ThreadElement mEntryT;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected BeadElement mEntryN;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected BeadElement mEntryV;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected PageObjectElement mEntryP;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected RectangleElement mEntryR;

		#region ctor
		public BeadElement()
			: base() {
			// Beads are created as indirect objects unless CreationOptions.Direct is passed to the
			// relation constructor.
			Indirect = true;
		}

		public BeadElement(Atom atom, IndirectObject host)
			: this() {
			if(!Assign(atom, host)) throw new ArgumentException("Bead Element cannot be created from atom and host");
		}

		public BeadElement(IndirectObject obj)
			: this() {
			if(!Assign(obj)) throw new ArgumentException("Bead Element cannot be created from object");
		}

		public BeadElement(Element relation, CreationOptions options = CreationOptions.Default)
			: this() {
			if(options == CreationOptions.Indirect) Indirect = true;
			if(options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}

		public override bool Assign(Atom atom, IndirectObject host) {
			// Assignment fails unless the wrapped atom is a dictionary, which makes the
			// constructors above throw.
			return base.Assign(atom, host) && Atom is DictAtom;
		}

		public override object Clone() { return Clone(this, Indirect); }
		#endregion

		#region Validation
		internal override void GetRequiredEntries(List<string> entries) {
			base.GetRequiredEntries(entries);
			// T is listed as required here, although Validate only checks T when it is present.
			entries.AddRange(new string[] { "T", "N", "V", "P", "R" });
		}

		/// <summary>
		/// Any entry the base does not know gets a version here; all six bead entries map to PDF
		/// 1.0, and anything else stays Unknown.
		/// </summary>
		public override PDFVersion GetEntryVersion(string entry) {
			PDFVersion version = base.GetEntryVersion(entry);
			if(version != PDFVersion.Unknown) return version;

			if(entry == "Type") {
				return PDFVersion.PDF10;
			}
			if(entry == "T") {
				return PDFVersion.PDF10;
			}
			if(entry == "N") {
				return PDFVersion.PDF10;
			}
			if(entry == "V") {
				return PDFVersion.PDF10;
			}
			if(entry == "P") {
				return PDFVersion.PDF10;
			}
			if(entry == "R") {
				return PDFVersion.PDF10;
			}
			return version;
		}

		public override void Validate(Validation validation) {
			try {
				if(!validation.Start(this)) return;
				base.Validate(validation);
				ValidationContext = validation;

				#region Type
				validation.Start("Type");
				string entryType = EntryType;
				// Type is optional, but when present it must be the name Bead.
				if(entryType != null && entryType != "Bead") {
					validation.ReportIncorrectEntryValue(entryType);
				}
				#endregion

				#region T
				validation.Start("T");
				ThreadElement entryT = EntryT;
				if(entryT != null) {
					if(entryT.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject();
					entryT.Validate(validation);
				}
				#endregion

				#region N
				validation.Start("N");
				BeadElement entryN = EntryN;
				// N and V are both required, since each bead links to its next and previous beads.
				if(entryN == null) validation.ReportMissingRequiredEntry();
				if(entryN != null) {
					// Each linked element must be an indirect object; a direct one is reported and
					// then validated anyway.
					if(entryN.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject();
					entryN.Validate(validation);
				}
				#endregion

				#region V
				validation.Start("V");
				BeadElement entryV = EntryV;
				if(entryV == null) validation.ReportMissingRequiredEntry();
				if(entryV != null) {
					if(entryV.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject();
					entryV.Validate(validation);
				}
				#endregion

				#region P
				validation.Start("P");
				PageObjectElement entryP = EntryP;
				if(entryP == null) validation.ReportMissingRequiredEntry();
				if(entryP != null) {
					if(entryP.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject();
					entryP.Validate(validation);
				}
				#endregion

				#region R
				validation.Start("R");
				RectangleElement entryR = EntryR;
				if(entryR == null) validation.ReportMissingRequiredEntry();
				// R is checked only for presence and content, not for being an indirect object,
				// unlike T, N, V and P.
				if(entryR != null) entryR.Validate(validation);
				#endregion
				return;
			}
			catch(Exception exception) {
				validation.ReportException(this, exception);
			} finally {
				ValidationContext = null;
				validation.Finish(this);
			}
		}
		#endregion

		#region Entries
		public string EntryType { get { return GetName("Type"); } set { SetName("Type", value); } }

		public ThreadElement EntryT {
			get {
				if(mEntryT == null) mEntryT = GetElement<ThreadElement>("T", true, null);
				return mEntryT;
			}
			set {
				// The setter stores whatever SetElement returns, so the cache always matches what
				// was written.
				mEntryT = SetElement("T", true, null, value);
			}
		}

		public BeadElement EntryN {
			get {
				if(mEntryN == null) mEntryN = GetElement<BeadElement>("N", true, null);
				return mEntryN;
			}
			set {
				mEntryN = SetElement("N", true, null, value);
			}
		}

		public BeadElement EntryV {
			get {
				if(mEntryV == null) mEntryV = GetElement<BeadElement>("V", true, null);
				return mEntryV;
			}
			set {
				mEntryV = SetElement("V", true, null, value);
			}
		}

		public PageObjectElement EntryP {
			get {
				if(mEntryP == null) mEntryP = GetElement<PageObjectElement>("P", true, null);
				return mEntryP;
			}
			set {
				mEntryP = SetElement("P", true, null, value);
			}
		}

		public RectangleElement EntryR {
			get {
				// R is looked up with false where the other entries pass true.
				if(mEntryR == null) mEntryR = GetElement<RectangleElement>("R", false, null);
				return mEntryR;
			}
			set {
				mEntryR = SetElement("R", false, null, value);
			}
		}
		#endregion

		/// <summary>
		/// The base cache is cleared first, then all five entry caches, so every accessor rereads
		/// its entry on the next get.
		/// </summary>
		public override void ClearCache() {
			base.ClearCache();
			mEntryT = null;
			mEntryN = null;
			mEntryV = null;
			mEntryP = null;
			mEntryR = null;
		}
	}	// class
}
