using System;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;
namespace WebAlvetor.ABCpdf14.Elements
{
    /// <summary>
    /// Wraps one page label dictionary; all four entries it knows are reported as needing PDF 1.0.
    /// </summary>
    public class PageLabelElement : Element
    {
        public PageLabelElement() : base()
        {
        }
        public PageLabelElement(Atom atom, IndirectObject host) : this()
        {
            if (!this.Assign(atom, host)) throw new ArgumentException(am.bkh(-420744256));
        }
        public PageLabelElement(IndirectObject obj) : this() { if (!this.Assign(obj)) throw new ArgumentException(am.bkh(-420744436)); }
        /// <summary>
        /// Only Indirect and Direct force the placement; other options leave the base setting.
        /// </summary>
        public PageLabelElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
        {
            if (options == CreationOptions.Indirect) this.Indirect = true;
            if (options == CreationOptions.Direct) this.Indirect = false;
            this.Create(relation.Host);
        }
        /// <summary>
        /// Rejects any atom that is not a dictionary after the base assignment.
        /// </summary>
        public override Boolean Assign(Atom atom, IndirectObject host) { return base.Assign(atom, host) && this.Atom is DictAtom; }
        public override Object Clone() { return Clone(this, Indirect); }
        /// <summary>
        /// Base versions take precedence; unknown names fall through as Unknown.
        /// </summary>
        public override PDFVersion GetEntryVersion(String entry)
        {
            PDFVersion result = base.GetEntryVersion(entry); if (result != PDFVersion.Unknown) return result;
            if (entry == am.bkh(-420760090)) { result = PDFVersion.PDF10; }
            else if (entry == am.bkh(-420750033)) { result = PDFVersion.PDF10; }
            else if (entry == am.bkh(-420773322)) { result = PDFVersion.PDF10; }
            else if (entry == am.bkh(-420783863)) { result = PDFVersion.PDF10; }
            return result;
        }
        public override void Validate(Validation validation)
        {
            try
            {
                if (!validation.Start(this)) return;
                base.Validate(validation);
                ValidationContext = validation;
                validation.Start(am.bkh(-420760090));
                var entrytype = EntryType;
                // Type may be absent, but if present it must equal the one allowed name or it is
                // reported.
                if (entrytype != am.bkh(-420794253) && entrytype != null)
                    validation.ReportIncorrectEntryValue(entrytype);
                validation.Start(am.bkh(-420750033));
                var entrys = EntryS;
                // S must be one of five allowed style names or absent; null is accepted, so a
                // label may have no numeric part.
                if (entrys != am.bkh(-420743909)
                    && entrys != am.bkh(-420750981)
                    && entrys != am.bkh(-420783866)
                    && entrys != am.bkh(-420750951)
                    && entrys != am.bkh(-420783746)
                    && entrys != null)
                    validation.ReportIncorrectEntryValue(entrys);
                validation.Start(am.bkh(-420773322));
                // P and St are read only so reading failures are caught; their values are not
                // range-checked here.
                var entryp = EntryP;
                validation.Start(am.bkh(-420783863));
                var entryst = EntrySt;
            }
            catch (Exception ex) { validation.ReportException(this, ex); }
            finally { ValidationContext = null; validation.Finish(this); }
        }
        //  /Type
        ///<summary>The name Type, which is optional but if present must have the value PageLabel for a page label dictionary. </summary>
        public String EntryType { get { return GetName(am.bkh(-420760090)); } set { SetName(am.bkh(-420760090), value); } }
        //  /S
        ///<summary>The numbering style that shall be used for the numeric portion of each page label. </summary>
        public String EntryS { get { return GetName(am.bkh(-420750033)); } set { SetName(am.bkh(-420750033), value); } }
        //  /P
        ///<summary>A text string that shall be used as a prefix for each page label's numeric portion. </summary>
        public String EntryP { get { return GetString(am.bkh(-420773322)); } set { SetString(am.bkh(-420773322), value); } }
        //  /St
        ///<summary>The value of the numeric portion for the first page label's range's first page. Subsequent pages will be numbered sequentially from this value. </summary>
        public Nullable<Int32> EntrySt { get { return GetNum(am.bkh(-420783863)); } set { SetNum(am.bkh(-420783863), value); } }
        /// <summary>
        /// No entries are cached here, so only the base cache is cleared.
        /// </summary>
        public override void ClearCache()
        {
            base.ClearCache();
        }
    }
}
