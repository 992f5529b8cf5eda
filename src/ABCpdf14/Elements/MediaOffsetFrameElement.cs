using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf14.Objects;
using WebAlvetor.ABCpdf14.Atoms;

namespace WebAlvetor.ABCpdf14.Elements
{
    /// <summary>
    /// A media offset dictionary expressing a media frame offset
    /// </summary>
    public class MediaOffsetFrameElement : MediaOffsetElement
    {
        /// <summary>
        /// Create a new element.
        /// </summary>
        public MediaOffsetFrameElement() : base()
        {
        }
        /// <summary>
        /// Create a new element from an <see cref="Atom"/>.
        /// </summary>
        /// <param name="atom">An atom.</param>
        /// <param name="host">An indirect object.</param>
        public MediaOffsetFrameElement(Atom atom, IndirectObject host) : this()
        {
            // Assign is inherited from MediaOffsetElement, so only a dictionary atom is accepted.
            if (!Assign(atom, host)) throw new ArgumentException("atom");
        }
        /// <summary>
        /// Create a new element from an <see cref="IndirectObject"/>.
        /// </summary>
        /// <param name="obj">An indirect object.</param>
        public MediaOffsetFrameElement(IndirectObject obj) : this()
        {
            if (!Assign(obj)) throw new ArgumentException("obj");
        }
        /// <summary>
        /// Create a new element related to an existing element.
        /// </summary>
        /// <param name="relation">The existing element.</param>
        /// <param name="options">Options defining where the new element should be stored.</param>
        public MediaOffsetFrameElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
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
            return Element.Clone<MediaOffsetFrameElement>(this, Indirect);
        }
        internal override void GetRequiredEntries(List<string> entries)
        {
            base.GetRequiredEntries(entries);
            // F, the frame number, is added after the entries the base offset requires.
            entries.AddRange(new string[] { "S", "F" });
        }
        public override PDFVersion GetEntryVersion(string entry)
        {
            PDFVersion v = base.GetEntryVersion(entry);
            if (v != PDFVersion.Unknown) return v;
            switch (entry)
            {
                case "Type": return PDFVersion.PDF10;
                case "S": return PDFVersion.PDF10;
                case "F": return PDFVersion.PDF10;
            }
            return v;
        }
        public override void Validate(Validation validation)
        {
            try
            {
                if (!validation.Start(this)) return;
                // The base offset checks run first and allow T, F or M for S. This override then
                // accepts only F.
                base.Validate(validation);
                ValidationContext = validation;
                validation.Start("Type");
                string name = EntryType;
                // A missing Type passes. Only a present name other than MO is reported.
                if (name != "MO" && name != null) validation.ReportIncorrectEntryValue(name);
                validation.Start("S");
                name = EntryS;
                if (name == null)
                    validation.ReportMissingRequiredEntry();
                switch (name)
                {
                    // Only F is accepted for a frame offset. Any other present name is reported.
                    case "F": break;
                    default:
                        if (name != null) validation.ReportIncorrectEntryValue(name);
                        break;
                }
                validation.Start("F");
                // Only the absence of F is reported. Any number, including 0 or a negative one,
                // passes.
                if (!EntryF.HasValue) validation.ReportMissingRequiredEntry();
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
        /// (Required) Specifies the frame number to which to seek
        /// </summary>
        public int? EntryF
		{
			// F is read and written as an integer number entry.
			get { return GetNum("F"); }
			set { SetNum("F", value); }
		}

        public override void ClearCache()
		{
			base.ClearCache();
		}
	}
}
