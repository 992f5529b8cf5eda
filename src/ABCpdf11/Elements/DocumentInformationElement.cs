/*
 * Models a dictionary of document metadata made of eight text entries read with GetString and one
 * name entry, EntryTrapped, read with GetName. Instances start as indirect with AnyEntryOK set.
 * GetEntryVersion maps each key to a version and adds PDF20Deprecated to all of them except
 * EntryCreationDate and EntryModDate. Validate reads every entry in turn but checks only the
 * Trapped value, comparing it against three allowed names.
 */
using System;

using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;
using WebAlvetor.ABCpdf11.Operations;

namespace WebAlvetor.ABCpdf11.Elements
{
    public class DocumentInformationElement : Element
    {
        /// <summary>
        /// Indirect defaults to true here; the relation constructor runs after this one, so
        /// CreationOptions.Direct can still switch it off.
        /// </summary>
        public DocumentInformationElement()
        {
            Indirect = true;
            // Every other constructor chains to this one, so AnyEntryOK is set on every instance.
            AnyEntryOK = true;
        }

        public DocumentInformationElement(Atom atom, IndirectObject host) : this()
        {
            if (!Assign(atom, host)) throw new ArgumentException(am.bkh(-420744256));
        }

        public DocumentInformationElement(IndirectObject obj) : this()
        {
            if (!Assign(obj)) throw new ArgumentException(am.bkh(-420744436));
        }

        public DocumentInformationElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
        { if (options == CreationOptions.Indirect) Indirect = true; if (options == CreationOptions.Direct) Indirect = false; Create(relation.Host); }

        /// <summary>
        /// Succeeds only when the base assignment succeeds and the bound Atom is a DictAtom; the
        /// constructors that call it throw ArgumentException otherwise.
        /// </summary>
        public override bool Assign(Atom atom, IndirectObject host)
        {
            return base.Assign(atom, host) && Atom as DictAtom != null;
        }

        public override object Clone()
        {
            return Clone(this, Indirect);
        }

        #region Entries

        #region Get/Set

        /// <summary>
        /// Text entries have no cached field: each get and set goes straight to GetString or
        /// SetString, so ClearCache has nothing of its own to reset.
        /// </summary>
        public string EntryTitle
        {
            get { return GetString(am.bkh(-420791237)); }
            set { SetString(am.bkh(-420791237), value); }
        }

        public string EntryAuthor
        {
            get { return GetString(am.bkh(-420791241)); }
            set { SetString(am.bkh(-420791241), value); }
        }

        public string EntrySubject
        {
            get { return GetString(am.bkh(-420745583)); }
            set { SetString(am.bkh(-420745583), value); }
        }

        public string EntryKeywords
        {
            get { return GetString(am.bkh(-420791284)); }
            set { SetString(am.bkh(-420791284), value); }
        }

        public string EntryCreator
        {
            get { return GetString(am.bkh(-420791264)); }
            set { SetString(am.bkh(-420791264), value); }
        }

        public string EntryProducer
        {
            get { return GetString(am.bkh(-420791169)); }
            set { SetString(am.bkh(-420791169), value); }
        }

        public string EntryCreationDate
        {
            get { return GetString(am.bkh(-420745354)); }
            set { SetString(am.bkh(-420745354), value); }
        }

        public string EntryModDate
        {
            get { return GetString(am.bkh(-420745468)); }
            set { SetString(am.bkh(-420745468), value); }
        }

        public string EntryTrapped
        {
            get { return GetName(am.bkh(-420791278)); }
            set { SetName(am.bkh(-420791278), value); }
        }
        #endregion


        #endregion

        #region GetEntryVersion(add new to the end)

        /// <summary>
        /// Versions combine with bitwise OR, so an entry can carry both a version and
        /// PDF20Deprecated; for example the EntryTitle key yields PDF11 together with
        /// PDF20Deprecated, while the EntryCreationDate key yields PDF10 alone.
        /// </summary>
        public override PDFVersion GetEntryVersion(string entry)
        {
            var version = base.GetEntryVersion(entry);
            // A non-Default base result overrides every mapping below.
            if (version != PDFVersion.Default) return version;
            if (entry == am.bkh(-420791237)) return PDFVersion.PDF11 | PDFVersion.PDF20Deprecated;
            if (entry == am.bkh(-420791241)) return PDFVersion.PDF10 | PDFVersion.PDF20Deprecated;
            if (entry == am.bkh(-420745583)) return PDFVersion.PDF11 | PDFVersion.PDF20Deprecated;
            if (entry == am.bkh(-420791284)) return PDFVersion.PDF11 | PDFVersion.PDF20Deprecated;
            if (entry == am.bkh(-420791264)) return PDFVersion.PDF10 | PDFVersion.PDF20Deprecated;
            if (entry == am.bkh(-420791169)) return PDFVersion.PDF10 | PDFVersion.PDF20Deprecated;
            if (entry == am.bkh(-420745354)) return PDFVersion.PDF10;
            if (entry == am.bkh(-420745468)) return PDFVersion.PDF11;
            if (entry == am.bkh(-420791278)) return PDFVersion.PDF13 | PDFVersion.PDF20Deprecated;
            return version;
        }
        #endregion

        public override void Validate(WebAlvetor.ABCpdf11.Validation validation)
        {
            try
            {
                // An early return here still runs finally, so Finish is called to match Start.
                if (!validation.Start(this)) return;
                base.Validate(validation);
                ValidationContext = validation;
                #region Required

                #endregion

                #region Other

                //Title
                validation.Start(am.bkh(-420791237));
                // The eight text entries are read after their Start calls, but their values are
                // not tested; only Trapped below is compared.
                var Title = EntryTitle;

                //Author
                validation.Start(am.bkh(-420791241));
                var Author = EntryAuthor;

                //Subject
                validation.Start(am.bkh(-420745583));
                var Subject = EntrySubject;

                //Keywords
                validation.Start(am.bkh(-420791284));
                var Keywords = EntryKeywords;

                //Creator
                validation.Start(am.bkh(-420791264));
                var Creator = EntryCreator;

                //Producer
                validation.Start(am.bkh(-420791169));
                var Producer = EntryProducer;

                //CreationDate
                validation.Start(am.bkh(-420745354));
                var CreationDate = EntryCreationDate;

                //ModDate
                validation.Start(am.bkh(-420745468));
                var ModDate = EntryModDate;

                //Trapped
                validation.Start(am.bkh(-420791278));
                string Trapped = EntryTrapped;
                // Null passes; any name other than the three accepted ones is reported, and the
                // reported value is passed along with it.
                if (Trapped != am.bkh(-420791186) && Trapped != am.bkh(-420791195) && Trapped != am.bkh(-420768684) && Trapped != null) validation.ReportIncorrectEntryValue(Trapped);

                #endregion
            }
            catch (Exception ex) { validation.ReportException(this, ex); }
            finally { ValidationContext = null; validation.Finish(this); }
        }

        /// <summary>
        /// Only the base cache needs clearing, because this class keeps no per-entry fields.
        /// </summary>
        public override void ClearCache()
        {
            base.ClearCache();
        }
    }
}
