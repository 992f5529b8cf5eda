using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;

namespace WebAlvetor.ABCpdf11.Elements {
	/// <summary>A container for a 3D reference.</summary>
	public class D3DReferenceElement : Element {
		/// <summary>Create an element with no value.</summary>
		public D3DReferenceElement() { }

		/// <summary>Create an element from an existing atom and object.</summary>
		/// <param name="atom">An existing atom.</param>
		/// <param name="host">The host of the atom.</param>
		/// <exception cref="System.ArgumentException">Thrown when the atom and containing object are incorrect.</exception>
		public D3DReferenceElement(Atom atom, IndirectObject host) : this() {
			if (!Assign(atom, host)) {
				throw new ArgumentException(KeyChain.Get(-420744256));
			}
		}

		/// <summary>Create an element from an existing indirect object.</summary>
		/// <param name="obj">An existing object.</param>
		/// <exception cref="System.ArgumentException">Thrown when the atom and containing object are incorrect.</exception>
		public D3DReferenceElement(IndirectObject obj) : this() {
			if (!Assign(obj)) {
				throw new ArgumentException(KeyChain.Get(-420744436));
			}
		}

		/// <summary>Create a new element using the host of a related element.</summary>
		/// <param name="relation">An element whose host is used to create this element.</param>
		/// <param name="options">An optional specification of whether the element should be created directly or indirectly.</param>
		public D3DReferenceElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}


		/// <summary>True if the element is valid.</summary>
		/// <param name="atom">An existing atom.</param>
		/// <param name="host">The host of the atom.</param>
		/// <returns>True if the atom and host are appropriate for the element.</returns>
		public override bool Assign(Atom atom, IndirectObject host) {
			// A 3D reference is valid only as a dictionary, so any other atom is rejected even if
			// the base accepts it.
			return base.Assign(atom, host) && Atom is DictAtom;
		}


		/// <summary>Clone this element.</summary>
		/// <returns>A clone of the element.</returns>
		public override object Clone() { return Clone(this, Indirect); }


		/// <summary>Fills a list of all possible relevant entries for this element.</summary>
		/// <param name="entries">A list of strings to which any relevant entries should be added.</param>
		internal override void GetRequiredEntries(List<string> entries) {
			base.GetRequiredEntries(entries);
			entries.AddRange(new string[] {
				KeyChain.Get(-420805000),
			});
		}


		/// <summary>Determines the PDF Version tag of this element (PDFVersion.PDF10, etc).</summary>
		/// <param name="entry">The name of any entry associated with the element.</param>
		/// <returns>The version number of the element and associated entry, in the lowest 12 bits. Zero indicates that the element creates no document dependencies.</returns>
		public override PDFVersion GetEntryVersion(string entry) {
			PDFVersion ver = base.GetEntryVersion(entry);
			// A nonzero base version wins; only entries the base does not know fall through to the
			// checks below.
			if (ver != 0) return ver;
			// Both entries of this element date from the oldest level, so they add no newer
			// dependency.
			if (entry == KeyChain.Get(-420760090))
				return PDFVersion.PDF10;
			if (entry == KeyChain.Get(-420805000))
				return PDFVersion.PDF10;
			return ver;
		}


		/// <summary>Validates a PDF dictionary.</summary>
		/// <param name="validation">A Validation object that provides context and collects validation messages.</param>
		public override void Validate(Validation validation) {
			try {
				// Returning early when Start fails avoids repeating work or looping through shared
				// objects.
				if (!validation.Start(this)) return;
				base.Validate(validation);

				ValidationContext = validation;
				validation.Start(KeyChain.Get(-420760090));
				// Type is optional, so only a present but wrong value is reported.
				if (EntryType is string type && !type.Equals(KeyChain.Get(-420792127))) validation.ReportIncorrectEntryValue(type);

				validation.Start(KeyChain.Get(-420805000));
				D3DStreamElement entry3DD = Entry3DD;
				if (entry3DD == null) validation.ReportMissingRequiredEntry();
				if (entry3DD != null) {
					// The 3D stream must be referenced indirectly; a direct one is reported, then
					// validated anyway.
					if (entry3DD.Ref is null && ValidationContext != null)
						ValidationContext.ReportNotIndirectObject();
					entry3DD.Validate(validation);
				}
			} catch (Exception e) { validation.ReportException(this, e); } finally {
				ValidationContext = null;
				validation.Finish(this);
			}
		}


		/// <summary>The type name of this dictionary.</summary>
		public string EntryType {
			get { return GetName(KeyChain.Get(-420760090)); }
			set { SetName(KeyChain.Get(-420760090), value); }
		}


		/// <summary>The 3D stream.</summary>
		public D3DStreamElement Entry3DD {
			get {
				// The stream element is cached after first read; ClearCache resets it.
				if (mEntry3DD == null) mEntry3DD = GetElement<D3DStreamElement>(KeyChain.Get(-420805000), true);
				return mEntry3DD;
			}
			set { mEntry3DD = SetElement(KeyChain.Get(-420805000), true, null, value); }
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected D3DStreamElement mEntry3DD;


		/// <summary>Clears any cached entries.</summary>
		public override void ClearCache() {
			base.ClearCache();
			mEntry3DD = null;
		}
	}
}
