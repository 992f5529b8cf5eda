using System;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Elements
{
	/// <summary>
	/// This class provides access to a rich media dimensions element within a PDF.
	/// </summary>
	public class RichMediaDimensionsElement:Element
    {
            /// <summary>
        /// Creates a default RichMediaDimensionsElement element.
        /// </summary>
        public RichMediaDimensionsElement():base()
		{
		}

        /// <summary>
        /// Creates a RichMediaDimensionsElement from a given atom and host.
        /// </summary>
        /// <param name="atom">The atom to create the element from.</param>
        /// <param name="host">The host of the atom.</param>
        public RichMediaDimensionsElement(Atom atom,IndirectObject host):this()
		{
			// Construction throws when Assign fails, which for this type includes an atom that is
			// not a dictionary.
			if(! this.Assign(atom,host)) throw new ArgumentException(Internal.am.bkh(-420744256));
		}

		/// <summary>
		/// Creates a RichMediaDimensionsElement from a given indirect object.
		/// </summary>
		/// <param name="obj">The RichMediaDimensionsElement indirect object.</param>
		public RichMediaDimensionsElement(IndirectObject obj):this()
		{
			if(! this.Assign(obj)) throw new ArgumentException(Internal.am.bkh(-420744436));
		}

		/// <summary>
		/// Creates a RichMediaDimensionsElement in a container.
		/// </summary>
		/// <param name="relation">An element which has the same host(Io) as the one to create.</param>
		/// <param name="options">Creation options.</param>
		public RichMediaDimensionsElement(Element relation, CreationOptions options = CreationOptions.Default)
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
			// Dimensions must be a dictionary; any other atom type makes Assign fail.
			return base.Assign(atom, host) && (this.Atom is DictAtom);
		}

      /// <summary>
        /// Creates a copy of a RichMediaDimensionsElement.
        /// </summary>
        /// <see cref="Element.Clone"/>
        /// <returns>A copy of the oringal element. The host(IO) is kept null.</returns>
        public override object Clone()
		{
            // The copy keeps the same indirect setting as this element.
            return Element.Clone<RichMediaDimensionsElement>(this, this.Indirect);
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

			if (entry==Internal.am.bkh(-420794912)){ result=PDFVersion.PDF17Extension3;}
			else if (entry==Internal.am.bkh(-420782886)) {result=PDFVersion.PDF17Extension3;}
			else if (entry==Internal.am.bkh(-420782868)) {result=PDFVersion.PDF17Extension3;}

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
                

				validation.Start(Internal.am.bkh(-420794912));
                // Each value is read under its own entry name, so a read that throws is reported
                // under that entry by the catch below.
                Double? entry_Default=this.EntryDefault;


				validation.Start(Internal.am.bkh(-420782886));
                Double? entry_Max=this.EntryMax;


				validation.Start(Internal.am.bkh(-420782868));
                Double? entry_Min=this.EntryMin;

                
            }
			catch(Exception e) {validation.ReportException(this,e);}
			finally
			{
                this.ValidationContext=null;
                validation.Finish(this);
			}
		}

		/// <summary>
		/// Gets or sets the entry's default dimension.
		/// </summary>
		public Double? EntryDefault
		{
			// A null value means the entry is absent; the getter does not substitute a default.
			get {return this.GetReal(Internal.am.bkh(-420794912));}
			set {this.SetReal(Internal.am.bkh(-420794912), value);}
		}	
		/// <summary>
		/// Gets or sets the entry's max dimension.
		/// </summary>
		public Double? EntryMax
		{
			get {return this.GetReal(Internal.am.bkh(-420782886));}
			set {this.SetReal(Internal.am.bkh(-420782886), value);}
		}	
		/// <summary>
		/// Gets or sets the entry's min dimension.
		/// </summary>
		public Double? EntryMin
		{
			get {return this.GetReal(Internal.am.bkh(-420782868));}
			set {this.SetReal(Internal.am.bkh(-420782868), value);}
		}	

			/// <summary>
		/// Clears cached data on the element and any child elements.
		/// </summary>
		public override void ClearCache()
        {
			// This type caches no child elements, so only base state needs clearing.
			base.ClearCache();
			
		}
}
}
