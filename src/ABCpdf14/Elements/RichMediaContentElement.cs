using System;
using System.Diagnostics;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Elements
{
	/// <summary>
	/// This class provides access to a rich media content element within a PDF.
	/// </summary>
	public class RichMediaContentElement:Element
    {
		/// <summary>
		/// Stores EntryAssets.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected NameTreeNodeElement<FileSpecificationElement> mEntryAssets = null;
		/// <summary>
		/// Stores EntryConfigurations.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<RichMediaConfigElement> mEntryConfigurations = null;
		/// <summary>
		/// Stores EntryViews.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<D3DViewElement> mEntryViews = null;
		/// <summary>
        /// Creates a default RichMediaContentElement element.
        /// </summary>
        public RichMediaContentElement():base()
		{
		}

        /// <summary>
        /// Creates a RichMediaContentElement from a given atom and host.
        /// </summary>
        /// <param name="atom">The atom to create the element from.</param>
        /// <param name="host">The host of the atom.</param>
        public RichMediaContentElement(Atom atom,IndirectObject host):this()
		{
			// Construction throws when Assign fails, which for this type includes an atom that is
			// not a dictionary.
			if(! this.Assign(atom,host)) throw new ArgumentException(Internal.am.bkh(-420744256));
		}

		/// <summary>
		/// Creates a RichMediaContentElement from a given indirect object.
		/// </summary>
		/// <param name="obj">The RichMediaContentElement indirect object.</param>
		public RichMediaContentElement(IndirectObject obj):this()
		{
			if(! this.Assign(obj)) throw new ArgumentException(Internal.am.bkh(-420744436));
		}

		/// <summary>
		/// Creates a RichMediaContentElement in a container.
		/// </summary>
		/// <param name="relation">An element which has the same host(Io) as the one to create.</param>
		/// <param name="options">Creation options.</param>
		public RichMediaContentElement(Element relation, CreationOptions options = CreationOptions.Default)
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
			// Content must be a dictionary; any other atom type makes Assign fail.
			return base.Assign(atom, host) && (this.Atom is DictAtom);
		}

      /// <summary>
        /// Creates a copy of a RichMediaContentElement.
        /// </summary>
        /// <see cref="Element.Clone"/>
        /// <returns>A copy of the oringal element. The host(IO) is kept null.</returns>
        public override object Clone()
		{
            // The copy keeps the same indirect setting as this element.
            return Element.Clone<RichMediaContentElement>(this, this.Indirect);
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
			else if (entry==Internal.am.bkh(-420782520)){ result=PDFVersion.PDF17Extension3;}
			else if (entry==Internal.am.bkh(-420782523)){ result=PDFVersion.PDF17Extension3;}
			else if (entry==Internal.am.bkh(-420782162)){ result=PDFVersion.PDF17Extension3;}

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
				if (entry_Type==Internal.am.bkh(-420794297)) {}
                else if (entry_Type!=null)
                    validation.ReportIncorrectEntryValue(entry_Type);


				validation.Start(Internal.am.bkh(-420782520));
				NameTreeNodeElement<FileSpecificationElement> entry_Assets=this.EntryAssets;
				// The assets tree is optional; only a present tree is validated.
				if (entry_Assets!=null) entry_Assets.Validate(validation);


				validation.Start(Internal.am.bkh(-420782523));
                ArrayElement<RichMediaConfigElement> entry_Configurations=this.EntryConfigurations;
				if (entry_Configurations!=null)
                {
                    RichMediaConfigElement entry_Configurations_Ai;
					// The count is read once before the loop, so the loop covers the array as it
					// was at that point.
					int entry_Configurations_Ai_Count=entry_Configurations.Count;
					try
					{
						// The array shares this element's context while its items are checked and
						// loses it in the inner finally, even when an item throws.
						this.mEntryConfigurations.ValidationContext=this.ValidationContext;
						for (int entry_Configurations_Ai_Index=0;entry_Configurations_Ai_Index<entry_Configurations_Ai_Count;entry_Configurations_Ai_Index++)
						{
							entry_Configurations_Ai=entry_Configurations[entry_Configurations_Ai_Index];
							// Null slots in the array are skipped rather than reported.
							if (entry_Configurations_Ai!=null) entry_Configurations_Ai.Validate(validation);
						}
					}
					finally
					{
						this.mEntryConfigurations.ValidationContext=null;
					}
				}

				validation.Start(Internal.am.bkh(-420782162));
                ArrayElement<D3DViewElement> entry_Views=this.EntryViews;
				if (entry_Views!=null)
                {
                    D3DViewElement entry_Views_Ai;
					int entry_Views_Ai_Count=entry_Views.Count;
					try
					{
						// Views follow the same pattern as configurations: context shared during
						// the loop and cleared in finally.
						this.mEntryViews.ValidationContext=this.ValidationContext;
						for (int entry_Views_Ai_Index=0;entry_Views_Ai_Index<entry_Views_Ai_Count;entry_Views_Ai_Index++)
						{
							entry_Views_Ai=entry_Views[entry_Views_Ai_Index];
							// Null slots in the view array are skipped rather than reported.
							if (entry_Views_Ai!=null) entry_Views_Ai.Validate(validation);
						}
					}
					finally
					{
						this.mEntryViews.ValidationContext=null;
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
		/// Gets or sets the a name-style tree that maps content element names to the associated file specification.
		/// </summary>
		public NameTreeNodeElement<FileSpecificationElement> EntryAssets
		{
			get
			{
				if (this.mEntryAssets==null) 
				{
					// The tree is looked up once and cached until ClearCache or a set replaces it.
					this.mEntryAssets=this.GetElement<NameTreeNodeElement<FileSpecificationElement>>(Internal.am.bkh(-420782520), false, null);
					// The factory is cleared on the freshly read tree, and only when the tree
					// exists.
					if (this.mEntryAssets!=null) this.mEntryAssets.ElementFactory=null;
				}
				return this.mEntryAssets;
			}
			set 
			{
				this.mEntryAssets=this.SetElement<NameTreeNodeElement<FileSpecificationElement>>(Internal.am.bkh(-420782520), false, null, value);
			}
		} 

			/// <summary>
		/// Gets or sets an array element that specifies configuration data. If this entry is absent, the Configurations entry of the parent rich media annotation element
		/// must be present it must be present and must specify a rich media configuration.
		/// </summary>
		public ArrayElement<RichMediaConfigElement> EntryConfigurations
		{
			get 
			{
				// The configuration array is cached on first read; getter and setter pass the same
				// flags.
				if (this.mEntryConfigurations==null) this.mEntryConfigurations=this.GetArrayElement<RichMediaConfigElement>(Internal.am.bkh(-420782523), true, false, false, null);
				return this.mEntryConfigurations;
			}
			set {this.mEntryConfigurations=this.SetArrayElement<RichMediaConfigElement>(Internal.am.bkh(-420782523), true, false, false, null, value);}
		}

		/// <summary>
		/// Gets or sets the array element that specifies the set of rich media views. At least one view must be present in an activated rich media annotation.
		/// </summary>
		public ArrayElement<D3DViewElement> EntryViews
		{
			get 
			{
				// The view array is cached on first read; getter and setter pass the same flags.
				if (this.mEntryViews==null) this.mEntryViews=this.GetArrayElement<D3DViewElement>(Internal.am.bkh(-420782162), true, false, false, null);
				return this.mEntryViews;
			}
			set {this.mEntryViews=this.SetArrayElement<D3DViewElement>(Internal.am.bkh(-420782162), true, false, false, null, value);}
		}

		/// <summary>
		/// Clears cached data on the element and any child elements.
		/// </summary>
		public override void ClearCache()
        {
			base.ClearCache();
			
			// Base state is cleared first, then all three cached entries, so they are re-read on
			// next access.
			this.mEntryAssets=null;
			this.mEntryConfigurations=null;
			this.mEntryViews=null;
		}
}
}
