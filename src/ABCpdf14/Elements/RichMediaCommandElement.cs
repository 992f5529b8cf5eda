using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Elements
{
	/// <summary>
	/// This class provides access to a rich media command element within a PDF.
	/// </summary>
	public class RichMediaCommandElement:Element
    {
       /// <summary>
		/// Stores EntryA.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Element mEntryA = null;
		/// <summary>
        /// Creates a default RichMediaCommandElement element.
        /// </summary>
        public RichMediaCommandElement():base()
		{
		}

        /// <summary>
        /// Creates a RichMediaCommandElement from a given atom and host.
        /// </summary>
        /// <param name="atom">The atom to create the element from.</param>
        /// <param name="host">The host of the atom.</param>
        public RichMediaCommandElement(Atom atom,IndirectObject host):this()
		{
			// Construction throws when Assign fails, which for this type includes an atom that is
			// not a dictionary.
			if(! this.Assign(atom,host)) throw new ArgumentException(Internal.am.bkh(-420744256));
		}

		/// <summary>
		/// Creates a RichMediaCommandElement from a given indirect object.
		/// </summary>
		/// <param name="obj">The RichMediaCommandElement indirect object.</param>
		public RichMediaCommandElement(IndirectObject obj):this()
		{
			if(! this.Assign(obj)) throw new ArgumentException(Internal.am.bkh(-420744436));
		}

		/// <summary>
		/// Creates a RichMediaCommandElement in a container.
		/// </summary>
		/// <param name="relation">An element which has the same host(Io) as the one to create.</param>
		/// <param name="options">Creation options.</param>
		public RichMediaCommandElement(Element relation, CreationOptions options = CreationOptions.Default)
			: this()
		{
			if (options == CreationOptions.Indirect)
				this.Indirect = true;
			if (options == CreationOptions.Direct)
				this.Indirect = false;
			this.Create(relation.Host);
		}

		/// <summary>
		/// Creates this element from a given atom and host.
		/// </summary>
		/// <param name="atom">An atom to initialize from.</param>
		/// <param name="host">The atom's host.</param>
		/// <returns><b>true</b> on success, <b>false</b> otherwise. The atom is copied so no references are kept.</returns>
		public override bool Assign(Atom atom, IndirectObject host)
        {
			// A command must be a dictionary; any other atom type makes Assign fail even if the
			// base accepted it.
			return base.Assign(atom, host) && (this.Atom is DictAtom);
		}

      /// <summary>
        /// Creates a copy of a RichMediaCommandElement.
        /// </summary>
        /// <see cref="Element.Clone"/>
        /// <returns>A copy of the oringal element. The host(IO) is kept null.</returns>
        public override object Clone()
		{
            // The copy keeps the same indirect setting as this element.
            return Element.Clone<RichMediaCommandElement>(this, this.Indirect);
		}

        /// <summary>
        /// Callback for RequiredEntries.
        /// </summary>
        /// <param name="entries">An element list to add the required entries to.</param>
        internal override void GetRequiredEntries(List<string> entries) 
        {
            base.GetRequiredEntries(entries);
            // The command string is the one entry this type adds to the required list.
            entries.AddRange(new string[] {Internal.am.bkh(-420743548)});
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

			if (entry==Internal.am.bkh(-420760090)) {result=PDFVersion.PDF17Extension3;}
			else if (entry==Internal.am.bkh(-420743548)) {result=PDFVersion.PDF17Extension3;}
			else if (entry==Internal.am.bkh(-420750951)) {result=PDFVersion.PDF17Extension3;}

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

				validation.Start(Internal.am.bkh(-420760090));
                String entry_Type=this.EntryType;
				// Type is optional: an absent value passes and only a present, different value is
				// reported.
				if (entry_Type==Internal.am.bkh(-420793938)) {}
                else if (entry_Type!=null)
                    validation.ReportIncorrectEntryValue(entry_Type);

				validation.Start(Internal.am.bkh(-420743548));
                String entry_C=this.EntryC;
				// The command string is required; only its presence is checked, not its content.
				if (entry_C==null) validation.ReportMissingRequiredEntry();

				validation.Start(Internal.am.bkh(-420750951));
                Element entry_A=this.EntryA;
				// Arguments are only marked as seen, not validated, and only when a validation
				// context is active.
				if (entry_A!=null && ValidationContext!=null) ValidationContext.Seen(entry_A.Ref);
			}
			catch(Exception e) {validation.ReportException(this,e);}
			finally
			{
                this.ValidationContext=null;
                validation.Finish(this);
			}
		}

		/// <summary>
		/// Gets or sets the entry's type.
		/// </summary>
		public string EntryType
		{
			get {return this.GetName(Internal.am.bkh(-420760090));}
			set {this.SetName(Internal.am.bkh(-420760090), value);}
		}	

		/// <summary>
		/// Gets or sets the text string that specifies the command to execute.
		/// </summary>
		public string EntryC
		{
			get {return this.GetString(Internal.am.bkh(-420743548));}
			set {this.SetString(Internal.am.bkh(-420743548), value);}
		}	

		/// <summary>
		/// Gets or sets the arguments of the command.
		/// </summary>
		public Element EntryA
		{
			get
			{
				// The arguments are looked up once and cached until ClearCache or a set replaces
				// them.
				if (this.mEntryA==null) this.mEntryA=this.GetElement<Element>(Internal.am.bkh(-420750951), false, null);
				return this.mEntryA;
			}
			set 
			{
				this.mEntryA=this.SetElement<Element>(Internal.am.bkh(-420750951), false, null, value);
			}
		} 

		/// <summary>
		/// Clears cached data on the element and any child elements.
		/// </summary>
		public override void ClearCache()
        {
			base.ClearCache();
			
			// Base state is cleared first, then the cached arguments, so they are re-read on next
			// access.
			this.mEntryA=null;
		}
}
}
