using System;
using WebAlvetor.ABCpdf12.Objects;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Handlers;
using WebAlvetor.ABCpdf12.Internal;
using WebAlvetor.ABCpdf12.Handlers.Names;

namespace WebAlvetor.ABCpdf12.Elements
{
    /// <summary>
    /// Represents the document information dictionary.
    /// </summary>
    public class DocumentInformationElement : Element
    {
        /// <summary>
        /// Initializes a new instance of the DocumentInformationElement
        /// class.
        /// </summary>
        public DocumentInformationElement()
            : base()
        {    
            // The information dictionary is indirect by default; the relation constructor can
            // still force it direct.
            Indirect = true;
            // Entries outside the standard set are accepted, because the information dictionary
            // may hold custom metadata keys.
            AnyEntryOK = true;
        }
        
        /// <summary>
        /// Initializes a new instance of the DocumentInformationElement 
        /// class in the context of a host object.
        /// </summary>
        /// <param name="atom">
        /// The basic PDF object, referenced by this element.
        /// </param>
        /// <param name="host">
        /// The host object, containing the referenced atom.
        /// </param>
        public DocumentInformationElement(Atom atom, IndirectObject host)
            : this()
        {
            // A failed Assign, including a non-dictionary atom, throws instead of leaving the
            // element unbound.
            if (!Assign(atom, host))
            {
                throw new ArgumentException(String.Format(Element.InvalidConstructorArgumentsFormat, host, atom));
            }
        }
        /// <summary>
        /// Initializes a new instance of the DocumentInformationElement class in 
        /// the context of a host object.
        /// </summary>
        /// <param name="obj">
        /// The host object, containing the referenced atom.
        /// </param>
        public DocumentInformationElement(IndirectObject obj)
            : this()
        {
            if (!Assign(obj))
            {
                throw new ArgumentException(String.Format(Element.InvalidConstructorArgumentsFormat, this, "DocumentInformationElement"));
            }
        }
        /// <summary>
        /// Initializes a new instance of the DocumentInformationElement class in 
        /// the context of a host element.
        /// </summary>
        /// <param name="relation">
        /// The host element relative to which the new element is created.
        /// </param>
        /// <param name="options">
        /// Specifies whether an indirect or direct element should be used. The
        /// default allows ABCpdf to decide.
        /// </param>
        public DocumentInformationElement(Element relation, CreationOptions options = CreationOptions.Default)
            : this()
        {
            // Only explicit Indirect or Direct choices override the indirect default set in the
            // parameterless constructor.
            if (options == CreationOptions.Indirect)
            {
                Indirect = true;
            }
            if (options == CreationOptions.Direct)
            {
                Indirect = false;
            }
            // Create runs after the Indirect flag is settled.
            Create(relation.Host);
        }
        /// <summary>
        /// Assigns an atom and host object to this element.
        /// </summary>
        /// <param name="atom">
        /// The atom to assign.
        /// </param>
        /// <param name="host">
        /// The host object.
        /// </param>
        /// <returns>
        /// Returns true if the assignment succeeded and the atom is a dictionary.
        /// </returns>
        public override bool Assign(Atom atom, IndirectObject host)
        {
            // The base assignment runs first; the dictionary test then rejects any other atom
            // kind.
            return base.Assign(atom, host) && this.Atom is DictAtom;
        }
        /// <summary>
        /// Creates a memberwise copy of this object.
        /// </summary>
        /// <returns>
        /// Returns a copy of this element.
        /// </returns>
        public override object Clone()
        {
            return Element.Clone(this, Indirect);
        }
        /// <summary>
        /// The PDF version with which the specified entry was introduced.
        /// </summary>
        /// <param name="entry">
        /// The entry name.
        /// </param>
        /// <returns>
        /// Returns the PDF version.
        /// </returns>
        public override PDFVersion GetEntryVersion(string entry)
        {
            // The base class answers first; only entries it reports as Unknown fall through to the
            // names below.
            PDFVersion entryVersion = base.GetEntryVersion(entry);
            if (entryVersion != PDFVersion.Unknown)
            {
                return entryVersion;
            }
            // Most entries carry PDF20Deprecated joined with their first version by bitwise OR, so
            // both facts are kept in one value; CreationDate and ModDate carry only their first
            // version.
            switch (entry)
            {
                case DocumentInformationNames.Title:
                    entryVersion = PDFVersion.PDF11 | PDFVersion.PDF20Deprecated;
                    break;
                case DocumentInformationNames.Author:
                    entryVersion = PDFVersion.PDF10 | PDFVersion.PDF20Deprecated;
                    break;
                case DocumentInformationNames.Subject:
                    entryVersion = PDFVersion.PDF11 | PDFVersion.PDF20Deprecated;
                    break;
                case DocumentInformationNames.Keywords:
                    entryVersion = PDFVersion.PDF11 | PDFVersion.PDF20Deprecated;
                    break;
                case DocumentInformationNames.Creator:
                    entryVersion = PDFVersion.PDF10 | PDFVersion.PDF20Deprecated;
                    break;
                case DocumentInformationNames.Producer:
                    entryVersion = PDFVersion.PDF10 | PDFVersion.PDF20Deprecated;
                    break;
                case DocumentInformationNames.CreationDate:
                    entryVersion = PDFVersion.PDF10;
                    break;
                case DocumentInformationNames.ModDate:
                    entryVersion = PDFVersion.PDF11;
                    break;
                case DocumentInformationNames.Trapped:
                    entryVersion = PDFVersion.PDF13 | PDFVersion.PDF20Deprecated;
                    break;
            }
            // Custom entries not listed stay Unknown, which AnyEntryOK allows.
            return entryVersion;
        }
        /// <summary>
        /// Validates the element for PDF/X conformance.
        /// </summary>
        /// <param name="validation">
        /// The context and state of the current validation.
        /// </param>
        public override void Validate(Validation validation)
        {
            try
            {
                // Start returns false when this element should not be validated again; Finish in
                // the finally block still runs.
                if (!validation.Start(this))
                {
                    return;
                }
                base.Validate(validation);
                ValidationContext = validation;
                // The text and date entries are only read, with no value test; reading them within
                // their Start calls means a read failure surfaces under that entry.
                validation.Start(DocumentInformationNames.Title);
                string tmp0 = EntryTitle;
                validation.Start(DocumentInformationNames.Author);
                string tmp1 = EntryAuthor;
                validation.Start(DocumentInformationNames.Subject);
                string tmp2 = EntrySubject;
                validation.Start(DocumentInformationNames.Keywords);
                string tmp3 = EntryKeywords;
                validation.Start(DocumentInformationNames.Creator);
                string tmp4 = EntryCreator;
                validation.Start(DocumentInformationNames.Producer);
                string tmp5 = EntryProducer;
                validation.Start(DocumentInformationNames.CreationDate);
                string tmp6 = EntryCreationDate;
                validation.Start(DocumentInformationNames.ModDate);
                string tmp7 = EntryModDate;
                validation.Start(DocumentInformationNames.Trapped);
                string tmp8 = EntryTrapped;
                // Trapped must be one of the three names True, False or Unknown when present; a
                // missing entry passes.
                if (!(tmp8 == DocumentInformationNames.True || tmp8 == DocumentInformationNames.False || tmp8 == DocumentInformationNames.Unknown || tmp8 == null))
                {
                    validation.ReportIncorrectEntryValue(tmp8);
                }
            }
            catch (Exception exception)
            {
                // Any exception while reading entries is reported as a validation finding instead
                // of escaping to the caller.
                validation.ReportException(this, exception);
            }
            finally
            {
                // Cleared before Finish so no later validation sees a stale context, even after an
                // exception.
                ValidationContext = null;
                validation.Finish(this);
            }
        }
        /// <summary>
        /// (Optional) The document's title.
        /// </summary>
        public string EntryTitle
        {
            get
            {
                return GetString(DocumentInformationNames.Title);
            }
            set
            {
                SetString(DocumentInformationNames.Title, value);
            }
        }
        /// <summary>
        /// (Optional) The name of the person who created the document.
        /// </summary>
        public string EntryAuthor
        {
            get
            {
                return GetString(DocumentInformationNames.Author);
            }
            set
            {
                SetString(DocumentInformationNames.Author, value);
            }
        }
        /// <summary>
        /// (Optional) The subject of the document.
        /// </summary>
        public string EntrySubject
        {
            get
            {
                return GetString(DocumentInformationNames.Subject);
            }
            set
            {
                SetString(DocumentInformationNames.Subject, value);
            }
        }
        /// <summary>
        /// (Optional) Keywords associated with the document.
        /// </summary>
        public string EntryKeywords
        {
            get
            {
                return GetString(DocumentInformationNames.Keywords);
            }
            set
            {
                SetString(DocumentInformationNames.Keywords, value);
            }
        }
        /// <summary>
        /// (Optional) If the document was converted to PDF from 
        /// another format, the name of the application that created 
        /// the original document.
        /// </summary>
        public string EntryCreator
        {
            get
            {
                return GetString(DocumentInformationNames.Creator);
            }
            set
            {
                SetString(DocumentInformationNames.Creator, value);
            }
        }
        /// <summary>
        /// (Optional) If the document was converted to PDF from another 
        /// format, the name of the application (for example, Acrobat Distiller) 
        /// that converted it to PDF.
        /// </summary>
        public string EntryProducer
        {
            get
            {
                return GetString(DocumentInformationNames.Producer);
            }
            set
            {
                SetString(DocumentInformationNames.Producer, value);
            }
        }
        /// <summary>
        /// (Optional) The date and time the document was created, 
        /// in human-readable form.
        /// </summary>
        public string EntryCreationDate
        {
            get
            {
                return GetString(DocumentInformationNames.CreationDate);
            }
            set
            {
                SetString(DocumentInformationNames.CreationDate, value);
            }
        }
        /// <summary>
        /// (Optional; PDF 1.1) The date and time the document was most recently 
        /// modified, in human-readable form.
        /// </summary>
        public string EntryModDate
        {
            get
            {
                return GetString(DocumentInformationNames.ModDate);
            }
            set
            {
                SetString(DocumentInformationNames.ModDate, value);
            }
        }
        /// <summary>
        /// (Optional; PDF 1.3) A name object indicatingwhether the document has been modified to include trapping 
        /// information whose value shall be True, False, or Unknown.
        /// </summary>
        public string EntryTrapped
        {
            get
            {
                // Trapped is a name, not a string, so it is read and written with the name
                // accessors unlike the other entries here.
                return GetName(DocumentInformationNames.Trapped);
            }
            set
            {
                SetName(DocumentInformationNames.Trapped, value);
            }
        }
        /// <summary>
        /// Clears the internal cache of all directly owned elements.
        /// </summary>
        public override void ClearCache()
        {
            // Every entry here is a plain value with no cached element, so only the base cache
            // needs clearing.
            base.ClearCache();
        }
    }
}
