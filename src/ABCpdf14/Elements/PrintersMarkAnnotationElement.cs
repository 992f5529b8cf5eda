/*
 * Models a PDF annotation whose Subtype names a printer's mark, adding an optional MN name entry.
 * Validate requires Subtype to equal Value.PrinterMark and reads MN without checking its value.
 * GetEntryVersion gives both entries PDF 1.0 when the base class does not know them. No entry is
 * cached, so ClearCache only defers to the base.
 */
using System;
using System.Resources;
using System.Collections.Generic;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf14.Operations;

namespace WebAlvetor.ABCpdf14.Elements {
   public class PrintersMarkAnnotationElement: AnnotationElement {
      public PrintersMarkAnnotationElement() {
         Indirect = true;
      }

      public PrintersMarkAnnotationElement(Atom atom, IndirectObject host): this() {
         if (!Assign(atom, host)) throw new ArgumentException(StringResources.AssignFailed);
      }

      public PrintersMarkAnnotationElement(IndirectObject obj) : this() {
         if (!Assign(obj)) throw new ArgumentException(StringResources.AssignFailed);
      }

      /// <summary>
      /// CreationOptions.Default keeps the indirect setting from the parameterless constructor,
      /// which is true.
      /// </summary>
      public PrintersMarkAnnotationElement(Element relation, CreationOptions options = CreationOptions.Default): this() {
         if (options == CreationOptions.Indirect) Indirect = true;
         if (options == CreationOptions.Direct) Indirect = false;
         Create(relation.Host);
      }

      public override object Clone() {
         return Clone<PrintersMarkAnnotationElement>(this, Indirect);
      }

      internal override void GetRequiredEntries(List<string> entries) {
         base.GetRequiredEntries(entries);
         // Subtype is added after the base class's required entries.
         entries.AddRange(new string[] { Name.Subtype });
      }
      public override PDFVersion GetEntryVersion(string entry) {
         PDFVersion base_version = base.GetEntryVersion(entry);
         if (base_version != PDFVersion.Unknown) return base_version;
         switch (entry) {
         case Name.Subtype: return PDFVersion.PDF10;
         case Name.MN: return PDFVersion.PDF10;
         }
         // Unknown here means neither the base class nor this class recognises the entry.
         return PDFVersion.Unknown;
      }
      public override void Validate(Validation validation) {
         try {
            // A false Start returns at once, yet the finally block still calls Finish.
            if (!validation.Start(this)) return;
            base.Validate(validation);
            ValidationContext = validation;
            validation.Start(Name.Subtype);
            string entry_subtype = EntrySubtype;
            // A missing Subtype and a wrong one are reported separately, and the second check
            // skips null, so one value never triggers both reports.
            if (entry_subtype == null) { validation.ReportMissingRequiredEntry(); }
            if (entry_subtype != Value.PrinterMark && entry_subtype != null) { validation.ReportIncorrectEntryValue(entry_subtype); }
            // Reading MN inside the try means any exception while reading it goes to
            // ReportException instead of escaping Validate.
            validation.Start(Name.MN); string entry_mn = EntryMN;
         } catch (Exception exception) { validation.ReportException(this, exception); } finally { ValidationContext = null;validation.Finish(this); }
      }
      #region Entries
      /// <summary>
      /// (Optional) A name representing a registered printer’s mark type, as described in Adobe Technical 
      /// Note #5660: Registered Printer Marks.
      /// </summary>
      public string EntryMN {
         get { return GetName(Name.MN); }
         set { SetName(Name.MN, value); }
      } // EntryMN
      #endregion

      public override void ClearCache() {
         base.ClearCache();
      }
   }
}
