/*
 * Replaces embedded composite fonts with substitute, non-embedded fonts and rewrites the page text
 * drawn with them. Unembed runs a fixed sequence: optional repair of some Type0 fonts, choosing
 * candidate fonts, reading each page's SVG XML into text groups, gathering each candidate's code
 * points, picking a language whose encoding covers them, collecting the content-stream spans to
 * rewrite, changing the font objects, and splicing re-encoded text into the streams. The stages
 * share state through instance dictionaries keyed by font, page or stream id, and each stage reads
 * what earlier ones filled. A finally step gives repaired fonts that were not converted back their
 * embedded-font reference.
 */
namespace WebAlvetor.ABCpdf10.Operations
{
    using System;
    using System.IO;
    using System.Xml;
    using System.Text;
    using System.Linq;
    using System.Collections.Generic;
    using System.Globalization;
    using WebAlvetor.ABCpdf10.Atoms;
    using WebAlvetor.ABCpdf10.Objects;
    using WebAlvetor.ABCpdf14.Internal;

    /// <summary>
    /// Holds the working state for one pass. Go through Unembed, which recreates every working
    /// dictionary, because the later stages look up keys that the earlier stages are expected to
    /// have added.
    /// </summary>
    internal sealed class UnembedComplexFonts
    {
        /// <summary>
        /// Source of the document, the options and the processing events raised for fonts and
        /// streams.
        /// </summary>
        private ReduceSizeOperation _op;
        /// <summary>
        /// FixCorruptFonts replaces entries of this array in place, so later stages see the
        /// transcoded font objects.
        /// </summary>
        private readonly FontObject[] _fonts;
        /// <summary>
        /// Owned by the caller. PerformTextReplacements sets the entry of every page whose text it
        /// rewrote to true.
        /// </summary>
        private IDictionary<int, bool> _invalidPages;
        /// <summary>
        /// Font id mapped to the EmbeddedFontRef value it had before FixCorruptFonts changed it.
        /// RestoreUnfixableFonts writes these back for fonts that never got a language.
        /// </summary>
        private IDictionary<int, string> _corruptFonts;
        /// <summary>
        /// Font id mapped to the chosen substitute. Only fonts listed here are tracked in later
        /// stages.
        /// </summary>
        private IDictionary<int, FontCandidate> _candidateFonts;
        /// <summary>
        /// Page number mapped to the text groups read from that page's XML, in document order.
        /// </summary>
        private IDictionary<int, List<PageTextData>> _pageFonts;
        /// <summary>
        /// Cache for GetPageFontId. It also stores lookups that returned 0, so a miss is not
        /// repeated.
        /// </summary>
        private Dictionary<PageFontKey, int> _pageTextLookup;
        /// <summary>
        /// Font id mapped to every Unicode code point drawn with that font. A surrogate pair counts
        /// as one code point.
        /// </summary>
        private IDictionary<int, SortedSet<int>> _fontChars;
        /// <summary>
        /// Font id mapped to the language whose encoding covers all of that font's code points.
        /// Only fonts that have an entry here are rewritten.
        /// </summary>
        private IDictionary<int, LanguageType> _fontEncode;
        /// <summary>
        /// Font id mapped to that language's map from code point to character code. EncodeText uses
        /// it.
        /// </summary>
        private IDictionary<int, IDictionary<int, char>> _fontUnicode;
        /// <summary>
        /// Stream id mapped to the text spans to rewrite in that stream, in the order they were
        /// gathered.
        /// </summary>
        private IDictionary<int, List<StreamTextData>> _streamText;
        /// <summary>
        /// Holds every span GetStreamText has already seen, so a span reached from two pages is
        /// rewritten only once.
        /// </summary>
        private Dictionary<StreamTextData, bool> _streamTextChecks;

        /// <summary>
        /// Result of substitute lookup for one font. SelectCandidates passes an empty instance to
        /// FindSubstituteFont, which receives it before Font and SubstituteName are set.
        /// </summary>
        internal sealed class FontCandidate
        {
            public FontObject Font;
            public string SubstituteName;
            /// <summary>
            /// When not null, IdentifyLanguage tries these languages, in this order, after Latin
            /// fails.
            /// </summary>
            public IList<LanguageType> DoubleByteLanguages;
        }

        /// <summary>
        /// One text-showing operation inside a content stream. Identity is the stream id, the byte
        /// offset and the byte length, and this is what the dedup dictionary compares.
        /// </summary>
        private sealed class StreamTextData : IEquatable<StreamTextData>
        {
            public int STREAMID;
            public int POS;
            /// <summary>
            /// POS and LEN index the decompressed stream data that PerformTextReplacements splices.
            /// </summary>
            public int LEN;

            public int PAGENUM;
            public string OP;
            /// <summary>
            /// PARTS are the text pieces in drawing order. SPACING has one more slot than PARTS:
            /// slot k holds the spacing number written before part k, and the last slot holds the
            /// number after the last part. A null slot means nothing is written.
            /// </summary>
            public string[] PARTS;
            public string[] SPACING;
            public int FONTID;

            public StreamTextData(int streamId, int pos, int len)
            {
                STREAMID = streamId;
                POS = pos;
                LEN = len;
            }

            /// <summary>
            /// The default comparer of a Dictionary keyed by this type uses this IEquatable
            /// implementation, so two instances with equal offsets match.
            /// </summary>
            public bool Equals(StreamTextData other)
            {
                if (other == null)
                {
                    return false;
                }
                else
                {
                    return other.STREAMID == STREAMID && other.POS == POS && other.LEN == LEN;
                }
            }

            public override int GetHashCode()
            {
                // Mixes the three identity fields, the same ones Equals compares, so equal spans
                // hash alike.
                return ((((391 + STREAMID.GetHashCode()) * 23) + POS.GetHashCode()) * 23) + LEN.GetHashCode();
            }
        }

