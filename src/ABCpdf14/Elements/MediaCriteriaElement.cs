using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf14.Objects;
using WebAlvetor.ABCpdf14.Atoms;

namespace WebAlvetor.ABCpdf14.Elements
{
    /// <summary>
    /// A set of one or more specifications for an implementation to compare against a set of criteria. 
    /// The implementation shouldd query each one in sequence until a specification in the collection is satisfied, and then stop. 
    /// The first satisfied specification may thereafter be used for all media instances governed by the specification’s parent MediaCriteria object
    /// </summary>
    public class MediaCriteriaElement : Element
    {
        /// <summary>
        /// Cached wrapper for the D entry. It is filled on first read and reset in ClearCache so
        /// that it is rebuilt from the dictionary.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected Element mEntryD;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected Element mEntryZ;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected ArrayElement<SoftwareIdentifierElement> mEntryV;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<string> mEntryP;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<string> mEntryL;
        /// <summary>
        /// Create a new element.
        /// </summary>
        public MediaCriteriaElement() : base()
        {
        }
        /// <summary>
        /// Create a new element from an <see cref="Atom"/>.
        /// </summary>
        /// <param name="atom">An atom.</param>
        /// <param name="host">An indirect object.</param>
        public MediaCriteriaElement(Atom atom, IndirectObject host) : this()
        {
            // Assign returns false for any atom that is not a dictionary. The constructor then
            // throws rather than leave an element bound to some other kind of object.
            if (!Assign(atom, host)) throw new ArgumentException("atom");
        }
        /// <summary>
        /// Create a new element from an <see cref="IndirectObject"/>.
        /// </summary>
        /// <param name="obj">An indirect object.</param>
        public MediaCriteriaElement(IndirectObject obj) : this()
        {
            if (!Assign(obj)) throw new ArgumentException("obj");
        }
        /// <summary>
        /// Create a new element related to an existing element.
        /// </summary>
        /// <param name="relation">The existing element.</param>
        /// <param name="options">Options defining where the new element should be stored.</param>
        public MediaCriteriaElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
        {
            // CreationOptions.Default matches neither test, so Indirect keeps whatever the base
            // constructor chose.
            if (options == CreationOptions.Indirect) Indirect = true;
            if (options == CreationOptions.Direct) Indirect = false;
            // The new dictionary goes into the same host as the relation, so relation must not be
            // null.
            Create(relation.Host);
        }
        public override bool Assign(Atom atom, IndirectObject host)
        {
            // The base assignment runs first. The && means Atom is only checked for a dictionary
            // once that assignment has succeeded.
            return base.Assign(atom, host) && Atom is DictAtom;
        }
        /// <summary>
        /// Create a clone of this element instance.
        /// </summary>
        /// <returns>The copy.</returns>
        public override object Clone()
        {
            // The current Indirect setting is passed on, so the clone is stored the same way as
            // this element.
            return Element.Clone<MediaCriteriaElement>(this, Indirect);
        }
        public override PDFVersion GetEntryVersion(string entry)
        {
            // Entries the base class knows take precedence. The switch only answers for entries
            // the base reports as Unknown.
            PDFVersion v = base.GetEntryVersion(entry);
            if (v != PDFVersion.Unknown) return v;
            switch (entry)
            {
                case "Type": return PDFVersion.PDF10;
                case "A": return PDFVersion.PDF10;
                case "C": return PDFVersion.PDF10;
                case "O": return PDFVersion.PDF10;
                case "S": return PDFVersion.PDF10;
                case "R": return PDFVersion.PDF10;
                case "D": return PDFVersion.PDF10;
                case "Z": return PDFVersion.PDF10;
                case "V": return PDFVersion.PDF10;
                case "P": return PDFVersion.PDF10;
                case "L": return PDFVersion.PDF10;
            }
            // Entries not listed here fall through and stay Unknown.
            return v;
        }
        public override void Validate(Validation validation)
        {
            try
            {
                // Returning here still runs the finally block, so Finish is called even when Start
                // declines this element.
                if (!validation.Start(this)) return;
                base.Validate(validation);
                // The context stays set while the entries are read below. The finally block always
                // clears it, even after an exception.
                ValidationContext = validation;
                validation.Start("Type");
                string name = EntryType;
                // Type is optional, so a missing name passes. Only a present name other than
                // MediaCriteria is reported.
                if (name != "MediaCriteria" && name != null) validation.ReportIncorrectEntryValue(name);
                validation.Start("A");
                // The flags are read through their getters only, and their values are not checked.
                bool? val = EntryA;
                validation.Start("C");
                val = EntryC;
                validation.Start("O");
                val = EntryO;
                validation.Start("S");
                val = EntryS;
                validation.Start("R");
                int? num = EntryR;
                validation.Start("D");
                Element obj = EntryD;
                // A nested element is validated against the same validation, so its reports are
                // gathered with this one's.
                if (obj != null) obj.Validate(validation);
                validation.Start("Z");
                obj = EntryZ;
                if (obj != null) obj.Validate(validation);
                validation.Start("V");
                ArrayElement<SoftwareIdentifierElement> arr = EntryV;
                if (arr != null)
                {
                    SoftwareIdentifierElement el;
                    int n = arr.Count;
                    try
                    {
                        // EntryV has just filled mEntryV, so the field is not null here. The
                        // context is handed to the array only while its items are read.
                        mEntryV.ValidationContext = ValidationContext;
                        for (int i = 0; i < n; i++)
                        {
                            el = arr[i];
                            // Null items are skipped, so an array with gaps still validates its
                            // remaining dictionaries.
                            if (el != null) el.Validate(validation);
                        }
                    }
                    finally { mEntryV.ValidationContext = null; }
                }
                validation.Start("P");
                IList<string> iList = EntryP;
                if (iList != null)
                {
                    int n = iList.Count;
                    string s;
                    try
                    {
                        // Each language string is read through the array while it holds the
                        // context. No value is checked.
                        mEntryP.ValidationContext = ValidationContext;
                        for (int i = 0; i < n; i++)
                        {
                            s = iList[i];
                        }
                    }
                    finally { mEntryP.ValidationContext = null; }
                }
                validation.Start("L");
                iList = EntryL;
                if (iList != null)
                {
                    int n = iList.Count;
                    string s;
                    try
                    {
                        mEntryL.ValidationContext = ValidationContext;
                        for (int i = 0; i < n; i++)
                        {
                            s = iList[i];
                        }
                    }
                    finally { mEntryL.ValidationContext = null; }
                }
            }
            catch (Exception e)
            {
                // Any exception is turned into a report and does not propagate, so one bad element
                // does not stop validation of the rest.
                validation.ReportException(this, e);
            }
            finally
            {
                ValidationContext = null;
                validation.Finish(this);
            }
        }
		 
