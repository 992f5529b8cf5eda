/*
 * Wraps an action dictionary whose S entry must equal Values.NamedAction and whose N entry must be
 * one of four page values: next, previous, first or last page. GetRequiredEntries adds S and N to
 * the base list. Validate reports a missing S or N and any other value for either.
 */
using System;
using System.Collections.Generic;

namespace WebAlvetor.ABCpdf14.Elements {
	public class NamedActionElement : ActionElement {
		/// <summary>
		/// Unlike the name tree node, this does not force Indirect, so the base class decides it.
		/// </summary>
		public NamedActionElement() {
		}
		public NamedActionElement(Atoms.Atom atom, Objects.IndirectObject host)
			: this() {
			if (!this.Assign(atom, host))
				throw new ArgumentException();
		}
		public NamedActionElement(Objects.IndirectObject obj)
			: this() {
			if (!this.Assign(obj))
				throw new ArgumentException();
		}
		/// <summary>
		/// Default leaves Indirect as it is; only the explicit options override it.
		/// </summary>
		public NamedActionElement(Element relation, CreationOptions options = CreationOptions.Default)
			: this() {
			if (options == CreationOptions.Indirect)
				this.Indirect = true;
			if (options == CreationOptions.Direct)
				this.Indirect = false;
			Create(relation.Host);
		}

		public override object Clone() {
			return Clone<NamedActionElement>(this, this.Indirect);
		}
		internal override void GetRequiredEntries(List<string> entries) {
			base.GetRequiredEntries(entries);
			entries.AddRange(new string[] {
				Names.S, Names.N
			});
		}
		public override PDFVersion GetEntryVersion(string entry) {
			PDFVersion version = base.GetEntryVersion(entry);
			if (version != PDFVersion.None)
				return version;

			if (entry == Names.S)
				version = PDFVersion.PDF10;
			if (entry == Names.N)
				version = PDFVersion.PDF10;

			return version;
		}

		public override void Validate(Validation validation) {
			try {
				if (!validation.Start(this))
					return;
				base.Validate(validation);
				this.ValidationContext = validation;

				validation.Start(Names.S);
				string s = this.EntryS;
				// A null S is reported only as missing; the nested null check keeps it from also
				// being reported as an incorrect value.
				if (s == null)
					validation.ReportMissingRequiredEntry();
				if (s != Values.NamedAction)
					if (s != null)
						validation.ReportIncorrectEntryValue(s);

				validation.Start(Names.N);
				string n = this.EntryN;
				if (n == null)
					validation.ReportMissingRequiredEntry();
				// Any non-null N outside the four page values is reported as incorrect.
				if (n != Values.NextPage && n != Values.PrevPage && n != Values.FirstPage && n != Values.LastPage)
					if (n != null)
						validation.ReportIncorrectEntryValue(n);
			} catch (Exception e) {
				validation.ReportException(this, e);
			} finally {
				this.ValidationContext = null;
				validation.Finish(this);
			}
		}

		public string EntryN {
			get { return this.GetName(Names.N); }
			set { this.SetName(Names.N, value); }
		}

		/// <summary>
		/// Adds nothing to the base, since this class caches no wrapped entries of its own.
		/// </summary>
		public override void ClearCache() {
			base.ClearCache();
		}
	}
}
