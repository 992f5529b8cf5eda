using System;
using System.Diagnostics;
using System.Collections.Generic;
using WebAlvetor.ABCpdf12;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;
using WebAlvetor.ABCpdf12.Operations;

namespace WebAlvetor.ABCpdf12.Elements {
	///<summary> 
	/// An action type encapsulating animation of PDF page contents when the page is opened in
	/// full-screen mode.  ABCpdf does not support page transition drawing.
	///</summary>
	public class TransitionActionElement : ActionElement {
		/// <summary> Initialise a new instance, setting default values</summary>
		public TransitionActionElement() {
		}
		/// <summary> Initialise a new instance, referring to the existing atom and host</summary>
		public TransitionActionElement(Atom atom, IndirectObject host) : this() {
			// Assign returns false when the atom cannot be resolved for this host, and
			// construction then fails rather than leaving an unbound wrapper.
			if (!Assign(atom, host))
				throw new ArgumentException(AtomType.AtomResolveFailure);
		}
		/// <summary> Initialise a new instance, referring to the existing IndirectObject instance</summary>
		public TransitionActionElement(IndirectObject obj) : this() {
			if (!Assign(obj))
				throw new ArgumentException(AtomType.AtomResolveFailure);
		}
		/// <summary> Initialise a new instance, using relation.Host to create the element</summary>
		public TransitionActionElement(Element relation, CreationOptions options= CreationOptions.Default) : this() {
			// Default leaves Indirect as the base class set it; only an explicit Indirect or
			// Direct option overrides it before Create.
			if (options==CreationOptions.Indirect)
				Indirect = true;
			if (options==CreationOptions.Direct)
				Indirect = false;
			Create(relation.Host);
		}
		public override object Clone() {
			return Element.Clone(this, Indirect);
		}
		/// <summary>
		/// S and Trans are added to whatever the base action type already requires, so the base
		/// list is kept rather than replaced.
		/// </summary>
		internal override void GetRequiredEntries(List<string> entries) {
			base.GetRequiredEntries(entries);
			entries.AddRange(new [] {"S", "Trans"});
		}
		public override PDFVersion GetEntryVersion(string entry) {
			PDFVersion version = base.GetEntryVersion(entry);
			// A version known to the base class wins, so only entries the base does not recognise
			// fall through to the switch below.
			if (version!=default(PDFVersion))
				return version;
            switch (entry) {
            case "S":
                version = PDFVersion.PDF10;
                break;
            case "Trans":
                version = PDFVersion.PDF10;
                break;
            }
            return version;
		}
		/// <summary>
		/// ValidationContext is set only while validating and is always cleared in finally, even
		/// when a check throws.
		/// </summary>
		public override void Validate(Validation validation) {
			try {
				if (!validation.Start(this)) return;
				base.Validate(validation);
                ValidationContext = validation;
				string entryS;
				TransitionElement entryTrans;
				validation.Start("S");
				entryS = EntryS;
				// A missing S is reported and the value check below is skipped, so one problem
				// yields one report.
				if (entryS==null) validation.ReportMissingRequiredEntry();
				if (entryS!="Trans" && entryS!=null) validation.ReportIncorrectEntryValue(entryS);
				validation.Start("Trans");
				entryTrans = EntryTrans;
				if (entryTrans==null) validation.ReportMissingRequiredEntry();
				// The nested transition dictionary is validated with the same Validation, so its
				// reports join this action's report.
				if (entryTrans!=null) entryTrans.Validate(validation);
			} catch (Exception e) {
				validation.ReportException(this, e);
			} finally {
                ValidationContext = null;
				validation.Finish(this);
			}
		}
        /// <summary>
        /// Gets or sets the (optional) transition dictionary specifying the transition effect to
        /// be used when moving to this page from another during a presentation.
        ///</summary>
        public TransitionElement EntryTrans {
            get {
                // The wrapper is cached after the first read; ClearCache must reset it after the
                // underlying dictionary changes.
                if (mEntryTrans==null)
                    mEntryTrans = GetElement<TransitionElement>("Trans", false, null);
                return mEntryTrans;
            }
            set {
                // The setter stores the returned wrapper, so a later read gives the element
                // actually written rather than re-reading the dictionary.
                mEntryTrans = SetElement<TransitionElement>("Trans", false, null, value);
            }
        }
		public override void ClearCache() {
			base.ClearCache();
            mEntryTrans = null;
		}
		#region Private fields / XML
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected TransitionElement mEntryTrans;
		#endregion
	}
}
