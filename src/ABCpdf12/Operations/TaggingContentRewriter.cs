/*
 * Rewrites page and form XObject content streams for tagging, collecting output per stream id in
 * StringBuilders. The base class feeds each operator to Rewrite, and StreamChanging switches the
 * current builder when the stream changes. Operators whose stream id and offset appear in Partials
 * are re-emitted inside /P marked-content sequences carrying their MCID, including split TJ
 * arrays; other drawing is wrapped in /Artifact sequences. Partials and StreamIDToPageOrXObjectID
 * must be assigned before rewriting, and a non-zero stream must be entered before the first
 * Rewrite, since the current builder starts null.
 */
using System;
using System.Text;
using System.Collections.Generic;
using WebAlvetor.ABCpdf12.Objects;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf12.Operations
{
    internal sealed class TaggingContentRewriter : ContentRewriter
    {
        /// <summary>
        /// Sorted, so enumeration yields streams in ascending id order.
        /// </summary>
        public IDictionary<Int32, StringBuilder> StringBuilders = new SortedDictionary<Int32, StringBuilder>(); // response.
        public IDictionary<Int32, Int32> StreamIDToPageOrXObjectID; // a map of stream ids to stream for drawing on a page (e.g. may be a forxobject).
        public ISet<Int32> TextBlocksContainingIllegalCm = new HashSet<Int32>();
        /// <summary>
        /// Tagged items keyed by stream id and offset of the operator they replace; the constructor
        /// leaves it null.
        /// </summary>
        public Dictionary<StreamRef, List<TaggedTextItem>> Partials;
        public TaggingContentRewriter(PageContents contents, HashSet<String> operatorsToSkip)
          : base(contents, operatorsToSkip)
        {
            // Comma-separated operator names for the base class's indent sets; repeats such as f
            // and B collapse in the HashSet.
            const string indentRight = "gs,q,Tz,Tc,Tw,Ts,s,f,f*,B,B*,b,b*,f,f*,B,B*,b,b*,m,l,c,v,y,h,re,W,W*,S,Do,BI";
            const string outdentLeft = "Q,ET,EMC,EX,n";
            IndentRightCommands = new HashSet<String>(indentRight.Split(','));
            IndentLeftCommands = new HashSet<String>(outdentLeft.Split(','));
        }
        /// <summary>
        /// Current stream's builder; the two flags below are shared across streams, not kept per
        /// stream.
        /// </summary>
        private StringBuilder sb;
        private bool inEx;
        /// <summary>
        /// True while an /Artifact BMC opened by Rewrite still waits for its EMC.
        /// </summary>
        private bool inArtifact;
        public override void StreamChanging(Int32 oldID, Int32 newID)
        {
            // Leaving a stream undoes the indent added on entry; the lookup succeeds because
            // entering a stream always records it.
            if (oldID != 0)
            {
                IndentLevel--;
                var pageOrXObjectID = StreamIDToPageOrXObjectID[oldID];
            }
            if (newID != 0)
            {
                var pageOrXObjectID = 0;
                if (!StreamIDToPageOrXObjectID.TryGetValue(newID, out pageOrXObjectID))
                {
                    pageOrXObjectID = newID;
                    StreamIDToPageOrXObjectID[newID] = pageOrXObjectID;
                }

                // A stream seen before gets its old builder back and output is appended; flags
                // reset only when a builder is first created, so a revisited stream inherits the
                // previous stream's state.
                StringBuilders.TryGetValue(newID, out sb);
                if (sb == null)
                {
                    sb = new StringBuilder();
                    StringBuilders[newID] = sb;
                    inEx = false; inArtifact = false;
                }
                IndentLevel++;
            }
        }
        public override void Rewrite(Doc doc, String command, String op, Int32 id, Int32 offset, Int32 length)
        {
            var loc = new StreamRef(id, offset);
            List<TaggedTextItem> drawTextOperators = null;
            if (Partials.TryGetValue(loc, out drawTextOperators))
            {
                // A single DrawImageOperator is tagged whole as an image; any other list goes
                // through the text path.
                var drawImageOperator = drawTextOperators.Count == 1 ? drawTextOperators[0] as DrawImageOperator : null;
                if (drawImageOperator != null) WriteTaggedImage(doc, loc, command, drawImageOperator.Mcid);
                else WriteTaggedText(command, drawTextOperators);
                return;
            }
            // Opens an artifact that stays open across later operators, with the triggering
            // operator inside: BT writes "/Artifact BMC" then an indented BT, and a later ET
            // writes ET then EMC through the block below.
            if ((op == "BT" || op == "cm" || op == "Tf" || op == "SCN" || op == "scn" || op == "sh" || op == "BDC" || op == "BMC" || op == "BI") && !inArtifact)
            {
                outsert("/Artifact BMC");
                IndentLevel++;
                outsert(command);
                inArtifact = true;
                return;
            }
            if ((op == "ET" || op == "Q" || op == "BX" || op == "EX" || op == "EMC" || op == "ID" || op == "EI" || op == "RG") && inArtifact)
            {
                outsert(command);
                IndentLevel--;
                outsert("EMC");
                inArtifact = false;
                return;
            }
            // Only operators not taken by the two artifact blocks reach here, so EX sets inEx only
            // when no artifact is open.
            if (op == "EX") inEx = true;
            else if (op == "n") inEx = false;
            else if (op == "cm") { if (inEx) TextBlocksContainingIllegalCm.Add(id); }
            bool condition = false;
            // These operators, when they get this far, receive a single-operator /Artifact
            // wrapper.
            if (op == "gs" || op == "sh" || op == "BI" || op == "Do" || op == "BDC" || op == "MP") condition = true;
            if (condition) outsert("/Artifact BMC");
            outsert(command);
            if (condition) outsert("EMC");
        }
        /// <summary>
        /// Items are grouped by CustomTag: a tag change closes the previous group with EMC and
        /// writes the new opening text, and the last group closes after the loop. Items other than
        /// PartialDrawTextOperator are skipped.
        /// </summary>
        void WriteTaggedText(String command, List<TaggedTextItem> items)
        {
            String tag = null;
            double removed = 0.0;
            bool[] isString = null;
            double[] num = null;
            foreach (var item in items)
            {
                var partial = item as PartialDrawTextOperator;
                if (partial != null)
                {
                    if (partial.CustomTag != tag)
                    {
                        if (tag != null) outsert("EMC");
                        if (partial.CustomTag != null) outsert(partial.CustomTag);
                        tag = partial.CustomTag;
                    }
                    // A partial item keeps only the strings of its own spans and turns every other
                    // string into a gap of the same width, so several copies of one TJ each draw
                    // their part at the original positions.
                    if (partial.IsPartialOperator)
                    {
                        if (partial.Mcid >= 0) outsert(String.Concat("/P <</MCID ", partial.Mcid, ">> BDC"));
                        insert("[");
                        var args = Parse(command);
                        int i;
                        // The first partial item measures the array once: strings get their span
                        // width, numbers their negated value, and removed sums them into the total
                        // advance. Example: [(Ab) -120 (cd)] with widths 500 and 400 gives 500,
                        // 120, 400 and removed 1020.
                        if (num == null)
                        {
                            isString = new bool[args.Count];
                            num = new double[args.Count];
                            var spanIndex = 0;
                            for (i = 0; i < args.Count; i++)
                            {
                                var word = args[i];
                                isString[i] = (word[0] == '(') || (word[0] == '<');
                                if (isString[i])
                                {
                                    // String arguments pair with TextSpan entries in order, so
                                    // TextSpan needs one entry per string argument.
                                    var span = partial.TextSpan[spanIndex++];
                                    num[i] = span.GetTextWidth(0, span.RawText.Length);
                                }
                                else
                                {
                                    var n = 0.0;
                                    Utilities.TryParseDouble(word, out n);
                                    num[i] = -n;
                                }
                                removed += num[i];
                            }
                        }
                        else
                        {
                            // Each later copy starts with +removed; in TJ a positive number moves
                            // the pen back, undoing the previous copy's advance.
                            insert(NumAtom.Encode(removed));
                            insert(" ");
                        }

                        // Continuing the example, an item holding span 0 writes [(Ab) -120 -400
                        // ]TJ and one holding span 1 writes [1020 -500 -120 (cd) ]TJ.
                        var min = partial.TextSpanIndex;
                        var max = min + partial.Fragments.Count - 1;
                        int ii = 0;
                        for (i = 0; i < args.Count; i++)
                        {
                            string arg = args[i];
                            if (isString[i])
                            {
                                var span = partial.TextSpan[ii];
                                if (span.TextSpanIndex >= min && span.TextSpanIndex <= max) insert(arg);
                                else insert(NumAtom.Encode(-num[i]));
                                ii++;
                            }
                            else insert(NumAtom.Encode(-num[i]));
                            insert(" ");
                        }
                        // The array goes out inline without indentation; outsert adds spaces
                        // before ]TJ and ends the line, which PDF reads as whitespace.
                        outsert("]TJ");
                        if (partial.Mcid >= 0) outsert("EMC");
                    }
                    else
                    {
                        // A whole operator is copied unchanged, inside an MCID sequence when the
                        // item has one.
                        if (partial.Mcid >= 0) outsert(String.Concat("/P <</MCID ", partial.Mcid, ">> BDC"));
                        outsert(command);
                        if (partial.Mcid >= 0) outsert("EMC");
                    }
                }
            }
            if (tag != null) outsert("EMC");
        }
        /// <summary>
        /// Drops the leading slash and the last three characters of a "/Name Do" command: "/Im1 Do"
        /// gives "Im1". Returns the first element of the found resource tuple, or null.
        /// </summary>
        IndirectObject GetXObjectResource(Doc doc, String atom, Int32 pageOrXObjectID)
        {
            var name = atom.Substring(1, atom.Length - 3).Trim();
            var value = PageContents.GetResourceFromPage(doc.Page, pageOrXObjectID, "XObject", name);
            return value == null ? null : value.Item1;
        }
        /// <summary>
        /// The MCID is written with no check for a negative value.
        /// </summary>
        void WriteTaggedImage(Doc doc, StreamRef loc, String atom, Int32 mcid)
        {
            outsert(String.Concat("/P <</MCID ", mcid, ">> BDC"));
            outsert(atom);
            outsert("EMC");
        }
        void insert(String s)
        {
            sb.Append(s);
        }
        /// <summary>
        /// One space per indent level, then the text and a newline.
        /// </summary>
        void outsert(String s)
        {
            for (var i = 0; i < IndentLevel; i++) sb.Append(' ');
            sb.AppendLine(s);
        }
        /// <summary>
        /// Splits an operator's text into literal strings, hex strings and numbers, skipping
        /// brackets, whitespace and names: "[(Hi) -250 &lt;0041&gt;]TJ" gives "(Hi)", "-250",
        /// "&lt;0041&gt;". An end before the start stops the scan.
        /// </summary>
        static List<String> Parse(string s)
        {
            var results = new List<String>();
            for (int i = 0; i < s.Length; i++)
            {
                int end = -1;
                if (s[i] == '(')
                {
                    end = ParseString(i, s);
                    if (end < i) break;
                }
                else if (s[i] == '<')
                {
                    end = ParseHexString(i, s);
                    if (end < i) break;
                }
                else if ((s[i] >= '0' && s[i] <= '9') || s[i] == '.' || s[i] == '-')
                {
                    end = ParseNumber(i, s);
                    if (end < i) break;
                }
                if (end >= 0 && end >= i)
                {
                    results.Add(s.Substring(i, end - i + 1));
                    i = end;
                }
            }
            return results;
        }
        /// <summary>
        /// Counts nested parentheses and skips the character after a backslash, so "(a\)b)" closes
        /// at its last character; returns 0 when unclosed.
        /// </summary>
        static int ParseString(int i, string s)
        {
            var depth = 1;
            for (i = i + 1; i < s.Length; i++)
            {
                switch (s[i])
                {
                    case '(': ++depth; break;
                    case ')': if (--depth <= 0) return i; break;
                    case '\\': ++i; break; // also need to consume ESCaped char.
                }
            }
            return 0;
        }
        /// <summary>
        /// Returns the index of the first '&gt;' after i, or 0 when there is none.
        /// </summary>
        static int ParseHexString(int i, string s)
        {
            for (i = i + 1; i < s.Length; i++)
            {
                if (s[i] == '>') return i;
            }
            return 0;
        }
        /// <summary>
        /// Returns the index of the last digit or dot; '-' is accepted only first, so "-1.5-2"
        /// yields "-1.5" and then "-2".
        /// </summary>
        static int ParseNumber(int i, string s)
        {
            for (i = i + 1; i < s.Length; i++)
            {
                if (((s[i] >= '0' && s[i] <= '9') || s[i] == '.')) continue;
                break;
            }
            return i - 1;
        }
    }
}
