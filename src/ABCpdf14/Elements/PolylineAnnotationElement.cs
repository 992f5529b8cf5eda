using System;
using System.Resources;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf14.Operations;

namespace WebAlvetor.ABCpdf14.Elements {
   /// <summary>
   /// Wraps a polyline annotation dictionary. Subtype and Vertices are both required, and
   /// validation checks entries in a fixed order, each opened with validation.Start before it is
   /// read.
   /// </summary>
   public class PolylineAnnotationElement: MarkupAnnotationElement {
      public PolylineAnnotationElement() {
         // Annotations default to indirect objects. The relation constructor can override this
         // only when given an explicit Indirect or Direct option.
         Indirect = true;
      }

      public PolylineAnnotationElement(Atom atom, IndirectObject host): this() {
         if (!Assign(atom, host)) throw new ArgumentException(StringResources.AssignFailed);
      }

      public PolylineAnnotationElement(IndirectObject obj) : this() {
         if (!Assign(obj)) throw new ArgumentException(StringResources.AssignFailed);
      }

      /// <summary>
      /// CreationOptions.Default leaves Indirect as set by the parameterless constructor, so a new
      /// annotation is indirect unless Direct is passed.
      /// </summary>
      public PolylineAnnotationElement(Element relation, CreationOptions options = CreationOptions.Default): this() {
         if (options == CreationOptions.Indirect) Indirect = true;
         if (options == CreationOptions.Direct) Indirect = false;
         Create(relation.Host);
      }

      public override object Clone() {
         return Clone<PolylineAnnotationElement>(this, Indirect);
      }

