/*
 * Extracts text from the pages of a PageContents by streaming each page's SVG-style XML into
 * DrawTextOperators that carry the clip state and text object in force, then filtering them into
 * TextFragments by page number, selection rectangles and clip region. Parsed operators are built
 * once, on the first GetTextFromContents call; the fragment list is rebuilt when GetText gets
 * different rects or page numbers, or when a setting that clears it changes. Concatenate joins
 * fragments into the result, removes line-end hyphens, applies substitutions and stamps each
 * fragment's StartPos. Select maps a character range of that result back to fragments, so GetText
 * must run first.
 */
using System.ComponentModel;
using System.Text;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using WebAlvetor.ABCpdf10.Objects;
using System;
using Err = WebAlvetor.ABCpdf14.PDFException;

using am = WebAlvetor.ABCpdf10.Operations.azmi;
using WebAlvetor.ABCpdf14.Internal.Drawing;
using System.Diagnostics;

#nullable enable

namespace WebAlvetor.ABCpdf10.Operations
{
    /// <summary>
    /// Operation to analyse and extract the text in a document.
    /// </summary>
    [Category("Component")]
    [Description("Operation to analyse and extract the text in a document.")]
    public sealed class TextOperation
    {
        /// <summary>
        /// Creates its own PageContents for doc and fills the default Substitutions table. All
        /// single quotes and primes share one replacement, all double quotes and double primes
        /// share another, and all dashes share a third. The ligatures map to their own values,
        /// except the two s-t ligatures, which share one. Callers can edit or replace the table
        /// before extracting text.
        /// </summary>
        [Category("Settings")]
        [Description("TextOperation constructor.")]
        public TextOperation(Doc doc)
        {
            // Only text is needed, so images and inline-image operators are left out. Non-clipping
            // path operators are dropped, but clipping paths are kept because getPages reads
            // clippath and use elements to decide which characters are clipped.
            contents = new PageContents(doc);
            contents.ExternalizeImages = false;
            contents.IncludeImages = false;
            contents.ExcludeInlineImageOperators = true;
            contents.ExcludeNonClippingPathOperators = true;

            // based on *US-ASCII* char mappings (http://en.wikipedia.org/wiki/US-ASCII)
            // and mappings here http://en.wikipedia.org/wiki/Unicode_equivalence#Examples
            subs.Add('‘', am.bkh(-420754555));   // U+2018 single left quotation mark
            subs.Add('’', am.bkh(-420754555));   // U+2019 single right quotation mark
            subs.Add('‚', am.bkh(-420754555));   // U+201A single low-9 quotation mark
            subs.Add('‛', am.bkh(-420754555));   // U+201B single high-reversed-9 quotation ma
            subs.Add('′', am.bkh(-420754555));   // U+2032 prime
            subs.Add('‵', am.bkh(-420754555));   // U+2035 reversed prime
            subs.Add('“', am.bkh(-420754547));   // U+201C left double quotation mark
            subs.Add('”', am.bkh(-420754547));   // U+201D right double quotation mark
            subs.Add('„', am.bkh(-420754547));   // U+201E double low-9 quotation mark
            subs.Add('‟', am.bkh(-420754547));   // U+201F double high-reversed-9 quotation mark
            subs.Add('″', am.bkh(-420754547));   // U+2033 double prime
            subs.Add('‶', am.bkh(-420754547));   // U+2036 reversed double prime
            subs.Add('‐', am.bkh(-420750296));   // U+2010 hyphen
            subs.Add('‑', am.bkh(-420750296));   // U+2011 non-breaking hyphen
            subs.Add('‒', am.bkh(-420750296));   // U+2012 figure dash -
            subs.Add('–', am.bkh(-420750296));   // U+2013 en dash -
            subs.Add('—', am.bkh(-420750296));   // U+2014 em dash -
            subs.Add('―', am.bkh(-420750296));   // U+2015 horizontal bar
            subs.Add('ﬀ', am.bkh(-420754248));   // U+FB00 ligature latin small letter ff
            subs.Add('ﬁ', am.bkh(-420754255));   // U+FB01 ligature latin small letter fi
            subs.Add('ﬂ', am.bkh(-420754258));   // U+FB02 ligature latin small letter fl
            subs.Add('ﬃ', am.bkh(-420754265));   // U+FB03 ligature latin small letter ffi
            subs.Add('ﬄ', am.bkh(-420754275));   // U+FB04 ligature latin small letter ffl
            subs.Add('ﬅ', am.bkh(-420754293));   // U+FB05, U+0074 ligature long s t ?
            subs.Add('ﬆ', am.bkh(-420754293));   // U+FB06, U+0074 ligature st ?                
        }

