/*
 * Rewrites content-stream operators into one StringBuilder per stream, one indented line per
 * command, wrapping them in "<Artifact>" and "</Artifact>" lines or in numbered "BDC" sections.
 * StreamChanging must run before Rewrite, because it selects the current builder (creating it on
 * first use) and adjusts IndentLevel. Rewrite first looks up the operator's stream and offset in
 * Partials and routes matches to the text or image writers; other operators get Artifact wrapping
 * driven by two flags on the rewriter. Partial text operators are rebuilt as TJ arrays in which
 * strings outside an item's fragments become spacing numbers. Streams that contain cm inside a
 * BT/ET block are collected in TextBlocksContainingIllegalCm.
 */
using System;
using System.Collections.Generic;
using System.Text;

using WebAlvetor.ABCpdf10.Atoms;
using WebAlvetor.ABCpdf10.Objects;
using WebAlvetor.ABCpdf10.Web;

namespace WebAlvetor.ABCpdf10.Operations {
    sealed class TaggingContentRewriter: ContentRewriter {

        /// <summary>
        /// Keyed by stream ID and offset; the value lists the tagged items drawn by the operator at
        /// that position. Like StreamIDToPageOrXObjectID it is not created here, so the caller must
        /// assign it before any rewriting.
        /// </summary>
        public Dictionary<StreamRef, List<TaggedTextItem>> Partials; /* key: stream, offset */
        /// <summary>
        /// StreamChanging adds an identity entry for any stream it has not seen before.
        /// </summary>
        public IDictionary<int, int> StreamIDToPageOrXObjectID;
        /// <summary>
        /// Sorted by stream ID, so enumeration yields the streams' output in ascending ID order.
        /// </summary>
        public IDictionary<int, System.Text.StringBuilder> StringBuilders = new SortedDictionary<int, System.Text.StringBuilder>();
        /// <summary>
        /// Stream IDs in which a cm operator appeared after BT and before the next ET.
        /// </summary>
        public System.Collections.Generic.ISet<int> TextBlocksContainingIllegalCm = new System.Collections.Generic.HashSet<int>();

        /// <summary>
        /// Current stream's builder. Every write goes here, so it is null until StreamChanging has
        /// run with a nonzero ID.
        /// </summary>
        private System.Text.StringBuilder tb_builder;
        /// <summary>
        /// True between BT and ET in the current stream.
        /// </summary>
        bool tb_beginTextBlock;
        /// <summary>
        /// True while an Artifact section opened by Rewrite is waiting for a closing operator.
        /// </summary>
        bool tb_insideTagging;

        /// <summary>
        /// Fills the base class's two indentation command sets from comma-separated operator lists.
        /// </summary>
        public TaggingContentRewriter(PageContents contents, HashSet<string> operatorsToSkip) : base(contents, operatorsToSkip) {
            var inserted = "SCN,scn,cs,CS,BMC,BDC,DP,MP";
            this.IndentRightCommands = new HashSet<string>(inserted.Split(','));
            var sucked = "gs,Tj,TJ,b,B,b*,B*,f,f*,g,G,k,K,n,rg,RG,rb,RB,co,CO,sc,SC,ss,SS,s,S,q,Q";
            this.IndentLeftCommands = new HashSet<string>(sucked.Split(','));
        }

        /// <summary>
        /// An ID of 0 means there is no stream on that side. Leaving a stream decrements
        /// IndentLevel and entering one increments it, so indentation stays balanced across
        /// switches.
        /// </summary>
        public override void StreamChanging(int oldID, int newID) {
            if (oldID != 0){
                this.IndentLevel--;
                var xObjectID = this.StreamIDToPageOrXObjectID[oldID];

            }
            if (newID != 0){
                /* New stream, so increment. */
                int p;
                if (!this.StreamIDToPageOrXObjectID.TryGetValue(newID, out p)) {
                    p = newID;
                    this.StreamIDToPageOrXObjectID[newID] = p;
                }

                // A revisited stream reuses its builder, so its output continues where it stopped.
                // The two flags are reset only when a builder is created, so on a revisit they
                // keep whatever the previous stream left.
                this.StringBuilders.TryGetValue(newID, out tb_builder);
                if (tb_builder == null) {
                    tb_builder = new System.Text.StringBuilder();
                    this.StringBuilders[newID] = tb_builder;
                    /* Per stream. */
                    tb_beginTextBlock = false;
                    tb_insideTagging = false;
                }
                this.IndentLevel++;
            }
        }

