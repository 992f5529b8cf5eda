using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Internal;
using WebAlvetor.ABCpdf12.Objects;

namespace WebAlvetor.ABCpdf12.Elements {
	/// <summary>
	/// Offset given by frame number. The base Validate already accepts S values of T, F and M; this
	/// override narrows S to F and also requires F.
	/// </summary>
	public class MediaOffsetFrameElement : MediaOffsetElement {
        #region construction
		/// <summary>
		/// Initializes a new instance of the <see cref="Element" /> class.
		/// </summary>
		public MediaOffsetFrameElement() {
		}
		/// <summary>
		/// Initializes a new instance of the <see cref="Element" /> class.
		/// </summary>
		/// <param name="atom">Atom</param>
		/// <param name="host">Indirect object</param>
		/// <exception cref="System.ArgumentException">Throws an exception if atom or host are invalid.</exception>
		public MediaOffsetFrameElement(Atom atom, IndirectObject host) : this() {
			if (!Assign(atom, host)) throw new ArgumentException("");
		}
		/// <summary>
		/// Initializes a new instance of the <see cref="Element" /> class.
		/// </summary>
		/// <param name="obj">Indirect object</param>
		/// <exception cref="System.ArgumentException">Throws an exception if atom or host are invalid.</exception>
		public MediaOffsetFrameElement(IndirectObject obj) : this() {
			if (!Assign(obj)) throw new ArgumentException("");
		}
		/// <summary>
		/// Initializes a new instance of the <see cref="Element" /> class.
		/// </summary>
		/// <param name="relation">Element to whose host this Element will be added.</param>
		/// <param name="options">Creation options.</param>
		/// <exception cref="System.ArgumentException">Throws an exception if atom or host are invalid.</exception>
		public MediaOffsetFrameElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}
		#endregion
		#region clone

        /// <include file='Help/Element.xml' path="doc/member[@name='M:WebAlvetor.ABCpdf12.Element.Clone']/*" />
		public override object Clone() {
            return Clone<MediaOffsetFrameElement>(this, Indirect);
		}
		#endregion
		#region validation
        /// <summary>
        /// The base adds S as well, so S appears twice in the list.
        /// </summary>
        internal override void GetRequiredEntries(List<string> entries) {
            base.GetRequiredEntries(entries);

            // add entries needed by this object
            string[] local = new string[] { "S", "F" };
            entries.AddRange(local);
        }
		public override PDFVersion GetEntryVersion(string entry) {
			// the atomic _v_E_R_S_I_O_N wouldn't point us to the relevant release
			PDFVersion v = base.GetEntryVersion(entry);
			if (v != PDFVersion.Unknown) return v;
			switch (entry) {
				case "Type": v = PDFVersion.PDF10; break;
				case "S": v = PDFVersion.PDF10; break;
				case "F": v = PDFVersion.PDF10; break;
			}
			return v;
		}
		public override void Validate(Validation validation) {
			try {

				if (!validation.Start(this)) return;
				// Runs the base S check as well, so a wrong S can be reported both there and
				// below.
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
					// Only F fits this subclass, so T or M is reported here as an incorrect value.
					case "F": break;
                    case null: break;
                    default: validation.ReportIncorrectEntryValue(sVal); break;
				}

				// check F
				validation.Start("F");
                int? fVal = EntryF;
                // Only absence is reported; a negative frame number is not checked.
                if (fVal == null) validation.ReportMissingRequiredEntry();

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
		/// Gets or sets the F entry.  This key specifies the targeted frame by its frame number. The first frame shall be frame 0.
        /// </summary>
		public int? EntryF {
			// Frame numbers start at 0, so the first frame is F = 0.
			get { return GetNum("F"); }
            set { SetNum("F", value); }
		}

		#endregion
		#region resources

		/// <include file='Help/Element.xml' path="doc/member[@name='M:WebAlvetor.ABCpdf12.Element.ClearCache']/*" />
        public override void ClearCache() {
            base.ClearCache();
        }
		#endregion
	}
}