        /// <summary>
        /// One text group read from a page's XML. The fields hold raw attribute values and the text
        /// of the group's children, filled by GetPageText.
        /// </summary>
        private sealed class PageTextData
        {
            public int _STREAMID;
            /// <summary>
            /// -1 when the position attribute is missing or not an integer, which makes
            /// GetStreamText skip the group.
            /// </summary>
            public int _POS;
            public int _LEN;
            public int _FONTID;
            public string _CONTENT;
            public string[] _TEXT;

            public PageTextData()
            {}
        }

        public UnembedComplexFonts(ReduceSizeOperation op, FontObject[] fonts, IDictionary<int, bool> invalidPages)
        {
            _op = op;
            _fonts = fonts;
            _invalidPages = invalidPages;
        }

        #region public void Unembed()

        /// <summary>
        /// Each stage below depends on the ones before it. Language detection needs the code points
        /// from LoadFontText. UpdateFonts and PerformTextReplacements need the languages and maps
        /// from IdentifyLanguage and the spans from GetTextReplacements.
        /// </summary>
        public void Unembed()
        {
            _corruptFonts = new SortedDictionary<int, string>();
            _candidateFonts = new SortedDictionary<int, FontCandidate>();
            _pageFonts = new SortedDictionary<int, List<PageTextData>>();
            _pageTextLookup = new Dictionary<PageFontKey, int>();
            _fontChars = new SortedDictionary<int, SortedSet<int>>();
            _fontEncode = new SortedDictionary<int, LanguageType>();
            _fontUnicode = new SortedDictionary<int, IDictionary<int, char>>();
            _streamText = new SortedDictionary<int, List<StreamTextData>>();
            _streamTextChecks = new Dictionary<StreamTextData, bool>();

            // Repair runs before the try, so RestoreUnfixableFonts also runs on the early returns
            // below and can undo references of repaired fonts that stay unconverted.
            if (_op.UnembedCorruptFonts)
            {
                FixCorruptFonts();
            }

            try
            {
                int candidateCount = SelectCandidates();

                if (candidateCount <= 0)
                {
                    return;
                }

                LoadPages();
                LoadFontText();

                // No candidate font had all of its characters in a supported encoding, so no font
                // or stream is changed.
                if (IdentifyLanguage() == 0)
                {
                    return;
                }

                GetTextReplacements();
                UpdateFonts();
                PerformTextReplacements();
            }
            finally
            {
                // Runs even when a stage throws, so the original embedded references of repaired
                // but unconverted fonts are put back.
                RestoreUnfixableFonts();
            }
        }

        #endregion

        #region public void FixCorruptFonts()

        public void FixCorruptFonts()
        {
            for (int k = 0; k < _fonts.Length; k++)
            {
                Doc doc = _op.PageContents.Doc;
                FontObject font = _fonts[k];

                if (doc.GetInfo(font.ID, "Subtype") != "Type0")
                {
                    continue;
                }

                if (!string.IsNullOrEmpty(doc.GetInfo(font.ID, "ToUnicode")))
                {
                    continue;
                }

                // A zero DHW value or a missing embedded font excludes the font.
                int dhw = doc.GetInfoInt(font.ID, "DHW");

                if (dhw == 0 || font.EmbeddedFont == null)
                {
                    continue;
                }

                int dw = doc.GetInfoInt(font.ID, "DW");

                if (dw > 255)
                {
                    continue;
                }

                int dwMax = doc.GetInfoInt(font.ID, "DW_max");

                // The widths range must run from DW up to DW_max, no higher than 255, and the font
                // needs a W entry. For example, DW 32 and DW_max 126 give 95 widths.
                if (dwMax < dw || dwMax > 255 || doc.GetInfo(font.ID, "W") == string.Empty)
                {
                    continue;
                }

                string substituteFont = doc.GetInfo(font.ID, "CompressedEmbeddedFontFilter");

                // Saved before EmbeddedFontRef is overwritten with -1 below, so the finally step
                // can restore it.
                _corruptFonts[font.ID] = doc.GetInfo(font.ID, "EmbeddedFontRef");

                string baseFont = font.BaseFont;
                int[] widths = new int[dwMax - dw + 1];

                // Builds a single-range widths array of the form "[start[w0 w1 ... ]]". Each width
                // is read by its index relative to DW.
                StringBuilder sb = new StringBuilder("[" + dw.ToString() + "[");

                for (int w = 0; w < widths.Length; w++)
                {
                    int width = doc.GetInfoInt(font.ID, "W_" + w.ToString() + "]");

                    sb.Append(width.ToString());
                    sb.Append(' ');
                }

                sb.Append("]]");

                doc.SetInfo(font.ID, "BaseFont", "ZapfDingbats");
                doc.SetInfo(font.ID, "Encoding", "Identity-H");
                doc.SetInfo(font.ID, "W", sb.ToString());

                if (!string.IsNullOrEmpty(substituteFont))
                {
                    doc.SetInfo(font.ID, "CompressedEmbeddedFont", substituteFont.ToString());
                }

                doc.SetInfo(font.ID, "ToUnicode", string.Empty);
                doc.SetInfo(font.ID, "CIDSet", string.Empty);

                doc.SetInfo(font.ID, "CIDToGIDMap", string.Empty);

                // The current embedded-font reference is added as a new object, and its id becomes
                // the font's FontFile2 entry.
                string origFontStream = doc.GetInfo(font.ID, "EmbeddedFontRef");
                int fontStreamId = doc.AddObject(origFontStream);

                doc.SetInfo(font.ID, "EmbeddedFontRef", "-1");
                doc.SetInfo(font.ID, "RealBaseFont", baseFont);
                doc.SetInfo(font.ID, "DHW", dhw);
                doc.SetInfo(font.ID, "FontFile2", fontStreamId);

                // The transcoded object replaces the array entry, so later stages read the changed
                // dictionary.
                _fonts[k] = font.Transcode() as FontObject;
            }

            // This replaces dead reference streams with something valid
            StreamObject trashStream = null;

            // Second pass over all fonts, including those not changed above. One placeholder
            // stream, created on first need, is shared by every match.
            for (int k = 0; k < _fonts.Length; k++)
            {
                FontObject font = _fonts[k];
                string fontRef = Atom.GetName(font.Resolve(Atom.GetItem(font.Atom, "FontFile2")));

                if (fontRef != null && fontRef.StartsWith("%%@TRASH"))
                {
                    if (trashStream == null)
                    {
                        trashStream = new StreamObject(_op.PageContents.Doc.ObjectSoup);
                        trashStream.SetText("%!");
                        trashStream.CompressFlate();
                    }

                    Atom.SetItem(font.Atom, "FontFile2", new RefAtom(trashStream));
                }
            }
        }