        /// <summary>
        /// id and offset locate the operator in its stream; command is its full text and op its
        /// operator name.
        /// </summary>
        public override void Rewrite(Doc doc, string command, string op, int id, int offset, int length) {
            StreamRef where = new StreamRef(id, offset);
            List<TaggedTextItem> texts = null;
            if (this.Partials.TryGetValue(where, out texts)){
                /* Can't call normal code, because needs its own raw text computation for partial. */
                if (texts.Count == 1 && texts[0] is DrawImageOperator){
                    DrawImageOperator dio = texts[0] as DrawImageOperator;
                    this.write_DrawImageOperator(doc, where, command, dio.Mcid);
                }else{
                    this.write_DrawTextOperator(command, texts);
                }
                return;
            }
            // An opening operator starts an Artifact section only when none is open, writing its
            // own command one level deeper. While a section is open, further opening operators
            // fall through to the plain handling below.
            if ((op == "BT" || op == "q" || op == "BI" || op == "S" || op == "W" || op == "W*" || op == "n")
                && !this.tb_insideTagging){

                    this.write_NotCatchedTag("<Artifact>");
                    this.IndentLevel++;
                    this.write_NotCatchedTag(command);
                    this.tb_insideTagging = true;
                    return;

            }else if ((op == "Q" || op == "ET" || op == "EI" || op == "EMC" || op == "f" || op == "F"
             || op == "f*" || op == "b*" || op == "B*" || op == "b" || op == "B")
              && this.tb_insideTagging){

                // A closing operator writes itself and then ends the open section; when none is
                // open, it falls through and is written plainly. ET clears the text-block flag
                // here because this branch returns before the BT/ET tracking below.
                this.write_NotCatchedTag(command);
                this.IndentLevel--;
                this.write_NotCatchedTag("</Artifact>");
                this.tb_insideTagging = false;
                if (op == "ET") this.tb_beginTextBlock = false;
                return;
            }

            /* Additionally, if we find 'cm' (4x1), and block has 'BT'
             * in between and no 'ET', we shall define a flag 'block has cm' -> such blocks
             * should be skipped and stored in the list for further analysis and decision-making. */

            if (op == "BT"){
                this.tb_beginTextBlock = true;
            }else if (op == "ET"){
                this.tb_beginTextBlock = false;
            }else if (op == "cm"){
                // The stream ID is only recorded here; the cm operator is still written below.
                if (this.tb_beginTextBlock){
                    this.TextBlocksContainingIllegalCm.Add(id);
                }
            }

            bool insideArtifact = false;
            // cm, re, path-ending and clip operators that reach this point each get their own
            // Artifact section around the single command.
            if (op == "cm" || op == "re" || op == "W" || op == "W*" || op == "n" || op == "S"){
                insideArtifact = true;
            }
            if (insideArtifact){
                this.write_NotCatchedTag("<Artifact>");
            }
            this.write_NotCatchedTag(command);
            if (insideArtifact){
                this.write_NotCatchedTag("</Artifact>");
            }
        }

