/*
 * Answers vertical glyph metrics for a font by character code. The constructor reads the default
 * metric and the per-code entries from the font's descendant, flattens the entries into code
 * ranges sorted by their first code, and GetMetric binary-searches those ranges. A code that falls
 * in no range gets the default metric, with its horizontal position set to half the glyph's width.
 */
using System;
using System.Collections.Generic;
using num = WebAlvetor.ABCpdf14.Internal.NCore;
using WebAlvetor.ABCpdf13.Atoms;
namespace WebAlvetor.ABCpdf13.Objects {
    internal sealed class VerticalMetrics
   {
      /// <summary>
      /// One range of codes, Min to Max inclusive, sharing one metric; ordering uses Min alone so
      /// the list can be binary-searched by start code.
      /// </summary>
      private sealed class VerticalMetric : IComparable<VerticalMetric> {
         public int Min, Max;
         public FontObject.VerticalMetric Value;
         public VerticalMetric(int min, int max, FontObject.VerticalMetric value) { Min = min; Max = max; Value = value; }
         public int CompareTo(VerticalMetric other) { return Min.CompareTo(other.Min); } public override string ToString() { return String.Format("{0}-{1} [{2},{3}]/[{4},{5}]", Min, Max, Value.Position.X, Value.Position.Y, Value.Displacement.X, Value.Displacement.Y); }
      }
      private FontObject mFont;
      private FontObject.VerticalMetric mDefault;
      /// <summary>
      /// Stays null when the font has no entries, which sends every lookup to the default path.
      /// </summary>
      List<VerticalMetric> mMap;

      public VerticalMetrics(FontObject font)
      {
          mFont = font;
         // The metrics are read from the descendant font; if it cannot be found, mMap stays null
         // and mDefault keeps its default values.
         font = this.mFont.Doc.ObjectSoup[this.mFont.Descendent] as FontObject;
         if (font == null) return;

         // The starting values 880 and -1000 apply when there is no DW2 array; a DW2 array shorter
         // than two items gives 0 for each missing item.
         mDefault.Position.Y = 880;
         mDefault.Displacement.Y = -1000;

         var elt = font.Atom;
         var dw2 = (font.Resolve(Atom.GetItem(elt, ANames.DW2)) as ArrayAtom);
         if (dw2 != null)
         {
            var argc = dw2.Count;
            mDefault.Position.Y = (0 >= argc ? 0 : Atom.GetInt(font.Resolve(dw2[0])));
            mDefault.Displacement.Y = (1 >= argc ? 0 : Atom.GetInt(font.Resolve(dw2[1])));
      }
      var w2= (font.Resolve(Atom.GetItem(elt, ANames.W2)) as ArrayAtom);
      
      var limit = w2==null ? 0 : w2.Count;
      if (limit>0) {
         mMap = new List<VerticalMetric>();
         int item = 0;
         while (item < limit) {
            var first = font.Resolve(w2[item++]) as NumAtom;
            // A non-number where a start code is expected is skipped, moving on by one item.
            if (first == null) continue;
            int code1 = first.Num, code2=code1;
            var next = (item >= limit? null: font.Resolve(w2[item++]));
            
            int posY = 0; int posX = 0, dispY=0;

            // A number here begins the range form: first, last, then three values shared by the
            // whole range. Otherwise an array gives one triple per code, starting at code1.
            NumAtom n = next as NumAtom;
            // Example of the range form: the items 10 20 a b c give one entry covering codes 10 to
            // 20.
            if (n != null) {
               code2 = n.Num;
               posY = item >= limit ? 0 : Atom.GetInt(font.Resolve(w2[item++]));
               posX = item >= limit ? 0 : Atom.GetInt(font.Resolve(w2[item++]));
               dispY = item >= limit ? 0 : Atom.GetInt(font.Resolve(w2[item++]));
            } else {
               var values =  next  as ArrayAtom;
               if (values!=null) {
                  var count= values.Count;
                  posY = 0 >= count ? 0 : Atom.GetInt(font.Resolve(values[0]));
                  posX = 1 >= count ? 0 : Atom.GetInt(font.Resolve(values[1]));
                  dispY = 2 >= count ? 0 : Atom.GetInt(font.Resolve(values[2]));
                  // Each further group of three in the array becomes a single-code entry, the
                  // group at index k going to code1 + k/3; with six values the second group goes
                  // to code1 + 1.
                  for (int k = 3; k < count; k += 3) {
                     FontObject.VerticalMetric extra = new FontObject.VerticalMetric();
                     extra.Displacement.X = 0;
                     extra.Displacement.Y = Atom.GetInt(font.Resolve(values[k]));
                     extra.Position.X = k + 1 >= count ? 0 : Atom.GetInt(font.Resolve(values[k + 1]));
                     extra.Position.Y = k + 2 >= count ? 0 : Atom.GetInt(font.Resolve(values[k + 2]));
                     mMap.Add(new VerticalMetric(code1 + k / 3, code1 + k / 3, extra));
                  }
               }
            }
            FontObject.VerticalMetric vm = new FontObject.VerticalMetric();
            vm.Displacement.X = 0;
            vm.Displacement.Y = posY;
            vm.Position.X = posX;
            vm.Position.Y = dispY;
            mMap.Add(new VerticalMetric(code1, code2, vm));
         }
         // Sorting by Min is what lets GetMetric use BinarySearch.
         mMap.Sort();
      }
}
    public FontObject.VerticalMetric GetMetric(int code) {
       if (mMap != null) {
          var vm = new VerticalMetric(code, code, default(FontObject.VerticalMetric));
          // An exact match on Min returns directly; with duplicate Min values List.BinarySearch
          // may return any one of them.
          var idx = mMap.BinarySearch(vm);
          if (idx >=0) return mMap[idx].Value;
          // Otherwise ~idx is the insertion point and the entry before it is the only candidate
          // range. Example: with ranges 10-20 and 30-30, code 15 gives ~1, so entry 0 is checked
          // and matches; code 25 fails the Max test; code 5 gives ~0 and goes straight to the
          // default.
          if (~idx>0) {
             idx = ~idx - 1;
             var range= mMap[idx];
             if (code>=range.Min && code<=range.Max) return range.Value;
          }
       }
       int w2;
       // Codes missing from NativeWidths use DefaultWidth; the halving below is integer division,
       // so a width of 555 gives 277.
       if (!mFont.NativeWidths.TryGetValue(code, out w2)) w2 = mFont.DefaultWidth;
       var def = mDefault;
       def.Position.X =  w2 / 2;
       return def;
    }
   }
}