        #endregion

        #region public int SelectCandidates()

        /// <summary>
        /// Keeps composite fonts with Identity-H or Identity-V encoding, nonzero flags and an
        /// embedded font reference that have a substitute name. It returns how many were kept.
        /// Listeners can cancel a font through the processing event. A cancelled font gets no
        /// processed event. A kept or rejected font that was not cancelled does get one.
        /// </summary>
        public int SelectCandidates()
        {
            foreach (FontObject font in _fonts)
            {
                if (!font.IsComposite)
                {
                    continue;
                }

                string encodeType = _op.PageContents.Doc.GetInfo(font.ID, "Encoding");

                if (encodeType != "Identity-H" && encodeType != "Identity-V")
                {
                    continue;
                }

                if (_op.PageContents.Doc.GetInfoInt(font.ID, "flags") == 0)
                {
                    continue;
                }

                if (_op.PageContents.Doc.GetInfoInt(font.ID, "EmbeddedFontRef") == 0)
                {
                    continue;
                }

                ProcessingObjectEventArgs po = new ProcessingObjectEventArgs(font, new ProcessingInfo(ProcessingSourceType.Font));
                _op.OnProcessingObject(po);

                if (po.Cancel)
                {
                    continue;
                }

                FontCandidate fc = new FontCandidate();
                // A null result leaves the font out, but the processed event below is still raised
                // for it.
                string substituteName = ReduceSizeInternal.FindSubstituteFont(font.BaseFont, _op.UnembedUnusualFonts, fc);

                if (substituteName != null)
                {
                    fc.Font = font;
                    fc.SubstituteName = substituteName;

                    _candidateFonts.Add(font.ID, fc);
                }

                ProcessedObjectEventArgs pe = new ProcessedObjectEventArgs(font, true);
                pe.Tag = po.Tag;

                _op.OnProcessedObject(pe);
            }

            return _candidateFonts.Count;
        }
        #endregion

        #region public void LoadPages()

        /// <summary>
        /// Parses every page's XML once, keyed by page number, so later stages can walk the groups
        /// several times without parsing again.
        /// </summary>
        public void LoadPages()
        {
            Doc doc = _op.PageContents.Doc;

            foreach (KeyValuePair<int, PageContents.PageXmlData> pageKey in _op.PageContents.PageXml)
            {
                List<PageTextData> pageTextCache = GetPageText(doc, pageKey.Value);
                _pageFonts.Add(pageKey.Key, pageTextCache);
            }
        }

        #endregion

        #region public void LoadFontText()
        /// <summary>
        /// For each text group drawn with a candidate font, adds every code point to that font's
        /// set. A surrogate pair becomes one UTF-32 value, and a lone surrogate is added as its own
        /// code unit. Fonts with no text on any page get no set and so are never given a language.
        /// </summary>
        public void LoadFontText()
        {
            foreach (KeyValuePair<int, List<PageTextData>> pageText in _pageFonts)
            {
                int pageNumber = pageText.Key;
                List<PageTextData> dataCache = pageText.Value;

                int i, k;
                string ts;
                _op.PageContents.Doc.PageNumber = pageNumber;
                Page page = _op.PageContents.Doc.Page;

                foreach (PageTextData data in dataCache)
                {
                    if (!_candidateFonts.ContainsKey(data._FONTID))
                    {
                        continue;
                    }

                    SortedSet<int> fontCharCache;
                    if (!_fontChars.TryGetValue(data._FONTID, out fontCharCache))
                    {
                        fontCharCache = new SortedSet<int>();
                        _fontChars.Add(data._FONTID, fontCharCache);
                    }

                    for (k = 0; k < data._TEXT.Length; k++)
                    {
                        ts = data._TEXT[k];

                        // Steps one or two UTF-16 units at a time. For example, "a😀" adds 0x61 and
                        // then 0x1F600.
                        for (i = 0; i < ts.Length;)
                        {
                            bool surrogate = i + 1 < ts.Length && Char.IsSurrogatePair(ts, i);
                            int char32 = surrogate ? Char.ConvertToUtf32(ts, i) : ts[i];

                            fontCharCache.Add(char32);

                            i += (surrogate ? 2 : 1);
                        }
                    }
                }
            }
        }
        #endregion

        #region public int IdentifyLanguage()