		/// <summary>
		/// (Optional; PDF 1.2) The type of PDF object that this dictionary describes; 
		/// must be MCD for a media criteria dictionary.
		/// </summary>
		public string EntryType
		{
			get { return GetName("Type"); }
			set { SetName("Type", value); }
		}
		/// <summary>
		/// (Optional) Indicates whether the player should operate in asynchronous mode by scaling its playback speed as needed to preserve synchronization (see 9.3.3, "Speed and Synchronization"), 
		/// or ignore playback rate entirely and simply play each media clip individually in the order in which it appears within its sequence. 
		/// Valid values are 	true (the default) and false.
		/// </summary>
		public bool? EntryA
		{
			get { return GetBool("A"); }
			set { SetBool("A", value); }
		}
		/// <summary>
		/// (Optional) Indicates whether the player should employ both visual and auditory cues to indicate that it is buffering (storing media and possibly pausing playback temporarily in order to allow a sufficient amount to accumulate to assure smooth playback), for example all C (controls) bits set in the configurations associated with the criteria specification. 
		/// Valid values are true (the default) and false.
		/// </summary>
		public bool? EntryC
		{
			get { return GetBool("C"); }
			set { SetBool("C", value); }
		}
		/// <summary>
		/// (Optional) Indicates whether the player should enable the user to open new media by means outside the control of 
		/// the given Rich Media structure, for example U (user-editable) bit set in the configurations associated with the criteria specification. 
		/// Valid values are true and false (the default).
		/// </summary>
		public bool? EntryO
		{
			get { return GetBool("O"); }
			set { SetBool("O", value); }
		}
		/// <summary>
		/// (Optional) Indicates whether the player should enable the user to select from a list of available alternates, 
		/// for example A (alternates) bit set in the configurations associated with the criteria specification. 
		/// Valid values are true and false (the default).
		/// </summary>
		public bool? EntryS
		{
			get { return GetBool("S"); }
			set { SetBool("S", value); }
		}
		/// <summary>
		/// (Optional) An indication of the recommended approximate lower limit on the bit rate at which the player should store media in anticipation of playback (to be applied to the first matching configuration specification; see 13.2.2.2, "MediaPlayerInfo Arrays"). 
		/// A value of 0 (the default) means that the property should not be used to determine rejection, but may be used for sorting other eligible configurations.
		/// </summary>
		public int? EntryR
		{
			get { return GetNum("R"); }
			set { SetNum("R", value); }
		}
		/// <summary>
		/// (Optional) A date indicating the lowest or earliest acceptable version of the player in combination with the runtime, for example as stored in an info object in the PI dictionary (see 13.2.2.2, "MediaPlayerInfo Arrays"). 
		/// The Date type is described in Table 3.11 in 3.8.3, "Dates." PDF viewers comparing the two dates should use the “Alignment of Dates to the PDF Specification” described in that section.
		/// </summary>
		public Element EntryD
		{
			get
			{
				// Lazy load. A missing entry leaves the field null, so the lookup is tried again
				// on every read until D exists.
				if (mEntryD == null) mEntryD = GetElement<Element>("D", false, null);
				return mEntryD;
			}
			// The setter keeps the wrapper it gets back, so later reads return that same instance.
			set { mEntryD = SetElement<Element>("D", false, null, value); }
		}
		/// <summary>
		/// (Optional) A date indicating the highest or latest acceptable version of the player in combination with the runtime. 
		/// The Date type is described in Table 3.11 in 3.8.3, "Dates." 
		/// PDF viewers comparing the two dates should use the “Alignment of Dates to the PDF Specification” described in that section.
		/// </summary>
		public Element EntryZ
		{
			get
			{
				if (mEntryZ == null) mEntryZ = GetElement<Element>("Z", false, null);
				return mEntryZ;
			}
			set { mEntryZ = SetElement<Element>("Z", false, null, value); }
		}
		/// <summary>
		/// (Optional) An array of one or more software identifier dictionaries (see “Software Identifier Dictionaries” below) specifying criteria on which a match of software compatibility (whose evaluation is implementation-dependent) is based.
		/// </summary>
		public ArrayElement<SoftwareIdentifierElement> EntryV
		{
			get
			{
				if (mEntryV == null) mEntryV = GetArrayElement<SoftwareIdentifierElement>("V", false, false, false, null);
				return mEntryV;
			}
			set { mEntryV = SetArrayElement<SoftwareIdentifierElement>("V", false, false, false, null, value); }
		}
		/// <summary>
		/// (Optional) An array of text strings, each of which specifies a natural language or languages in which the PDF reader is expected to be fluent; 
		/// these strings follow the syntax for Language-Tag in IETF RFC 3066, Tags for the Identification of Languages. 
		/// For the strings permitted by RFC 3066, see http://www.iana.org/assignments/language-tags 
		/// (see also 5.5.6, "Natural Language Specification"). 
		/// For example, US indicates American English, and FR indicates French. The default value is an empty array, which is interpreted as a wildcard that matches any language. 
		/// To indicate any language including the user's, the array should be empty or contain the value * (asterisk). For this reason, asterisk is reserved and may not be used as a language string.
		/// </summary>
		public IList<string> EntryP
		{
			get
			{
				// P items are stored as names while L items are stored as strings. Swapping the
				// atomic type would change how the entries are written.
				if (mEntryP == null) mEntryP = GetAtomicArrayElement<string>("P", false, AtomicTypes.Names);
				return mEntryP;
			}
			// The current cached array is passed in so the setter can work from it. The result
			// replaces the cache.
			set { mEntryP = SetAtomicArrayElement<string>("P", AtomicTypes.Names, mEntryP, value); }
		}
		/// <summary>
		/// (Optional) An array of text strings, each of which specifies a finer location within the country or cluster of locations specified by the P entry than P itself specifies. 
		/// For example, P might specify Taiwan and the filter L might specify Hsi-Chu City.
		/// </summary>
		public IList<string> EntryL
		{
			get
			{
				if (mEntryL == null) mEntryL = GetAtomicArrayElement<string>("L", false, AtomicTypes.Strings);
				return mEntryL;
			}
			set { mEntryL = SetAtomicArrayElement<string>("L", AtomicTypes.Strings, mEntryL, value); }
		}

        /// <summary>
        /// Every cached wrapper is dropped so the next read reflects the underlying dictionary.
        /// </summary>
        public override void ClearCache()
		{
			base.ClearCache();
            mEntryD = null;
            mEntryZ = null;
            mEntryV = null;
            mEntryP = null;
            mEntryL = null;
		}
	}
}
