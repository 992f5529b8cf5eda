using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;

using System.Diagnostics;

namespace WebAlvetor.ABCpdf12.Elements
{
    ///<summary>
    ///The MarkedContentReferenceElement class represents the PDF MarkedContentReferenceElement element.
    ///</summary>
    public class MarkedContentReferenceElement : Element
    {
		#region private
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected PageObjectElement mEntryPg = null;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected FormXObjectElement mEntryStm = null;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Element mEntryStmOwn = null;
		#endregion

        #region public
        /// <summary>
        /// Initialize a new instance of the MarkedContentReferenceElement class.
        /// </summary>
        public MarkedContentReferenceElement()
        {
        }
        /// <summary>
        /// Initialize a new instance of the MarkedContentReferenceElement class.  The MarkedContentReferenceElement will be forced to assume an atom and host.
        /// </summary>
        /// <param name="atom">An atom that is to form the basis of this MarkedContentReferenceElement.</param>
        /// <param name="host">The host that sits under the element.</param>
        public MarkedContentReferenceElement(Atom atom, IndirectObject host) : this()
        {
            // Throws when the atom is not a dictionary, so an instance always wraps one.
            if (!Assign(atom, host)) throw new ArgumentException(ABCException.FormatInstance.GetMessage(ABCErrorCode.GenericInvalidClass, "MarkedContentReferenceElement"));
        }
        /// <summary>
        /// Initialize a new instance of the MarkedContentReferenceElement class from an indirect object.
        /// </summary>
        /// <param name="obj">An indirect object that is to form the basis of this MarkedContentReferenceElement.</param>
        public MarkedContentReferenceElement(IndirectObject obj) : this()
        {
            if (!Assign(obj)) throw new ArgumentException(ABCException.FormatInstance.GetMessage(ABCErrorCode.GenericInvalidClass, "MarkedContentReferenceElement"));
        }
		/// <summary>
		/// Initialize a new instance of the MarkedContentReferenceElement class from a relative element.
		/// </summary>
		/// <param name="relation">An element that is to form the basis of this MarkedContentReferenceElement.</param>
		/// <param name="options">Options for the creation.</param>
		public MarkedContentReferenceElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			// The element is created in the relation's host, not attached to the relation itself.
			Create(relation.Host);
		}
        /// <summary>
        /// Assign an atom and host to this element. Regular element assignment rules apply.
        /// </summary>
        /// <param name="atom">An atom that is to be assigned to this MarkedContentReferenceElement.</param>
        /// <param name="host">The host that sits under the element.</param>
        /// <returns>true if the assignment can be successfully made, otherwise false.</returns>
        public override bool Assign(Atom atom, IndirectObject host)
        {
            return (base.Assign(atom, host) && Atom is DictAtom);
        }
        /// <summary>
        /// Create a copy of this element and its children.
        /// </summary>
        public override object Clone() { return Clone<MarkedContentReferenceElement>(this, Indirect); }
        /// <summary>
        /// Gets an array of element keys that are required in this element.
        /// </summary>
        /// <returns>An array of element keys that are required in this element.</returns>
        internal override void GetRequiredEntries(List<string> entries)
        {
			// Type and MCID are added on top of any keys the base class requires.
			base.GetRequiredEntries(entries);
			entries.AddRange(new string[] {"Type", "MCID"});
        }
        /// <summary>
        /// Gets an array of element descriptions that describe the specific version support for any entries associated with this element.
        /// </summary>
        /// <returns>An array of element keys that describe the specific version support for any entries associated with this element.</returns>
		public override PDFVersion GetEntryVersion(string entry) { PDFVersion ver = base.GetEntryVersion(entry); if (ver != PDFVersion.Unspecified) return ver; switch(entry)
		{
		 case "Type": { ver = (PDFVersion.PDF10); break; }
		 case "Pg": { ver = (PDFVersion.PDF10); break; }
		 case "Stm": { ver = (PDFVersion.PDF10); break; }
		 case "StmOwn": { ver = (PDFVersion.PDF10); break; }
		 case "MCID": { ver = (PDFVersion.PDF10); break; }
		} return ver; }
        public override void Validate(Validation validation)
        {
            try
            {
                // A false return from Start skips the whole body, while finally still clears the
                // context and calls Finish.
                if (!validation.Start(this)) return;
                base.Validate(validation);
                ValidationContext = validation;
                validation.Start("Type");
                {
                    string Type = EntryType;
                    // Type must be present and equal to the name MCR; a missing entry and a wrong
                    // value are reported differently.
                    if (Type == null) validation.ReportMissingRequiredEntry(); else if (Type != ("MCR")) validation.ReportIncorrectEntryValue(Type);
                }
                validation.Start("Pg");
                {
                    PageObjectElement Pg = EntryPg;
                    if (Pg != null)
                    {
                        // Pg must be an indirect reference; a direct dictionary is reported but
                        // still validated.
                        if (Pg.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject();
                        // Validation recurses into the page, and Start on that element decides
                        // whether it was already visited.
                        Pg.Validate(validation);
                    }
                }
                validation.Start("Stm");
                {
                    FormXObjectElement Stm = EntryStm;
                    if (Stm != null)
                    {
                        // Stm gets the same rule as Pg: reported when direct, still validated.
                        if (Stm.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject();
                        Stm.Validate(validation);
                    }
                }
                validation.Start("StmOwn");
                {
                    Element StmOwn = EntryStmOwn;
                    // StmOwn is only marked as seen, not validated, so later visits treat it as
                    // already handled.
                    if (StmOwn != null && ValidationContext != null)
                    {
                        ValidationContext.Seen(StmOwn.Ref);
                        
                    }
                }
                validation.Start("MCID");
                {
                    int? MCID = EntryMCID;
                    // MCID is required, but its numeric value is not range-checked here.
                    if (!MCID.HasValue) validation.ReportMissingRequiredEntry();
                }
            }
            catch (Exception ex)
            {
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
		#region Pg
		/// <summary>
		/// A Pg
		/// </summary>
		public PageObjectElement EntryPg
		{
			// The wrapper is cached after the first read; ClearCache must run if the underlying
			// dictionary changes elsewhere.
			get { if (mEntryPg == null) mEntryPg = GetElement<PageObjectElement>("Pg", true); return mEntryPg; }
			// The setter stores the returned wrapper so the cache matches what was written.
			set { mEntryPg = SetElement("Pg", true, value); }
		} 
		#endregion
		#region Stm
		/// <summary>
		/// A Stm
		/// </summary>
		public FormXObjectElement EntryStm
		{
			get { if (mEntryStm == null) mEntryStm = GetElement<FormXObjectElement>("Stm", true); return mEntryStm; }
			set { mEntryStm = SetElement("Stm", true, value); }
		} 
		#endregion
		#region StmOwn
		/// <summary>
		/// A StmOwn
		/// </summary>
		public Element EntryStmOwn
		{
			// StmOwn may hold any object type, so it is read as a plain Element.
			get { if (mEntryStmOwn == null) mEntryStmOwn = GetElement<Element>("StmOwn"); return mEntryStmOwn; }
			set { mEntryStmOwn = SetElement<Element>("StmOwn", value); }
		} 
		#endregion
		#region MCID
		/// <summary>
		/// A MCID
		/// </summary>
		public int? EntryMCID
		{
			get { return GetNum("MCID"); }
			set { SetNum("MCID", value); }
		} 
		#endregion
		

        /// <summary>
        /// Clear cached elements that might have been generated through either a get or a set.
        /// </summary>
        public override void ClearCache()
        {
            base.ClearCache();
			// Dropping the cached wrappers makes the next get rebuild them from the current
			// dictionary.
			mEntryPg = null;
			mEntryStm = null;
			mEntryStmOwn = null;
        }
	}
}
