/*
 * Wraps a transform parameters dictionary and gives typed access to its Type, Document, Msg, V,
 * Annots, Form, Signature, EF and P entries. Five name arrays are cached in fields on first read
 * and dropped by ClearCache. GetEntryVersion needs PDF16 for P and EF. For Annots and Form it
 * needs PDF15, or PDF16 when certain names are present, so its answer for those two entries
 * changes with the array contents. Validate starts each entry in turn and reports names it does
 * not accept; null entries and null array items draw no report from this method.
 */
#pragma warning disable 1591
using System;
using System.Diagnostics;
using System.Collections.Generic;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;
namespace WebAlvetor.ABCpdf14.Elements
{
    /// <summary>
    /// Wraps the Transform Parameters object described in PDF
    /// Reference.
    /// </summary>
    public class UrTransformParametersElement : TransformParametersElement
    {
        /// <summary>
        /// Cached wrapper for the Document names. It is null until EntryDocument is read, and
        /// ClearCache resets it.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<string> mEntryDocument = null;
        /// <summary>
        /// Cached wrapper for the Annots names. GetEntryVersion reads it as well as Validate.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<string> mEntryAnnots = null;
        /// <summary>
        /// Cached wrapper for the Form names. GetEntryVersion reads it as well as Validate.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<string> mEntryForm = null;
        /// <summary>
        /// Cached wrapper for the Signature names.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<string> mEntrySignature = null;
        /// <summary>
        /// Cached wrapper for the EF names.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<string> mEntryEF = null;

