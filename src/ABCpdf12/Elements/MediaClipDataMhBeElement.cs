/*
 * Wraps a PDF dictionary for media clip data that holds one string entry, EntryBU. Assign accepts
 * only DictAtom atoms, so the constructors that assign an existing atom throw ArgumentException
 * for anything else. GetEntryVersion reports PDFVersion.PDF10 for that key when the base has no
 * answer. Validate reads EntryBU between Start and Finish while ValidationContext is set.
 */
using System;

using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;

namespace WebAlvetor.ABCpdf12.Elements {
   public class MediaClipDataMhBeElement : Element {
      public MediaClipDataMhBeElement() { }
      public MediaClipDataMhBeElement(Atom atom, IndirectObject host) : this() { if (!Assign(atom, host)) throw new ArgumentException(am.bkh(-420744256)); }
      public MediaClipDataMhBeElement(IndirectObject obj) : this() { if (!Assign(obj)) throw new ArgumentException(am.bkh(-420744436)); }
      public MediaClipDataMhBeElement(Element relation, CreationOptions options = CreationOptions.Default) : this() { if (options == CreationOptions.Indirect) { Indirect = true; } if (options == CreationOptions.Direct) { Indirect = false; } Create(relation.Host); }
      public override bool Assign(Atom atom, IndirectObject host) {
         // Both must hold: the base must accept the atom, and the Atom it then holds must be a
         // DictAtom. A false result makes the throwing constructors fail.
         return base.Assign(atom, host) && Atom is DictAtom;
      }
      public override object Clone() { return Clone<MediaClipDataMhBeElement>(this, Indirect); }
      public override PDFVersion GetEntryVersion(string entry) {
         PDFVersion version = base.GetEntryVersion(entry);
         if (version != PDFVersion.None) return version;
         // This line assigns rather than returns, so an unknown key falls through with the base's
         // PDFVersion.None.
         if (entry == am.bkh(-420797989)) version = PDFVersion.PDF10;
         return version;
      }
      public override void Validate(Validation validation) {
         try {
            // When Start returns false, finally still resets ValidationContext and calls Finish.
            // Any exception goes to ReportException instead of propagating.
            if (!validation.Start(this)) return;
            base.Validate(validation);
            ValidationContext = validation;
            validation.Start(am.bkh(-420797989));
            String baseUrl = EntryBU;
         }
         catch (Exception ex) { validation.ReportException(this, ex); }
         finally { ValidationContext = null; validation.Finish(this); }
      }
      public String EntryBU {
         get { return GetString(am.bkh(-420797989)); } 
         set { SetString(am.bkh(-420797989), value); }
      }
      public override void ClearCache() {
         base.ClearCache();
      }
   }
}
