/*
 * Rewrites content streams one operator at a time into per-stream buffers, adding marked content
 * for tagging. StreamChanging must run before a stream's operators: it selects the StringBuilder
 * that Write and WriteLine use and, for a stream seen the first time, clears the artifact and text
 * flags. Operators whose stream ID and offset are in Partials get MCID marked content, with TJ
 * arrays split per run. Other text operators are grouped inside /Artifact BMC ... EMC sections.
 */
using System;
using System.Collections.Generic;
using System.Text;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf13.Operations {
internal sealed class TaggingContentRewriter : ContentRewriter {
    /// <summary>
    /// Keyed by stream ID and operator offset, matching the StreamRef that Rewrite builds.
    /// </summary>
    public Dictionary<StreamRef, List<TaggedTextItem>> Partials;
    public IDictionary<int, int> StreamIDToPageOrXObjectID;
    private StringBuilder _stringBuilder;
    /// <summary>
    /// Sorted, so buffers enumerate in ascending stream ID order.
    /// </summary>
    public IDictionary<int, StringBuilder> StringBuilders = new SortedDictionary<int, StringBuilder>();
    /// <summary>
    /// Set by BT and cleared by ET only on Rewrite's plain-write path. While it is set, a cm adds
    /// the current stream ID to TextBlocksContainingIllegalCm.
    /// </summary>
    private bool _hitCM;
    public ISet<int> TextBlocksContainingIllegalCm = new HashSet<int>();
    /// <summary>
    /// True while an /Artifact BMC written by Rewrite is still waiting for its EMC.
    /// </summary>
    private bool _hitMC;
    public TaggingContentRewriter(PageContents contents, HashSet<string> operatorsToSkip) : base(contents, operatorsToSkip) {
        string sIndentLeft = "T*,Td,TD,TL,'";
        IndentRightCommands = new HashSet<string>(("EMC," + sIndentLeft).Split(','));
        IndentLeftCommands = new HashSet<string>(sIndentLeft.Split(','));
    }
    /// <summary>
    /// Returning to a known stream reuses its buffer and keeps the current flags. The indent rises
    /// on entering a stream and drops on leaving one.
    /// </summary>
    public override void StreamChanging(int oldID, int newID) {
        if (oldID != 0) {
            IndentLevel--;
            int oldPageOrXObject = StreamIDToPageOrXObjectID[oldID];
        }
        if (newID != 0) {
            int iPageOrXObject = 0;
            if (!StreamIDToPageOrXObjectID.TryGetValue(newID, out iPageOrXObject)) {
                iPageOrXObject = newID;
                StreamIDToPageOrXObjectID[newID] = iPageOrXObject;
            }
            StringBuilders.TryGetValue(newID, out _stringBuilder);
            if (_stringBuilder == null) {
                _stringBuilder = new StringBuilder();
                StringBuilders[newID] = _stringBuilder;
                _hitCM = false;
                _hitMC = false;
            }
            IndentLevel++;
        }
    }
    /// <summary>
    /// Keeps parenthesised strings, hex strings and numbers, and skips everything else; for
    /// example, "[(Ab) -250 (cd)] TJ" gives "(Ab)", "-250" and "(cd)". A failed end search returns
    /// 0, which stops tokenizing for any token after the first.
    /// </summary>
    internal static List<string> MakeListFromOperandsString(string s) {
        List<string> rList = new List<string>();
        for (int i = 0; i < s.Length; i++) {
            int iNextWhiteSpace = -1;
            switch(s[i]) {
                case '(':
                    iNextWhiteSpace = FindBraceEnd(i, s);
                    if (iNextWhiteSpace >= i) break;
                    return rList;
                case '<':
                    iNextWhiteSpace = FindAngleEnd(i, s);
                    if (iNextWhiteSpace >= i) break;
                    return rList;
                default:
                    if (s[i] >= '0' && s[i] <= '9' || s[i] == '.' || s[i] == '-') {
                        iNextWhiteSpace = FindNumberEnd(i, s);
                        if (iNextWhiteSpace < i) return rList;
                    }
                    break;
            }
            if (iNextWhiteSpace >= 0 && iNextWhiteSpace >= i) {
                rList.Add(s.Substring(i, iNextWhiteSpace - i + 1));
                i = iNextWhiteSpace;
            }
        }
        return rList;
    }

    /// <summary>
    /// Counts nested parentheses and skips the character after a backslash, so "(a\)b)" ends at the
    /// last ')'.
    /// </summary>
    private static int FindBraceEnd(int index, string s) {
        int i = index + 1;
        int iOpen = 1;
        for (; i < s.Length; i++) {
            switch(s[i]) {
                case '\\':
                    i++;
                    break;
                case '(':
                    iOpen++;
                    break;
                case ')':
                    iOpen--;
                    if (iOpen <= 0) return i;
                    break;
            }
        }
        return 0;
    }
    private static int FindAngleEnd(int index, string s) {
        for (int i = index + 1; i < s.Length; i++) {
            if (s[i] != '>') continue;
            return i;
        }
        return 0;
    }
    /// <summary>
    /// Returns the last index of the digit-or-period run; for example, "-12.5 x" from 0 gives 4.
    /// </summary>
    private static int FindNumberEnd(int index, string s) {
        int i = index + 1;
        for (; i < s.Length; i++)
            if ((s[i] < '0' || s[i] > '9') && s[i] != '.') break;

        return i - 1;
    }
    public override void Rewrite(Doc doc, string command, string op, int id, int offset, int length) {
        StreamRef streamRef = new StreamRef(id, offset);
        List<TaggedTextItem> ttiList = null;
        if (Partials.TryGetValue(streamRef, out ttiList)) {
            DrawImageOperator drawImageOperator = (ttiList.Count==1) ? ttiList[0] as DrawImageOperator : null;
            if (drawImageOperator!=null) {
                RewritePartialDrawImage(doc, streamRef, command, drawImageOperator.Mcid);
            } else {
                RewritePartial(command, ttiList);
            }
        } else if ((op == "Tj" || op == "TJ" || op == "'" || op == "BT" || op == "ET" || op == "EMC" || op == "Tf" || op == "cs" || op == "ri") && !_hitMC) {
            WriteLine("/Artifact BMC");
            IndentLevel++;
            WriteLine(command);
            _hitMC = true;
        } else if ((op == "q" || op == "Q" || op == "/MP" || op == "DP" || op == "BMC" || op == "BX" || op == "sh" || op == "BI" || op == "MP" || op == "BDC") && _hitMC) {
            IndentLevel--;
            WriteLine("EMC");
            WriteLine(command);
            _hitMC = false;
        } else {
            switch (op) {
                case "BT":
                    _hitCM = true;
                    break;
                case "ET":
                    _hitCM = false;
                    break;
                case "cm":
                    if (_hitCM)
                        TextBlocksContainingIllegalCm.Add(id);
                    break;
            }


            // sh, BI, ID and EI that reach this point each get their own one-operator artifact.
            bool bSpecial = false;
            switch (op) {
                case "sh":
                case "BI":
                case "ID":
                case "EI":
                    bSpecial = true;
                    break;
            }
            if (bSpecial) WriteLine("/Artifact BMC");
            WriteLine(command);
            if (bSpecial) WriteLine("EMC");
        }
    }
    /// <summary>
    /// Items other than PartialDrawTextOperator are skipped. A change of CustomTag closes the
    /// previous tag and writes the new one verbatim.
    /// </summary>
    private void RewritePartial(string content, List<TaggedTextItem> runs) {
        string pdfCustomTag = null;
        double dWidth = 0;
        double[] rWidth = null;
        bool[] rbString = null;
        foreach (TaggedTextItem item in runs) {
            PartialDrawTextOperator partialRun = item as PartialDrawTextOperator;
            if (partialRun != null) {
                if (partialRun.CustomTag!=pdfCustomTag) {
                    if (pdfCustomTag!=null) WriteLine("EMC");
                    if (partialRun.CustomTag!=null) WriteLine(partialRun.CustomTag);
                    pdfCustomTag = partialRun.CustomTag;
                }
                if (!partialRun.IsPartialOperator) {
                    if (partialRun.Mcid >= 0) WriteLine("/P<</MCID " + partialRun.Mcid + ">>BDC");
                    WriteLine(content);
                    if (partialRun.Mcid >= 0) WriteLine("EMC");
                } else {
                    // A partial run redraws the whole TJ array, keeping only its own strings and
                    // replacing the rest with equal-width shifts so the kept glyphs stay in place.
                    if (partialRun.Mcid >= 0) WriteLine("/P<</MCID " + partialRun.Mcid + ">>BDC");
                    Write("[");
                    List<string> rOperands = MakeListFromOperandsString(content);

                    // The first partial run measures every operand once. Strings use GetTextWidth
                    // of the next TextSpan entry, numbers are stored negated, and dWidth sums them
                    // all.
                    if (rWidth == null) {
                        rWidth = new double[rOperands.Count];
                        rbString = new bool[rOperands.Count];
                        int j = 0;
                        for (int i = 0; i < rOperands.Count; i++) {
                            string s0 = rOperands[i];
                            char c0 = s0[0];
                            rbString[i] = (c0 == '(' || c0 == '<');
                            if (rbString[i]) {
                                DrawTextOperator ptj = partialRun.TextSpan[j++];
                                rWidth[i] = ptj.GetTextWidth(0, ptj.RawText.Length);
                            } else {
                                double dValue = 0;
                                Utilities.TryParseDouble(s0, out dValue);
                                rWidth[i] = -dValue;
                            }
                            dWidth += rWidth[i];
                        }
                    } else {
                        // Under the PDF TJ rule a positive number moves the text position back, so
                        // later runs open with a backward shift of dWidth, the summed width of the
                        // array.
                        Write(NumAtom.Encode(dWidth));
                        Write(" ");
                    }

                    // For example, a run covering only span 1 of "[(Ab) -250 (cd)]" writes "[-w
                    // -250 (cd) ] TJ", where w is the width of "Ab". Numbers reproduce their
                    // original value.
                    int iFirstRun = partialRun.TextSpanIndex;
                    int iLastRun = iFirstRun + partialRun.Fragments.Count - 1;

                    int k = 0;
                    for (int i = 0; i < rOperands.Count; i++) {
                        string s0 = rOperands[i];
                        if (rbString[i]) {
                            DrawTextOperator ptj = partialRun.TextSpan[k];
                            if (ptj.TextSpanIndex >= iFirstRun && ptj.TextSpanIndex <= iLastRun) {
                                Write(s0);
                            } else {
                                Write(NumAtom.Encode(-rWidth[i]));
                            }
                            k++;
                        } else {
                            Write(NumAtom.Encode(-rWidth[i]));
                        }
                        Write(" ");
                    }
                    WriteLine("] TJ");
                    if (partialRun.Mcid >= 0) WriteLine("EMC");
                }
            }
        }
        if (pdfCustomTag!=null) WriteLine("EMC");
    }

    private IndirectObject GetResourceFromPage(Doc doc, string resource, int id) {
        string key = resource.Substring(1, resource.Length - 3).Trim();
        var result = PageContents.GetResourceFromPage(doc.Page, id, "/XObject", key);
        return result == null ? null : result.Item1;
    }
    private void RewritePartialDrawImage(Doc doc, StreamRef streamRef, string content, int mcid) {
        WriteLine(string.Format("/P<</MCID {0}>>BDC", mcid));
        WriteLine(content);
        WriteLine("EMC");
    }

    /// <summary>
    /// Adds no indent, so it continues the current line. It needs StreamChanging to have set the
    /// buffer first.
    /// </summary>
    private void Write(string s) {
        _stringBuilder.Append(s);
    }

    private void WriteLine(string s) {
        for (int i = 0; i < IndentLevel; i++) _stringBuilder.Append(' ');
        _stringBuilder.AppendLine(s);
    }
}
}
