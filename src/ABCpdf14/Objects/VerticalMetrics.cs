/*
 * Gives the vertical displacement and position of each glyph code of a font, read from the DW2 and
 * W2 entries of its descendant font dictionary. The constructor turns W2 into a list of code
 * ranges sorted by their lowest code, and GetMetric binary-searches that list. Codes with no range
 * get the DW2 default, with an X position of half the glyph width. If the descendant is not a
 * FontObject, the constructor stops early with no ranges and a zeroed default.
 */
using System;
using System.Diagnostics;
using System.Collections.Generic;
using WebAlvetor.ABCpdf14.Atoms;
namespace WebAlvetor.ABCpdf14.Objects {
internal sealed class VerticalMetrics {
    private FontObject mFont;
    /// <summary>
    /// Starts as Position.Y 880 and Displacement.Y -1000; DW2 replaces both, and a one-entry DW2
    /// leaves Displacement.Y at 0.
    /// </summary>
    private FontObject.VerticalMetric mDefault;
    /// <summary>
    /// Sorted by Min once the constructor ends; null when W2 is missing or empty, which sends every
    /// lookup to the default.
    /// </summary>
    private List < VM > mRanges;
    /// 
    ///<summary>
    ///VM is a convenience class for storing vertical metrics.
    ///</summary>
    // Inner Classes
    private sealed class VM : IComparable < VM > {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public int Min;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public int Max;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public FontObject.VerticalMetric Metric;
        public VM(int min, int max, FontObject.VerticalMetric metric) {
            Min = min;
            Max = max;
            Metric = metric;
        }
        /// <summary>
        /// Only Min is compared, so a binary search matches on a range's first code and ignores
        /// Max.
        /// </summary>
        public int CompareTo(VM other){
            return Min.CompareTo(other.Min);
        }
        public override string ToString() {
            return String.Format("Min={0}, Max={1}, Metric=({2}.{3})({4}.{5})", Min, Max, Metric.Position.X, Metric.Position.Y, Metric.Displacement.X, Metric.Displacement.Y);
        }
    }
    //constructor
    public VerticalMetrics(FontObject font) {
        mFont = font;
        FontObject descendent = mFont.Doc.ObjectSoup[mFont.Descendent] as FontObject;
        if (descendent == null)
            return;
        int index;
        mDefault.Position.Y = 880.0;
        mDefault.Displacement.Y = -1000.0;
        Atom fontDict = descendent.Atom;
        ArrayAtom dw2 = descendent.Resolve(Atom.GetItem(fontDict, "DW2")) as ArrayAtom;
        int length;
        if (dw2 != null) {
            length = dw2.Count;
            mDefault.Position.Y = (0 >= length) ? 0 : Atom.GetInt(descendent.Resolve(dw2[0]));
            mDefault.Displacement.Y = (1 >= length) ? 0 : Atom.GetInt(descendent.Resolve(dw2[1]));
        }
        ArrayAtom w2 = descendent.Resolve(Atom.GetItem(fontDict, "W2")) as ArrayAtom;
        int count = (w2 == null) ? 0 : w2.Count;
        if (count > 0) {
            mRanges = new List < VM > ();
            index = 0;
            while (index < count) {
                NumAtom first = descendent.Resolve(w2[index++]) as NumAtom;
                if (first != null) {
                    int min = first.Num, max = min;
                    // The entry after a code picks the form: a number means "first last a b c" for
                    // the whole range, an array means one triple per code.
                    Atom next = (index >= count) ? null : descendent.Resolve(w2[index++]);
                    int a = 0, b = 0, c = 0;
                    NumAtom last = next as NumAtom;
                    if (last != null) {
                        max = last.Num;
                        // Missing trailing values become 0 instead of reading past the end of W2.
                        a = (index >= count) ? 0 : Atom.GetInt(descendent.Resolve(w2[index++]));
                        b = (index >= count) ? 0 : Atom.GetInt(descendent.Resolve(w2[index++]));
                        c = (index >= count) ? 0 : Atom.GetInt(descendent.Resolve(w2[index++]));
                    } else {
                        // Form "first [a b c ...]": each triple gives the metric of one code,
                        // starting at first. The first triple is read below; each later one is a
                        // range of its own.
                        ArrayAtom metrics = next as ArrayAtom;
                        if (metrics != null) {
                            length = metrics.Count;
                            // Triples from index 3 go to later codes: with first 100, k=3 gives
                            // code 101 and k=6 gives code 102.
                            for (int k = 3; k < length; k += 3) {
                                FontObject.VerticalMetric item = default (FontObject.VerticalMetric);
                                item.Displacement.Y = Atom.GetInt(descendent.Resolve(metrics[k]));
                                item.Position.X = k + 1 >= length ? 0 : Atom.GetInt(descendent.Resolve(metrics[k + 1]));
                                item.Position.Y = k + 2 >= length ? 0 : Atom.GetInt(descendent.Resolve(metrics[k + 2]));
                                mRanges.Add(new VM(min + k / 3, min + k / 3, item));
                            }
                            a = 0 >= length ? 0 : Atom.GetInt(descendent.Resolve(metrics[0]));
                            b = 1 >= length ? 0 : Atom.GetInt(descendent.Resolve(metrics[1]));
                            c = 2 >= length ? 0 : Atom.GetInt(descendent.Resolve(metrics[2]));
                        }
                    }
                    // If the second entry is neither a number nor an array, a, b and c stay 0 and
                    // code first gets a zero metric.
                    FontObject.VerticalMetric metric = default (FontObject.VerticalMetric);
                    metric.Displacement.X = 0.0;
                    metric.Displacement.Y = a;
                    metric.Position.X = b;
                    metric.Position.Y = c;
                    mRanges.Add(new VM(min, max, metric));
                }
            }
            // GetMetric's BinarySearch relies on this ordering by Min.
            mRanges.Sort();
        }
    }
    ///
    /// <summary>
    ///Return the vertical metric for the specified glyph, code.
    ///</summary>
    /// <param name="code">
    ///Glyph specifier.
    ///</param>
    public FontObject.VerticalMetric GetMetric(int code) {
        int index, width;
        VM range;
        if (mRanges != null) {
            VM probe = new VM(code, code, default (FontObject.VerticalMetric));
            index = mRanges.BinarySearch(probe);
            if (index >= 0)
                return mRanges[index].Metric;
            // ~index is the insertion point, so the range before it has the largest Min below
            // code. With ranges 100..120 and 200..200, code 110 gives ~1, checks 100..120 and
            // matches; code 150 fails the Max check and falls through. Only that one range is
            // tried.
            if (~index > 0) {
                index = ~index - 1;
                range = mRanges[index];
                if (code >= range.Min && code <= range.Max)
                    return range.Metric;
            }
        }
        // A code with no native width uses the font's default width.
        if (!mFont.NativeWidths.TryGetValue(code, out width))
            width = mFont.DefaultWidth;
        FontObject.VerticalMetric result = mDefault;
        // Integer division: a width of 1001 gives Position.X 500.
        result.Position.X = width / 2;
        return result;
    }
}
}
