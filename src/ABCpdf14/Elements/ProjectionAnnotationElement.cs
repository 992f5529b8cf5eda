/*
 * Models a PDF markup annotation whose Subtype names a projection, with its own handling of the IT
 * intent entry. Validate requires Subtype to equal Value.Projection and reads IT without checking
 * its value. When the base class does not know them, GetEntryVersion dates Subtype to PDF 1.7
 * extension level 3 and IT to PDF 1.6. New instances are indirect unless CreationOptions.Direct is
 * passed.
 */
using System;
using System.Resources;
using System.Collections.Generic;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf14.Operations;

namespace WebAlvetor.ABCpdf14.Elements {
   public class ProjectionAnnotationElement: MarkupAnnotationElement {
      public ProjectionAnnotationElement() {
         Indirect = true;
      }

      public ProjectionAnnotationElement(Atom atom, IndirectObject host): this() {
         if (!Assign(atom, host)) throw new ArgumentException(StringResources.AssignFailed);
      }

      public ProjectionAnnotationElement(IndirectObject obj) : this() {
         if (!Assign(obj)) throw new ArgumentException(StringResources.AssignFailed);
      }

      /// <summary>
      /// The annotation is created against relation.Host, so a null relation throws
      /// NullReferenceException before anything is created.
      /// </summary>
      public ProjectionAnnotationElement(Element relation, CreationOptions options = CreationOptions.Default): this() {
         if (options == CreationOptions.Indirect) Indirect = true;
         if (options == CreationOptions.Direct) Indirect = false;
         Create(relation.Host);
      }

      public override object Clone() {
         // The current Indirect value is passed along with the instance being cloned.
         return Clone<ProjectionAnnotationElement>(this, Indirect);
      }

      internal override void GetRequiredEntries(List<string> entries) {
         base.GetRequiredEntries(entries);
         entries.AddRange(new string[] { Name.Subtype });
      }
      public override PDFVersion GetEntryVersion(string entry) {
         PDFVersion base_version = base.GetEntryVersion(entry);
         if (base_version != PDFVersion.Unknown) return base_version;
         switch (entry) {
         case Name.Subtype: return PDFVersion.PDF17Extension3;
         // IT reaches this case only when base.GetEntryVersion returns Unknown for it.
         case Name.IT: return PDFVersion.PDF16;
         }
         return PDFVersion.Unknown;
      }
      public override void Validate(Validation validation) {
         try {
            // Returning here still runs the finally block, so ValidationContext is cleared and
            // Finish is called.
            if (!validation.Start(this)) return;
            base.Validate(validation);
            ValidationContext = validation;
            validation.Start(Name.Subtype);
            string entry_subtype = EntrySubtype;
            if (entry_subtype == null) { validation.ReportMissingRequiredEntry(); }
            // Null is skipped because the check above has already reported it as a missing
            // required entry.
            if (entry_subtype != Value.Projection && entry_subtype != null) { validation.ReportIncorrectEntryValue(entry_subtype); }
            validation.Start(Name.IT); string entry_it = EntryIT;
         } catch (Exception exception) { validation.ReportException(this, exception); } finally { ValidationContext = null;validation.Finish(this); }
      }
      #region Entries
      /// <summary>
      /// (Optional; PDF 1.6) A name describing the intent of the markup annotation.
      /// See Table 179 for intent values and their meanings.
      /// </summary>
      public override string EntryIT {
         // Overrides the base EntryIT and reads and writes IT as a name with no cached field, so
         // ClearCache has nothing extra to reset.
         get { return GetName(Name.IT); }
         set { SetName(Name.IT, value); }
      } // EntryIT
      #endregion

      public override void ClearCache() {
         base.ClearCache();
      }
   }
}