        /// <summary>
        /// Items that are not PartialDrawTextOperator are ignored. A change of CustomTag closes the
        /// previous custom section and opens the new one, and the last open one is closed after the
        /// loop.
        /// </summary>
        private void write_DrawTextOperator(string raw, List<TaggedTextItem> items){
            string oldCustomTag = null;
            double width = 0;
            bool[] simple = null;
            double[] me = null;
            foreach (var i in items) {
                var p = i as PartialDrawTextOperator;

                if (p != null){
                    if (p.CustomTag != oldCustomTag){
                        /* If one op had custom tag and other didn't, loops BOTH end-of-tag
                         * and start being tag without any commands in between.
                         * We do not know how to handle it right now and it seems
                         * extremely seldom used. */
                        if (oldCustomTag != null){
                            this.write_NotCatchedTag("</Artifact>");
                        }
                        if (p.CustomTag != null){
                            this.write_NotCatchedTag(p.CustomTag);
                        }
                        oldCustomTag = p.CustomTag;
                    }
                    // Rebuilds the operator as a TJ array that keeps only this item's fragments.
                    // Each string outside the fragment range is replaced by its negated width, and
                    // numeric atoms keep their original value, because me stores them negated and
                    // they are negated again on output.
                    if (p.IsPartialOperator){
                        if (p.Mcid >= 0){
                            this.write_NotCatchedTag(String.Format("<{0} BDC>", p.Mcid));
                        }
                        this.write_RawTextUnsafe("[");
                        var all = SplitRawStringToAtoms(raw);

                        // Widths are computed once, on the first partial item, and reused for
                        // later ones, which therefore depend on the same raw text and TextSpan
                        // order. Later items instead start their array with the summed width as a
                        // leading adjustment.
                        if (me == null){
                            int counter = 0;
                            simple = new bool[all.Count];
                            me = new double[all.Count];

                            for (int i0 = 0; i0 < all.Count; i0++) {
                                var r = all[i0];
                                // Atoms starting with '(' or '<' are strings and consume TextSpan
                                // entries in order; all other atoms are numbers, stored negated.
                                simple[i0] = r[0] == '(' || r[0] == '<';
                                if (simple[i0]){
                                    var x = p.TextSpan[counter++];
                                    me[i0] = x.GetTextWidth(0, x.RawText.Length);
                                }else{
                                    double test = 0;
                                    WebAlvetor.ABCpdf14.Internal.Utilities.TryParseDouble(r, out test);
                                    me[i0] = test*(-1.0);
                                }
                                width += me[i0];
                            }
                        }else{
                            this.write_RawTextUnsafe(NumAtom.Encode(width));
                            this.write_RawTextUnsafe(" ");
                        }
                    
                        // first and last bound the TextSpanIndex range of this item's fragments;
                        // for example, index 3 with two fragments covers spans 3 and 4.
                        int first = p.TextSpanIndex;
                        int last = first + p.Fragments.Count - 1;
                        int u = 0;
                        for (int i1 = 0; i1 < all.Count; i1++) {
                            var me2 = all[i1];
                            if (simple[i1]){
                                var x = p.TextSpan[u];

                                if (x.TextSpanIndex >= first && x.TextSpanIndex <= last){
                                    this.write_RawTextUnsafe(me2);
                                }else{
                                    this.write_RawTextUnsafe(NumAtom.Encode(-me[i1]));
                                }
                                u++;
                            }else{
                                this.write_RawTextUnsafe(NumAtom.Encode(-me[i1]));
                            }
                            this.write_RawTextUnsafe(" ");
                        }

                        this.write_NotCatchedTag(@"] TJ");
                        if (p.Mcid >= 0){ /* we do not close what has not began (regardless of what marker it is) */
                            this.write_NotCatchedTag("</Artifact>");
                        }

                    }else{
                        // A whole operator is copied unchanged, inside a BDC section when the item
                        // has an MCID of 0 or more.
                        if (p.Mcid >= 0){
                            this.write_NotCatchedTag(String.Format("<{0} BDC>", p.Mcid));
                        }
                        this.write_NotCatchedTag(raw);
                        if (p.Mcid >= 0){
                            this.write_NotCatchedTag("</Artifact>");
                        }
                    }
                }
            }
            if (oldCustomTag != null){
                this.write_NotCatchedTag("</Artifact>");
            }
        }

