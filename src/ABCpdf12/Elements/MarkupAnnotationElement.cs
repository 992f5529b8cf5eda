using System;
using System.Collections.Generic;

using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;

using System.Diagnostics;
using WebAlvetor.ABCpdf12.Drawing;

namespace WebAlvetor.ABCpdf12.Elements
{
    ///<summary>
    ///The MarkupAnnotationElement class represents the PDF MarkupAnnotationElement element.
    ///</summary>
    public class MarkupAnnotationElement : AnnotationElement
    {
        #region private
		/// <summary>
		/// Cached wrappers for the entries that hold objects; ClearCache resets them all.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected PopUpAnnotationElement mEntryPopup = null;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Element mEntryRC = null;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AnnotationElement mEntryIRT = null;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ExternalDataElement mEntryExData = null;
		#endregion

        #region public
        /// <summary>
        /// Initialize a new instance of the MarkupAnnotationElement class.
        /// </summary>
        public MarkupAnnotationElement() { Indirect = true; }
        /// <summary>
        /// Initialize a new instance of the MarkupAnnotationElement class.  The MarkupAnnotationElement will be forced to assume an atom and host.
        /// </summary>
        /// <param name="atom">An atom that is to form the basis of this MarkupAnnotationElement.</param>
        /// <param name="host">The host that sits under the element.</param>
        public MarkupAnnotationElement(Atom atom, IndirectObject host) : this()
        {
            // Throws when the base class assignment rules reject the atom.
            if (!Assign(atom, host)) throw new ArgumentException(ABCException.FormatInstance.GetMessage(ABCErrorCode.GenericInvalidClass, "MarkupAnnotationElement"));
        }
        /// <summary>
        /// Initialize a new instance of the MarkupAnnotationElement class from an indirect object.
        /// </summary>
        /// <param name="obj">An indirect object that is to form the basis of this MarkupAnnotationElement.</param>
        public MarkupAnnotationElement(IndirectObject obj) : this()
        {
            if (!Assign(obj)) throw new ArgumentException(ABCException.FormatInstance.GetMessage(ABCErrorCode.GenericInvalidClass, "MarkupAnnotationElement"));
        }
		/// <summary>
		/// Initialize a new instance of the MarkupAnnotationElement class from a relative element.
		/// </summary>
		/// <param name="relation">An element that is to form the basis of this MarkupAnnotationElement.</param>
		/// <param name="options">Options for the creation.</param>
		public MarkupAnnotationElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}
		/// <summary>
		/// Create a copy of this element and its children.
		/// </summary>
		public override object Clone() { return Clone<MarkupAnnotationElement>(this, Indirect); }
        /// <summary>
        /// Gets an array of element keys that are required in this element.
        /// </summary>
        /// <returns>An array of element keys that are required in this element.</returns>
        internal override void GetRequiredEntries(List<string> entries)
        {
			base.GetRequiredEntries(entries);
			// Subtype and IRT are appended to whatever the annotation base class already requires.
			entries.AddRange(new string[] {"Subtype", "IRT"});
        }
        /// <summary>
        /// Gets an array of element descriptions that describe the specific version support for any entries associated with this element.
        /// </summary>
        /// <returns>An array of element keys that describe the specific version support for any entries associated with this element.</returns>
		public override PDFVersion GetEntryVersion(string entry) { PDFVersion ver = base.GetEntryVersion(entry); if (ver != PDFVersion.Unspecified) return ver; switch(entry)
		{
		 case "Subtype": { ver = (PDFVersion.PDF17Extension3); break; }
		 case "T": { ver = (PDFVersion.PDF11); break; }
		 case "Popup": { ver = (PDFVersion.PDF13); break; }
		 case "RC": { ver = (PDFVersion.PDF15); break; }
		 case "CreationDate": { ver = (PDFVersion.PDF15); break; }
		 case "IRT": { ver = (PDFVersion.PDF15); break; }
		 case "Subj": { ver = (PDFVersion.PDF15); break; }
		 case "RT": { ver = (PDFVersion.PDF16); break; }
		 case "IT": { ver = (PDFVersion.PDF16); break; }
		 case "ExData": { ver = (PDFVersion.PDF17); break; }
		} return ver; }
        public override void Validate(Validation validation)
        {
            try
            {
                if (!validation.Start(this)) return;
                base.Validate(validation);
                ValidationContext = validation;
                validation.Start("Subtype");
                // Only the presence of Subtype is checked here; its allowed values are left to the
                // base annotation validation.
                if (EntrySubtype == null) validation.ReportMissingRequiredEntry();
                validation.Start("T");
                string T = EntryT;
                validation.Start("Popup");
                {
                    PopUpAnnotationElement Popup = EntryPopup;
                    if (Popup != null)
                    {
                        // Popup must be an indirect reference; a direct one is reported but still
                        // validated.
                        if (Popup.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject();
                        Popup.Validate(validation);
                    }
                }
                validation.Start("RC");
                {
                    Element RC = EntryRC;
					// The string text is read but not checked; the element is validated the same
					// way either way.
					if (RC != null && RC.Atom is StringAtom)
					{
						string str = (RC.Atom as StringAtom).Text;
					}
					if (RC != null)
                    {
                        
                        RC.Validate(validation);
                    }
                }
                validation.Start("CreationDate");
                string CreationDate = EntryCreationDate;
                validation.Start("IRT");
                {
                    AnnotationElement IRT = EntryIRT;
                    if (IRT != null)
                    {
                        // IRT gets the same indirect rule as Popup.
                        if (IRT.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject();
                        IRT.Validate(validation);
                    }
                }
                validation.Start("Subj");
                string Subj = EntrySubj;
                validation.Start("RT");
                {
                    string RT = EntryRT;
                    // RT may be absent; when present only R or Group is accepted.
                    if (RT != ("R") && RT != ("Group") && RT != null) validation.ReportIncorrectEntryValue(RT);
                }
                validation.Start("ExData");
                {
                    ExternalDataElement ExData = EntryExData;
                    if (ExData != null)
                    {

                        ExData.Validate(validation);
                    }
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
         
		#region T
		/// <summary>
		/// A T
		/// </summary>
		public string EntryT
		{
			get { return GetString("T"); }
			set { SetString("T", value); }
		} 
		#endregion
		#region Popup
		/// <summary>
		/// A Popup
		/// </summary>
		public PopUpAnnotationElement EntryPopup
		{
			get { if (mEntryPopup == null) mEntryPopup = GetElement<PopUpAnnotationElement>("Popup", true); return mEntryPopup; }
			set { mEntryPopup = SetElement("Popup", true, value); }
		} 
		#endregion
		#region RC
		/// <summary>
		/// A RC
		/// </summary>
		public Element EntryRC
		{
			get
			{
				if (mEntryRC == null)
				{
					// it can either be a string, or a text stream
					Atom rcAtom = DictAtom["RC"];
					// Resolve follows a reference, so an indirect string still counts as a string.
					Atom newAtom = Host.Resolve(rcAtom);
					if (newAtom != null)
					{
						// The unresolved atom is wrapped, so a reference stays a reference.
						if (newAtom is StringAtom) mEntryRC = new Element(rcAtom, Host);
						else mEntryRC = GetElement<TextStreamElement>("RC", true);
					} 
				} 
				return mEntryRC; 
			}
			set { 
				// A string value is stored as a plain Element; a text stream keeps its own type;
				// null removes the entry.
				if (value != null && value.Atom is StringAtom) mEntryRC = SetElement<Element>("RC", true, value); else
				if (value is TextStreamElement) mEntryRC = SetElement<TextStreamElement>("RC", true, value as TextStreamElement); 
				else if (value != null) mEntryRC = SetElement<Element>("RC", true, value);
				else mEntryRC = SetElement<Element>("RC", false);
			}
		}
		#endregion
		#region CreationDate
		/// <summary>
		/// A CreationDate
		/// </summary>
		public string EntryCreationDate
		{
			get { return GetString("CreationDate"); }
			set { SetString("CreationDate", value); }
		} 
		#endregion
		#region IRT
		/// <summary>
		/// A IRT
		/// </summary>
		public AnnotationElement EntryIRT
		{
			// The autodetect factory lets IRT come back as whatever annotation subclass the target
			// dictionary matches.
			get { if (mEntryIRT == null) mEntryIRT = GetElement<AnnotationElement>("IRT", true, ElementFactories.AutodetectFactory); return mEntryIRT; }
			set { mEntryIRT = SetElement("IRT", true, ElementFactories.AutodetectFactory, value); }
		} 
		#endregion
		#region Subj
		/// <summary>
		/// A Subj
		/// </summary>
		public string EntrySubj
		{
			get { return GetString("Subj"); }
			set { SetString("Subj", value); }
		} 
		#endregion
		#region RT
		/// <summary>
		/// A RT
		/// </summary>
		public string EntryRT
		{
			get { return GetName("RT"); }
			set { SetName("RT", value); }
		} 
		#endregion
		#region IT
		/// <summary>
		/// A IT
		/// </summary>
		public virtual string EntryIT
		{
			get { return GetName("IT"); }
			set { SetName("IT", value); }
		} 
		#endregion
		#region ExData
		/// <summary>
		/// A ExData
		/// </summary>
		public ExternalDataElement EntryExData
		{
			// ExData is read without the flag passed to the other getters, and it is not checked
			// for being indirect during validation.
			get { if (mEntryExData == null) mEntryExData = GetElement<ExternalDataElement>("ExData"); return mEntryExData; }
			set { mEntryExData = SetElement<ExternalDataElement>("ExData", value); }
		} 
		#endregion
		

        /// <summary>
        /// Clear cached elements that might have been generated through either a get or a set.
        /// </summary>
        public override void ClearCache()
        {
            base.ClearCache();
			// Clearing these caches makes each getter reread its entry on next access.
			mEntryPopup = null;
			mEntryRC = null;
			mEntryIRT = null;
			mEntryExData = null;
        }
	}
}
