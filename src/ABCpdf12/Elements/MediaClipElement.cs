/*
 * Base wrapper for media clip dictionaries. It holds the entries shared by data and section clips:
 * EntryType and EntryS as names, and EntryN as a string. Assign rejects anything but a DictAtom,
 * GetRequiredEntries adds the EntryS key, and GetEntryVersion maps the three keys to
 * PDFVersion.PDF10 when the base has no answer. Validate reports a wrong EntryType, a missing
 * EntryS, or an EntryS outside the two accepted names. Both derived clip classes call it first and
 * then narrow the accepted subtype.
 */
using System;
using System.Collections.Generic;

using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;

namespace WebAlvetor.ABCpdf12.Elements {
   public class MediaClipElement : Element {
      public MediaClipElement() { }
      public MediaClipElement(Atom atom, IndirectObject host) : this() { if (!Assign(atom, host)) throw new ArgumentException(am.bkh(-420744256)); }
      public MediaClipElement(IndirectObject obj) : this() { if (!Assign(obj)) throw new ArgumentException(am.bkh(-420744436)); }
      public MediaClipElement(Element relation, CreationOptions options = CreationOptions.Default) : this() { if (options == CreationOptions.Indirect) { Indirect = true; } if (options == CreationOptions.Direct) { Indirect = false; } Create(relation.Host); }
      /// <summary>
      /// Succeeds only if the base accepts the atom and that atom is a DictAtom. Every derived clip
      /// class inherits this check.
      /// </summary>
      public override bool Assign(Atom atom, IndirectObject host) { return base.Assign(atom, host) && Atom is DictAtom; }
      public override object Clone() { return Clone<MediaClipElement>(this, Indirect); }


      /*
       * Internal
       */
      internal override void GetRequiredEntries(List<string> entries) {
         base.GetRequiredEntries(entries);
         entries.AddRange(new String[] { am.bkh(-420750033) });
      }
      public override PDFVersion GetEntryVersion(string entry) {
         PDFVersion version = base.GetEntryVersion(entry);
         if (version != PDFVersion.None) return version;
         if (entry == am.bkh(-420760090)) return PDFVersion.PDF10;
         if (entry == am.bkh(-420750033)) return PDFVersion.PDF10;
         if (entry == am.bkh(-420743424)) return PDFVersion.PDF10;
         return version;
      }
      public override void Validate(Validation validation) {
         try {
            // Returning here still runs the finally, so Finish is called and ValidationContext is
            // reset on every path.
            if (!validation.Start(this)) return;
            base.Validate(validation);
            ValidationContext = validation;
            validation.Start(am.bkh(-420760090));
            String type = EntryType;
            if (type != null && type != am.bkh(-420797973)) validation.ReportIncorrectEntryValue(type);
            validation.Start(am.bkh(-420750033));
            String subtype = EntryS;
            if (subtype == null) validation.ReportMissingRequiredEntry();
            // Two subtype names pass here. MediaClipDataElement accepts only the first and
            // MediaClipSectionElement only the second.
            if (subtype != null && subtype != am.bkh(-420793576) && subtype != am.bkh(-420793578)) validation.ReportIncorrectEntryValue(subtype);
            validation.Start(am.bkh(-420743424));
            String name = EntryN;
         }
         catch (Exception ex) { validation.ReportException(this, ex); }
         finally { ValidationContext = null; validation.Finish(this); }
      }
      public String EntryType {
         // EntryType and EntryS are read and written as names, and EntryN as a string. All three
         // go straight to the dictionary with no cached wrapper, so ClearCache has nothing of its
         // own to reset.
         get { return GetName(am.bkh(-420760090)); } 
         set { SetName(am.bkh(-420760090), value); }
      }
      public String EntryS {
         get { return GetName(am.bkh(-420750033)); } 
         set { SetName(am.bkh(-420750033), value); }
      }
      public String EntryN {
         get { return GetString(am.bkh(-420743424)); } 
         set { SetString(am.bkh(-420743424), value); }
      }
      public override void ClearCache() {
         base.ClearCache();
      }
   }
}