        /// <summary>
        /// Strips the leading slash and trailing "Do": "/I5 Do" has length 6, so Substring(1, 3)
        /// gives "I5 ", which trims to "I5". A null lookup gives null; otherwise the first tuple
        /// item is returned.
        /// </summary>
        private IndirectObject GetImageXObject(Doc doc, string raw, int mcid){
            /* Format is: "/I5 Do" -> we need to get "I5" and move it through resources to get right XObject. */
            var name = raw.Substring(1, raw.Length - 3).Trim();
            var result = this.PageContents.GetResourceFromPage(doc.Page, mcid, "XObject", name);
            if (result == null) return null;
            return result.Item1;
        }

        /// <summary>
        /// Writes the image command inside a BDC section numbered mcid, closed with the same line
        /// that text sections use.
        /// </summary>
        private void write_DrawImageOperator(Doc doc, StreamRef where, string raw, int mcid){
            this.write_NotCatchedTag(String.Format("<{0} BDC>", mcid));
            this.write_NotCatchedTag(raw);
            this.write_NotCatchedTag("</Artifact>");
        }



        /// <summary>
        /// Appends without indentation or a newline, so the pieces of a TJ array stay on one line
        /// until write_NotCatchedTag ends it.
        /// </summary>
        private void write_RawTextUnsafe(string a){
            this.tb_builder.Append(a);
        }
        
        /// <summary>
        /// Indents one space per IndentLevel and ends the line.
        /// </summary>
        private void write_NotCatchedTag(string tag){
            for (int i = 0; i < this.IndentLevel; i++) {
                this.tb_builder.Append(" ");
            }
            this.tb_builder.AppendLine(tag);
        }
        


        /// <summary>
        /// Splits TJ operand text into string, hex-string and number atoms, skipping brackets,
        /// spaces and the operator name. For example, "[(Ab) -120 (c)] TJ" gives "(Ab)", "-120" and
        /// "(c)". A 0 returned by an end finder marks an unterminated atom and ends the split when
        /// the atom does not start at index 0.
        /// </summary>
        private static List<string> SplitRawStringToAtoms(string line){
            var result = new List<string>();
            for (int i = 0; i < line.Length; i++) {
                int index = -1;
                if (line[i] == '(') {
                    index = TaggingContentRewriter.EndParanthesis(i, line);
                    if (index < i) break; // error
                } else if (line[i] == '<') {
                    index = TaggingContentRewriter.EndAngleParanthesis(i, line);
                    if (index < i) break; // error
                } else if ((line[i] >= '0' && line[i] <= '9') || line[i] == '.' || line[i] == '-') {
                    index = TaggingContentRewriter.EndNumber(i, line);
                    if (index < i) break; // error
                }
                if (index >= 0 && index >= i) {
                    result.Add(line.Substring(i, index - i + 1));
                    // do not skip space
                    i = index;
                }
            }
            return result;
        }

        /// <summary>
        /// Counts nesting depth and skips the character after a backslash, so escaped parentheses
        /// leave the count unchanged. Returns the index of the balancing ')', or 0 when there is
        /// none.
        /// </summary>
        private static int EndParanthesis(int first, string line) {
            int result = first + 1;
            int count = 1; // support nested parantheses, they can exist
            for (; result < line.Length; result++) {
                switch (line[result]) {
                    case '(':
                        count++;
                        break;
                    case ')':
                        if (--count == 0)
                            return result;
                        break;
                    case '\\':
                        result++;
                        break;
                }
            }
            return 0; // error
        }

        /// <summary>
        /// Hex strings end at the first '&gt;'; no nesting applies.
        /// </summary>
        private static int EndAngleParanthesis(int first, string line) {
            for (int i = first + 1; i < line.Length; i++) {
                if (line[i] == '>') {
                    return i;
                }
            }
            return 0; // error
        }

        /// <summary>
        /// Returns the index of the last digit or dot. A sign is accepted only as the first
        /// character, which the caller has already checked; for example, "-1.5)" gives the index of
        /// '5'.
        /// </summary>
        private static int EndNumber(int first, string line) {
            int result = first + 1;
            for (; result < line.Length; result++){
                if ((line[result] < '0' || line[result] > '9') && line[result] != '.')
                    break;
            }
            return result - 1;
        }

    }
}
