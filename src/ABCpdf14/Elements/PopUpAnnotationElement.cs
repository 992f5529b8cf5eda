using System;
using System.Resources;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf14.Operations;

namespace WebAlvetor.ABCpdf14.Elements {
   /// <summary>
   /// Wraps a pop-up annotation dictionary. Only Subtype is required.
   /// </summary>
   public class PopUpAnnotationElement: AnnotationElement {
      public PopUpAnnotationElement() {
         Indirect = true;
      }

      public PopUpAnnotationElement(Atom atom, IndirectObject host): this() {
         if (!Assign(atom, host)) throw new ArgumentException(StringResources.AssignFailed);
      }

      public PopUpAnnotationElement(IndirectObject obj) : this() {
         if (!Assign(obj)) throw new ArgumentException(StringResources.AssignFailed);
      }

      public PopUpAnnotationElement(Element relation, CreationOptions options = CreationOptions.Default): this() {
         if (options == CreationOptions.Indirect) Indirect = true;
         if (options == CreationOptions.Direct) Indirect = false;
         Create(relation.Host);
      }

      public override object Clone() {
         return Clone<PopUpAnnotationElement>(this, Indirect);
      }

      internal override void GetRequiredEntries(List<string> entries) {
         base.GetRequiredEntries(entries);
         entries.AddRange(new string[] { Name.Subtype });
      }
      /// <summary>
      /// Parent and Open are PDF 1.0 entries. Anything the base class already knows takes
      /// precedence over them.
      /// </summary>
      public override PDFVersion GetEntryVersion(string entry) {
         PDFVersion base_version = base.GetEntryVersion(entry);
         if (base_version != PDFVersion.Unknown) return base_version;
         switch (entry) {
         case Name.Subtype: return PDFVersion.PDF10;
         case Name.Parent: return PDFVersion.PDF10;
         case Name.Open: return PDFVersion.PDF10;
         }
         return PDFVersion.Unknown;
      }
      public override void Validate(Validation validation) {
         try {
            if (!validation.Start(this)) return;
            base.Validate(validation);
            ValidationContext = validation;
            validation.Start(Name.Subtype);
            string entry_subtype = EntrySubtype;
            if (entry_subtype == null) { validation.ReportMissingRequiredEntry(); }
            // Only the name Popup is accepted. A missing entry is reported only as missing.
            if (entry_subtype != Value.Popup && entry_subtype != null) { validation.ReportIncorrectEntryValue(entry_subtype); }
            validation.Start(Name.Parent); AnnotationElement entry_parent = EntryParent;
            if (entry_parent != null) {
               // The Parent entry must be an indirect reference, so an inline dictionary is
               // reported, but it is still validated afterwards.
               if (entry_parent.Ref == null && ValidationContext != null) { ValidationContext.ReportNotIndirectObject(); }
               entry_parent.Validate(validation);
            }
            // Open is read only so that a value of the wrong type surfaces under this entry. There
            // is no value rule for it.
            validation.Start(Name.Open); bool? entry_open = EntryOpen;
         } catch (Exception exception) { validation.ReportException(this, exception); } finally { ValidationContext = null;validation.Finish(this); }
      }
      #region Entries
      /// <summary>
      /// (Optional; must be an indirect reference) The parent annotation with which this pop-up annotation shall be associated.
      /// This entry shall not be present if the P entry is present in the pop-up 
      /// annotation dictionary.
      /// NOTE 2 If this entry is present in a pop-up annotation dictionary that is included as an annotation in a PDF 1.3 
      /// or earlier file, readers might display the associated annotation improperly.
      /// If the pop-up dictionary is constructed using a program written for PDF 1.3 or earlier versions of Acrobat, 
      /// it will not include a P key unless its /Content entry is absent or the annotation type is FreeText, and 
      /// that program might have placed a /Parent key in the pop-up dictionary.
      /// This would cause Acrobat 4.0 and 5.0 readers to improperly display associations between 
      /// annotations (that is, a pop-up might be displayed when a user opens a different annotation). 
      /// To work around this problem, developers shall omit the Parent entry in the pop-up dictionary.
      /// </summary>
      public AnnotationElement EntryParent {
         // The true argument marks Parent as an entry that is held by indirect reference.
         get { if (mEntryParent == null) mEntryParent = GetElement<AnnotationElement>(Name.Parent, true, ElementFactories.AutodetectFactory); return mEntryParent; }
         set { mEntryParent = SetElement<AnnotationElement>(Name.Parent, true, ElementFactories.AutodetectFactory, value); }
      } // EntryParent
      /// <summary>
      /// (Optional) A flag specifying whether the pop-up annotation shall initially be displayed open.
      /// </summary>
      public bool? EntryOpen {
         get { return GetBool(Name.Open); }
         set { SetBool(Name.Open, value); }
      } // EntryOpen
      #endregion

      public override void ClearCache() {
         base.ClearCache();
         mEntryParent = null;
      }
      #region Fields
      [DebuggerBrowsable(DebuggerBrowsableState.Never)] protected AnnotationElement mEntryParent = null;
      #endregion
   }
}