        /// <summary>
        /// Initializes a new UrTransformParametersElement.
        /// </summary>
        public UrTransformParametersElement() : base()
        {
        }
        /// <summary>
        /// Initializes a new UrTransformParametersElement.
        /// </summary>
        /// <param name="atom">The PDF atom.</param>
        /// <param name="host">The PDF indirect object containing the atom, if known.</param>
        public UrTransformParametersElement(Atom atom, IndirectObject host) : this()
        {
            // Throws ArgumentException when Assign rejects the atom for this wrapper.
            if (!Assign(atom, host)) throw new ArgumentException("atomType");
        }
        /// <summary>
        /// Initializes a new UrTransformParametersElement.
        /// </summary>
        /// <param name="obj">The PDF indirect object containing this atom.</param>
        public UrTransformParametersElement(IndirectObject obj) : this()
        {
            // Throws ArgumentException when Assign rejects the indirect object.
            if (!Assign(obj)) throw new ArgumentException("atomType");
        }
        /// <summary>
        /// Initializes a new indirect UrTransformParametersElement.
        /// </summary>
        /// <param name="relation">An atom with the desired host.</param>
        public UrTransformParametersElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
        {
            // Unlike the shading wrappers, the parameterless constructor here does not set
            // Indirect, so Default leaves the base class's setting.
            if (options == CreationOptions.Indirect) Indirect = true;
            if (options == CreationOptions.Direct) Indirect = false;
            // There is no Create override here, so the base class decides what object is made in
            // relation's Host.
            Create(relation.Host);
        }
        public override object Clone()
        {
            // The clone keeps the current Indirect setting.
            return Element.Clone(this, Indirect);
        }
        public override PDFVersion GetEntryVersion(string entry)
        {
            // A version above PDF10 from the base class is returned at once. Otherwise the name is
            // matched first by length and then by first letter, so a full string compare runs only
            // for a likely candidate.
            PDFVersion version = base.GetEntryVersion(entry);
            if (version != PDFVersion.PDF10) return version;
            // A null entry skips the switch and returns the base result of PDF10.
            if (entry != null)
            {
                switch (entry.Length)
                {
                    case 1:
                        switch (entry[0])
                        {
                            // V stays at PDF10. P, on the next line, needs PDF16.
                            case 'V': if (entry == "V") { version = PDFVersion.PDF10; break; } break;
                            case 'P': if (entry == "P") { version = PDFVersion.PDF16; break; } break;
                        }
                        break;
                    case 2:
                        // EF is the only two-letter name handled, and it needs PDF16.
                        if (entry == "EF") { version = PDFVersion.PDF16; break; }
                        break;
                    case 3:
                        // Msg needs only PDF10.
                        if (entry == "Msg") { version = PDFVersion.PDF10; break; }
                        break;
                    case 4:
                        switch (entry[0])
                        {
                            // Type needs only PDF10.
                            case 'T': if (entry == "Type") { version = PDFVersion.PDF10; break; } break;
                            case 'F': if (entry == "Form")
                                {
                                    // Form needs PDF15 on its own, and PDF16 if any element is
                                    // BarcodePlaintext or Online; for example, [/Add /Online] gives
                                    // PDF16. The inner break stops the scan at the first match.
                                    version = PDFVersion.PDF15;
                                    // Reading EntryForm here fills the cache as a side effect, and
                                    // a null array leaves the result at PDF15.
                                    IList<string> form = EntryForm;
                                    if (form != null)
                                    {
                                        int count = form.Count;
                                        for (int index = 0; index < count; ++index)
                                        {
                                            string x = form[index];
                                            if (x == "BarcodePlaintext" || x == "Online") { version = PDFVersion.PDF16; break; }
                                        }
                                    }
                                    break;
                                }
                                break;
                        }
                        break;
                    case 6:
                        if (entry == "Annots")
                        {
                            // Annots works like Form: PDF15 on its own, or PDF16 once Online or
                            // SummaryView appears. For example, [/Create /SummaryView] gives
                            // PDF16, while [/Create /Delete] stays at PDF15.
                            version = PDFVersion.PDF15;
                            // Reading EntryAnnots here fills its cache. A null array keeps PDF15.
                            IList<string> annots = EntryAnnots;
                            if (annots != null)
                            {
                                int count = annots.Count;
                                for (int index = 0; index < count; ++index)
                                {
                                    string x = annots[index];
                                    if (x == "Online" || x == "SummaryView") { version = PDFVersion.PDF16; break; }
                                }
                            }
                            break;
                        }
                        break;
                    case 8:
                        // Document needs only PDF10.
                        if (entry == "Document") { version = PDFVersion.PDF10; break; }
                        break;
                    case 9:
                        // Signature needs only PDF10. Names of any other length fall through and
                        // keep PDF10.
                        if (entry == "Signature") { version = PDFVersion.PDF10; break; }
                        break;
                }
            }
            return version;
        }
        public override void Validate(Validation validation)
        {
            try
            {
                // If Start returns false, the method returns early, and the finally block still
                // calls Finish.
                if (!validation.Start(this)) return;
                base.Validate(validation);
                // Stored so that each cached array can share this context during its scan. The
                // finally block clears it.
                ValidationContext = validation;
                validation.Start("Type");
                {
                    string type = EntryType;
                    // Type is optional: only a non-null value other than TransformParams is
                    // reported.
                    if (type != "TransformParams" && type != null) validation.ReportIncorrectEntryValue(type);
                }
                validation.Start("Document");
                {
                    IList<string> documentArray = EntryDocument;
                    if (documentArray != null)
                    {
                        int length = documentArray.Count;
                        try
                        {
                            // The array holds the context only for this loop, and the inner
                            // finally clears it even if a read throws.
                            mEntryDocument.ValidationContext = ValidationContext;
                            {
                                for (int index = 0; index < length; ++index)
                                {
                                    string document = documentArray[index];
                                    // FullSave is the only accepted name. For example, [/FullSave
                                    // /Save] reports "Save", and a null item is passed over.
                                    if (document != "FullSave" && document != null) validation.ReportIncorrectEntryValue(document);
                                }
                            }
                        }
                        finally { mEntryDocument.ValidationContext = null; }
                    }
                }
                validation.Start("Msg");
                {
                    // Msg has no value rule. It is only read, so a failed read reaches the outer
                    // catch.
                    string msg = EntryMsg;
                }
                validation.Start("V");
                {
                    string v = EntryV;
                    // V is read as a name. Any non-null value other than 1.2 is reported, for
                    // example 1.3.
                    if (v != "1.2" && v != null) validation.ReportIncorrectEntryValue(v);
                }
                validation.Start("Annots");
                {
                    IList<string> annotsArray = EntryAnnots;
                    if (annotsArray != null)
                    {
                        int length = annotsArray.Count;
                        try
                        {
                            // Context is held only while the Annots items are scanned.
                            mEntryAnnots.ValidationContext = ValidationContext;
                            {
                                for (int index = 0; index < length; ++index)
                                {
                                    string annots = annotsArray[index];
                                    if (annots != null)
                                    {
                                        // Names are grouped by length and then by first letter. An
                                        // accepted name uses continue to skip to the next item,
                                        // and every other non-null name falls through to the
                                        // report. For example, "Copy" has length 4, is not Hide,
                                        // and is reported.
                                        switch (annots.Length)
                                        {
                                            case 6:
                                                switch (annots[0])
                                                {
                                                    case 'C': if (annots == "Create") continue; break;
                                                    case 'D': if (annots == "Delete") continue; break;
                                                    case 'M': if (annots == "Modify") continue; break;
                                                    case 'I': if (annots == "Import") continue; break;
                                                    case 'E': if (annots == "Export") continue; break;
                                                    case 'O': if (annots == "Online") continue; break;
                                                }
                                                break;
                                            case 4:
                                                if (annots == "Hide") continue;
                                                break;
                                            case 11:
                                                if (annots == "SummaryView") continue;
                                                break;
                                        }
                                        // Reached only when no case matched, including names of a
                                        // length with no case at all.
                                        validation.ReportIncorrectEntryValue(annots);
                                    }
                                }
                            }
                        }
                        finally { mEntryAnnots.ValidationContext = null; }
                    }
                }
                validation.Start("Form");
                {
                    IList<string> formArray = EntryForm;
                    if (formArray != null)
                    {
                        int length = formArray.Count;
                        try
                        {
                            // Context is held only while the Form items are scanned.
                            mEntryForm.ValidationContext = ValidationContext;
                            {
                                for (int index = 0; index < length; ++index)
                                {
                                    string form = formArray[index];
                                    if (form != null)
                                    {
                                        // Every non-null Form name that the cases here do not
                                        // match is reported. Each name stands under the case of
                                        // its own length; Title under 3 never matches.
                                        switch (form.Length)
                                        {
                                            case 3:
                                                switch (form[0])
                                                {
                                                    case 'A': if (form == "Add") continue; break;
                                                    case 'T': if (form == "Title") continue; break;
                                                }
                                                break;
                                            case 6:
                                                switch (form[0])
                                                {
                                                    case 'D': if (form == "Delete") continue; break;
                                                    case 'E': if (form == "Export") continue; break;
                                                    case 'F': if (form == "FillIn") continue; break;
                                                    case 'I': if (form == "Import") continue; break;
                                                    case 'O': if (form == "Online") continue; break;
                                                }
                                                break;
                                            case 16:
                                                switch (form[0])
                                                {
                                                    // Two accepted names share length 16, so the first
                                                    // letter picks which one is compared.
                                                    case 'B': if (form == "BarcodePlaintext") continue; break;
                                                    case 'S': if (form == "SubmitStandalone") continue; break;
                                                }
                                                break;
                                            case 13:
                                                // SubmitDisplay is the only accepted 13-letter name.
                                                if (form == "SubmitDisplay") continue;
                                                break;
                                        }
                                        // For example, "Sign" has length 4, matches no case, and
                                        // is reported here.
                                        validation.ReportIncorrectEntryValue(form);
                                    }
                                }
                            }
                        }
                        finally { mEntryForm.ValidationContext = null; }
                    }
                }
                validation.Start("Signature");
                {
                    IList<string> signature = EntrySignature;
                    if (signature != null)
                    {
                        int length = signature.Count;
                        try
                        {
                            // Context is held only while the Signature items are scanned.
                            mEntrySignature.ValidationContext = ValidationContext;
                            {
                                for (int index = 0; index < length; ++index)
                                {
                                    string signatureItem = signature[index];
                                    // Modify is the only accepted Signature name. For example,
                                    // [/Modify /Add] reports "Add".
                                    if (signatureItem != "Modify" && signatureItem != null) validation.ReportIncorrectEntryValue(signatureItem);
                                }
                            }
                        }
                        finally { mEntrySignature.ValidationContext = null; }
                    }
                }
                validation.Start("EF");
                {
                    IList<string> ef = EntryEF;
                    if (ef != null)
                    {
                        int length = ef.Count;
                        try
                        {
                            // Context is held only while the EF items are scanned.
                            mEntryEF.ValidationContext = ValidationContext;
                            {
                                for (int index = 0; index < length; ++index)
                                {
                                    string efitem = ef[index];
                                    // EmbedFiles is the only accepted EF name. Null items are
                                    // passed over.
                                    if (efitem != "EmbedFiles" && efitem != null) validation.ReportIncorrectEntryValue(efitem);
                                }
                            }
                        }
                        finally { mEntryEF.ValidationContext = null; }
                    }
                }
                validation.Start("P");
                {
                    // P has no value rule here. Reading it lets a failed read be reported through
                    // the outer catch.
                    bool? p = EntryP;
                }
            }
            catch (Exception e) { validation.ReportException(this, e); }
            finally { ValidationContext = null; validation.Finish(this); }
        }
        /// <summary>
        /// The getter caches the Document wrapper. The setter writes the list and keeps the
        /// returned wrapper, so the cache matches the dictionary.
        /// </summary>
        public IList<string> EntryDocument { get { if (mEntryDocument == null) mEntryDocument = GetAtomicArrayElement<string>("Document", false, AtomicTypes.Names); return mEntryDocument; } set { mEntryDocument = SetAtomicArrayElement<string>("Document", AtomicTypes.Names, mEntryDocument, value); } }
        /// <summary>
        /// Msg is read as a string, unlike V on the next line, which is read as a name.
        /// </summary>
        public string EntryMsg { get { return GetString("Msg"); } set { SetString("Msg", value); } }
        public string EntryV { get { return GetName("V"); } set { SetName("V", value); } }
        /// <summary>
        /// Cached in the same way as EntryDocument. A set here also changes what GetEntryVersion
        /// returns for Annots.
        /// </summary>
        public IList<string> EntryAnnots { get { if (mEntryAnnots == null) mEntryAnnots = GetAtomicArrayElement<string>("Annots", false, AtomicTypes.Names); return mEntryAnnots; } set { mEntryAnnots = SetAtomicArrayElement<string>("Annots", AtomicTypes.Names, mEntryAnnots, value); } }
        /// <summary>
        /// Cached in the same way as EntryDocument. A set here also changes what GetEntryVersion
        /// returns for Form.
        /// </summary>
        public IList<string> EntryForm { get { if (mEntryForm == null) mEntryForm = GetAtomicArrayElement<string>("Form", false, AtomicTypes.Names); return mEntryForm; } set { mEntryForm = SetAtomicArrayElement<string>("Form", AtomicTypes.Names, mEntryForm, value); } }
        /// <summary>
        /// Cached wrapper for the Signature names, built on first read and replaced on set.
        /// </summary>
        public IList<string> EntrySignature { get { if (mEntrySignature == null) mEntrySignature = GetAtomicArrayElement<string>("Signature", false, AtomicTypes.Names); return mEntrySignature; } set { mEntrySignature = SetAtomicArrayElement<string>("Signature", AtomicTypes.Names, mEntrySignature, value); } }
        /// <summary>
        /// Cached wrapper for the EF names, built on first read and replaced on set.
        /// </summary>
        public IList<string> EntryEF { get { if (mEntryEF == null) mEntryEF = GetAtomicArrayElement<string>("EF", false, AtomicTypes.Names); return mEntryEF; } set { mEntryEF = SetAtomicArrayElement<string>("EF", AtomicTypes.Names, mEntryEF, value); } }
        /// <summary>
        /// P is a nullable boolean, and null means the entry is absent.
        /// </summary>
        public bool? EntryP { get { return GetBool("P"); } set { SetBool("P", value); } }
        public override void ClearCache()
        {
            // Dropping all five wrappers makes the next reads rebuild them from the dictionary.
            // This also affects GetEntryVersion, which reads Annots and Form through them.
            base.ClearCache();
            mEntryDocument = null;
            mEntryAnnots = null;
            mEntryForm = null;
            mEntrySignature = null;
            mEntryEF = null;
        }
    }
}
#pragma warning restore 1591
