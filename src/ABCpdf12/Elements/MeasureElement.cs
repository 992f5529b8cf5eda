using System;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;

namespace WebAlvetor.ABCpdf12.Elements
{
    ///<summary>
    ///The MeasureElement class represents the PDF MeasureElement element.
    ///</summary>
    public class MeasureElement : Element
    {
        #region private

		#endregion

        #region public
        /// <summary>
        /// Initialize a new instance of the MeasureElement class.
        /// </summary>
        public MeasureElement()
        {
        }
        /// <summary>
        /// Initialize a new instance of the MeasureElement class.  The MeasureElement will be forced to assume an atom and host.
        /// </summary>
        /// <param name="atom">An atom that is to form the basis of this MeasureElement.</param>
        /// <param name="host">The host that sits under the element.</param>
        public MeasureElement(Atom atom, IndirectObject host) : this()
        {
            // Throws when the atom is not a dictionary, so every instance wraps one.
            if (!Assign(atom, host)) throw new ArgumentException(ABCException.FormatInstance.GetMessage(ABCErrorCode.GenericInvalidClass, "MeasureElement"));
        }
        /// <summary>
        /// Initialize a new instance of the MeasureElement class from an indirect object.
        /// </summary>
        /// <param name="obj">An indirect object that is to form the basis of this MeasureElement.</param>
        public MeasureElement(IndirectObject obj) : this()
        {
            if (!Assign(obj)) throw new ArgumentException(ABCException.FormatInstance.GetMessage(ABCErrorCode.GenericInvalidClass, "MeasureElement"));
        }
		/// <summary>
		/// Initialize a new instance of the MeasureElement class from a relative element.
		/// </summary>
		/// <param name="relation">An element that is to form the basis of this MeasureElement.</param>
		/// <param name="options">Options for the creation.</param>
		public MeasureElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			// Only explicit Indirect or Direct overrides the default indirect setting.
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}
        /// <summary>
        /// Assign an atom and host to this element. Regular element assignment rules apply.
        /// </summary>
        /// <param name="atom">An atom that is to be assigned to this MeasureElement.</param>
        /// <param name="host">The host that sits under the element.</param>
        /// <returns>true if the assignment can be successfully made, otherwise false.</returns>
        public override bool Assign(Atom atom, IndirectObject host)
        {
            return (base.Assign(atom, host) && Atom is DictAtom);
        }
        /// <summary>
        /// Create a copy of this element and its children.
        /// </summary>
        public override object Clone() { return Clone<MeasureElement>(this, Indirect); }

        /// <summary>
        /// Gets an array of element descriptions that describe the specific version support for any entries associated with this element.
        /// </summary>
        /// <returns>An array of element keys that describe the specific version support for any entries associated with this element.</returns>
		public override PDFVersion GetEntryVersion(string entry) { PDFVersion ver = base.GetEntryVersion(entry); if (ver != PDFVersion.Unspecified) return ver; switch(entry)
		{
		 case "Type": { ver = (PDFVersion.PDF10); break; }
		 case "Subtype": { ver = (PDFVersion.PDF10); break; }
		} return ver; }
        public override void Validate(Validation validation)
        {
            try
            {
                if (!validation.Start(this)) return;
                base.Validate(validation);
                ValidationContext = validation;
                validation.Start("Type");
                {
                    string Type = EntryType;
                    // Type is optional, but if present it must be the name Measure.
                    if (Type != ("Measure") && Type != null) validation.ReportIncorrectEntryValue(Type);
                }
                validation.Start("Subtype");
                {
                    string Subtype = EntrySubtype;
                    // Subtype is optional; when present only RL or GEO passes.
                    if (Subtype != ("RL") && Subtype != ("GEO") && Subtype != null) validation.ReportIncorrectEntryValue(Subtype);
                }
            }
            catch (Exception ex)
            {
                // Any exception is logged for this element so the rest of validation can continue.
                validation.ReportException(this, ex);
            }
            finally
            {
                ValidationContext = null;
                validation.Finish(this);
            }
        }
        #endregion
         
		#region Type
		/// <summary>
		/// A Type
		/// </summary>
		public string EntryType
		{
			get { return GetName("Type"); }
			set { SetName("Type", value); }
		} 
		#endregion
		#region Subtype
		/// <summary>
		/// A Subtype
		/// </summary>
		public string EntrySubtype
		{
			get { return GetName("Subtype"); }
			set { SetName("Subtype", value); }
		} 
		#endregion
		

        /// <summary>
        /// Clear cached elements that might have been generated through either a get or a set.
        /// </summary>
        public override void ClearCache()
        {
            // There are no cached wrappers to drop here; only the base cache is cleared.
            base.ClearCache();
        }
	}
}
