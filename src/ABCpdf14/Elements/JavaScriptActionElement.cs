using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Elements
{
    /// <summary>
    /// <para>JavaScript action.
    /// </para>
    /// </summary>

    public class JavaScriptActionElement : ActionElement
    {
        /// <summary>
        /// <para>A text string or a text stream whose contents are a
        /// sequence of ECMAScript statements to be executed by the viewer application.
        /// </para>
        /// </summary>

        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]

        protected Element mEntryJS = null;

        /// <summary>
        /// <para>Default constructor.
        /// </para>
        /// </summary>

        public JavaScriptActionElement()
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

        public JavaScriptActionElement(Atom atom, IndirectObject host) : this()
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

        public JavaScriptActionElement(IndirectObject obj) : this()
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
        /// JavaScriptActionElement jsAction = new JavaScriptActionElement(grouping);
        /// </code>
        /// <para></para>
        /// <code lang="vbnet">
        ///  Dim doc As New Document()
        ///  Dim grouping As New GroupingElement(doc)
        ///  'Create a named destination.
        ///  Dim dest As New DictionaryElement(grouping)
        ///  grouping.EntryD = dest
        ///  Dim jsAction As New JavaScriptActionElement(grouping)
        /// </code>
        /// </summary>
        /// <param name="relation">An <a href="WebAlvetor.ABCpdf8.Elements.Element.html">Element</a> that determines the document for this element.
        /// </param>
        /// <param name="options">Whether returned Element should default to being direct or indirect in PDF file i.e.
        /// if value is set to <b>CreationOptions.Indirect</b> element will create indirect objects, <b>CreationOptions.Direct</b> direct objects otherwise <b>CreationOptions.Default</b>.
        /// </param>

        public JavaScriptActionElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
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
        /// <para>Create a copy of this element. Compatible with .NET 4.0+.
        /// </para>
        /// <code lang="cs">
        /// //Assume grouping is a GroupingElement of Type = /JavaScriptActionElement
        /// JavaScriptActionElement jsAction = new JavaScriptActionElement(grouping);
        /// JavaScriptActionElement copy = (JavaScriptActionElement)jsAction.Clone();
        /// </code>
        /// <para></para>
        /// <code lang="vbnet">
        ///  'Assume grouping is a GroupingElement of Type = /JavaScriptActionElement
        ///  Dim jsAction As New JavaScriptActionElement(grouping)
        ///  Dim copy As JavaScriptActionElement = CType(jsAction.Clone, JavaScriptActionElement)
        /// </code>
        /// </summary>
        /// <returns>A copy of the element.
        /// </returns>

        public override object Clone()
        {
            // The copy keeps the direct or indirect setting.
            return Element.Clone<JavaScriptActionElement>(this, Indirect);
        }

        /// <summary>
        /// <para>Append required entry keys (if any) to supplied list.
        /// </para>
        /// </summary>
        /// <param name="entries">List to append to.
        /// </param>

        internal override void GetRequiredEntries(List<string> entries)
        {
            // Base entries first, then S and JS.
            base.GetRequiredEntries(entries);
            entries.AddRange(new[]{
										WebAlvetor.ABCpdf14.am.bkh(-420750033), 	// S
										WebAlvetor.ABCpdf14.am.bkh(-420794639), 	// JS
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
            // A version known to the base class takes precedence.
            PDFVersion version = base.GetEntryVersion(entry);

            if (version != PDFVersion.Unspecified)
                return version;

            // note that we haven't checked dictionary against ISO spec carefully.
            // this implementation is conservative in that it always recursively iterates the entire
            // dictionary when one version appears to apply; there may be exceptions to this -
            // and -- if so -- it is safe to update

            if (entry == WebAlvetor.ABCpdf14.am.bkh(-420750033))
                version = PDFVersion.PDF10;
            else if (entry == WebAlvetor.ABCpdf14.am.bkh(-420794639))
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

                // Set so the JS element can report against this validation; cleared in the finally
                // block.
                ValidationContext = validation;
                validation.Start(WebAlvetor.ABCpdf14.am.bkh(-420750033));
                string s = EntryS;

                if (s == null)
                    validation.ReportMissingRequiredEntry();

                // A null S was already reported as missing, so only a different present value is
                // flagged as incorrect.
                if (s != WebAlvetor.ABCpdf14.am.bkh(-420744072) && s != null)
                    validation.ReportIncorrectEntryValue(s);

                validation.Start(WebAlvetor.ABCpdf14.am.bkh(-420794639));
                Element jS = EntryJS;

                if (jS == null)
                    validation.ReportMissingRequiredEntry();

                // When JS is a string, its text is read but not checked.
                if (jS != null)
                {
                    if (jS.Atom is StringAtom)
                    {
                        var script = ((StringAtom)jS.Atom).Text;
                    }
                }

                // The script element is validated whether it is a string or a stream.
                if (jS != null && jS != null)
                    jS.Validate(validation);
            }
            catch (Exception e)
            {
                // An exception is reported against this action rather than escaping.
                validation.ReportException(this, e);
            }
            finally
            {
                ValidationContext = null;
                validation.Finish(this);
            }
        }

        /// <summary>
        /// <para>A text string or a text stream whose contents are a
        /// sequence of ECMAScript statements to be executed by the viewer application.
        /// </para>
        /// </summary>

        public Element EntryJS
        {
            get
            {
                if (mEntryJS == null)
                {
                    // JS may be a string or a text stream, so the resolved atom decides which
                    // element is built.
                    var atom = DictAtom[WebAlvetor.ABCpdf14.am.bkh(-420794639)];
                    var resolvedAtom = Host.Resolve(atom);

                    if (resolvedAtom != null)
                    {
                        // The plain element is built from the unresolved atom, so it keeps the
                        // original reference if one was stored.
                        if (resolvedAtom is StringAtom)
                            mEntryJS = new Element(atom, Host);
                        else
                            mEntryJS = GetElement<TextStreamElement>(WebAlvetor.ABCpdf14.am.bkh(-420794639), true, null);
                    }
                }

                return mEntryJS;
            }

            set
            {
                // A string-backed value is written with false and a stream-backed value with true,
                // matching the two forms the getter reads.
                if (value != null && value.Atom is StringAtom)                
                    mEntryJS = SetElement(WebAlvetor.ABCpdf14.am.bkh(-420794639), false, ElementFactories.AutodetectFactory, value);
                else if (value is TextStreamElement)
                    mEntryJS = SetElement(WebAlvetor.ABCpdf14.am.bkh(-420794639), true, null, value as TextStreamElement);
                else if (value != null)
                    mEntryJS = SetElement(WebAlvetor.ABCpdf14.am.bkh(-420794639), true, ElementFactories.AutodetectFactory, value);
                else
                    mEntryJS = SetElement<Element>(WebAlvetor.ABCpdf14.am.bkh(-420794639), false, null, null);
            }
        }

        /// <summary>
        /// <para>Clear settings cache.
        /// </para>
        /// </summary>

        public override void ClearCache()
        {
            base.ClearCache();
            // Resetting the cache makes the next read go back to the dictionary.
            mEntryJS = null;
        }
    }
}
