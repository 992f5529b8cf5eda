/*
 * Replaces embedded composite TrueType and OpenType fonts with unembedded substitutes, then
 * rewrites the page text that used them so it is encoded for the new font. Unembed runs a fixed
 * pipeline. It can first repair simple fonts into Type0 form. It then selects candidates, loads
 * the CDATA text spans from each page's XML, collects the code points each candidate shows, and
 * picks a language whose encoding covers all of them. Last, it queues byte-range replacements per
 * content stream, rewrites the font dictionaries and splices the re-encoded text into the
 * decompressed streams. The stages share state only through the field dictionaries: each is filled
 * by one stage and read by later ones, so the order matters. Sorted dictionaries make pages, fonts
 * and streams be handled in ascending key order.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf9.Atoms;
using WebAlvetor.ABCpdf9.Objects;

namespace WebAlvetor.ABCpdf9.Operations {
    /// <summary>
    /// Holds one run of the pipeline; the constructor only stores the operation, the font array and
    /// the shared invalid-page map, and Unembed allocates every working collection afresh.
    /// </summary>
    internal sealed class UnembedComplexFonts {

        /// <summary>
        /// Pairs a font chosen in SelectCandidates with the substitute name returned by
        /// ReduceSizeInternal.FindSubstituteFont; the same object is passed to that call, and
        /// IdentifyLanguage reads its DoubleByteLanguages to decide which double-byte encodings to
        /// try after Latin.
        /// </summary>
        internal sealed class FontCandidate {
            public FontObject Font;
            public string     SubstituteName;
            public IList<LanguageType> DoubleByteLanguages;
        }

        private ReduceSizeOperation                             operation;
        /// <summary>
        /// Updated in place by FixCorruptFonts, so the caller's array sees the refreshed font
        /// objects.
        /// </summary>
        private FontObject[]                                    fonts;
        /// <summary>
        /// Shared with the caller; PerformTextReplacements sets an entry to true for each page
        /// number whose content stream bytes it rewrote.
        /// </summary>
        private IDictionary<int, bool>                          invalidPages;
        /// <summary>
        /// Type strings saved by FixCorruptFonts before conversion, keyed by font ID;
        /// RestoreUnfixableFonts puts back those whose font never got a language.
        /// </summary>
        private IDictionary<int, string>                        originalTypes;
        private IDictionary<int, FontCandidate>                 candidates;
        /// <summary>
        /// Keyed by page number, holding the CDATA text nodes found in that page's XML.
        /// </summary>
        private IDictionary<int, List<XmlNode>>                 pageNodes;
        /// <summary>
        /// Memoizes LookupFontId by page, stream index and resource name, including results of 0.
        /// </summary>
        private Dictionary<FontKey, int>                        fontIdCache;

        /// <summary>
        /// For each candidate font ID, the distinct code points, with surrogate pairs joined, of
        /// all text drawn with it.
        /// </summary>
        private IDictionary<int, SortedSet<int>>                fontText;
        /// <summary>
        /// Language chosen for each font; a font is only rewritten and its text replaced if it has
        /// an entry here.
        /// </summary>
        private IDictionary<int, LanguageType>                  fontLanguages;
        /// <summary>
        /// The code-point-to-character-code map for the chosen language, used by EncodeText.
        /// </summary>
        private IDictionary<int, IDictionary<int, char>>        fontEncodings;
        /// <summary>
        /// Replacements grouped by content stream object ID, in the order the page nodes were
        /// visited.
        /// </summary>
        private IDictionary<int, List<TextReplacement>>         streamReplacements;
        /// <summary>
        /// Set of stream ranges already queued, compared through TextReplacement's equality on
        /// stream, offset and length.
        /// </summary>
        private Dictionary<TextReplacement, bool>               seenReplacements;

        public UnembedComplexFonts(ReduceSizeOperation op, FontObject[] fonts, IDictionary<int, bool> invalidPages) {
            this.operation = op;
            this.fonts = fonts;
            this.invalidPages = invalidPages;
        }

        /// <summary>
        /// Runs the stages in dependency order and returns early, with nothing rewritten, when no
        /// font qualifies or when no candidate's text fits any language. The finally block makes
        /// RestoreUnfixableFonts run on every exit, including those returns and exceptions.
        /// </summary>
        public void Unembed() {

            originalTypes = new SortedDictionary<int, string>();
            candidates = new SortedDictionary<int, FontCandidate>();
            pageNodes = new SortedDictionary<int, List<XmlNode>>();
            fontIdCache = new Dictionary<FontKey, int>();

            fontText = new SortedDictionary<int, SortedSet<int>>();
            fontLanguages = new SortedDictionary<int, LanguageType>();
            fontEncodings = new SortedDictionary<int, IDictionary<int, char>>();
            streamReplacements = new SortedDictionary<int, List<TextReplacement>>();
            seenReplacements = new Dictionary<TextReplacement, bool>();

            // Repair runs before selection so that selection sees the converted fonts and the
            // refreshed entries in the fonts array.
            if ( operation.UnembedCorruptFonts ) {
                FixCorruptFonts();
            }

            try {
                //
                //	Select fonts to work with and build candidate list
                //
                if ( SelectCandidates() <= 0 ) {
                    return;
                }
                //
                //	Retrieve a list of nodes for each page
                //
                LoadPages();
                //
                //  Identify the language, for each font that we're unembedding
                //
                LoadFontText();
                if ( IdentifyLanguage() == 0 ) {
                    return;
                }
                //
                //  Find all matching text runes and note what needs replacing
                //
                GetTextReplacements();
                //
                //  For each font, copy it, unembed it, and set it to be non
                //  symbolic, and 1000 em unit based.
                //
                UpdateFonts();
                //
                //  For each stream, create the text replacements
                //
                PerformTextReplacements();
            }
            finally {
                RestoreUnfixableFonts();
            }
        }

        /// <summary>
        /// Converts an embedded simple font into a Type0 font with Identity-H encoding and a W
        /// array built from its Widths entries. The font must have no BaseFont.Alternate, a
        /// DependentFont and an EmbeddedFont, and a character range within 0 to 255. The old Type
        /// is saved in originalTypes first so RestoreUnfixableFonts can revert it if the font is
        /// not later unembedded.
        /// </summary>
        public void FixCorruptFonts() {
            for ( int i = 0; i < fonts.Length; i++ ) {
                Doc doc = operation.PageContents.Doc;
                FontObject font = fonts[i];
                //
                //  If the font is embedded and has no alternate then fix it
                //  if it's just been rendered into an embedding font incorrectly
                //
                if ( doc.GetInfo(font.ID, "Embedded") == "true" && string.IsNullOrEmpty(doc.GetInfo(font.ID, "BaseFont.Alternate")) ) {
                    int dependent;
                    if ( (dependent = doc.GetInfoInt(font.ID, "DependentFont")) != 0 && font.EmbeddedFont != null ) {
                        int firstChwar, lastChar;
                        // All of these must hold, FirstChar at most 255, LastChar not below
                        // FirstChar and at most 255, and a non-empty Widths, or the font is left
                        // as it is.
                        if ( (firstChwar = doc.GetInfoInt(font.ID, "FirstChar")) <= 255 && (lastChar = doc.GetInfoInt(font.ID, "LastChar")) >= firstChwar && lastChar <= 255 && doc.GetInfo(font.ID, "Widths") != string.Empty ) {
                            //
                            //  Get some information we need to recover
                            //
                            originalTypes[font.ID] = doc.GetInfo(font.ID, "Type");
                            string embeddedFile = doc.GetInfo(font.ID, "FontFile2");
                            string oldBase      = font.BaseFont;
                            //
                            //  Convert it to a wide-char dependent type
                            //
                            int[] widths = new int[lastChar - firstChwar + 1];
                            // This builds a W array with a single run that starts at FirstChar.
                            // For example, FirstChar 32 with widths 250 and 333 gives "[32[250 333
                            // ]]".
                            StringBuilder sb = new StringBuilder("[" + firstChwar.ToString() + "[");
                            //
                            for ( int j = 0; j < widths.Length; j++ ) {
                                int width = doc.GetInfoInt(font.ID, "Widths[" + j.ToString() + "]");
                                sb.Append(width.ToString());
                                sb.Append(' ');
                            }
                            sb.Append("]]");
                            //
                            //  Change the type string if necessary
                            //
                            doc.SetInfo(font.ID, "Type", "Type0");
                            doc.SetInfo(font.ID, "Encoding", "Identity-H");
                            //
                            doc.SetInfo(font.ID, "W", sb.ToString());
                            if ( !string.IsNullOrEmpty(embeddedFile) ) {
                                doc.SetInfo(font.ID, "FontFile2", embeddedFile.ToString());
                            }
                            // The simple-font range and widths are cleared because the widths now
                            // live in the W array.
                            doc.SetInfo(font.ID, "FirstChar",        string.Empty);
                            doc.SetInfo(font.ID, "LastChar",         string.Empty);
                            doc.SetInfo(font.ID, "Widths",           string.Empty);
                            //
                            //  Create a new font mapping and link it in
                            //
                            string mapping = doc.GetInfo(font.ID, "ToUnicode");
                            int newMapping = doc.AddObject(mapping);
                            doc.SetInfo(font.ID, "ToUnicode", string.Empty);
                            doc.SetInfo(font.ID, "BaseFont", oldBase);
                            doc.SetInfo(font.ID, "Embedded", dependent);
                            doc.SetInfo(font.ID, "DependentFont", newMapping);
                            //
                            //  Since we've now made changes to the underlying objects we need to refresh our cache of them
                            //
                            fonts[i] = font.Transcode() as FontObject;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns the number of candidates. Only composite fonts whose Type is OpenType or
        /// TrueType, with nonzero Embedded and DependentFont values, are considered. Listeners can
        /// veto each font through the processing event. A font for which FindSubstituteFont returns
        /// null is not a candidate but still produces a processed event. Because candidates.Add is
        /// used, a font ID appearing twice in the array would throw.
        /// </summary>
        public int SelectCandidates() {
            //
            //  Enumerate all the fonts and create a list of candidates for replacement
            //
            foreach ( FontObject font in fonts ) {
                //
                //  We either need to replace the font or rename it
                //
                if ( font.IsComposite == true ) {
                    string type;
                    if ( (type = operation.PageContents.Doc.GetInfo(font.ID, "Type")) == "OpenType" || type == "TrueType" ) {
                        if ( operation.PageContents.Doc.GetInfoInt(font.ID, "Embedded") != 0 && operation.PageContents.Doc.GetInfoInt(font.ID, "DependentFont") != 0 ) {
                            //
                            //  Let people know what we're doing
                            //
                            ProcessingObjectEventArgs processing = new ProcessingObjectEventArgs(font, new ProcessingInfo(ProcessingSourceType.Font));
                            operation.OnProcessingObject(processing);
                            if ( processing.Cancel == false ) {
                                //
                                //  Find a list of suitable replacements
                                //
                                FontCandidate candidate = new FontCandidate();
                                // The candidate is passed in so the lookup can fill its other
                                // fields; Font and SubstituteName are set only after a non-null
                                // name comes back.
                                string substitute = ReduceSizeInternal.FindSubstituteFont(font.BaseFont, operation.UnembedUnusualFonts, candidate);
                                if ( substitute != null ) {
                                    candidate.Font = font;
                                    candidate.SubstituteName = substitute;
                                    candidates.Add(font.ID, candidate);
                                }
                                //
                                //  Let people know that we've done something
                                //
                                ProcessedObjectEventArgs processed = new ProcessedObjectEventArgs(font, true);
                                processed.Tag = processing.Tag;
                                operation.OnProcessedObject(processed);
                            }
                        }
                    }
                }
            }
            //
            return candidates.Count;
        }

        /// <summary>
        /// Parses each page's XML once; the later stages walk these lists rather than reparsing.
        /// </summary>
        public void LoadPages() {
            foreach ( KeyValuePair<int, CompressibleString> xml in operation.PageContents.PageXml ) {
                List<XmlNode> nodes = LoadTextNodes(xml.Value);
                pageNodes.Add(xml.Key, nodes);
            }
        }

        /// <summary>
        /// Collects, per candidate font, the set of code points drawn with it across all pages;
        /// nodes whose font ID resolves to 0 or to a non-candidate are skipped.
        /// </summary>
        public void LoadFontText() {
            //
            //  Loop across and load up all the spans of a particular font
            //
            foreach ( KeyValuePair<int, List<XmlNode>> kvp in pageNodes ) {
                Doc doc = operation.PageContents.Doc;
                // Setting PageNumber makes doc.Page return that page's object ID, which GetFontId
                // uses as the fallback resource owner.
                doc.PageNumber = kvp.Key;
                int pageId = doc.Page;
                foreach ( XmlNode node in kvp.Value ) {
                    int fontId = GetFontId(doc, pageId, node);
                    if ( candidates.ContainsKey(fontId) == false ) {
                        continue;
                    }
                    //
                    SortedSet<int> text;
                    // An entry is created even when the node's text is empty, so such a font
                    // reaches IdentifyLanguage with an empty set and any language that is not
                    // skipped accepts it.
                    if ( fontText.TryGetValue(fontId, out text) == false ) {
                        text = new SortedSet<int>();
                        fontText.Add(fontId, text);
                    }
                    //
                    //  Convert the text to UCS-4 (well, UTF32 really)
                    //
                    string str = node.InnerText;
                    for ( int i = 0; i < str.Length; ) {
                        bool pairish = (i + 1 < str.Length) && char.IsSurrogatePair(str, i);
                        int c = (pairish) ? char.ConvertToUtf32(str, i) : str[i];
                        text.Add(c);
                        i += (pairish) ? 2 : 1;
                    }
                }
            }
        }

        /// <summary>
        /// Picks, for each font with collected text, the first language whose UCS-4 encoding
        /// contains every code point; fonts with no match get no entry and are left alone. Returns
        /// how many fonts got a language.
        /// </summary>
        public int IdentifyLanguage() {
            foreach ( KeyValuePair<int, SortedSet<int>> kvp in fontText ) {
                FontCandidate candidate = this.candidates[kvp.Key];
                LanguageType[] langs = new LanguageType[] { LanguageType.Latin, LanguageType.Japanese, LanguageType.ChineseS, LanguageType.ChineseT, LanguageType.Korean };
                // Only Latin is tried at first; the count grows as the substitute's
                // DoubleByteLanguages are queued after Latin fails.
                int langsCount = 1;
                for ( int i = 0; i < langsCount; i++ ) {
                    LanguageType lang = langs[i];
                    bool vertical = candidate.Font.IsVertical;
                    //
                    //  Skip stupid combinations
                    //
                    bool skip = (int)lang == (int)LanguageType.Latin && vertical == true;
                    //
                    //  Select the right encoding and see if the text all matches
                    //
                    IDictionary<int, char> encoding = skip ? null : ObjectUtils.GetUcs4Encoding(lang.ToString(), vertical);
                    bool valid = !skip;
                    foreach ( int code in kvp.Value ) {
                        if ( skip || encoding.ContainsKey(code) == false ) {
                            valid = false;
                            break;
                        }
                    }
                    //
                    //  Check for success
                    //
                    if ( valid == true ) {
                        fontLanguages[kvp.Key] = lang;
                        fontEncodings[kvp.Key] = encoding;
                        break;
                    }
                    else if ( i == 0 && candidate.DoubleByteLanguages != null ) {
                        //
                        //  Queue up the languages that the substitute font says it supports
                        //
                        for ( int j = 0; j < candidate.DoubleByteLanguages.Count; j++ ) {
                            lang = candidate.DoubleByteLanguages[j];
                            int pos = Array.IndexOf(langs, lang, langsCount);
                            if ( pos >= 0 ) {
                                if ( pos > langsCount ) {
                                    Array.Copy(langs, langsCount, langs, langsCount + 1, pos - langsCount);
                                    langs[langsCount] = lang;
                                }
                                if ( ++langsCount >= langs.Length ) {
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            //
            return fontLanguages.Count;
        }

        /// <summary>
        /// Returns the map from character code to code point for the language and writing mode,
        /// used to look up old widths by Unicode; Unicode itself has no such table and throws.
        /// </summary>
        public static IDictionary<char, int> GetToUnicodeEncoding(LanguageType type, bool vertical) {
            if ( type == LanguageType.Unicode ) {
                throw PDFException.Create("Bad language");
            }
            return ObjectUtils.GetToUcs4Encoding(type.ToString(), vertical);
        }

        /// <summary>
        /// Builds a replacement for each text node drawn with a font that got a language, grouping
        /// them by the content stream object that holds the text.
        /// </summary>
        public void GetTextReplacements() {
            Doc doc = operation.PageContents.Doc;
            foreach ( KeyValuePair<int, List<XmlNode>> kvp in pageNodes ) {
                doc.PageNumber = kvp.Key;
                int pageId = doc.Page;
                foreach ( XmlNode node in kvp.Value ) {
                    int fontId = GetFontId(doc, pageId, node);
                    if ( fontLanguages.ContainsKey(fontId) == false ) {
                        continue;
                    }
                    //
                    TextReplacement changed = CreateReplacement(node, kvp.Key);
                    if ( changed != null ) {
                        List<TextReplacement> replacements;
                        if ( streamReplacements.TryGetValue(changed.StreamId, out replacements) == false ) {
                            replacements = new List<TextReplacement>();
                            streamReplacements[changed.StreamId] = replacements;
                        }
                        replacements.Add(changed);
                    }
                }
            }
        }

        /// <summary>
        /// Turns one text node into a replacement of a byte range of a content stream. It returns
        /// null when the streamindex, streamoffset, streamlength or closer attribute is absent or
        /// not an integer, or when the same range is already queued. The closer attribute supplies
        /// both the ending operator and, for multi-part text, the spacing numbers between the
        /// parts.
        /// </summary>
        private TextReplacement CreateReplacement(XmlNode node, int pageId) {
            //
            //  Qualify the node's attributes
            //
            if ( TryGetAttribute(node.Attributes["streamindex"], out int indexInStream) == false ) {
                return null;
            }
            if ( TryGetAttribute(node.Attributes["streamoffset"], out int offsetInStream) == false ) {
                return null;
            }
            if ( TryGetAttribute(node.Attributes["streamlength"], out int lengthInStream) == false ) {
                return null;
            }
            //
            //  Store this match in our replacements list
            //
            TextReplacement change = new TextReplacement(indexInStream, offsetInStream, lengthInStream);
            // Equality covers stream, offset and length only, so a range reached again from
            // another node or page is not queued twice.
            if ( seenReplacements.ContainsKey(change) ) {
                return null;
            }
            seenReplacements[change] = true;
            change.PageNumber = pageId;
            //
            //  Make sure that the closing brace round this text remains in place
            //
            if ( TryGetAttribute(node.Attributes["closer"], out string closer) == false ) {
                return null;
            }
            // If the closer ends with none of these, Closer stays null.
            foreach ( string eol in new string[] { ")TJ", ">TJ", ">Tj", ")Tj" } ) {
                if ( closer.EndsWith(eol, StringComparison.InvariantCulture) ) {
                    change.Closer = eol;
                    break;
                }
            }
            //
            //  Convert the range of XML nodes to a command string TJ command. There is
            //  no support for satellite XML nodes, but there doesn't seem to be a way
            //  of generating them anyway.
            //
            if ( node.ChildNodes.Count == 0 ) {
                change.Texts = new string[1] { node.InnerText };
            }
            else {
                change.Texts = new string[node.ChildNodes.Count];
                for ( int i = 0; i < change.Texts.Length; i++ ) {
                    change.Texts[i] = node.ChildNodes[i].InnerText;
                }
            }
            // For several parts, Spacings gets one more slot than Texts: slot j holds the numbers
            // before part j in the closer array, and the last slot holds any after the last
            // string. A single number keeps its original text, several are summed and written with
            // the invariant culture. Example: [(a) -120 (b) 30 -10 (c)] gives null, "-120", "20.0"
            // and null.
            if ( change.Texts.Length > 1 ) {
                ArrayAtom array = (ArrayAtom)Atom.FromString(closer);
                int count = array.Count, j = 0;
                //
                change.Spacings = new string[change.Texts.Length + 1];
                for ( int i = 0; i < count && j < change.Spacings.Length; j++ ) {
                    double num = 0;
                    bool repeated = false;
                    while ( i < count ) {
                        Atom atom = array[i];
                        i++;
                        // String atoms only end a slot while j is below the text count; in the
                        // final slot they are passed over.
                        if ( j < change.Texts.Length && atom is StringAtom ) {
                            break;
                        }
                        if ( atom is NumAtom nom ) {
                            num += nom.Real;
                            if ( change.Spacings[j] == null ) {
                                change.Spacings[j] = nom.ToString();
                            }
                            else {
                                repeated = true;
                            }
                        }
                    }
                    // A zero total, including a lone 0, means no spacing is written for the slot.
                    if ( num == 0 ) {
                        change.Spacings[j] = null;
                    }
                    else if ( repeated == true ) {
                        change.Spacings[j] = num.ToString("0.0####", System.Globalization.NumberFormatInfo.InvariantInfo);
                    }
                }
            }
            //
            //  Set the font ID to point to the new fonts
            //
            Doc doc = operation.PageContents.Doc;
            // Reads doc.Page, the page selected by the caller's loop, and resolves the font again
            // through the cache.
            change.FontId = GetFontId(doc, doc.Page, node);
            return change;
        }

        /// <summary>
        /// For each font that got a language, adds a new object from the dependent font's Type info
        /// and links it as the DependentFont. It names that object after the substitute and
        /// unembeds it, then sets the encoding, base font and widths by language. Double-byte
        /// languages get a predefined CMap with an H or V suffix and a W array limited to the
        /// characters the text used. Latin turns the font into a simple TrueType font with
        /// WinAnsiEncoding.
        /// </summary>
        public void UpdateFonts() {
            //
            //  Copy the fonts, unembed it, fix up the internal text mappings,
            //  link the new fonts into the right place and set the rename to
            //  point to the right place.
            //
            foreach ( KeyValuePair<int, LanguageType> selected in fontLanguages ) {
                int fontId = selected.Key;
                LanguageType lang = selected.Value;
                //
                //  Create a copy of the font
                //
                FontCandidate candidate = candidates[fontId];
                Doc doc = operation.PageContents.Doc;
                bool vertical = candidate.Font.IsVertical;
                // Read before the W entries are cleared below, so the old per-character widths are
                // still available for building the new width arrays.
                IDictionary<char, int> widths = candidate.Font.Widths;
                int secondFontId = doc.GetInfoInt(fontId, "DependentFont");
                secondFontId = doc.AddObject(doc.GetInfo(secondFontId, "Type"));
                // The old Encoding and, just below, both W entries are cleared before the language
                // case sets new values.
                doc.SetInfo(fontId, "Encoding", string.Empty);
                doc.SetInfo(fontId, "DependentFont", secondFontId);
                doc.SetInfo(secondFontId, "BaseFont", candidate.SubstituteName);
                FontObject subFont = (FontObject)doc.ObjectSoup[secondFontId];
                // BaseFont is set to the substitute name before unembedding, and the resulting
                // BaseFont is then copied to the main font.
                subFont.UnembedFontNoChecks();
                int sub = doc.GetInfoInt(secondFontId, "FirstChar");
                doc.SetInfo(fontId, "W", string.Empty);
                doc.SetInfo(fontId, "BaseFont", subFont.BaseFont);
                doc.SetInfo(secondFontId, "W", string.Empty);
                //
                //  Setup all the new stuff
                //
                {
                    // H and V pick the horizontal or vertical form of the CMap.
                    char hv = (vertical) ? 'V' : 'H';
                    switch ( lang ) {
                        case LanguageType.Korean: {
                            doc.SetInfo(fontId, "Encoding", "KSCms-UHC-" + hv);
                            doc.SetInfo(secondFontId, "W2", string.Empty);
                            doc.SetInfo(secondFontId, "BaseFont", "HYSMyeongJo-Medium");
                            doc.SetInfo(secondFontId, "FontDescriptor.Flags", string.Empty);
                            doc.SetInfo(secondFontId, "W", GetDoubleByteWidths(lang, vertical, widths, 1000, fontText[fontId]));
                            //
                            //  Ensure we don't subset the font. We've already replaced the text
                            //
                            doc.GetInfo(fontId, "Embedded");
                            break;
                        }
                        case LanguageType.Japanese: {
                            doc.SetInfo(fontId, "Encoding", "90msp-RKSJ-" + hv);
                            doc.SetInfo(secondFontId, "W2", string.Empty);
                            doc.SetInfo(secondFontId, "BaseFont", "HeiseiKakuGo-W5");
                            doc.SetInfo(secondFontId, "FontDescriptor.Flags", string.Empty);
                            doc.SetInfo(secondFontId, "W", GetDoubleByteWidths(lang, vertical, widths, 1000, fontText[fontId]));
                            //
                            //  Ensure we don't subset the font. We've already replaced the text
                            //
                            doc.GetInfo(fontId, "Embedded");
                            break;
                        }
                        case LanguageType.ChineseS: {
                            doc.SetInfo(fontId, "Encoding", "GBKp-EUC-" + hv);
                            doc.SetInfo(secondFontId, "W2", string.Empty);
                            doc.SetInfo(secondFontId, "BaseFont", "STSong-Light");
                            doc.SetInfo(secondFontId, "FontDescriptor.Flags", string.Empty);
                            doc.SetInfo(secondFontId, "W", GetDoubleByteWidths(lang, vertical, widths, 1000, fontText[fontId]));
                            //
                            //  Ensure we don't subset the font. We've already replaced the text
                            //
                            doc.GetInfo(fontId, "Embedded");
                            break;
                        }
                        case LanguageType.ChineseT: {
                            doc.SetInfo(fontId, "Encoding", "ETenms-B5-" + hv);
                            doc.SetInfo(secondFontId, "W2", string.Empty);
                            doc.SetInfo(secondFontId, "BaseFont", "MHei-Medium");
                            doc.SetInfo(secondFontId, "FontDescriptor.Flags", string.Empty);
                            doc.SetInfo(secondFontId, "W", GetDoubleByteWidths(lang, vertical, widths, 1000, fontText[fontId]));
                            //
                            //  Ensure we don't subset the font. We've already replaced the text
                            //
                            doc.GetInfo(fontId, "Embedded");
                            break;
                        }
                        case LanguageType.Latin: {
                            doc.SetInfo(fontId, "Encoding", "WinAnsiEncoding");
                            doc.SetInfo(fontId, "Subtype", "TrueType");
                            doc.SetInfo(fontId, "W2", string.Empty);
                            doc.SetInfo(fontId, "BaseFont", subFont.BaseFont);
                            // The value read here is passed as the default width, and only codes
                            // whose width differs from it go into the Widths run.
                            int max = doc.GetInfoInt(sub, "LastChar");
                            string widthArray = GetSingleByteWidths(lang, vertical, widths, max, out int first, out int last);
                            doc.SetInfo(fontId, "FirstChar", first);
                            doc.SetInfo(fontId, "LastChar", last);
                            doc.SetInfo(fontId, "Widths", widthArray);
                            doc.SetInfo(fontId, "DependentFont", sub);
                            //
                            //  Ensure we don't subset the font. We've already replaced the text
                            //
                            doc.GetInfo(fontId, "Embedded");
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Builds a PDF Widths array for codes 0 to 255: each code is mapped to Unicode and its
        /// width taken from the old font, with unmapped or missing entries taking def. Only the
        /// span from the first to the last non-default entry is written, and first and last are
        /// returned for FirstChar and LastChar. Example: if only codes 65 and 66 differ, first is
        /// 65, last 66. If none differ, first stays 255 and last 0.
        /// </summary>
        private static string GetSingleByteWidths(LanguageType lang, bool vertical, IDictionary<char, int> widths, int def, out int first, out int last) {
            IDictionary<char, int> encoding = GetToUnicodeEncoding(lang, vertical);
            int[] array = new int[256];
            for ( int i = 0; i <= 255; i++ ) {
                int val = def;
                // A failed widths lookup leaves val at 0, so it is reset to def.
                if ( encoding.TryGetValue((char)i, out int mapped) && mapped >= 0 && mapped <= 65535 && widths.TryGetValue((char)mapped, out val) == false ) {
                    val = def;
                }
                array[i] = val;
            }
            first = 255;
            last = 0;
            for ( int i = 0; i <= 255; i++ ) {
                if ( array[i] != def ) {
                    if ( i < first ) {
                        first = i;
                    }
                    last = i;
                }
            }
            StringBuilder result = new StringBuilder("[");
            for ( int i = first; i <= last; i++ ) {
                result.Append(array[i].ToString());
                result.Append((i < last) ? ' ' : ']');
            }
            return result.ToString();
        }

        /// <summary>
        /// Builds a CID W array over the language's code range, giving real widths only to codes
        /// whose Unicode value occurs in chars. Codes at the default are left out and split the
        /// output into runs of the form start[w w ]. The callers pass 1000 as that default, which
        /// is also the PDF default glyph width. Example: codes 33088 and 33089 at width 500
        /// followed by a default code give "[33088[500 500 ] " before any next run.
        /// </summary>
        private static string GetDoubleByteWidths(LanguageType lang, bool vertical, IDictionary<char, int> widths, int def, SortedSet<int> chars) {
            IDictionary<char, int> encoding = GetToUnicodeEncoding(lang, vertical);
            //
            char max = '\0';
            // The array spans 0 to the largest character code in the map, so its size depends on
            // the language table.
            foreach ( KeyValuePair<char, int> enc in encoding ) {
                if ( enc.Key > max ) {
                    max = enc.Key;
                }
            }
            //
            int[] array = new int[max + 1];
            for ( int i = 0; i <= max; i++ ) {
                int val = def;
                if ( encoding.TryGetValue((char)i, out int mapped) && mapped >= 0 && mapped <= 65535 && chars.Contains(mapped) && widths.TryGetValue((char)mapped, out val) == false ) {
                    val = def;
                }
                array[i] = val;
            }
            bool started = false;
            StringBuilder result = new StringBuilder("[");
            for ( int i = 0; i <= max; i++ ) {
                if ( array[i] == def ) {
                    if ( started ) {
                        result.Append("] ");
                        started = false;
                    }
                    continue;
                }
                if ( !started ) {
                    result.Append(i.ToString());
                    result.Append('[');
                    started = true;
                }
                result.Append(array[i].ToString());
                result.Append(' ');
            }
            result.Append((started) ? "]" : "]");
            return result.ToString();
        }

        /// <summary>
        /// Fonts converted by FixCorruptFonts that got a language keep their new form; the rest
        /// have only their Type entry set back, while their other converted entries stay as they
        /// are.
        /// </summary>
        public void RestoreUnfixableFonts() {
            foreach ( KeyValuePair<int, LanguageType> kvp in fontLanguages ) {
                originalTypes.Remove(kvp.Key);
            }
            foreach ( KeyValuePair<int, string> kvp in originalTypes ) {
                operation.PageContents.Doc.SetInfo(kvp.Key, "Type", kvp.Value);
            }
        }

        /// <summary>
        /// For each content stream with queued changes, listeners may cancel. Otherwise the stream
        /// is decompressed, rebuilt by copying the bytes between changes and writing re-encoded
        /// text over each range, then stored and Flate-compressed again. Changes are spliced in
        /// list order, so each offset must be at or after the end of the previous change.
        /// </summary>
        public void PerformTextReplacements() {
            foreach ( KeyValuePair<int, List<TextReplacement>> kvp in streamReplacements ) {
                int streamId = kvp.Key;
                List<TextReplacement> changes = kvp.Value;
                //
                //  Allow people to selectively cancel this as well
                //
                StreamObject stream = (StreamObject)operation.PageContents.Doc.ObjectSoup[streamId];
                ProcessingObjectEventArgs processing = new ProcessingObjectEventArgs(stream, new ProcessingInfo(ProcessingSourceType.Stream));
                operation.OnProcessingObject(processing);
                if ( processing.Cancel == false ) {
                    //
                    //  Ensure the content is decompressed - it will no longer be compressed.
                    //  This step is necessary to ensure that the data wasn't previously filtered.
                    //
                    stream.Decompress();
                    //
                    int offset = 0;
                    byte[] bytes = stream.GetData();
                    // The capacity is only an initial guess; the memory stream grows if the new
                    // text is longer.
                    using ( MemoryStream mem = new MemoryStream(bytes.Length * 2) ) {
                        foreach ( TextReplacement change in changes ) {
                            //
                            mem.Write(bytes, offset, change.Offset - offset);
                            offset = change.Offset + change.Length;
                            //
                            bool array = change.Closer == ")TJ" || change.Closer == ">TJ";
                            StringBuilder sb = new StringBuilder((array) ? "[" : string.Empty);
                            int i = 0;
                            for ( ; i < change.Texts.Length; i++ ) {
                                // Spacing i precedes text i, and the extra slot after the loop
                                // writes any trailing spacing; a null slot appends nothing.
                                if ( change.Spacings != null && i < change.Spacings.Length ) {
                                    sb.Append(change.Spacings[i]);
                                }
                                EncodeText(change.FontId, change.Texts[i], sb);
                            }
                            if ( change.Spacings != null && i < change.Spacings.Length ) {
                                sb.Append(change.Spacings[i]);
                            }
                            //
                            if ( array ) {
                                sb.Append(']');
                            }
                            sb.Append(change.Closer);
                            //
                            byte[] bytesForStream = ObjectUtils.ContentStreamToBytes(sb);
                            mem.Write(bytesForStream, 0, bytesForStream.Length);
                            // Keyed by page number, telling the caller which pages' content
                            // changed.
                            invalidPages[change.PageNumber] = true;
                        }
                        //
                        mem.Write(bytes, offset, bytes.Length - offset);
                        //
                        stream.SetData(mem.GetBuffer(), 0, (int)mem.Position);
                    }
                    //
                    //  We've already decompressed it - just recompress it.
                    //
                    stream.CompressFlate();

                    ProcessedObjectEventArgs processed = new ProcessedObjectEventArgs(stream, true);
                    processed.Tag = processing.Tag;
                    operation.OnProcessedObject(processed);
                }
            }
        }

        /// <summary>
        /// Latin fonts are written as a literal string through the chosen encoding; other languages
        /// are written as a hex string.
        /// </summary>
        public void EncodeText(int fontId, string text, StringBuilder sb) {
            if ( (int)fontLanguages[fontId] == (int)LanguageType.Latin ) {
                ObjectUtils.EncodeIntoPdfString(text, fontEncodings[fontId], sb);
            }
            else {
                // The hex writer maps chars only, so the text is first put through the language's
                // Unicode-to-code map, a surrogate pair as one code point as the language check counts it.
                IDictionary<int, char> encoding = fontEncodings[fontId];
                StringBuilder codes = new StringBuilder(text.Length);
                for ( int i = 0; i < text.Length; ) {
                    bool pairish = (i + 1 < text.Length) && char.IsSurrogatePair(text, i);
                    // Code points missing from the map become '?'.
                    codes.Append(encoding.TryGetValue((pairish) ? char.ConvertToUtf32(text, i) : text[i], out char c) ? c : '?');
                    i += (pairish) ? 2 : 1;
                }
                ObjectUtils.EncodeIntoPdfHexString(codes.ToString(), null, sb);
            }
        }

        /// <summary>
        /// Returns 0 when the node lacks a style attribute or an integer streamindex, which callers
        /// treat as a font outside their sets.
        /// </summary>
        public int GetFontId(Doc doc, int pageId, XmlNode node) {
            if ( TryGetAttribute(node.Attributes["style"], out string type) == false ) {
                return 0;
            }
            if ( TryGetAttribute(node.Attributes["streamindex"], out int streamIndex) == false ) {
                return 0;
            }
            //
            return LookupFontId(doc, pageId, streamIndex, type);
        }

        private int LookupFontId(Doc doc, int pageId, int indexInStream, string type) {
            int fontId = 0;
            FontKey key = new FontKey(pageId, indexInStream, type);
            if ( fontIdCache.TryGetValue(key, out fontId) ) {
                return fontId;
            }
            fontId = doc.GetInfoInt(indexInStream, "Res/Font/" + type + "/@sibling");
            if ( fontId == 0 ) {
                fontId = doc.GetInfoInt(pageId, "Res/Font/" + type + "/@sibling");
            }
            fontIdCache[key] = fontId;
            return fontId;
        }

        /// <summary>
        /// Walks the tree under the document element depth first without recursion, collecting
        /// every CDATA section in document order. Setting XmlResolver to null stops the loader from
        /// resolving external resources.
        /// </summary>
        private static List<XmlNode> LoadTextNodes(CompressibleString m) {
            List<XmlNode> spans = new List<XmlNode>();
            //
            //	Find all the spans
            //
            XmlDocument doc;
            using ( TextReader reader = m.NewTextReader() ) {
                doc = new XmlDocument();
                doc.XmlResolver = null;
                doc.Load(reader);
            }
            XmlNode last = doc["document"];
            XmlNode node = (last != null) ? last.FirstChild : null;
            while ( node != null && (object)node != last ) {
                if ( node.Name == "#cdata-section" ) {
                    spans.Add(node);
                }
                if ( node.FirstChild != null ) {
                    node = node.FirstChild;
                    continue;
                }
                if ( node.NextSibling != null ) {
                    node = node.NextSibling;
                    continue;
                }
                //
                //	Find a new parent and move on
                //
                do {
                    node = node.ParentNode;
                }
                while ( (object)node != last && node.NextSibling == null );
                //
                if ( (object)node != last ) {
                    node = node.NextSibling;
                }
            }
            //
            return spans;
        }

        /// <summary>
        /// Parses as an invariant integer; a missing attribute gives 0 and false.
        /// </summary>
        private static bool TryGetAttribute(XmlAttribute a, out int b) {
            if ( a == null ) {
                b = 0;
                return false;
            }
            return int.TryParse(a.Value, System.Globalization.NumberStyles.Integer, System.Globalization.NumberFormatInfo.InvariantInfo, out b);
        }

        /// <summary>
        /// A missing attribute gives an empty string and false.
        /// </summary>
        private static bool TryGetAttribute(XmlAttribute a, out string b) {
            if ( a == null ) {
                b = string.Empty;
                return false;
            }
            b = a.Value;
            return true;
        }

        /// <summary>
        /// Used as a dictionary key through the default struct equality, which compares all three
        /// fields.
        /// </summary>
        private struct FontKey {
            public int PageId;
            public int StreamIndex;
            public string Style;

            public FontKey(int a, int b, string c) {
                this.PageId = a;
                this.StreamIndex = b;
                this.Style = c;
            }
        }

        /// <summary>
        /// Identity is the stream object ID, byte offset and length; the other fields describe what
        /// is written over that range. Generic collections use the IEquatable implementation
        /// through the default comparer.
        /// </summary>
        private sealed class TextReplacement : IEquatable<TextReplacement> {
            public int StreamId;
            public int Offset;
            public int Length;

            public int PageNumber;
            public string Closer;
            public string[] Texts, Spacings;
            public int FontId;

            public TextReplacement(int a, int b, int c) {
                this.StreamId = a;
                this.Offset = b;
                this.Length = c;
            }

            public bool Equals(TextReplacement obj) {
                if ( obj == null ) {
                    return false;
                }
                return obj.StreamId == StreamId && obj.Offset == Offset && obj.Length == Length;
            }

            public override int GetHashCode() {
                // Mixes the three identity fields so that equal ranges hash alike.
                return ((391 + StreamId.GetHashCode()) * 23 + Offset.GetHashCode()) * 23 + Length.GetHashCode();
            }
        }
    }
}
