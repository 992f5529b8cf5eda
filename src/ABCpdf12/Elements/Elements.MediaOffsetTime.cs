using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Internal;
using WebAlvetor.ABCpdf12.Objects;
using System.Diagnostics;

namespace WebAlvetor.ABCpdf12.Elements {
	/// <summary>
	/// Offset given by time. It keeps its own cached T because the base offset class has none.
	/// </summary>
	public class MediaOffsetTimeElement : MediaOffsetElement {
        #region object
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] protected TimespanElement mEntryT;
		#endregion
        #region construction
		/// <summary>
		/// Initializes a new instance of the <see cref="Element" /> class.
		/// </summary>
		public MediaOffsetTimeElement() {
		}
		/// <summary>
		/// Initializes a new instance of the <see cref="Element" /> class.
		/// </summary>
		/// <param name="atom">Atom</param>
		/// <param name="host">Indirect object</param>
		/// <exception cref="System.ArgumentException">Throws an exception if atom or host are invalid.</exception>
		public MediaOffsetTimeElement(Atom atom, IndirectObject host) : this() {
			if (!Assign(atom, host)) throw new ArgumentException("");
		}
		/// <summary>
		/// Initializes a new instance of the <see cref="Element" /> class.
		/// </summary>
		/// <param name="obj">Indirect object</param>
		/// <exception cref="System.ArgumentException">Throws an exception if atom or host are invalid.</exception>
		public MediaOffsetTimeElement(IndirectObject obj) : this() {
			if (!Assign(obj)) throw new ArgumentException("");
		}
		/// <summary>
		/// Initializes a new instance of the <see cref="Element" /> class.
		/// </summary>
		/// <param name="relation">Element to whose host this Element will be added.</param>
		/// <param name="options">Creation options.</param>
		/// <exception cref="System.ArgumentException">Throws an exception if atom or host are invalid.</exception>
		public MediaOffsetTimeElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}
		#endregion
		#region clone

        /// <include file='Help/Element.xml' path="doc/member[@name='M:WebAlvetor.ABCpdf12.Element.Clone']/*" />
		public override object Clone() {
            return Clone<MediaOffsetTimeElement>(this, Indirect);
		}
		#endregion
		#region validation
        /// <summary>
        /// The base adds S as well, so S appears twice in the list.
        /// </summary>
        internal override void GetRequiredEntries(List<string> entries) {
            base.GetRequiredEntries(entries);

            // add entries needed by this object
            string[] local = new string[] { "S", "T" };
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
 					case "MediaOffset": break;
                    case null: break;
                    default: validation.ReportIncorrectEntryValue(EntryType); break;
				}

				// check S
				validation.Start("S");
                string sVal = EntryS;
                if (sVal == null) validation.ReportMissingRequiredEntry();
                switch (sVal) {
					// Only T fits this subclass; other values are reported as incorrect.
					case "T": break;
                    case null: break;
                    default: validation.ReportIncorrectEntryValue(sVal); break;
				}

				// check T
				validation.Start("T");
                TimespanElement tRef = EntryT;
                // Unlike the duration wrapper, a missing T is reported here, and the content is
                // checked only when T is present.
                if (tRef == null) validation.ReportMissingRequiredEntry();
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
		/// Gets or sets the T entry (required). Subclass: TimespanElement. Returns null if not present or of the wrong type.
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