        /// <summary>
        /// For each font with collected characters, tries languages in order and keeps the first
        /// whose code-point map contains every character. It returns how many fonts got a language.
        /// At first only Latin is tried. Once Latin fails, the candidate's double-byte languages
        /// are moved right after it and become eligible. Languages not in that list are never
        /// tried, and a font with no match stays out of _fontEncode.
        /// </summary>
        public int IdentifyLanguage()
        {
            foreach (KeyValuePair<int, SortedSet<int>> keyVal in _fontChars)
            {
                LanguageType[] lts = new LanguageType[] { LanguageType.Latin, LanguageType.Japanese, LanguageType.ChineseS, LanguageType.ChineseT, LanguageType.Korean };
                int ltsLength = 1;
                int lt;

                FontCandidate fontCandidate = _candidateFonts[keyVal.Key];

                for (lt = 0; lt < ltsLength; lt++)
                {
                    LanguageType language = lts[lt];

                    bool vertical = fontCandidate.Font.IsVertical;

                    // Latin counts as a failure for vertical fonts, so those fonts can only match
                    // a double-byte language.
                    bool skipLatin = language == LanguageType.Latin && vertical;

                    IDictionary<int, char> encoding = skipLatin ? null : ObjectUtils.GetUcs4Encoding(language.ToString(), vertical);

                    bool allFound = !skipLatin;
                    foreach (int i in keyVal.Value)
                    {
                        if (encoding == null || !encoding.ContainsKey(i))
                        {
                            allFound = false;
                            break;
                        }
                    }

                    if (allFound)
                    {
                        _fontEncode[keyVal.Key] = language;
                        _fontUnicode[keyVal.Key] = encoding;
                        break;
                    }

                    // Runs only after Latin fails. Each listed language is moved to the next open
                    // slot. For example, a list of [Korean, Japanese] turns the order into Latin,
                    // Korean, Japanese, ChineseS, ChineseT, with three tried. The search starts at
                    // ltsLength, so Latin and repeated entries are ignored.
                    if (lt == 0 && fontCandidate.DoubleByteLanguages != null)
                    {
                        for (int o = 0; o < fontCandidate.DoubleByteLanguages.Count; o++)
                        {
                            language = fontCandidate.DoubleByteLanguages[o];
                            int found = Array.IndexOf(lts, language, ltsLength);

                            if (found >= 0)
                            {
                                if (found > ltsLength)
                                {
                                    Array.Copy(lts, ltsLength, lts, ltsLength + 1, found - ltsLength);
                                    lts[ltsLength] = language;
                                }
                                if (++ltsLength >= lts.Length)
                                {
                                    break;
                                }
                            }
                        }
                    }
                }
            }

            return _fontEncode.Count;
        }

        /// <summary>
        /// Map from character code to Unicode code point for the language. Unicode itself is
        /// rejected because it has no such table here.
        /// </summary>
        private static IDictionary<char, int> GetToUcs4Encoding(LanguageType language, bool vertical)
        {
            if (language == LanguageType.Unicode)
            {
                throw WebAlvetor.ABCpdf14.PDFException.Create("Unicode is not a supported language for this operation.");
            }

            return ObjectUtils.GetToUcs4Encoding(language.ToString(), vertical);
        }

        /// <summary>
        /// Reverse map, from Unicode code point to character code. It uses the same Unicode
        /// rejection as above.
        /// </summary>
        private static IDictionary<int, char> GetUcs4Encoding(LanguageType language, bool vertical)
        {
            if (language == LanguageType.Unicode)
            {
                throw WebAlvetor.ABCpdf14.PDFException.Create("Unicode is not a supported language for this operation.");
            }

            return ObjectUtils.GetUcs4Encoding(language.ToString(), vertical);
        }
        #endregion

        #region public void GetTextReplacements()
        /// <summary>
        /// Turns every text group whose font got a language into a stream span and files it under
        /// its stream id. The lists keep page order and, within a page, document order, and
        /// PerformTextReplacements later splices them in that order.
        /// </summary>
        public void GetTextReplacements()
        {
            Doc doc = _op.PageContents.Doc;

            foreach (KeyValuePair<int, List<PageTextData>> pageText in _pageFonts)
            {
                int pageNumber = pageText.Key;
                List<PageTextData> dataCache = pageText.Value;

                doc.PageNumber = pageNumber;
                Page page = doc.Page;

                foreach (PageTextData data in dataCache)
                {
                    if (!_fontEncode.ContainsKey(data._FONTID))
                    {
                        continue;
                    }

                    StreamTextData sd = GetStreamText(data, pageNumber);

                    if (sd == null)
                    {
                        continue;
                    }

                    List<StreamTextData> sds;

                    if (!_streamText.TryGetValue(sd.STREAMID, out sds))
                    {
                        sds = new List<StreamTextData>();
                        _streamText[sd.STREAMID] = sds;
                    }

                    sds.Add(sd);
                }
            }
        }

