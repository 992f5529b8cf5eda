using System;
using System.Diagnostics;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Elements
{
	/// <summary>
	/// This class provides access to a rich media configuration element within a PDF.
	/// </summary>
	public class RichMediaConfigElement:Element
    {
            		/// <summary>
		/// Stores EntryName.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Element mEntryName = null;
		/// <summary>
		/// Stores EntryInstances.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<RichMediaInstanceElement> mEntryInstances = null;
		    /// <summary>
        /// Creates a default RichMediaConfigElement element.
        /// </summary>
        public RichMediaConfigElement():base()
		{
	        // A new configuration defaults to indirect; the relation constructor may override this
	        // through its options.
	        this.Indirect=true;
		}

        /// <summary>
        /// Creates a RichMediaConfigElement from a given atom and host.
        /// </summary>
        /// <param name="atom">The atom to create the element from.</param>
        /// <param name="host">The host of the atom.</param>
        public RichMediaConfigElement(Atom atom,IndirectObject host):this()
		{
			if(! this.Assign(atom,host)) throw new ArgumentException(Internal.am.bkh(-420744256));
		}

		/// <summary>
		/// Creates a RichMediaConfigElement from a given indirect object.
		/// </summary>
		/// <param name="obj">The RichMediaConfigElement indirect object.</param>
		public RichMediaConfigElement(IndirectObject obj):this()
		{
			if(! this.Assign(obj)) throw new ArgumentException(Internal.am.bkh(-420744436));
		}

		/// <summary>
		/// Creates a RichMediaConfigElement in a container.
		/// </summary>
		/// <param name="relation">An element which has the same host(Io) as the one to create.</param>
		/// <param name="options">Creation options.</param>
		public RichMediaConfigElement(Element relation, CreationOptions options = CreationOptions.Default)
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
			// A configuration must be a dictionary; any other atom type makes Assign fail.
			return base.Assign(atom, host) && (this.Atom is DictAtom);
		}

      /// <summary>
        /// Creates a copy of a RichMediaConfigElement.
        /// </summary>
        /// <see cref="Element.Clone"/>
        /// <returns>A copy of the oringal element. The host(IO) is kept null.</returns>
        public override object Clone()
		{
            // The copy keeps the same indirect setting as this element.
            return Element.Clone<RichMediaConfigElement>(this, this.Indirect);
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

            if (entry==Internal.am.bkh(-420760090)){ result=PDFVersion.PDF17Extension3;}
			else if (entry==Internal.am.bkh(-420772616)){ result=PDFVersion.PDF17Extension3;}
			else if (entry==Internal.am.bkh(-420805212)){ result=PDFVersion.PDF17Extension3;}
			else if (entry==Internal.am.bkh(-420782480)){ result=PDFVersion.PDF17Extension3;}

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
				if (entry_Type==Internal.am.bkh(-420790664)) {}
                else if (entry_Type!=null)
                    validation.ReportIncorrectEntryValue(entry_Type);

				validation.Start(Internal.am.bkh(-420772616));
                String entry_Subtype=this.EntrySubtype;
				// Subtype is optional and limited to four accepted values; any other present value
				// is reported.
				if (entry_Subtype==Internal.am.bkh(-420804686)) {}
				else if (entry_Subtype==Internal.am.bkh(-420782496)) {}
				else if (entry_Subtype==Internal.am.bkh(-420744059)) {}
                else if (entry_Subtype==Internal.am.bkh(-420782500)) {}
                else if (entry_Subtype!=null)
                    validation.ReportIncorrectEntryValue(entry_Subtype);

				validation.Start(Internal.am.bkh(-420805212));
                Element entry_Name=this.EntryName;
				// The name is only marked as seen, not validated, and only when a validation
				// context is active.
				if (entry_Name!=null && ValidationContext!=null) ValidationContext.Seen(entry_Name.Ref);
				

				validation.Start(Internal.am.bkh(-420782480));
                ArrayElement<RichMediaInstanceElement> entry_Instances=this.EntryInstances;
				if (entry_Instances!=null)
                {
                    RichMediaInstanceElement entry_Instances_Ai;
					// The count is read once before the loop, so the loop covers the array as it
					// was at that point.
					int entry_Instances_Ai_Count=entry_Instances.Count;
					try
					{
						// The array shares this element's context while its items are checked and
						// loses it in the inner finally, even when an item throws.
						this.mEntryInstances.ValidationContext=this.ValidationContext;
						for (int entry_Instances_Ai_Index=0;entry_Instances_Ai_Index<entry_Instances_Ai_Count;entry_Instances_Ai_Index++)
						{
							entry_Instances_Ai=entry_Instances[entry_Instances_Ai_Index];
							// Null slots in the array are skipped rather than reported.
							if (entry_Instances_Ai!=null) entry_Instances_Ai.Validate(validation);
						}
					}
					finally
					{
						this.mEntryInstances.ValidationContext=null;
					}
				}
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
		/// Gets or sets the entry's subtype.
		/// </summary>
		public string EntrySubtype
		{
			get {return this.GetName(Internal.am.bkh(-420772616));}
			set {this.SetName(Internal.am.bkh(-420772616), value);}
		}	
		/// <summary>
		/// Gets or sets the text string that specifies a unique identifier for the configuration.
		/// </summary>
		public Element EntryName
		{
			get
			{
				// The name is looked up once and cached until ClearCache or a set replaces it.
				if (this.mEntryName==null) this.mEntryName=this.GetElement<Element>(Internal.am.bkh(-420805212), false, null);
				return this.mEntryName;
			}
			set 
			{
				this.mEntryName=this.SetElement<Element>(Internal.am.bkh(-420805212), false, null, value);
			}
		} 

			/// <summary>
		/// Gets or sets the array element that specifies the one or more rich media instances that define the initial
		/// state of a rendered flash player. Required only if more than one instance exists.
		/// </summary>
		public ArrayElement<RichMediaInstanceElement> EntryInstances
		{
			get
			{
				// The instance array is cached on first read; the same flags are used by the
				// setter so reads and writes treat the entry alike.
				if (this.mEntryInstances==null) this.mEntryInstances=this.GetArrayElement<RichMediaInstanceElement>(Internal.am.bkh(-420782480), true, false, false, null);
				return this.mEntryInstances;
			}
			set {this.mEntryInstances=this.SetArrayElement<RichMediaInstanceElement>(Internal.am.bkh(-420782480), true, false, false, null, value);}
		}

				/// <summary>
		/// Clears cached data on the element and any child elements.
		/// </summary>
		public override void ClearCache()
        {
			base.ClearCache();
			
			// Base state is cleared first, then both cached entries, so they are re-read on next
			// access.
			this.mEntryName=null;
			this.mEntryInstances=null;
		}
}
}
