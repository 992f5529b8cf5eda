/*
 * Wraps a dictionary with an optional name entry, a required integer V and an optional integer M.
 * All three are read and written directly through the dictionary, with no caching. Construction
 * either binds an existing atom or object, throwing ArgumentException when Assign rejects a
 * non-dictionary, or creates a new object in a related element's host. Validate checks the name
 * against one expected value and requires V to be present and at least 1.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;

namespace WebAlvetor.ABCpdf12.Elements {

	public class MinimumBitDepthElement : Element {

		#region Public constructors

		public MinimumBitDepthElement(	) {
		}

		public MinimumBitDepthElement(Atom atom, IndirectObject host) : this()	{
			if (!Assign(atom, host)) throw new ArgumentException(am.bkh(-420744256));
		}

		public MinimumBitDepthElement(IndirectObject obj) : this() {
			if (!Assign(obj)) throw new ArgumentException(am.bkh(-420744436));
		}

		public MinimumBitDepthElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}
		#endregion

		#region Public interface

		public override bool Assign(Atom atom, IndirectObject host)	{
			return base.Assign(atom, host) && Atom is DictAtom;
		}

		public override object Clone() {
			return Clone<MinimumBitDepthElement>(this, Indirect);
		}

		#endregion

		#region Fixups

		internal override void GetRequiredEntries(List<string> entries) {
			base.GetRequiredEntries(entries);
			entries.AddRange(new string[] {
				am.bkh(-420746856),
			});
		}

		public override PDFVersion GetEntryVersion(string entry) {
			PDFVersion version = base.GetEntryVersion(entry);
			if (version != PDFVersion.PDF10) return version;
			// Each of the three property keys leaves the result at PDF10, so only the base can
			// raise it.
			if (entry == am.bkh(-420760090)) {
				version = PDFVersion.PDF10;
			} else if (entry == am.bkh(-420746856)) {
				version = PDFVersion.PDF10;
			} else if (entry == am.bkh(-420743540)) {
				version = PDFVersion.PDF10;
			}
			return version;
		}

		public override void Validate(Validation validation) {
			try	{
				if (!validation.Start(this)) return;
				base.Validate(validation);
				ValidationContext = validation;

				validation.Start(am.bkh(-420760090));
				string type = EntryType;
				// The name is optional: null passes, and any value other than the single accepted
				// one is reported.
				if (type != am.bkh(-420790289) && type != null) validation.ReportIncorrectEntryValue(type);
				validation.Start(am.bkh(-420746856));
				int? v = EntryV;
				// An absent V is reported once as missing; the lifted v < 1 is then false, so it
				// is not also reported as incorrect. V = 0 produces an incorrect-value report with
				// the text 0.
				if (v == null) validation.ReportMissingRequiredEntry();
				if (v < 1) validation.ReportIncorrectEntryValue(v.ToString());
				validation.Start(am.bkh(-420743540));
				// M is read without checks, but a failing read still reaches ReportException.
				int? m = EntryM;
			} catch (Exception ex) {
				validation.ReportException(this, ex);
			} finally {
				ValidationContext = null;
				validation.Finish(this);
			}
		}

		#endregion

		#region Safe attribute accessors

		//this method will clear any cached containers so they can be lazily reloaded if required
		public override void ClearCache(	) {
			base.ClearCache();
		}

		// Type(optional) Type
		public string EntryType {
			get { return GetName(am.bkh(-420760090)); }
			set { SetName(am.bkh(-420760090), value); }
		}

		// V(required) Value
		public int? EntryV {
			get { return GetNum(am.bkh(-420746856)); }
			set { SetNum(am.bkh(-420746856), value); }
		}

		// M(optional) Media Type
		public int? EntryM {
			get { return GetNum(am.bkh(-420743540)); }
			set { SetNum(am.bkh(-420743540), value); }
		}

		#endregion
	}
}
