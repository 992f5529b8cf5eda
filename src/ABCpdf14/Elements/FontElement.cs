/*
 * Wraps a PDF font dictionary at its most general level, modelling only the Type entry, which must
 * be present and equal to Font. Constructors bind to an existing dictionary or create one,
 * GetEntryVersion defers to the base before adding Type, and Validate reports through a Validation
 * object it holds only for the length of the call.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf14.Objects;
using WebAlvetor.ABCpdf14.Atoms;

namespace WebAlvetor.ABCpdf14.Elements
{
    public class FontElement : Element
    {
        //--- constructors -----------------------
        public FontElement()
        {
            // Fonts are indirect by default; CreationOptions.Direct in the relation constructor
            // overrides this.
            Indirect = true;
        }
        public FontElement(Atom atom, IndirectObject host)
            : this()
        {
            if (!Assign(atom, host))
                throw new ArgumentException(T._("invalid atom type given"));
        }
        public FontElement(IndirectObject obj)
            : this()
        {
            if (!Assign(obj))
                throw new ArgumentException(T._("invalid type given"));
        }
        public FontElement(Element relation, CreationOptions options = CreationOptions.Default)
            : this()
        {
            if (options == CreationOptions.Indirect)
                Indirect = true;
            if (options == CreationOptions.Direct)
                Indirect = false;

            Create(relation.Host);
        }

        //--- assign -----------------------
        public override bool Assign(Atom atom, IndirectObject host)
        {
            // Returns false for any non-dictionary atom, which makes the atom constructor throw.
            return base.Assign(atom, host) && this.Atom is DictAtom;
        }
        public override object Clone()
        {
            return Element.Clone<FontElement>(this, this.Indirect);
        }
        internal override void GetRequiredEntries(List<string> entries)
        {
            base.GetRequiredEntries(entries);
            // Type is the only key added to the base's required list.
            entries.AddRange(new string[] 
            {
                Names.Type,
            });
        }

        //--- version -----------------------
        public override PDFVersion GetEntryVersion(string entry)
        {
            var result = base.GetEntryVersion(entry);
            if (result != 0)
                return result;

            switch (entry)
            {
                case Names.Type: result = PDFVersion.PDF10; break;
            }

            return result;
        }

        //--- validaion -----------------------
        public override void Validate(Validation validation)
        {
            try
            {
                if (!validation.Start(this))
                    return;
                base.Validate(validation);

                ValidationContext = validation;

                validation.Start(Names.Type);
                var val = this.EntryType;
                if (val == null)
                    validation.ReportMissingRequiredEntry();
                // A missing Type is reported only once. Any other present name, for example
                // FontDescriptor, is reported as incorrect.
                if (val == Names.Font || val == null)
                { }
                else
                    validation.ReportIncorrectEntryValue(val);
            }
            catch (Exception exception)
            {
                validation.ReportException(this, exception);
            }
            finally
            {
                // Cleared in finally, so it is also reset after an early return or a caught
                // exception.
                ValidationContext = null;
                validation.Finish(this);
            }
        }

        //--- properties -----------------------
        public string EntryType
        {
            get { return GetName(Names.Type); }
            set { SetName(Names.Type, value); }
        }

        //--- clear cache -----------------------
        public override void ClearCache()
        {
            // No object-valued entries are cached in this class, so only the base cache needs
            // clearing.
            base.ClearCache();
        }
    }
}
