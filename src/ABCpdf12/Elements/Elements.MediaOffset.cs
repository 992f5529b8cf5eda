using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Internal;
using WebAlvetor.ABCpdf12.Objects;

namespace WebAlvetor.ABCpdf12.Elements {
	/// <summary>
	/// Base wrapper for media offset dictionaries. It checks only Type and S; the frame, marker and
	/// time subclasses add their own keys.
	/// </summary>
	public class MediaOffsetElement : Element {
        #region construction
		/// <summary>
		/// Initializes a new instance of the <see cref="Element" /> class.
		/// </summary>
		public MediaOffsetElement() {
		}
		/// <summary>
		/// Initializes a new instance of the <see cref="Element" /> class.
		/// </summary>
		/// <param name="atom">Atom</param>
		/// <param name="host">Indirect object</param>
		/// <exception cref="System.ArgumentException">Throws an exception if atom or host are invalid.</exception>
		public MediaOffsetElement(Atom atom, IndirectObject host) : this() {
			if (!Assign(atom, host)) throw new ArgumentException("");
		}
		/// <summary>
		/// Initializes a new instance of the <see cref="Element" /> class.
		/// </summary>
		/// <param name="obj">Indirect object</param>
		/// <exception cref="System.ArgumentException">Throws an exception if atom or host are invalid.</exception>
		public MediaOffsetElement(IndirectObject obj) : this() {
			if (!Assign(obj)) throw new ArgumentException("");
		}
		/// <summary>
		/// Initializes a new instance of the <see cref="Element" /> class.
		/// </summary>
		/// <param name="relation">Element to whose host this Element will be added.</param>
		/// <param name="options">Creation options.</param>
		/// <exception cref="System.ArgumentException">Throws an exception if atom or host are invalid.</exception>
		public MediaOffsetElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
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
            return Clone<MediaOffsetElement>(this, Indirect);
		}
		#endregion
		#region validation
        /// <summary>
        /// S is the only entry the base offset requires.
        /// </summary>
        internal override void GetRequiredEntries(List<string> entries) {
            base.GetRequiredEntries(entries);

            // add entries needed by this object
            string[] local = new string[] { "S" };
            entries.AddRange(local);
        }
		public override PDFVersion GetEntryVersion(string entry) {
			// the atomic _v_E_R_S_I_O_N wouldn't point us to the relevant release
			PDFVersion v = base.GetEntryVersion(entry);
			if (v != PDFVersion.Unknown) return v;
			switch (entry) {
				case "Type": v = PDFVersion.PDF10; break;
				case "S": v = PDFVersion.PDF10; break;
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
                // A missing S is reported once; the null case below avoids a second report.
                if (sVal == null) validation.ReportMissingRequiredEntry();
                switch (sVal) {
					// T, F and M select the time, frame and marker forms handled by the
					// subclasses.
					case "T": break;
					case "F": break;
					case "M": break;
                    case null: break;
                    default: validation.ReportIncorrectEntryValue(sVal); break;
				}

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

		#endregion
		#region resources

		/// <include file='Help/Element.xml' path="doc/member[@name='M:WebAlvetor.ABCpdf12.Element.ClearCache']/*" />
        public override void ClearCache() {
            // No cached fields exist here, so only the base cache is cleared.
            base.ClearCache();
        }
		#endregion
	}
}
