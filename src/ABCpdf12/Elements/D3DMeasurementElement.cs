using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;
using IndirectList = System.Collections.Generic.IList<WebAlvetor.ABCpdf12.Atoms.Atom>;

#pragma warning disable
namespace WebAlvetor.ABCpdf12.Elements
{
    /// <summary>
    /// PDF 3D measurement markup annotation. 
    /// </summary>
    /// <remarks>
    /// <para>This element corresponds to the PDF dictionary /Measure.</para>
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
	public class D3DMeasurementElement : Element
	{
        /// <summary>
        /// Default constructor. Prefer to use 
        /// <see cref="Doc.GetElement(Atom,IndirectObject)" VName="Doc.GetElement(Atom atom, IndirectObject host)"/> 
        /// and 
        /// <see cref="Doc.SetElement(Element,Atom,IndirectObject)" VName="Doc.SetElement(Element element, Atom atom, IndirectObject host)"/>
        /// to work with Element indirect and direct representation. 
        /// </summary>
        public D3DMeasurementElement() { }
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
        public D3DMeasurementElement(Atom atom, IndirectObject host) : this()
        {
            // This fails unless the wrapped atom is a dictionary. Arrays, strings and numbers are
            // rejected.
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
        public D3DMeasurementElement(IndirectObject obj) : this()
        {
            // Assign returns false for an indirect object that cannot be wrapped, and the
            // constructor reports that as an ArgumentException.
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
        public D3DMeasurementElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
        {
            // Only the explicit Indirect and Direct options change the flag.
            // CreationOptions.Default leaves the choice to the base class.
            if (options == CreationOptions.Indirect)
                this.Indirect = true;
            if (options == CreationOptions.Direct)
                this.Indirect = false;
            // Only the host of the relation is used, so the relation is not linked to the new
            // object. A null relation throws here.
            this.Create(relation.Host);
        }
        /// <summary>
        /// Assign atom and host to a new element.
        /// </summary>
        /// <param name="atom">Memory representation of the element.</param>
        /// <param name="host">Host object representing the file location.</param>
        public override bool Assign(Atom atom, IndirectObject host)
        {
            // The base Assign runs first, so this.Atom is the newly assigned atom when the type is
            // tested. If the atom is not a dictionary this returns false, but the atom stays
            // assigned.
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
			// The clone keeps the direct or indirect form of this element.
			return Clone<D3DMeasurementElement>(this, Indirect);
		}
        internal override void GetRequiredEntries(System.Collections.Generic.List<String> entries)
        {
            base.GetRequiredEntries(entries);
            // Derived classes call this method and then add their own entries, so Subtype can
            // appear more than once in the final list.
            entries.AddRange(new string[] { "Subtype" });
        }
        /// <summary>
        /// Returns for an entry the PDF version it was introduced in. 
        /// Returns PDFVersion.Unknown if neither Element class, nor its base ones, 
        /// know the entry.
        /// </summary>
        /// <param name="entry">Entry to query.</param>
        public override PDFVersion GetEntryVersion(string entry)
        {
            // A version known to a base class takes priority over the switch below.
            PDFVersion ver = base.GetEntryVersion(entry);
            if (ver != PDFVersion.Unknown)
                return ver;
            switch (entry)
            {
                case "Type"   : return PDFVersion.PDF17Extension3;
                case "Subtype": return PDFVersion.PDF17Extension3;
                case "TRL"    : return PDFVersion.PDF17Extension3;
            }
            // Names outside the switch stay PDFVersion.Unknown.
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
                // its finally block.
                ValidationContext = validation;
                // string
                validation.Start("Type");
                string Type = EntryType;
                // Type is optional. Any value other than Measure is reported, but a missing Type
                // is not.
                if (Type != "Measure" && Type != null)
                    validation.ReportIncorrectEntryValue(Type);
                // string
                validation.Start("Subtype");
                string Subtype = EntrySubtype;
                // Only a missing Subtype is checked at this level. Its value is checked by derived
                // classes, for example L in D3DLinearMeasurementElement.
                if (Subtype == null)
					validation.ReportMissingRequiredEntry();
				// string
                validation.Start("TRL");
                // TRL is optional and has no value rule.
                string TRL = EntryTRL;

            }
            catch (Exception ex) { validation.ReportException(this, ex); }
            finally { ValidationContext = null; validation.Finish(this); }
        }

        /// <summary>
        /// <para>
        /// [OPTIONAL] 
        /// </para>
        /// <para>
        /// The type of PDF object that this dictionary describes; shall be Measure.
        /// </para>
        /// </summary>
        public string EntryType
		{
			// Type and Subtype are PDF names, unlike TRL, which is a text string. The getters and
			// setters must match the kind of entry.
			get { return this.GetName("Type"); }
			set { this.SetName("Type", value); }
		}
        /// <summary>
        /// <para>
        /// [REQUIRED]
        /// </para>
        /// <para>
        /// The subtype of the measure.
        /// </para>
        /// </summary>
        public string EntrySubtype
		{
			get { return this.GetName("Subtype"); }
			set { this.SetName("Subtype", value); }
		}
        /// <summary>
        /// <para>
        /// [OPTIONAL] 
        /// </para>
        /// <para>
        /// An optional text string representing the transformation relationship between the line and the box.
        /// </para>
        /// </summary>
        public string EntryTRL
        {
            get { return this.GetString("TRL"); }
            set { this.SetString("TRL", value); }
        }
        /// <summary>
        /// Release all memory caches. This is to permit reclaimation of memory if the cache
        /// in Atom.Tag is used. WEAK entries are used to aid in such cleanup.
        /// </summary>
		public override void ClearCache()
		{
			// This class has no cached fields of its own, so only the base caches need to be
			// cleared.
			base.ClearCache();
		}
	}
}