        /// <summary>
        /// Returns null for groups without a stream, a valid position or a positive length, for
        /// spans already seen, and for groups without operator content. Otherwise it finds the
        /// showing operator from the content's suffix and, for multi-part text, splits the array's
        /// numbers into per-gap spacing.
        /// </summary>
        StreamTextData GetStreamText(PageTextData i, int pageNum)
        {
            if (i._STREAMID == 0 || i._POS < 0 || i._LEN <= 0)
            {
                return null;
            }

            StreamTextData sd = new StreamTextData(i._STREAMID, i._POS, i._LEN);

            if (_streamTextChecks.ContainsKey(sd))
            {
                return null;
            }

            // The span is marked seen before the content check, so a span whose first group has no
            // content is never taken from a later group either.
            _streamTextChecks[sd] = true;
            sd.PAGENUM = pageNum;

            if (i._CONTENT == null)
            {
                return null;
            }

            // Checked in this order against the end of the content. The comparison is
            // case-sensitive, so "TJ" is not taken for "Tj".
            string[] spacing = new string[] { "Tj", "'", "\"", "TJ" };
            string op = null;

            foreach (string xhope in spacing)
            {
                if (i._CONTENT.EndsWith(xhope, StringComparison.InvariantCulture))
                {
                    op = xhope;
                    break;
                }
            }

            sd.PARTS = i._TEXT;

            // Only array operators produce more than one part. Single-part text gets no spacing
            // and is rewritten without numbers.
            if (sd.PARTS.Length > 1)
            {
                // Decompose spacing values
                ArrayAtom spaceAtom = (ArrayAtom)Atom.FromString(i._CONTENT);
                int count = spaceAtom.Count;

                sd.SPACING = new string[sd.PARTS.Length + 1];

                // Walks the array once. Slot k collects the numbers up to the next string, and the
                // trailing slot collects everything after the last part. For example, [(a) -100
                // -50 (b)] gives null, "-150", null. Numbers that sum to zero are dropped. A
                // single number keeps its original text, while several are replaced by their
                // invariant-culture sum.
                for (int j = 0, k = 0; j < count && k < sd.SPACING.Length; k++)
                {
                    double totalSpace = 0;
                    bool added = false;

                    while (j < count)
                    {
                        Atom atom = spaceAtom[j];
                        j++;

                        if (k < sd.PARTS.Length && atom is StringAtom)
                        {
                            break;
                        }

                        if (atom is NumAtom numAtom)
                        {
                            totalSpace += numAtom.Real;

                            if (sd.SPACING[k] == null)
                            {
                                sd.SPACING[k] = numAtom.ToString();
                            }
                            else
                            {
                                added = true;
                            }
                        }
                    }

                    if (totalSpace == 0)
                    {
                        sd.SPACING[k] = null;
                    }
                    else if (added)
                    {
                        sd.SPACING[k] = totalSpace.ToString("0.################", System.Globalization.NumberFormatInfo.InvariantInfo);
                    }
                }
            }

            sd.OP = op;
            sd.FONTID = i._FONTID;

            return sd;
        }
        #endregion

        #region public void UpdateFonts()
        /// <summary>
        /// For each font with a language, creates a new object from its embedded font's reference,
        /// switches it to the substitute name and unembeds it, then writes encoding and width
        /// entries. The four double-byte languages get Identity-H or Identity-V, a per-language
        /// Subtype2Ref value and a CID widths array with default 1000. Latin gets WinAnsiEncoding
        /// and a single-byte Widths array bounded by FirstChar and LastChar.
        /// </summary>
        public void UpdateFonts()
        {
            FontCandidate fontCandidate;

            foreach (KeyValuePair<int, LanguageType> fontEncode in _fontEncode)
            {
                int fontId = fontEncode.Key;
                LanguageType encodeType = fontEncode.Value;

                fontCandidate = _candidateFonts[fontId];

                Doc doc = _op.PageContents.Doc;

                bool vertical = fontCandidate.Font.IsVertical;
                IDictionary<char, int> widths = fontCandidate.Font.Widths;
                // Only Latin needs the font's mapping from character code to character, which the
                // Latin widths helper uses to read the glyph bitmap.
                IDictionary<char, char> enc = encodeType == LanguageType.Latin ? fontCandidate.Font.EncodingToChar : null;

                // The font's embedded reference is followed one step further, and the reference
                // read there is what gets added as a new object.
                int embedId = doc.GetInfoInt(fontId, "EmbeddedFontRef");
                string embedRef = doc.GetInfo(embedId, "EmbeddedFontRef");
                embedId = doc.AddObject(embedRef);

                doc.SetInfo(fontId, "RealBaseFont", string.Empty);
                doc.SetInfo(fontId, "EmbeddedFontRef", embedId);

                doc.SetInfo(embedId, "CompressedEmbeddedFont", fontCandidate.SubstituteName);

                FontObject fontObject = (FontObject)doc.ObjectSoup[embedId];
                fontObject.UnembedFontNoChecks();

                int basefontId = doc.GetInfoInt(embedId, "FontDescriptorRef");

                doc.SetInfo(fontId, "Encoding", string.Empty);
                doc.SetInfo(fontId, "CompressedEmbeddedFont", fontObject.BaseFont);

                doc.SetInfo(embedId, "AlternateForRef", string.Empty);

                // Selects the H or V suffix for the Identity encoding name from the font's writing
                // direction.
                char varV = vertical ? 'V' : 'H';

                switch (encodeType)
                {
                    case LanguageType.Korean:
                        doc.SetInfo(fontId, "Subtype0Ref", "Identity-" + varV);
                        doc.SetInfo(embedId, "Subtype0Ref", string.Empty);
                        doc.SetInfo(embedId, "Subtype2Ref", "Adobe");
                        doc.SetInfo(embedId, "Subtype3Ref", string.Empty);
                        doc.SetInfo(embedId, "FontFile3", DbFontInfo(encodeType, vertical, widths, 1000, _fontChars[fontId]));

                        doc.GetInfo(fontId, "RealBaseFont");
                        break;

                    case LanguageType.Japanese:
                        doc.SetInfo(fontId, "Subtype0Ref", "Identity-" + varV);
                        doc.SetInfo(embedId, "Subtype0Ref", string.Empty);
                        doc.SetInfo(embedId, "Subtype2Ref", "UCS");
                        doc.SetInfo(embedId, "Subtype3Ref", string.Empty);
                        doc.SetInfo(embedId, "FontFile3", DbFontInfo(encodeType, vertical, widths, 1000, _fontChars[fontId]));

                        doc.GetInfo(fontId, "RealBaseFont");
                        break;

                    case LanguageType.ChineseS:
                        doc.SetInfo(fontId, "Subtype0Ref", "Identity-" + varV);
                        doc.SetInfo(embedId, "Subtype0Ref", string.Empty);
                        doc.SetInfo(embedId, "Subtype2Ref", "GB1");
                        doc.SetInfo(embedId, "Subtype3Ref", string.Empty);
                        doc.SetInfo(embedId, "FontFile3", DbFontInfo(encodeType, vertical, widths, 1000, _fontChars[fontId]));

                        doc.GetInfo(fontId, "RealBaseFont");
                        break;

                    case LanguageType.ChineseT:
                        doc.SetInfo(fontId, "Subtype0Ref", "Identity-" + varV);
                        doc.SetInfo(embedId, "Subtype0Ref", string.Empty);
                        doc.SetInfo(embedId, "Subtype2Ref", "CNS1");
                        doc.SetInfo(embedId, "Subtype3Ref", string.Empty);
                        doc.SetInfo(embedId, "FontFile3", DbFontInfo(encodeType, vertical, widths, 1000, _fontChars[fontId]));

                        doc.GetInfo(fontId, "RealBaseFont");
                        break;

                    case LanguageType.Latin:
                        doc.SetInfo(fontId, "Subtype0Ref", "WinAnsiEncoding");
                        doc.SetInfo(fontId, "FirstChar", "0");
                        doc.SetInfo(fontId, "RealBaseFont", string.Empty);
                        doc.SetInfo(fontId, "CompressedEmbeddedFont", fontObject.BaseFont);

                        // The value left in oldFlags after this block is passed below as the
                        // default width of the Latin widths helper.
                        bool add1 = Utilities.TryParseInt32(doc.GetInfo(basefontId, "Flags"), out int oldFlags);

                        if (Utilities.TryParseInt32(doc.GetInfo(embedId, "XHeight"), out int newFlags))
                        {
                            if (newFlags != oldFlags)
                            {
                                oldFlags = newFlags;

                                if (add1)
                                {
                                    doc.SetInfo(basefontId, "Flags", oldFlags);
                                }
                            }
                        }

                        // With no FontFile entry, a zero pointer and zero size are passed, so the
                        // helper skips the bitmap scan.
                        int compressedID = doc.GetInfoInt(basefontId, "FontFile");
                        StreamObject compressedFontObject = compressedID == 0 ? null : doc.ObjectSoup[compressedID] as StreamObject;

                        int compressedLength, origLength;
                        string bytes;

                        using (var stream = compressedFontObject?.GetStreamRawData(false))
                        {
                            // The stream is disposed when the block ends, so the helper must
                            // finish reading the raw data before that.
                            bytes = DbFontInfo(encodeType, vertical, widths, oldFlags, stream?.Data ?? IntPtr.Zero, stream?.Size ?? 0, enc, out compressedLength, out origLength);
                        }

                        doc.SetInfo(fontId, "FirstChar", compressedLength);
                        doc.SetInfo(fontId, "LastChar", origLength);
                        doc.SetInfo(fontId, "Widths", bytes);
                        doc.SetInfo(fontId, "FontDescriptorRef", basefontId);

                        doc.GetInfo(fontId, "Widths");
                        break;
                }
            }
        }

