using System;
using System.Diagnostics;

using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;

namespace WebAlvetor.ABCpdf11.Elements {
	///<summary>Rep class over <b>/RenditionMHBE</b> dictionary.</summary>
	public class RenditionMhBeElement : Element {

		/// <summary>Default constructor.</summary>
		public RenditionMhBeElement() {
		}
		/// <summary>Construct on atom/host.</summary>
		public RenditionMhBeElement(Atom atom, IndirectObject host) : this() {
			if (!Assign(atom, host))
				throw new ArgumentException(wtrans.am.bkh(-420744256));
		}
		/// <summary>Construct on IndirectObject.</summary>
		public RenditionMhBeElement(IndirectObject obj) : this() {
			if (!Assign(obj))
				throw new ArgumentException(wtrans.am.bkh(-420744436));
		}
		/// <summary>Construct as related to a parent.</summary>
		public RenditionMhBeElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
			if (options == CreationOptions.Indirect)
				Indirect = true;
			if (options == CreationOptions.Direct)
				Indirect = false;
			Create(relation.Host);
		}
		/// <summary>Assign object to this Element.</summary>
		public override bool Assign(Atom atom, IndirectObject host) {
			// Binding fails unless the atom is a dictionary, so callers get an exception rather
			// than a wrapper over another type.
			return base.Assign(atom, host) && Atom is DictAtom;
		}
		/// <summary>Cloning.</summary>
		/// <returns>An object that duplicates this element.</returns>
		public override object Clone() {
			return Element.Clone<RenditionMhBeElement>(this, Indirect);
		}
		/// <summary>The PDF version of this element.</summary>
		public override PDFVersion GetEntryVersion(string entry) {
			var version = base.GetEntryVersion(entry);
			if (version != PDFVersion.Undefined)
				return version;
			// C is the only key this class adds; every other key falls back to the base version
			// answer.
			if (entry == wtrans.am.bkh(-420743548))
				return PDFVersion.PDF10;
			return version;
		}
		/// <summary>Validate, an internal method.</summary>
		/// <param name="validation">The Validation responsible.</param>
		public override void Validate(Validation validation) {
			try {
				// When Start refuses this element, nothing is checked, but finally still calls
				// Finish.
				if (!validation.Start(this))
					return;

				base.Validate(validation);

				ValidationContext = validation;

				Element element;

				validation.Start(wtrans.am.bkh(-420743548));

				// C is the only entry here; an absent C is allowed and produces no report.
				element = EntryC;
				if (element != null)
					element.Validate(validation);
			} catch (Exception ex) {
				validation.ReportException(this, ex);
				return;
			} finally {
				ValidationContext = null;
				validation.Finish(this);
			}
		}
		/// <summary>C element, optional.</summary>
		public MediaCriteriaElement EntryC {
			get {
				if (mEntryC == null)
					mEntryC = GetElement<MediaCriteriaElement>(wtrans.am.bkh(-420743548), false, null);
				return mEntryC;
			}
			set {
				mEntryC = SetElement<MediaCriteriaElement>(wtrans.am.bkh(-420743548), false, null, value);
			}
		}

		/// <summary>Clears internal cache. Can sometimes help memory usage.</summary>
		public override void ClearCache() {
			base.ClearCache();
			mEntryC = null;
		}

		/// <summary>C element, optional.</summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected MediaCriteriaElement mEntryC;
	}
}
