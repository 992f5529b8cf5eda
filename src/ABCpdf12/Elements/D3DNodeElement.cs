using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;
using IndirectList = System.Collections.Generic.IList<WebAlvetor.ABCpdf12.Atoms.Atom>;

#pragma warning disable
namespace WebAlvetor.ABCpdf12.Elements
{
    /// <summary>
    /// PDF 3D Node element. 
    /// </summary>
    /// <remarks>
    /// <para>This element corresponds to the PDF dictionary /3DNode.
    /// This PDF dictionary specifies satellite 3D features that belong to this node.
    /// </para>
    /// <para>If this 3D artwork satellite dictionary itself is a child to a parent 3D 
    /// artwork satellite dictionary, the transform of the satellite shall be combined with the 
    /// transform of the base 3D artwork from the parent and any ancestor satellite dictionaries
    /// that are in effect, and apply the combined transform to each feature in this
    /// satellite dictionary, including any child satellite dictionaries and their child 
    /// features.</para>
    /// <para>This element is defined in the PDF 1.7 extension Level 3. 
    /// You can assume support by any reader that lists Adobe&amp;#174; Acrobat&amp;#174; 9.0 as supported version.  </para>
    /// <para>You can use standard functions like 
    /// <see cref="Doc.GetIndirect"/>,
    /// <see cref="Doc.GetInfo"/>,
    /// <see cref="Doc.SetIndirect"/>,
    /// <see cref="Doc.SetInfo"/>
    /// to work with Element indirect and direct representation. See
    /// <see cref="Doc.GetElement(Atom,IndirectObject)" VName="Doc.GetElement(Atom atom, IndirectObject host)"/>
    /// and
    /// <see cref="Doc.SetElement(Element,Atom,IndirectObject)" VName="Doc.SetElement(Element element, Atom atom, IndirectObject host)"/>
    /// for more details.
    /// </para>
    /// </remarks>
    public class D3DNodeElement : Element
    {
        /// <summary>
        /// Default constructor. Prefer to use 
        /// <see cref="Doc.GetElement(Atom,IndirectObject)" VName="Doc.GetElement(Atom atom, IndirectObject host)"/> 
        /// and 
        /// <see cref="Doc.SetElement(Element,Atom,IndirectObject)" VName="Doc.SetElement(Element element, Atom atom, IndirectObject host)"/>
        /// to work with Element indirect and direct representation. 
        /// </summary>
        public D3DNodeElement() { }
        /// <summary>
        /// Constructor. Direct representation wrapper with 
        /// <see cref="Element.Atom"/> 
        /// and host <see cref="Element.Host"/>. Prefer to use 
        /// <see cref="Doc.GetElement(Atom,IndirectObject)" VName="Doc.GetElement(Atom atom, IndirectObject host)"/> 
        /// and 
        /// <see cref="Doc.SetElement(Element,Atom,IndirectObject)" VName="Doc.SetElement(Element element, Atom atom, IndirectObject host)"/>
        /// to work with Element indirect and direct representation. 
        /// </summary>
        /// <param name="atom">Memory representation of the element.</param>
        /// <param name="host">Host object representing the file location.</param>
        public D3DNodeElement(Atom atom, IndirectObject host) : this()
        {
            // Assign returns false unless the atom can be wrapped and is a dictionary, and the
            // constructor throws in that case.
            if (!Assign(atom, host))
                throw new ArgumentException("Failed to assign atom and host to an element. Check that they are correct and not null.");
        }
        /// <summary>
        /// Constructor. Indirect representation wrapper. Prefer to use 
        /// <see cref="Doc.GetElement(Atom,IndirectObject)" VName="Doc.GetElement(Atom atom, IndirectObject host)"/> 
        /// and 
        /// <see cref="Doc.SetElement(Element,Atom,IndirectObject)" VName="Doc.SetElement(Element element, Atom atom, IndirectObject host)"/>
        /// to work with Element indirect and direct representation. 
        /// </summary>
        /// <param name="obj">Indirect object to wrap.</param>
        public D3DNodeElement(IndirectObject obj) : this()
        {
            // An indirect object whose value cannot be wrapped is reported as an
            // ArgumentException.
            if (!Assign(obj))
                throw new ArgumentException("Failed to assign indirect object to an element. Check that it is correct and not null.");
        }
        /// <summary>
        /// Constructor for creating object with parent relationship. 
        /// <para>
        /// Both direct and indirect versions are supported. 
        /// For PDF version 1.6+, direct objects are created by default. Otherwise - 
        /// indirect.
        /// To control direct / indirect representation use <see cref="CreationOptions"/>.
        /// </para>
        /// </summary>
        /// <param name="relation">Owner of the element to create. Defines where the element is located in the PDF file.</param>
        /// <param name="options">Control of direct vs indirect object representation.</param>
        public D3DNodeElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
        {
            // Only the explicit Indirect and Direct options change the flag. Default leaves the
            // choice to the base class.
            if (options == CreationOptions.Indirect)
                this.Indirect = true;
            if (options == CreationOptions.Direct)
                this.Indirect = false;
            // Only the host of the relation is used. The relation must not be null.
            this.Create(relation.Host);
        }
        /// <summary>
        /// Assign atom and host to a new element.
        /// </summary>
        /// <param name="atom">Memory representation of the element.</param>
        /// <param name="host">Host object representing the file location.</param>
        public override bool Assign(Atom atom, IndirectObject host)
        {
            // If the atom is not a dictionary this returns false, even when the base Assign
            // succeeded.
            return base.Assign(atom, host) && (this.Atom is DictAtom);
        }
        /// <summary>
        /// <para>Clone an Element.</para>
        /// <para>This function attempts to clone the underlying PDF object, if the element wraps
        /// one.</para>
        /// <para>You can additionally specify whether the cloned element should be direct or indirect,
        /// which will have the usual effect of changing whether the PDF object is embedded in its parent dictionary or added to the PDF.</para>
        /// </summary>
        /// <param name="indirect">Whether the PDF object should be indirect (true), direct (false) or the same as the original (null)</param>
        /// <remarks>
        /// <para>The underlying object may not be cloned (but simply copied instead), if none is wrapped or if it is indirect and has no host.</para>
        /// </remarks>
        /// <example>C#
        /// <code>
        ///   Console.WriteLine(doc.Form.Forms[1].Element.Refer.ID);
        ///   Console.WriteLine(doc.Form.Forms[1].SubformsUnsafe[1].Element.Refer.ID);
        ///   Element e2 = doc.Form.Forms[1].SubformsUnsafe[1].Element.Clone();
        ///   doc.Form.Forms[1].Element = e2;
        ///   // original object and its clone share their IndirectObject
        ///   Console.WriteLine(doc.Form.Forms[1].Element.Refer.ID);
        ///   Console.WriteLine(doc.Form.Forms[1].SubformsUnsafe[1].Element.Refer.ID);
        /// </code>
        /// <code>
        ///   doc.Form.Forms[1].Element.DeepCopy();
        ///   Console.WriteLine(doc.Form.Forms[1].Element.Refer.ID);
        ///   doc.Form.Forms[1].SubformsUnsafe[1].Element.DeepCopy();
        ///   Console.WriteLine(doc.Form.Forms[1].SubformsUnsafe[1].Element.Refer.ID);
        ///   Element e2 = doc.Form.Forms[1].SubformsUnsafe[1].Element;
        ///   doc.Form.Forms[1].Element = e2;
        ///   // original object and its clone now have separate IndirectObjects
        ///   Console.WriteLine(doc.Form.Forms[1].Element.Refer.ID);
        ///   Console.WriteLine(doc.Form.Forms[1].SubformsUnsafe[1].Element.Refer.ID);
        /// </code>
        /// VB.NET
        /// <code>
        ///   Console.WriteLine(doc.Form.Forms(1).Element.Refer.ID)
        ///   Console.WriteLine(doc.Form.Forms(1).SubformsUnsafe(1).Element.Refer.ID)
        ///   Dim e2 As Element = doc.Form.Forms(1).SubformsUnsafe(1).Element.Clone
        ///   doc.Form.Forms(1).Element = e2
        ///   ' original object and its clone share their IndirectObject
        ///   Console.WriteLine(doc.Form.Forms(1).Element.Refer.ID)
        ///   Console.WriteLine(doc.Form.Forms(1).SubformsUnsafe(1).Element.Refer.ID)
        /// </code>
        /// <code>
        ///   doc.Form.Forms(1).Element.DeepCopy
        ///   Console.WriteLine(doc.Form.Forms(1).Element.Refer.ID)
        ///   doc.Form.Forms(1).SubformsUnsafe(1).Element.DeepCopy
        ///   Console.WriteLine(doc.Form.Forms(1).SubformsUnsafe(1).Element.Refer.ID)
        ///   Dim e2 As Element = doc.Form.Forms(1).SubformsUnsafe(1).Element
        ///   doc.Form.Forms(1).Element = e2
        ///   ' original object and its clone now have separate IndirectObjects
        ///   Console.WriteLine(doc.Form.Forms(1).Element.Refer.ID)
        ///   Console.WriteLine(doc.Form.Forms(1).SubformsUnsafe(1).Element.Refer.ID)
        /// </code>
        /// </example>
		override public Object Clone()
		{
			// The clone keeps the direct or indirect form of the original.
			return Clone<D3DNodeElement>(this, Indirect);
		}
        internal override void GetRequiredEntries(System.Collections.Generic.List<String> entries)
        {
            base.GetRequiredEntries(entries);
            // Instance is listed as required here, but Validate never reports it as missing. Only
            // N gets a missing-entry report.
            entries.AddRange(new String[]{"N","Instance"});
        }
        /// <summary>
        /// Returns for an entry the PDF version it was introduced in. 
        /// Returns PDFVersion.Unknown if neither Element class, nor its base ones, 
        /// know the entry.
        /// </summary>
        /// <param name="entry">Entry to query.</param>
        public override PDFVersion GetEntryVersion(string entry)
        {
            PDFVersion ver = base.GetEntryVersion(entry);
            if (ver != PDFVersion.Unknown)
                return ver;
            // Only entries that no base class knows reach this switch. Type, N, O, V and M map to
            // PDF10, while Instance, Data and RM map to PDF17Extension3.
            switch (entry)
            {
                case "Type"    : return PDFVersion.PDF10;
                case "N"       : return PDFVersion.PDF10;
                case "Instance": return PDFVersion.PDF17Extension3;
                case "Data"    : return PDFVersion.PDF17Extension3;
                case "RM"      : return PDFVersion.PDF17Extension3;
                case "O"       : return PDFVersion.PDF10;
                case "V"       : return PDFVersion.PDF10;
                case "M"       : return PDFVersion.PDF10;
            }
            return ver;
        }
        /// <summary>
        /// Validate as much as possible within rules set in validation. 
        /// Unlike ModelDoc.Validate (which validates Doc itself), this function
        /// validates an individual element. Override this within Element derived classes to 
        /// connect specific checks (check code written for this particular element). To check 
        /// nested elements, use .Validate(validation) for those elements. This will ensure that 
        /// specific checks are triggered recursively.
        /// </summary>
        /// <param name="validation">Validation object holder. Used to report validation results.</param>
        override public void Validate(Validation validation)
        {
            try 
			{
                // A false result from Start skips the checks, but the finally block still calls
                // Finish.
                if (!validation.Start(this))
					return;

                base.Validate(validation);
                // The context is set after the base call returns, because the base clears it in
                // its own finally block.
                ValidationContext = validation;
                // string
                validation.Start("Type");
                String Type = EntryType;
				// Type is optional. Only a value other than 3DNode is reported.
				if (Type != "3DNode" && Type != null)
					validation.ReportIncorrectEntryValue(Type);
                // string
                validation.Start("N");
                String N = EntryN;
                if (N == null)
					validation.ReportMissingRequiredEntry();
                // dict
                validation.Start("Instance");
                RichMediaInstanceElement Instance = EntryInstance;
                if (Instance != null)
                {
                    // An Instance that is embedded directly is reported, then validated anyway.
                    if (Instance.Ref == null && ValidationContext != null)
                        ValidationContext.ReportNotIndirectObject();
                    Instance.Validate(validation);
                }
                // stream, string
                validation.Start("Data");
                Element Data = EntryData;
                // A string form of Data is read here, but nothing is checked about its text.
                // Either form is passed on to Data.Validate.
                if (Data != null && Data.Atom is StringAtom)
                {
                    String str = (Data.Atom as StringAtom).Text;
                }
                if (Data != null) Data.Validate(validation);
                // name
                validation.Start("RM");
                RenderModeElement RM = EntryRM;
                if (RM != null)
					RM.Validate(validation);
                // real
                validation.Start("O");
                // O is optional. The lifted comparisons with null give false, so a missing O
                // reports nothing. Values from 0 through 1 pass, with both ends allowed.
                Double? O = EntryO;
                if (O < 0) validation.ReportIncorrectEntryValue(O.ToString());
                if (O > 1) validation.ReportIncorrectEntryValue(O.ToString());
                // bool
                validation.Start("V");
                Boolean? V = EntryV;
                // numbers
                validation.Start("M");
                IList<Double> M = EntryM;
                if (M != null)
                {
                    Int32 n = M.Count;
                    // M must have exactly 12 numbers. A wrong count is reported, and the numbers
                    // that are present are still read.
                    if (n != 12)
                        validation.ReportIncorrectNumberOfEntries(12, n);
                    try
                    {
                        // While the context is set, reading an item can report problems to this
                        // validation. The finally block clears it so later reads report nothing.
                        this.mEntryM.ValidationContext = ValidationContext;
                        for (Int32 i = 0; i < n; i++)
                        {
                            Double item = M[i];
                        }
                    }
                    finally { this.mEntryM.ValidationContext = null; }
                }
			}
			catch (Exception ex) { validation.ReportException(this, ex); }
			finally { ValidationContext = null; validation.Finish(this); }
        }

