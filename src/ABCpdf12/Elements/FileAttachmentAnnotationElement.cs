/*
 * Typed access, on top of MarkupAnnotationElement, to an annotation dictionary that adds a file
 * specification (EntryFS), a name (EntryName) and an IT name (EntryIT). An instance either wraps
 * an existing atom or indirect object, throwing ArgumentException when Assign rejects it, or
 * creates a new object in another element's host. EntryFS builds its wrapper on first read and
 * keeps it in mEntryFS until ClearCache drops it. Validate runs the base checks first, then walks
 * these entries in a fixed order, reporting each problem against the entry last passed to
 * validation.Start.
 */
namespace WebAlvetor.ABCpdf12.Elements
{
    using System;
    using System.Collections.Generic;
    using WebAlvetor.ABCpdf12;
    using WebAlvetor.ABCpdf12.Atoms;
    using WebAlvetor.ABCpdf12.Delegates;
    using WebAlvetor.ABCpdf12.Internal;
    using WebAlvetor.ABCpdf12.Interpretation;
    using WebAlvetor.ABCpdf12.Objects;
    
    public class FileAttachmentAnnotationElement : MarkupAnnotationElement
    {
        public FileAttachmentAnnotationElement() : base()
        {
            // New instances default to indirect; only the relation constructor's options can
            // change this.
            Indirect = true;
        }

        public FileAttachmentAnnotationElement(Atom atom, IndirectObject host) : this()
        {
            if (!Assign(atom,host)) throw new ArgumentException(am.bkh(-420744256));
        }

        public FileAttachmentAnnotationElement(IndirectObject obj) : this()
        {
            if (!Assign(obj)) throw new ArgumentException(am.bkh(-420744436));
        }

        public FileAttachmentAnnotationElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
        {
            // CreationOptions.Default matches neither test, so the indirect default stands;
            // Indirect is settled before Create is called with relation.Host.
            if (options == CreationOptions.Indirect){Indirect=true;} if (options == CreationOptions.Direct){Indirect=false;};
            Create(relation.Host);
        }

        public override object Clone()
        {
            return Element.Clone<FileAttachmentAnnotationElement>(this, Indirect);
        }

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected FileSpecificationElement mEntryFS;
        
        internal override void GetRequiredEntries(List<string> entries)
        {
            base.GetRequiredEntries(entries);
            // Adds the entry whose value Validate checks through EntrySubtype and the entry read
            // by EntryFS, so that Validate reports either one as missing when it is absent.
            entries.AddRange(new string[] { am.bkh(-420772616), am.bkh(-420792509) });
        }

        public override PDFVersion GetEntryVersion(string entry)
        {
            var baseVersion = base.GetEntryVersion(entry);
            // A version the base class knows wins. Only entries it leaves Unknown reach this
            // table, where the EntryIT entry maps to PDF16 and the other three to PDF10.
            if (baseVersion != PDFVersion.Unknown) return baseVersion;
            return
                (entry == am.bkh(-420772616)) ? PDFVersion.PDF10 :
                (entry == am.bkh(-420792509)) ? PDFVersion.PDF10 :
                (entry == am.bkh(-420805212)) ? PDFVersion.PDF10 :
                (entry == am.bkh(-420746532)) ? PDFVersion.PDF16 :
                    PDFVersion.Unknown;
        }
        
        public override void Validate(Validation validation)
        {
            try
            {
                // When Start(this) returns false the checks are skipped, but the finally block
                // still runs, so Finish and the ValidationContext reset happen on every exit.
                if (!validation.Start(this)) return;
                base.Validate(validation);
                ValidationContext = validation;
                validation.Start(am.bkh(-420772616));
                string entrySubtype=EntrySubtype;
                if (entrySubtype == null) validation.ReportMissingRequiredEntry();
                // The null test keeps an absent subtype from being reported twice: it is reported
                // as missing only, not also as an incorrect value.
                if (entrySubtype != am.bkh(-420793390) && entrySubtype != null) validation.ReportIncorrectEntryValue(entrySubtype);
                validation.Start(am.bkh(-420792509));
                var entryFS=EntryFS;
                if (entryFS == null) validation.ReportMissingRequiredEntry();
                if (entryFS != null) entryFS.Validate(validation);
                validation.Start(am.bkh(-420805212));
                // EntryName and EntryIT are read with no further rule; an exception thrown while
                // reading is caught below and reported against this element, ending the checks.
                var entryName=EntryName;
                validation.Start(am.bkh(-420746532));
                var entryIT=EntryIT;
            }
            catch (Exception ex)
            {
                validation.ReportException(this, ex);
                return;
            }
            finally
            {
                ValidationContext = null;
                validation.Finish(this);
            }
        }

        public FileSpecificationElement EntryFS
        {
            get
            {
                if (mEntryFS == null) mEntryFS = GetElement<FileSpecificationElement>(am.bkh(-420792509), false, ElementFactories.FileSpecificationFactory);
                return mEntryFS;
            }
            set
            {
                mEntryFS = SetElement<FileSpecificationElement>(am.bkh(-420792509), false, ElementFactories.FileSpecificationFactory, value);
            }
        }
        public string EntryName
        {
            get
            {
                return GetName(am.bkh(-420805212));
            }
            set
            {
                SetName(am.bkh(-420805212), value);
            }
        }
        public override string EntryIT
        {
            get
            {
                return GetName(am.bkh(-420746532));
            }
            set
            {
                SetName(am.bkh(-420746532), value);
            }
        }

        public override void ClearCache()
        {
            base.ClearCache();
            mEntryFS = null;
        }
        
    }
}