      internal override void GetRequiredEntries(List<string> entries) {
         base.GetRequiredEntries(entries);
         entries.AddRange(new string[] { Name.Subtype, Name.Vertices });
      }
      /// <summary>
      /// The base class answers first, and only entries it reports as Unknown fall through to this
      /// switch. An entry unknown to both returns Unknown.
      /// </summary>
      public override PDFVersion GetEntryVersion(string entry) {
         PDFVersion base_version = base.GetEntryVersion(entry);
         if (base_version != PDFVersion.Unknown) return base_version;
         switch (entry) {
         case Name.Subtype: return PDFVersion.PDF10;
         case Name.Vertices: return PDFVersion.PDF10;
         // The LE version depends on the line-ending names actually present, with PDF 1.0 passed
         // as the floor.
         case Name.LE: return AnnotationElement.GetLineEndingVersion(EntryLE, PDFVersion.PDF10);
         case Name.BS: return PDFVersion.PDF10;
         case Name.IC: return PDFVersion.PDF14;
         case Name.BE: return PDFVersion.PDF10;
         case Name.IT: return PDFVersion.PDF16;
         case Name.Measure: return PDFVersion.PDF17;
         case Name.Path: return PDFVersion.PDF20;
         }
         return PDFVersion.Unknown;
      }
      public override void Validate(Validation validation) {
         try {
            // When Start returns false, nothing is validated here. The finally block still clears
            // ValidationContext and calls Finish.
            if (!validation.Start(this)) return;
            base.Validate(validation);
            // Set only after base.Validate has run, so that reports from the array wrappers below
            // go to this validation.
            ValidationContext = validation;
            validation.Start(Name.Subtype);
            string entry_subtype = EntrySubtype;
            if (entry_subtype == null) { validation.ReportMissingRequiredEntry(); }
            // A missing Subtype is reported once as missing and never a second time as an
            // incorrect value.
            if (entry_subtype != Value.Polyline && entry_subtype != null) { validation.ReportIncorrectEntryValue(entry_subtype); }
            validation.Start(Name.Vertices); IList<double> entry_vertices = EntryVertices;
            if (entry_vertices == null) { validation.ReportMissingRequiredEntry(); }
            if (entry_vertices != null) {
               // Reading each element with the context attached lets the wrapper report items that
               // are not numbers. Any count passes, including zero or an odd count.
               int count = entry_vertices.Count; try { mEntryVertices.ValidationContext = ValidationContext;for (int ai = 0; ai < count; ai++) { double value_vertices = entry_vertices[ai]; } }
               finally { mEntryVertices.ValidationContext = null; }
            }
            validation.Start(Name.LE); IList<string> entry_le = EntryLE;
            if (entry_le != null) {
               int count = entry_le.Count;
               // A wrong length is reported, but every element present is still checked, so a
               // three-item array can also produce value errors.
               if (count != 2) { validation.ReportIncorrectNumberOfEntries(2, count); }
               try { mEntryLE.ValidationContext = ValidationContext;for (int ai = 0; ai < count; ai++) { string value_le = entry_le[ai]; switch (value_le) {
               case Value.Butt: break;
               case Value.Circle: break;
               case Value.ClosedArrow: break;
               case Value.Diamond: break;
               case Value.None: break;
               case Value.OpenArrow: break;
               case Value.RClosedArrow: break;
               case Value.RightAngle: break;
               case Value.Slash: break;
               case Value.Square: break;
               // A null element is skipped here rather than reported as an incorrect value.
               default: if (value_le != null) { validation.ReportIncorrectEntryValue(value_le); } break;
               } } }
               finally { mEntryLE.ValidationContext = null; }
            }
            validation.Start(Name.BS); BorderStyleElement entry_bs = EntryBS;
            if (entry_bs != null) { entry_bs.Validate(validation); }
            validation.Start(Name.IC); IList<double> entry_ic = EntryIC;
            if (entry_ic != null) {
               // Each component outside the range 0 to 1 is reported separately, for example 1.5
               // or -0.2. The number of components is not checked.
               int count = entry_ic.Count; try { mEntryIC.ValidationContext = ValidationContext;for (int ai = 0; ai < count; ai++) { double value_ic = entry_ic[ai]; if (value_ic < 0) { validation.ReportIncorrectEntryValue(value_ic.ToString()); } if (value_ic > 1) { validation.ReportIncorrectEntryValue(value_ic.ToString()); } } }
               finally { mEntryIC.ValidationContext = null; }
            }
            validation.Start(Name.BE); Element entry_be = EntryBE;
            if (entry_be != null) { entry_be.Validate(validation); }
            validation.Start(Name.IT); string entry_it = EntryIT;
            // Only PolyLineDimension, PolygonCloud and PolylineDistance are accepted. An absent IT
            // entry is allowed.
            if (entry_it != Value.PolyLineDimension && entry_it != Value.PolygonCloud && entry_it != Value.PolylineDistance && entry_it != null) { validation.ReportIncorrectEntryValue(entry_it); }
            validation.Start(Name.Measure); MeasureElement entry_measure = EntryMeasure;
            if (entry_measure != null) { entry_measure.Validate(validation); }
            validation.Start(Name.Path); ArrayElement<Element> entry_path = EntryPath;
            if (entry_path != null) {
               // Null path items are skipped. Each non-null item validates itself.
               int count = entry_path.Count; try { mEntryPath.ValidationContext = ValidationContext;for (int ai = 0; ai < count; ai++) { Element value_path = entry_path[ai]; if (value_path != null) { value_path.Validate(validation); } } }
               finally { mEntryPath.ValidationContext = null; }
            }
         } catch (Exception exception) { validation.ReportException(this, exception); } finally { ValidationContext = null;validation.Finish(this); }
      }
      #region Entries
      /// <summary>
      /// (Required) An array of numbers specifying the alternating horizontal and vertical coordinates, respectively, 
      /// of each vertex, in default user space.
      /// </summary>
      public IList<double> EntryVertices {
         // The wrapper is cached on first read. It stays cached until the setter replaces it or
         // ClearCache clears it.
         get { if (mEntryVertices == null) mEntryVertices = GetAtomicArrayElement<double>(Name.Vertices, false, AtomicTypes.Numbers); return mEntryVertices; }
         set { mEntryVertices = SetAtomicArrayElement<double>(Name.Vertices, AtomicTypes.Numbers, mEntryVertices, value); }
      } // EntryVertices
      /// <summary>
      /// (Optional; PDF 1.4; meaningful only for Polygon and PolyLine annotations) An array of two names specifying the 
      /// line-ending styles that shall be used in drawing the annotation line. 
      /// The first and second elements of the array shall specify the line ending styles for the endpoints defined, 
      /// respectively, by the first and last pairs of coordinates in the Vertices array.
      /// If the array is absent, the line ends shall be drawn with no special line-ending styles.
      /// </summary>
      public IList<string> EntryLE {
         get { if (mEntryLE == null) mEntryLE = GetAtomicArrayElement<string>(Name.LE, false, AtomicTypes.Names); return mEntryLE; }
         set { mEntryLE = SetAtomicArrayElement<string>(Name.LE, AtomicTypes.Names, mEntryLE, value); }
      } // EntryLE
      /// <summary>
      /// (Optional) A border style dictionary specifying the width and dash pattern that shall be used in drawing 
      /// the annotation line.
      /// If no BS entry is present, the Border entry of the annotation dictionary shall specify the border width.
      /// </summary>
      public BorderStyleElement EntryBS {
         get { if (mEntryBS == null) mEntryBS = GetElement<BorderStyleElement>(Name.BS, false); return mEntryBS; }
         set { mEntryBS = SetElement<BorderStyleElement>(Name.BS, false, value); }
      } // EntryBS
      /// <summary>
      /// (Optional; PDF 1.4) An array of three numbers in the range 0.0 to 1.0 representing the components of the interior
      /// colour with which to fill the annotation’s line endings.
      /// </summary>
      public IList<double> EntryIC {
         get { if (mEntryIC == null) mEntryIC = GetAtomicArrayElement<double>(Name.IC, false, AtomicTypes.Numbers); return mEntryIC; }
         set { mEntryIC = SetAtomicArrayElement<double>(Name.IC, AtomicTypes.Numbers, mEntryIC, value); }
      } // EntryIC
      /// <summary>
      /// (Optional) A border effect dictionary describing an effect applied to the border described by the BS entry.
      /// </summary>
      public Element EntryBE {
         get { if (mEntryBE == null) mEntryBE = GetElement<Element>(Name.BE, false); return mEntryBE; }
         set { mEntryBE = SetElement<Element>(Name.BE, false, value); }
      } // EntryBE
      /// <summary>
      /// (Optional; PDF 1.6) A name describing the intent of the markup annotation.
      /// See Table 174 for intent values and their meanings.
      /// </summary>
      public override string EntryIT {
         get { return GetName(Name.IT); }
         set { SetName(Name.IT, value); }
      } // EntryIT
      /// <summary>
      /// (Optional; PDF 1.7) A measure dictionary that shall specify the scale and units that apply to the annotation. 
      /// In a measurement annotation where all coordinates used to specify its geometry are collinear, 
      /// this entry also shall give the precision of measurements (that is, the number of decimal places to which values shall be rounded).
      /// </summary>
      public MeasureElement EntryMeasure {
         get { if (mEntryMeasure == null) mEntryMeasure = GetElement<MeasureElement>(Name.Measure, false, ElementFactories.MeasureElementFactory); return mEntryMeasure; }
         set { mEntryMeasure = SetElement<MeasureElement>(Name.Measure, false, ElementFactories.MeasureElementFactory, value); }
      } // EntryMeasure
      /// <summary>
      /// (Optional; PDF 2.0) An array of one or more paths forming the shape or shapes of the annotation.
      /// Each path shall be an array of alternating x and y coordinates, defining a shape that shall be stroked as if by the W, f, S, and n operators.
      /// </summary>
      public ArrayElement<Element> EntryPath {
         get { if (mEntryPath == null) mEntryPath = GetArrayElement<Element>(Name.Path, false, false, false, ElementFactories.AutodetectFactory); return mEntryPath; }
         set { mEntryPath = SetArrayElement<Element>(Name.Path, false, false, false, ElementFactories.AutodetectFactory, value); }
      } // EntryPath
      #endregion

