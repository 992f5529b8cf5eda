using System;
using System.Diagnostics;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Elements
{
    /// <summary>
    /// <para>Additional information consumed by JBIG2Decode filter.
    /// </para>
    /// </summary>

    public class Jbig2ParametersElement : ParameterElement
    {
        /// <summary>
        /// <para>Global data which should be pre loaded.
        /// </para>
        /// </summary>

        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]

        protected StreamElement mEntryJBIG2Globals = null;

        /// <summary>
        /// <para>Default constructor.
        /// </para>
        /// </summary>

        public Jbig2ParametersElement()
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

        public Jbig2ParametersElement(Atom atom, IndirectObject host) : this()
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

        public Jbig2ParametersElement(IndirectObject obj) : this()
        {
            if (!Assign(obj))
                throw new ArgumentException(WebAlvetor.ABCpdf14.am.bkh(-420744436));
        }

        /// <summary>
        /// <para>Constructor that creates an element using the host of an existing element.
        /// </para>
        /// <code lang="cs">
        /// Document doc = new Document();
        /// //Get object number of image dictionary.
        /// //PKEY_
        /// DictAtom d = (DictAtom)doc.GetInfo(id, WebAlvetor.ABCpdf14.am.bkh(-420900010).ObjectNumber));
        /// //Defer the stream.
        /// d[WebAlvetor.ABCpdf14.am.bkh(-420900548)] = WebAlvetor.ABCpdf14.am.bkh(-420900546);
        /// int[] objs = doc.Chain_GetObjectList(id);
        /// AtomHost host = new AtomHost();
        /// host.SetObjects(doc, objs);
        /// for (int n = 0; n < objs.Length; n++)
        /// {
        ///  byte[] cs;
        ///  int c = doc.GetIndirectObject(objs[n], out cs);
        ///  MemoryStream memStr = new MemoryStream(cs);
        ///  IndirectObject obj = new IndirectObject();
        ///  obj.Atom = AtomFactory.Read(memStr, c, host);
        ///  obj.Host = host;
        ///  //Retrieve actual parameters.
        ///  ParameterElement p = new ParameterElement(d[WebAlvetor.ABCpdf14.am.bkh(-420900010)]);
        ///  //Create indirect imageParam which we will 
        ///  //write to jbig2 data stream.
        ///  Jbig2ParametersElement imageParam = new Jbig2ParametersElement(p, CreationOptions.Indirect);
        ///  imageParam.EntryJBIG2Globals = globalsStm;        
        ///  //Reference imageParam in image dictionary.
        ///  d[WebAlvetor.ABCpdf14.am.bkh(-420900010)] = imageParam.Host.MakeReference(imageParam.Atom);
        ///  break;
        /// }
        /// </code>
        /// <para></para>
        /// <code lang="vbnet">
        ///  Dim doc As New Document()
        ///  'Get object number of image dictionary.
        ///  'PKEY_
        ///  Dim d As DictAtom = CType(doc.GetInfo(id, WebAlvetor.ABCpdf14.am.bkh(-420900010).ObjectNumber), DictAtom)
        ///  'Defer the stream.
        ///  d(WebAlvetor.ABCpdf14.am.bkh(-420900548)) = WebAlvetor.ABCpdf14.am.bkh(-420900546)
        ///  Dim objs() As Integer = doc.Chain_GetObjectList(id)
        ///  Dim host As AtomHost = New AtomHost()
        ///  host.SetObjects(doc, objs)
        ///  Dim n As Integer = 0
        ///  Do While (n &lt; objs.Length)
        ///		Dim cs() As Byte = Nothing
        ///		Dim c As Integer = doc.GetIndirectObject(objs(n), cs)
        ///		Dim memStr As MemoryStream = New MemoryStream(cs)
        ///		Dim obj As IndirectObject = New IndirectObject()
        ///		obj.Atom = AtomFactory.Read(memStr, c, host)
        ///		obj.Host = host
        ///		'Retrieve actual parameters.
        ///		Dim p As ParameterElement = New ParameterElement(d(WebAlvetor.ABCpdf14.am.bkh(-420900010)))
        ///		'Create indirect imageParam which we will 
        ///		'write to jbig2 data stream.
        ///		Dim imageParam As Jbig2ParametersElement = New Jbig2ParametersElement(p, CreationOptions.Indirect)
        ///		imageParam.EntryJBIG2Globals = globalsStm        '
        ///		'Reference imageParam in image dictionary.
        ///		d(WebAlvetor.ABCpdf14.am.bkh(-420900010)) = imageParam.Host.MakeReference(imageParam.Atom)
        ///		Exit Do
        ///		n += 1
        ///  Loop
        /// </code>
        /// </summary>
        /// <param name="relation">An <a href="WebAlvetor.ABCpdf8.Elements.Element.html">Element</a> that determines the document for this element.
        /// </param>
        /// <param name="options">Whether returned Element should default to being direct or indirect in PDF file i.e.
        /// if value is set to <b>CreationOptions.Indirect</b> element will create indirect objects, <b>CreationOptions.Direct</b> direct objects otherwise <b>CreationOptions.Default</b>.
        /// </param>

        public Jbig2ParametersElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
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
        /// //Assume grouping is a GroupingElement of Type /Jbig2ParametersElement
        /// Jbig2ParametersElement globals = new Jbig2ParametersElement(grouping);
        /// Jbig2ParametersElement copy = (Jbig2ParametersElement)globals.Clone();//
        /// </code>
        /// <para></para>
        /// <code lang="vbnet">
        ///  'Assume grouping is a GroupingElement of Type /Jbig2ParametersElement
        ///  Dim globals As Jbig2ParametersElement = New Jbig2ParametersElement(grouping)
        ///  Dim copy As Jbig2ParametersElement = CType(globals.Clone, Jbig2ParametersElement)//
        /// </code>
        /// </summary>
        /// <returns>A copy of the element.
        /// </returns>

        public override object Clone()
        {
            // The copy keeps the direct or indirect setting.
            return Element.Clone<Jbig2ParametersElement>(this, Indirect);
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
            // A version known to the base class takes precedence; the one entry added here maps to
            // PDF 1.0.
            PDFVersion version = base.GetEntryVersion(entry);

            if (version != PDFVersion.Unspecified)
                return version;

            // note that we haven't checked dictionary against ISO spec carefully.
            // this implementation is conservative in that it always recursively iterates the entire
            // dictionary when one version appears to apply; there may be exceptions to this -
            // and -- if so -- it is safe to update

            if (entry == WebAlvetor.ABCpdf14.am.bkh(-420794642))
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

                // Set before the globals check, which reports through this context.
                ValidationContext = validation;
                validation.Start(WebAlvetor.ABCpdf14.am.bkh(-420794642));
                StreamElement jBIG2Globals = EntryJBIG2Globals;

                if (jBIG2Globals != null)
                {
                    // The globals stream is expected to be an indirect object; a stream with no
                    // reference is reported, but it is still validated below.
                    if (jBIG2Globals.Ref == null && ValidationContext != null)
                        ValidationContext.ReportNotIndirectObject();

                    jBIG2Globals.Validate(validation);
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
        /// <para>Global data which should be pre loaded.
        /// </para>
        /// </summary>

        public StreamElement EntryJBIG2Globals
        {
            get
            {
                // Read lazily and cached until ClearCache.
                if (mEntryJBIG2Globals == null)
                    mEntryJBIG2Globals = GetElement<StreamElement>(WebAlvetor.ABCpdf14.am.bkh(-420794642), true, null);

                return mEntryJBIG2Globals;
            }

            set
            {
                // The setter stores the element returned by the write, so the cache matches the
                // stored entry.
                mEntryJBIG2Globals = SetElement(WebAlvetor.ABCpdf14.am.bkh(-420794642), true, null, value);
            }
        }

        /// <summary>
        /// <para>Clear settings cache.
        /// </para>
        /// </summary>

        public override void ClearCache()
        {
            base.ClearCache();
            mEntryJBIG2Globals = null;
        }
    }
}
