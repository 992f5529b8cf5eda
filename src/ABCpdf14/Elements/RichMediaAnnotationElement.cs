using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Elements
{
	/// <summary>
	/// This class provides access to a rich media annotation element within a PDF.
	/// </summary>
	public class RichMediaAnnotationElement:AnnotationElement
    {
                /// <summary>
		/// Stores EntryRichMediaSettings.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected RichMediaSettingsElement mEntryRichMediaSettings = null;

		/// <summary>
		/// Stores EntryRichMediaContent.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected RichMediaContentElement mEntryRichMediaContent = null;
               /// <summary>
        /// Creates a default RichMediaAnnotationElement element.
        /// </summary>
        public RichMediaAnnotationElement()
		{
	        // A new annotation defaults to indirect; the relation constructor may override this
	        // afterwards through its options.
	        this.Indirect=true;
		}

        /// <summary>
        /// Creates a RichMediaAnnotationElement from a given atom and host.
        /// </summary>
        /// <param name="atom">The atom to create the element from.</param>
        /// <param name="host">The host of the atom.</param>
        public RichMediaAnnotationElement(Atom atom,IndirectObject host):this()
		{
			// Assign returning false means the atom could not back this element, so construction
			// fails rather than leaving an empty element.
			if(! this.Assign(atom,host)) throw new ArgumentException(Internal.am.bkh(-420744256));
		}

		/// <summary>
		/// Creates a RichMediaAnnotationElement from a given indirect object.
		/// </summary>
		/// <param name="obj">The RichMediaAnnotationElement indirect object.</param>
		public RichMediaAnnotationElement(IndirectObject obj):this()
		{
			if(! this.Assign(obj)) throw new ArgumentException(Internal.am.bkh(-420744436));
		}


		/// <summary>
		/// Creates a RichMediaAnnotationElement in a container.
		/// </summary>
		/// <param name="relation">An element which has the same host(Io) as the one to create.</param>
		/// <param name="options">Creation options.</param>
		public RichMediaAnnotationElement(Element relation, CreationOptions options = CreationOptions.Default)
			: this()
		{
			// Default leaves the indirect setting chosen by the parameterless constructor; only
			// Indirect or Direct changes it.
			if (options == CreationOptions.Indirect)
				this.Indirect = true;
			if (options == CreationOptions.Direct)
				this.Indirect = false;
			// Create runs after the indirect flag is settled so the element is made in the
			// relation's host with the chosen form.
			this.Create(relation.Host);
		}
        /// <summary>
        /// Creates a copy of a RichMediaAnnotationElement.
        /// </summary>
        /// <see cref="Element.Clone"/>
        /// <returns>A copy of the oringal element. The host(IO) is kept null.</returns>
        public override object Clone()
		{
            // The copy keeps the same indirect setting as this element.
            return Element.Clone<RichMediaAnnotationElement>(this, this.Indirect);
		}

        /// <summary>
        /// Callback for RequiredEntries.
        /// </summary>
        /// <param name="entries">An element list to add the required entries to.</param>
        internal override void GetRequiredEntries(List<string> entries) 
        {
            base.GetRequiredEntries(entries);
            // These two entries are added on top of whatever the base annotation already requires.
            entries.AddRange(new string[] {Internal.am.bkh(-420772616), Internal.am.bkh(-420794297)});
		}

		/// <summary>
		/// Gets and entry's minimum PDF version.
		/// </summary>
		/// <param name="entry">The entry name to query.</param>
		/// <returns>The PDF version.</returns>
		public override PDFVersion GetEntryVersion(string entry)
        {
            // A version known to the base class wins; only entries it does not recognise are
            // looked up here.
            PDFVersion result=base.GetEntryVersion(entry);
            if (result!=PDFVersion.PDFUnknownVersion) return result;

			// All three rich media entries need the same extension level; any other name stays
			// unknown.
			if (entry==Internal.am.bkh(-420772616)) result=PDFVersion.PDF17Extension3;
			else if (entry==Internal.am.bkh(-420794123)) result=PDFVersion.PDF17Extension3;
			else if (entry==Internal.am.bkh(-420794297)) result=PDFVersion.PDF17Extension3;

            return result;
        }	
		/// <summary>
		/// Validate logic.
		/// </summary>
		/// <param name="validation">The validation object.</param>
		public override void Validate(Validation validation)
		{
			try
			{
				// When Start declines this element the method returns early, but the finally block
				// still calls Finish.
				if (!validation.Start(this)) return;
                base.Validate(validation);

                // The context is set after base validation so child checks below report against
                // this element; it is cleared in finally.
                this.ValidationContext=validation;
                
				validation.Start(Internal.am.bkh(-420772616));
                String entry_Subtype=this.EntrySubtype;
                // Subtype is required here, so absence is reported, and only one value is
                // accepted.
                if (entry_Subtype==null) validation.ReportMissingRequiredEntry();
				else if (entry_Subtype==Internal.am.bkh(-420793740)) {}
                else validation.ReportIncorrectEntryValue(entry_Subtype);

				validation.Start(Internal.am.bkh(-420794123));
                RichMediaSettingsElement entry_RichMediaSettings=this.EntryRichMediaSettings;
				// The settings entry is optional, so only a present value is checked.
				if (entry_RichMediaSettings!=null) entry_RichMediaSettings.Validate(validation);


				validation.Start(Internal.am.bkh(-420794297));
                RichMediaContentElement entry_RichMediaContent=this.EntryRichMediaContent;
				// The content entry is required; a missing one is reported and nothing more is
				// checked.
				if (entry_RichMediaContent==null) validation.ReportMissingRequiredEntry();
				if (entry_RichMediaContent!=null) entry_RichMediaContent.Validate(validation);
			}
			catch(Exception e) {validation.ReportException(this,e);}
			finally
			{
                // Clearing the context in finally keeps a failed validation from leaving a stale
                // context behind.
                this.ValidationContext=null;
                validation.Finish(this);
			}
		}
        /// <summary>
		/// Gets or sets the rich media settings element.
		/// Required if there is more than one content configuration.
		/// Must be an indirect reference.
		/// </summary>
		public RichMediaSettingsElement EntryRichMediaSettings
		{
			get
			{
				// The element is looked up once and cached; ClearCache resets the cache so the
				// next read goes back to the dictionary.
				if (this.mEntryRichMediaSettings==null) this.mEntryRichMediaSettings=this.GetElement<RichMediaSettingsElement>(Internal.am.bkh(-420794123), false, null);
				return this.mEntryRichMediaSettings;
			}
			set 
			{
				// The cache takes whatever SetElement returns, so it matches what was stored
				// rather than the value passed in.
				this.mEntryRichMediaSettings=this.SetElement<RichMediaSettingsElement>(Internal.am.bkh(-420794123), false, null, value);
			}
		} 

		/// <summary>
		/// Gets or sets the rich media content element.
		/// Required.
		/// Must be an indirect reference.
		/// </summary>
		public RichMediaContentElement EntryRichMediaContent
		{
			get
			{
				if (this.mEntryRichMediaContent==null) this.mEntryRichMediaContent=this.GetElement<RichMediaContentElement>(Internal.am.bkh(-420794297), false, null);
				return this.mEntryRichMediaContent;
			}
			set 
			{
				this.mEntryRichMediaContent=this.SetElement<RichMediaContentElement>(Internal.am.bkh(-420794297), false, null, value);
			}
		} 


			/// <summary>
		/// Clears cached data on the element and any child elements.
		/// </summary>
		public override void ClearCache()
        {
			// Base state is cleared first, then the cached child elements, so each is re-read on
			// next access.
			base.ClearCache();
			
			this.mEntryRichMediaSettings=null;
			this.mEntryRichMediaContent=null;
		}


	}
}
