using System;

namespace WebAlvetor.ABCpdf13.Elements
{
	/// <summary>
	/// Class that provides access to a DocMDPTransformParametersElement element dictionary. 
	/// </summary>
	public class DocMDPTransformParametersElement : TransformParametersElement
	{
		/// <summary>
		/// Creates a new DocMDPTransformParametersElement element.
		/// </summary>
		public DocMDPTransformParametersElement()
			: base()
		{
		}

		/// <summary>
		/// Creates a DocMDPTransformParametersElement element and attaches it to the given atom.
		/// </summary>
		/// <param name="atom">The Atom to be attached to.</param>
		/// <param name="host">The IndirectObject that contains the atom.</param>
		public DocMDPTransformParametersElement(Atoms.Atom atom, Objects.IndirectObject host)
		{
			// These constructors do not chain to this(), so they take whatever defaults the base
			// constructor sets.
			if (!Assign(atom, host)) throw new ArgumentException("Invalid DocMDPTransformParametersElement.");
		}

		/// <summary>
		/// Creates a DocMDPTransformParametersElement element wrapping the given indirect object.
		/// </summary>
		/// <param name="obj">The IndirectObject that contains an atom to be attached to.</param>
		public DocMDPTransformParametersElement(Objects.IndirectObject obj)
		{
			if (!Assign(obj)) throw new ArgumentException("Invalid DocMDPTransformParametersElement.");
		}

		/// <summary>
		/// Creates a DocMDPTransformParametersElement element as a child of the specific element.
		/// </summary>
		/// <param name="relation">The parent element.</param>
        /// <param name="options">On or more CreationOptions to consider.</param>
		public DocMDPTransformParametersElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
            // Default changes neither setting, so Indirect keeps the value the parameterless
            // constructor gave it.
            if (options == CreationOptions.Indirect) Indirect = true;
            if (options == CreationOptions.Direct) Indirect = false;
			// Creation happens after Indirect is set, so the chosen storage form applies to the
			// new object.
			Create(relation.Host);
		}

		/// <summary>
		/// Method implements IClonable.Clone.
		/// </summary>
		/// <returns>Returns a deep copy and an indirect object valid to within the current Doc. (Implemented from IClonable.)</returns>
		public override object Clone()
		{
			return Element.Clone<DocMDPTransformParametersElement>(this, Indirect);
		}

		/// <summary>
		/// Returns the minimum version of PDF that will support the specified entry.
		/// </summary>
		/// <param name="entry">The entry to check.</param>
		/// <returns>The minimum version of PDF that will support the specified entry or PDFVersion.None if no particular version is required.</returns>
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion version = base.GetEntryVersion(entry);
			// An entry the base class already versions takes that version; only entries it leaves
			// at zero fall through to this switch.
			if (version != 0) return version;
			switch (entry)
			{
				case "Type":
					return PDFVersion.PDF10;
				case "P":
					return PDFVersion.PDF10;
				case "V":
					return PDFVersion.PDF10;
				default:
					return version;
			}
		}

		/// <summary>
		/// Performs validation on the element according to the specified criteria.
		/// </summary>
		/// <param name="validation">The Validation object specifying validation criteria.</param>
		public override void Validate(Validation validation)
		{
            try
            {
                // If Start declines this element, the finally block still runs Finish.
                if (!validation.Start(this)) return;
                base.Validate(validation);
                // Set after the base validation so that nested reports made by entry getters are
                // attributed to this element.
                ValidationContext = validation;
                {
                    validation.Start("Type");
                    string n = EntryType;
                    if (n != "TransformParameters" && n != null) validation.ReportIncorrectEntryValue(n);
                }
                {
                    validation.Start("P");
                    int? n = EntryP;
                    // A missing P gives a null n, and both comparisons are then false, so an
                    // absent entry is not reported; only values outside 1 to 3 are.
                    if (n < 1) validation.ReportIncorrectEntryValue(n.ToString());
                    if (n > 3) validation.ReportIncorrectEntryValue(n.ToString());
                }
                {
                    validation.Start("V");
                    string n = EntryV;
                    // V is compared as a name; any value other than 1.2 or 1.6 is reported, and
                    // absence is allowed.
                    if (n != "1.2" && n != "1.6" && n != null) validation.ReportIncorrectEntryValue(n);
                }
            }
            catch (Exception exception)
            {
                // An exception while reading entries is reported rather than thrown, so validation
                // of the remaining document continues.
                validation.ReportException(this, exception);
            }
            finally
            {
                // The context is cleared on every exit path so that later use of the element
                // outside validation reports nothing to a stale context.
                ValidationContext = null;
                validation.Finish(this);
			}
		}

		/// <summary>
		/// The access permissions granted for the document, a value from 1 to 3.
		/// </summary>
		public int? EntryP { get { return GetNum("P"); } set { SetNum("P", value); } }

		/// <summary>
		/// The version of the transform parameters dictionary.
		/// </summary>
		public string EntryV { get { return GetName("V"); } set { SetName("V", value); } }

		/// <summary>
		/// Clear internal element caches.
		/// </summary>
		public override void ClearCache()
		{
			base.ClearCache();
		}

	}
}
