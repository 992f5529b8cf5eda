using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf14.Objects;
using WebAlvetor.ABCpdf14.Atoms;

namespace WebAlvetor.ABCpdf14.Elements
{
    /// <summary>
    /// A media offset dictionary expressing a literal media time offset
    /// </summary>
    public class MediaOffsetTimeElement : MediaOffsetElement
    {
        /// <summary>
        /// Cached wrapper for T. It is reset in ClearCache along with the base caches.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected TimespanElement mEntryT;
        /// <summary>
        /// Create a new element.
        /// </summary>
        public MediaOffsetTimeElement() : base()
        {
        }
        /// <summary>
        /// Create a new element from an <see cref="Atom"/>.
        /// </summary>
        /// <param name="atom">An atom.</param>
        /// <param name="host">An indirect object.</param>
        public MediaOffsetTimeElement(Atom atom, IndirectObject host) : this()
        {
            // Assign is inherited from MediaOffsetElement, so only a dictionary atom is accepted.
            if (!Assign(atom, host)) throw new ArgumentException("atom");
        }
        /// <summary>
        /// Create a new element from an <see cref="IndirectObject"/>.
        /// </summary>
        /// <param name="obj">An indirect object.</param>
        public MediaOffsetTimeElement(IndirectObject obj) : this()
        {
            if (!Assign(obj)) throw new ArgumentException("obj");
        }
        /// <summary>
        /// Create a new element related to an existing element.
        /// </summary>
        /// <param name="relation">The existing element.</param>
        /// <param name="options">Options defining where the new element should be stored.</param>
        public MediaOffsetTimeElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
        {
            if (options == CreationOptions.Indirect) Indirect = true;
            if (options == CreationOptions.Direct) Indirect = false;
            // The element is created in the relation's host, so the relation must not be null.
            Create(relation.Host);
        }
        /// <summary>
        /// Create a clone of this element instance.
        /// </summary>
        /// <returns>The copy.</returns>
        public override object Clone()
        {
            // The clone keeps this subclass type and the current Indirect setting.
            return Element.Clone<MediaOffsetTimeElement>(this, Indirect);
        }
        internal override void GetRequiredEntries(List<string> entries)
        {
            base.GetRequiredEntries(entries);
            // T, the elapsed time, is added after the entries the base offset requires.
            entries.AddRange(new string[] { "S", "T" });
        }
        public override PDFVersion GetEntryVersion(string entry)
        {
            PDFVersion v = base.GetEntryVersion(entry);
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
                // The base offset checks run first and allow T, F or M for S. This override then
                // accepts only T.
                base.Validate(validation);
                ValidationContext = validation;
                validation.Start("Type");
                string name = EntryType;
                if (name != "MO" && name != null) validation.ReportIncorrectEntryValue(name);
                validation.Start("S");
                name = EntryS;
                if (name == null)
                    validation.ReportMissingRequiredEntry();
                switch (name)
                {
                    // Only T is accepted for a time offset. Any other present name is reported.
                    case "T": break;
                    default:
                        if (name != null) validation.ReportIncorrectEntryValue(name);
                        break;
                }
                validation.Start("T");
                Element obj = EntryT;
                // Unlike the duration dictionary, a missing T is reported here. A present T is
                // then validated in its own right.
                if (obj == null) validation.ReportMissingRequiredEntry();
                if (obj != null) obj.Validate(validation);
            }
            catch (Exception e)
            {
                validation.ReportException(this, e);
            }
            finally
            {
                ValidationContext = null;
                validation.Finish(this);
            }
        }
        /// <summary>
        /// (Required) Specifies the elapsed time to which to seek
        /// </summary>
        public TimespanElement EntryT
		{
			get
			{
				// Lazy load. A missing T leaves the field null and is looked up again on the next
				// read.
				if (mEntryT == null) mEntryT = GetElement<TimespanElement>("T", false, null);
				return mEntryT;
			}
			set { mEntryT = SetElement<TimespanElement>("T", false, null, value); }
		}

        public override void ClearCache()
		{
			base.ClearCache();
            // The cached timespan is cleared after the base caches so the next read rebuilds it
            // from the dictionary.
            mEntryT = null;
		}
	}
}
