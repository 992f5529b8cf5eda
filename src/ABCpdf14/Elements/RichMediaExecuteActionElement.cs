using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Elements
{
	/// <summary>
	/// This class provides access to a rich media execute action element within a PDF.
	/// </summary>
	public class RichMediaExecuteActionElement:ActionElement
    {
        		/// <summary>
		/// Stores EntryTA.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected RichMediaAnnotationElement mEntryTA = null;
		/// <summary>
		/// Stores EntryTI.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected RichMediaInstanceElement mEntryTI = null;
		/// <summary>
		/// Stores EntryCMD.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected RichMediaCommandElement mEntryCMD = null;
		/// <summary>
        /// Creates a default RichMediaExecuteActionElement element.
        /// </summary>
        public RichMediaExecuteActionElement():base()
		{
		}

        /// <summary>
        /// Creates a RichMediaExecuteActionElement from a given atom and host.
        /// </summary>
        /// <param name="atom">The atom to create the element from.</param>
        /// <param name="host">The host of the atom.</param>
        public RichMediaExecuteActionElement(Atom atom,IndirectObject host):this()
		{
			// Assign failing means the atom could not back this action, so construction throws.
			if(! this.Assign(atom,host)) throw new ArgumentException(Internal.am.bkh(-420744256));
		}

		/// <summary>
		/// Creates a RichMediaExecuteActionElement from a given indirect object.
		/// </summary>
		/// <param name="obj">The RichMediaExecuteActionElement indirect object.</param>
		public RichMediaExecuteActionElement(IndirectObject obj):this()
		{
			if(! this.Assign(obj)) throw new ArgumentException(Internal.am.bkh(-420744436));
		}

		/// <summary>
		/// Creates a RichMediaExecuteActionElement in a container.
		/// </summary>
		/// <param name="relation">An element which has the same host(Io) as the one to create.</param>
		/// <param name="options">Creation options.</param>
		public RichMediaExecuteActionElement(Element relation, CreationOptions options = CreationOptions.Default)
			: this()
		{
			if (options == CreationOptions.Indirect)
				this.Indirect = true;
			if (options == CreationOptions.Direct)
				this.Indirect = false;
			this.Create(relation.Host);
		}

      /// <summary>
        /// Creates a copy of a RichMediaExecuteActionElement.
        /// </summary>
        /// <see cref="Element.Clone"/>
        /// <returns>A copy of the oringal element. The host(IO) is kept null.</returns>
        public override object Clone()
		{
            // The copy keeps the same indirect setting as this element.
            return Element.Clone<RichMediaExecuteActionElement>(this, this.Indirect);
		}

        /// <summary>
        /// Callback for RequiredEntries.
        /// </summary>
        /// <param name="entries">An element list to add the required entries to.</param>
        internal override void GetRequiredEntries(List<string> entries) 
        {
            base.GetRequiredEntries(entries);
            // Three entries are added on top of whatever the base action already requires; the
            // instance entry is not among them.
            entries.AddRange(new string[] {Internal.am.bkh(-420750033), Internal.am.bkh(-420793170), Internal.am.bkh(-420782182)});
		}

		/// <summary>
		/// Gets and entry's minimum PDF version.
		/// </summary>
		/// <param name="entry">The entry name to query.</param>
		/// <returns>The PDF version.</returns>
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion result=base.GetEntryVersion(entry);
			// A version known to the base class wins; only entries it does not recognise are
			// looked up here.
			if (result!=PDFVersion.PDFUnknownVersion) return result;

			if (entry==Internal.am.bkh(-420750033)) {result=PDFVersion.PDF17Extension3;}
			else if (entry==Internal.am.bkh(-420793170)) {result=PDFVersion.PDF17Extension3;}
			else if (entry==Internal.am.bkh(-420749256)) {result=PDFVersion.PDF17Extension3;}
			else if (entry==Internal.am.bkh(-420782182)) {result=PDFVersion.PDF17Extension3;}
			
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

                this.ValidationContext=validation;
                validation.Start(Internal.am.bkh(-420750033));
                String entry_S=this.EntryS;
                // The action type name is required and must match exactly one value.
                if (entry_S==null) validation.ReportMissingRequiredEntry();
				else if (entry_S==Internal.am.bkh(-420743764)) {}
                else validation.ReportIncorrectEntryValue(entry_S);

				validation.Start(Internal.am.bkh(-420793170));
                RichMediaAnnotationElement entry_TA=this.EntryTA;
				if (entry_TA==null) validation.ReportMissingRequiredEntry();
				if (entry_TA!=null)
                {
					// The target annotation must be an indirect object; a direct one is reported
					// but still validated.
					if (entry_TA.Ref==null && ValidationContext!=null) ValidationContext.ReportNotIndirectObject();
					entry_TA.Validate(validation);
				}


				validation.Start(Internal.am.bkh(-420749256));
                RichMediaInstanceElement entry_TI=this.EntryTI;
				// The instance is optional; when present it must also be indirect and is validated
				// either way.
				if (entry_TI!=null)
                {
					if (entry_TI.Ref==null && ValidationContext!=null) ValidationContext.ReportNotIndirectObject();
					entry_TI.Validate(validation);
				}

				validation.Start(Internal.am.bkh(-420782182));
                RichMediaCommandElement entry_CMD=this.EntryCMD;
				// The command is required; a missing one is reported and nothing more is checked.
				if (entry_CMD==null) validation.ReportMissingRequiredEntry();
				if (entry_CMD!=null) entry_CMD.Validate(validation);
			}
			catch(Exception e) {validation.ReportException(this,e);}
			finally
			{
                this.ValidationContext=null;
                validation.Finish(this);
			}
		}   
		/// <summary>
		/// Gets or sets the rich media annotation element.
		/// </summary>
		public RichMediaAnnotationElement EntryTA
		{
			get 
			{
				// The annotation is read with a different flag from the command entry, matching
				// its setter.
				if (this.mEntryTA==null) this.mEntryTA=this.GetElement<RichMediaAnnotationElement>(Internal.am.bkh(-420793170), true, null);
				return this.mEntryTA;
			}
			set 
			{
				this.mEntryTA=this.SetElement<RichMediaAnnotationElement>(Internal.am.bkh(-420793170), true, null, value);
			}
		} 
		/// <summary>
		/// Gets or sets the rich media instance element.
		/// </summary>
		public RichMediaInstanceElement EntryTI
		{
			get 
			{
				if (this.mEntryTI==null) this.mEntryTI=this.GetElement<RichMediaInstanceElement>(Internal.am.bkh(-420749256), true, null);
				return this.mEntryTI;
			}
			set 
			{
				this.mEntryTI=this.SetElement<RichMediaInstanceElement>(Internal.am.bkh(-420749256), true, null, value);
			}
		} 
		/// <summary>
		/// Gets or sets the rich media command element.
		/// </summary>
		public RichMediaCommandElement EntryCMD
		{
			get 
			{
				// The command is cached on first read and reset by ClearCache or by a set.
				if (this.mEntryCMD==null) this.mEntryCMD=this.GetElement<RichMediaCommandElement>(Internal.am.bkh(-420782182), false, null);
				return this.mEntryCMD;
			}
			set 
			{
				this.mEntryCMD=this.SetElement<RichMediaCommandElement>(Internal.am.bkh(-420782182), false, null, value);
			}
		} 

			/// <summary>
		/// Clears cached data on the element and any child elements.
		/// </summary>
		public override void ClearCache()
        {
			base.ClearCache();
			
			// Base state is cleared first, then all three cached entries, so they are re-read on
			// next access.
			this.mEntryTA=null;
			this.mEntryTI=null;
			this.mEntryCMD=null;
		}
}
}
