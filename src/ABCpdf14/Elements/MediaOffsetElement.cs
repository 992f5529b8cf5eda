using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf14.Objects;
using WebAlvetor.ABCpdf14.Atoms;

namespace WebAlvetor.ABCpdf14.Elements
{
    /// <summary>
    /// A dictionary expressing the current temporal playback offset
    /// </summary>
    public class MediaOffsetElement : Element
    {
        /// <summary>
        /// Create a new element.
        /// </summary>
        public MediaOffsetElement() : base()
        {
        }
        /// <summary>
        /// Create a new element from an <see cref="Atom"/>.
        /// </summary>
        /// <param name="atom">An atom.</param>
        /// <param name="host">An indirect object.</param>
        public MediaOffsetElement(Atom atom, IndirectObject host) : this()
        {
            // Only dictionary atoms are accepted, and others make the constructor throw.
            if (!Assign(atom, host)) throw new ArgumentException("atom");
        }
        /// <summary>
        /// Create a new element from an <see cref="IndirectObject"/>.
        /// </summary>
        /// <param name="obj">An indirect object.</param>
        public MediaOffsetElement(IndirectObject obj) : this()
        {
            if (!Assign(obj)) throw new ArgumentException("obj");
        }
        /// <summary>
        /// Create a new element related to an existing element.
        /// </summary>
        /// <param name="relation">The existing element.</param>
        /// <param name="options">Options defining where the new element should be stored.</param>
        public MediaOffsetElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
        {
            if (options == CreationOptions.Indirect) Indirect = true;
            if (options == CreationOptions.Direct) Indirect = false;
            // The element is created in the relation's host, so the relation must not be null.
            Create(relation.Host);
        }
        public override bool Assign(Atom atom, IndirectObject host)
        {
            // The subclasses inherit this check, so every offset kind must also be a dictionary.
            return base.Assign(atom, host) && Atom is DictAtom;
        }
        /// <summary>
        /// Create a clone of this element instance.
        /// </summary>
        /// <returns>The copy.</returns>
        public override object Clone()
        {
            return Element.Clone<MediaOffsetElement>(this, Indirect);
        }
        internal override void GetRequiredEntries(List<string> entries)
        {
            base.GetRequiredEntries(entries);
            // S is required for every offset kind, and the subclasses add their own entries on top
            // of it.
            entries.AddRange(new string[] { "S" });
        }
        public override PDFVersion GetEntryVersion(string entry)
        {
            PDFVersion v = base.GetEntryVersion(entry);
            // The base class answers first, and only Unknown entries reach the switch.
            if (v != PDFVersion.Unknown) return v;
            switch (entry)
            {
                case "Type": return PDFVersion.PDF10;
                case "S": return PDFVersion.PDF10;
            }
            return v;
        }
        public override void Validate(Validation validation)
        {
            try
            {
                // Returning early still runs the finally block, so Finish is always paired with
                // this call.
                if (!validation.Start(this)) return;
                base.Validate(validation);
                ValidationContext = validation;
                validation.Start("Type");
                string name = EntryType;
                // A missing Type passes. Only a present name other than MO is reported.
                if (name != "MO" && name != null) validation.ReportIncorrectEntryValue(name);
                validation.Start("S");
                name = EntryS;
                // A missing S is reported here once. Null is then skipped in the default branch.
                if (name == null)
                    validation.ReportMissingRequiredEntry();
                // T, F and M are the three offset kinds. The time, frame and marker subclasses
                // each narrow S to one of them.
                switch (name)
                {
                    case "T": break;
                    case "F": break;
                    case "M": break;
                    default:
                        if (name != null) validation.ReportIncorrectEntryValue(name);
                        break;
                }
            }
            catch (Exception e)
            {
                // Exceptions become reports and do not propagate.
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
		/// must be MO for a media offset dictionary.
		/// </summary>
		public string EntryType
		{
			get { return GetName("Type"); }
			set { SetName("Type", value); }
		}
		/// <summary>
		/// (Required) Specifies the kind of media offset being stored:
		/// T	"T"A media time offset
		/// F	"F"A media frame offset
		/// M	"M" A named or numbered media marker
		/// </summary>
		public string EntryS
		{
			get { return GetName("S"); }
			set { SetName("S", value); }
		}

        public override void ClearCache()
		{
			// This class caches no child wrappers, so there is nothing beyond the base to reset.
			base.ClearCache();
		}
	}
}
