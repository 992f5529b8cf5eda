using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Elements
{
    /// <summary>
    /// <para>Additional information consumed by Lab ColourSpace element.
    /// </para>
    /// </summary>

    public class LabColorSpaceAttributesElement : Element
    {
        /// <summary>
        /// <para>Three-element array of numbers [XW YW ZW ] that shall specify the
        /// tristimulus value, in the CIE 1931 XYZ space, of the diffuse white point; the
        /// three numbers shall be nonnegative.
        /// </para>
        /// </summary>

        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]

        protected AtomicArrayElement<double> mEntryWhitePoint = null;

        /// <summary>
        /// <para>Three-element array of numbers [XB YB ZB ] that shall specify the tristimulus
        /// value, in the CIE 1931 XYZ space, of the black point; the three numbers shall
        /// be nonnegative. 
        /// </para>
        /// </summary>

        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]

        protected AtomicArrayElement<double> mEntryBlackPoint = null;

        /// <summary>
        /// <para>Four-element array of numbers [amin amax bmin bmax] that shall specify the
        /// range of valid values for the a* and b* (red-green and yellow-blue) component
        /// values of the colour space.
        /// </para>
        /// </summary>

        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]

        protected AtomicArrayElement<double> mEntryRange = null;

        /// <summary>
        /// <para>Default constructor.
        /// </para>
        /// </summary>

        public LabColorSpaceAttributesElement()
        {
        }

        /// <summary>
        /// <para>Constructor that initializes using a <a href="WebAlvetor.ABCpdf8.Atoms.Atom.html">Atom</a> and <a href="WebAlvetor.ABCpdf8.Objects.IndirectObject.html">IndirectObject</a>.
        /// </para>
        /// </summary>
        /// <param name="atom">The <a href="WebAlvetor.ABCpdf8.Atoms.Atom.html">Atom</a> backing this element.
        /// </param>
        /// <param name="host">The <a href="WebAlvetor.ABCpdf8.Objects.IndirectObject.html">IndirectObject</a> hosting this element.
        /// </param>
        /// <exception cref="T:System.ArgumentException">Thrown if arguments are incompatible.
        /// </exception>

        public LabColorSpaceAttributesElement(Atom atom, IndirectObject host) : this()
        {
            // Assign reports whether the atom and host suit this element; a false result makes
            // construction fail.
            if (!Assign(atom, host))
                throw new ArgumentException(WebAlvetor.ABCpdf14.am.bkh(-420744256));
        }

        /// <summary>
        /// <para>Constructor that initializes from an <a href="WebAlvetor.ABCpdf8.Objects.IndirectObject.html">IndirectObject</a>.
        /// </para>
        /// </summary>
        /// <param name="obj">An <a href="WebAlvetor.ABCpdf8.Objects.IndirectObject.html">IndirectObject</a> backing this element.
        /// </param>
        /// <exception cref="T:System.ArgumentException">Thrown if argument is incompatible with element.
        /// </exception>

        public LabColorSpaceAttributesElement(IndirectObject obj) : this()
        {
            if (!Assign(obj))
                throw new ArgumentException(WebAlvetor.ABCpdf14.am.bkh(-420744436));
        }

        /// <summary>
        /// <para>Constructor that creates an element using the host of an existing element.
        /// </para>
        /// <code lang="cs">
        /// Document labdoc = new Document();
        /// ImageDataElement implabcolordata = new ImageDataElement(labdoc);
        /// StreamElement streamlabprofile = new StreamElement(labdoc);
        /// streamlabprofile.MakeIndirect();
        /// byte[] bolabstm = File.ReadAllBytes(System.IO.Path.Combine(dataDir, "test2.cgats"));
        /// streamlabprofile.SetStream(bolabstm);
        /// ArrayElement&lt;Element&gt; arrayelementforlab = new ArrayElement&lt;Element&gt;(labdoc);
        /// ColorSpaceIccBasedData iccdatalab = new ColorSpaceIccBasedData(labdoc);
        /// arrayelementforlab.Add(iccdatalab);
        /// iccdatalab.EntryNum = 3;
        /// iccdatalab.EntryProfile = streamlabprofile;
        /// implabcolordata.EntryColorSpace = arrayelementforlab;
        /// //Create an instance of LabColorSpaceAttributesElement
        /// LabColorSpaceAttributesElement labcolorelement = new LabColorSpaceAttributesElement(labdoc, CreationOptions.Indirect);
        /// labcolorelement.EntryWhitePoint = new double[3]
        ///  {
        ///   0.95,1,1.099
        /// };
        /// labcolorelement.EntryRange = new double[4]
        /// {
        ///  -101,101,-127,127
        /// };
        /// iccdatalab.EntryAlternate = labcolorelement;
        /// ContentBlock blabdata = new ContentBlock(0.0, 0.0, 100.0, 100.0);
        /// blabdata.BrushColor = XColor.FromString("flesh");
        /// labdoc.Graphics.PushColor = XColor.TestObjImage;
        /// labdoc.Graphics.DrawImageOp(blabdata.Rect, implabcolordata);
        /// int labid = labdoc.GetInfo(implabcolordata.StreamId, "ID");
        /// string elasticplatletpath3 = Path_Combine(outputDir, "Element_LabColorSpaceAttributesElement_1.pdf");
        /// labdoc.Save(elasticplatletpath3);
        /// labdoc.Clear();
        /// labdoc.Read(elasticplatletpath3);
        /// implabcolordata.SetInfo(labid, null);
        /// int id = labdoc.Rendering.SaveJpeg(Path_Combine(outputDir, "Element_LabColorSpaceAttributesElement.jpg"));
        /// </code>
        /// <para></para>
        /// <code lang="vbnet">
        ///  Dim labdoc As New Document()
        ///  Dim implabcolordata As New ImageDataElement(labdoc)
        ///  Dim streamlabprofile As New StreamElement(labdoc)
        ///  streamlabprofile.MakeIndirect()
        ///  Dim bolabstm() As Byte = File.ReadAllBytes(System.IO.Path.Combine(dataDir, "test2.cgats"))
        ///  streamlabprofile.SetStream(bolabstm)
        ///  Dim arrayelementforlab As New ArrayElement(Of Element)(labdoc)
        ///  Dim iccdatalab As New ColorSpaceIccBasedData(labdoc)
        ///  arrayelementforlab.Add(iccdatalab)
        ///  iccdatalab.EntryNum = 3
        ///  iccdatalab.EntryProfile = streamlabprofile
        ///  implabcolordata.EntryColorSpace = arrayelementforlab
        ///  'Create an instance of LabColorSpaceAttributesElement
        ///  Dim labcolorelement As New LabColorSpaceAttributesElement(labdoc, CreationOptions.Indirect)
        ///  labcolorelement.EntryWhitePoint = New Double() {0.95, 1, 1.099}
        ///  labcolorelement.EntryRange = New Double() {-101, 101, -127, 127}
        ///  iccdatalab.EntryAlternate = labcolorelement
        ///  Dim blabdata As New ContentBlock(0, 0, 100, 100)
        ///  blabdata.BrushColor = XColor.FromString("flesh")
        ///  labdoc.Graphics.PushColor = XColor.TestObjImage
        ///  labdoc.Graphics.DrawImageOp(blabdata.Rect, implabcolordata)
        ///  Dim labid As Integer = labdoc.GetInfo(implabcolordata.StreamId, "ID")
        ///  Dim elasticplatletpath3 As String = Path_Combine(outputDir, "Element_LabColorSpaceAttributesElement_1.pdf")
        ///  labdoc.Save(elasticplatletpath3)
        ///  labdoc.Clear()
        ///  labdoc.Read(elasticplatletpath3)
        ///  implabcolordata.SetInfo(labid, Nothing)
        ///  Dim id As Integer = labdoc.Rendering.SaveJpeg(Path_Combine(outputDir, "Element_LabColorSpaceAttributesElement.jpg"))
        /// </code>
        /// </summary>
        /// <param name="relation">An <a href="WebAlvetor.ABCpdf8.Elements.Element.html">Element</a> that determines the document for this element.
        /// </param>
        /// <param name="options">Whether returned Element should default to being direct or indirect in PDF file i.e.
        /// if value is set to <b>CreationOptions.Indirect</b> element will create indirect objects, <b>CreationOptions.Direct</b> direct objects otherwise <b>CreationOptions.Default</b>.
        /// </param>

        public LabColorSpaceAttributesElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
        {
            // Indirect and Direct override the default; Default keeps it.
            if (options == CreationOptions.Indirect)
                Indirect = true;

            if (options == CreationOptions.Direct)
                Indirect = false;

            // The new element shares the relation's host and so its document.
            Create(relation.Host);
        }

        /// <summary>
        /// <para>Assign <a href="WebAlvetor.ABCpdf8.Atoms.Atom.html">Atom</a> and <a href="WebAlvetor.ABCpdf8.Objects.IndirectObject.html">IndirectObject</a> to reflect.
        /// </para>
        /// </summary>
        /// <param name="atom">The <a href="WebAlvetor.ABCpdf8.Atoms.Atom.html">Atom</a> backing this element.
        /// </param>
        /// <param name="host">The <a href="WebAlvetor.ABCpdf8.Objects.IndirectObject.html">IndirectObject</a> hosting this element.
        /// </param>
        /// <returns><b>true</b> if compatible, <b>false</b> otherwise.
        /// </returns>

        public override bool Assign(Atom atom, IndirectObject host)
        {
            // The attributes must be backed by a dictionary atom; any other atom makes Assign
            // fail.
            return base.Assign(atom, host) && Atom is DictAtom;
        }

        /// <summary>
        /// <para>Create a copy of this element. Compatible with .NET 4.0+.
        /// </para>
        /// <code lang="cs">
        /// //Assume grouping is of Type = /LabColorSpaceAttributesElement.
        /// LabColorSpaceAttributesElement lab = new LabColorSpaceAttributesElement(grouping);
        /// LabColorSpaceAttributesElement labcopy = (LabColorSpaceAttributesElement)lab.Clone();
        /// </code>
        /// <para></para>
        /// <code lang="vbnet">
        ///  'Assume grouping is of Type = /LabColorSpaceAttributesElement.
        ///  Dim lab As New LabColorSpaceAttributesElement(grouping)
        ///  Dim labcopy As LabColorSpaceAttributesElement = CType(lab.Clone, LabColorSpaceAttributesElement)
        /// </code>
        /// </summary>
        /// <returns>A copy of the element.
        /// </returns>

        public override object Clone()
        {
            // The copy keeps the direct or indirect setting.
            return Element.Clone<LabColorSpaceAttributesElement>(this, Indirect);
        }

        /// <summary>
        /// <para>Append required entry keys (if any) to supplied list.
        /// </para>
        /// </summary>
        /// <param name="entries">List to append to.
        /// </param>

        internal override void GetRequiredEntries(List<string> entries)
        {
            base.GetRequiredEntries(entries);
            // Only the first of the three array entries is required; the other two are optional.
            entries.AddRange(new[]{WebAlvetor.ABCpdf14.am.bkh(-420746597)});
        }

        /// <summary>
        /// <para>Get a dynamic attribute entry version.
        /// </para>
        /// </summary>
        /// <param name="entry">Entry name string.
        /// </param>
        /// <returns>Version of attribute (<a href="WebAlvetor.ABCpdf8.PDFVersion.html">PDFVersion</a> flag)
        /// </returns>

        public override PDFVersion GetEntryVersion(string entry)
        {
            // A version known to the base class takes precedence; all three entries here map to
            // PDF 1.0.
            PDFVersion version = base.GetEntryVersion(entry);

            if (version != PDFVersion.Unspecified)
                return version;

            // note that we haven't checked dictionary against ISO spec carefully.
            // this implementation is conservative in that it always recursively iterates the entire
            // dictionary when one version appears to apply; there may be exceptions to this -
            // and -- if so -- it is safe to update

            if (entry == WebAlvetor.ABCpdf14.am.bkh(-420746597))
                version = PDFVersion.PDF10;
            else if (entry == WebAlvetor.ABCpdf14.am.bkh(-420746616))
                version = PDFVersion.PDF10;
            else if (entry == WebAlvetor.ABCpdf14.am.bkh(-420795453))
                version = PDFVersion.PDF10;

            return version;
        }

        /// <summary>
        /// <para>Perform recursive validation.
        /// </para>
        /// </summary>
        /// <param name="validation">Context check being performed (<a href="WebAlvetor.ABCpdf8.Elements.Validation.html">Validation</a> object.)
        /// </param>

        public override void Validate(Validation validation)
        {
            try
            {
                // A false result skips checking, but Finish still runs in the finally block.
                if (!validation.Start(this))
                    return;

                base.Validate(validation);

                // Each array takes this context while it is checked.
                ValidationContext = validation;
                validation.Start(WebAlvetor.ABCpdf14.am.bkh(-420746597));
                var whitePoint = EntryWhitePoint;

                if (whitePoint == null)
                    validation.ReportMissingRequiredEntry();

                if (whitePoint != null)
                {
                    // A wrong count is reported, but the loop still checks every value present, so
                    // a 4-element array gets four value checks.
                    var count = whitePoint.Count;
                    if (count != 3)
                        validation.ReportIncorrectNumberOfEntries(3, count);

                    try
                    {
                        mEntryWhitePoint.ValidationContext = ValidationContext;

                        for (var n = 0; n < count; n++)
                        {
                            var val = whitePoint[n];
                            // Zero is rejected here as well as negatives, so [0, 1, 1] is
                            // reported. The black point check below uses < 0 and accepts zero.
                            if (val <= 0)
                                validation.ReportIncorrectEntryValue(val.ToString());
                        }
                    }
                    finally
                    {
                        mEntryWhitePoint.ValidationContext = null;
                    }
                }

                validation.Start(WebAlvetor.ABCpdf14.am.bkh(-420746616));
                var blackPoint = EntryBlackPoint;

                if (blackPoint != null)
                {
                    // Optional: a wrong count is reported and every value is still checked.
                    var count = blackPoint.Count;
                    if (count != 3)
                        validation.ReportIncorrectNumberOfEntries(3, count);

                    try
                    {
                        mEntryBlackPoint.ValidationContext = ValidationContext;

                        for (var n = 0; n < count; n++)
                        {
                            var val = blackPoint[n];
                            // Only negatives are rejected here; [0, 0, 0] passes.
                            if (val < 0)
                                validation.ReportIncorrectEntryValue(val.ToString());
                        }
                    }
                    finally
                    {
                        mEntryBlackPoint.ValidationContext = null;
                    }
                }

                validation.Start(WebAlvetor.ABCpdf14.am.bkh(-420795453));
                var range = EntryRange;

                if (range != null)
                {
                    var count = range.Count;
                    // Only the count of four is checked; the values are read but not compared.
                    if (count != 4)
                        validation.ReportIncorrectNumberOfEntries(4, count);

                    try
                    {
                        mEntryRange.ValidationContext = ValidationContext;

                        for (var n = 0; n < count; n++)
                        {
                            var val = range[n];
                        }
                    }
                    finally
                    {
                        mEntryRange.ValidationContext = null;
                    }
                }
            }
            catch (Exception e)
            {
                // An exception is reported against this element rather than escaping.
                validation.ReportException(this, e);
            }
            finally
            {
                // Runs on every path so Start and Finish stay paired.
                ValidationContext = null;
                validation.Finish(this);
            }
        }

        /// <summary>
        /// <para>Three-element array of numbers [XW YW ZW ] that shall specify the
        /// tristimulus value, in the CIE 1931 XYZ space, of the diffuse white point; the
        /// three numbers shall be nonnegative.
        /// </para>
        /// </summary>

        public IList<double> EntryWhitePoint
        {
            get
            {
                // Read lazily and cached; AtomicTypes.Numbers limits the items to numbers.
                if (mEntryWhitePoint == null)
                    mEntryWhitePoint = GetAtomicArrayElement<double>(WebAlvetor.ABCpdf14.am.bkh(-420746597), false, AtomicTypes.Numbers);

                return mEntryWhitePoint;
            }

            set
            {
                // The cached array is passed in so the write can reuse it; the result replaces the
                // cache.
                mEntryWhitePoint = SetAtomicArrayElement(WebAlvetor.ABCpdf14.am.bkh(-420746597), AtomicTypes.Numbers, mEntryWhitePoint, value);
            }
        }

        /// <summary>
        /// <para>Three-element array of numbers [XB YB ZB ] that shall specify the tristimulus
        /// value, in the CIE 1931 XYZ space, of the black point; the three numbers shall
        /// be nonnegative. 
        /// </para>
        /// </summary>

        public IList<double> EntryBlackPoint
        {
            get
            {
                if (mEntryBlackPoint == null)
                    mEntryBlackPoint = GetAtomicArrayElement<double>(WebAlvetor.ABCpdf14.am.bkh(-420746616), false, AtomicTypes.Numbers);

                return mEntryBlackPoint;
            }

            set
            {
                mEntryBlackPoint = SetAtomicArrayElement(WebAlvetor.ABCpdf14.am.bkh(-420746616), AtomicTypes.Numbers, mEntryBlackPoint, value);
            }
        }

        /// <summary>
        /// <para>Four-element array of numbers [amin amax bmin bmax] that shall specify the
        /// range of valid values for the a* and b* (red-green and yellow-blue) component
        /// values of the colour space.
        /// </para>
        /// </summary>

        public IList<double> EntryRange
        {
            get
            {
                if (mEntryRange == null)
                    mEntryRange = GetAtomicArrayElement<double>(WebAlvetor.ABCpdf14.am.bkh(-420795453), false, AtomicTypes.Numbers);

                return mEntryRange;
            }

            set
            {
                mEntryRange = SetAtomicArrayElement(WebAlvetor.ABCpdf14.am.bkh(-420795453), AtomicTypes.Numbers, mEntryRange, value);
            }
        }

        /// <summary>
        /// <para>Clear settings cache.
        /// </para>
        /// </summary>

        public override void ClearCache()
        {
            base.ClearCache();
            // All three cached arrays must be reset so stale lists are not returned after the
            // dictionary changes.
            mEntryWhitePoint = null;
            mEntryBlackPoint = null;
            mEntryRange = null;
        }
    }
}
