using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Elements
{
    /// <summary>
    /// <para>Forms dictionary.
    /// </para>
    /// </summary>

    public class InteractiveFormElement : Element
    {
        /// <summary>
        /// <para>Array of references to <a href="WebAlvetor.ABCpdf8.Elements.FieldElement.html">FieldElement</a> for each field in
        /// document that does not descend from any other field.
        /// </para>
        /// </summary>

        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]

        protected ArrayElement<FieldElement> mEntryFields = null;

        /// <summary>
        /// <para>An array of fields whose values are recalculated by a script in
        /// response to an event in another field, listed in the order in which the
        /// recalculations should be performed.
        /// </para>
        /// </summary>

        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]

        protected ArrayElement<FieldElement> mEntryCO = null;

        /// <summary>
        /// <para>Default resources used by form field appearance streams.
        /// </para>
        /// </summary>

        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]

        protected ResourceElement mEntryDR = null;

        /// <summary>
        /// <para>Array or stream.
        /// </para>
        /// </summary>

        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]

        protected Element mEntryXFA = null;

        /// <summary>
        /// <para>Default constructor.
        /// </para>
        /// </summary>

        public InteractiveFormElement()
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

        public InteractiveFormElement(Atom atom, IndirectObject host) : this()
        {
            // Assign reports whether the atom and host suit this element; a false result leaves
            // the instance unusable, so construction fails instead.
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

        public InteractiveFormElement(IndirectObject obj) : this()
        {
            if (!Assign(obj))
                throw new ArgumentException(WebAlvetor.ABCpdf14.am.bkh(-420744436));
        }

        /// <summary>
        /// <para>Constructor that creates an element using the host of an existing element.
        /// </para>
        /// <code lang="cs">
        /// Document doc = new Document();
        /// GroupingElement annotation = new GroupingElement(doc);
        /// annotation.EntrySubtype = "/Widget";
        /// RectangleElement rect = new RectangleElement(annotation);
        /// rect.MakeDirect();
        /// rect.Left = 72;
        /// rect.Bottom = 720;
        /// rect.Right = 144;
        /// rect.Top = 768;
        /// annotation.EntryRect = rect;
        /// ArrayElement&lt;PageElement&gt; pageElements = doc.Pages;
        /// PageElement pageElement = pageElements[1];
        /// ArrayElement&lt;Element&gt; pageAnnots = pageElement.EntryAnnots;
        /// if (pageAnnots == null)
        /// {
        ///  pageAnnots = pageElement.SetArrayElement&lt;Element&gt;("/ ", false, true, false, ElementFactories.AutodetectFactory, null);
        ///  //Create an InteractiveFormElement
        ///  InteractiveFormElement afield = new InteractiveFormElement(doc, CreationOptions.Indirect);
        ///  afield.EntryNeedAppearances = true;
        ///  doc.Root.EntryAcroForm = afield;
        /// }
        /// pageAnnots.Add(annotation);
        /// </code>
        /// <para></para>
        /// <code lang="vbnet">
        ///  Dim doc As New Document()
        ///  Dim annotation As New GroupingElement(doc)
        ///  annotation.EntrySubtype = "/Widget"
        ///  Dim rect As New RectangleElement(annotation)
        ///  rect.MakeDirect()
        ///  rect.Left = 72
        ///  rect.Bottom = 720
        ///  rect.Right = 144
        ///  rect.Top = 768
        ///  annotation.EntryRect = rect
        ///  Dim pageElements As ArrayElement(Of PageElement) = doc.Pages
        ///  Dim pageElement As PageElement = pageElements(1)
        ///  Dim pageAnnots As ArrayElement(Of Element) = pageElement.EntryAnnots
        ///  If pageAnnots Is Nothing Then
        ///   pageAnnots = pageElement.SetArrayElement(Of Element)("/ ", False, True, False, ElementFactories.AutodetectFactory, Nothing)
        ///   'Create an InteractiveFormElement
        ///   Dim afield As New InteractiveFormElement(doc, CreationOptions.Indirect)
        ///   afield.EntryNeedAppearances = True
        ///   doc.Root.EntryAcroForm = afield
        ///  End If
        ///  pageAnnots.Add(annotation)
        /// </code>
        /// <para>-or-</para>
        /// <code lang="cs">
        /// Document formDoc = new Document();
        /// int id = formDoc.AddFont("Helvetica");
        /// GroupingElement grouping = new GroupingElement(formDoc);
        /// //Create a dictionary to hold the context and reference it from page 1 i.e.
        /// //doc.Pages[1].EntryResources.EntryXObject.
        /// DictionaryElement canvasResourcesXObject = new DictionaryElement(grouping);
        /// doc.Pages[1].EntryResources.EntryXObject = canvasResourcesXObject;
        /// //Create a stream to hold content and reference it from page 1 i.e.
        /// //doc.Pages[1].EntryResources.EntryXObject.EntryStream.
        /// StreamElement sxob1 = new StreamElement(grouping);
        /// sxob1.MakeDirect();
        /// sxob1.EntrySubtype = "Form";
        /// //Create a dictionary to hold the bounding box and reference it from doc.Pages[1].EntryResources.EntryXObject.EntryStream.EntryBBox
        /// RectangleElement bboxsxob1 = new RectangleElement(grouping);
        /// bboxsxob1.MakeDirect();
        /// sxob1.EntryBBox = bboxsxob1;
        /// //Create a dictionary to hold the resources and use with XObject StreamElement
        /// //i.e.doc.Pages[1].EntryResources.EntryXObject.EntryStream.EntryResources.
        /// ResourceElement resourcesStreamContent = new ResourceElement(grouping);
        /// sxob1.EntryResources = resourcesStreamContent;
        /// //Create a dictionary to hold font resources and reference it from doc.Pages[1].EntryResources.EntryXObject.EntryStream.EntryResources.EntryFont
        /// DictionaryElement fontdict = new DictionaryElement(grouping);
        /// resourcesStreamContent.EntryFont = fontdict;
        /// //Create an element to describe the font i.e.doc.Pages[1].EntryResources.EntryXObject.EntryStream.EntryResources.EntryFont.EntryF1.
        /// FontElement curf1 = new FontElement(doc, id);
        /// curf1.EntryBaseFont = new NameElement(grouping);
        /// curf1.EntryBaseFont.Name = "/Helvetica";
        /// curf1.EntrySubtype = "/Type1";
        /// curf1.MakeDirect();
        /// fontdict.EntryF1 = curf1;
        /// StreamElement st1 = new StreamElement(grouping);
        /// st1.MakeDirect();
        /// sxob1.EntryStream = st1;
        /// string formText = "BT" + "Tf" + "ET";
        /// StringAtom frmStr = new StringAtom(formText);
        /// st1.SetStream(frmStr.AsBytes());
        /// ArrayElement&lt;PageElement&gt; pageElements = doc.Pages;
        /// PageElement pageElement = pageElements[1];
        /// ArrayElement&lt;Element&gt; pageAnnots = pageElement.EntryAnnots;
        /// if (pageAnnots == null)
        /// {
        ///  pageAnnots = pageElement.SetArrayElement&lt;Element&gt;("/ ", false, true, false, ElementFactories.AutodetectFactory, null);
        ///  //Create an InteractiveFormElement
        ///  InteractiveFormElement afield = new InteractiveFormElement(doc, CreationOptions.Indirect);
        ///  afield.EntryNeedAppearances = true;
        ///  doc.Root.EntryAcroForm = afield;
        /// }
        /// pageAnnots.Add(annotation);
        /// </code>
        /// <para></para>
        /// <code lang="vbnet">
        ///  Dim formDoc As New Document()
        ///  Dim id As Integer = formDoc.AddFont("Helvetica")
        ///  Dim grouping As New GroupingElement(formDoc)
        ///  'Create a dictionary To hold the context And reference it from page 1 i.e.
        ///  'doc.Pages(1).EntryResources.EntryXObject.
        ///  Dim canvasResourcesXObject As New DictionaryElement(grouping)
        ///  doc.Pages(1).EntryResources.EntryXObject = canvasResourcesXObject
        ///  'Create a stream to hold content And reference it from page 1 i.e.
        ///  'doc.Pages(1).EntryResources.EntryXObject.EntryStream.
        ///  Dim sxob1 As New StreamElement(grouping)
        ///  sxob1.MakeDirect()
        ///  sxob1.EntrySubtype = "Form"
        ///  'Create a dictionary To hold the bounding box And reference it from doc.Pages(1).EntryResources.EntryXObject.EntryStream.EntryBBox
        ///  Dim bboxsxob1 As New RectangleElement(grouping)
        ///  bboxsxob1.MakeDirect()
        ///  sxob1.EntryBBox = bboxsxob1
        ///  'Create a dictionary To hold the resources And use with XObject StreamElement
        ///  'i.e.doc.Pages(1).EntryResources.EntryXObject.EntryStream.EntryResources.
        ///  Dim resourcesStreamContent As New ResourceElement(grouping)
        ///  sxob1.EntryResources = resourcesStreamContent
        ///  'Create a dictionary To hold font resources And reference it from doc.Pages(1).EntryResources.EntryXObject.EntryStream.EntryResources.EntryFont
        ///  Dim fontdict As New DictionaryElement(grouping)
        ///  resourcesStreamContent.EntryFont = fontdict
        ///  'Create an element To describe the font i.e.doc.Pages(1).EntryResources.EntryXObject.EntryStream.EntryResources.EntryFont.EntryF1.
        ///  Dim curf1 As New FontElement(doc, id)
        ///  curf1.EntryBaseFont = New NameElement(grouping)
        ///  curf1.EntryBaseFont.Name = "/Helvetica"
        ///  curf1.EntrySubtype = "/Type1"
        ///  curf1.MakeDirect()
        ///  fontdict.EntryF1 = curf1
        ///  Dim st1 As New StreamElement(grouping)
        ///  st1.MakeDirect()
        ///  sxob1.EntryStream = st1
        ///  Dim formText As String = "BT" &amp; Constants.vbLf &amp; "Tf" &amp; Constants.vbLf &amp; "ET"
        ///  Dim frmStr As New StringAtom(formText)
        ///  st1.SetStream(frmStr.AsBytes())
        ///  Dim pageElements As ArrayElement(Of PageElement) = doc.Pages
        ///  Dim pageElement As PageElement = pageElements(1)
        ///  Dim pageAnnots As ArrayElement(Of Element) = pageElement.EntryAnnots
        ///  If pageAnnots Is Nothing Then
        ///   pageAnnots = pageElement.SetArrayElement(Of Element)("/ ", False, True, False, ElementFactories.AutodetectFactory, Nothing)
        ///   'Create an InteractiveFormElement
        ///   Dim afield As New InteractiveFormElement(doc, CreationOptions.Indirect)
        ///   afield.EntryNeedAppearances = True
        ///   doc.Root.EntryAcroForm = afield
        ///  End If
        ///  pageAnnots.Add(annotation)
        /// </code>
        /// </summary>
        /// <param name="relation">An <a href="WebAlvetor.ABCpdf8.Elements.Element.html">Element</a> that determines the document for this element.
        /// </param>
        /// <param name="options">Whether returned Element should default to being direct or indirect in PDF file i.e.
        /// if value is set to <b>CreationOptions.Indirect</b> element will create indirect objects, <b>CreationOptions.Direct</b> direct objects otherwise <b>CreationOptions.Default</b>.
        /// </param>

        public InteractiveFormElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
        {
            // Indirect and Direct override the default; Default leaves the setting from the base
            // constructor.
            if (options == CreationOptions.Indirect)
                Indirect = true;

            if (options == CreationOptions.Direct)
                Indirect = false;

            // The new element shares the relation's host, so it belongs to the same document.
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
            // Beyond the base check, a form dictionary must be backed by a dictionary atom;
            // anything else makes Assign fail and the constructors throw.
            return base.Assign(atom, host) && Atom is DictAtom;
        }

        /// <summary>
        /// <para>Create a copy of this element. Compatible with .NET 4.0+.
        /// </para>
        /// <code lang="cs">
        /// //Assume grouping is a GroupingElement of Type = /InteractiveFormElement
        /// InteractiveFormElement afield = new InteractiveFormElement(grouping);
        /// InteractiveFormElement copy = (InteractiveFormElement)afield.Clone();
        /// </code>
        /// <para></para>
        /// <code lang="vbnet">
        ///  'Assume grouping is a GroupingElement of Type = /InteractiveFormElement
        ///  Dim afield As New InteractiveFormElement(grouping)
        ///  Dim copy As InteractiveFormElement = CType(afield.Clone, InteractiveFormElement)
        /// </code>
        /// </summary>
        /// <returns>A copy of the element.
        /// </returns>

        public override object Clone()
        {
            // The copy keeps this element's direct or indirect setting.
            return Element.Clone<InteractiveFormElement>(this, Indirect);
        }

        /// <summary>
        /// <para>Append required entry keys (if any) to supplied list.
        /// </para>
        /// </summary>
        /// <param name="entries">List to append to.
        /// </param>

        internal override void GetRequiredEntries(List<string> entries)
        {
            // Base entries come first, then the two added here.
            base.GetRequiredEntries(entries);
            entries.AddRange(new[]{
										WebAlvetor.ABCpdf14.am.bkh(-420792778), 	// Fields
										WebAlvetor.ABCpdf14.am.bkh(-420791823), 	// CO
									});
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
            // A version known to the base class takes precedence over the table below.
            PDFVersion version = base.GetEntryVersion(entry);

            if (version != PDFVersion.Unspecified)
                return version;

            // note that we haven't checked dictionary against ISO spec carefully.
            // this implementation is conservative in that it always recursively iterates the entire
            // dictionary when one version appears to apply; there may be exceptions to this -
            // and -- if so -- it is safe to update

            if (entry == WebAlvetor.ABCpdf14.am.bkh(-420792778))
                version = PDFVersion.PDF10;
            else if (entry == WebAlvetor.ABCpdf14.am.bkh(-420755601))
                version = PDFVersion.PDF10 | PDFVersion.PDF20Deprecated;
            else if (entry == WebAlvetor.ABCpdf14.am.bkh(-420794744))
                version = PDFVersion.PDF13;
            else if (entry == WebAlvetor.ABCpdf14.am.bkh(-420791823))
                version = PDFVersion.PDF13;
            else if (entry == WebAlvetor.ABCpdf14.am.bkh(-420804902))
                version = PDFVersion.PDF10;
            else if (entry == WebAlvetor.ABCpdf14.am.bkh(-420792561))
                version = PDFVersion.PDF10;
            else if (entry == WebAlvetor.ABCpdf14.am.bkh(-420792463))
                version = PDFVersion.PDF10;
            else if (entry == WebAlvetor.ABCpdf14.am.bkh(-420794629))
                version = PDFVersion.PDF15 | PDFVersion.PDF20Deprecated;

            // Entries not listed here stay Unspecified. Some entries combine a minimum version
            // with a deprecation flag.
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
                // A false result skips checking, but the finally block still calls Finish.
                if (!validation.Start(this))
                    return;

                base.Validate(validation);

                // Child arrays take this context while their items are checked; it is cleared in
                // the outer finally block.
                ValidationContext = validation;
                validation.Start(WebAlvetor.ABCpdf14.am.bkh(-420792778));
                ArrayElement<FieldElement> fields = EntryFields;

                if (fields == null)
                    validation.ReportMissingRequiredEntry();

                if (fields != null)
                {
                    var count = fields.Count;

                    try
                    {
                        // The shared context is cleared in the finally block even if a field
                        // throws.
                        mEntryFields.ValidationContext = ValidationContext;

                        for (var n = 0; n < count; n++)
                        {
                            var element = fields[n];
                            if (element != null)
                                element.Validate(validation);
                        }
                    }
                    finally
                    {
                        mEntryFields.ValidationContext = null;
                    }
                }

                validation.Start(WebAlvetor.ABCpdf14.am.bkh(-420755601));
                // Read only so Start marks the entry; its value is not checked.
                bool? needAppearances = EntryNeedAppearances;

                validation.Start(WebAlvetor.ABCpdf14.am.bkh(-420794744));
                int? sigFlags = EntrySigFlags;

                validation.Start(WebAlvetor.ABCpdf14.am.bkh(-420791823));
                ArrayElement<FieldElement> cO = EntryCO;

                // CO is optional, so an absent array is not reported; its fields are checked like
                // those of Fields.
                if (cO != null)
                {
                    var count = cO.Count;

                    try
                    {
                        mEntryCO.ValidationContext = ValidationContext;

                        for (var n = 0; n < count; n++)
                        {
                            var element = cO[n];
                            if (element != null)
                                element.Validate(validation);
                        }
                    }
                    finally
                    {
                        mEntryCO.ValidationContext = null;
                    }
                }

                validation.Start(WebAlvetor.ABCpdf14.am.bkh(-420804902));
                ResourceElement dR = EntryDR;

                // An absent resource dictionary is allowed.
                if (dR != null)
                    dR.Validate(validation);

                validation.Start(WebAlvetor.ABCpdf14.am.bkh(-420792561));
                // These values are read only so Start marks each entry; their contents are not
                // checked.
                string dA = EntryDA;

                validation.Start(WebAlvetor.ABCpdf14.am.bkh(-420792463));
                int? q = EntryQ;

                validation.Start(WebAlvetor.ABCpdf14.am.bkh(-420794629));
                Element xFA = EntryXFA;

                // When XFA is an array, each item is validated in turn.
                if (xFA != null)
                {
                    // The open generic type is compared because an array of any element type
                    // counts, not just ArrayElement<Element>.
                    if (xFA.GetType().IsGenericType && xFA.GetType().GetGenericTypeDefinition() == typeof(ArrayElement<>))
                    {
                        var list = (System.Collections.Generic.IList<Element>)xFA;
                        if (list != null)
                        {
                            var count = list.Count;
                            for (var n = 0; n < count; n++)
                            {
                                var element = list[n];
                                if (element != null)
                                    element.Validate(validation);
                            }
                        }
                    }                    
                }

                // The XFA element itself is validated whether it is an array or a stream.
                if (xFA != null && xFA != null)
                    xFA.Validate(validation);
            }
            catch (Exception e)
            {
                // An exception is reported against this form rather than escaping.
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
        /// <para>Array of references to <a href="WebAlvetor.ABCpdf8.Elements.FieldElement.html">FieldElement</a> for each field in
        /// document that does not descend from any other field.
        /// </para>
        /// </summary>

        public ArrayElement<FieldElement> EntryFields
        {
            get
            {
                // The true flag is passed here while the border style and resource lookups pass
                // false; the field factory builds each item from its atom.
                if (mEntryFields == null)
                    mEntryFields = GetArrayElement<FieldElement>(WebAlvetor.ABCpdf14.am.bkh(-420792778), true, false, false, ElementFactories.FieldElementFromAtom);

                return mEntryFields;
            }

            set
            {
                mEntryFields = SetArrayElement(WebAlvetor.ABCpdf14.am.bkh(-420792778), true, false, false, ElementFactories.FieldElementFromAtom, value);
            }
        }

        /// <summary>
        /// <para>Optional flag: If <b>true</b> viewer application should construct and regenerate form field appearance streams.
        /// </para>
        /// </summary>

        public bool? EntryNeedAppearances
        {
            get
            {
                // Not cached: the value is read from the dictionary on every access.
                return GetBool(WebAlvetor.ABCpdf14.am.bkh(-420755601));
            }

            set
            {
                SetBool(WebAlvetor.ABCpdf14.am.bkh(-420755601), value);
            }
        }

        /// <summary>
        /// <para>Contains various flags.
        /// </para>
        /// </summary>

        public int? EntrySigFlags
        {
            get
            {
                return GetNum(WebAlvetor.ABCpdf14.am.bkh(-420794744));
            }

            set
            {
                SetNum(WebAlvetor.ABCpdf14.am.bkh(-420794744), value);
            }
        }

        /// <summary>
        /// <para>An array of fields whose values are recalculated by a script in
        /// response to an event in another field, listed in the order in which the
        /// recalculations should be performed.
        /// </para>
        /// </summary>

        public ArrayElement<FieldElement> EntryCO
        {
            get
            {
                if (mEntryCO == null)
                    mEntryCO = GetArrayElement<FieldElement>(WebAlvetor.ABCpdf14.am.bkh(-420791823), true, false, false, ElementFactories.FieldElementFromAtom);

                return mEntryCO;
            }

            set
            {
                mEntryCO = SetArrayElement(WebAlvetor.ABCpdf14.am.bkh(-420791823), true, false, false, ElementFactories.FieldElementFromAtom, value);
            }
        }

        /// <summary>
        /// <para>Default resources used by form field appearance streams.
        /// </para>
        /// </summary>

        public ResourceElement EntryDR
        {
            get
            {
                if (mEntryDR == null)
                    mEntryDR = GetElement<ResourceElement>(WebAlvetor.ABCpdf14.am.bkh(-420804902), false, null);

                return mEntryDR;
            }

            set
            {
                mEntryDR = SetElement(WebAlvetor.ABCpdf14.am.bkh(-420804902), false, null, value);
            }
        }

        /// <summary>
        /// <para>Default appearance string containing a sequence of valid page-content graphics or text state operators:
        /// defining such properties as the field’s text size and colour.
        /// </para>
        /// </summary>

        public string EntryDA
        {
            get
            {
                return GetString(WebAlvetor.ABCpdf14.am.bkh(-420792561));
            }

            set
            {
                SetString(WebAlvetor.ABCpdf14.am.bkh(-420792561), value);
            }
        }

        /// <summary>
        /// <para>Default value to be used by form field appearance streams, specifying text justification.
        /// </para>
        /// </summary>

        public int? EntryQ
        {
            get
            {
                return GetNum(WebAlvetor.ABCpdf14.am.bkh(-420792463));
            }

            set
            {
                SetNum(WebAlvetor.ABCpdf14.am.bkh(-420792463), value);
            }
        }

        /// <summary>
        /// <para>Array or stream.
        /// </para>
        /// </summary>

        public Element EntryXFA
        {
            get
            {
                if (mEntryXFA == null)
                {
                    // XFA may be an array or a stream, so the stored atom is resolved first to
                    // choose which element type to build.
                    var atom = DictAtom[WebAlvetor.ABCpdf14.am.bkh(-420794629)];
                    var resolvedAtom = Host.Resolve(atom);

                    // A missing or unresolvable entry leaves the cache null, so the next read
                    // tries again.
                    if (resolvedAtom != null)
                    {
                        // Any resolved atom that is not an array is read as a stream.
                        if (resolvedAtom is ArrayAtom)
                            mEntryXFA = GetArrayElement<Element>(WebAlvetor.ABCpdf14.am.bkh(-420794629), false, false, false, ElementFactories.AutodetectFactory);
                        else
                            mEntryXFA = GetElement<StreamElement>(WebAlvetor.ABCpdf14.am.bkh(-420794629), true, null);
                    }
                }

                return mEntryXFA;
            }

            set
            {
                // The concrete type of the value decides how it is written; arrays and streams use
                // their own typed paths.
                if (value is ArrayElement<Element>)
                    mEntryXFA = SetArrayElement(WebAlvetor.ABCpdf14.am.bkh(-420794629), true, false, false, ElementFactories.AutodetectFactory, value as ArrayElement<Element>);
                else if (value is StreamElement)
                    mEntryXFA = SetElement(WebAlvetor.ABCpdf14.am.bkh(-420794629), true, null, value as StreamElement);
                else if (value != null)
                    mEntryXFA = SetElement(WebAlvetor.ABCpdf14.am.bkh(-420794629), true, ElementFactories.AutodetectFactory, value);
                else
                    mEntryXFA = SetElement<Element>(WebAlvetor.ABCpdf14.am.bkh(-420794629), false, null, null);
            }
        }

        /// <summary>
        /// <para>Clear settings cache.
        /// </para>
        /// </summary>

        public override void ClearCache()
        {
            // All four element-typed entries must be reset here, or stale objects would survive a
            // change to the dictionary.
            base.ClearCache();

            mEntryFields = null;
            mEntryCO = null;
            mEntryDR = null;
            mEntryXFA = null;
        }
    }
}
