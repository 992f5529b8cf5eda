using System;
using System.Diagnostics;
using System.Collections.Generic;
using WebAlvetor.ABCpdf14.Atoms;
namespace WebAlvetor.ABCpdf14.Objects {
/// <summary>
/// Vertical metrics for a composite font, taken from DW2 and W2 on its descendant font.
/// </summary>
internal sealed class VerticalMetrics {
    private FontObject mFont;
    private FontObject.VerticalMetric mDefault;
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
        // Without a descendant font the ranges stay null and every lookup falls back to the
        // defaults.
        FontObject descendent = mFont.Doc.ObjectSoup[mFont.Descendent] as FontObject;
        if (descendent == null)
            return;
        int M;
        // Used when DW2 is absent; a DW2 with fewer than two entries sets the missing parts to 0,
        // not to these values.
        mDefault.Position.Y = 880.0;
        mDefault.Displacement.Y = -1000.0;
        Atom att = descendent.Atom;
        ArrayAtom defv = descendent.Resolve(Atom.GetItem(att, "DW2")) as ArrayAtom;
        int ctl;
        if (defv != null) {
            ctl = defv.Count;
            mDefault.Position.Y = (0 >= ctl) ? 0 : Atom.GetInt(descendent.Resolve(defv[0]));
            mDefault.Displacement.Y = (1 >= ctl) ? 0 : Atom.GetInt(descendent.Resolve(defv[1]));
        }
        ArrayAtom wary = descendent.Resolve(Atom.GetItem(att, "W2")) as ArrayAtom;
        int count = (wary == null) ? 0 : wary.Count;
        if (count > 0) {
            mRanges = new List < VM > ();
            M = 0;
            while (M < count) {
                // A non-numeric entry where a range start is expected is skipped and the scan
                // moves on.
                NumAtom onne = descendent.Resolve(wary[M++]) as NumAtom;
                if (onne != null) {
                    int min = onne.Num, max = min;
                    Atom next = (M >= count) ? null : descendent.Resolve(wary[M++]);
                    int a = 0, b = 0, c = 0;
                    NumAtom ntwo = next as NumAtom;
                    // Form "first last a b c": one metric for every code in first..last; items
                    // missing at the end count as 0.
                    if (ntwo != null) {
                        max = ntwo.Num;
                        a = (M >= count) ? 0 : Atom.GetInt(descendent.Resolve(wary[M++]));
                        b = (M >= count) ? 0 : Atom.GetInt(descendent.Resolve(wary[M++]));
                        c = (M >= count) ? 0 : Atom.GetInt(descendent.Resolve(wary[M++]));
                    } else {
                        // Form "first [a b c ...]": each triple gives the metric of one code,
                        // starting at first. The first triple is read below; each later one is a
                        // range of its own.
                        ArrayAtom thar = next as ArrayAtom;
                        if (thar != null) {
                            ctl = thar.Count;
                            for (int k = 3; k < ctl; k += 3) {
                                FontObject.VerticalMetric item = default (FontObject.VerticalMetric);
                                item.Displacement.Y = Atom.GetInt(descendent.Resolve(thar[k]));
                                item.Position.X = k + 1 >= ctl ? 0 : Atom.GetInt(descendent.Resolve(thar[k + 1]));
                                item.Position.Y = k + 2 >= ctl ? 0 : Atom.GetInt(descendent.Resolve(thar[k + 2]));
                                mRanges.Add(new VM(min + k / 3, min + k / 3, item));
                            }
                            a = 0 >= ctl ? 0 : Atom.GetInt(descendent.Resolve(thar[0]));
                            b = 1 >= ctl ? 0 : Atom.GetInt(descendent.Resolve(thar[1]));
                            c = 2 >= ctl ? 0 : Atom.GetInt(descendent.Resolve(thar[2]));
                        }
                    }
                    FontObject.VerticalMetric vmdo = default (FontObject.VerticalMetric);
                    vmdo.Displacement.X = 0.0;
                    vmdo.Displacement.Y = a;
                    vmdo.Position.X = b;
                    vmdo.Position.Y = c;
                    mRanges.Add(new VM(min, max, vmdo));
                }
            }
            // Sorted by Min so GetMetric can binary-search; overlapping ranges are not merged.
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
        int M, tap;
        VM elf, uvm;
        if (mRanges != null) {
            VM tvm = new VM(code, code, default (FontObject.VerticalMetric));
            // An exact hit on a range start returns that range at once.
            M = mRanges.BinarySearch(tvm);
            if (M >= 0)
                return mRanges[M].Metric;
            if (~M > 0) {
                // Otherwise the nearest range starting below the code is checked for containment,
                // e.g. code 15 against range 10..20.
                M = ~M - 1;
                uvm = mRanges[M];
                if (code >= uvm.Min && code <= uvm.Max)
                    return uvm.Metric;
            }
        }
        if (!mFont.NativeWidths.TryGetValue(code, out tap))
            tap = mFont.DefaultWidth;
        FontObject.VerticalMetric result = mDefault;
        // Horizontal position is half the glyph width using integer division, e.g. width 1001
        // gives 500.
        result.Position.X = tap / 2;
        return result;
    }
}
}
