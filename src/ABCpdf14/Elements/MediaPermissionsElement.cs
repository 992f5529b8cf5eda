using System;
using WebAlvetor.ABCpdf14.Objects;
using WebAlvetor.ABCpdf14.Atoms;

namespace WebAlvetor.ABCpdf14.Elements
{
    /// <summary>
    /// A dictionary defining what operations are permitted on a given media instance
    /// </summary>
    public class MediaPermissionsElement : Element
    {
        /// <summary>
        /// Create a new element.
        /// </summary>
        public MediaPermissionsElement() : base()
        {
        }
        /// <summary>
        /// Create a new element from an <see cref="Atom"/>.
        /// </summary>
        /// <param name="atom">An atom.</param>
        /// <param name="host">An indirect object.</param>
        public MediaPermissionsElement(Atom atom, IndirectObject host) : this()
        {
            // Only dictionary atoms are accepted, and others make the constructor throw.
            if (!Assign(atom, host)) throw new ArgumentException("atom");
        }
        /// <summary>
        /// Create a new element from an <see cref="IndirectObject"/>.
        /// </summary>
        /// <param name="obj">An indirect object.</param>
        public MediaPermissionsElement(IndirectObject obj) : this()
        {
            if (!Assign(obj)) throw new ArgumentException("obj");
        }
        /// <summary>
        /// Create a new element related to an existing element.
        /// </summary>
        /// <param name="relation">The existing element.</param>
        /// <param name="options">Options defining where the new element should be stored.</param>
        public MediaPermissionsElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
        {
            if (options == CreationOptions.Indirect) Indirect = true;
            if (options == CreationOptions.Direct) Indirect = false;
            // The element is created in the relation's host, so the relation must not be null.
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
            // The clone keeps the current Indirect setting.
            return Element.Clone<MediaPermissionsElement>(this, Indirect);
        }
        public override PDFVersion GetEntryVersion(string entry)
        {
            PDFVersion v = base.GetEntryVersion(entry);
            // The base class answers first, and only Unknown entries reach the switch.
            if (v != PDFVersion.Unknown) return v;
            switch (entry)
            {
                case "Type": return PDFVersion.PDF10;
                case "TF": return PDFVersion.PDF10;
            }
            return v;
        }
        public override void Validate(Validation validation)
        {
            try
            {
                // Returning early still runs the finally block, so Finish is always called.
                if (!validation.Start(this)) return;
                base.Validate(validation);
                ValidationContext = validation;
                validation.Start("Type");
                string name = EntryType;
                // A missing Type passes. Only a present name other than MP is reported.
                if (name != "MP" && name != null) validation.ReportIncorrectEntryValue(name);
                validation.Start("TF");
                // TF is only read under the validation context. Its value is not checked.
                string val = EntryTF;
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
		/// (Optional; PDF 1.2) The type of PDF object that this dictionary describes; 
		/// must be MP for a media permissions dictionary.
		/// </summary>
		public string EntryType
		{
			get { return GetName("Type"); }
			set { SetName("Type", value); }
		}
		/// <summary>
		/// (Optional) Indicates whether and how the player should permit temporary storage of the media data. 
		/// Valid values are:
		/// 	The absence of this entry, or the value false indicates that no temporary storage should be permitted for the media instance with which this permission specification is associated.
		/// 	The value true enables the use of a random temporary file.
		/// 	A string specifying a filename template to be used by the player in deterministically generating a temporary file name.
		/// </summary>
		public string EntryTF
		{
			// TF is read and written through the string accessors.
			get { return GetString("TF"); }
			set { SetString("TF", value); }
		}

        public override void ClearCache()
		{
			// No child wrappers are cached here, so only the base caches are cleared.
			base.ClearCache();
		}
	}
}