        /// <summary>
        /// Builds a Widths array for codes 0 to 255. Each code maps to a code point through the
        /// language table, and its width is taken from cidWidths, or def when there is none. The
        /// range is first set to the codes whose width differs from def. When that range is not the
        /// full 0 to 255, a glyph bitmap of up to 8192 bytes can widen it. The range ends are
        /// returned through the out parameters.
        /// </summary>
        static string DbFontInfo(LanguageType language, bool vertical, IDictionary<char, int> cidWidths, int def, IntPtr fontData, uint fontSize, IDictionary<char, char> toEncoding, out int firstChar, out int lastChar)
        {
            IDictionary<char, int> encoding = GetToUcs4Encoding(language, vertical);
            int[] widths = new int[256];

            for (int k = 0; k <= 255; k++)
            {
                int w = def;
                if (encoding.TryGetValue((char)k, out int u) && u >= 0 && u <= ushort.MaxValue)
                {
                    if (!cidWidths.TryGetValue((char)u, out w))
                    {
                        w = def;
                    }
                }
                widths[k] = w;
            }

            // Starts with an inverted range, so it stays inverted when every width equals def. For
            // example, only codes 65 to 70 differing gives 65 and 70.
            firstChar = 255; lastChar = 0;
            for (int k = 0; k <= 255; k++)
            {
                if (widths[k] != def)
                {
                    if (k < firstChar)
                    {
                        firstChar = k;
                    }

                    lastChar = k;
                }
            }

            if (firstChar > 0 || lastChar < 255)
            {
                if (fontSize > 0)
                {
                    IDictionary<int, char> decoding = GetUcs4Encoding(language, vertical);

                    // Reads at most 8192 bytes, which covers 65536 glyph ids at eight per byte.
                    uint len = fontSize < 8192 ? fontSize : 8192;

                    for (int i = 0; i < len; i++)
                    {
                        int gid = i * 8;

                        // Bit 7 of byte i is glyph i*8, bit 6 the next glyph, and so on. The byte
                        // shift drops bits, so the loop stops once no set bits remain. For
                        // example, 0xA0 at i=2 checks glyphs 16 and 18. A set glyph that maps to a
                        // character can widen the range, with the top capped at 255.
                        for (byte scan = SafeUtils.Marshal_ReadByte(fontData, i); scan > 0; scan <<= 1)
                        {
                            if ((scan & 0x80) != 0 && toEncoding.TryGetValue((char)gid, out var referCode) && decoding.TryGetValue(referCode, out var c))
                            {
                                if (c < firstChar)
                                {
                                    firstChar = c;
                                }

                                if (c > lastChar)
                                {
                                    lastChar = Math.Min(255, (int)c);
                                }
                            }

                            gid++;
                        }
                    }
                }
            }

            if (firstChar > lastChar)
            {
                firstChar = lastChar;
                lastChar = lastChar - 1;
            }

            StringBuilder retVal = new StringBuilder("[");

            // Writes one width per code from firstChar to lastChar. For example, 65 to 67 with
            // widths 600, 500 and 600 gives "[600 500 600]".
            for (int k = firstChar; k <= lastChar; k++)
            {
                retVal.Append(widths[k].ToString());

                retVal.Append(k < lastChar ? " " : "]");
            }

            return retVal.ToString();
        }

