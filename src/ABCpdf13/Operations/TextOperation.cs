/*
 * Extracts the text of a document's pages as one string and keeps the pieces it came from for
 * later selection and grouping. Read parses each page's markup once into per-page DrawTextOperator
 * lists, tracking clip paths, text objects and marked-content exclusions as it goes. GetText
 * compares the requested rectangles and pages with the cached ones and discards cached fragments
 * when they differ. GetTextFromContents then filters operators into TextFragments by page,
 * rectangle and clipping, sorts them if Direction is set, and Concatenate joins them while
 * stamping each fragment's StartPos. Select relies on those StartPos values, so GetText must run
 * first.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf14.Internal.Drawing;
using WebAlvetor.ABCpdf14.Operations;

namespace WebAlvetor.ABCpdf13.Operations {
    /// <summary>
    /// Holds two caches: _textOperators, filled once per instance by Read, and _fragments, rebuilt
    /// whenever it is null. Setters that clear _fragments only force a refilter on the next
    /// GetText. Operators already read are not read again, so settings used only in Read
    /// (ShowArtifactText, ShowObscuredText, NativeColors, the text-object flag, the PageContents
    /// instance) take effect only if they are set before the first GetText.
    /// </summary>
    [Category("Component")]
    [Description("Operation to analyse and extract the text in a document.")]
    public sealed class TextOperation {
        /// <summary>
        /// Turns off image output, inline image operators and non-clipping path operators on the
        /// wrapped PageContents, because Read consumes only text spans, clip paths, groups and
        /// command paths. The default substitution table is a SortedList, so adding a key that is
        /// already present throws.
        /// </summary>
        [Category("Settings"), Description("TextOperation constructor.")]
        public TextOperation(Doc doc) {
            _pageContents = new PageContents(doc);
            _pageContents.ExternalizeImages = false;
            _pageContents.IncludeImages = false;
            _pageContents.ExcludeInlineImageOperators = true;
            _pageContents.ExcludeNonClippingPathOperators = true;

            // Each of these single characters is replaced by a plain apostrophe, double quote or
            // hyphen. Single-character values go through the char overload of Replace in
            // Substitute.
            _substitutions.Add('\u2018', "'");
            _substitutions.Add('\u2019', "'");
            _substitutions.Add('\u201A', "'");
            _substitutions.Add('\u201B', "'");
            _substitutions.Add('\u2032', "'");
            _substitutions.Add('\u2035', "'");
            _substitutions.Add('\u201C', "\"");
            _substitutions.Add('\u201D', "\"");
            _substitutions.Add('\u201E', "\"");
            _substitutions.Add('\u201F', "\"");
            _substitutions.Add('\u2033', "\"");
            _substitutions.Add('\u2036', "\"");
            _substitutions.Add('\u2010', "-");
            _substitutions.Add('\u2011', "-");
            _substitutions.Add('\u2012', "-");
            _substitutions.Add('\u2013', "-");
            _substitutions.Add('\u2014', "-");
            _substitutions.Add('\u2015', "-");
            // These values are multi-letter strings such as "ff" or "ffi", so Substitute replaces
            // them using the string overload of Replace, which makes the output longer than the
            // raw glyph run.
            _substitutions.Add('\uFB00', @"ff");
            _substitutions.Add('\uFB01', @"fi");
            _substitutions.Add('\uFB02', @"fl");
            _substitutions.Add('\uFB03', @"ffi");
            _substitutions.Add('\uFB04', @"ffl");
            _substitutions.Add('\uFB05', @"st");
            _substitutions.Add('\uFB06', @"st");
        }

        /// <summary>
        /// Extracts only the doc's current page, unflattened, with obscured artifact text hidden.
        /// Direction keeps its default of Undefined, so fragments are neither sorted nor passed
        /// through bidi and stay in content-stream order.
        /// </summary>
        internal static string GetPageText(Doc doc, bool includeAnnotations) {
            TextOperation to = new TextOperation(doc) {
                PageContents = {
                    Flatten = false,
                    IncludeAnnotations = includeAnnotations,
                },
                ShowObscuredText = false
            };
            // Pages must be added before GetText, because the first GetText reads
            // PageContents.PageXml and caches the result.
            to.PageContents.AddPages(doc.PageNumber);
            return to.GetText();
        }

        /// <summary>
        /// Replacing this after the first GetText has no effect on the text, because _textOperators
        /// is already populated from the old instance and is never rebuilt.
        /// </summary>
        public PageContents PageContents {
            get { return _pageContents; }
            set { _pageContents = value; }
        }

        /// <summary>
        /// Undefined (the default) keeps fragments in stream order and skips bidi handling. Any
        /// other value sorts fragments by position and runs Bidi, and every value except
        /// LeftToRight flips the sort. The setter does not clear _fragments, so a new value takes
        /// effect only when fragments are next rebuilt.
        /// </summary>
        public XTextStyle.DirectionType Direction {
            get { return _direction; }
            set { _direction = value; }
        }

        //  Tolerance for joining a word that was split with spaces.
        public double WordAffinity {
            // Passed to TextFragment.GetJoin by Group and Concatenate to decide the join between
            // neighbouring fragments. The default is 0.15.
            get { return _wordAffinity; }
            set { _wordAffinity = value; }
        }

        //  Tolerance for joining two runs with no space between them.
        public double TabAffinity {
            get { return _tabAffinity; }
            // A changed value clears _fragments, so the next GetText refilters and resorts the
            // cached operators before joining them again.
            set {
                if (_tabAffinity != value) {
                    _fragments = null;
                }
                _tabAffinity = value;
            }
        }

        public char TabChar {
            get { return _tabChar; }
            // Also used to build the join strings in Concatenate and Group. A change clears
            // _fragments so the next GetText rebuilds the fragments.
            set {
                if (_tabChar != value) {
                    _fragments = null;
                }
                _tabChar = value;
            }
        }

        public bool Hyphenation {
            // When true, and only when Direction is Undefined, a line ending in a hyphen that
            // follows a letter is joined to the next line with the hyphen removed.
            get { return _hyphenation; }
            set { _hyphenation = value; }
        }

        public bool ShowClippedText {
            get { return _showClippedText; }
            // When true and no rectangles are given, every operator on a selected page becomes a
            // fragment without any clip or character test, including operators whose raw text is
            // empty. When false, characters outside their operator's clip region are dropped.
            set {
                if (_showClippedText != value) {
                    _fragments = null;
                }
                _showClippedText = value;
            }
        }

        public double ClippedTextTolerance {
            // A magnitude above 0.0001 switches the per-character tests from single centre points
            // to areas. For example, 0.2 gives x bounds 0.4 to 0.6 and y bounds 0.2 to 0.4 for
            // GetCharacterCenterAreas.
            get { return _clippedTextTolerance; }
            set { _clippedTextTolerance = value; }
        }

        public bool ShowArtifactText {
            // When false, Read skips spans nested inside marked content whose command starts with
            // /Artifact. It is consulted only while operators are first read.
            get { return _showArtifactText; }
            set { _showArtifactText = value; }
        }

        public bool ShowObscuredText {
            // When false, Read skips spans inside /Artifact marked content that also contains
            // /UnderText. Like ShowArtifactText, it matters only before the first read.
            get { return _showObscuredText; }
            set { _showObscuredText = value; }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal bool TextObjects {
            // When true, Read groups operators into TextObject instances bounded by the begin and
            // end text-object commands. Changing the value clears _fragments but not the operators
            // already read.
            get { return _textObjects; }
            set {
                if (_textObjects != value) {
                    _fragments = null;
                }
                _textObjects = value;
            }
        }

        public bool NativeColors {
            // When true, Read copies each span's nonstroke attribute onto its operator, in
            // addition to fill.
            get { return _nativeColors; }
            set { _nativeColors = value; }
        }

        public IDictionary<char, string> Substitutions {
            // Setting null disables substitution entirely, because SubstituteInit and Substitute
            // both return early on null.
            get { return _substitutions; }
            set { _substitutions = value; }
        }

        public string GetText() {
            // Null rectangles and null pages mean every page that PageContents read, with no area
            // restriction.
            return GetText(null, null);
        }

        public string GetText(XRect rect, int pageNumber) {
            // A null rect still restricts the result to the one page, with no area filter.
            return GetText(rect == null ? null : new XRect[] { rect }, new int[] { pageNumber });
        }

        /// <summary>
        /// A page-number list in a different order counts as a change even when it holds the same
        /// pages. Rectangles count as unchanged when they are the same object or Equals the cached
        /// one.
        /// </summary>
        public string GetText(XRect[] rects, int[] pageNumbers) {
            int i;

            bool needsRecalc = false;
            bool needsRecalcPage = false;

            //  Clear out the old search results if the parameters have changed.
            if (rects != null || this._rects != null) {
                int oldLength = this._rects == null ? 0 : this._rects.Length;
                int newLength = rects == null ? 0 : rects.Length;
                needsRecalc = oldLength != newLength;
                if (!needsRecalc) {
                    for (i = 0; i < oldLength; i++) {
                        // The loop stops at the first index whose rectangle is neither the same
                        // reference nor equal, which marks the parameters as changed.
                        needsRecalc = !ReferenceEquals(this._rects[i], rects[i]) && !this._rects[i].Equals(rects[i]);
                        if (needsRecalc) {
                            break;
                        }
                    }
                }

                if (!needsRecalc && newLength == 0) {
                    rects = null;
                }
            }

            if (pageNumbers != null || this._pageNumbers != null) {
                int oldLength = this._pageNumbers == null ? 0 : this._pageNumbers.Length;
                int newLength = pageNumbers == null ? 0 : pageNumbers.Length;
                needsRecalcPage = oldLength != newLength;
                if (!needsRecalcPage) {
                    for (i = 0; i < oldLength; i++) {
                        // Page numbers are compared by value and position. For example, the cached
                        // {1,2} against a new {2,1} sets needsRecalcPage.
                        needsRecalcPage = this._pageNumbers[i] != pageNumbers[i];
                        if (needsRecalcPage) {
                            break;
                        }
                    }
                }

                if (!needsRecalcPage && newLength == 0) {
                    pageNumbers = null;
                }
            }

            // On any change, the cached fragments are dropped and the arguments are stored as new
            // XRect instances and a cloned array. The next call's comparison is then against the
            // values as they were passed, not against arrays the caller may have altered since.
            if (needsRecalc || needsRecalcPage) {
                this._fragments = null;
                this._minSubstitute = (char)0;
                this._maxSubstitute = (char)0;
                this._rects = rects == null ? null : Array.ConvertAll(rects, r => r == null ? null : new XRect(r));
                this._pageNumbers = pageNumbers == null ? null : (int[])pageNumbers.Clone();
            }

            // Even when nothing changed, the cached fragments are concatenated again, which
            // reassigns their StartPos values.
            return GetTextFromContents();
        }

        internal string GetTextFromContents() {
            if (_pageContents == null)
                throw PDFException.Transcode(new NullReferenceException(@"Doc.Pages[PageNumber].Contents is NULL."), false);

            // Operators are read from PageXml only once per instance. Later calls reuse them,
            // whatever pages or settings have changed since.
            if (_textOperators == null) {
                _textOperators = new SortedDictionary<int, List<DrawTextOperator>>();
                foreach (KeyValuePair<int, PageContents.PageXmlData> obj in _pageContents.PageXml) {
                    Read(obj.Key, obj.Value);
                }
            }

            if (_fragments == null) {
                //  Make a hashtable out of the page numbers.
                HashSet<int> pages = this._pageNumbers == null ? null : new HashSet<int>(this._pageNumbers);

                bool clipIsNull = this._rects == null || this._rects.Length == 0;
                _fragments = new List<TextFragment>();
                // This fast path does no geometry at all: each operator becomes one whole
                // fragment.
                if (clipIsNull && this.ShowClippedText) {
                    foreach (KeyValuePair<int, List<DrawTextOperator>> itor in this._textOperators) {
                        if (pages != null && !pages.Contains(itor.Key))
                            continue;
                        foreach (DrawTextOperator value in itor.Value) {
                            TextFragment fragment = new TextFragment(value);
                            _fragments.Add(fragment);
                        }
                    }
                } else {
                    bool smallArea = Math.Abs(this._clippedTextTolerance) > 0.0001;
                    double minX = 0;
                    double maxX = 0;
                    // These defaults are used only when smallArea is true and have overwritten
                    // them, so the center-point path ignores them.
                    double minY = 1;
                    double maxY = 0;
                    if (smallArea) {
                        double dif = _clippedTextTolerance / 2;
                        minY = 0.3f - dif;
                        maxY = 0.3f + dif;
                        minX = 0.5 - dif;
                        maxX = 0.5 + dif;
                    }

                    foreach (KeyValuePair<int, List<DrawTextOperator>> p in this._textOperators) {
                        if (pages != null && !pages.Contains(p.Key))
                            continue;
                        foreach (DrawTextOperator value in p.Value) {
                            // Operators with no raw text are skipped here, which also keeps the
                            // character count used as a divisor further down from being zero.
                            if (value.RawText.Length == 0)
                                continue;
                            // The per-character clip-region test can be skipped when clipped text
                            // is wanted or when the operator was drawn outside any clip group.
                            bool includeClipped = this.ShowClippedText || value.ClipState == null;
                            TextFragment fragment = new TextFragment(value);

                            //  Allow exact matches through. Include any fragment that
                            //  has any character match.
                            bool matches = clipIsNull;
                            bool matchesAll = clipIsNull;
                            if (!matchesAll) {
                                // A fragment matches if any rectangle intersects it. It matches
                                // entirely if one rectangle contains all of it, and that ends the
                                // search.
                                foreach (XRect clip in this._rects) {
                                    if (clip == null)
                                        continue;
                                    if (!clip.IntersectsWith(fragment.Rect))
                                        continue;
                                    matches = true;
                                    matchesAll = clip.Contains(fragment.Rect);
                                    if (matchesAll)
                                        break;
                                }
                            }

                            if (!matches)
                                continue;

                            // Whole fragments are kept only when fully inside a rectangle and not
                            // subject to clip testing. Anything else goes through the
                            // character-level test below.
                            if (matchesAll && includeClipped) {
                                _fragments.Add(fragment);
                            } else {
                                //  Statistical approximation for every character inside
                                //  the region.
                                PointV[] points = smallArea ? fragment.GetCharacterCenterAreas(minX, maxX, minY, maxY) : fragment.GetCharacterCenterPoints();
                                // step is the number of sample points per character. For example,
                                // 10 points for 5 characters gives 2. If there are fewer points
                                // than characters, step is 0, the inner tests never run, and every
                                // character counts as inside.
                                int step = points.Length / value.RawText.Length;
                                bool[] include = new bool[value.RawText.Length];

                                // Reaching here with no rectangles means only the clip-region test
                                // applies, so every character starts as included.
                                if (clipIsNull) {
                                    for (int i = 0; i < include.Length; i++) {
                                        include[i] = true;
                                    }
                                } else {
                                    // A character is kept if every one of its points lies inside
                                    // at least one rectangle. The results for each rectangle are
                                    // ORed together.
                                    foreach (XRect clip in this._rects) {
                                        if(clip == null) {
                                            continue;
                                        }
                                        for (int n = 0; n < include.Length; n++) {
                                            bool intersects = true;
                                            for (int m = 0; m < step; m++) {
                                                PointV point = points[n * step + m];
                                                intersects &= clip.Contains(point.X, point.Y);
                                                if (!intersects)
                                                    break;
                                            }
                                            include[n] |= intersects;
                                        }
                                    }
                                }

                                // Characters kept by the rectangles must also have all their
                                // points inside the operator's clip region when clipped text is
                                // excluded.
                                if (!includeClipped) {
                                    for (int n = 0; n < include.Length; n++) {
                                        if (!include[n])
                                            continue;
                                        for (int m = 0; m < step; m++) {
                                            include[n] &= fragment.IsInsideClipRegion(points[n * step + m]);
                                            if (!include[n])
                                                break;
                                        }
                                    }
                                }

                                bool anyInside = false;
                                for (int n = 0; n < include.Length; n++) {
                                    anyInside |= include[n];
                                }

                                if (!anyInside)
                                    continue;

                                // Splits include into runs of consecutive true entries, and each
                                // run becomes its own fragment. For example, [F,T,T,F,T] yields
                                // fragments at (1,2) and (4,1). The step back at e-- trims a run
                                // that stopped on a false entry.
                                int start = 0;
                                int end = include.Length - 1;
                                do {
                                    while (start < end && !include[start])
                                        start++;
                                    int e = start;
                                    while (e < end && include[e]) {
                                        e++;
                                    }
                                    if (!include[e] && e > start)
                                        e--;
                                    if (include[start]) {
                                        TextFragment match = new TextFragment(value, start, e - start + 1);
                                        _fragments.Add(match);
                                    }
                                    start = e + 1;
                                } while (start < end);
                            }
                        }
                    }
                }

                // Sorting applies only when a direction is set. A value other than LeftToRight
                // reverses both the line order and the within-line order.
                if (this._direction != XTextStyle.DirectionType.Undefined) {
                    SortFragments(_fragments, 1.0, this._direction != XTextStyle.DirectionType.LeftToRight);
                }
            }

            // Concatenate assigns StartPos to each fragment, which Select later searches on.
            return Concatenate(_fragments);
        }

        /// <summary>
        /// Rotates both centres by the angle minus the left fragment's rotation, then orders them
        /// by rotated y, larger first, and by rotated x, smaller first. flip negates both results.
        /// For example, a left y of 100 against a right y of 90 gives Sign(90-100) = -1, so left
        /// comes first unless flipped. Ties within 1E-5 fall back to Rect.Top, then text
        /// comparison.
        /// </summary>
        private static void SortFragments(List<TextFragment> fragments, double angle, bool flip) {
            fragments.Sort(
                delegate (TextFragment left, TextFragment right) {
                    double cos, sin;
                    Renderer.CosSin(angle - left.Rotation, out cos, out sin);
                    Matrix u = new Matrix(cos, sin, -sin, cos, 0, 0);

                    double lc = left.Rect.CenterX;
                    double lm = left.Rect.CenterY;
                    double x = lc * u.a + lm * u.b;
                    double y = lc * u.c + lm * u.d;
                    double left_xco = x;
                    double left_yco = y;

                    double rc = right.Rect.CenterX;
                    double rm = right.Rect.CenterY;
                    x = rc * u.a + rm * u.b;
                    y = rc * u.c + rm * u.d;
                    double right_xco = x;
                    double right_yco = y;

                    int sign = flip ? -1 : 1;
                    if (Math.Abs(left_yco - right_yco) > 1E-5) {
                        return sign * Math.Sign(right_yco - left_yco);
                    }

                    if (Math.Abs(left_xco - right_xco) > 1E-5) {
                        return sign * Math.Sign(left_xco - right_xco);
                    }

                    if (left.Rect.Top - right.Rect.Top > 1E-5) {
                        return 1;
                    } else if (left.Rect.Top - right.Rect.Top < -1E-5) {
                        return -1;
                    }

                    return left.Text.CompareTo(right.Text);
                }
            );
        }

        private void Read(int pageId, PageContents.PageXmlData xml) {
            TextReader reader = null;
            XmlReader xmlReader = null;
            try {
                // The page markup is read as an XML fragment, with whitespace and comments ignored
                // so that Read() lands directly on the elements and text being matched.
                reader = xml.Svg.NewTextReader();
                XmlReaderSettings settings = new XmlReaderSettings();
                settings.ConformanceLevel = ConformanceLevel.Fragment;
                settings.IgnoreWhitespace = true;
                settings.IgnoreComments = true;
                xmlReader = XmlReader.Create(reader, settings);

                DrawTextOperator textOperator;
                List<DrawTextOperator> drawTextOperators = new List<DrawTextOperator>();
                // The page's list is registered before parsing, so a page with no spans still has
                // an entry, and that entry is empty.
                this._textOperators[pageId] = drawTextOperators;

                Dictionary<string, ClipPath> clipPathDictionary = new Dictionary<string, ClipPath>();
                ClipState currentClipState = null;
                TextObject textObject = null;
                XTransform svgTransform = null;
                // Text objects that were open when another begin command arrived wait here until
                // an end command finds no current object.
                Stack<TextObject> endTextImplicit = new Stack<TextObject>();

                bool textObjects = this._textObjects;

                HashSet<string> textObjectOperators = textObjects ? new HashSet<string>("Td,Tm,T*,TD,TL".Split(new char[] { ',' })) : null;
                // Marked-content nesting is tracked only when artifact or obscured text must be
                // hidden. Otherwise xmlText stays null and skip and skipOb stay 0.
                bool skipText = this._showArtifactText == false || this._showObscuredText == false;
                Stack<ExclusionParameters> xmlText = skipText ? new Stack<ExclusionParameters>() : null;

                int skip = 0;
                int skipOb = 0;
                while (xmlReader.Read()) {
                    if (xmlReader.Name.Equals("svg", StringComparison.InvariantCultureIgnoreCase)) {
                        if (xmlReader.NodeType == XmlNodeType.Element) {
                            // The inverted svg transform is handed to every clip path parsed after
                            // it, to map its coordinates.
                            svgTransform = new XTransform(xmlReader.GetAttribute("transform"));
                            //  Flip it
                            svgTransform.Invert();
                        }
                    } else if (xmlReader.Name.Equals("tspan", StringComparison.InvariantCultureIgnoreCase)) {
                        // Spans are skipped while any enclosing /Artifact marked content is open,
                        // or any obscured one, unless the matching Show setting is true.
                        if (this._showArtifactText || skip == 0) {
                            if (this._showObscuredText || skipOb == 0) {
                                if (xmlReader.NodeType == XmlNodeType.Element) {
                                    textOperator = new DrawTextOperator();
                                    textOperator.PageContents = this._pageContents;
                                    textOperator.PageID = xml.PageId;

                                    textOperator.Trm = xmlReader.GetAttribute("Trm");

                                    //  Text style
                                    textOperator.Tf = xmlReader.GetAttribute("Tf");

                                    textOperator.Tr = xmlReader.GetAttribute("d9p1:Tr");

                                    textOperator.fill = xmlReader.GetAttribute("fill");

                                    if (this._nativeColors) {
                                        textOperator.nonStroke = xmlReader.GetAttribute("nonstroke");
                                    }

                                    textOperator.widths1000 = xmlReader.GetAttribute("w");

                                    textOperator.StreamID = xmlReader.GetAttribute("d9p1:stream");
                                    textOperator.StreamOffset = xmlReader.GetAttribute("d9p1:offset");
                                    textOperator.StreamLength = xmlReader.GetAttribute("d9p1:length");

                                    // Each operator captures the clip state and text object
                                    // current at its position, which is what the later clip-region
                                    // filter and text-object grouping rely on.
                                    textOperator.ClipState = currentClipState;

                                    textOperator.TextObject = textObject;

                                    // Moves to the span's content. A nested tspan means the span
                                    // holds positioned child spans instead of a single text node.
                                    if (!xmlReader.Read())
                                        continue;
                                    if (xmlReader.Name.Equals("tspan", StringComparison.InvariantCultureIgnoreCase)) {
                                        textOperator.TextSpan = new List<DrawTextOperator>();
                                        // Each child span produces its own operator, built from
                                        // the template with that child's Trm, widths, textLength
                                        // and text. TextSpanIndex is taken from the template's
                                        // TextSpan.Count before each child is added.
                                        do {
                                            textOperator.Trm = xmlReader.GetAttribute("Trm");
                                            textOperator.widths1000 = xmlReader.GetAttribute("w");
                                            textOperator.textLength = xmlReader.GetAttribute("textLength");
                                            textOperator.TextSpanIndex = textOperator.TextSpan.Count;
                                            textOperator.RawText = xmlReader.ReadString();
                                            DrawTextOperator value = new DrawTextOperator(textOperator);
                                            value.TextSpan.Add(value);
                                            drawTextOperators.Add(value);
                                            if (textObject != null)
                                                textObject.TextOperators.Add(value);
                                        } while (xmlReader.ReadToNextSibling("tspan"));
                                        // The template itself is not added, only the per-child
                                        // operators built from it.
                                        continue;
                                    } else {
                                        // Otherwise the node after the start tag is taken as the
                                        // span's text.
                                        textOperator.RawText = xmlReader.Value;
                                    }


                                    drawTextOperators.Add(textOperator);

                                    if (textObject != null) {
                                        textObject.TextOperators.Add(textOperator);
                                    }
                                }
                            }
                        }
                    } else if (xmlReader.Name.Equals("clippath", StringComparison.InvariantCultureIgnoreCase)) {
                        if (xmlReader.NodeType == XmlNodeType.Element) {
                            ClipPath cp = new ClipPath();
                            cp.PageContents = this._pageContents;
                            cp.PageID = xml.PageId;
                            cp.SvgToPdfTransform = svgTransform;

                            cp.ID = xmlReader.GetAttribute("id");
                            // Marker elements between the clipPath start tag and its path are
                            // skipped by reading forward until the next node named marker (its end
                            // tag), then one more node.
                            xmlReader.Read();
                            while (xmlReader.Name.Equals("marker", StringComparison.InvariantCultureIgnoreCase)) {
                                //Marker - ignore
                                xmlReader.Read();
                                while (!xmlReader.Name.Equals("marker", StringComparison.InvariantCultureIgnoreCase)) {
                                    xmlReader.Read();
                                }
                                xmlReader.Read();
                            }

                            cp.Path = xmlReader.GetAttribute("d");
                            cp.Transform = xmlReader.GetAttribute("transform");
                            xmlReader.Read();
                            // The key uses the url(#id) form, so it can be matched directly
                            // against a group's clip-path attribute value.
                            clipPathDictionary["url(#" + cp.ID + ")"] = cp;
                        }
                    } else if (xmlReader.Name.Equals("g", StringComparison.InvariantCultureIgnoreCase)) {
                        if (xmlReader.NodeType == XmlNodeType.Element) {
                            String url = xmlReader.GetAttribute("clip-path");
                            ClipPath path = null;
                            // An unknown reference leaves path null, so the group's clip state
                            // carries no clip path.
                            clipPathDictionary.TryGetValue(url, out path);
                            //  If no pair is found this will be NULL and so should turn off
                            //  clipping.
                            if (clipPathDictionary == null) {
                                path = new ClipPath();
                            }
                            // Group start and end elements push and pop a chain of ClipState
                            // objects linked through Parent. Spans inside nested groups therefore
                            // see the innermost state.
                            currentClipState = new ClipState(currentClipState);
                            currentClipState.ClipPath = path;
                        } else if (xmlReader.NodeType == XmlNodeType.EndElement) {
                            if (currentClipState != null) {
                                currentClipState = currentClipState.Parent;
                            }
                        }
                    } else if (textObjects || xmlText != null) {
                        // Command paths are examined only for text-object tracking or
                        // marked-content exclusion. Otherwise these elements are ignored.
                        if (xmlReader.Name.Equals("path", StringComparison.InvariantCultureIgnoreCase)) {
                            if (xmlReader.NodeType == XmlNodeType.Element) {
                                String command = xmlReader.GetAttribute("d9p1:cmd");
                                if (command != null) {
                                    if (textObjects) {
                                        // "/TextObject" opens a text object and "TextObject"
                                        // closes one. While an object is open, any command other
                                        // than the listed text-positioning and leading operators
                                        // closes it implicitly and marks EndTextImplicit.
                                        bool beginText = command == "/TextObject";
                                        bool endText = command == "TextObject";
                                        bool endTextImp = false;
                                        if (textObject != null && !endText) {
                                            String commandName = PageContents.GetCommand(command);
                                            endText = !textObjectOperators.Contains(commandName);
                                            endTextImp = endText;
                                        }

                                        // Commands that neither open nor close an object, such as
                                        // the positioning operators inside one, change nothing.
                                        if (!beginText && !endText) {
                                            continue;
                                        }

                                        String stream = xmlReader.GetAttribute("d9p1:stream");
                                        String offset = xmlReader.GetAttribute("d9p1:offset");
                                        // A begin command arriving while an object is open saves
                                        // that object on the stack before starting a new one with
                                        // the command's stream id and start offset.
                                        if (beginText) {
                                            if (textObject != null)
                                                endTextImplicit.Push(textObject);

                                            textObject = new TextObject();
                                            textObject.StreamID = stream;
                                            textObject.StreamOffsetStart = offset;
                                        } else {
                                            // An end command with no current object closes the
                                            // most recently saved one. If none is saved, the
                                            // command is ignored.
                                            if (textObject == null) {
                                                if (endTextImplicit.Count <= 0)
                                                    continue;
                                                textObject = endTextImplicit.Pop();
                                            }
                                            textObject.StreamOffsetEnd = offset;
                                            textObject.EndTextImplicit = endTextImp;
                                            textObject = null;
                                        }
                                    }

                                    if (xmlText != null) {
                                        // Marked-content begin commands push their flags and bump
                                        // the counters. The matching end command pops them, so the
                                        // counters follow the nesting, and an end command with
                                        // nothing on the stack changes nothing.
                                        bool b = command.EndsWith("BMC");
                                        bool emc = command.EndsWith("EMC");
                                        bool bdc = command.EndsWith("BDC");
                                        if (b | bdc) {
                                            bool artifact = command.StartsWith("/Artifact");
                                            // Obscured marked content also counts as artifact, so
                                            // it raises both skip and skipOb.
                                            bool obscured = artifact && command.Contains("/UnderText");
                                            xmlText.Push(new ExclusionParameters(artifact, obscured));
                                            if (artifact) {
                                                skip++;
                                            }
                                            if (obscured) {
                                                skipOb++;
                                            }
                                        } else if (emc) {
                                            if (xmlText.Count > 0) {
                                                ExclusionParameters wasArtifact = xmlText.Pop();
                                                if (wasArtifact.artifact) {
                                                    skip--;
                                                }
                                                if (wasArtifact.xml) {
                                                    skipOb--;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            } finally {
                // The XmlReader and the page text reader are closed even when parsing throws
                // part-way through a page.
                if (xmlReader != null) xmlReader.Close();
                if (reader != null) reader.Dispose();
            }
        }

        /// <summary>
        /// Returns fragments, trimmed where needed, that cover [startIndex, startIndex + length) of
        /// the string GetText last returned. The search depends on _fragments being ordered by
        /// StartPos, which Concatenate guarantees in both its plain and bidi paths.
        /// </summary>
        public IList<TextFragment> Select(int startIndex, int length) {
            if (this._fragments == null) {
                throw PDFException.Create(@"Get must be called before Selecting text.");
            }
            int mid = this._fragments.BinarySearch(new TextFragment() { StartPos = startIndex }, (IComparer<TextFragment>)new FragmentStartPosComparer());
            if (mid < 0)
                mid = ~mid;
            // An empty _fragments list makes mid -1, so the loop and block below are skipped and
            // an empty list is returned.
            if (mid >= this._fragments.Count)
                mid = this._fragments.Count - 1;
            // Steps back to the last fragment starting before startIndex, or stops at index 0,
            // because that fragment may still overlap the requested range.
            while (mid > 0) {
                if (this._fragments[mid].StartPos < startIndex)
                    break;
                else
                    mid--;
            }

            List<TextFragment> matchingFragments = new List<TextFragment>();
            //  valid places where the range we want could start in.
            //  the start index is before the end of the document.
            if (mid >= 0) {
                for (int i = mid; i < this._fragments.Count; i++) {
                    // Fragments are skipped while their successor also starts before startIndex,
                    // since the successor is the closer candidate.
                    if ((i + 1 < this._fragments.Count) && this._fragments[i + 1].StartPos < startIndex)
                        continue;
                    TextFragment match = this._fragments[i];

                    int mStart = match.StartPos;
                    if(mStart > startIndex + length)
                        break;
                    // For example, startIndex 10, length 5, and a fragment at StartPos 8 with
                    // DrawTextLength 6 give startOffset 2 and actualLength min(5,4) = 4. A later
                    // fragment at 13 gives startOffset -3, so it requests 2 characters from offset
                    // 0.
                    int startOffset = startIndex - mStart;
                    int reqLen = startOffset + length;
                    int numToRequest = reqLen - startOffset;
                    if (startOffset < 0) {
                        numToRequest += startOffset;
                        startOffset = 0;
                    }
                    int canProvide = match.DrawTextLength - startOffset;
                    int actualLength = Math.Min(numToRequest, canProvide);
                    int actualStart = startOffset + match.DrawTextStartPos;
                    if (actualLength > 0) {
                        // A trimmed copy is made only when the range does not cover the whole
                        // fragment. Whole fragments are returned as they are.
                        if (actualStart != match.DrawTextStartPos || actualLength != match.DrawTextLength) {
                            match = new TextFragment(match, actualStart, actualLength);
                        }
                        matchingFragments.Add(match);
                    }
                }
            }

            return matchingFragments;
        }

        /// <summary>
        /// Starts a new TextGroup whenever GetJoin reports LineEnd, and always for the first
        /// fragment. Other fragments are appended to the last group with their join type, so every
        /// returned group represents one line.
        /// </summary>
        public IList<TextGroup> Group(IList<TextFragment> fragments) {
            List<TextGroup> lines = new List<TextGroup>();
            CircularList<TextFragment> previous = new CircularList<TextFragment>(2);
            bool colorTransition = this._direction != XTextStyle.DirectionType.Undefined;
            foreach (TextFragment frag in fragments) {
                // The join is judged against up to two recent fragments, kept by AddToPrevious.
                // The final flag is true when a direction is set, matching the flag Concatenate
                // passes when bidi is active.
                TextFragment.JoinType join = previous.Count > 0 ? TextFragment.GetJoin(previous, frag, _wordAffinity, _tabAffinity, _tabChar, colorTransition) : TextFragment.JoinType.LineEnd;
                if (join != TextFragment.JoinType.LineEnd) {
                    lines[lines.Count - 1].AddTextFragment(join, frag, _tabChar);
                } else {
                    TextGroup tg = new TextGroup();
                    tg.AddTextFragment(TextFragment.JoinType.None, frag, _tabChar);
                    lines.Add(tg);
                    previous.Clear();
                }
                AddToPrevious(previous, frag);
            }
            return lines;
        }

        /// <summary>
        /// For each fragment in order, this applies substitutions, picks a join from the recent
        /// fragments, appends the join string and the text, and records StartPos at the point the
        /// text begins. With a direction set, the text goes through Bidi and StartPos values come
        /// back from it.
        /// </summary>
        internal string Concatenate(List<TextFragment> matches) {
            // The min and max keys are recomputed on every call, so edits to the substitution
            // table between calls are picked up.
            SubstituteInit();

            Bidi bidi;
            StringBuilder sb = new StringBuilder();
            bidi = null;

            if (this._direction != XTextStyle.DirectionType.Undefined) {
                bidi = new Bidi(Bidi.ConversionType.GlyphsToChars, (_direction == XTextStyle.DirectionType.LeftToRight ? Bidi.Direction.LTR : Bidi.Direction.RTL));
                bidi.Text = sb;
                bidi.StartPositions = new List<int>();
            }

            string text;

            TextFragment.JoinType join;
            int j;
            bool sawUnusableWhitespace;

            CircularList<TextFragment> previous = new CircularList<TextFragment>(2);

            sawUnusableWhitespace = false;
            foreach (TextFragment frag in matches) {
                text = Substitute(frag.Text);

                join = TextFragment.GetJoin(previous, frag, _wordAffinity, _tabAffinity, _tabChar, bidi != null);
                bool removeAppendedHyphen = false;
                // Dehyphenation is considered only without bidi and only at a line end. The
                // earlier fragment's raw text must be "-" alone or end in a hyphen after a letter,
                // so "exam-" followed by "ple" becomes "example".
                if (bidi == null && this._hyphenation && join == TextFragment.JoinType.LineEnd && previous.Count > 0) {
                    string normalized = previous[0].RawText.Normalize();
                    if (normalized.EndsWith(@"-", StringComparison.Ordinal)) {
                        if (normalized.Length > 1) {
                            if (Char.IsLetter(normalized[normalized.Length - 2])) {
                                removeAppendedHyphen = true;
                            }
                        } else {
                            removeAppendedHyphen = true;
                        }
                    }
                }

                if (removeAppendedHyphen) {
                    // Removes the last character already written, which is the hyphen, and joins
                    // the next text directly instead of breaking the line.
                    sb.Length--;
                    join = TextFragment.JoinType.None;
                }

                // After a dehyphenation, the dropped line break is deferred. The next non-None
                // join becomes a line end, or, on the same line, the first whitespace in later
                // text is replaced by the line-end join.
                if (sawUnusableWhitespace) {
                    if (sawUnusableWhitespace && join != TextFragment.JoinType.None) {
                        join = TextFragment.JoinType.LineEnd;
                        sawUnusableWhitespace = false;
                    }

                    if (sawUnusableWhitespace) {
                        for (j = 0; j < text.Length; j++) {
                            if (Char.IsWhiteSpace(text[j])) {
                                // Text before the whitespace goes out immediately. The whitespace
                                // itself is dropped, and the remainder follows the line-end join
                                // string appended below.
                                sb.Append(text, 0, j);

                                text = text.Substring(j + 1, text.Length - j - 1);

                                join = TextFragment.JoinType.LineEnd;
                                sawUnusableWhitespace = false;
                                break;
                            }
                        }
                    }
                }

                sb.Append(TextFragment.GetJoinString(join, this._tabChar));
                // StartPos is the offset just after the join string, which is where this
                // fragment's text begins in the output.
                frag.StartPos = sb.Length;
                
                // Carriage returns and line feeds inside fragment text become U+2028 line
                // separators, so they appear in the output only as separator characters.
                string addString = text.Replace('\r', '\u2028').Replace('\n', '\u2028');
                if (bidi != null) {
                    bidi.Append(addString);
                } else {
                    sb.Append(addString);
                }

                if (removeAppendedHyphen) {
                    sawUnusableWhitespace = true;
                }


                //  Flush when the join is line end.
                if (join == TextFragment.JoinType.LineEnd)
                    previous.Clear();
                AddToPrevious(previous, frag);
            }

            if (bidi != null) {
                bidi.Flush();
                // Bidi reorders the text, so it returns new start positions in fragment order. The
                // list is then re-sorted by StartPos so that Select's binary search still holds.
                for (int i = 0; i < bidi.StartPositions.Count; i++) {
                    matches[i].StartPos = bidi.StartPositions[i];
                }
                matches.Sort((l, r) => { return l.StartPos - r.StartPos; });
            }

            return sb.ToString();
        }

        /// <summary>
        /// Keeps the older entries only when all of them are under 90% of the newest fragment's
        /// font size. Otherwise only the newest remains. For example, an earlier size of 10 against
        /// a new 12 (threshold 10.8) is kept, while an earlier 12 against a new 10 (threshold 9)
        /// clears the history.
        /// </summary>
        internal static void AddToPrevious(CircularList<TextFragment> previous, TextFragment frag) {
            previous.Add(frag);

            if (previous.Count <= 1)
                return;

            int maxInspect = previous.Count - 1;
            double ratio = 0.9;
            double fs = previous[maxInspect].FontSize * ratio;

            //  Inspect any other we wrote in there and see if the string is 
            //  roughly the same size.
            for (int i = 0; i < maxInspect; i++) {
                if (previous[i].FontSize >= fs) {
                    previous.Clear();
                    previous.Add(frag);
                    break;
                }
            }
        }


        /// <summary>
        /// Records the smallest and largest keys so Substitute can cheaply skip text with no
        /// character in that range. With an empty table, min stays char.MaxValue and max stays 0,
        /// so no character passes the check.
        /// </summary>
        internal void SubstituteInit() {
            if (_substitutions == null)
                return;

            this._minSubstitute = char.MaxValue;
            this._maxSubstitute = (char)0;
            foreach (KeyValuePair<char, string> pair in _substitutions) {
                if (pair.Key < this._minSubstitute) {
                    this._minSubstitute = pair.Key;
                }
                if (pair.Key > this._maxSubstitute) {
                    this._maxSubstitute = pair.Key;
                }
            }
        }
        /// <summary>
        /// Any character in [min, max] triggers a full replacement pass over every pair. With the
        /// defaults, the range runs from U+2010 to U+FB06, so a character between them that has no
        /// entry still causes a pass that changes nothing.
        /// </summary>
        internal string Substitute(string text) {
            if(_substitutions == null)
                return text;

            bool anyValid = false;
            foreach(char c in text) {
                anyValid = (c >= this._minSubstitute) && !(c > this._maxSubstitute);
                if (anyValid)
                    break;
            }

            if(anyValid) {
                foreach(KeyValuePair<char, string> pair in _substitutions) {
                    if (pair.Value.Length == 1) {
                        text = text.Replace(pair.Key, pair.Value[0]);
                    } else {
                        text = text.Replace(pair.Key.ToString(), pair.Value);
                    }
                }
            }

            return text;
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private PageContents _pageContents;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private SortedDictionary<int, List<DrawTextOperator>> _textOperators;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private List<TextFragment> _fragments;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private XTextStyle.DirectionType _direction;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private double _clippedTextTolerance;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _textObjects;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _nativeColors;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private IDictionary<char, string> _substitutions = new SortedList<char, string>();
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private double _wordAffinity = 0.15;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private double _tabAffinity = 1.0;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private char _tabChar = ' ';
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _hyphenation = true;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _showClippedText = true;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _showArtifactText = true;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _showObscuredText = true;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private char _minSubstitute;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private char _maxSubstitute;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private XRect[] _rects;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int[] _pageNumbers;
        /// <summary>
        /// One entry per open marked-content section. artifact records whether it raised skip, and
        /// xml whether it raised skipOb, so the matching end command undoes exactly those counts.
        /// </summary>
        private struct ExclusionParameters {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public bool artifact;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public bool xml;

            public ExclusionParameters(bool a, bool b) {
                artifact = a;
                xml = b;
            }
        }
    }
}
