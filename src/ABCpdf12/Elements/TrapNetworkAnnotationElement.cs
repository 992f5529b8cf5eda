using System;
using System.Diagnostics;
using System.Collections.Generic;
using WebAlvetor.ABCpdf12;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;
using WebAlvetor.ABCpdf12.Operations;

namespace WebAlvetor.ABCpdf12.Elements {
	///<summary> 
	/// An annotation type that assists a consumer of the PDF in producing high quality output by
	/// listing the version and additional data about each of the objects used to build the PDF.
	///</summary>
	public class TrapNetworkAnnotationElement : AnnotationElement {
		/// <summary> Initialise a new instance, setting default values</summary>
		public TrapNetworkAnnotationElement() {
			// Trap network annotations default to being indirect objects; the relation constructor
			// can still override this with Direct.
			Indirect = true;
		}
		/// <summary> Initialise a new instance, referring to the existing atom and host</summary>
		public TrapNetworkAnnotationElement(Atom atom, IndirectObject host) : this() {
			if (!Assign(atom, host))
				throw new ArgumentException(AtomType.AtomResolveFailure);
		}
		/// <summary> Initialise a new instance, referring to the existing IndirectObject instance</summary>
		public TrapNetworkAnnotationElement(IndirectObject obj) : this() {
			if (!Assign(obj))
				throw new ArgumentException(AtomType.AtomResolveFailure);
		}
		/// <summary> Initialise a new instance, using relation.Host to create the element</summary>
		public TrapNetworkAnnotationElement(Element relation, CreationOptions options= CreationOptions.Default) : this() {
			if (options==CreationOptions.Indirect)
				Indirect = true;
			if (options==CreationOptions.Direct)
				Indirect = false;
			Create(relation.Host);
		}
		public override object Clone() {
			return Element.Clone(this, Indirect);
		}
		internal override void GetRequiredEntries(List<string> entries) {
			base.GetRequiredEntries(entries);
			// Only Subtype is always required; LastModified and the Version/AnnotStates pair
			// are mutually exclusive, so neither is listed as a required entry.
			entries.AddRange(new [] {"Subtype"});
		}
		public override PDFVersion GetEntryVersion(string entry) {
			PDFVersion version = base.GetEntryVersion(entry);
			if (version!=default(PDFVersion))
				return version;
            switch (entry) {
            case "Subtype":
                version = PDFVersion.PDF10;
                break;
            case "LastModified":
                // LastModified is the only entry in this class marked PDF 1.4; the rest are PDF
                // 1.0.
                version = PDFVersion.PDF14;
                break;
            case "Version":
                version = PDFVersion.PDF10;
                break;
            case "AnnotStates":
                version = PDFVersion.PDF10;
                break;
            case "FontFauxing":
                version = PDFVersion.PDF10;
                break;
            }
            return version;
		}
		public override void Validate(Validation validation) {
			try {
				if (!validation.Start(this)) return;
				base.Validate(validation);
                ValidationContext = validation;
				string entrySubtype;
				validation.Start("Subtype");
				entrySubtype = EntrySubtype;
				if (entrySubtype==null) validation.ReportMissingRequiredEntry();
				if (entrySubtype!="TrapNet" && entrySubtype!=null) validation.ReportIncorrectEntryValue(entrySubtype);
				validation.Start("LastModified");
				_ = EntryLastModified;
				validation.Start("Version");
				// The loop below uses mEntryVersion, which the getter has just filled, so the
				// getter must run before the field is used.
				ArrayElement<Element> entryVersion = EntryVersion;
				if (entryVersion!=null) {
					// The count is taken once before the loop; null items are skipped rather than
					// reported.
					int entryVersion_Count = entryVersion.Count;
					try {
						// The array wrapper gets the context only for the loop, and it is cleared
						// in finally so that a throwing item does not leave it set.
						mEntryVersion.ValidationContext = ValidationContext;
						for (int i=0; i<entryVersion_Count; i++) {
							Element value = entryVersion[i];;
							if (value!=null) value.Validate(validation);
						}
					} finally {
						mEntryVersion.ValidationContext = null;
					}
				}
				validation.Start("AnnotStates");
				IList<string> entryAnnotStates = EntryAnnotStates;
				if (entryAnnotStates!=null) {
					int entryAnnotStates_Count = entryAnnotStates.Count;
					try {
						mEntryAnnotStates.ValidationContext = ValidationContext;
						for (int i=0; i<entryAnnotStates_Count; i++) {
							// Names are only read, so a failed conversion surfaces as an
							// exception; their values are not checked against the appearance
							// states.
							_ = entryAnnotStates[i];;
						}
					} finally {
						mEntryAnnotStates.ValidationContext = null;
					}
				}
				validation.Start("FontFauxing");
				ArrayElement<FontElement> entryFontFauxing = EntryFontFauxing;
				if (entryFontFauxing!=null) {
					int entryFontFauxing_Count = entryFontFauxing.Count;
					try {
						mEntryFontFauxing.ValidationContext = ValidationContext;
						for (int i=0; i<entryFontFauxing_Count; i++) {
							// Each font is validated in full with the same Validation, so its
							// reports are nested under this annotation.
							FontElement value = entryFontFauxing[i];;
							if (value!=null) value.Validate(validation);
						}
					} finally {
						mEntryFontFauxing.ValidationContext = null;
					}
				}
			} catch (Exception e) {
				validation.ReportException(this, e);
			} finally {
                ValidationContext = null;
				validation.Finish(this);
			}
		}
        /// <summary>
        /// The date and time that any of the objects in the trap network (such as
        /// the graphics drawn in this annotation's normal appearance) were last
        /// modified prior to creation of PDF.  This information allows viewer
        /// applications that have a cached copy of the trap network data to
        /// determine whether the cached data remain valid.
        ///</summary>
        public string EntryLastModified {
            get {
                return GetString("LastModified");
            }
            set {
                SetString("LastModified", value);
            }
        }
        /// <summary>
        /// An array of entries enumerating each object in the 
        /// trap network and its associated production hints.
        ///#Required
        ///</summary>
        public ArrayElement<Element> EntryVersion {
            get {
                if (mEntryVersion==null)
                    mEntryVersion = GetArrayElement<Element>("Version", false, false, false, ElementFactories.AutodetectFactory);
                return mEntryVersion;
            }
            set {
                mEntryVersion = SetArrayElement<Element>("Version", false, false, false, ElementFactories.AutodetectFactory, value);
            }
        }
        /// <summary>
        /// An array containing the appearance state names for the annotation's normal
        /// appearance subdictionary.
        ///#Required
        ///</summary>
        public IList<string> EntryAnnotStates {
            get {
                if (mEntryAnnotStates==null)
                    mEntryAnnotStates = GetAtomicArrayElement<string>("AnnotStates", false, AtomicTypes.Names);
                return mEntryAnnotStates;
            }
            set {
                // The current cached list is passed in, so the setter can update the existing
                // array rather than build another.
                mEntryAnnotStates = SetAtomicArrayElement<string>("AnnotStates", AtomicTypes.Names, mEntryAnnotStates, value);
            }
        }
        /// <summary>
        /// An array of font dictionaries used to append the trap network annotation's
        /// font fauxing font to the normal appearance stream's resources.  If the stream's
        /// resources already contain the font fauxing font, this array is not required.  If this 
        /// array is being used, it need only contain the indirect reference to the font dictionary 
        /// for the embedded font fauxing font, nothing else is required.  The new entries 
        /// are appended to, and since they are unlikely to be in use on the page, have no 
        /// visual effect on the generation of content.  The entries in the array will not be 
        /// associated with the resources of the appearance streams for the other annotations.
        ///#Bounds: [1,∞)
        ///</summary>
        public ArrayElement<FontElement> EntryFontFauxing {
            get {
                if (mEntryFontFauxing==null)
                    mEntryFontFauxing = GetArrayElement<FontElement>("FontFauxing", false, false, false, ElementFactories.AutodetectFactory);
                return mEntryFontFauxing;
            }
            set {
                mEntryFontFauxing = SetArrayElement<FontElement>("FontFauxing", false, false, false, ElementFactories.AutodetectFactory, value);
            }
        }
		/// <summary>
		/// All three array wrappers are cached and must be dropped together once the dictionary
		/// changes underneath them.
		/// </summary>
		public override void ClearCache() {
			base.ClearCache();
			mEntryVersion = null;
			mEntryAnnotStates = null;
			mEntryFontFauxing = null;
		}
		#region Private fields / XML
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<Element> mEntryVersion;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<string> mEntryAnnotStates;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<FontElement> mEntryFontFauxing;
		#endregion
	}
}