        /// <summary>
        /// Builds a CID widths array covering every CID in the language table up to the highest
        /// one. A CID gets its width from cidWidths only when its code point was drawn with this
        /// font, and otherwise it takes def. Runs of widths that differ from def are written as
        /// "start[w ... ]" groups.
        /// </summary>
        static string DbFontInfo(LanguageType language, bool vertical, IDictionary<char, int> cidWidths, int def, SortedSet<int> chars)
        {
            int widthSize = 0;

            IDictionary<char, int> toEncoding = GetToUcs4Encoding(language, vertical);

            foreach (KeyValuePair<char, int> pair in toEncoding)
            {
                if (pair.Key > widthSize)
                {
                    widthSize = pair.Key;
                }
            }

            int[] widths = new int[widthSize + 1];

            for (int k = 0; k <= widthSize; k++)
            {
                int w = def;
                if (toEncoding.TryGetValue((char)k, out int u) && u >= 0 && u <= ushort.MaxValue && chars.Contains(u))
                {
                    if (!cidWidths.TryGetValue((char)u, out w))
                    {
                        w = def;
                    }
                }
                widths[k] = w;
            }

            bool inRange = false;
            StringBuilder retVal = new StringBuilder("[");

            // For example, def 1000 and CIDs 3 and 4 with widths 500 and 600 give "[3[500 600
            // ]]". A run is closed by the first default width or by the final bracket.
            for (int k = 0; k <= widthSize; k++)
            {
                if (widths[k] == def)
                {
                    if (inRange)
                    {
                        retVal.Append(" ]");

                        inRange = false;
                    }
                }
                else
                {
                    if (!inRange)
                    {
                        retVal.Append(k.ToString());
                        retVal.Append('[');
                        inRange = true;
                    }

                    retVal.Append(widths[k].ToString());
                    retVal.Append(' ');
                }
            }

            retVal.Append(inRange ? "]]" : "]");

            return retVal.ToString();
        }

        #endregion

        #region public void RestoreUnfixableFonts()
        /// <summary>
        /// Fonts that got a language keep their new references. Every other font repaired by
        /// FixCorruptFonts gets its saved EmbeddedFontRef back, even if an earlier stage threw.
        /// </summary>
        public void RestoreUnfixableFonts()
        {
            // Restore corrupt fonts to a previous state
            foreach (KeyValuePair<int, LanguageType> fontEncode in _fontEncode)
            {
                _corruptFonts.Remove(fontEncode.Key);
            }

            foreach (KeyValuePair<int, string> f in _corruptFonts)
            {
                _op.PageContents.Doc.SetInfo(f.Key, "EmbeddedFontRef", f.Value);
            }
        }
        #endregion

        #region public void PerformTextReplacements()
        /// <summary>
        /// For each stream holding spans, decompresses the data, copies the bytes between spans and
        /// writes a rebuilt operator in place of each span, then stores and flate-compresses the
        /// result. Spans must be in ascending, non-overlapping POS order within a stream, since
        /// each copy runs from the end of the previous span. A stream cancelled through the
        /// processing event is left as it is.
        /// </summary>
        public void PerformTextReplacements()
        {
            foreach (KeyValuePair<int, List<StreamTextData>> streamDatas in _streamText)
            {
                int streamId = streamDatas.Key;
                List<StreamTextData> datas = streamDatas.Value;

                StreamObject so = (StreamObject)_op.PageContents.Doc.ObjectSoup[streamId];

                ProcessingObjectEventArgs po = new ProcessingObjectEventArgs(so, new ProcessingInfo(ProcessingSourceType.Stream));
                _op.OnProcessingObject(po);

                if (po.Cancel)
                {
                    continue;
                }

                // The span offsets index the decompressed bytes, so the data must be decompressed
                // before it is read.
                so.Decompress();

                int pos = 0;

                byte[] data = so.GetData();

                using (MemoryStream ms = new MemoryStream(data.Length * 2))
                {
                    foreach (StreamTextData sd in datas)
                    {
                        ms.Write(data, pos, sd.POS - pos);

                        pos = sd.POS + sd.LEN;

                        bool doArray = (sd.OP == "TJ");
                        // TJ parts are rebuilt inside brackets with their spacing numbers. For
                        // example, parts A and B with spacing "-150" between them become
                        // "[<..A..>-150<..B..>]TJ". The other operators are written as the encoded
                        // string followed by the operator.
                        StringBuilder sb = new StringBuilder(doArray ? "[" : string.Empty);

                        int k = 0;

                        for (; k < sd.PARTS.Length; k++)
                        {
                            if (sd.SPACING != null && k < sd.SPACING.Length)
                            {
                                sb.Append(sd.SPACING[k]);
                            }

                            EncodeText(sd.FONTID, sd.PARTS[k], sb);
                        }

                        if (sd.SPACING != null && k < sd.SPACING.Length)
                        {
                            sb.Append(sd.SPACING[k]);
                        }

                        if (doArray)
                        {
                            sb.Append(']');
                        }

                        sb.Append(sd.OP);

                        byte[] ba = ObjectUtils.ContentStreamToBytes(sb);
                        ms.Write(ba, 0, ba.Length);

                        // Marks the page through the caller's dictionary so it knows which pages
                        // changed.
                        _invalidPages[sd.PAGENUM] = true;
                    }

                    ms.Write(data, pos, data.Length - pos);
                    // Only the written bytes are stored, not the unused capacity of the buffer.
                    so.SetData(ms.GetBuffer(), 0, (int)ms.Position);
                }

                so.CompressFlate();

                ProcessedObjectEventArgs pe = new ProcessedObjectEventArgs(so, true);
                pe.Tag = po.Tag;

                _op.OnProcessedObject(pe);
            }
        }

