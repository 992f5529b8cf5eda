using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Elements
{
    /// <summary>
    /// <para>An annotation as an arbitrary, freehand line drawn with the cursor.
    /// </para>
    /// </summary>

    public class InkAnnotationElement : MarkupAnnotationElement
    {
        /// <summary>
        /// <para>Array of inks corresponding to the lines drawn.
        /// </para>
        /// </summary>

        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]

        protected ArrayElement<Element> mEntryInkList = null;

        /// <summary>
        /// <para>Border style dictionary.
        /// </para>
        /// </summary>

        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]

        protected BorderStyleElement mEntryBS = null;

        /// <summary>
        /// <para>Array of vertices in the line.
        /// </para>
        /// </summary>

        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]

        protected ArrayElement<Element> mEntryPath = null;

        /// <summary>
        /// <para>Default constructor.
        /// </para>
        /// </summary>

        public InkAnnotationElement()
        {
            // Ink annotations default to indirect objects; the relation constructor chains here
            // first, so only an explicit Direct option overrides this.
            Indirect = true;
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

        public InkAnnotationElement(Atom atom, IndirectObject host) : this()
        {
            // Assign reports whether the atom and host suit this element; a false result leaves
            // the instance unusable, so construction fails rather than returning a half-bound
            // element.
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

        public InkAnnotationElement(IndirectObject obj) : this()
        {
            if (!Assign(obj))
                throw new ArgumentException(WebAlvetor.ABCpdf14.am.bkh(-420744436));
        }

        /// <summary>
        /// <para>Constructor that creates an element using the host of an existing element.
        /// </para>
        /// <code lang="cs">
        /// Document doc = new Document();
        /// GroupingElement grouping = new GroupingElement(doc);
        /// //Create a named destination.
        /// DictionaryElement dest = new DictionaryElement(grouping);
        /// grouping.EntryD = dest;
        /// InkAnnotationElement inkAnnotation = new InkAnnotationElement(grouping);
        /// </code>
        /// <para></para>
        /// <code lang="vbnet">
        ///  Dim doc As New Document()
        ///  Dim grouping As New GroupingElement(doc)
        ///  'Create a named destination.
        ///  Dim dest As New DictionaryElement(grouping)
        ///  grouping.EntryD = dest
        ///  Dim inkAnnotation As New InkAnnotationElement(grouping)
        /// </code>
        /// </summary>
        /// <param name="relation">An <a href="WebAlvetor.ABCpdf8.Elements.Element.html">Element</a> that determines the document for this element.
        /// </param>
        /// <param name="options">Whether returned Element should default to being direct or indirect in PDF file i.e.
        /// if value is set to <b>CreationOptions.Indirect</b> element will create indirect objects, <b>CreationOptions.Direct</b> direct objects otherwise <b>CreationOptions.Default</b>.
        /// </param>

        public InkAnnotationElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
        {
            // Indirect and Direct override the default set by the chained constructor; Default
            // leaves it unchanged.
            if (options == CreationOptions.Indirect)
                Indirect = true;

            if (options == CreationOptions.Direct)
                Indirect = false;

            // The new element shares the relation's host, so it belongs to the same document as
            // the element passed in.
            Create(relation.Host);
        }

        /// <summary>
        /// <para>Create a copy of this element. Compatible with .NET 4.0+.
        /// </para>
        /// <code lang="cs">
        /// //Assume grouping is a GroupingElement of Type = /InkAnnotationElement
        /// InkAnnotationElement inkAnnotation = new InkAnnotationElement(grouping);
        /// InkAnnotationElement copy = (InkAnnotationElement)inkAnnotation.Clone();
        /// </code>
        /// <para></para>
        /// <code lang="vbnet">
        ///  'Assume grouping is a GroupingElement of Type = /InkAnnotationElement
        ///  Dim inkAnnotation As New InkAnnotationElement(grouping)
        ///  Dim copy As InkAnnotationElement = CType(inkAnnotation.Clone, InkAnnotationElement)
        /// </code>
        /// </summary>
        /// <returns>A copy of the element.
        /// </returns>

        public override object Clone()
        {
            // The copy keeps this element's direct or indirect setting.
            return Element.Clone<InkAnnotationElement>(this, Indirect);
        }

        /// <summary>
        /// <para>Append required entry keys (if any) to supplied list.
        /// </para>
        /// </summary>
        /// <param name="entries">List to append to.
        /// </param>

        internal override void GetRequiredEntries(List<string> entries)
        {
            // Base entries come first so the list holds inherited requirements plus the two added
            // here; duplicates across levels are not filtered.
            base.GetRequiredEntries(entries);
            entries.AddRange(new[]{
										WebAlvetor.ABCpdf14.am.bkh(-420772616), 	// Subtype
										WebAlvetor.ABCpdf14.am.bkh(-420794717), 	// InkList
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
            // A version known to the base class wins; only entries it leaves Unspecified are
            // looked up here.
            PDFVersion version = base.GetEntryVersion(entry);

            if (version != PDFVersion.Unspecified)
                return version;

            // note that we haven't checked dictionary against ISO spec carefully.
            // this implementation is conservative in that it always recursively iterates the entire
            // dictionary when one version appears to apply; there may be exceptions to this -
            // and -- if so -- it is safe to update

            if (entry == WebAlvetor.ABCpdf14.am.bkh(-420772616))
                version = PDFVersion.PDF10;
            else if (entry == WebAlvetor.ABCpdf14.am.bkh(-420794717))
                version = PDFVersion.PDF10;
            else if (entry == WebAlvetor.ABCpdf14.am.bkh(-420745682))
                version = PDFVersion.PDF10;
            else if (entry == WebAlvetor.ABCpdf14.am.bkh(-420746532))
                version = PDFVersion.PDF16;
            else if (entry == WebAlvetor.ABCpdf14.am.bkh(-420794723))
                version = PDFVersion.PDF20;

            // An entry not listed here stays Unspecified.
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
                // Start returning false means this element needs no checking on this pass, for
                // example because it was already visited; the finally block still calls Finish.
                if (!validation.Start(this))
                    return;

                // Inherited entries are checked before the entries this class adds.
                base.Validate(validation);

                // Set so child arrays and entries can report against this validation; cleared in
                // the outer finally block.
                ValidationContext = validation;
                validation.Start(WebAlvetor.ABCpdf14.am.bkh(-420772616));
                string type = EntrySubtype;

                if (type == null)
                    validation.ReportMissingRequiredEntry();

                // A null subtype was already reported as missing, so only a present but different
                // value counts as incorrect.
                if (type != WebAlvetor.ABCpdf14.am.bkh(-420793362) && type != null)
                    validation.ReportIncorrectEntryValue(type);

                validation.Start(WebAlvetor.ABCpdf14.am.bkh(-420794717));
                ArrayElement<Element> inkList = EntryInkList;

                if (inkList == null)
                    validation.ReportMissingRequiredEntry();

                if (inkList != null)
                {
                    var count = inkList.Count;

                    try
                    {
                        // The array shares the context only while its items are checked; the
                        // finally block clears it even if an item throws.
                        mEntryInkList.ValidationContext = ValidationContext;

                        for (var n = 0; n < count; n++)
                        {
                            var element = inkList[n];
                            // Null items are skipped silently rather than reported.
                            if (element != null)
                                element.Validate(validation);
                        }
                    }
                    finally
                    {
                        mEntryInkList.ValidationContext = null;
                    }
                }

                validation.Start(WebAlvetor.ABCpdf14.am.bkh(-420745682));
                BorderStyleElement bs = EntryBS;

                if (bs != null)
                    bs.Validate(validation);

                validation.Start(WebAlvetor.ABCpdf14.am.bkh(-420746532));
                // Read only so that Start marks the entry; its value is not checked.
                string it = EntryIT;

                validation.Start(WebAlvetor.ABCpdf14.am.bkh(-420794723));
                ArrayElement<Element> path = EntryPath;

                if (path != null)
                {
                    var count = path.Count;

                    try
                    {
                        // Path is optional, so no missing-entry report; otherwise it is checked
                        // like the ink list.
                        mEntryPath.ValidationContext = ValidationContext;

                        for (var n = 0; n < count; n++)
                        {
                            var element = path[n];
                            if (element != null)
                                element.Validate(validation);
                        }
                    }
                    finally
                    {
                        mEntryPath.ValidationContext = null;
                    }
                }
            }
            catch (Exception e)
            {
                // An exception from any entry is reported against this element instead of
                // escaping, so the rest of the validation can continue.
                validation.ReportException(this, e);
            }
            finally
            {
                // Cleared and finished on every path, including the early return and after an
                // exception, so Start and Finish stay paired.
                ValidationContext = null;
                validation.Finish(this);
            }
        }

        /// <summary>
        /// <para>Array of inks corresponding to the lines drawn.
        /// </para>
        /// </summary>

        public ArrayElement<Element> EntryInkList
        {
            get
            {
                // Read lazily and cached; ClearCache must reset the cache when the underlying
                // dictionary changes.
                if (mEntryInkList == null)
                    mEntryInkList = GetArrayElement<Element>(WebAlvetor.ABCpdf14.am.bkh(-420794717), false, false, false, ElementFactories.AutodetectFactory);

                return mEntryInkList;
            }

            set
            {
                // The setter stores whatever element the write returns, so the cache matches the
                // stored entry.
                mEntryInkList = SetArrayElement(WebAlvetor.ABCpdf14.am.bkh(-420794717), false, false, false, ElementFactories.AutodetectFactory, value);
            }
        }

        /// <summary>
        /// <para>Border style dictionary.
        /// </para>
        /// </summary>

        public BorderStyleElement EntryBS
        {
            get
            {
                if (mEntryBS == null)
                    mEntryBS = GetElement<BorderStyleElement>(WebAlvetor.ABCpdf14.am.bkh(-420745682), false, null);

                return mEntryBS;
            }

            set
            {
                mEntryBS = SetElement(WebAlvetor.ABCpdf14.am.bkh(-420745682), false, null, value);
            }
        }

        /// <summary>
        /// <para>PDF 1.6.
        /// </para>
        /// </summary>

        public override string EntryIT
        {
            get
            {
                // Not cached: it is read from the dictionary on every access.
                return GetName(WebAlvetor.ABCpdf14.am.bkh(-420746532));
            }

            set
            {
                SetName(WebAlvetor.ABCpdf14.am.bkh(-420746532), value);
            }
        }

        /// <summary>
        /// <para>Array of vertices in the line.
        /// </para>
        /// </summary>

        public ArrayElement<Element> EntryPath
        {
            get
            {
                if (mEntryPath == null)
                    mEntryPath = GetArrayElement<Element>(WebAlvetor.ABCpdf14.am.bkh(-420794723), false, false, false, ElementFactories.AutodetectFactory);

                return mEntryPath;
            }

            set
            {
                mEntryPath = SetArrayElement(WebAlvetor.ABCpdf14.am.bkh(-420794723), false, false, false, ElementFactories.AutodetectFactory, value);
            }
        }

        /// <summary>
        /// <para>Clear settings cache.
        /// </para>
        /// </summary>

        public override void ClearCache()
        {
            // Only the element-typed entries are cached; the name entry is read each time.
            base.ClearCache();

            mEntryInkList = null;
            mEntryBS = null;
            mEntryPath = null;
        }
    }
}
