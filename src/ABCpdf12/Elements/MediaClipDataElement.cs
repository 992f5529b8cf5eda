/*
 * Wraps a PDF media clip dictionary whose content comes from EntryD, adding cached typed wrappers
 * for EntryD, EntryP, EntryAlt, EntryPL, EntryMH and EntryBE to what MediaClipElement provides. On
 * first read each accessor builds its wrapper from DictAtom and stores it in a protected field.
 * Later reads reuse that wrapper until ClearCache sets the fields back to null. Validate walks the
 * entries in a fixed order, calling validation.Start for each entry before checking its value or
 * validating the child element. GetRequiredEntries and GetEntryVersion add this class's keys to
 * those the base reports.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;

namespace WebAlvetor.ABCpdf12.Elements {
   public class MediaClipDataElement : MediaClipElement {
      public MediaClipDataElement() : base () { }
      /// <summary>
      /// Throws ArgumentException when Assign rejects the atom. This class does not override
      /// Assign, so MediaClipElement.Assign is used, and it turns down any atom that is not a
      /// DictAtom.
      /// </summary>
      public MediaClipDataElement(Atom atom, IndirectObject host) : this() { if (!Assign(atom, host)) throw new ArgumentException(am.bkh(-420744256)); }
      /// <summary>
      /// Wraps an existing indirect object and throws ArgumentException when Assign(obj) returns
      /// false.
      /// </summary>
      public MediaClipDataElement(IndirectObject obj) : this() { if (!Assign(obj)) throw new ArgumentException(am.bkh(-420744436)); }
      /// <summary>
      /// relation is only used for its Host, so it must not be null. Indirect is set only for the
      /// Indirect and Direct options, so Default leaves it as the base constructor set it.
      /// </summary>
      public MediaClipDataElement(Element relation, CreationOptions options = CreationOptions.Default) : this() { if (options == CreationOptions.Indirect) { Indirect = true; } if (options == CreationOptions.Direct) { Indirect = false; } Create(relation.Host); }
      /// <summary>
      /// Passes the current Indirect flag to the generic Clone helper, so the copy is typed as
      /// MediaClipDataElement.
      /// </summary>
      public override object Clone() { return Clone<MediaClipDataElement>(this, Indirect); }


      /*
       * Protected
       */
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      protected Element mEntryD;
      /// <summary>
      /// The m-prefixed fields cache the wrappers built by the matching Entry accessors. A null
      /// field means the entry has not been read yet, and ClearCache nulls all six so the next read
      /// rebuilds them.
      /// </summary>
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      protected MediaPermissionsElement mEntryP;
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      protected AtomicArrayElement<string> mEntryAlt;
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      protected MediaPlayersElement mEntryPL;
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      protected Element mEntryMH;
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      protected Element mEntryBE;


      /*
       * Internal
       */
      internal override void GetRequiredEntries(List<string> entries) {
         // Keeps the base's required keys, so a data clip needs the EntryS key as well as the key
         // that EntryD reads.
         base.GetRequiredEntries(entries);
         entries.AddRange(new String[] { am.bkh(-420750033), am.bkh(-420743909) });
      }
      public override PDFVersion GetEntryVersion(string entry) {
         // The base's answer wins whenever it is not PDFVersion.None. Every key listed below,
         // including the EntryType and EntryS keys, maps to PDFVersion.PDF10, and any other key
         // returns None.
         PDFVersion version = base.GetEntryVersion(entry);
         if (version != PDFVersion.None) return version;
         if (entry == am.bkh(-420760090)) return PDFVersion.PDF10;
         if (entry == am.bkh(-420750033)) return PDFVersion.PDF10;
         if (entry == am.bkh(-420743909)) return PDFVersion.PDF10;
         if (entry == am.bkh(-420798058)) return PDFVersion.PDF10;
         if (entry == am.bkh(-420773322)) return PDFVersion.PDF10;
         if (entry == am.bkh(-420797955)) return PDFVersion.PDF10;
         if (entry == am.bkh(-420798065)) return PDFVersion.PDF10;
         if (entry == am.bkh(-420798076)) return PDFVersion.PDF10;
         if (entry == am.bkh(-420745700)) return PDFVersion.PDF10;
         return version;
      }
      public override void Validate(Validation validation) {
         try {
            // When Start returns false the method returns at once, but the finally block still
            // resets ValidationContext and calls Finish.
            if (!validation.Start(this)) return;
            base.Validate(validation);
            // ValidationContext stays set while the entries are read. It is reset to null in
            // finally even when an exception is passed to ReportException.
            ValidationContext = validation;
            validation.Start(am.bkh(-420760090));
            String type = EntryType;
            // A missing EntryType is allowed, but any value other than the single expected name is
            // reported as incorrect.
            if (type != null && type != am.bkh(-420797973)) validation.ReportIncorrectEntryValue(type);
            validation.Start(am.bkh(-420750033));
            String subtype = EntryS;
            // EntryS is required, and only one subtype name passes here. MediaClipElement.Validate
            // accepts that name and one other.
            if (subtype == null) validation.ReportMissingRequiredEntry();
            if (subtype != null && subtype != am.bkh(-420793576)) validation.ReportIncorrectEntryValue(subtype);
            validation.Start(am.bkh(-420743909));
            // Reading EntryD builds a FileSpecificationElement or FormXObjectElement wrapper, and
            // that child is validated under the same validation.
            Element data = EntryD;
            if (data != null) data.Validate(validation);
            validation.Start(am.bkh(-420798058));
            String contentType = EntryCT;
            validation.Start(am.bkh(-420773322));
            MediaPermissionsElement permissions = EntryP;
            if (permissions != null) permissions.Validate(validation);
            validation.Start(am.bkh(-420797955));
            IList<string> alternates = EntryAlt;
            if (alternates != null) {
               int count = alternates.Count;
               try {
                  // The alternates wrapper gets ValidationContext only while its strings are read.
                  // The finally block clears it again even if reading throws.
                  mEntryAlt.ValidationContext = ValidationContext;
                  for (int index = 0; index < count; ++index) {
                     String alternate = alternates[index];
                  } // for
               }
               finally { mEntryAlt.ValidationContext = null; }
            }
            validation.Start(am.bkh(-420798065));
            MediaPlayersElement players = EntryPL;
            if (players != null) players.Validate(validation);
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
      public Element EntryD {
         get {
            if (mEntryD == null) {
               // The raw entry is resolved through Host, so an indirect reference is followed
               // before its type is tested. If the result is null, mEntryD stays null and the
               // lookup runs again on the next read.
               Atom item = DictAtom[am.bkh(-420743909)];
               Atom atom = Host.Resolve(item);
               if (atom != null) {
                  // A dictionary that lacks the key tested here is wrapped as a file specification
                  // through FileSpecificationFactory. Anything else becomes a FormXObjectElement:
                  // a dictionary that has that key, or an atom that is not a dictionary.
                  if (atom is DictAtom && ((DictAtom)atom)[am.bkh(-420805511)] == null)
                     mEntryD = GetElement<FileSpecificationElement>(am.bkh(-420743909), true, ElementFactories.FileSpecificationFactory);
                  else
                     mEntryD = GetElement<FormXObjectElement>(am.bkh(-420743909), true, null);
               } // if
            } // if
            return mEntryD;
         }
         set {
            // The setter picks the wrapper from the runtime type of value.
            // FileSpecificationElement and FormXObjectElement keep their own type, any other
            // element goes through AutodetectFactory, and null calls SetElement with false and no
            // value.
            if (value is FileSpecificationElement)
               mEntryD = SetElement<FileSpecificationElement>(am.bkh(-420743909), true, ElementFactories.FileSpecificationFactory, value as FileSpecificationElement);
            else if (value is FormXObjectElement)
               mEntryD = SetElement<FormXObjectElement>(am.bkh(-420743909), true, null, value as FormXObjectElement);
            else if (value != null)
               mEntryD = SetElement<Element>(am.bkh(-420743909), true, ElementFactories.AutodetectFactory, value);
            else
               mEntryD = SetElement<Element>(am.bkh(-420743909), false, null, null);
         }
      }
      public string EntryCT {
         get { return GetString(am.bkh(-420798058)); } 
         set { SetString(am.bkh(-420798058), value); }
      }
      public MediaPermissionsElement EntryP {
         get {
            // EntryP, EntryPL, EntryMH and EntryBE follow one pattern: read once with GetElement,
            // then cached. A missing entry leaves the field null, so the lookup repeats on each
            // read.
            if (mEntryP == null) mEntryP = GetElement<MediaPermissionsElement>(am.bkh(-420773322), false, null);
            return mEntryP;
         }
         set { mEntryP = SetElement<MediaPermissionsElement>(am.bkh(-420773322), false, null, value); }
      }
      public IList<string> EntryAlt {
         get {
            // EntryAlt is wrapped as an array of string atoms.
            if (mEntryAlt == null) mEntryAlt = GetAtomicArrayElement<string>(am.bkh(-420797955), false, AtomicTypes.Strings);
            return mEntryAlt;
         }
         // The setter hands the current cached wrapper to SetAtomicArrayElement together with the
         // new list, and keeps whatever wrapper comes back.
         set { mEntryAlt = SetAtomicArrayElement<string>(am.bkh(-420797955), AtomicTypes.Strings, mEntryAlt, value); }
      }
      public MediaPlayersElement EntryPL {
         get {
            if (mEntryPL == null) mEntryPL = GetElement<MediaPlayersElement>(am.bkh(-420798065), false, null);
            return mEntryPL;
         }
         set { mEntryPL = SetElement<MediaPlayersElement>(am.bkh(-420798065), false, null, value); }
      }
      public Element EntryMH {
         get {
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
         // The base clears its own state first. Nulling all six fields then makes every accessor
         // rebuild its wrapper from DictAtom on its next read.
         base.ClearCache();
         this.mEntryD = null;
         this.mEntryP = null;
         this.mEntryAlt = null;
         this.mEntryPL = null;
         this.mEntryMH = null;
         this.mEntryBE = null;
      }
   }
}
