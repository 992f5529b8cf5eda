namespace WebAlvetor.ABCpdf13.Elements {
	using System;
	using WebAlvetor.ABCpdf13.Atoms;
	using WebAlvetor.ABCpdf13.Objects;
    using WebAlvetor.ABCpdf13;

    /// <summary>
	/// Represents a PDF BoxColorInformation.
	/// </summary>
	public class BoxColorInformationElement : Element {

		/// <summary>
		/// BoxColorInformation Constructor.
		/// </summary>
		public BoxColorInformationElement() {
		}

		/// <summary>
		/// BoxColorInformation Constructor.  Constructs a BoxColorInformationElement object from the provided data.
		/// </summary>
		/// <param name="atom">The Atom.</param>
		/// <param name="host">The host. Null is acceptable if the host is unknown.</param>
		public BoxColorInformationElement(Atom atom, IndirectObject host)
			: this() {
			if (!Assign(atom, host)) {
				// Only a dictionary atom is accepted; any other atom makes the constructor throw.
				throw new ArgumentException(am.bkh(-420744256));
			}
		}

		/// <summary>
		/// BoxColorInformation Constructor.  This signature allows BoxColorInformationElement to be used as a delegate in the elements factory.
		/// </summary>
		/// <param name="obj">The dictionary object.</param>
		public BoxColorInformationElement(IndirectObject obj)
			: this() {
			if (!Assign(obj)) {
				throw new ArgumentException(am.bkh(-420744436));
			}
		}

		/// <summary>
		/// BoxColorInformation Constructor.  Creates a new, empty BoxColorInformationElement.
		/// </summary>
		/// <param name="relation">Relation that host must match.</param>
		/// <param name="options">Direct or indirect.</param>
		public BoxColorInformationElement(Element relation, CreationOptions options=CreationOptions.Default)
			: this() {
			if (options==CreationOptions.Indirect) Indirect=true;
			if (options==CreationOptions.Direct) Indirect=false;
			// The element is created in the relation's host, so relation must be non-null.
			Create(relation.Host);
		}
		#region Overrides

		/// <summary>
		/// Assigns atom and host to this object and validates that it is of the expected type.
		/// </summary>
		/// <param name="atom">Atom to assign.</param>
		/// <param name="host">Host to assign.</param>
		/// <returns>True if the assignment is successful.</returns>
		public override bool Assign(Atom atom, IndirectObject host) {
			// The type check depends on Atom, which only the preceding base assignment sets.
			return base.Assign(atom, host) && Atom is DictAtom;
		}

		/// <summary>
		/// Returns a copy of this object. 
		/// </summary>
		/// <returns>Copy of this object.</returns>
		public override object Clone() {
			return Element.Clone<BoxColorInformationElement>(this, Indirect);
		}

		/// <summary>
		/// Returns the minimum version required for the specified entry to be controlling, if the entry is not valid for this object type an unknown flag is returned.
		/// </summary>
		/// <param name="entry">Entry name.</param>
		/// <returns>Version if the entry is applicable, Unknown otherwise.</returns>
		public override PDFVersion GetEntryVersion(string entry) {
			PDFVersion result=base.GetEntryVersion(entry);
			// Only names the base does not know are looked up among the four box entries.
			if (result!=PDFVersion.Unknown) return result;
			switch(entry) {
				case "CropBox": result=PDFVersion.PDF10; break;
				case "BleedBox": result=PDFVersion.PDF10; break;
				case "TrimBox": result=PDFVersion.PDF10; break;
				case "ArtBox": result=PDFVersion.PDF10; break;
			}
			return result;
		}		
	#endregion
	#region Validation

		/// <summary>
		/// Validates PDF object.
		/// </summary>
		/// <param name="validation">Validation context.</param>
		public override void Validate(Validation validation) {
			try {
				if (!validation.Start(this)) return;
				base.Validate(validation);
				ValidationContext=validation;
				validation.Start("CropBox");
				BoxStyleElement valCropBox=EntryCropBox;
				// Each box that is present is validated as a nested BoxStyleElement; an absent box
				// is null and is skipped.
				if (valCropBox!=null) valCropBox.Validate(validation);
				validation.Start("BleedBox");
				BoxStyleElement valBleedBox=EntryBleedBox;
				if (valBleedBox!=null) valBleedBox.Validate(validation);
				validation.Start("TrimBox");
				BoxStyleElement valTrimBox=EntryTrimBox;
				if (valTrimBox!=null) valTrimBox.Validate(validation);
				validation.Start("ArtBox");
				BoxStyleElement valArtBox=EntryArtBox;
				if (valArtBox!=null) valArtBox.Validate(validation);
			} catch(Exception ex) {
				// An exception from any box stops the remaining boxes but is reported, and Finish
				// still runs.
				validation.ReportException(this,ex);
			} finally {
				// The context is cleared even when validation returns early or throws.
				ValidationContext=null;
				validation.Finish(this);
			}
		}

	#endregion
	#region Element Entries
		/// <summary>
		/// Caches for the four box entries, each filled lazily by its getter and reset in
		/// ClearCache.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected BoxStyleElement mEntryCropBox=null;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected BoxStyleElement mEntryBleedBox=null;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected BoxStyleElement mEntryTrimBox=null;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected BoxStyleElement mEntryArtBox=null;

		/// <summary>
		/// BoxColorInformation entry CropBox. Local access to published entry. 
		/// </summary>
		public BoxStyleElement EntryCropBox {
			get {
				// The wrapper is read once and reused until ClearCache or the setter replaces it.
				if (mEntryCropBox==null) mEntryCropBox=(BoxStyleElement)base.GetElement<BoxStyleElement>("CropBox",false,null);
				return mEntryCropBox;
			}
			set {
				// The cache takes the element returned by SetElement, so later reads see the
				// stored value.
				mEntryCropBox=(BoxStyleElement)base.SetElement<BoxStyleElement>("CropBox",false,null,value);
			}
		}

		/// <summary>
		/// BoxColorInformation entry BleedBox. Local access to published entry. 
		/// </summary>
		public BoxStyleElement EntryBleedBox {
			get {
				if (mEntryBleedBox==null) mEntryBleedBox=(BoxStyleElement)base.GetElement<BoxStyleElement>("BleedBox",false,null);
				return mEntryBleedBox;
			}
			set {
				mEntryBleedBox=(BoxStyleElement)base.SetElement<BoxStyleElement>("BleedBox",false,null,value);
			}
		}

		/// <summary>
		/// BoxColorInformation entry TrimBox. Local access to published entry. 
		/// </summary>
		public BoxStyleElement EntryTrimBox {
			get {
				if (mEntryTrimBox==null) mEntryTrimBox=(BoxStyleElement)base.GetElement<BoxStyleElement>("TrimBox",false,null);
				return mEntryTrimBox;
			}
			set {
				mEntryTrimBox=(BoxStyleElement)base.SetElement<BoxStyleElement>("TrimBox",false,null,value);
			}
		}

		/// <summary>
		/// BoxColorInformation entry ArtBox. Local access to published entry. 
		/// </summary>
		public BoxStyleElement EntryArtBox {
			get {
				if (mEntryArtBox==null) mEntryArtBox=(BoxStyleElement)base.GetElement<BoxStyleElement>("ArtBox",false,null);
				return mEntryArtBox;
			}
			set {
				mEntryArtBox=(BoxStyleElement)base.SetElement<BoxStyleElement>("ArtBox",false,null,value);
			}
		}


		#endregion

        /// <summary>
        /// Clears the specified entry caches.
        /// </summary>
        public override void ClearCache() {
			// Every box cache is reset so that the next access rereads from the dictionary.
			base.ClearCache();
			mEntryCropBox=null;
			mEntryBleedBox=null;
			mEntryTrimBox=null;
			mEntryArtBox=null;
		}
	}
}