      /// <summary>
      /// Every cached entry wrapper is dropped, so the next read goes back to the underlying
      /// dictionary.
      /// </summary>
      public override void ClearCache() {
         base.ClearCache();
         mEntryVertices = null;mEntryLE = null;mEntryBS = null;mEntryIC = null;mEntryBE = null;mEntryMeasure = null;mEntryPath = null;
      }
      #region Fields
      [DebuggerBrowsable(DebuggerBrowsableState.Never)] protected AtomicArrayElement<double> mEntryVertices = null;
      [DebuggerBrowsable(DebuggerBrowsableState.Never)] protected AtomicArrayElement<string> mEntryLE = null;
      [DebuggerBrowsable(DebuggerBrowsableState.Never)] protected BorderStyleElement mEntryBS = null;
      [DebuggerBrowsable(DebuggerBrowsableState.Never)] protected AtomicArrayElement<double> mEntryIC = null;
      [DebuggerBrowsable(DebuggerBrowsableState.Never)] protected Element mEntryBE = null;
      [DebuggerBrowsable(DebuggerBrowsableState.Never)] protected MeasureElement mEntryMeasure = null;
      [DebuggerBrowsable(DebuggerBrowsableState.Never)] protected ArrayElement<Element> mEntryPath = null;
      #endregion
   }
}
