/*
 * Presents a PDF form XObject's dictionary as typed properties. Name, number and string entries
 * are read from and written to the dictionary on every access. Compound entries are wrapped in
 * element objects and cached in the protected fields, and the cache is dropped by ClearCache.
 * GetRequiredEntries and GetEntryVersion extend the base class's answers with this dictionary's
 * keys. Validate walks the entries in a fixed order, opening a scope with validation.Start for
 * each key before reporting against it, and keeps the shared ValidationContext set only while that
 * walk runs.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Elements
{
    /// <summary>
    /// FormXObject
    /// </summary>
	public class FormXObjectElement : XObjectElement
    {
        /// <summary>
        /// More arguments.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected RectangleElement mEntryBBox = null;
        /// <summary>
        /// More arguments.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<double> mEntryMatrix = null;
        /// <summary>
        /// More arguments.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected ResourceElement mEntryResources = null;
        /// <summary>
        /// More arguments.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected GroupAttributesElement mEntryGroup = null;
        /// <summary>
        /// More arguments.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected ReferenceElement mEntryRef = null;
        /// <summary>
        /// More arguments.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected DictElement<PagePieceDataElement> mEntryPieceInfo = null;
        /// <summary>
        /// More arguments.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected OpiVersionElement mEntryOPI = null;
        /// <summary>
        /// More arguments.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected Element mEntryOC = null;
        /// <summary>
        /// More arguments.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected MeasureElement mEntryMeasure = null;
        /// <summary>
        /// More arguments.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected PointDataElement mEntryPtData = null;
        /// <summary>
        /// More arguments.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected DictElement<ColorSpaceElement> mEntryColorants = null;

        static class usRandTest
        {
            /// <summary>
            /// More arguments.
            /// </summary>
            public static Element.Factory mef;
            /// <summary>
            /// More arguments.
            /// </summary>
            public static Element.Factory mef2;
            /// <summary>
            /// More arguments.
            /// </summary>
            public static Element.Factory mef3;
        }

		/// <summary>
		/// Create FormXObject.
		/// </summary>
        public FormXObjectElement() : base()
        {
			// New instances default to indirect, as PDF requires stream objects to be; the
			// relation-based constructor can still switch this off with CreationOptions.Direct.
			this.Indirect = true;
            return;
        }
		/// <summary>
		/// Construct FormXObject from atom in ObjectHost.
		/// </summary>
		/// <param name="atom">Atom.</param>
		/// <param name="host">Host.</param>
		/// <exception cref="System.ArgumentException">FormXObject can only be constructed from a dictionary
		/// or stream atom</exception>
		public FormXObjectElement (Atom atom, IndirectObject host) : this()
		{
			// Any atom that Assign rejects becomes an ArgumentException, so a constructed instance
			// is always bound to an accepted atom.
			if (this.Assign (atom, host) == false)
				throw (new ArgumentException ("FormXObject can only be constructed from a dictionary or stream atom"));
		}
		/// <summary>
		/// Create element from IndirectObject.
		/// </summary>
		/// <param name="obj">IndirectObject to use as object.</param>
		/// <exception cref="System.ArgumentException">FormXObject can only be constructed from a dictionary
		/// or stream atom</exception>
		/// <seealso cref="IndirectObject" />
		/// <seealso cref="Element.Ref" />
		public FormXObjectElement (IndirectObject obj) : this()
		{
			if (this.Assign (obj) == false)
				throw (new ArgumentException ("FormXObject can only be constructed from a dictionary or stream atom"));
		}
		/// <summary>
		/// Create element based on existing relation (parent) Element.
		/// </summary>
		/// <param name="relation">Parent element that should contain the new element.</param>
		/// <param name="options">Creation options.</param>
		public FormXObjectElement (Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			// CreationOptions.Default changes nothing here, so the element keeps the indirect
			// setting made by the parameterless constructor.
			if (options == CreationOptions.Indirect)
				this.Indirect = true;

			if (options == CreationOptions.Direct)
				this.Indirect = false;

			// The new object is created in the relation's host, not attached to the relation
			// itself; a null relation throws NullReferenceException on this dereference.
			this.Create (relation.Host);
		}
		/// <summary>
		/// Creates a clone of the instance.
		/// </summary>
		/// <returns>Clone</returns>
		/// <seealso cref="FormXObjectElement" />
		/// <seealso cref="Element.Clone" />
        public override Object Clone ()
		{
			// Passing the current Indirect flag makes the clone direct or indirect exactly as the
			// source is.
			return Element.Clone<FormXObjectElement> (this, this.Indirect);
		}
		/// <summary>
		/// Returns list of all entries required by PDF specification.
		/// </summary>
		/// <param name="entries">List of strings to concatenate entries to.</param>
		/// <seealso cref="Element.ValidateEntries" />
		/// <seealso cref="Element.ReportMissingRequiredEntry" />
        internal override void GetRequiredEntries (List<String> entries)
		{
			// Base entries go in first and this type's keys are appended after them; AddRange does
			// not drop a key the base already listed.
			base.GetRequiredEntries (entries);

            entries.AddRange (new string[]
		                  {
                              "Subtype",
                              "BBox",
                              "Resources",
                              "LastModified",    
                              "StructParent",    
                              "StructParents",    
                              "Name",    
			});
        }
		/// <summary>
		/// Returns PDF version an entry was first supported for given element.
		/// </summary>
		/// <param name="entry">Entry.</param>
		/// <returns>The version of PDF the entry was introduced or <see cref="PDFVersion.PDFAll" />.</returns>
		/// <seealso cref="Element.PDFVersion" />
		/// <seealso cref="Element.GetEntryVersion" />
        public override PDFVersion GetEntryVersion (string entry)
        {
            // A specific answer from the base class takes precedence, so only keys the base
            // reports as PDFAll are looked up below.
            PDFVersion version = base.GetEntryVersion (entry);
            if (version != PDFVersion.PDFAll)
                return version;
            
            // Keys not matched by any branch keep the PDFAll value from the base, so an unknown
            // key such as "Foo" returns PDFAll.
            if (entry == "Subtype")
            {
                version = PDFVersion.PDF10;
            } else
            if (entry == "FormType")
            {
                version = PDFVersion.PDF10;
            } else
            if (entry == "BBox")
            {
                version = PDFVersion.PDF10;
            } else
            if (entry == "Matrix")
            {
                version = PDFVersion.PDF10;
            } else
            if (entry == "Resources")
            {
				version = PDFVersion.PDF12;
            } else
            if (entry == "Group")
            {
				version = PDFVersion.PDF14;
            } else
            if (entry == "Ref")
            {
				version = PDFVersion.PDF14;
            } else
            if (entry == "Metadata")
            {
				version = PDFVersion.PDF14;
            } else
            if (entry == "PieceInfo")
            {
				version = PDFVersion.PDF13;
            } else
            if (entry == "LastModified")
            {
				version = PDFVersion.PDF13;
            } else
            if (entry == "StructParent")
            {
				version = PDFVersion.PDF13;
            } else
            if (entry == "StructParents")
            {
				version = PDFVersion.PDF13;
            } else
            if (entry == "OPI")
            {
				// Version values are flags and can be combined. "OPI" yields PDF12 together with
				// the PDF 2.0 deprecation flag, and "Name" below carries three flags.
				version = PDFVersion.PDF12 | PDFVersion.PDF20Deprecated;
            } else
            if (entry == "OC")
            {
				version = PDFVersion.PDF15;
            } else
            if (entry == "Name")
            {
				version = PDFVersion.PDF10 | PDFVersion.PDF17Obsolescent | PDFVersion.PDF20Deprecated;
            } else
            if (entry == "Measure")
            {
				// Measure and PtData are dated to an extension level of 1.7, not to a numbered PDF
				// version.
				version = PDFVersion.PDF17Extension3;
            } else
            if (entry == "PtData")
            {
				version = PDFVersion.PDF17Extension3;
            } else
            if (entry == "MarkStyle")
            {
				version = PDFVersion.PDF14;
            } else
            if (entry == "Colorants")
            {
				version = PDFVersion.PDF14;
            }

			return version;
        }
		/// <summary>
		/// Returns list of all entries required by PDF specification.
		/// </summary>
		/// <param name="validation">Validation report.</param>
		/// <seealso cref="Element.Validate" />
        public override void Validate (Validation validation)
		{
			try
			{
				// Returning here still runs the finally block, so ValidationContext is reset and
				// validation.Finish(this) is called even when Start declines the element.
				if (validation.Start (this) == false)
					return;

				base.Validate (validation);
				this.ValidationContext = validation; // for small efficiency reasons we use the ValidtionContext property as a quick reference avoiding parameter boxing -- but be careful to reset it back to null on exit!

				// Each key opens its own scope with Start, so the reports that follow are filed
				// under that key name.
				validation.Start ("Subtype");
				string entry_Subtype = this.EntrySubtype;
				if (entry_Subtype == null)
				    validation.ReportMissingRequiredEntry ();
				// The null check stops a missing Subtype from being reported twice. A present
				// value other than "Form", for example "Image", is reported as incorrect.
				if (entry_Subtype != "Form" && entry_Subtype != null)
				    validation.ReportIncorrectEntryValue (entry_Subtype);
				
				validation.Start ("FormType");
				// FormType is optional and only the value 1 is accepted. A stored 2 is reported
				// using its text "2".
				int? entryFormType = this.EntryFormType;
				if (entryFormType.HasValue)
					if (entryFormType.Value != 1)
		        		validation.ReportIncorrectEntryValue (entryFormType.ToString ());
				
				validation.Start ("BBox");
				RectangleElement entry_BBox = this.EntryBBox;
				// BBox is the only entry besides Subtype whose absence is reported here.
				if (entry_BBox == null)
				     validation.ReportMissingRequiredEntry ();
				if (entry_BBox != null)
					entry_BBox.Validate (validation);
				
				validation.Start ("Matrix");
				// entry_Matrix is the same object as the mEntryMatrix field, because the getter
				// caches it there. That is why the field can be dereferenced safely inside this
				// block.
				IList<double> entry_Matrix = this.EntryMatrix;
				if (entry_Matrix != null)
				{
					int c = entry_Matrix.Count;
					// A wrong length is reported with the expected and actual counts, for example
					// (6, 4). Checking continues over the elements that are present.
					if (c != 6)
                        validation.ReportIncorrectNumberOfEntries (6, c);
					try
					{
						// The array carries the validation context while its elements are read,
						// and the finally block resets it to null even if a read throws.
						this.mEntryMatrix.ValidationContext = this.ValidationContext;
						for (int i = 0; i < c; ++i)
						{
                            // Each element is read once while the array holds the validation
                            // context.
                            double it = entry_Matrix [i];
						}
					}
					finally
					{
                        this.mEntryMatrix.ValidationContext = null;
					}
				}
				
				validation.Start ("Resources");
				ResourceElement entry_Resources = this.EntryResources;
				if (entry_Resources != null)
					entry_Resources.Validate (validation);
				
				validation.Start ("Group");
				GroupAttributesElement entry_Group = this.EntryGroup;
				if (entry_Group != null)
					entry_Group.Validate (validation);
				
				validation.Start ("Ref");
				ReferenceElement entry_Ref = this.EntryRef;
				if (entry_Ref != null)
					entry_Ref.Validate (validation);
				
				validation.Start ("Metadata");
				MetadataStreamElement entry_Metadata = this.EntryMetadata;
				if (entry_Metadata != null)
				{
					// ValidationContext is non-null at this point because it was set above. A
					// metadata stream without a Ref is reported as not indirect but is still
					// validated.
					if (entry_Metadata.Ref == null)
						this.ValidationContext?.ReportNotIndirectObject (); // Stream must be indirect object
					entry_Metadata.Validate (validation);
				}

				validation.Start ("PieceInfo");
				DictElement<PagePieceDataElement> entry_PieceInfo = this.EntryPieceInfo;
				if (entry_PieceInfo != null)
				{
					// Dictionary values that are null are skipped rather than reported.
					foreach (KeyValuePair<string,PagePieceDataElement> kv in entry_PieceInfo)
						if (kv.Value != null)
							kv.Value.Validate (validation);
				}
				
				validation.Start ("LastModified");
				// LastModified, StructParent and StructParents are only read here; no rule is
				// applied to their values.
				String entry_LastModified = this.EntryLastModified;
				
				validation.Start ("StructParent");
				int? entry_StructParent = this.EntryStructParent;
				
				validation.Start ("StructParents");
				int? entry_StructParents = this.EntryStructParents;
				
				validation.Start ("OPI");
				OpiVersionElement entry_OPI = this.EntryOPI;
				if (entry_OPI != null)
					entry_OPI.Validate (validation);
				
				validation.Start ("OC");
				Element entry_OC = this.EntryOC;
				// An OC value is validated as an optional content group or membership dictionary
				// when it is one. Any other non-null element falls back to the general Validate.
				if (entry_OC is OptionalContentGroupElement)
				{
					(entry_OC as OptionalContentGroupElement).Validate (validation);
				}
				else
				if (entry_OC is OptionalContentMembershipElement)
				{
					(entry_OC as OptionalContentMembershipElement).Validate (validation);
				}
				else
				if (entry_OC != null)
				{
					entry_OC.Validate (validation);
				}
				
				validation.Start ("Name");
				string entry_Name = this.EntryName;
				
				validation.Start ("Measure");
				MeasureElement entry_Measure = this.EntryMeasure;
				if (entry_Measure != null)
					entry_Measure.Validate (validation);
				
				validation.Start ("PtData");
				PointDataElement entry_PtData = this.EntryPtData;
				if (entry_PtData != null)
					entry_PtData.Validate (validation);
				
				validation.Start ("MarkStyle");
				String entry_MarkStyle = this.EntryMarkStyle;
				
				validation.Start ("Colorants");
				DictElement<ColorSpaceElement> entry_Colorants = this.EntryColorants;
				if (entry_Colorants != null)
				{
					foreach (KeyValuePair<string,ColorSpaceElement> kv in entry_Colorants)
						if (kv.Value != null)
							kv.Value.Validate (validation);
				}
			}
			catch (Exception exc)
			{
				// An exception from any entry is reported against this element, and the keys after
				// the failing one are not checked in that pass.
				validation.ReportException (this, exc);
			}
			finally
			{
				// The context is cleared before Finish, so later property reads outside validation
				// report nothing through it.
				this.ValidationContext = null;
				validation.Finish (this);
			}
		}

		/// <summary>
		/// Subtype
		/// </summary>
        public String EntrySubtype
		{
            // Name entries are read straight from the dictionary each time and are never cached.
            get { return this.GetName ("Subtype"); }
            set { this.SetName ("Subtype", value); }
		}
		/// <summary>
		/// FormType
		/// </summary>
        public int? EntryFormType
		{
            // GetNum gives an int? value, so an absent FormType reads as null rather than 0.
            get { return this.GetNum ("FormType"); }
            set { this.SetNum ("FormType", value); }
		}
		/// <summary>
		/// BBox
		/// </summary>
		/// <seealso cref="RectangleElement" />
        public RectangleElement EntryBBox
		{
			get
			{
				// Lookup is lazy. A missing BBox leaves the field null, so every later read tries
				// the lookup again until a value exists.
				if (this.mEntryBBox == null)
                    this.mEntryBBox = this.GetElement<RectangleElement> ("BBox", false);

                return this.mEntryBBox;
			}
			set
			{
                // The field takes whatever SetElement returns, so later reads see the element
                // actually stored in the dictionary.
                this.mEntryBBox = this.SetElement ("BBox", false, null, value);
			}
		}
		/// <summary>
		/// Matrix
		/// </summary>
		/// <seealso cref="AtomicArrayElement{double}" />
        public IList<double> EntryMatrix
		{
			get
			{
				if (this.mEntryMatrix == null)
                    this.mEntryMatrix = this.GetAtomicArrayElement<double> ("Matrix", false, AtomicTypes.Numbers);

                return this.mEntryMatrix;
			}
			set
			{
                // The current cached array is passed in, so it is null when Matrix has not been
                // read since creation or ClearCache.
                this.mEntryMatrix = this.SetAtomicArrayElement ("Matrix", AtomicTypes.Numbers, this.mEntryMatrix, value);
			}
		}
		/// <summary>
		/// Resources
		/// </summary>
		/// <seealso cref="ResourceElement" />
        public ResourceElement EntryResources
		{
			get
			{
				if (this.mEntryResources == null)
                    this.mEntryResources = this.GetElement<ResourceElement> ("Resources", false);

                return this.mEntryResources;
			}
			set
			{
                this.mEntryResources = this.SetElement ("Resources", false, null, value);
			}
		}
		/// <summary>
		/// Group
		/// </summary>
		/// <seealso cref="GroupAttributesElement" />
        public GroupAttributesElement EntryGroup
		{
			get
			{
				if (this.mEntryGroup == null)
                    this.mEntryGroup = this.GetElement<GroupAttributesElement> ("Group", false);

                return this.mEntryGroup;
			}
			set
			{
                this.mEntryGroup = this.SetElement ("Group", false, null, value);
			}
		}
		/// <summary>
		/// Ref
		/// </summary>
		/// <seealso cref="ReferenceElement" />
        public ReferenceElement EntryRef
		{
			get
			{
				if (this.mEntryRef == null)
                    this.mEntryRef = this.GetElement<ReferenceElement> ("Ref", false);

                return this.mEntryRef;
			}
			set
			{
                this.mEntryRef = this.SetElement ("Ref", false, null, value);
			}
		}
		/// <summary>
		/// PieceInfo
		/// </summary>
		/// <seealso cref="PagePieceDataElement" />
		/// <seealso cref="DictElement{PagePieceDataElement}" />
        public DictElement<PagePieceDataElement> EntryPieceInfo
		{
			get
			{
				if (this.mEntryPieceInfo == null)
                    this.mEntryPieceInfo = this.GetDictElement<PagePieceDataElement> ("PieceInfo", false);

                return this.mEntryPieceInfo;
			}
			set
			{
                this.mEntryPieceInfo = this.SetDictElement ("PieceInfo", false, null, value);
			}
		}
		/// <summary>
		/// LastModified
		/// </summary>
        public String EntryLastModified
		{
            get { return this.GetString ("LastModified"); }
            set { this.SetString ("LastModified", value); }
		}
		/// <summary>
		/// StructParent
		/// </summary>
        public int? EntryStructParent
		{
            get { return this.GetNum ("StructParent"); }
            set { this.SetNum ("StructParent", value); }
		}
		/// <summary>
		/// StructParents
		/// </summary>
        public int? EntryStructParents
		{
            get { return this.GetNum ("StructParents"); }
            set { this.SetNum ("StructParents", value); }
		}
		/// <summary>
		/// OPI
		/// </summary>
		/// <seealso cref="OpiVersionElement" />
        public OpiVersionElement EntryOPI
		{
			get
			{
				if (this.mEntryOPI == null)
                    this.mEntryOPI = this.GetElement<OpiVersionElement> ("OPI", false);

                return this.mEntryOPI;
			}
			set
			{
                this.mEntryOPI = this.SetElement ("OPI", false, null, value);
			}
		}
		/// <summary>
		/// OC
		/// </summary>
        public Element EntryOC
		{
			get
			{
				if (this.mEntryOC == null)
				{
					// The raw OC atom is resolved through the host so that an indirect reference
					// is followed before its type is inspected.
					Atom atom = this.DictAtom ["OC"];
					Atom real = this.Host.Resolve (atom);
					if (real != null)
					{
						// A dictionary whose Type is the name "OCG" becomes a group element. Any
						// other resolved value, including one with Type "OCMD" or with no Type,
						// becomes a membership element.
						if (real is DictAtom && (real as DictAtom) ["Type"] is NameAtom && ((real as DictAtom) ["Type"] as NameAtom).Text == "OCG")
							this.mEntryOC = this.GetElement<OptionalContentGroupElement> ("OC", false);
						else
							this.mEntryOC = this.GetElement<OptionalContentMembershipElement> ("OC", false);
					}
				}
				return this.mEntryOC;
			}
			set
			{
				// Typed values are stored as their own types. Any other element goes through the
				// autodetect factory, and null is passed to SetElement as the value for OC.
				if (value is OptionalContentGroupElement)
					this.mEntryOC = this.SetElement<OptionalContentGroupElement> ("OC", false, null, value as OptionalContentGroupElement);
				else if (value is OptionalContentMembershipElement)
					this.mEntryOC = this.SetElement<OptionalContentMembershipElement> ("OC", false, null, value as OptionalContentMembershipElement);
				else if (value != null)
					this.mEntryOC = this.SetElement<Element> ("OC", false, ElementFactories.AutodetectFactory, value);
				else
					this.mEntryOC = this.SetElement<Element> ("OC", false, null, null);
			}
		}
		/// <summary>
		/// Name
		/// </summary>
        public String EntryName
		{
            get { return this.GetName ("Name"); }
            set { this.SetName ("Name", value); }
		}
		/// <summary>
		/// Measure
		/// </summary>
		/// <seealso cref="MeasureElement" />
        public MeasureElement EntryMeasure
		{
			get
			{
				if (this.mEntryMeasure == null)
                    this.mEntryMeasure = this.GetElement<MeasureElement> ("Measure", false, ElementFactories.MeasureElementFactory);

                return this.mEntryMeasure;
			}
			set
			{
                this.mEntryMeasure = this.SetElement ("Measure", false, ElementFactories.MeasureElementFactory, value);
			}
		}
		/// <summary>
		/// PtData
		/// </summary>
		/// <seealso cref="PointDataElement" />
        public PointDataElement EntryPtData
		{
			get
			{
				if (this.mEntryPtData == null)
                    this.mEntryPtData = this.GetElement<PointDataElement> ("PtData", false);

                return this.mEntryPtData;
			}
			set
			{
                this.mEntryPtData = this.SetElement ("PtData", false, null, value);
			}
		}
		/// <summary>
		/// MarkStyle
		/// </summary>
        public String EntryMarkStyle
		{
            get { return this.GetString ("MarkStyle"); }
            set { this.SetString ("MarkStyle", value); }
		}
		/// <summary>
		/// Colorants
		/// </summary>
		/// <seealso cref="ColorSpaceElement" />
		/// <seealso cref="DictElement{ColorSpaceElement}" />
        public DictElement<ColorSpaceElement> EntryColorants
		{
			get
			{
				if (this.mEntryColorants == null)
                    this.mEntryColorants = this.GetDictElement<ColorSpaceElement> ("Colorants", false, ElementFactories.ColorSpaceFactory);

                return this.mEntryColorants;
			}
			set
			{
                this.mEntryColorants = this.SetDictElement ("Colorants", false, ElementFactories.ColorSpaceFactory, value);
			}
		}
		/// <summary>
		/// Clears element cache.
		/// </summary>
		/// <seealso cref="Element.ClearCache" />
        public override void ClearCache()
        {
            // Base caches are cleared first. Then all eleven cached elements are dropped so that
            // the next getter rebuilds them from the current dictionary instead of returning
            // objects read earlier.
            base.ClearCache ();

            this.mEntryBBox = null;
            this.mEntryMatrix = null;
            this.mEntryResources = null;
            this.mEntryGroup = null;
            this.mEntryRef = null;
            this.mEntryPieceInfo = null;
            this.mEntryOPI = null;
            this.mEntryOC = null;
            this.mEntryMeasure = null;
            this.mEntryPtData = null;
            this.mEntryColorants = null;
        }
	}
}