        /// <summary>
        /// <para>
        /// [OPTIONAL] 
        /// </para>
        /// <para>
        /// The name of the type of PDF object that this dictionary describes; 
        /// shall be 3DNode for a 3D artwork satellite dictionary.
        /// </para>
        /// </summary>
        public string EntryType
        {
            get { return this.GetName("Type"); }
            set { this.SetName("Type", value); }
        }
        /// <summary>
        /// <para>
        /// [REQUIRED, in PDFVersion 1.0]
        /// </para>
        /// <para>
        /// A text string specifying the name of the 3D artwork. This name shall be 
        /// unique in the context of all 3D annotations, 3D artwork satellite dictionaries, 
        /// and 3D background objects in the document. When querying script methods, 
        /// the name shall be matched against the string values of this entry as the search string.
        /// </para>
        /// </summary>
        public string EntryN
        {
            get { return this.GetString("N"); }
            set { this.SetString("N", value); }
        }
        /// <summary>
        /// <para>
        /// [OPTIONAL] 
        /// </para>
        /// <para>
        /// A rich media instance dictionary specifying instances of features found in 3D artwork.
        /// </para>
        /// </summary>
        public RichMediaInstanceElement EntryInstance
        {
            get
            {
                if (mEntryInstance == null)
                    mEntryInstance = GetElement<RichMediaInstanceElement>("Instance", true, null);
                return mEntryInstance;
            }
            set { mEntryInstance = SetElement("Instance", true, null, value); }
        }
        /// <summary>
        /// <para>
        /// [OPTIONAL] 
        /// </para>
        /// <para>
        /// A stream or text string containing the satellite features. 
        /// </para>
        /// <para>
        /// This stream or text string may contain the satellite features directly, 
        /// though most renderers only support interchange formats that use an external 
        /// file format to describe the 3D artwork.
        /// </para>
        /// <para>
        /// When considered together with the /Instance entry, the form and behaviour of the 
        /// data entry varies according to different rendering modes and case presentation requirements.
		/// Specifically, 
        /// for all render modes except a Hidden render mode with H type instances, two important cases are:
		/// the first case is when /Data is present but /External is false, the data is used as contents of a stream;
		/// the second case is when /Data is present and /External is true then the data is the name of an external file.
		/// In either case, the /Subtype shall be used to determine the form of the contents of the file.
		/// HOWEVER, for the Hidden render mode with H type instances, the satellite features in this 3D artwork satellite 
		/// dictionary object shall be used only to create an off-screen replacement representation of the 3D artwork 
		/// on the 3D canvas.
        /// </para>
        /// </summary>
        public Element EntryData
        {
            get
            {
                if (mEntryData == null)
                {
                    // The raw atom is kept so that a string can be wrapped as it stands. The
                    // resolved atom is used only to decide the kind of value.
                    Atom dataValue = DictAtom["Data"];
                    Atom dataResolve = Host.Resolve(dataValue);
                    // When Data is missing or resolves to null, nothing is cached, so the next
                    // read tries again.
                    if (dataResolve != null)
                    {
                        // A string, whether direct or reached through a reference, is wrapped as a
                        // plain Element on the unresolved atom. Anything else is read as a
                        // StreamElement.
                        if (dataResolve is StringAtom)
                            mEntryData = new Element(dataValue, Host);
                        else
                            mEntryData = GetElement<StreamElement>("Data", true, null);
                    }
                }
                return mEntryData;
            }
            set
            {
                // A string value is written direct. A StreamElement or any other element is
                // written as an indirect object. A null value removes the entry and clears the
                // cache.
                if (value != null && value.Atom is StringAtom)
                    mEntryData = SetElement<Element>("Data", false, ElementFactories.AutodetectFactory, value);
                else if (value is StreamElement)
                     mEntryData = SetElement<StreamElement>("Data", true, null, value as StreamElement);
                else if (value != null)
                    mEntryData = SetElement("Data", true, ElementFactories.AutodetectFactory, value);
                else
                    mEntryData = SetElement<Element>("Data", false, null, null);
            }
        }
        /// <summary>
        /// <para>
        /// [OPTIONAL] 
        /// </para>
        /// <para>
        /// A render mode dictionary specifying the initial render mode of the 3D artwork, 
        /// the lighting scheme and the background color. Each annotation may specify a different 
        /// initial view of the same 3D artwork.
        /// </para>
        /// </summary>
        public RenderModeElement EntryRM
        {
            get
            {
                if (this.mEntryRM == null)
                    this.mEntryRM = base.GetElement<RenderModeElement>("RM", false, null);
                return this.mEntryRM;
            }
            set { this.mEntryRM = base.SetElement("RM", false, null, value); }
        }
        /// <summary>
        /// <para>
        /// [OPTIONAL] 
        /// </para>
        /// <para>
        /// The opacity to use for the satellite features, unless the satellite features 
        /// specify their own opacity via the OP key in the CI dictionary in the various 
        /// style dictionaries. The value shall be a real number between 0 and 1, 
        /// inclusive. A value of 1 specifies a fully opaque object, and a value of 
        /// 0 specifies a completely transparent object. The default value is 1.
        /// </para>
        /// </summary>
        public Double? EntryO
        {
            // O is not cached. A missing O reads as null, not as the default of 1.
            get { return this.GetReal("O"); }
            set { this.SetReal("O", value); }
        }
        /// <summary>
        /// <para>
        /// [OPTIONAL] 
        /// </para>
        /// <para>
        /// A flag used for toggling this set of features on and off. When clicked, 
        /// the renderer shall toggle the state of all the features specified by this 
        /// dictionary based on the current state, recursively including this dictionary's 
        /// child satellite features as well. The valid values of this toggle flag are:
        /// </para>
        /// <para>
        /// true 
        /// The set of features specified by the dictionary shall be visible in the 
        /// canvas. This satellite 3D artwork is considered to be visible.
        /// </para>
        /// <para>
        /// false
        /// The set of features specified by the dictionary shall be hidden from the 
        /// canvas. This satellite 3D artwork is considered in hidden state.
        /// </para>
        /// </summary>
        public Boolean? EntryV
        {
            get { return this.GetBool("V"); }
            set { this.SetBool("V", value); }
        }
        /// <summary>
        /// <para>
        /// [OPTIONAL] 
        /// </para>
        /// <para>
        /// Transformation matrix of the 3D stream. If not specified, the renderer shall use 
        /// the current transformation matrix in effect for this 3D artwork. /M when specified shall 
        /// overwrite the current one.
        /// </para>
        /// </summary>
        public IList<Double> EntryM
        {
            get
            {
                if (this.mEntryM == null)
                    this.mEntryM = base.GetAtomicArrayElement<Double>("M", false, AtomicTypes.Numbers);
                return this.mEntryM;
            }
            set { this.mEntryM = base.SetAtomicArrayElement("M", AtomicTypes.Numbers, this.mEntryM, value); }
        }
        /// <summary>
        /// Release all memory caches. This is to permit reclaimation of memory if the cache
        /// in Atom.Tag is used. WEAK entries are used to aid in such cleanup.
        /// </summary>
        public override void ClearCache()
        {
            // Every cached field declared in this class must be reset here, or a later read
            // returns stale data.
            base.ClearCache();
            mEntryInstance = null;
            mEntryData = null;
            mEntryRM = null;
            mEntryM = null;
        }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected RichMediaInstanceElement mEntryInstance;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected Element mEntryData;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected RenderModeElement mEntryRM;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<Double> mEntryM; 
	}
}
