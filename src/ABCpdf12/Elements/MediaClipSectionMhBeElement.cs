/*
 * Wraps a PDF dictionary with two MediaOffsetElement entries, EntryB and EntryE. Each is built
 * through AutodetectFactory and cached in a protected field until ClearCache. Assign accepts only
 * a DictAtom, and GetEntryVersion maps both keys to PDFVersion.PDF10 when the base has no answer.
 * Validate validates whichever of the two offsets is present, EntryB first.
 */
using System;
using System.Diagnostics;

using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;

namespace WebAlvetor.ABCpdf12.Elements {
   public class MediaClipSectionMhBeElement : Element {
      public MediaClipSectionMhBeElement() { }
      public MediaClipSectionMhBeElement(Atom atom, IndirectObject host) : this() { if (!Assign(atom, host)) throw new ArgumentException(am.bkh(-420744256)); }
      public MediaClipSectionMhBeElement(IndirectObject obj) : this() { if (!Assign(obj)) throw new ArgumentException(am.bkh(-420744436)); }
      public MediaClipSectionMhBeElement(Element relation, CreationOptions options = CreationOptions.Default) : this() { if (options == CreationOptions.Indirect) { Indirect = true; } if (options == CreationOptions.Direct) { Indirect = false; } Create(relation.Host); }
      public override bool Assign(Atom atom, IndirectObject host) {
         // Returns false, which makes the throwing constructors fail, unless the base accepts the
         // atom and it is a DictAtom.
         return base.Assign(atom, host) && Atom is DictAtom;
      }
      public override object Clone() { return Clone<MediaClipSectionMhBeElement>(this, Indirect); }
      public override PDFVersion GetEntryVersion(string entry) {
         PDFVersion version = base.GetEntryVersion(entry);
         if (version != PDFVersion.None) return version;
         if (entry == am.bkh(-420754515)) return PDFVersion.PDF10;
         if (entry == am.bkh(-420743893)) return PDFVersion.PDF10;
         return version;
      }
      public override void Validate(Validation validation) {
         try {
            // When Start returns false, finally still calls Finish. Any exception from reading or
            // validating an offset goes to ReportException rather than being thrown.
            if (!validation.Start(this)) return;
            base.Validate(validation);
            ValidationContext = validation;
            validation.Start(am.bkh(-420754515));
            MediaOffsetElement begin = EntryB;
            if (begin != null) begin.Validate(validation);
            validation.Start(am.bkh(-420743893));
            MediaOffsetElement end = EntryE;
            if (end != null) end.Validate(validation);
         }
         catch (Exception ex) { validation.ReportException(this, ex); }
         finally { ValidationContext = null; validation.Finish(this); }
      }
      public MediaOffsetElement EntryB {
         get {
            // Built through AutodetectFactory rather than with a null factory as the clip classes
            // use. A missing entry keeps mEntryB null, so the next read tries again.
            if (mEntryB == null) mEntryB = GetElement<MediaOffsetElement>(am.bkh(-420754515), false, ElementFactories.AutodetectFactory);
            return mEntryB;
         }
         set { mEntryB = SetElement<MediaOffsetElement>(am.bkh(-420754515), false, ElementFactories.AutodetectFactory, value); }
      }
      public MediaOffsetElement EntryE {
         get {
            // Same caching as EntryB, but for the EntryE key.
            if (mEntryE == null) mEntryE = GetElement<MediaOffsetElement>(am.bkh(-420743893), false, ElementFactories.AutodetectFactory);
            return mEntryE;
         }
         set { mEntryE = SetElement<MediaOffsetElement>(am.bkh(-420743893), false, ElementFactories.AutodetectFactory, value); }
      }
      public override void ClearCache() {
         base.ClearCache();
         // Both offset wrappers are dropped, so the next EntryB or EntryE read rebuilds them from
         // the dictionary.
         mEntryB = null;
         mEntryE = null;
      }
      /// <summary>
      /// Cache fields for EntryB and EntryE. They are declared after the accessors that fill them,
      /// and only those accessors and ClearCache touch them here.
      /// </summary>
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      protected MediaOffsetElement mEntryB;
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      protected MediaOffsetElement mEntryE;
   }
}
