/*
 * Turns a document's layout analysis into tagged structure. MakeAccessible reads paragraphs,
 * header levels, lists and tables from the SemanticAnalysisOperation made in the constructor,
 * groups the paragraphs, and hands out marked-content IDs per page or form XObject. A
 * TaggingContentRewriter then rewrites the content streams around those items. Next it builds
 * element objects with doc.AddObject and links them through StructSet, nesting heading groups with
 * a stack and hanging list and table elements below them. Last it writes a parent entry for each
 * owner stream and annotation, applies optional font and metadata repair, and sets catalog
 * entries. The reading direction goes into static TagUtils state, which the table pass later reads
 * back.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Text;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf14.Internal.PdfA;

namespace WebAlvetor.ABCpdf11.Operations
{
    /// <summary>
    /// Operation to tag a document and make it accessible.
    /// </summary>
    /// <seealso cref="WebAlvetor.ABCpdf11.Operations.SemanticAnalysisOperation" />
    [Category("Component")]
    [Description("Operation to tag a document and make it accessible.")]
    public sealed class AccessibilityOperation
    {
        // Fields

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private SemanticAnalysisOperation mSem;

		/// <summary>
		/// On by default; when true, MakeAccessible patches composite fonts and also runs the
		/// conformance pass.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool mFixFonts = true;

        /// <summary>
        /// On by default; either this or mFixFonts starts the conformance pass, and both are passed
        /// to PdfUAConformer.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool mFixMetadata = true;

        /// <summary>
        /// When true, streams the rewriter flags for an illegal cm inside text are parsed into
        /// atoms and passed to Fix.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool mFixOperators = true;

        // Constructors

        /// <summary>
        /// Default constructor.
        /// </summary>
        /// <param name="doc">Doc instance on which to operate.</param>
        [Category("Settings")]
        [Description("Default constructor.")]
        public AccessibilityOperation(Doc doc)
		{

            // PageContents, TextOperation and the Find and Layout properties all forward to mSem,
            // so it must exist before the lines below use them.
            mSem = new SemanticAnalysisOperation(doc);

            // These change how the shared TextOperation extracts text: colour is included, and
            // clipped and artifact text is not reported. The paragraphs MakeAccessible reads are
            // built under these settings.
            PageContents.IncludeColor = true;
            TextOperation.ShowClippedText = false;
            TextOperation.ShowArtifactText = false;

            TextOperation.TabAffinity = 0.375;
		}

        // Properties

        /// <inheritdoc cref="SemanticAnalysisOperation.PageContents"/>
        public PageContents PageContents {
			get { return mSem.PageContents; }
			set
			{
				// Assigns only when a different instance is given, so setting the same
				// PageContents again leaves mSem untouched.
				if (mSem.PageContents != value)
				{
					mSem.PageContents = value;
				}
			}
        }

        public bool FixFonts { get { return mFixFonts; } set { mFixFonts = value; } }

        public bool FixMetadata { get { return mFixMetadata; } set { mFixMetadata = value; } }

        internal bool FixOperators { get { return mFixOperators; } set { mFixOperators = value; } }

        /// <inheritdoc cref="SemanticAnalysisOperation.FindTables"/>
        public bool FindTables { get { return SemanticAnalysisOperation.FindTables; } set { SemanticAnalysisOperation.FindTables = value; } }

        /// <inheritdoc cref="SemanticAnalysisOperation.FindLists"/>
        public bool FindLists { get { return SemanticAnalysisOperation.FindLists; } set { SemanticAnalysisOperation.FindLists = value; } }

        /// <inheritdoc cref="SemanticAnalysisOperation.FindHeaders"/>
        public bool FindHeaders { get { return SemanticAnalysisOperation.FindHeaders; } set { SemanticAnalysisOperation.FindHeaders = value; } }

        /// <inheritdoc cref="SemanticAnalysisOperation.FindFooters"/>
        public bool FindFooters { get { return SemanticAnalysisOperation.FindFooters; } set { SemanticAnalysisOperation.FindFooters = value; } }

        /// <inheritdoc cref="SemanticAnalysisOperation.FindStructure"/>
        public bool FindStructure { get { return SemanticAnalysisOperation.FindStructure;  } set { SemanticAnalysisOperation.FindStructure = value; } }

        /// <inheritdoc cref="SemanticAnalysisOperation.Layout"/>
        public LayoutMethod Layout { get { return SemanticAnalysisOperation.Layout; } set { SemanticAnalysisOperation.Layout = value; } }

		/// <summary>
		/// The Find and Layout properties above go through this getter, so they change mSem's
		/// settings directly.
		/// </summary>
		internal SemanticAnalysisOperation SemanticAnalysisOperation { get { return mSem; } }

		internal TextOperation TextOperation { get { return mSem.TextOperation; } }

		// Methods

		/// <summary>
		/// Make document accessible.
		/// </summary>
        public void MakeAccessible()
        {
            var to = TextOperation; 
            Doc doc = to.PageContents.Doc;
            // The catalog value is compared with a single string, and only an exact match gives
            // right-to-left. The result is stored in static TagUtils state, which also sets the
            // table cell order later in this method.
            TagUtils.ReadingDirectionLeftRight = doc.GetInfo(doc.Root, doc.XKIDO(1395951003)) != doc.XKIDO(1395949518);
            to.Direction = TagUtils.ReadingDirectionLeftRight ? XTextStyle.DirectionType.LeftToRight : XTextStyle.DirectionType.RightToLeft;

            // Paragraphs and HeaderLevels run in parallel: nums[z] is the header level of
            // paragraphs[z]. With no header levels, every paragraph counts as level 0.
            var paragraphs = mSem.Paragraphs;
            var nums = mSem.HeaderLevels;

            // groups holds paragraph groups in order. partialMap holds tagged items keyed by the
            // stream position where they start, for the rewriter. done collects every text
            // operator touched by a fragment. streamIndex holds the next MCID per page or form
            // XObject, and streamIDToPageOrXObjectID holds the owner first recorded for each
            // stream.
            var groups = new List<Group>();
            var partialMap = new Dictionary<StreamRef, List<TaggedTextItem>>();
            var done = new HashSet<DrawTextOperator>();
            var streamIndex = new SortedDictionary<int, int>();
            var streamIDToPageOrXObjectID = new SortedDictionary<int, int>();
            
            // sid, pid and mcid track the current stream, its owner and that owner's next MCID,
            // and StartStream saves and swaps them. A zero sid means no stream has started yet.
            int sid = 0, pid = 0, mcid = 0;
            Group g = null;
            for (var z = 0; z < paragraphs.Count; z++)
            {
                var p = paragraphs[z];
                var lvl = nums == null ? 0 : nums[z];
                // A new group starts unless the paragraph continues a run with the same positive
                // header level. Example: levels 1,1,0,2 give the groups {p0,p1}, {p2} and {p3},
                // and each group keeps its first paragraph as mP.
                if (g == null || lvl <= 0 || lvl != g.mLevel)
                {
                    g = new Group(p);
                    g.mLevel = lvl;
                    groups.Add(g);
                } 
                // o collects consecutive fragments. When Add refuses a fragment, the current
                // operator is closed into the group and a new one is opened with that fragment.
                PartialDrawTextOperator o = null;
                foreach (var l in p.Lines)
                {
                    if (l.Fragments != null)
                    {
                        foreach (var f in l.Fragments)
                        {
                            // Every touched operator is recorded so FinishCreate can tell which
                            // operators the fragments covered.
                            done.Add(f.DrawTextOperator);
                            if (o != null && !o.Add(f))
                            {
                                g.mItems.Add(o);
                                o = null;
                            }
                            if (o == null)
                            {
                                o = new PartialDrawTextOperator(to);
                                o.Add(f);
                                // A stream switch saves the old owner's MCID count and resumes the
                                // new owner's, so MCIDs stay unique within each page or form
                                // XObject.
                                if (o.StreamID != sid)
                                {
                                    StartStream(streamIndex, streamIDToPageOrXObjectID, ref sid, ref pid, ref mcid, o.StreamID, o.PageOrXObjectID);
                                }
                                // Only items whose block carries no custom tag get an MCID here; a
                                // custom tag takes its place.
                                o.CustomTag = p.Block == null ? null : p.Block.CustomTag;
                                if (o.CustomTag == null)
                                {
                                    o.Mcid = mcid++;
                                }
                                // The key is the first fragment's stream position, and several
                                // operators starting at the same position share one list.
                                var key = new StreamRef(f.StreamID, f.StreamOffset);
                                List<TaggedTextItem> s = null;
                                if (!partialMap.TryGetValue(key, out s))
                                {
                                    s = new List<TaggedTextItem>();
                                    partialMap[key] = s;
                                }
                                s.Add(o);
                            }
                        }
                    }

                    if (l.PixMap != null)
                    {
                        if (l.StreamID != sid)
                        {
                            // Images drawn inside a form XObject are owned by that XObject; all
                            // other images are owned by their page.
                            int x = TagUtils.IsFormXObject(doc, l.StreamID) ? l.StreamID : l.PageID;
                            StartStream(streamIndex, streamIDToPageOrXObjectID, ref sid, ref pid, ref mcid, l.StreamID, x);
                        }
                        var key = new StreamRef(l.StreamID, l.StreamOffset);
                        // Each image takes the next MCID and gets its own partialMap entry, which
                        // replaces any list already stored at that position.
                        var dio = new DrawImageOperator(doc, l.PageID, l.StreamID, mcid++, l.PixMap, l.Text, l.Rect);
                        var taggeds = new List<TaggedTextItem>();
                        taggeds.Add(dio);
                        g.mItems.Add(dio);
                        partialMap[key] = taggeds;
                    }
                    if (l.Annotation != null)
                    {
                        // Annotations are checked against the page, not the stream, and take no
                        // MCID; they are linked later by annotation ID.
                        if (l.PageID != pid)
                        {
                            StartStream(streamIndex, streamIDToPageOrXObjectID, ref sid, ref pid, ref mcid, l.StreamID, l.PageID);
                        }
                        var tai = new DrawAnnotationOperator(doc, l.PageID, l.Annotation, l.Text, l.Rect);
                        g.mItems.Add(tai);
                    }
                }
                // The pending operator is closed only at the end of the paragraph, so it comes
                // after any image or annotation items that were added to the group during the
                // paragraph.
                if (o != null)
                {
                    g.mItems.Add(o);
                }
            }
            // StartStream saves a count only on a switch, so the last owner's count is stored
            // here.
            if (sid != 0)
            {
                streamIndex[pid] = mcid;
            }

            // Partial operators are finished only after all paragraphs are walked, because done
            // must first hold every covered operator.
            foreach (var gg in groups)
            {
                foreach (var ob in gg.mItems)
                {
                    var pto = ob as PartialDrawTextOperator;
                    if (pto != null)
                    {
                        pto.FinishCreate(done);
                    }
                }
            }

            {
                // The seed holds the PDF text positioning and text showing operators; the rewriter
                // uses it while marking up the partialMap items in each stream.
                var seed = new HashSet<string>(new[] { "Td", "TD", "TJ", "Tj", "'" });
                var tcr = new TaggingContentRewriter(to.PageContents, seed);
                tcr.Partials = partialMap;
                tcr.StreamIDToPageOrXObjectID = streamIDToPageOrXObjectID;
                tcr.Rewrite();
                // StringBuilders hold the rewritten content for each stream object ID. Each one
                // replaces its stream's data, and the stream is then recompressed.
                foreach (var kvp in tcr.StringBuilders)
                {
                    var sob = to.PageContents.Doc.ObjectSoup[kvp.Key] as StreamObject;
                    if (sob != null)
                    {
                        sob.ClearData();
                        var stream = kvp.Value.ToString();
                        // When Fix moves atoms, the array's data is written without its first and
                        // last byte, which are the enclosing brackets, and the text form is
                        // skipped.
                        if (FixOperators && tcr.TextBlocksContainingIllegalCm.Contains(kvp.Key))
                        {
                            var arr = ArrayAtom.FromContentStream(stream);
                            if (Fix(doc, arr))
                            {
                                var dat = arr.GetData();
                                sob.SetData(dat, 1, dat.Length - 2);
                                stream = null;
                            }
                        }
                        if (stream != null)
                        {
                            sob.SetText(stream);
                        }
                        sob.Compress();
                    }
                }

                // Each page or form XObject that received MCIDs gets one Multi parent entry. Its
                // index is written on the owner object, so the parent tree below can be keyed by
                // it.
                var parents = new List<ParentItem>();
                var streamIDToParentsIndex = new SortedDictionary<int, int>();
                foreach (var kvp in streamIndex)
                {
                    doc.SetInfo(kvp.Key, doc.XKIDO(1394718530), parents.Count);
                    streamIDToParentsIndex[kvp.Key] = parents.Count;
                    parents.Add(new ParentItem(true));
                }

                // List and table paragraphs are not attached at once. For each such block, these
                // maps keep the paragraph's element (idToLIB), an integer read from the current
                // parent (idToLbdy) and that parent itself (idToLwNS), for use in the list and
                // table passes.
                var idToLwNS = new Dictionary<TextBlock, int>();
                var idToLIB = new Dictionary<TextBlock, int>();
                var idToLbdy = new Dictionary<TextBlock, int>();

                var cidMap = new Dictionary<string, int>();

                // o and root are linked to each other with the same two keys that StructSet uses
                // for kid and parent.
                var o = doc.AddObject(doc.XKIDO(1394714975));
                var root = doc.AddObject(doc.XKIDO(1394714911));
                doc.SetInfo(o, doc.XKIDO(1394714672), root);
                doc.SetInfo(root, doc.XKIDO(1394714685), o);

                // The stack holds the heading parents, with root at the bottom, and its depth
                // follows the heading levels.
                var kidsStack = new Stack<int>();
                kidsStack.Push(root);

                foreach (var gh in groups)
                {
                    if (gh.mItems.Count == 0)
                    {
                        continue;
                    }
                    bool addStructAgain = true;
                    // A group holding a single image or a single annotation gets its own element
                    // type; any other group becomes a text element.
                    DrawImageOperator di = gh.mItems.Count == 1 ? gh.mItems[0] as DrawImageOperator : null;
                    DrawAnnotationOperator r = gh.mItems.Count == 1 ? gh.mItems[0] as DrawAnnotationOperator : null;
                    var s = 0;
                    var pi = 0;
                    var f = new StringBuilder();
                    if (di == null && r == null)
                    {
                        s = doc.AddObject(doc.XKIDO(1394722464));
                        doc.SetInfo(s, doc.XKIDO(1394721115), gh.mP.Rect.String);
                        doc.SetInfo(s, doc.XKIDO(1394721100), gh.mP.Text);

                        if (gh.mLevel > 0)
                        {
                            doc.SetInfo(s, doc.XKIDO(1394721081), doc.XKIDO(1394721069) + gh.mLevel.ToString());
                        }
                        // Identical CSS strings share one indirect string object through cidMap,
                        // so a repeated style is stored once.
                        var _s = gh.mP.GetLineCSS() + gh.mP.GetParaCSS();
                        int cid = 0;
                        if (!cidMap.TryGetValue(_s, out cid))
                        {
                            var _o = new IndirectObject();
                            _o.Atom = new StringAtom(_s);
                            cid = doc.ObjectSoup.Add(_o);
                            cidMap[_s] = cid;
                        }
                        doc.SetInfo(s, doc.XKIDO(1394721120), cid);

                        // Kids are written as an array string: a plain MCID for page content, or
                        // an entry carrying both the MCID and the form XObject ID. Example: page
                        // items with MCIDs 0 and 1 give both numbers, each on its own line, inside
                        // brackets.
                        f.Append('[');
                        foreach (var i in gh.mItems)
                        {
                            // Items with a negative MCID are left out of both the kids string and
                            // the parent entries.
                            if (i.Mcid < 0)
                            {
                                continue;
                            }
                            // pi ends as the page of the last item kept. If no item was kept it
                            // stays 0, and the element is not linked below.
                            pi = i.PageID;
                            var j = i.XObjectID;
                            if (j > 0)
                            {
                                f.AppendLine(doc.XKIDO(1394721093));
                                f.AppendLine(i.Mcid.ToString());
                                f.Append(doc.XKIDO(1394721147));
                                f.Append(j.ToString());
                                f.AppendLine(doc.XKIDO(1394720780));
                            }
                            else
                            {
                                f.AppendLine(i.Mcid.ToString());
                            }
                            // The element is added to the parent entry of each kept item's owner,
                            // once per item.
                            int k = streamIDToParentsIndex[i.PageOrXObjectID];
                            parents[k].List.Add(s);
                        }
                        f.Append(']');

                        TextBlock _di = gh.mP.Block;

                        // List and table paragraphs are held back and attached later under their
                        // list item or table cell.
                        if (_di != null && (_di.ListType != TextListType.None || _di.TableColumns != null))
                        {
                            idToLIB[_di] = s;
                            idToLbdy[_di] = doc.GetInfoInt(kidsStack.Peek(), doc.XKIDO(1394717785));
                            idToLwNS[_di] = kidsStack.Peek();
                            addStructAgain = false;
                        }
                    }
                    else
                    {
                        if (r != null)
                        {
                            pi = r.PageID;
                            // The annotation subtype picks one of three element types.
                            if (r.Annotation.SubType == doc.XKIDO(1394717801))
                            {
                                s = doc.AddObject(doc.XKIDO(1394717826));
                            }
                            else if ((r.Annotation.SubType == doc.XKIDO(1394717774)))
                            {
                                s = doc.AddObject(doc.XKIDO(1394717910));
                            }
                            else
                            {
                                s = doc.AddObject(doc.XKIDO(1394717867));
                            }
                            doc.SetInfo(s, doc.XKIDO(1394721115), r.Rect.String);
                            // The kids entry refers to the annotation object and its page. The
                            // annotation gets a parent entry with a single element, and that
                            // entry's index is written back on the annotation.
                            f.AppendLine(doc.XKIDO(1394717595));
                            f.AppendLine(r.Annotation.ID.ToString());
                            f.Append(doc.XKIDO(1394717609));
                            f.Append(r.PageID.ToString());
                            f.AppendLine(doc.XKIDO(1394717474));
                            doc.SetInfo(r.Annotation.ID, doc.XKIDO(1394717507), parents.Count);
                            streamIDToParentsIndex[r.Annotation.ID] = parents.Count;
                            var _f = new ParentItem(false);
                            parents.Add(_f);
                            _f.List.Add(s);
                        }
                        else if (di != null)
                        {
                            pi = di.PageID;
                            s = doc.AddObject(doc.XKIDO(1394717498));
                            doc.SetInfo(s, doc.XKIDO(1394717577), di.Alt);
                            doc.SetInfo(s, doc.XKIDO(1394721115), di.Rect.String);
                            int _f = di.PageID;
                            // An image in a form XObject refers to that stream and uses the
                            // stream's parent entry; a page image uses the page's entry.
                            if (TagUtils.IsFormXObject(doc, di.StreamID))
                            {
                                _f = di.StreamID;
                                f.Append(doc.XKIDO(1394721093));
                                f.Append(di.Mcid.ToString());
                                f.Append(doc.XKIDO(1394717599));
                                f.Append(di.StreamID.ToString());
                                f.Append(doc.XKIDO(1394720780));
                            }
                            else
                            {
                                f.AppendLine(di.Mcid.ToString());
                            }
                            var index = streamIDToParentsIndex[_f];
                            parents[index].List.Add(s);
                        }
                    }
                    if (s != 0 && pi != 0)
                    {
                        doc.SetInfo(s, doc.XKIDO(1394717602), f.ToString());
                        if (addStructAgain)
                        {
                            // Example of heading placement: with the stack [root], a level 1 group
                            // attaches to root and is pushed. A level 2 group then attaches under
                            // it and is pushed too, and a later level 1 group pops back to [root]
                            // first. Level 0 groups attach to the top without changing the stack.
                            if (gh.mLevel > 0)
                            {
                                while (kidsStack.Count > gh.mLevel)
                                {
                                    kidsStack.Pop();
                                }
                            }
                            StructSet(doc, kidsStack.Peek(), s, pi);
                            if (gh.mLevel > 0)
                            {
                                var _f = gh.mLevel + 1;
                                if (kidsStack.Count < _f)
                                {
                                    kidsStack.Push(s);
                                }
                            }
                        }
                    }
                }

                // Each key is passed to StructSet as the page ID. A list goes under the element
                // recorded for its enclosing paragraph's block, or under root, using idToLbdy as
                // the index (-1 means the plain kid key). Each kid gets an item element that holds
                // the kid's held-back paragraph element, if there is one.
                if (mSem.Lists != null)
                {
                    foreach (var a in mSem.Lists)
                    {
                        var key = a.Key;
                        foreach (var b in a.Value)
                        {
                            var blockParent = b.GetTextParagraph();
                            var parent = blockParent == null ? null : blockParent.Block;
                            int lbody;
                            if (parent == null || !idToLbdy.TryGetValue(parent, out lbody))
                            {
                                lbody = -1;
                            }
                            var lid = doc.AddObject(doc.XKIDO(1394724968));
                            doc.SetInfo(lid, doc.XKIDO(1394711530), b.Rect.ToString(null));
                            doc.SetInfo(lid, doc.XKIDO(1394711538), b.ListType.ToString());
                            int index1;
                            if (parent == null || !idToLwNS.TryGetValue(parent, out index1))
                            {
                                index1 = root;
                            }
                            StructSet(doc, index1, lid, key, lbody);
                            for (var i = 0; i < b.Kids.Count; i++)
                            {
                                var bk = b.Kids[i];
                                int item = 0;
                                item = doc.AddObject(doc.XKIDO(1394711679));
                                doc.SetInfo(item, doc.XKIDO(1394721115), bk.Rect.ToString(null));
                                StructSet(doc, lid, item, key);
                                int body = 0;
                                // TryGetValue leaves body at 0 when the kid is absent, and 0 is
                                // treated as no element.
                                idToLIB.TryGetValue(bk, out body);
                                if (body > 0)
                                {
                                    StructSet(doc, item, body, key);
                                }
                            }
                        }
                    }
                }

                if (mSem.Tables != null)
                {
                    foreach (var a in mSem.Tables)
                    {
                        var key = a.Key;
                        foreach (var tbl in a.Value)
                        {
                            // Blocks without columns are not handled as tables and are skipped.
                            if (tbl.TableColumns == null)
                            {
                                continue;
                            }
                            // The rectangles of the first TableHeaderRows rows are united into the
                            // head area, and those of the remaining rows into the body area.
                            var head = new XRectStruct();
                            var body = new XRectStruct();
                            for (var i = 0; i < tbl.Kids.Count; i++)
                            {
                                var tr = tbl.Kids[i];
                                if (i < tbl.TableHeaderRows)
                                {
                                    head.Union(tr.Rect);
                                }
                                else
                                {
                                    body.Union(tr.Rect);
                                }
                            }

                            var blockParent = tbl.GetTextParagraph();
                            var parent = blockParent == null ? null : blockParent.Block;
                            int lbody;
                            if (parent == null || !idToLbdy.TryGetValue(parent, out lbody))
                            {
                                lbody = -1;
                            }

                            var tid = doc.AddObject(doc.XKIDO(1394724922));
                            doc.SetInfo(tid, doc.XKIDO(1394721115), tbl.Rect.ToString(null));

                            int index1;
                            if (parent == null || !idToLwNS.TryGetValue(parent, out index1))
                            {
                                index1 = root;
                            }

                            StructSet(doc, index1, tid, key, lbody);

                            var target = tid;
                            var wb = tid;
                            // With header rows, the rows go into two section elements. Without
                            // them, target and wb both stay tid, so the rows attach straight to
                            // the table.
                            if (tbl.TableHeaderRows > 0)
                            {
                                target = doc.AddObject(doc.XKIDO(1394725145));
                                doc.SetInfo(target, doc.XKIDO(1394721115), head.ToString(null));
                                StructSet(doc, tid, target, key);
                                wb = doc.AddObject(doc.XKIDO(1394725186));
                                doc.SetInfo(wb, doc.XKIDO(1394721115), body.ToString(null));
                                StructSet(doc, tid, wb, key);
                            }
                            for (var i = 0; i < tbl.Kids.Count; i++)
                            {
                                var tr = tbl.Kids[i];
                                var tridt = doc.AddObject(doc.XKIDO(1394724981));
                                doc.SetInfo(tridt, doc.XKIDO(1394721115), tr.Rect.ToString(null));
                                StructSet(doc, i < tbl.TableHeaderRows ? target : wb, tridt, key);
                                for (var j = 0; j < tr.Kids.Count; j++)
                                {
                                    // Cells are taken in reading order. For right-to-left, j
                                    // counts from the end, so with three cells j=0 picks index 2.
                                    var td = tr.Kids[TagUtils.ReadingDirectionLeftRight ? j : tr.Kids.Count - j - 1];
                                    var tdid = 0;
                                    // Cells in header rows and cells in body rows get different
                                    // element types.
                                    if (i < tbl.TableHeaderRows)
                                    {
                                        tdid = doc.AddObject(doc.XKIDO(1394725072));
                                    }
                                    else
                                    {
                                        tdid = doc.AddObject(doc.XKIDO(1394724863));
                                    }
                                    doc.SetInfo(tdid, doc.XKIDO(1394721115), td.Rect.ToString(null));
                                    StructSet(doc, tridt, tdid, key);
                                    for (var k = 0; k < td.Kids.Count; k++)
                                    {
                                        TextBlock tbt = td.Kids[k];
                                        int idpp = 0;
                                        idToLIB.TryGetValue(tbt, out idpp);
                                        if (idpp > 0)
                                        {
                                            StructSet(doc, tdid, idpp, key);
                                        }
                                    }
                                    // A cell with no kids is still given a text entry, an empty
                                    // one.
                                    if (td.Kids.Count == 0)
                                    {
                                        doc.SetInfo(tdid, doc.XKIDO(1394721100), string.Empty);
                                    }
                                }
                            }
                        }
                    }
                }

                // The parent tree's count is set on o. Then, for each entry, its index is written
                // followed by its value: an array object of element IDs for a Multi entry, or the
                // single element ID otherwise.
                int parentTreeId = 0;
                parentTreeId = doc.AddObject(doc.XKIDO(1394710979));
                doc.SetInfo(o, doc.XKIDO(1394710925), parentTreeId);

                doc.SetInfo(o, doc.XKIDO(1394710193), parents.Count);

                for (var i = 0; i < parents.Count; i++)
                {
                    var gh = parents[i];
                    // Multi entries belong to pages or form XObjects; the single entries are the
                    // annotation ones, each holding exactly one element.
                    if (gh.Multi)
                    {
                        var b = new StringBuilder(doc.XKIDO(1394716168));
                        foreach (var ii in gh.List)
                        {
                            b.Append(string.Format(doc.XKIDO(1394710237), ii));
                        }
                        b.Append(']');
                        var iarray = doc.AddObject(b.ToString());

                        doc.SetInfo(parentTreeId, doc.XKIDO(1394710250), i);
                        doc.SetInfo(parentTreeId, doc.XKIDO(1394710104), iarray);
                    }
                    else
                    {
                        doc.SetInfo(parentTreeId, doc.XKIDO(1394710250), i);
                        doc.SetInfo(parentTreeId, doc.XKIDO(1394710104), gh.List[0]);
                    }
                }

                // Each distinct font object found in the page resources is collected, and only
                // composite fonts are then patched.
                if (FixFonts)
                {
                    var fonts = new HashSet<FontObject>();
                    foreach (var page in doc.ObjectSoup.Catalog.Pages.GetPageArrayAll())
                    {
                        foreach (var i in page.GetResourcesByType(StringID.AbcpdfcoreFont, true, true, true, true))
                        {
                            var fob = page.ResolveObj(i) as FontObject;
                            if (fob != null)
                            {
                                fonts.Add(fob);
                            }
                        }
                    }
                    foreach (var j in fonts)
                    {
                        if (j.IsComposite)
                        {
                            var did = j.Descendent;
                            // On the descendant font, one entry is set when a second entry has a
                            // given value and a third is empty.
                            if (doc.GetInfo(did, doc.XKIDO(1394721211)) == doc.XKIDO(1394715288) && doc.GetInfo(did, doc.XKIDO(1394710223)) == string.Empty)
                            {
                                doc.SetInfo(did, doc.XKIDO(1394710213), doc.XKIDO(1394709959));
                            }
                            // If the font has no stream under this key, a new flate-compressed
                            // stream holding fixed text is created and referenced.
                            var stm = doc.ObjectSoup.Catalog.ResolveObj(Atom.GetItem(j.Atom, doc.XKIDO(1394715441))) as StreamObject;
                            if (stm == null)
                            {
                                stm = new StreamObject(doc.ObjectSoup);
                                stm.SetText(doc.XKIDO(1394710173));
                                stm.CompressFlate();
                                Atom.SetItem(j.Atom, doc.XKIDO(1394715441), new RefAtom(stm));
                            }
                        }
                    }
                }

                // Conformance runs on a reincarnated copy. Errors and messages are collected but
                // never read, and any exception is ignored, which leaves the tagging done above in
                // place.
                if (FixMetadata || FixFonts)
                {
                    try
                    {
                        var errors = new List<string>();
                        var messages = new List<string>();
                        using (var reincarnated = new ReincarnatedDoc())
                        {
                            reincarnated.Reincarnate(doc.mDoc, null);
                            using (var conformer = new PdfUAConformer(reincarnated, FixMetadata, FixFonts))
                            {
                                if (!conformer.IsNull)
                                {
                                    conformer.Errors = errors;
                                    conformer.Messages = messages;
                                    XUtils.MakeConformant(doc.mDoc, conformer == null ? null : conformer.InvokeDelegate);
                                }
                            }
                        }
                    }
                    catch { }
                }

                // The catalog entry is set only when the catalog does not already carry it.
                if (doc.GetInfo(doc.Root, doc.XKIDO(1394710235)) == string.Empty)
                {
                    doc.SetInfo(doc.Root, doc.XKIDO(1394710235), doc.XKIDO(1394710127));
                }
                // These catalog entries are written every time; the last one links the catalog to
                // o.
                doc.SetInfo(doc.Root, doc.XKIDO(1394710213), doc.XKIDO(1394710115));
                doc.SetInfo(doc.Root, doc.XKIDO(1394709979), doc.XKIDO(1394715456));
                doc.SetInfo(doc.Root, doc.XKIDO(1394710202), o);
            }
        }

        /// <summary>
        /// Attaches under the plain kid key, with no index.
        /// </summary>
        private static void StructSet(Doc doc, int parentID, int kidID, int pageID)
        {
            StructSet(doc, parentID, kidID, pageID, -1);
        }

        /// <summary>
        /// Links kidID under parentID, and parentID back on kidID. A nonnegative index writes under
        /// a key built from that index instead of the plain kid key, and a positive pageID is also
        /// recorded on the kid.
        /// </summary>
        private static void StructSet(Doc doc, int parentID, int kidID, int pageID, int index)
        {
            if (index >= 0)
            {
                doc.SetInfo(parentID, doc.XKIDO(1394710197) + index.ToString() + doc.XKIDO(1394715359), kidID);
            }
            else
            {
                doc.SetInfo(parentID, doc.XKIDO(1394714672), kidID);
            }
            doc.SetInfo(kidID, doc.XKIDO(1394714685), parentID);
            if (pageID > 0)
            {
                doc.SetInfo(kidID, doc.XKIDO(1394710245), pageID);
            }
        }

        /// <summary>
        /// Example: page 10's stream 11 hands out MCIDs 0 to 2, and switching to stream 20 saves 3
        /// for owner 10 while owner 20 starts at 0. Returning to stream 11 resumes at 3. A stream
        /// keeps the first owner recorded for it, and streams with the same owner share one count.
        /// </summary>
        private static void StartStream(IDictionary<int, int> mcidCounts, IDictionary<int, int> streamOwners, ref int streamID, ref int ownerID, ref int mcid, int newStreamID, int newOwnerID)
        {
            if (streamID != 0)
            {
                mcidCounts[ownerID] = mcid;
            }
            streamID = newStreamID;
            if (!streamOwners.TryGetValue(streamID, out ownerID))
            {
                ownerID = newOwnerID;
                streamOwners[streamID] = ownerID;
            }
            if (!mcidCounts.TryGetValue(ownerID, out mcid))
            {
                mcid = 0;
                mcidCounts[ownerID] = 0;
            }
        }

        /// <summary>
        /// Fixes content stream operators for Tc where an illegal cm snuck in through layout analysis.
        /// </summary>
        private static bool Fix(Doc doc, ArrayAtom contents)
        {
            // index holds the position of the most recent q, and any Q clears it to -1. At each Tc
            // after a q, the seven atoms from six before the reported position up to it are moved
            // one by one to the q's position. Each insert shifts the source up by one, hence
            // RemoveAt(start + i + 1). Y reports whether any move happened.
            int index = -1;
            bool Y = false;

            foreach (var q in OpAtom.Find(contents, new string[] { "q", "Q", "Tc" }))
            {
                OpAtom.GetParameters(contents, q.Item2);
                switch (q.Item1)
                {
                    case "Q":
                        index = -1;
                        break;
                    case "q":
                        index = q.Item2;
                        break;
                    case "Tc":
                        if (index >= 0)
                        {
                            Y = true;
                            int start = q.Item2 - 6;
                            for (int i = 0; i < 7; i++)
                            {
                                contents.Insert(index + i, contents[start + i]);
                                contents.RemoveAt(start + i + 1);
                            }
                        }
                        break;
                }
            }

            return Y;
        }

        /// <summary>
        /// A parent tree entry: the element IDs for one page or form XObject (Multi), or the single
        /// element of one annotation.
        /// </summary>
        private struct ParentItem
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public List<int> List;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public bool Multi;

            public ParentItem(bool multi)
            {
                List = new List<int>();
                Multi = multi;
            }
        }

        /// <summary>
        /// A run of paragraphs tagged as one element. It holds the items in content order, the
        /// first paragraph as mP (which supplies the rect, text and CSS) and the header level,
        /// which is 0 for body text.
        /// </summary>
        private sealed class Group
        {
            public List<TaggedTextItem> mItems;
            public TextParagraph mP;
            public int mLevel;

            public Group(TextParagraph paragraph)
            {
                mP = paragraph;
                mItems = new List<TaggedTextItem>();
                mLevel = 0;
            }
        }

        /// <summary>
        /// The choices for the Layout property, which forwards to the analysis.
        /// </summary>
        public enum LayoutMethod
        {
            None = 0,
            Recursive = 1,
            TopDownLeftRight = 2,
            TopDownRightLeft = 3,
        }
    }
}
