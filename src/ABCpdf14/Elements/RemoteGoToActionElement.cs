using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Xml.XPath;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Elements
{
    /// <summary>
    /// Represents a PDF go-to action that refers to a destination in a remote PDF file.
    /// </summary>
    public class RemoteGoToActionElement : ActionElement
    {
        #region Private Element Specific Members

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected FileSpecificationElement mEntryF;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected Element mEntryD; // Name or String or DestinationElement 
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected DestinationElement mEntrySD;

        #endregion

        /// <summary>
        /// Constructor
        /// </summary>
        public RemoteGoToActionElement() : base()
        {
        }

        /// <summary>
        /// Initialises a new instance of this class.
        /// </summary>
        /// <param name="atom">The base Atom.</param>
        /// <param name="host">The host object.</param>
        public RemoteGoToActionElement(Atom atom, IndirectObject host) : this()
        {
            if (!Assign(atom, host)) 
                throw new ArgumentException(MyCore.X("Element<NullAtomOrHost>"));
        }
        
        /// <summary>
        /// Initialises a new instance of this class. The indirect representation is used if the specified object is already defined as indirect.
        /// <seealso cref="ActionElement.ActionElement(IndirectObject)"/>
        /// </summary>
        /// <param name="obj">The indirect object.</param>
        public RemoteGoToActionElement(IndirectObject obj) : this()
        {
            // A failed assignment throws, so every constructed action wraps an assigned atom.
            if (!Assign(obj)) 
                throw new ArgumentException(MyCore.X("Element<NullAtomOrHost>"));
        }
        
        /// <summary>
        /// Initialises a new Element using the specified host object.
        /// </summary>
        /// <param name="relation">An object from which to derive the Doc and Context of the new element.</param>
        /// <param name="options">Options controling whether the Atom is created directly or indirectly within the PDF tree.</param>
        public RemoteGoToActionElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
        {
            // Default leaves Indirect as the base constructor set it.
            if (options == CreationOptions.Indirect) Indirect = true;
            if (options == CreationOptions.Direct) Indirect = false;
            Create(relation.Host);
        }

        public override object Clone()
        {
            // The clone keeps this element's direct or indirect form.
            return Clone<RemoteGoToActionElement>(this, Indirect);
        }
 
        /// <summary>
        /// Returns a list of required entry names not currently present in this Element.
        /// </summary>
        /// <param name="entries"></param>
        internal override void GetRequiredEntries(List<string> entries)
        {
            base.GetRequiredEntries(entries);
            // D is listed as required without regard to SD.
            entries.AddRange(new string[]{("S"), ("F"), ("D")});
        }
  
        /// <summary>
        /// Gets the minimum required PDF version for use of the specified dictionary entry.
        /// <seealso cref="Element.GetEntryVersion"/>
        /// </summary>
        /// <param name="entry">The name of the entry for which to obtain the version.</param>
        /// <returns>The PDFVersion of the entry, or PDFVersion.Unknown if the entry is not defined by the PDF specification.</returns>
        public override PDFVersion GetEntryVersion(string entry)
        {
            // The base class answers first for common action entries, and only unknown names fall
            // through to the checks below.
            PDFVersion version = base.GetEntryVersion(entry);
            if (version != PDFVersion.Unknown) return version;
            if (entry == ("S")) return PDFVersion.PDF10;
            if (entry == ("F")) return PDFVersion.PDF10;
            if (entry == ("D")) return PDFVersion.PDF10;
            if (entry == ("NewWindow")) return PDFVersion.PDF12;
            // SD needs PDF 2.0, so writing it raises the document's required version.
            if (entry == ("SD")) return PDFVersion.PDF20;
            return PDFVersion.Unknown;
        }
      
        public override void Validate(Validation validation)
        {
            try
            {
                if (!validation.Start(this))
                    return;

                base.Validate(validation);
                ValidationContext = validation; // recurse in the correct context

                // S must be exactly GoToR for this action type.
                validation.Start(("S"));
                string cVal = EntryS;
                if (cVal == null)
                    validation.ReportMissingRequiredEntry();
                // A null value fails this test but is caught by the inner check, so a missing S is
                // reported once, as missing, not also as incorrect.
                if (cVal != ("GoToR"))
                    if (cVal != null)
                        validation.ReportIncorrectEntryValue(cVal);

                validation.Start(("F"));
                FileSpecificationElement oVal = EntryF;
                if (oVal == null)
                    validation.ReportMissingRequiredEntry();
                // F is validated only when present. Its absence has already been reported above.
                if (oVal != null)
                    oVal.Validate(validation);

                validation.Start(("D"));
                Element eVal = EntryD;
                if (eVal != null && eVal.Atom is NameAtom)
                {
                    string val = ((NameAtom)eVal.Atom).Text;
                }
                if (eVal != null && eVal.Atom is StringAtom)
                {
                    string val = ((StringAtom)eVal.Atom).Text;
                }
                // D is validated whichever of its forms it takes.
                if (eVal != null)
                    eVal.Validate(validation);
                validation.Start(("NewWindow"));
                System.Nullable<bool> bVal = EntryNewWindow;
                validation.Start(("SD"));
                DestinationElement dVal = EntrySD;
                if (dVal != null)
                    dVal.Validate(validation);
            }
            catch (Exception e)
            {
                validation.ReportException(this, e);
            }
            finally
            {
                ValidationContext = null;
                validation.Finish(this);
            }
        }

        #region Element Specific members
        /// <summary>
        /// (Required) A file specification identifying the destination file.
        /// </summary>
        public FileSpecificationElement EntryF
        {
            get
            {
                if (mEntryF == null) mEntryF = GetElement<FileSpecificationElement>(("F"), false, ElementFactories.FileSpecificationFactory);
                return mEntryF;
            }
            set
            {
                mEntryF = SetElement(("F"), false,  ElementFactories.FileSpecificationFactory, value);
            }
        }
        /// <summary>
        /// (Required if SD is absent; otherwise, optional.) The destination to be displayed within the target 
        /// document. It shall be one of the following:
        /// <para>• An explicit destination array identifying a page within the target document.</para>
        /// <para>• A name object that shall be defined in the Dests name tree in the target document’s catalog.</para>
        /// <para>• A string that shall be defined in the legacy Dests dictionary in the target document’s catalog.</para>
        /// </summary>
        public Element EntryD
        {
            get
            {
                if (mEntryD == null)
                {
                    // Keeps the unresolved atom a so that an indirect reference is preserved in
                    // the wrapper, while deref is used only to decide its type.
                    Atom a = DictAtom[("D")];
                    Atom deref = Host.Resolve(a);
                    // An absent entry leaves mEntryD null, so the lookup is repeated on every get
                    // until D is present.
                    if (deref != null)
                    {
                        // Names and strings are wrapped as plain Element objects. Any other
                        // resolved value is handed to the autodetect factory as a
                        // DestinationElement.
                        if (deref is NameAtom)
                            mEntryD = new Element(a, Host);
                        else if (deref is StringAtom)
                            mEntryD = new Element(a, Host);
                        else
                            mEntryD = GetElement<DestinationElement>(("D"), false, ElementFactories.AutodetectFactory);
                    }
                }
                return mEntryD;
            }
            set
            {
                // A name or string keeps its plain form, a DestinationElement is stored as one,
                // and any other element is still written through the autodetect factory.
                if (value != null && value.Atom is NameAtom)
                    mEntryD = SetElement(("D"), false, ElementFactories.AutodetectFactory, value);
                else if (value != null && value.Atom is StringAtom)
                    mEntryD = SetElement(("D"), false, ElementFactories.AutodetectFactory, value);
                else if (value as DestinationElement != null)
                    mEntryD = SetElement(("D"), false, ElementFactories.AutodetectFactory, value as DestinationElement);
                else if (value != null)
                    mEntryD = SetElement(("D"), false, ElementFactories.AutodetectFactory, value);
                else
                    mEntryD = SetElement<Element>(("D"), false, null, null);
            }
        }
        /// <summary>
        /// (Optional; PDF 1.2) A flag indicating whether to open the destination document in a new window. If true 
        /// the document shall open in a new window. If false, the document shall replace the current document in the same window.
        /// </summary>
        public System.Nullable<bool> EntryNewWindow
        {
            get
            {
                return GetBool(("NewWindow"));
            }
            set
            {
                SetBool(("NewWindow"), value);
            }
        }
        /// <summary>
        /// (Optional; PDF 2.0) An array defining a destination in the target document to which the conforming 
        /// reader shall jump. This entry, if present, overrides any destination specified by D, except when D names 
        /// a page that does not exist (in which case D takes precedence over SD).
        /// </summary>
        public DestinationElement EntrySD
        {
            get
            {
                // No factory is passed, so SD is read directly as a DestinationElement.
                if (mEntrySD == null) mEntrySD = GetElement<DestinationElement>(("SD"), false, null);
                return mEntrySD;
            }
            set
            {
                // Assigning null goes through the same call, with the same factory argument.
                mEntrySD = SetElement(("SD"), false, null, value);
            }
        }
        #endregion

        public override void ClearCache()
        {
            base.ClearCache();
            mEntryF = null;
            // Clearing mEntryD as well means a D entry that changed type is re-classified on the
            // next read.
            mEntryD = null;
            mEntrySD = null;
        }
    }
}
