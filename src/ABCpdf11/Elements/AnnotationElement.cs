/*
 * Wraps an annotation dictionary atom as a typed element. Constructors bind it to an existing atom
 * or indirect object, or create a new one, and Assign accepts only dictionary atoms. Typed Entry
 * properties read and write single keys, and those returning element wrappers cache them in the
 * protected fields until ClearCache drops them. GetEntryVersion reports the PDF version each key
 * needs, and AdjustForAppearance may mark the appearance key as deprecated. Validate steps through
 * the keys in a fixed order, checks values and nested elements, and sends each problem to the
 * supplied Validation.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;

namespace WebAlvetor.ABCpdf11.Elements
{
	/// <summary>
	/// Annotation
	/// </summary>
	public class AnnotationElement : Element
	{
        #region House

		/// <summary>
		/// Cached wrapper for EntryRect. It is filled lazily by the getter and reset by the setter
		/// and ClearCache. A null is never cached, so a missing entry is looked up again on every
		/// read.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected RectangleElement						mEntryRect;
        /// <summary>
        /// Cached wrapper for EntryP. Validate also relies on it to check that the page reference
        /// is indirect.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected PageObjectElement						mEntryP;
										//	AP			appearance dictionary
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected AppearanceElement						mEntryAP;
                                        //	AS			appearance state
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected ArrayElement  <Element>				mEntryBorder;
        /// <summary>
        /// Cached number list behind EntryC. Validate sets ValidationContext on it only for the
        /// duration of the colour-range checks.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double>			mEntryC;
                                        //	OC			optional content group or membership dict
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected Element								mEntryOC;
        /// <summary>
        /// Cached file-specification array behind EntryAF. Like the other caches here, it must be
        /// cleared in ClearCache so it cannot outlive a change to the underlying dictionary.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected ArrayElement<FileSpecificationElement>mEntryAF;
        #endregion
        #region Object Model

		/// <summary>
		/// Constructor.
		/// </summary>
		public AnnotationElement()
        {
            // New annotations default to indirect objects. The relation constructor may override
            // this, but the Default option leaves it true.
            Indirect = true;
        }
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="atom">Resolved, non-null atom, maybe a dictionary atom.</param>
        /// <param name="host">Host document, or null if indirect.</param>
        public AnnotationElement(Atom atom, IndirectObject host) : this()
        {
            // Assign fails, and this constructor throws, when the atom is not a dictionary atom or
            // the base assignment rejects it.
            if (!Assign(atom, host)) throw new ArgumentException(am.bkh(-420744256));
        }
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="obj">Indirect object.</param>
        public AnnotationElement(IndirectObject obj) : this()
        {
            // The indirect-object overload of Assign is inherited, so any rejection it makes
            // surfaces here as an ArgumentException.
            if (!Assign(obj)) throw new ArgumentException(am.bkh(-420744436));
        }
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="relation">Dictionary that will contain this object.</param>
        /// <param name="options">Create direct or indirect?</param>
        public AnnotationElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
        {
    		// Only the explicit Indirect and Direct options change the flag. Any other option
    		// keeps the true set by the default constructor.
    		if (options == CreationOptions.Indirect) Indirect = true;
            if (options == CreationOptions.Direct) Indirect = false;

            // The new dictionary is created in the relation's host document, so the relation must
            // be non-null and already hosted.
            Create(relation.Host);
        }
        /// <summary>
		/// Assigns to this element from an atom.
		/// </summary>
		/// <returns>True if element created.</returns>
		/// <remarks>
		/// This is the main way to create PDF objects when you have an external source such as
		/// a file, stream, byte array, or memory buffer from which the atom is created.  Since the
		/// atom must consume all the data it needs, you don't have to keep it around for future
		/// reference.
		/// 
		/// Assign creates the type of object you "Assign" it to, unlike the Atomic factory
		/// which automatically figures that out for you.
		/// </remarks>
        public override bool Assign(Atom atom, IndirectObject host)
		{
            // The base assignment runs first. Success then also requires the stored atom to be a
            // dictionary, which is what the typed entry accessors read from.
            return base.Assign(atom, host) && (Atom is DictAtom);
		}
		public override object Clone()
		{
			// Passes the current Indirect flag so the copy keeps the same direct or indirect form
			// as the source.
			return Clone<AnnotationElement>(this, Indirect);
		}

		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
            // Appends six keys after the base class's required entries. These are the keys read by
            // EntrySubtype, EntryRect, EntryP, EntryAS, EntryStructParent and EntryPage.
            entries.AddRange(new string[] {                     am.bkh(-420772616),        am.bkh(-420743925),          am.bkh(-420773322),               am.bkh(-420743930),               am.bkh(-420743809),               am.bkh(-420743838) });
		}

        public override PDFVersion GetEntryVersion(string entry)
        {
            // A non-zero base result takes precedence, so keys the base class knows about are
            // never reclassified by the checks below.
            var version = base.GetEntryVersion(entry);
            if (version != 0) return version;

            if (entry == am.bkh(-420760090))						return PDFVersion.PDF10;	//"Type"
            if (entry == am.bkh(-420772616))						return PDFVersion.PDF10;	//"Subtype"
            if (entry == am.bkh(-420743925))						return PDFVersion.PDF10;	//"Rect"
            if (entry == am.bkh(-420743852))						return PDFVersion.PDF10;	//"Contents"
            if (entry == "P")										return PDFVersion.PDF13;
            if (entry == am.bkh(-420743865))						return PDFVersion.PDF14;	//"NM"
            if (entry == "M")										return PDFVersion.PDF11;
            if (entry == "F")										return PDFVersion.PDF11;
            // The appearance key returns PDF12, possibly ORed with PDF20Deprecated. For example, a
            // widget-like subtype with no appearance but a 100 by 50 rectangle would get the
            // deprecation flag.
            if (entry == am.bkh(-420760789))						return AdjustForAppearance(PDFVersion.PDF12);	//"AP"
            if (entry == am.bkh(-420743930))						return PDFVersion.PDF12;	//"AS"
            if (entry == am.bkh(-420773168))						return PDFVersion.PDF10;	//"Border"
            if (entry == "C")										return PDFVersion.PDF11;
            if (entry == am.bkh(-420743809))						return PDFVersion.PDF13;	//"StructParent"
            if (entry == am.bkh(-420743704))						return PDFVersion.PDF15;	//"OC"
            if (entry == am.bkh(-420743838))						return PDFVersion.PDF10;
            if (entry == am.bkh(-420743499))						return PDFVersion.PDF20;	//"AF"
            if (entry == am.bkh(-420743518))						return PDFVersion.PDF20;	//"ca"
            if (entry == am.bkh(-420743525))						return PDFVersion.PDF20;	//"CA"
            if (entry == am.bkh(-420743492))						return PDFVersion.PDF20;	//"BM"
            if (entry == am.bkh(-420743847))						return PDFVersion.PDF20;	//"Lang"
            // Reaching here means no key matched, so the base result (zero) is returned for
            // unknown keys.
            return version;
        }
        public override void Validate(Validation validation)
        {
            try
            {
	            // If Start rejects this element, validation stops before ValidationContext is set.
	            // The finally block still clears the context and calls Finish.
	            if (!validation.Start(this)) return;

	            base.Validate(validation);
            	// Nested wrappers read this context so their reports attach to this annotation.
            	// The finally block clears it again even if an exception occurs.
            	ValidationContext = validation;

	            // Each Start call names the key that the following reports belong to. Keys that
	            // are only read here are still read on purpose, so that a failing conversion is
	            // caught and reported by the catch block.
	            validation.Start(am.bkh(-420760090));	//	(must be Annot)
                    string type = EntryType;
                    // A missing type is accepted. Only a present value that differs from the
                    // expected name is reported.
                    if (type != am.bkh(-420743536) && type != null) validation.ReportIncorrectEntryValue(type);

				validation.Start(am.bkh(-420772616));	//	Subtype is required @ 8.4
					if (EntrySubtype == null)   validation.ReportMissingRequiredEntry();
				validation.Start(am.bkh(-420743925));	//	(must be Rect                          	)
					RectangleElement rect = EntryRect; if (rect == null)                    validation.ReportMissingRequiredEntry()  ; if (rect != null) rect.Validate(validation);
				validation.Start(am.bkh(-420743852));	//	(should be text string                 	)
					string contents = EntryContents;
				validation.Start(am.bkh(-420773322));	//	(must be dict-                              	)
					// The page must be referenced indirectly. A wrapper with no Ref is reported
					// before its own contents are validated.
					PageObjectElement p = EntryP;   if (p != null) { if (p.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject(); p.Validate(validation); }
				validation.Start(am.bkh(-420743865));	//	(should be text string                 	)
					string nm = EntryNM;
				validation.Start(am.bkh(-420743540));	//	(should be text string                 	)
					string m = EntryM;
				validation.Start(am.bkh(-420757864));	//	(should be an integer                  	)
					int? f = EntryF;
				validation.Start(am.bkh(-420760789));	//	(must be dict-                              	)
					AppearanceElement ap = EntryAP; if (ap != null) ap.Validate(validation);
				validation.Start(am.bkh(-420743930));	//	(must be name                          	)
					string @as = EntryAS;
				validation.Start(am.bkh(-420773168));	//	(should be array                       	)
					// Each non-null border element is validated. The cached array gets the context
					// only for the loop, and the finally resets it even when an element throws.
					ArrayElement<Element> border = EntryBorder; if (border != null) { int n = border.Count; try { mEntryBorder.ValidationContext = ValidationContext; for (int j = 0; j < n; j++) { Element o = border[j]; if (o != null) o.Validate(validation); } } finally { mEntryBorder.ValidationContext = null; } }
				validation.Start(am.bkh(-420743548));	//	(should be array                       	)
					IList<double> c = EntryC;
				    if (c != null) { int n = c.Count; try { mEntryC.ValidationContext = ValidationContext;
						    // Colour components must lie in 0 to 1. For example, 1.5 is reported
						    // once, as is -0.2, while 0 and 1 pass.
						    for (int j = 0; j < n; j++) { double a = c[j]; if (a < 0) validation.ReportIncorrectEntryValue(a.ToString()); if (a > 1) validation.ReportIncorrectEntryValue(a.ToString()); }
						} finally { mEntryC.ValidationContext = null; } }
				validation.Start(am.bkh(-420743809));	//	(must be non-negative int / could check if part of struct tree)
					int? _d = EntryStructParent;
				validation.Start(am.bkh(-420743704));	//	(should be optcontent group or membership dict)
					Element oc = EntryOC;   if (oc != null) oc.Validate(validation);
				validation.Start(am.bkh(-420743838));	//	(must be an integer                    	)
					int? page = EntryPage;
				validation.Start(am.bkh(-420743499));	//	(must be filespec array                	)
					ArrayElement<FileSpecificationElement> af = EntryAF; if (af != null) { int n = af.Count; try { mEntryAF.ValidationContext = ValidationContext; for (int j = 0; j < n; j++) { FileSpecificationElement g = af[j]; if (g != null) g.Validate(validation); } } finally { mEntryAF.ValidationContext = null; } }
				validation.Start(am.bkh(-420743518));	//	(must be number                        	)
					double? ca = Entry_ca;
				validation.Start(am.bkh(-420743525));	//	(must be number                        	)
					double? CA = EntryCA;
				validation.Start(am.bkh(-420743492));	//	(should be name                        	)
					string bm = EntryBM;
				    if (bm != null) {
                        // The blend mode must equal one of seventeen fixed names. Anything else
                        // present is reported, and a missing value passes.
                        bool known =
                               bm == am.bkh(-420743428)
                            || bm == am.bkh(-420743447)
                            || bm == am.bkh(-420743462)
                            || bm == am.bkh(-420743465)
                            || bm == am.bkh(-420743484)
                            || bm == am.bkh(-420743627)
                            || bm == am.bkh(-420743654)
                            || bm == am.bkh(-420743669)
                            || bm == am.bkh(-420743573)
                            || bm == am.bkh(-420743579)
                            || bm == am.bkh(-420743593)
                            || bm == am.bkh(-420743609)
                            || bm == am.bkh(-420743241)
                            || bm == am.bkh(-420743257)
                            || bm == am.bkh(-420743560)
                            || bm == am.bkh(-420743273)
                            || bm == am.bkh(-420743283);
                        if (!known) validation.ReportIncorrectEntryValue(bm);
                    }
				validation.Start(am.bkh(-420743847));	//	()
					string lang = EntryLang;
            }
            catch (Exception e)
            {
                // Exceptions from any step are reported against this element instead of being
                // thrown, so one bad key ends validation of the remaining keys.
                validation.ReportException(this, e);
            }
			finally
			{
				ValidationContext = null;
                validation.Finish(this);
			}
		}
		#endregion

        /// <summary>
        /// Returns the given version unchanged if an appearance exists or the subtype is one of
        /// three exempt names. A missing rectangle, or one whose encoded x or y bounds are equal
        /// (zero width or height), also returns it unchanged. Otherwise it ORs in PDF20Deprecated,
        /// so [10 10 10 50] stays plain but [0 0 100 50] is flagged.
        /// </summary>
        PDFVersion AdjustForAppearance(PDFVersion a)
        {
            if (EntryAP != null) return a;
            string subtype = EntrySubtype;
            if (subtype == am.bkh(-420743175) ||
                subtype == am.bkh(-420743179) ||
                subtype == am.bkh(-420761918)) return a;
            // Bounds are compared by their NumAtom encodings, not as numbers. Index pairs 0/2 and
            // 1/3 are the two corners' x and y values.
            var r = EntryRect; if (r == null ||
                NumAtom.Encode(r.Elements[0]) == NumAtom.Encode(r.Elements[2]) || 
                NumAtom.Encode(r.Elements[1]) == NumAtom.Encode(r.Elements[3])) return a;
            return a | PDFVersion.PDF20Deprecated;
        }

		#region Properties
	    /// <summary>
	    /// Name-valued entries use GetName and SetName and are read directly from the dictionary on
	    /// every access, with no cached wrapper.
	    /// </summary>
	    public string                   EntryType                           // (must be Annot)
        {
            get {  return GetName(am.bkh(-420760090));}
            set {            SetName(am.bkh(-420760090), value);}
        }
        public string                   EntrySubtype                        // (Subtype is required @ 8.4)
        {
            get {  return GetName(am.bkh(-420772616));}
            set {            SetName(am.bkh(-420772616), value);}
        }
		public RectangleElement			EntryRect											// (must be Rect)
		{
			// The false flag passed here is true only for EntryP, the one accessor that Validate
			// requires to be indirect.
			get {  return mEntryRect ?? (mEntryRect 	= GetElement< RectangleElement		>(am.bkh(-420743925), false, null));}	//"Rect"
			set {            mEntryRect 	= SetElement< RectangleElement		>(am.bkh(-420743925), false, null, value);}
		}
        public string                   EntryContents                       // (should be text string)
        {
            get {  return GetString(am.bkh(-420743852));}						//"Contents"
            set {            SetString(am.bkh(-420743852), value);}
        }
		public PageObjectElement		EntryP												// (must be dict-)
		{
			// Only caches a non-null result, so an absent page entry is re-read each time it is
			// accessed.
			get {  return mEntryP ?? (mEntryP 			= GetElement< PageObjectElement		>(am.bkh(-420773322), true, null));}	//"P"
			set {            mEntryP 	= SetElement< PageObjectElement		>(am.bkh(-420773322), true, null, value);}
		}
        public string                   EntryNM                             // (should be text string)
        {
            get {  return GetString(am.bkh(-420743865));}                 //"NM"
            set {            SetString(am.bkh(-420743865), value);}
        }
        public string                   EntryM                              // (should be text string)
        {
            get {  return GetString(am.bkh(-420743540));}
            set {            SetString(am.bkh(-420743540), value);}
        }
        public int?						EntryF												// (should be an integer)
        {
            get {  return GetNum(am.bkh(-420757864));}                 //"F"
            set {            SetNum(am.bkh(-420757864), value);}
        }
		public AppearanceElement		EntryAP												// (must be dict-)
		{
			get {  return mEntryAP ?? (mEntryAP 		= GetElement< AppearanceElement		>(am.bkh(-420760789), false, null));}	//"AP"
			set {            mEntryAP 	= SetElement< AppearanceElement		>(am.bkh(-420760789), false, null, value);}
		}
        public string                   EntryAS                             // (must be name)
        {
            get {  return GetName(am.bkh(-420743930));}						//"AS"
            set {            SetName(am.bkh(-420743930), value);}
        }
		public ArrayElement< Element >	EntryBorder											// (should be array)
		{
			get {  return mEntryBorder ?? (mEntryBorder = GetArrayElement	<Element							>(am.bkh(-420773168),						false, false,	false,	ElementFactories.AutodetectFactory));}			//"Border"
			set {            mEntryBorder = SetArrayElement	<Element							>(am.bkh(-420773168),						false, false,	false,	ElementFactories.AutodetectFactory,				value);}
		}
        public IList<double>            EntryC                              // (should be array)
        {
            get {  return mEntryC ?? (mEntryC           = GetAtomicArrayElement<double>(am.bkh(-420743548), false, AtomicTypes.Numbers));}           //"C"
            // The setter passes the current cache, so SetAtomicArrayElement can work with the
            // existing list when replacing the entry.
            set {            mEntryC     = SetAtomicArrayElement<double>(am.bkh(-420743548), AtomicTypes.Numbers, mEntryC, value);}
        }
        public int?						EntryStructParent									// (must be non-negative int / could check if part of struct tree)
        {
            get {  return GetNum(am.bkh(-420743809));}           //"StructParent"
            set {            SetNum(am.bkh(-420743809), value);}
        }
		public Element					EntryOC												// (should be optcontent group or membership dict)
		{
			// The entry is resolved through the host first, to choose which wrapper to build from
			// the resolved dictionary's type name.
			get { if (mEntryOC == null) { var oca = DictAtom[am.bkh(-420743704)];
				var ocd = Host.Resolve(oca);
				// A dictionary whose type name matches the one value is wrapped as a group, and
				// any other resolved atom as a membership dictionary. When resolution yields null,
				// nothing is cached and the lookup repeats on the next read.
				if (ocd != null) if (ocd is DictAtom && ((DictAtom)ocd)[am.bkh(-420760090)] is NameAtom && ((NameAtom)((DictAtom)ocd)[am.bkh(-420760090)]).Text == am.bkh(-420743206)) mEntryOC = GetElement<OptionalContentGroupElement>(am.bkh(-420743704), false, null);
				else                                               mEntryOC = GetElement<OptionalContentMembershipElement>(am.bkh(-420743704), false, null);
                                                       }return mEntryOC;}
			set {
				// The setter dispatches on the value's runtime type so each wrapper is stored as
				// its own class. Other element types go through the autodetect factory, and null
				// is passed through to SetElement with no factory.
				if (value is OptionalContentGroupElement) mEntryOC = SetElement<OptionalContentGroupElement>(am.bkh(-420743704), false, null, value as OptionalContentGroupElement);
				else if (value is OptionalContentMembershipElement) mEntryOC = SetElement<OptionalContentMembershipElement>(am.bkh(-420743704), false, null, value as OptionalContentMembershipElement);
				else if (value != null) mEntryOC = SetElement<Element>(am.bkh(-420743704), false, ElementFactories.AutodetectFactory, value);
				else mEntryOC = SetElement<Element>(am.bkh(-420743704), false, null, null);
			}
		}
        public int?						EntryPage											// (must be an integer)
        {
            get {  return GetNum(am.bkh(-420743838));}
            set {            SetNum(am.bkh(-420743838), value);}
        }
		public ArrayElement<FileSpecificationElement>	
							EntryAF												// (must be filespec array)
		{
			// Array elements are built by the file-specification factory, so items come back as
			// FileSpecificationElement wrappers.
			get {  return mEntryAF ?? (mEntryAF 		= GetArrayElement< FileSpecificationElement		>(am.bkh(-420743499),	false, false,	false,	ElementFactories.FileSpecificationFactory));}			//"AF"
			set {            mEntryAF 	= SetArrayElement< FileSpecificationElement		>(am.bkh(-420743499),	false, false,	false,	ElementFactories.FileSpecificationFactory,			value);}
		}
		public double?					Entry_ca											// (must be number)
		{
			get {  return GetReal(am.bkh(-420743518));}						//"ca"
			set {            SetReal(am.bkh(-420743518), value);}
		}
		public double?					EntryCA												// (must be number)
		{
			get {  return GetReal(am.bkh(-420743525));}						//"CA"
			set {            SetReal(am.bkh(-420743525), value);}						
		}
        public string                   EntryBM                             // (should be name)
        {
            get {  return GetName(am.bkh(-420743492));}                         //"BM"
            set {            SetName(am.bkh(-420743492), value);}
        }
        public string                   EntryLang                           // (should be text string)
        {
            get {  return GetString(am.bkh(-420743847));}							//"Lang"
            set {            SetString(am.bkh(-420743847), value);}
        }
		#endregion

        #region Other
		public override void ClearCache()
		{
			// Resetting every cached wrapper forces the next property read to rebuild it from the
			// current dictionary. A new cached field added to this class must also be cleared
			// here.
			base.ClearCache();
				mEntryRect		= null;
				mEntryP			= null;
				mEntryAP		= null;
				mEntryBorder	= null;
				mEntryC			= null;
				mEntryOC		= null;
                mEntryAF		= null;
		}
		#endregion
	}
}
