using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf14.Objects;
using WebAlvetor.ABCpdf14.Atoms;

namespace WebAlvetor.ABCpdf14.Elements
{
    /// <summary>
    /// A media offset dictionary expressing a named or numbered media marker
    /// </summary>
    public class MediaOffsetMarkerElement : MediaOffsetElement
    {
        /// <summary>
        /// Create a new element.
        /// </summary>
        public MediaOffsetMarkerElement() : base()
        {
        }
        /// <summary>
        /// Create a new element from an <see cref="Atom"/>.
        /// </summary>
        /// <param name="atom">An atom.</param>
        /// <param name="host">An indirect object.</param>
        public MediaOffsetMarkerElement(Atom atom, IndirectObject host) : this()
        {
            // Assign is inherited from MediaOffsetElement, so only a dictionary atom is accepted.
            if (!Assign(atom, host)) throw new ArgumentException("atom");
        }
        /// <summary>
        /// Create a new element from an <see cref="IndirectObject"/>.
        /// </summary>
        /// <param name="obj">An indirect object.</param>
        public MediaOffsetMarkerElement(IndirectObject obj) : this()
        {
            if (!Assign(obj)) throw new ArgumentException("obj");
        }
        /// <summary>
        /// Create a new element related to an existing element.
        /// </summary>
        /// <param name="relation">The existing element.</param>
        /// <param name="options">Options defining where the new element should be stored.</param>
        public MediaOffsetMarkerElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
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
            return Element.Clone<MediaOffsetMarkerElement>(this, Indirect);
        }
        internal override void GetRequiredEntries(List<string> entries)
        {
            base.GetRequiredEntries(entries);
            // M, the marker, is added after the entries the base offset requires.
            entries.AddRange(new string[] { "S", "M" });
        }
        public override PDFVersion GetEntryVersion(string entry)
        {
            PDFVersion v = base.GetEntryVersion(entry);
            if (v != PDFVersion.Unknown) return v;
            switch (entry)
            {
                case "Type": return PDFVersion.PDF10;
                case "S": return PDFVersion.PDF10;
                case "M": return PDFVersion.PDF10;
            }
            return v;
        }
        public override void Validate(Validation validation)
        {
            try
            {
                if (!validation.Start(this)) return;
                // The base offset checks run first and allow T, F or M for S. This override then
                // accepts only M.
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
                    // Only M is accepted for a marker offset. Any other present name is reported.
                    case "M": break;
                    default:
                        if (name != null) validation.ReportIncorrectEntryValue(name);
                        break;
                }
                validation.Start("M");
                // Only a missing M is reported. An empty string counts as present and passes.
                if (EntryM == null) validation.ReportMissingRequiredEntry();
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
        /// (Required) Indicates the marker at which to seek, relative to the beginning of the temporal event. 
        /// For example, 24 may indicate the 24th marker starting at the beginning of the temporal event.
        /// </summary>
        public string EntryM
		{
			// The marker is kept as a string, so a numbered marker such as 24 is read and written
			// as text.
			get { return GetString("M"); }
			set { SetString("M", value); }
		}

        public override void ClearCache()
		{
			base.ClearCache();
		}
	}
}
