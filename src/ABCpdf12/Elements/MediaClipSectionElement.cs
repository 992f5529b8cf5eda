/*
 * Wraps a media clip dictionary that selects a section of another clip, which EntryD references;
 * EntryAlt, EntryMH and EntryBE sit alongside it. The accessors cache their wrappers in protected
 * fields until ClearCache nulls them. Validate narrows EntryS to the section subtype and requires
 * EntryD. If EntryD is another section, it is validated recursively as one. Otherwise the same raw
 * entry is rewrapped as a MediaClipDataElement and validated that way.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;

namespace WebAlvetor.ABCpdf12.Elements {
   public class MediaClipSectionElement : MediaClipElement {
      public MediaClipSectionElement() : base() { }
      /// <summary>
      /// Throws ArgumentException when the inherited MediaClipElement.Assign rejects the atom, for
      /// example any atom that is not a dictionary.
      /// </summary>
      public MediaClipSectionElement(Atom atom, IndirectObject host) : this() { if (!Assign(atom, host)) throw new ArgumentException(am.bkh(-420744256)); }
      public MediaClipSectionElement(IndirectObject obj) : this() { if (!Assign(obj)) throw new ArgumentException(am.bkh(-420744436)); }
      /// <summary>
      /// relation supplies only the host. Indirect changes only for the Indirect and Direct
      /// options.
      /// </summary>
      public MediaClipSectionElement(Element relation, CreationOptions options = CreationOptions.Default) : this() { if (options == CreationOptions.Indirect) { Indirect = true; } if (options == CreationOptions.Direct) { Indirect = false; } Create(relation.Host); }
      public override object Clone() { return Clone<MediaClipSectionElement>(this, Indirect); }


      /*
       * Protected
       */
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      protected MediaClipSectionElement mEntryD;
      /// <summary>
      /// Cached wrappers for the Entry accessors. Each stays null until its first read, and
      /// ClearCache resets all four.
      /// </summary>
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      protected AtomicArrayElement<string> mEntryAlt;
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      protected Element mEntryMH;
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      protected Element mEntryBE;


      /*
       * Internal
       */
      internal override void GetRequiredEntries(List<string> entries) {
         base.GetRequiredEntries(entries);
         // A section needs the EntryS key from the base plus the key that EntryD reads.
         entries.AddRange(new String[] { am.bkh(-420750033), am.bkh(-420743909) });
      }
      public override PDFVersion GetEntryVersion(string entry) {
         PDFVersion version = base.GetEntryVersion(entry);
         // Only keys the base leaves at PDFVersion.None reach these checks. Each of them maps to
         // PDF10, and any other key returns None.
         if (version != PDFVersion.None) return version;
         if (entry == am.bkh(-420760090)) return PDFVersion.PDF10;
         if (entry == am.bkh(-420750033)) return PDFVersion.PDF10;
         if (entry == am.bkh(-420743909)) return PDFVersion.PDF10;
         if (entry == am.bkh(-420797955)) return PDFVersion.PDF10;
         if (entry == am.bkh(-420798076)) return PDFVersion.PDF10;
         if (entry == am.bkh(-420745700)) return PDFVersion.PDF10;
         return version;
      }
      public override void Validate(Validation validation) {
         try {
            if (!validation.Start(this)) return;
            base.Validate(validation);
            ValidationContext = validation;
            validation.Start(am.bkh(-420760090));
            String type = EntryType;
            if (type != null && type != am.bkh(-420797973)) validation.ReportIncorrectEntryValue(type);
            validation.Start(am.bkh(-420750033));
            String subtype = EntryS;
            if (subtype == null) validation.ReportMissingRequiredEntry();
            // Only the second of the base's two subtype names passes here, so a dictionary
            // carrying the data clip subtype is reported as incorrect.
            if (subtype != null && subtype != am.bkh(-420793578)) validation.ReportIncorrectEntryValue(subtype);
            validation.Start(am.bkh(-420743909));
            MediaClipSectionElement data = EntryD;
            // A required entry, so a missing entry is reported.
            if (data == null) validation.ReportMissingRequiredEntry();
            // Validates a nested section recursively, and a data clip as a data clip; Start on that
            // element decides whether it is validated again.
            if (data != null && data.EntryS == am.bkh(-420793578)) data.Validate(validation);
            else if (data != null) Element.FromAtom<MediaClipDataElement>(null, DictAtom[am.bkh(-420743909)], Host, null)?.Validate(validation);
            validation.Start(am.bkh(-420797955));
            IList<string> alternates = EntryAlt;
            if (alternates != null) {
               int count = alternates.Count;
               try {
                  // The alternates wrapper borrows ValidationContext only while its strings are
                  // read, and finally drops it again.
                  mEntryAlt.ValidationContext = ValidationContext;
                  for (int index = 0; index < count; ++index) {
                     String alternate = alternates[index];
                  } // for
               }
               finally { mEntryAlt.ValidationContext = null; }
            }
            validation.Start(am.bkh(-420798076));
            Element mustHonor = EntryMH;
            if (mustHonor != null) mustHonor.Validate(validation);
            validation.Start(am.bkh(-420745700));
            Element bestEffort = EntryBE;
            if (bestEffort != null) bestEffort.Validate(validation);
         }
         catch (Exception ex) { validation.ReportException(this, ex); }
         finally { ValidationContext = null; validation.Finish(this); }
      }


      /* 
       * Public Entry accessors
       */
      public MediaClipSectionElement EntryD {
         get {
            // The entry is requested as a MediaClipSectionElement without any check of its
            // subtype. A missing entry keeps mEntryD null, so the lookup runs again on the next
            // read.
            if (mEntryD == null) mEntryD = GetElement<MediaClipSectionElement>(am.bkh(-420743909), false, null);
            return mEntryD;
         }
         set { mEntryD = SetElement<MediaClipSectionElement>(am.bkh(-420743909), false, null, value); }
      }
      public IList<string> EntryAlt {
         get {
            // Wrapped as an array of string atoms.
            if (mEntryAlt == null) mEntryAlt = GetAtomicArrayElement<string>(am.bkh(-420797955), false, AtomicTypes.Strings);
            return mEntryAlt;
         }
         // The setter hands the current cached wrapper to SetAtomicArrayElement along with the new
         // list.
         set { mEntryAlt = SetAtomicArrayElement<string>(am.bkh(-420797955), AtomicTypes.Strings, mEntryAlt, value); }
      }
      public Element EntryMH {
         get {
            // EntryMH and EntryBE are plain Element wrappers, read once and cached like EntryD.
            if (mEntryMH == null) mEntryMH = GetElement<Element>(am.bkh(-420798076), false, null);
            return mEntryMH;
         }
         set { mEntryMH = SetElement<Element>(am.bkh(-420798076), false, null, value); }
      }
      public Element EntryBE {
         get {
            if (mEntryBE == null) mEntryBE = GetElement<Element>(am.bkh(-420745700), false, null);
            return mEntryBE;
         }
         set { mEntryBE = SetElement<Element>(am.bkh(-420745700), false, null, value); }
      }


      public override void ClearCache() {
         // Nulling all four fields makes each accessor rebuild its wrapper from the dictionary on
         // its next read.
         base.ClearCache();
         this.mEntryD = null;
         this.mEntryAlt = null;
         this.mEntryMH = null;
         this.mEntryBE = null;
      }
   }
}
