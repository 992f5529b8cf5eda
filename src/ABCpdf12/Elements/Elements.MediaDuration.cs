using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Internal;
using WebAlvetor.ABCpdf12.Objects;
using System.Diagnostics;

namespace WebAlvetor.ABCpdf12.Elements {
	/// <summary>
	/// Wraps a media duration dictionary. S is required; T holds a timespan.
	/// </summary>
	public class MediaDurationElement : Element {
        #region object
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] protected TimespanElement mEntryT;
		#endregion
        #region construction
		/// <summary>
		/// Initializes a new instance of the <see cref="Element" /> class.
		/// </summary>
		public MediaDurationElement() {
		}
		/// <summary>
		/// Initializes a new instance of the <see cref="Element" /> class.
		/// </summary>
		/// <param name="atom">Atom</param>
		/// <param name="host">Indirect object</param>
		/// <exception cref="System.ArgumentException">Throws an exception if atom or host are invalid.</exception>
		public MediaDurationElement(Atom atom, IndirectObject host) : this() {
			if (!Assign(atom, host)) throw new ArgumentException("");
		}
		/// <summary>
		/// Initializes a new instance of the <see cref="Element" /> class.
		/// </summary>
		/// <param name="obj">Indirect object</param>
		/// <exception cref="System.ArgumentException">Throws an exception if atom or host are invalid.</exception>
		public MediaDurationElement(IndirectObject obj) : this() {
			if (!Assign(obj)) throw new ArgumentException("");
		}
		/// <summary>
		/// Initializes a new instance of the <see cref="Element" /> class.
		/// </summary>
		/// <param name="relation">Element to whose host this Element will be added.</param>
		/// <param name="options">Creation options.</param>
		/// <exception cref="System.ArgumentException">Throws an exception if atom or host are invalid.</exception>
		public MediaDurationElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}
		/// <include file='Help/Element.xml' path="doc/member[@name='M:WebAlvetor.ABCpdf12.Element.Assign(WebAlvetor.ABCpdf12.Atoms.Atom,WebAlvetor.ABCpdf12.Objects.IndirectObject)']/*" />
		public override bool Assign(Atom atom, IndirectObject host) {
			return base.Assign(atom, host) && Atom is DictAtom;
		}
		#endregion
		#region clone

        /// <include file='Help/Element.xml' path="doc/member[@name='M:WebAlvetor.ABCpdf12.Element.Clone']/*" />
		public override object Clone() {
            return Clone<MediaDurationElement>(this, Indirect);
		}
		#endregion
		#region validation
        /// <summary>
        /// S and T are both listed as required here, but Validate reports only a missing S, so T is
        /// checked for content only when present.
        /// </summary>
        internal override void GetRequiredEntries(List<string> entries) {
            base.GetRequiredEntries(entries);

            // add entries needed by this object
            string[] local = new string[] { "S", "T" };
            // Added after the base entries, so callers see inherited requirements first.
            entries.AddRange(local);
        }
		public override PDFVersion GetEntryVersion(string entry) {
			// the atomic _v_E_R_S_I_O_N wouldn't point us to the relevant release
			PDFVersion v = base.GetEntryVersion(entry);
			if (v != PDFVersion.Unknown) return v;
			switch (entry) {
				case "Type": v = PDFVersion.PDF10; break;
				case "S": v = PDFVersion.PDF10; break;
				case "T": v = PDFVersion.PDF10; break;
			}
			return v;
		}
		public override void Validate(Validation validation) {
			try {

				if (!validation.Start(this)) return;
				base.Validate(validation);
				ValidationContext = validation;

				// check type
				validation.Start("Type");
                switch (EntryType) {
 					// Type is optional; only a present value other than MediaDuration is reported.
 					case "MediaDuration": break;
                    case null: break;
                    default: validation.ReportIncorrectEntryValue(EntryType); break;
				}

				// check S
				validation.Start("S");
                string sVal = EntryS;
                // A missing S is reported, then the switch below accepts null so it is not
                // reported a second time as an incorrect value.
                if (sVal == null) validation.ReportMissingRequiredEntry();
                switch (sVal) {
					// I, F and T are the only values accepted for S.
					case "I": break;
					case "F": break;
					case "T": break;
                    case null: break;
                    default: validation.ReportIncorrectEntryValue(sVal); break;
				}

				// check T
				validation.Start("T");
                TimespanElement tRef = EntryT;
                // T is validated only when present and of timespan type.
                if (tRef != null) tRef.Validate(validation);

			} catch(Exception ex) {
				validation.ReportException(this, ex);
			} finally {
				ValidationContext = null;
				validation.Finish(this);
			}
		}
		#endregion
		#region dict entries

		/// <summary>
		/// Gets or sets the Type entry (optional).
        /// </summary>
		public string EntryType {
			get { return GetName("Type"); }
            set { SetName("Type", value); }
		}

		/// <summary>
		/// Gets or sets the S entry (required).
        /// </summary>
		public string EntryS {
			get { return GetName("S"); }
            set { SetName("S", value); }
		}

		/// <summary>
		/// Gets or sets the T entry (optional). Subclass: TimespanElement. Returns null if not present or of the wrong type.
        /// </summary>
		public TimespanElement EntryT {
			get {
                if (mEntryT == null) mEntryT = GetElement<TimespanElement>("T", false);
                return mEntryT;
			}
            set { mEntryT = SetElement<TimespanElement>("T", false, null, value); }
		}

		#endregion
		#region resources

		/// <include file='Help/Element.xml' path="doc/member[@name='M:WebAlvetor.ABCpdf12.Element.ClearCache']/*" />
        public override void ClearCache() {
            base.ClearCache();
            // Dropping the cached timespan makes the next read of T reload it from the dictionary.
            mEntryT = null;
        }
		#endregion
	}
}
