using System;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;

namespace WebAlvetor.ABCpdf12.Elements
{
    ///<summary>
    ///The MarkInformationElement class represents the PDF MarkInformationElement element.
    ///</summary>
    public class MarkInformationElement : Element
    {   
        #region private

		#endregion

        #region public
        /// <summary>
        /// Initialize a new instance of the MarkInformationElement class.
        /// </summary>
        public MarkInformationElement()
        {
        }
        /// <summary>
        /// Initialize a new instance of the MarkInformationElement class.  The MarkInformationElement will be forced to assume an atom and host.
        /// </summary>
        /// <param name="atom">An atom that is to form the basis of this MarkInformationElement.</param>
        /// <param name="host">The host that sits under the element.</param>
        public MarkInformationElement(Atom atom, IndirectObject host) : this()
        {
            // Throws rather than leaving a half-built element when the atom is not a dictionary or
            // the base assignment refuses it.
            if (!Assign(atom, host)) throw new ArgumentException(ABCException.FormatInstance.GetMessage(ABCErrorCode.GenericInvalidClass, "MarkInformationElement"));
        }
        /// <summary>
        /// Initialize a new instance of the MarkInformationElement class from an indirect object.
        /// </summary>
        /// <param name="obj">An indirect object that is to form the basis of this MarkInformationElement.</param>
        public MarkInformationElement(IndirectObject obj) : this()
        {
            if (!Assign(obj)) throw new ArgumentException(ABCException.FormatInstance.GetMessage(ABCErrorCode.GenericInvalidClass, "MarkInformationElement"));
        }
		/// <summary>
		/// Initialize a new instance of the MarkInformationElement class from a relative element.
		/// </summary>
		/// <param name="relation">An element that is to form the basis of this MarkInformationElement.</param>
		/// <param name="options">Options for the creation.</param>
		public MarkInformationElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			// Only an explicit Indirect or Direct option changes the setting; Default keeps
			// whatever the parameterless constructor left.
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			// The new element is created in the same host as the relation, so both live in one
			// document.
			Create(relation.Host);
		}
        /// <summary>
        /// Assign an atom and host to this element. Regular element assignment rules apply.
        /// </summary>
        /// <param name="atom">An atom that is to be assigned to this MarkInformationElement.</param>
        /// <param name="host">The host that sits under the element.</param>
        /// <returns>true if the assignment can be successfully made, otherwise false.</returns>
        public override bool Assign(Atom atom, IndirectObject host)
        {
            // The base assignment runs first, so the dictionary check looks at the atom it has
            // just taken.
            return (base.Assign(atom, host) && Atom is DictAtom);
        }
        /// <summary>
        /// Create a copy of this element and its children.
        /// </summary>
        public override object Clone() { return Clone<MarkInformationElement>(this, Indirect); }
        /// <summary>
        /// Gets an array of element descriptions that describe the specific version support for any entries associated with this element.
        /// </summary>
        /// <returns>An array of element keys that describe the specific version support for any entries associated with this element.</returns>
		public override PDFVersion GetEntryVersion(string entry) { PDFVersion ver = base.GetEntryVersion(entry); if (ver != PDFVersion.Unspecified) return ver; switch(entry)
		{
			case "Marked": { ver = (PDFVersion.PDF10); break; }
			case "UserProperties": { ver = (PDFVersion.PDF16); break; }
			// Suspects carries both its introducing version and the deprecation flag, combined as
			// bit flags.
			case "Suspects": { ver = ((PDFVersion.PDF16) | PDFVersion.PDF20Deprecated); break; }
		}
 return ver; }
        /// <summary>
        /// All three entries are optional flags, so reading each only lets a wrong type surface
        /// through the getter without any missing-entry report.
        /// </summary>
        public override void Validate(Validation validation)
        {
            try
            {
                if (!validation.Start(this)) return;
                base.Validate(validation);
                // ValidationContext is set only after the base validation and always cleared in
                // finally, so it never outlives this call, even when an exception is thrown.
                ValidationContext = validation;
                validation.Start("Marked");
                bool? Marked = EntryMarked;
                validation.Start("UserProperties");
                bool? UserProperties = EntryUserProperties;
                validation.Start("Suspects");
                bool? Suspects = EntrySuspects;
            }
            catch (Exception ex)
            {
                // An exception is recorded against this element instead of stopping validation of
                // the rest of the document.
                validation.ReportException(this, ex);
            }
            finally
            {
                ValidationContext = null;
                validation.Finish(this);
            }
        }
        #endregion
         
		#region Marked
		/// <summary>
		/// A Marked
		/// </summary>
		public bool? EntryMarked
		{
			// Returns null when the entry is absent.
			get { return GetBool("Marked"); }
			set { SetBool("Marked", value); }
		}
		#endregion
		#region UserProperties
		/// <summary>
		/// A UserProperties
		/// </summary>
		public bool? EntryUserProperties
		{
			get { return GetBool("UserProperties"); }
			set { SetBool("UserProperties", value); }
		}
		#endregion
		#region Suspects
		/// <summary>
		/// A Suspects
		/// </summary>
		public bool? EntrySuspects
		{
			get { return GetBool("Suspects"); }
			set { SetBool("Suspects", value); }
		}
		#endregion
		

        /// <summary>
        /// Clear cached elements that might have been generated through either a get or a set.
        /// </summary>
        public override void ClearCache()
        {
            base.ClearCache();
        }
	}
}
