/*
 * Base wrapper for media clip dictionaries. It accepts only dictionary atoms and handles the Type,
 * S and N entries that MediaClipDataElement and MediaClipSectionElement build on. Type and S are
 * read as names and N as a string, each straight from the dictionary with no caching. Validate
 * checks that Type, if present, is the media clip value, and that S is present and is either the
 * data or the section value; subclasses call it first and then narrow S.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf13.Atoms;

namespace WebAlvetor.ABCpdf13.Elements {
    public class MediaClipElement : Element {

        public MediaClipElement()
            : base() {
        }
        public MediaClipElement(Atom atom, Objects.IndirectObject host)
            : this() {
            if (!Assign(atom, host)) {
                throw new ArgumentException(Localize.Get("Unknown"));
            }
        }
        public MediaClipElement(Objects.IndirectObject obj)
            : this() {
            if (!Assign(obj)) {
                throw new ArgumentException(Localize.Get("Unknown"));
            }
        }
        public MediaClipElement(Element relation, CreationOptions options = CreationOptions.Default)
            : this() {
            if (options == CreationOptions.Indirect) {
                Indirect = true;
            }
            if (options == CreationOptions.Direct) {
                Indirect = false;
            }
            Create(relation.Host);
        }
        /// <summary>
        /// Both conditions must hold. A non-dictionary atom makes Assign return false, which the
        /// atom-based constructors here and in subclasses that inherit this override turn into
        /// ArgumentException.
        /// </summary>
        public override bool Assign(Atom atom, Objects.IndirectObject host) {
            return base.Assign(atom, host) && (Atom is DictAtom);
        }

        public override object Clone() {
            return Element.Clone(this, Indirect);
        }
        /// <summary>
        /// S is the only required entry at this level; subclasses append their own entries after
        /// calling this.
        /// </summary>
        internal override void GetRequiredEntries(List<string> entries) {
            base.GetRequiredEntries(entries);
            entries.AddRange(new string[] { EntryNames.S });
        }
        /// <summary>
        /// Type, S and N map to PDF10 only when the base reports LATEST; any other name keeps the
        /// base's answer.
        /// </summary>
        public override PDFVersion GetEntryVersion(string entry) {
            PDFVersion version = base.GetEntryVersion(entry);
            if (version != PDFVersion.LATEST) {
                return version;
            }
            if (EntryNames.Type == entry) {
                version = PDFVersion.PDF10;
            } else if (EntryNames.S == entry) {
                version = PDFVersion.PDF10;
            } else if (EntryNames.N == entry) {
                version = PDFVersion.PDF10;
            }
            return version;
        }

        /// <summary>
        /// Values are only checked, never changed. Exceptions go to ReportException, and the
        /// finally block clears ValidationContext and calls Finish(this), so an override must set
        /// ValidationContext again after calling this.
        /// </summary>
        public override void Validate(Validation validation) {
            try {
                if (!validation.Start(this)) {
                    return;
                }
                base.Validate(validation);
                ValidationContext = validation;


                validation.Start(EntryNames.Type);
                String entryType = EntryType;
                if (EntryMediaClip != entryType && null != entryType) {
                    validation.ReportIncorrectEntryValue(entryType);
                }


                validation.Start(EntryNames.S);
                String entryS = EntryS;
                if (entryS == null) {
                    validation.ReportMissingRequiredEntry();
                }
                // For example, a data or section value passes. An absent S gives only the
                // missing-entry report, because the null test skips this check. Any other name is
                // reported as incorrect.
                if (EntryS_Data != entryS && EntryS_Section != entryS && null != entryS) {
                    validation.ReportIncorrectEntryValue(entryS);
                }


                validation.Start(EntryNames.N);
                String entryN = EntryN;
            } catch (Exception e) {
                validation.ReportException(this, e);
            } finally {
                ValidationContext = null;
                validation.Finish(this);
            }
        }

        public String EntryType {
            get {
                return GetName(EntryNames.Type);
            }
            set {
                SetName(EntryNames.Type, value);
            }
        }

        public String EntryS {
            get {
                return GetName(EntryNames.S);
            }
            set {
                SetName(EntryNames.S, value);
            }
        }

        public String EntryN {
            get {
                return GetString(EntryNames.N);
            }
            set {
                SetString(EntryNames.N, value);
            }
        }


        public override void ClearCache() {
            base.ClearCache();
        }
    }
}
