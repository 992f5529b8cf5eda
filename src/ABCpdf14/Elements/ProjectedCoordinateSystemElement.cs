using System;
using System.Resources;
using System.Collections.Generic;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf14.Operations;

namespace WebAlvetor.ABCpdf14.Elements {
   /// <summary>
   /// Wraps a projected coordinate system dictionary. Unlike the annotation types, it is direct by
   /// default.
   /// </summary>
   public class ProjectedCoordinateSystemElement: Element {
      public ProjectedCoordinateSystemElement() {}

      public ProjectedCoordinateSystemElement(Atom atom, IndirectObject host): this() {
         if (!Assign(atom, host)) throw new ArgumentException(StringResources.AssignFailed);
      }

      public ProjectedCoordinateSystemElement(IndirectObject obj) : this() {
         if (!Assign(obj)) throw new ArgumentException(StringResources.AssignFailed);
      }

      public ProjectedCoordinateSystemElement(Element relation, CreationOptions options = CreationOptions.Default): this() {
         if (options == CreationOptions.Indirect) Indirect = true;
         if (options == CreationOptions.Direct) Indirect = false;
         Create(relation.Host);
      }

      /// <summary>
      /// The base assignment must succeed and the atom must also be a dictionary. This makes the
      /// atom and IndirectObject constructors throw for other atoms.
      /// </summary>
      public override bool Assign(Atom atom, IndirectObject host) {
         return base.Assign(atom, host) && Atom is DictAtom;
      }

      public override object Clone() {
         return Clone<ProjectedCoordinateSystemElement>(this, Indirect);
      }

      internal override void GetRequiredEntries(List<string> entries) {
         base.GetRequiredEntries(entries);
         entries.AddRange(new string[] { Name.Type });
      }
      public override PDFVersion GetEntryVersion(string entry) {
         PDFVersion base_version = base.GetEntryVersion(entry);
         if (base_version != PDFVersion.Unknown) return base_version;
         switch (entry) {
         // All three entries need PDF 1.7 with extension level 3.
         case Name.Type: return PDFVersion.PDF17Extension3;
         case Name.EPSG: return PDFVersion.PDF17Extension3;
         case Name.WKT: return PDFVersion.PDF17Extension3;
         }
         return PDFVersion.Unknown;
      }
      public override void Validate(Validation validation) {
         try {
            if (!validation.Start(this)) return;
            base.Validate(validation);
            ValidationContext = validation;
            validation.Start(Name.Type);
            string entry_type = EntryType;
            if (entry_type == null) { validation.ReportMissingRequiredEntry(); }
            // Only the name ProjCS is accepted. EPSG and WKT are both optional, and having neither
            // is not reported.
            if (entry_type != Value.ProjCS && entry_type != null) { validation.ReportIncorrectEntryValue(entry_type); }
            // EPSG and WKT are read so that values of the wrong type are reported. Their contents
            // are not checked.
            validation.Start(Name.EPSG); int? entry_epsg = EntryEPSG;
            validation.Start(Name.WKT); string entry_wkt = EntryWKT;
         } catch (Exception exception) { validation.ReportException(this, exception); } finally { ValidationContext = null;validation.Finish(this); }
      }
      #region Entries
      /// <summary>
      /// (Required) The dictionary type; shall be ProjCS for a projected coordinate system dictionary.
      /// </summary>
      public string EntryType {
         get { return GetName(Name.Type); }
         set { SetName(Name.Type, value); }
      } // EntryType
      /// <summary>
      /// (Optional) A numeric EPSG (European Petroleum Survey Group) code specifying the projected coordinate system.
      /// It is a number, whose value is greater than three digits. 
      /// This entry may be used with or in place of the WKT entry
      /// </summary>
      public int? EntryEPSG {
         get { return GetNum(Name.EPSG); }
         set { SetNum(Name.EPSG, value); }
      } // EntryEPSG
      /// <summary>
      /// (Optional) A well-known text string specifying the projected coordinate system.
      /// This entry may be used with or in place of the EPSG entry.
      /// </summary>
      public string EntryWKT {
         get { return GetString(Name.WKT); }
         set { SetString(Name.WKT, value); }
      } // EntryWKT
      #endregion

      public override void ClearCache() {
         base.ClearCache();
      }
   }
}
