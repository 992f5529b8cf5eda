/*
 * Defines the callbacks that an element's Validate drives. Start and Finish bracket each element;
 * the other Start overloads mark the entry name or array index being checked; Seen records a
 * referenced object; and the Report methods receive each problem found. When Start(Element)
 * returns false the element's own checks are skipped, but the Validate methods shown still call
 * Finish for it.
 */
using system=global::System;
using Atoms=global::WebAlvetor.ABCpdf14.Atoms;
namespace WebAlvetor.ABCpdf14.Elements
{
    #pragma warning disable 1591
    public abstract class Validation
    {
        public abstract bool Start(Element element);
        public abstract void Start(string entry);
        public abstract void Start(int index);
        public abstract void Finish(Element element);
        public abstract void Seen(Atoms::RefAtom refAtom);
        public abstract void ReportEntryVersion(string entry,PDFVersion version);
        public abstract void ReportUnknownEntryName(string entry);
        public abstract void ReportIncorrectEntryValue(string value);
        /// <summary>
        /// Takes no arguments, so the missing entry is identified by the one last named through
        /// Start(string).
        /// </summary>
        public abstract void ReportMissingRequiredEntry();
        public abstract void ReportNotIndirectObject();
        public abstract void ReportIncorrectItemType(string expectedType,string actualType,Atoms::Atom atom);
        public abstract void ReportIncorrectNumberOfEntries(int expected,int found);
        public abstract void ReportException(Element element,system::Exception ex);
        public abstract void ReportRecursiveStructure();
        public Validation() {
        }
    }
    #pragma warning restore 1591
}
#pragma warning restore 1591
