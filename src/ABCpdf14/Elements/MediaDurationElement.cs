using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf14.Objects;
using WebAlvetor.ABCpdf14.Atoms;

namespace WebAlvetor.ABCpdf14.Elements
{
    /// <summary>
    /// A container for referencing a media instance, and specifying the its default temporal behavior
    /// </summary>
    public class MediaDurationElement : Element
    {
        /// <summary>
        /// Cached wrapper for T. It is filled on first read and cleared in ClearCache.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected TimespanElement mEntryT;
        /// <summary>
        /// Create a new element.
        /// </summary>
        public MediaDurationElement() : base()
        {
        }
        /// <summary>
        /// Create a new element from an <see cref="Atom"/>.
        /// </summary>
        /// <param name="atom">An atom.</param>
        /// <param name="host">An indirect object.</param>
        public MediaDurationElement(Atom atom, IndirectObject host) : this()
        {
            // Only dictionary atoms are accepted. Any other atom makes the constructor throw.
            if (!Assign(atom, host)) throw new ArgumentException("atom");
        }
        /// <summary>
        /// Create a new element from an <see cref="IndirectObject"/>.
        /// </summary>
        /// <param name="obj">An indirect object.</param>
        public MediaDurationElement(IndirectObject obj) : this()
        {
            if (!Assign(obj)) throw new ArgumentException("obj");
        }
        /// <summary>
        /// Create a new element related to an existing element.
        /// </summary>
        /// <param name="relation">The existing element.</param>
        /// <param name="options">Options defining where the new element should be stored.</param>
        public MediaDurationElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
        {
            if (options == CreationOptions.Indirect) Indirect = true;
            if (options == CreationOptions.Direct) Indirect = false;
            // The element is created in the relation's host. A null relation throws before
            // anything is created.
            Create(relation.Host);
        }
        public override bool Assign(Atom atom, IndirectObject host)
        {
            // The dictionary check runs only after the base assignment has succeeded.
            return base.Assign(atom, host) && Atom is DictAtom;
        }
        /// <summary>
        /// Create a clone of this element instance.
        /// </summary>
        /// <returns>The copy.</returns>
        public override object Clone()
        {
            return Element.Clone<MediaDurationElement>(this, Indirect);
        }
        internal override void GetRequiredEntries(List<string> entries)
        {
            base.GetRequiredEntries(entries);
            // S and T are added after whatever entries the base class requires.
            entries.AddRange(new string[] { "S", "T" });
        }
        public override PDFVersion GetEntryVersion(string entry)
        {
            PDFVersion v = base.GetEntryVersion(entry);
            // The base class answers first. The entries below are only consulted when the base
            // returns Unknown.
            if (v != PDFVersion.Unknown) return v;
            switch (entry)
            {
                case "Type": return PDFVersion.PDF10;
                case "S": return PDFVersion.PDF10;
                case "T": return PDFVersion.PDF10;
            }
            return v;
        }
        public override void Validate(Validation validation)
        {
            try
            {
                if (!validation.Start(this)) return;
                base.Validate(validation);
                ValidationContext = validation;
                validation.Start("Type");
                string name = EntryType;
                // A missing Type passes. Only a present name other than MD is reported.
                if (name != "MD" && name != null) validation.ReportIncorrectEntryValue(name);
                validation.Start("S");
                name = EntryS;
                // A missing S is reported once here. Null then reaches the default branch and is
                // skipped, so it is not reported a second time.
                if (name == null)
                    validation.ReportMissingRequiredEntry();
                switch (name)
                {
                    // S may only be I, F or T. Any other present name is reported as incorrect.
                    case "I": break;
                    case "F": break;
                    case "T": break;
                    default:
                        if (name != null) validation.ReportIncorrectEntryValue(name);
                        break;
                }
                validation.Start("T");
                Element obj = EntryT;
                // The timespan is validated only when it is present, and with the same validation.
                if (obj != null) obj.Validate(validation);
            }
            catch (Exception e)
            {
                // Exceptions become reports. The finally block still clears the context and calls
                // Finish.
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
		/// must be MD for a media duration parameters dictionary.
		/// </summary>
		public string EntryType
		{
			get { return GetName("Type"); }
			set { SetName("Type", value); }
		}
		/// <summary>
		/// (Required) Indicates how the stop condition, if any, should be interpreted:
		/// C	"C"Stop after the specified duration, if the content hasn't finished sooner. If the media instance is an animated GIF, interpret multiple iterations as continuous. With media likely to have a variable duration, such as audio or video, serves to units of time only, not repetitions of a sample; for example, specifying a 3-second duration when a required 6-second asset is unavailable only causes the existing 6-second asset to play 3 seconds, and then stop when the 3 seconds expires, rather than playing 3 seconds and then looping back for another 3 seconds.
		/// T	"T" Interpret and use as a literal repetition count for an animated GIF, or in the case of video or audio, at least as a convenient approximation of an appropriate looping construct to use in a container components such as a MediaClip.
		/// </summary>
		public string EntryS
		{
			get { return GetName("S"); }
			set { SetName("S", value); }
		}
		/// <summary>
		/// (Required) A value that may be interpreted depending on the value of the S entry to stop playback after a specific interval. 
		/// If the player's native unit is not time-based (and displays no recognizable time unit), 
		/// do not use this value to limit playback (but retain the entry to ensure round-trip playback parameter integrity); 
		/// the player should display a timeless control panel. See the description below for additional interpretational considerations.
		/// </summary>
		public TimespanElement EntryT
		{
			get
			{
				// Lazy load. A missing T keeps the field null and is looked up again on the next
				// read.
				if (mEntryT == null) mEntryT = GetElement<TimespanElement>("T", false, null);
				return mEntryT;
			}
			set { mEntryT = SetElement<TimespanElement>("T", false, null, value); }
		}

        public override void ClearCache()
		{
			base.ClearCache();
            // Drops the cached timespan so the next read goes back to the dictionary.
            mEntryT = null;
		}
	}
}