        /// <summary>
        /// Appends one encoded string to sb using the language and map chosen by IdentifyLanguage.
        /// The font id must have an entry there.
        /// </summary>
        public void EncodeText(int fontId, string text, StringBuilder sb)
        {
            // Latin text is written as a literal string through the code-point map.
            if (_fontEncode[fontId] == LanguageType.Latin)
            {
                ObjectUtils.EncodeIntoPdfString(text, _fontUnicode[fontId], sb);
            }
            else
            {
                // The hex writer maps chars only, so the text is first put through the language's
                // Unicode-to-code map, a surrogate pair as one code point as the language check counts it.
                IDictionary<int, char> encoding = _fontUnicode[fontId];
                StringBuilder codes = new StringBuilder(text.Length);
                for (int i = 0; i < text.Length;)
                {
                    bool surrogate = i + 1 < text.Length && Char.IsSurrogatePair(text, i);
                    char c;
                    codes.Append(encoding.TryGetValue(surrogate ? Char.ConvertToUtf32(text, i) : text[i], out c) ? c : '?');
                    i += surrogate ? 2 : 1;
                }
                ObjectUtils.EncodeIntoPdfHexString(codes.ToString(), null, sb);
            }
        }
        #endregion

        #region Helpers

        [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto)]
        private struct PageFontKey
        {
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            public int PageId;

            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            public int StreamId;

            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            public string Attr;

            public PageFontKey(int pageId, int streamId, string attr)
            {
                PageId = pageId;
                StreamId = streamId;
                Attr = attr;
            }
        }

        /// <summary>
        /// Finds the font id for a group's font attribute: first on the stream object, then on the
        /// page when the stream gives 0. The result is cached per page, stream and attribute,
        /// including 0.
        /// </summary>
        int GetPageFontId(Doc doc, int pageId, int streamId, string attr)
        {
            int found = 0;

            PageFontKey key = new PageFontKey(pageId, streamId, attr);

            if (_pageTextLookup.TryGetValue(key, out found))
            {
                return found;
            }

            found = doc.GetInfoInt(streamId, "MapTo" + attr + "_Page");

            if (found == 0)
            {
                found = doc.GetInfoInt(pageId, "MapTo" + attr + "_Page");
            }

            _pageTextLookup[key] = found;
            return found;
        }

        /// <summary>
        /// Loads the page's SVG XML and walks it depth-first. It records a text group for every g
        /// element, taking stream id, position, length, font attribute and operator content from
        /// its class, font-size, font-stretch, font-style and word-spacing attributes. A group's
        /// text is one entry per child node, or the element's own text when it has no children.
        /// </summary>
        List<PageTextData> GetPageText(Doc doc, PageContents.PageXmlData pageXmlData)
        {
            List<PageTextData> dataCache = new List<PageTextData>();

            TextReader reader;
            XmlDocument xmlDoc;

            using (reader = pageXmlData.Svg.NewTextReader())
            {
                xmlDoc = new XmlDocument();
                // With no resolver set, parsing loads no external resources.
                xmlDoc.XmlResolver = null;
                xmlDoc.Load(reader);
            }

            XmlNode root = xmlDoc["svg"];
            XmlNode node = root == null ? null : root.FirstChild;

            while (node != null && node != root)
            {
                if (node.Name == "g")
                {
                    PageTextData ptd = new PageTextData();

                    ReadAttribute(node.Attributes["class"], out ptd._STREAMID);

                    if (!ReadAttribute(node.Attributes["font-size"], out ptd._POS))
                    {
                        ptd._POS = -1;
                    }

                    ReadAttribute(node.Attributes["font-stretch"], out ptd._LEN);

                    string st;
                    // The font is looked up only for groups with a stream id. Otherwise _FONTID
                    // stays 0 and the group matches no candidate.
                    if (ptd._STREAMID != 0 && ReadAttribute(node.Attributes["font-style"], out st))
                    {
                        ptd._FONTID = GetPageFontId(doc, pageXmlData.PageId, ptd._STREAMID, st);
                    }

                    ReadAttribute(node.Attributes["word-spacing"], out ptd._CONTENT);

                    if (node.ChildNodes.Count == 0)
                    {
                        ptd._TEXT = new string[] { node.InnerText };
                    }
                    else
                    {
                        ptd._TEXT = new string[node.ChildNodes.Count];

                        for (int k = 0; k < ptd._TEXT.Length; k++)
                        {
                            ptd._TEXT[k] = node.ChildNodes[k].InnerText;
                        }
                    }

                    dataCache.Add(ptd);
                }

                // The walk also descends into a recorded g element, so nested g elements become
                // separate groups too.
                if (node.FirstChild != null)
                {
                    node = node.FirstChild;
                    continue;
                }

                if (node.NextSibling != null)
                {
                    node = node.NextSibling;
                    continue;
                }

                // Climbs until an ancestor has a next sibling. Reaching the svg root ends the
                // walk.
                do
                {
                    node = node.ParentNode;
                } while (node != root && node.NextSibling == null);

                if (node == root)
                {
                    break;
                }

                node = node.NextSibling;
            }

            return dataCache;
        }

        /// <summary>
        /// Missing attributes and values that do not parse both return false with val set to 0.
        /// </summary>
        static bool ReadAttribute(XmlAttribute attrib, out int val)
        {
            if (attrib == null)
            {
                val = 0;
                return false;
            }

            return int.TryParse(attrib.Value, NumberStyles.Integer, NumberFormatInfo.InvariantInfo, out val);
        }

        /// <summary>
        /// A missing attribute gives an empty string and false, so callers can tell absence apart
        /// from an empty value.
        /// </summary>
        static bool ReadAttribute(XmlAttribute attrib, out string val)
        {
            if (attrib == null)
            {
                val = string.Empty;
                return false;
            }

            val = attrib.Value;
            return true;
        }

        #endregion

    }
}