        /// <summary>
        /// Returns the text of the document's current page only, through one GetText call with no
        /// rectangles. Flattening is off and annotations are included as asked. ShowObscuredText is
        /// false, which makes getPages track marked-content tags so that suspect artifact text is
        /// dropped.
        /// </summary>
        internal static string GetPageText(Doc doc, bool includeAnnotations)
        {
            TextOperation top = new TextOperation(doc)
                {
                    PageContents =
                    {
                        Flatten = false,
                        IncludeAnnotations = includeAnnotations
                    },
                    ShowObscuredText = false
                };
            top.PageContents.AddPages(doc.PageNumber);
            return top.GetText();
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        PageContents contents;
        /// <summary>
        /// Replacement strings keyed by character. As a SortedList it enumerates in character-code
        /// order, which is the order in which Substitute applies the entries.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        IDictionary<char, string> subs = new SortedList<char, string>();
        /// <summary>
        /// Word affinity is passed to the join calculation in Concatenate and Group. Concatenate
        /// runs on every GetTextFromContents call, so changing it needs no cache reset.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        double affinity = 0.15;
        /// <summary>
        /// Tab affinity and the tab character in the next field also feed the join calculation.
        /// Their setters clear the fragment cache whenever the value changes.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        double tabAffinity = 1.0;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        char tabChar = ' ';
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        bool hyphenation = true;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        bool showClippedText = true;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        bool showArtifactText = true;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        bool showObscuredText = true;
        /// <summary>
        /// Inclusive character range of the substitution keys, set by SubstituteInit. Substitute
        /// only does replacement work when some character of the text falls inside it.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        char lowestSub;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        char highestSub;
        /// <summary>
        /// Per-page DrawTextOperator lists keyed by the PageXml key. They are filled once, on first
        /// use, and never cleared afterwards.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        SortedDictionary<int, List<DrawTextOperator>>? pageDrawTextOperators;
        /// <summary>
        /// Fragments selected by the last GetText; null means they must be rebuilt. Concatenate
        /// writes their StartPos and Select reads them.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        List<TextFragment>? pageTextFragments;
        /// <summary>
        /// Width used to derive the character areas tested in advanced clipping. Any value whose
        /// magnitude is above 0.0001 turns that mode on.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        double clippedTextTolerance;
        /// <summary>
        /// When true, getPages groups text operators into TextObjects using BT, ET and implicit
        /// text-object ends.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        bool textObjects;
        /// <summary>
        /// When true, each DrawTextOperator also receives the element's nonstroke attribute.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        bool nativeColors;

        /// <summary>
        /// Rectangles used by the last recalculated GetText call, held in a new array so that later
        /// changes to the caller's array do not affect the next comparison.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        XRect[]? lastRects;

        /// <summary>
        /// Page numbers of the last recalculated call, cloned from the caller's array; null means
        /// all pages.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        int[]? lastPageNumbers;

        public PageContents PageContents
        {
            get
            {
                return contents;
            }
            set
            {
                contents = value;
            }
        }

        public double WordAffinity
        {
            get
            {
                return affinity;
            }
            set
            {
                affinity = value;
            }
        }

        internal double TabAffinity
        {
            get
            {
                return tabAffinity;
            }
            set
            {
                // Only a real change clears the cached fragments so the next GetText rebuilds
                // them; assigning the same value keeps the cache.
                if (tabAffinity != value)
                    pageTextFragments = null;
                tabAffinity = value;
            }
        }

        internal char TabChar
        {
            get
            {
                return tabChar;
            }
            set
            {
                if (tabChar != value)
                    pageTextFragments = null;
                tabChar = value;
            }
        }

        public bool Hyphenation
        {
            get
            {
                return hyphenation;
            }
            set
            {
                hyphenation = value;
            }
        }

        /// <summary>
        /// When true and no rectangles are given, every fragment is kept whole. When false, each
        /// character must also lie inside the clip region recorded for its operator. A change
        /// clears the cached fragments.
        /// </summary>
        public bool ShowClippedText
        {
            get
            {
                return showClippedText;
            }
            set
            {
                if (showClippedText != value)
                    pageTextFragments = null;
                showClippedText = value;
            }
        }

        /// <summary>
        /// Zero, or any magnitude up to 0.0001, makes GetText test one or more centre points per
        /// character. Larger values switch to character centre areas derived from half the
        /// tolerance.
        /// </summary>
        public double ClippedTextTolerance
        {
            get
            {
                return clippedTextTolerance;
            }
            set
            {
                clippedTextTolerance = value;
            }
        }

        /// <summary>
        /// Read only by getPages, which parses each page once per operation, so this takes effect
        /// only if it is set before the first text extraction.
        /// </summary>
        public bool ShowArtifactText
        {
            get
            {
                return showArtifactText;
            }
            set
            {
                showArtifactText = value;
            }
        }

        /// <summary>
        /// Like ShowArtifactText, this is read only while pages are first parsed; false makes
        /// getPages drop text inside suspect artifact tags.
        /// </summary>
        public bool ShowObscuredText
        {
            get
            {
                return showObscuredText;
            }
            set
            {
                showObscuredText = value;
            }
        }

        /// <summary>
        /// Read only while pages are parsed in getPages; the setter also clears the cached
        /// fragments on change.
        /// </summary>
        internal bool TextObjects
        {
            get
            {
                return textObjects;
            }
            set
            {
                if (textObjects != value)
                    pageTextFragments = null;
                textObjects = value;
            }
        }

        public bool NativeColors
        {
            get
            {
                return nativeColors;
            }
            set
            {
                nativeColors = value;
            }
        }

        /// <summary>
        /// The table can be replaced or set to null. Null turns substitution off, because
        /// SubstituteInit and Substitute both return early.
        /// </summary>
        public IDictionary<char, string> Substitutions
        {
            get
            {
                return subs;
            }
            set
            {
                subs = value;
            }
        }

        /// <summary>
        /// Text of every page in PageContents, with no area restriction.
        /// </summary>
        public string GetText()
        {
            return GetText(null as XRect[], null);
        }

        /// <summary>
        /// A null rect limits the result to pageNumber alone with no area restriction; otherwise
        /// the rect is treated as a one-element list.
        /// </summary>
        public string GetText(XRect? rect, int pageNumber)
        {
            return GetText(rect == null ? null : new XRect[] { rect }, new int[] { pageNumber });
        }

        /// <summary>
        /// Decides whether the cached fragments are still valid by comparing rects and pageNumbers
        /// with the last call, then delegates to GetTextFromContents. Both lists compare in order,
        /// so pages [1, 2] after [2, 1] forces a rebuild even though the set is the same. Null and
        /// empty lists count as equal.
        /// </summary>
        public string GetText(XRect[]? rects, int[]? pageNumbers)
        {
            int n;
            bool recalc = false;
            bool pagescalc = false;
            // Skipped entirely when neither this call nor the last had rects; null and an empty
            // array both count as zero rectangles.
            if (rects != null || this.lastRects != null) //there was a rect or last rect used.
            {
                int lastRectsCount = this.lastRects == null ? 0 : this.lastRects.Length;
                int rectsCount = rects == null ? 0 : rects.Length;
                recalc = lastRectsCount != rectsCount; // null is "equal" to 0
                if (!recalc) // same count, compare
                {
                    for (n = 0; n < lastRectsCount; n++)
                    {
                        // ReferenceEquals is checked first, so the same instance, including two
                        // nulls, matches without calling Equals; otherwise XRect.Equals decides.
                        recalc = !(ReferenceEquals(this.lastRects![n], rects![n]) || this.lastRects[n].Equals(rects[n]));
                        if (recalc)
                            break;
                    }
                }
                if (!recalc && (rectsCount == 0)) // we allow null rects or empty rects for this function - treat them same
                     rects = null;
            }

            if (pageNumbers != null || this.lastPageNumbers != null)
            {
                int lappc = this.lastPageNumbers == null ? 0 : this.lastPageNumbers.Length;
                int papc = pageNumbers == null ? 0 : pageNumbers.Length;
                pagescalc = lappc != papc;
                if (!pagescalc)
                {
                    for (n = 0; n < lappc; n++)
                    {
                        pagescalc = this.lastPageNumbers![n] != pageNumbers![n];
                        if (pagescalc)
                            break;
                    }
                }
                if (!pagescalc && (papc == 0)) // we allow null pagenumbers or empty for this function - treat them same
                    pageNumbers = null;
            }

            // Only the fragment filtering is redone; the parsed operators in pageDrawTextOperators
            // are kept. lowestSub and highestSub are recomputed by Concatenate on every call
            // anyway.
            if (recalc || pagescalc)
            {
                pageTextFragments = null;
                lowestSub = (char)0;
                highestSub = (char)0;
                this.lastRects = rects == null ? null : Array.ConvertAll(rects, r => r == null ? null : new XRect(r));
                this.lastPageNumbers = pageNumbers == null ? null : (int[])pageNumbers.Clone();
            }

            return GetTextFromContents();
        }

        /// <summary>
        /// Produces the text for the stored lastRects and lastPageNumbers in two cached stages:
        /// each page's XML is parsed into operators, and the operators are filtered into fragments.
        /// Concatenation then runs on every call, so changes to word affinity, hyphenation or
        /// substitutions take effect without a rebuild.
        /// </summary>
        internal string GetTextFromContents()
        {
            // PageContents can be set to null through its property; that case raises an exception
            // here.
            if (contents == null)
                throw Err.Transcode(new System.NullReferenceException(am.bkh(-420765117)), false);
            if (pageDrawTextOperators == null)
            {
                pageDrawTextOperators = new SortedDictionary<int, List<DrawTextOperator>>();
                foreach (KeyValuePair<int, PageContents.PageXmlData> item in contents.PageXml)
                    getPages(item.Key, item.Value);
            }
            if (pageTextFragments == null)
            {
                // The page filter is held as a set for constant-time lookup; null keeps every
                // page.
                HashSet<int>? pageNumbers = lastPageNumbers == null ? null : new HashSet<int>(lastPageNumbers);

                pageTextFragments = new List<TextFragment>();
                // No rectangles means every character position counts as inside the selection.
                bool calcAll = lastRects == null || lastRects.Length == 0;
                // Fast path: every operator on every included page becomes one whole fragment,
                // with no rectangle or clip tests and no skipping of empty text.
                if (calcAll && ShowClippedText)
                {
                    foreach (KeyValuePair<int, List<DrawTextOperator>> item in pageDrawTextOperators)
                    {
                        if (pageNumbers is not null && !pageNumbers.Contains(item.Key))
                            continue; // exclude this page
                        foreach (DrawTextOperator dop in item.Value)
                        {
                            TextFragment tf = new TextFragment(dop);
                            pageTextFragments.Add(tf);
                        }
                    }
                }
                else
                {
                    // Magnitudes at or below 0.0001 count as zero, so tiny floating-point values
                    // do not switch modes.
                    bool useAdvancedClipping = Math.Abs(ClippedTextTolerance) > 0.0001;
                    // parameterize areas - center
                    double left = 0.0;
                    double right = 1.0;
                    double tl = 0.0;
                    double tr = 0.0;
                    // With ClippedTextTolerance 0.2, halfTol is 0.1, so right is about 0.2, tr
                    // about 0.4, left 0.4 and tl 0.6. The 0.3f literals are floats, so right and
                    // tr carry a slight float error.
                    if (useAdvancedClipping)
                    {
                        double halfTol = ClippedTextTolerance / 2.0;
                        right = 0.3f - halfTol;
                        tr = 0.3f + halfTol;
                        left = 0.5 - halfTol;
                        tl = 0.5 + halfTol;
                    }
                    // Reached when rectangles were given or clipped text must be trimmed.
                    foreach (KeyValuePair<int, List<DrawTextOperator>> item in pageDrawTextOperators)
                    {
                        if (pageNumbers is not null && !pageNumbers.Contains(item.Key))
                            continue; // exclude this page
                        foreach (DrawTextOperator dop in item.Value)
                        {
                            // Besides dropping empty fragments, this guards the integer division
                            // by dop.RawText.Length further down.
                            if (dop.RawText.Length == 0)
                                continue; //definately need to ignore frags with no text. In the middle will make entire string drop.
                            // True when no clip trimming applies: either clipped text is shown, or
                            // no clip path was in effect when the operator was read.
                            bool canThisFragAnyway = ShowClippedText || dop.ClipState is null;
                            TextFragment tf = new TextFragment(dop);
                            // need to decide whether will first include, and then exclude chars
                            bool include = calcAll;
                            // In this branch calcAll is true only when ShowClippedText is false.
                            // Every character then starts selected, and only clip trimming can
                            // drop it.
                            bool calcForChar = calcAll;

                            //If we have not already decided to print characters of this string, see if something might come from this fragment
                            if (!calcAll) //guess if possible before doing the chars
                            {
                                // A fragment is included when any rectangle intersects it. The
                                // search stops early once a rectangle contains it fully, because
                                // no per-character test against rectangles is then needed. Null
                                // entries are skipped.
                                foreach (XRect rect in lastRects!)
                                {
                                    if (rect is not null && rect.IntersectsWith(tf.Rect))
                                    {
                                        include = true; //characters to copy
                                        calcForChar = rect.Contains(tf.Rect); // check the chars
                                        if (calcForChar)
                                            break;
                                    }
                                }
                            }

                            if (include)
                            {
                                // The whole fragment is kept when it lies fully inside a rectangle
                                // (or no rectangles were given) and no clip trimming applies;
                                // otherwise characters are tested one by one.
                                if (calcForChar && canThisFragAnyway)
                                //perfect match
                                    pageTextFragments.Add(tf);
                                else
                                {
                                    // The indexing below treats pts as ptsPerChar consecutive
                                    // points for each character, in character order.
                                    PointV[] pts = useAdvancedClipping
                                        ? tf.GetCharacterCenterAreas(left, tl, right, tr)
                                        : tf.GetCharacterCenterPoints();
                                    // Integer division: 5 characters with 10 points gives 2 points
                                    // per character.
                                    int ptsPerChar = pts.Length / dop.RawText.Length;
                                    bool[] charToUse = new bool[dop.RawText.Length];
                                    if (calcAll)    // sets everything to true, can pull out the lastRects checker and make all a loop if it would be better
                                    {
                                        for (int i = 0; i < charToUse.Length; i++)
                                            charToUse[i] = true;
                                    }
                                    else
                                    {
                                        // A character is selected when all of its points lie
                                        // inside at least one rectangle. The points of one
                                        // character are combined with AND, and the rectangles with
                                        // OR through |=.
                                        foreach (XRect rect in lastRects!)
                                        {
                                            if (rect is not null)
                                            {
                                                for (int i = 0; i < charToUse.Length; i++)
                                                {
                                                    //check to see if inside | score
                                                    bool included = true;
                                                    for (int j = 0; j < ptsPerChar; j++)
                                                    {
                                                        PointV pt = pts[i * ptsPerChar + j];
                                                        included = included && rect.Contains(pt.X, pt.Y);
                                                        if (!included)
                                                            break;
                                                    }
                                                    charToUse[i] |= included;
                                                }
                                            }
                                        }
                                    }

                                    //trim for clip region
                                    if (!canThisFragAnyway)
                                    {
                                        // Clip trimming: a selected character survives only if
                                        // every one of its points is inside the operator's clip
                                        // region.
                                        for (int i = 0; i < charToUse.Length; i++)
                                        {
                                            if (charToUse[i])
                                            {
                                                for (int j = 0; j < ptsPerChar; j++)
                                                {
                                                    charToUse[i] &= tf.IsInsideClipRegion(pts[i * ptsPerChar + j]);
                                                    if (!charToUse[i])
                                                        break;
                                                }
                                            }
                                        }
                                    }
                                    // If no character survived, the fragment adds nothing.
                                    bool any = false;
                                    for (int i = 0; i < charToUse.Length; i++)
                                    {
                                        any |= charToUse[i];
                                    }
                                    if (any)
                                    {
                                        // Splits the surviving characters into runs of consecutive
                                        // positions, each becoming a new fragment over dop. For
                                        // [F,T,T,F,T], the first pass skips to start 1, stops
                                        // endPos at 3 and steps back to 2, adding (1, 2). The
                                        // second pass starts at 3, skips to 4 and adds (4, 1).
                                        int start = 0;
                                        int end = charToUse.Length - 1;
                                        int startPos;
                                        int endPos;
                                        do
                                        {
                                            while (start < end && !charToUse[start])
                                                start++;

                                            endPos = start;
                                            while (endPos < end && charToUse[endPos])
                                                endPos++;
                                            // endPos stops either on the first unselected
                                            // character or at the last index; it steps back only
                                            // in the first case.
                                            if (!charToUse[endPos] && endPos > start)
                                                endPos--;

                                            // Needed when start ran to the last index without
                                            // finding a selected character.
                                            if (charToUse[start])
                                                pageTextFragments.Add(new TextFragment(dop, start, endPos - start + 1));
                                            start = endPos + 1;
                                        }
                                        while (start < end);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return Concatenate(pageTextFragments!);
        }

        /// <summary>
        /// Streams one page's XML and appends a DrawTextOperator for each text element, or for each
        /// span within it, to a new list stored under pageID. Along the way it keeps the current
        /// clip state from nested use elements. When textObjects is set it also tracks the open
        /// TextObject from data commands. When either artifact or obscured text is hidden, it
        /// counts the open artifact and suspect marked-content tags.
        /// </summary>
        void getPages(int pageID, PageContents.PageXmlData pageXmlData)
        {
            TextReader? textReader = null;
            XmlReader? xmlReader = null;
            try
            {
                textReader = pageXmlData.Svg.NewTextReader();
                XmlReaderSettings settings = new XmlReaderSettings();
                // Fragment conformance accepts content that is not a single-rooted document.
                // Whitespace and comments are skipped so that Read lands only on meaningful nodes.
                settings.ConformanceLevel = ConformanceLevel.Fragment;
                settings.IgnoreWhitespace = true;
                settings.IgnoreComments = true;
                xmlReader = XmlReader.Create(textReader, settings);
                List<DrawTextOperator> span = new List<DrawTextOperator>();
                // The list is registered before parsing, so a page with no text still has an empty
                // entry.
                pageDrawTextOperators![pageID] = span;
                // Clip paths are keyed as url(#id), the form in which use elements refer to them
                // through xlink:href; for id c1 the key is url(#c1).
                Dictionary<string, ClipPath> clipPathDictionary = new Dictionary<string, ClipPath>();
                ClipState? currentClipState = null;
                XTransform? svgToPDFTransform = null;
                TextObject? to = null;
                Stack<TextObject> textObjectStack = new Stack<TextObject>();
                // Names of commands that may appear inside an open text object; any other command
                // ends the object implicitly.
                HashSet<string>? operatorsToExclude = textObjects ? new HashSet<string>(am.bkh(-420754304).Split(new char[] { ',' })) : null;
                // Tag tracking is needed only when artifact or suspect text is hidden; null turns
                // it off.
                Stack<TagState>? tagStack = showArtifactText && showObscuredText ? null : new Stack<TagState>();   // only need tags if excluding artifacts or hidden
                int artifactCount = 0;
                int obscuredCount = 0;
                while (xmlReader.Read())
                {
                    // At the start of this element, its matrix attribute is parsed and inverted.
                    // Clip paths read afterwards receive the inverse as SvgToPdfTransform.
                    if (xmlReader.Name.Equals(am.bkh(-420764762), StringComparison.InvariantCultureIgnoreCase))
                    {
                        if (xmlReader.NodeType == XmlNodeType.Element)
                        {
                            string matrixString = xmlReader.GetAttribute("matrix")!;
                            svgToPDFTransform = new XTransform(matrixString);
                            svgToPDFTransform.Invert();
                        }
                    }
                    else if (xmlReader.Name.Equals(am.bkh(-420754309), StringComparison.InvariantCultureIgnoreCase))
                    {
                        // && binds tighter than ||. Text is dropped while inside any artifact tag
                        // when artifacts are hidden, or inside any suspect tag when obscured text
                        // is hidden.
                        if (!showArtifactText && artifactCount > 0 || !showObscuredText && obscuredCount > 0)
                            continue;   // artifact text or obscured text - ignore
                        // End tags share this name and are skipped.
                        if (xmlReader.NodeType != XmlNodeType.Element)
                            continue;   // could be a comment
                        // Collects the element's attributes; its first child then decides between
                        // span children and a single text node.
                        DrawTextOperator dtop = new DrawTextOperator();
                        dtop.PageContents = contents;
                        dtop.PageID = pageXmlData.PageId;
                        dtop.Trm = xmlReader.GetAttribute("trm");
                        dtop.Tf = xmlReader.GetAttribute("tf");
                        dtop.fill = xmlReader.GetAttribute("fill");
                        if (nativeColors)
                            dtop.nonStroke = xmlReader.GetAttribute("nonstroke");
                        dtop.widths1000 = xmlReader.GetAttribute("widths");
                        dtop.StreamID = xmlReader.GetAttribute("streamid");
                        dtop.StreamOffset = xmlReader.GetAttribute("streamoffset");
                        dtop.StreamLength = xmlReader.GetAttribute("streamlength");
                        dtop.ClipState = currentClipState;
                        dtop.TextObject = to;
                        // Moves to the first child; if there is none, the operator is not
                        // recorded.
                        if (!xmlReader.Read())
                            continue;
                        // Each span overwrites dtop's trm, widths, textLength, index and text, and
                        // a copy of dtop is then recorded. Every span therefore yields its own
                        // operator that shares the element's other attributes.
                        if (xmlReader.Name.Equals("span", StringComparison.InvariantCultureIgnoreCase))
                        {
                            dtop.TextSpan = new List<DrawTextOperator>();
                            do
                            {
                                dtop.Trm = xmlReader.GetAttribute("trm");
                                dtop.widths1000 = xmlReader.GetAttribute("widths");
                                dtop.textLength = xmlReader.GetAttribute("textlength"); // can be null if not present (very rare)
                                dtop.TextSpanIndex = dtop.TextSpan.Count;
                                // ReadString consumes the span's text; ReadToNextSibling then
                                // advances to the next span or returns false.
                                dtop.RawText = xmlReader.ReadString();
                                DrawTextOperator dtop2 = new DrawTextOperator(dtop);
                                dtop2.TextSpan.Add(dtop2);
                                span.Add(dtop2);
                                if (to != null)
                                    to.TextOperators.Add(dtop2);
                            } while (xmlReader.ReadToNextSibling("span"));
                        }
                        else
                        {
                            // Here the reader sits on the text node itself, so Value is the raw
                            // text.
                            dtop.RawText = xmlReader.Value;
                            span.Add(dtop);
                            if (to != null)
                                to.TextOperators.Add(dtop);
                        }
                    }
                    else if (xmlReader.Name.Equals("clippath", StringComparison.InvariantCultureIgnoreCase))    //need to store in dictionary, plus put in correct ops
                    {
                        // Reads the clip path id and moves past any leading svgpath elements. It
                        // then takes d and transform from the element the reader is standing on.
                        if (xmlReader.NodeType == XmlNodeType.Element)
                        {
                            ClipPath cp = new ClipPath();
                            cp.PageContents = contents;
                            cp.PageID = pageXmlData.PageId;
                            // Relies on the matrix element having been read earlier on the page;
                            // the null-forgiving operator suppresses the warning if it was not.
                            cp.SvgToPdfTransform = svgToPDFTransform!;
                            cp.ID = xmlReader.GetAttribute("id")!;
                            xmlReader.Read();
                            while (xmlReader.Name.Equals("svgpath", StringComparison.InvariantCultureIgnoreCase))
                            {
                                xmlReader.Read();    //This is canData . should always be only one
                                while (!xmlReader.Name.Equals("svgpath", StringComparison.InvariantCultureIgnoreCase))
                                    xmlReader.Read(); // can anything else ever be in there?
                                xmlReader.Read(); // should be /svgpath
                            }
                            cp.Path = xmlReader.GetAttribute("d")!;
                            cp.Transform = xmlReader.GetAttribute("transform")!;
                            xmlReader.Read();
                            clipPathDictionary[@"url(#" + cp.ID + ")"] = cp;
                        }
                    }
                    else if (xmlReader.Name.Equals("use", StringComparison.InvariantCultureIgnoreCase))
                    {
                        // Each use start tag pushes a new ClipState whose Parent is the previous
                        // one, and each end tag pops back. Operators read in between get the
                        // innermost state.
                        if (xmlReader.NodeType == XmlNodeType.Element)
                        {
                            string link = xmlReader.GetAttribute("xlink:href")!;
                            ClipPath? cp = null;
                            clipPathDictionary.TryGetValue(link, out cp);
                            if (clipPathDictionary == null)
                                cp = new ClipPath();
                            currentClipState = new ClipState(currentClipState);
                            currentClipState.ClipPath = cp!;
                        }
                        else if (xmlReader.NodeType == XmlNodeType.EndElement)
                        {
                            // When no state is open, ?. leaves currentClipState null.
                            currentClipState = currentClipState?.Parent;
                        }
                    }
                    else if (textObjects || tagStack is not null)
                    {
                        // Only data elements that carry a cmd attribute matter here.
                        if (xmlReader.Name.Equals("data", StringComparison.InvariantCultureIgnoreCase))
                        {
                            if (xmlReader.NodeType == XmlNodeType.Element)
                            {
                                string? cmd = xmlReader.GetAttribute("cmd");
                                if (cmd is not null)
                                {
                                    if (textObjects)
                                    {
                                        // BT begins an object and ET ends it. While an object is
                                        // open, any command not in operatorsToExclude also ends it
                                        // and marks the end implicit.
                                        bool begin = cmd == "BT";
                                        bool end = cmd == "ET";
                                        bool implicitTextEnd = false;
                                        if (to != null && !end)
                                        {
                                            string normCmd = PageContents.GetCommand(cmd);
                                            end = !operatorsToExclude!.Contains(normCmd);
                                            implicitTextEnd = end;
                                        }
                                        // This continue also skips the marked-content handling
                                        // below for the same element.
                                        if (!(begin || end))
                                            continue;
                                        string? streamId = xmlReader.GetAttribute("streamid");
                                        string? streamOffset = xmlReader.GetAttribute("streamoffset");
                                        if (begin)
                                        {
                                            // A BT while an object is already open saves the open
                                            // one on a stack.
                                            if (to != null)
                                                textObjectStack.Push(to);
                                            to = new TextObject();
                                            to.StreamID = streamId;
                                            to.StreamOffsetStart = streamOffset;
                                        }
                                        else
                                        {
                                            // An end with no open object resumes the most recently
                                            // saved one, or is ignored when none is saved.
                                            if (to == null)
                                            {
                                                if (textObjectStack.Count > 0)
                                                    to = textObjectStack.Pop();
                                                else
                                                    continue;
                                            }
                                            to.StreamOffsetEnd = streamOffset;
                                            to.EndTextImplicit = implicitTextEnd;
                                            // After an end no object is open, even if one was
                                            // saved; a saved object is resumed only by a later
                                            // end.
                                            to = null;
                                        }
                                    }
                                    if (tagStack is not null)
                                    {
                                        // Any command ending in BMC or BDC opens a tag, and one
                                        // ending in EMC closes one. A tag counts as an artifact
                                        // when the command starts with /Artifact, and as suspect
                                        // when it is an artifact that also contains Suspects. The
                                        // counters track how many of each kind are open.
                                        bool bmc = cmd.EndsWith("BMC");
                                        bool bdc = cmd.EndsWith("BDC");
                                        bool emc = cmd.EndsWith("EMC");
                                        if (bmc || bdc)
                                        {
                                            bool isA = cmd.StartsWith("/Artifact");
                                            bool isS = isA && cmd.Contains("Suspects");
                                            tagStack.Push(new TextOperation.TagState(isA, isS));
                                            if (isA)
                                                artifactCount++;
                                            if (isS)
                                                obscuredCount++;
                                        }
                                        else if (emc && tagStack.Count > 0)    // empty can happen in Easy Pdf where we capture the whole page
                                        {
                                            //really should loop till get open tag, but just try us first, that's what will happen
                                            TagState tagState = tagStack.Pop();
                                            // The most recent tag is popped whatever its kind, and
                                            // only the counters that it raised are lowered.
                                            if (tagState.isArtifact)
                                                artifactCount--;
                                            if (tagState.isSuspect)
                                                obscuredCount--;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            finally
            {
                // Runs even when parsing throws, so both readers are closed.
                if (xmlReader != null)
                    xmlReader.Close();
                if (textReader != null)
                    textReader.Dispose();
            }
        }

        /// <summary>
        /// Remembers which counters an opened tag raised, so the matching EMC lowers exactly those.
        /// </summary>
        struct TagState
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public bool isArtifact;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public bool isSuspect;
            public TagState(bool a, bool b)
            {
                this.isArtifact = a;
                this.isSuspect = b;
            }
        }

        /// <summary>
        /// Returns the fragments covering length characters starting at startIndex of the string
        /// built by the last Concatenate, trimming the first and last fragments to the selection.
        /// Throws when no text has been extracted yet.
        /// </summary>
        public IList<TextFragment> Select(int startIndex, int length)
        {
            if (pageTextFragments == null)
                throw WebAlvetor.ABCpdf14.PDFException.Create(am.bkh(-420754055));
            List<TextFragment> inList = new List<TextFragment>();
            for (int i = 0; i < pageTextFragments.Count; i++)
            {
                // Skips every fragment whose successor still begins before startIndex, so the
                // first fragment examined is the last one that starts before it.
                if (i + 1 < pageTextFragments.Count && pageTextFragments[i + 1].StartPos < startIndex)
                    continue;
                TextFragment tf = pageTextFragments[i];
                int frgStartPos = tf.StartPos;
                // Fragments are in output order, so once one starts past the end of the range, no
                // later fragment can be in it.
                if (frgStartPos > (startIndex + length)) // exit early if fragment starts outside of selection
                    break;
                int firstChIx = startIndex - frgStartPos;   //should really only be included if i==0
                // The firstChIx terms cancel, so toUse starts as length; when the fragment begins
                // after startIndex, it is reduced by that gap.
                int toUse = firstChIx + length - firstChIx; //misses last few if only last is trimmed
                if (firstChIx < 0)
                {
                    toUse += firstChIx;
                    firstChIx = 0;
                }
                // Example: startIndex 10 and length 5, with a fragment at StartPos 8,
                // DrawTextLength 4 and DrawTextStartPos 0. This gives firstChIx 2, toUse 5,
                // remaining 2, use 2 and trueStart 2, so characters 2 and 3 are taken.
                int remainingInFragment = tf.DrawTextLength - firstChIx;
                int use = Math.Min(toUse, remainingInFragment);
                int trueStart = firstChIx + tf.DrawTextStartPos;
                if (use > 0)
                {
                    // A fragment selected whole is reused rather than rebuilt.
                    if (trueStart != tf.DrawTextStartPos || use != tf.DrawTextLength)
                        tf = new TextFragment(tf, trueStart, use);
                    inList.Add(tf);
                }
            }
            return inList;
        }

        /// <summary>
        /// Starts a new group at every LineEnd join. The first fragment's join is LineEnd, so
        /// result is never empty when a later fragment is appended.
        /// </summary>
        public IList<TextGroup> Group(IList<TextFragment> fragments)
        {
            List<TextGroup> result = new List<TextGroup>();
            TextFragment? tfLast = null;
            foreach (TextFragment tf in fragments)
            {
                TextFragment.JoinType join = tfLast is null ? TextFragment.JoinType.LineEnd
                    : TextFragment.GetJoin(tfLast, tf, affinity, tabAffinity, tabChar);
                if (join == TextFragment.JoinType.LineEnd)
                {
                    TextGroup tg = new TextGroup();
                    // The line-end join that opened the group is not passed on; the group's first
                    // fragment is added with JoinType.None.
                    tg.AddTextFragment(TextFragment.JoinType.None, tf, tabChar);
                    result.Add(tg);
                }
                else
                    result[result.Count - 1].AddTextFragment(join, tf, tabChar);
                tfLast = tf;
            }
            return result;
        }

        /// <summary>
        /// Builds the output string from the fragments in order and records on each fragment its
        /// start offset in that string as StartPos, which Select reads later. The passed fragments
        /// are modified.
        /// </summary>
        internal string Concatenate(IList<TextFragment> matches)
        {
            // Recomputed on every call because Substitutions can be edited or replaced between
            // calls.
            SubstituteInit();

            int i;
            string str;
            StringBuilder result = new StringBuilder();
            // Set after a dehyphenated join. The line break that dehyphenation removed is then
            // reinserted at the next word boundary.
            bool leftOverSpace = false;
            TextFragment.JoinType join;
            // need to construct the textRun
            TextFragment? tfLast = null;
            foreach (TextFragment tf in matches)
            {
                // do we need to perform substitutions?
                str = Substitute(tf.Text);
                // are fragments 'close'?
                // well, first there's hyphenation
                join = tf.Join(tfLast, affinity, tabAffinity, tabChar);
                bool hyphenate = false;
                // Dehyphenation applies only at a line end. The previous fragment's normalised raw
                // text must end with the same value the dash substitutions produce. The character
                // before that must be a letter, or the raw text must have at most one character.
                if (hyphenation && (join == TextFragment.JoinType.LineEnd))
                {
                    // if the last fragment ends with a hyphen
                    // and contains a letter before that 
                    // then we assume the break is a hyphenation
                    string rawText = tfLast!.RawText.Normalize();
                    if (rawText.EndsWith(am.bkh(-420750296), StringComparison.Ordinal))
                    {
                        // need to trim the last character
                        if (rawText.Length <= 1 || char.IsLetter(rawText[rawText.Length - 2]))
                            hyphenate = true;
                    }
                }
                // kill it!
                if (hyphenate)
                {
                    // Removes the last output character, which is the previous fragment's trailing
                    // dash, and joins the two fragments with no separator.
                    result.Length--;
                    join = TextFragment.JoinType.None;
                }
                // if we have leftover space, and we're now not None join, then we know
                // that blah eol blah eol _space_ blah
                // has been used, and must be cleaned up
                if (leftOverSpace)
                {
                    // Example: "exam-" at a line end, followed by "ple" and then "more". "ple"
                    // joins with no separator to give "example". The following join is not None,
                    // so it becomes a line end, giving "example", a line end, then "more". If the
                    // next fragment were joined with None instead, the break would go at its first
                    // whitespace character, which is dropped.
                    if (leftOverSpace)
                    {
                        if ((join != TextFragment.JoinType.None))
                        {
                            join = TextFragment.JoinType.LineEnd;
                            leftOverSpace = false;
                        }
                    }
                    if (leftOverSpace)
                    {
                        for (i = 0; i < str.Length; i++)
                        {
                            if (char.IsWhiteSpace(str[i]))
                            {
                                // The text before the whitespace is appended directly and the rest
                                // follows the line-end join, so tf.StartPos points after the moved
                                // text.
                                result.Append(str, 0, i);
                                str = str.Substring(i + 1, str.Length - i - 1);
                                join = TextFragment.JoinType.LineEnd;
                                leftOverSpace = false;
                                break;
                            }
                        }
                    }
                }
                // join the two fragments
                result.Append(TextFragment.GetJoinString(join, tabChar));
                // Offset of this fragment's text, after its join string.
                tf.StartPos = result.Length;
                result.Append(str);
                // Set after appending, so that it applies to the next fragment.
                if (hyphenate)
                    leftOverSpace = true;
                tfLast = tf;
            }
            return result.ToString();
        }

        /// <summary>
        /// With the default table, lowestSub becomes U+2010 and highestSub U+FB06. An empty table
        /// leaves lowest above highest, so no character ever passes the range test.
        /// </summary>
        internal void SubstituteInit()
        {
            if (subs == null) return;
            // init lowest and highest char in subs for fast comparison
            // in Substitute
            lowestSub = '\uFFFF';
            highestSub = '\0';
            foreach (KeyValuePair<char, string> pair in subs)
            {
                if (pair.Key < lowestSub)
                    lowestSub = pair.Key;
                if (pair.Key > highestSub)
                    highestSub = pair.Key;
            }
        }

        /// <summary>
        /// Returns text unchanged unless one of its characters lies in [lowestSub, highestSub]. The
        /// range can admit characters that have no entry, which then only costs a full pass.
        /// SubstituteInit must run first, because the reset values of zero match only the null
        /// character.
        /// </summary>
        internal string Substitute(string text)
        {
            if (subs == null) return text;
            // check if there are any that need substitution
            int i;
            bool subsNeeded = false;
            string unText = text;
            for (i = 0; i < unText.Length; i++)
            {
                char c = unText[i];
                subsNeeded = (c >= lowestSub) && (c <= highestSub);
                if (subsNeeded) break;
            }
            if (subsNeeded)
            {
                // Every entry is applied in enumeration order, so a replacement containing another
                // key's character is replaced again if that key comes later.
                foreach (KeyValuePair<char, string> pair in subs)
                {
                    // Single-character values use the char overload of Replace.
                    if (pair.Value.Length == 1)
                        text = text.Replace(pair.Key, pair.Value[0]);
                    else
                        text = text.Replace(pair.Key.ToString(), pair.Value);
                }
            }
            return text;
        }
    }
}
