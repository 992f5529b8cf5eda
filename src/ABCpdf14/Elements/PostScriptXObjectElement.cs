/*
 * Models a PDF XObject dictionary whose Subtype names PostScript, with an optional Level1 stream
 * entry. Constructors either bind it to an existing atom or indirect object or create a new one
 * against a related element's host. Validate checks Subtype and the Level1 stream, and
 * GetEntryVersion marks this class's entries as obsolescent and deprecated. The Level1 element is
 * cached in mEntryLevel1 by its getter and setter, and ClearCache drops that cache so the next
 * read goes back to the dictionary.
 */
using System;
using System.Resources;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf14.Operations;

namespace WebAlvetor.ABCpdf14.Elements {
   public class PostScriptXObjectElement: XObjectElement {
      /// <summary>
      /// New instances default to indirect, and the relation constructor changes this only for
      /// CreationOptions.Direct.
      /// </summary>
      public PostScriptXObjectElement() {
         Indirect = true;
      }

      public PostScriptXObjectElement(Atom atom, IndirectObject host): this() {
         // Throws ArgumentException when Assign rejects the atom, so no unbound instance is
         // returned.
         if (!Assign(atom, host)) throw new ArgumentException(StringResources.AssignFailed);
      }

      public PostScriptXObjectElement(IndirectObject obj) : this() {
         if (!Assign(obj)) throw new ArgumentException(StringResources.AssignFailed);
      }

      public PostScriptXObjectElement(Element relation, CreationOptions options = CreationOptions.Default): this() {
         if (options == CreationOptions.Indirect) Indirect = true;
         if (options == CreationOptions.Direct) Indirect = false;
         Create(relation.Host);
      }

      public override object Clone() {
         return Clone<PostScriptXObjectElement>(this, Indirect);
      }

      internal override void GetRequiredEntries(List<string> entries) {
         base.GetRequiredEntries(entries);
         entries.AddRange(new string[] { Name.Subtype });
      }
      public override PDFVersion GetEntryVersion(string entry) {
         PDFVersion base_version = base.GetEntryVersion(entry);
         if (base_version != PDFVersion.Unknown) return base_version;
         switch (entry) {
         case Name.Subtype: base_version = PDFVersion.PDF10; break;
         case Name.Level1: base_version = PDFVersion.PDF10; break;
         }
         // Entries the base class knows have already returned unchanged. Every other entry gets
         // the PDF17Obsolescent and PDF20Deprecated flags combined in, including unlisted ones
         // that stay Unknown.
         return base_version|PDFVersion.PDF17Obsolescent|PDFVersion.PDF20Deprecated;
      }
      public override void Validate(Validation validation) {
         try {
            // Returning here still runs the finally block, so Finish is called even when Start
            // declines this element.
            if (!validation.Start(this)) return;
            base.Validate(validation);
            // This is set after the base check so the Level1 indirect check below can report
            // through it, and the finally clears it.
            ValidationContext = validation;
            validation.Start(Name.Subtype);
            string entry_subtype = EntrySubtype;
            if (entry_subtype == null) { validation.ReportMissingRequiredEntry(); }
            if (entry_subtype != Value.PS && entry_subtype != null) { validation.ReportIncorrectEntryValue(entry_subtype); }
            validation.Start(Name.Level1); StreamElement entry_level_1 = EntryLevel1;
            if (entry_level_1 != null) {
               // A Level1 stream with no Ref is not an indirect object and is reported, but it is
               // still validated.
               if (entry_level_1.Ref == null && ValidationContext != null) { ValidationContext.ReportNotIndirectObject(); }
               entry_level_1.Validate(validation);
            }
         } catch (Exception exception) { validation.ReportException(this, exception); } finally { ValidationContext = null;validation.Finish(this); }
      }
      #region Entries
      /// <summary>
      /// (Required) The type of XObject that this dictionary describes; must be PS for a PostScript XObject.
      /// </summary>
      public string EntrySubtype {
         get { return GetName(Name.Subtype); }
         set { SetName(Name.Subtype, value); }
      } // EntrySubtype
      public StreamElement EntryLevel1 {
         // The stream is cached on first read, and ClearCache resets the cache.
         get { if (mEntryLevel1 == null) mEntryLevel1 = GetElement<StreamElement>(Name.Level1, true); return mEntryLevel1; }
         set { mEntryLevel1 = SetElement<StreamElement>(Name.Level1, true, value); }
      } // EntryLevel1
      #endregion

      public override void ClearCache() {
         base.ClearCache();
         mEntryLevel1 = null;
      }
      #region Fields
      [DebuggerBrowsable(DebuggerBrowsableState.Never)] protected StreamElement mEntryLevel1 = null;
      #endregion
   }
}
