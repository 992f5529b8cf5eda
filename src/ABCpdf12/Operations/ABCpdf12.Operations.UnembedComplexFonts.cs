/*
 * Replaces embedded composite fonts with substitute fonts that are not embedded, then rewrites the
 * page text drawn with them so it matches the new encodings. Unembed runs the stages in a fixed
 * order over working dictionaries it creates at the start. First it optionally repairs certain
 * Type0 fonts and picks the fonts that have a substitute. It then parses each page's XML
 * description into text blocks, gathers the code points each candidate draws and picks a language
 * whose encoding covers them. Finally it rewrites those fonts' dictionaries and splices re-encoded
 * text into the content streams. Each stage reads what the previous one filled, so the order must
 * be kept, and a finally step puts back saved ToUnicode entries for fonts that were not converted.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Xml;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Internal;
using static WebAlvetor.ABCpdf12.Atoms.Atom;

namespace WebAlvetor.ABCpdf12.Operations
{
    sealed partial class UnembedComplexFonts
    {
        /// <summary>
        /// Supplies the document through PageContents.Doc, the per-page XML, the options and the
        /// processing events raised for fonts and streams.
        /// </summary>
        ReduceSizeOperation op;
        /// <summary>
        /// FixCorruptFonts can replace entries here with transcoded font objects, so later stages
        /// see those objects rather than the ones passed in.
        /// </summary>
        FontObject[] fonts;
        /// <summary>
        /// Shared with the caller and keyed by page number; PerformTextReplacements sets an entry
        /// to true for each page whose content stream text it rewrote.
        /// </summary>
        IDictionary<int, bool> invalidPages;

        // MARK: Results
        IDictionary<int, string> fontInfo;
        /// <summary>
        /// Keyed by font object ID and filled by SelectCandidates; a font absent from here is
        /// ignored by every later stage.
        /// </summary>
        IDictionary<int, FontCandidate> fontCandidates;
        /// <summary>
        /// Keyed by page number, holding the text blocks ParseBlocks read from that page's XML.
        /// </summary>
        IDictionary<int, List<TextBlock>> pageBlocks;
        /// <summary>
        /// Memoises GetFontID per page, containing object and resource key; a cached 0 records a
        /// failed lookup, and that lookup is not tried again.
        /// </summary>
        Dictionary<BlockFontKey, int> fontXmlCache;
        /// <summary>
        /// For each candidate font ID, the set of code points its text blocks draw; a surrogate
        /// pair is stored as one combined value.
        /// </summary>
        IDictionary<int, SortedSet<int>> fontChars;
        /// <summary>
        /// Holds only fonts whose characters are all covered by one encoding; this set decides
        /// which fonts UpdateFonts rewrites and which saved ToUnicode values RestoreUnfixableFonts
        /// leaves alone.
        /// </summary>
        IDictionary<int, LanguageType> fontLanguages;
        /// <summary>
        /// The code-to-character map picked for each font in IdentifyLanguage, used again by
        /// EncodeText for Latin fonts.
        /// </summary>
        IDictionary<int, IDictionary<int, char>> pdfToUnicode;
        /// <summary>
        /// Keyed by content stream object ID; each list keeps replacements in the order their
        /// blocks were met.
        /// </summary>
        IDictionary<int, List<Replacement>> replacements;
        /// <summary>
        /// Used as a set so that a (stream, start, length) span is turned into a replacement at
        /// most once, even when several pages reference the same stream.
        /// </summary>
        Dictionary<Replacement, bool> replacementChecks;

        /// <summary>
        /// When this is null, UpdateFonts records no warnings.
        /// </summary>
        List<string> warnings;

        /// <summary>
        /// Only stores its arguments; the result dictionaries are created by Unembed, so the public
        /// stage methods depend on Unembed having set them up.
        /// </summary>
        public UnembedComplexFonts(
            ReduceSizeOperation op,
            FontObject[] fonts,
            IDictionary<int, bool> invalidPages)
        {
            this.op = op;
            this.fonts = fonts;
            this.invalidPages = invalidPages;
        }

        /// <summary>
        /// Set by the caller before Unembed to collect messages about substitute fonts whose source
        /// could not be found.
        /// </summary>
        public List<string> Warnings
        {
            get { return warnings; }
            set { warnings = value; }
        }

        /// <summary>
        /// Every call starts from freshly created dictionaries, so state from an earlier run does
        /// not carry over. An early return after finding no candidates, or no font with a usable
        /// language, leaves fonts and text untouched apart from the FixCorruptFonts edits. Those
        /// edits are undone by the finally block for fonts that were not converted.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public void Unembed()
        {
            fontInfo = new SortedDictionary<int, string>();
            fontCandidates = new SortedDictionary<int, FontCandidate>();
            pageBlocks = new SortedDictionary<int, List<TextBlock>>();
            fontXmlCache = new Dictionary<BlockFontKey, int>();
            fontChars = new SortedDictionary<int, SortedSet<int>>();
            fontLanguages = new SortedDictionary<int, LanguageType>();
            pdfToUnicode = new SortedDictionary<int, IDictionary<int, char>>();
            replacements = new SortedDictionary<int, List<Replacement>>();
            replacementChecks = new Dictionary<Replacement, bool>();

            // Runs before the try, so the ToUnicode values it saves in fontInfo are handled by the
            // finally block below.
            if (op.UnembedCorruptFonts)
            {
                FixCorruptFonts();
            }

            try
            {
                // Returning here still runs the finally block.
                if (SelectCandidates() <= 0)
                {
                    return;
                }

                LoadPages();
                LoadFontText();

                if (IdentifyLanguage() == 0)
                {
                    return;
                }

                // Replacements are gathered before the font dictionaries change and are written
                // last, once each converted font has its new encoding.
                GetTextReplacements();
                UpdateFonts();
                PerformTextReplacements();
            }
            finally
            {
                // Runs on success, early return or exception, restoring the ToUnicode entries of
                // repaired fonts that did not get a language.
                RestoreUnfixableFonts();
            }
        }

        /// <summary>
        /// Works on Type0 fonts that have no Encoding entry, do have a descendant font and an
        /// embedded program, and whose FirstChar..LastChar range lies in 0–255 with a Widths entry.
        /// Each such font's entries are rewritten and the font is transcoded, replacing its slot in
        /// fonts. A second pass points the ToUnicode of every font whose ToUnicode resolves to a
        /// name starting with the Type0 subtype at one shared compressed stream.
        /// </summary>
        public void FixCorruptFonts()
        {
            // Created at most once and shared by all fonts that the second loop redirects.
            StreamObject unicode = null;
            for (int i = 0; i < fonts.Length; i++)
            {
                Doc doc = op.PageContents.Doc;
                FontObject curr = fonts[i];

                // Fonts that already carry an Encoding entry are left alone.
                if (doc.GetInfo(curr.ID, Keys.SubType) != Subtypes.Type0 ||
                    !string.IsNullOrEmpty(doc.GetInfo(curr.ID, Keys.Encoding)))
                {
                    continue;
                }

                // need the corresponding descendant font
                int fontID = doc.GetInfoInt(curr.ID, Keys.DescendantFonts);
                // A zero ID means there is no descendant font to keep.
                if (fontID == 0 || curr.EmbeddedFont == null)
                {
                    continue;
                }

                int firstChar = doc.GetInfoInt(curr.ID, Keys.FirstChar);

                // need to be able to identify simple font chars
                if (firstChar > 255)
                {
                    continue;
                }

                int lastChar = doc.GetInfoInt(curr.ID, Keys.LastChar);

                // For example, FirstChar 32 and LastChar 126 pass and give 95 width slots; a
                // reversed range or one ending above 255 is skipped.
                if (lastChar < firstChar || lastChar > 255)
                {
                    continue;
                }

                if (doc.GetInfo(curr.ID, Keys.Widths) == string.Empty)
                {
                    continue;
                }

                // Saves the ToUnicode value before it is overwritten further down, so
                // RestoreUnfixableFonts can write it back.
                fontInfo[curr.ID] = doc.GetInfo(curr.ID, Keys.ToUnicode);
                string oldEncoding = doc.GetInfo(curr.ID, Keys.Encoding);
                string oldFontName = curr.BaseFont;

                // Sized LastChar − FirstChar + 1, for example 95 entries for 32..126; the builder
                // emits FirstChar followed by an inner array of each Widths[j] read from index 0,
                // and both arrays are then closed.
                int[] widths = new int[(lastChar - firstChar) + 1];
                StringBuilder sb = new StringBuilder(DelimCodes.AryStart + firstChar.ToString() + DelimCodes.AryStart);
                for (int j = 0; j < widths.Length; j++)
                {
                    int curw = doc.GetInfoInt(curr.ID, Keys.Widths + '[' + j.ToString() + ']');
                    sb.Append(curw.ToString());
                    sb.Append(' ');
                }
                sb.Append(DelimCodes.AryEnd);
                sb.Append(DelimCodes.AryEnd);

                // modifications are here
                doc.SetInfo(curr.ID, Keys.CIDToGid, Names.CIDToGidIdentity);
                doc.SetInfo(curr.ID, Keys.Decoder, Names.Widths);
                doc.SetInfo(curr.ID, Keys.Widths, sb.ToString());

                if (!string.IsNullOrEmpty(oldEncoding))
                {
                    doc.SetInfo(curr.ID, Keys.DescendantsEncoding, oldEncoding.ToString());
                }
                doc.SetInfo(curr.ID, Keys.DescendantsToUnicode, string.Empty);
                doc.SetInfo(curr.ID, Keys.DescendantsCMaps, string.Empty);
                doc.SetInfo(curr.ID, Keys.DescendantsCIDSet, string.Empty);

                // The current ToUnicode value is copied into a new object before the entry is
                // replaced, and that object's ID is attached below.
                string fontData = doc.GetInfo(curr.ID, Keys.ToUnicode);
                int unicodeID = doc.AddObject(fontData);

                doc.SetInfo(curr.ID, Keys.ToUnicode, Names.Decoder);
                doc.SetInfo(curr.ID, Keys.BaseFont, oldFontName);
                doc.SetInfo(curr.ID, Keys.DescendantFonts, fontID);
                doc.SetInfo(curr.ID, Keys.ToUnicodeDescendants, unicodeID);

                // The transcoded object replaces the array slot, so the second loop and every
                // later stage work on it.
                var newFontObj = curr.Transcode() as FontObject;
                fonts[i] = newFontObj;
            }

            for (int i = 0; i < fonts.Length; i++)
            {
                FontObject curr = fonts[i];

                // Only fonts whose ToUnicode resolves to a name beginning with the Type0 subtype
                // are redirected; other values, including a null result, are skipped.
                var fontData = GetName(curr.Resolve(GetItem(curr.Atom, Keys.ToUnicode)));
                if (fontData != null && fontData.StartsWith(Subtypes.Type0))
                {
                    // The stream is built and compressed only when the first matching font is
                    // found.
                    if (unicode == null)
                    {
                        unicode = new StreamObject(op.PageContents.Doc.ObjectSoup);
                        unicode.SetText(_unicodeStream);
                        unicode.CompressFlate();
                    }

                    SetItem(curr.Atom, Keys.ToUnicode, new RefAtom(unicode));
                }
            }
        }

        // Examine all of the content streams and all associated XML streams to determine
        // which fonts we need to support.
        public int SelectCandidates()
        {
            // A font qualifies only if it is composite and its SourceCounter is non-zero. An
            // identity font also needs an EmbeddedID, and any other font needs an embedded
            // program. It must also not be cancelled by the processing event, and
            // FindSubstituteFont must return a name for it.
            foreach (FontObject font in fonts)
            {
                if (!font.IsComposite ||
                    op.PageContents.Doc.GetInfoInt(font.ID, Keys.SourceCounter) == 0)
                {
                    continue;
                }

                bool empty = font.IsIdentity;
                int wiID = op.PageContents.Doc.GetInfoInt(font.ID, Keys.EmbeddedID);

                // The && operators bind before ||, so this reads (identity and no EmbeddedID) or
                // (not identity and no embedded program).
                if (empty && wiID == 0 || !empty && font.EmbeddedFont == null)
                {
                    continue;
                }

                ProcessingObjectEventArgs args;
                args = new ProcessingObjectEventArgs(font, new ProcessingInfo(ProcessingSourceType.Font));
                op.OnProcessingObject(args);

                // do we know how to handle this font or should we simply leave it alone?
                if (args.Cancel)
                {
                    continue;
                }

                FontCandidate res = new FontCandidate();
                // res is passed in so the lookup can fill it; IdentifyLanguage later reads its
                // DoubleByteLanguages.
                string subbed = ReduceSizeInternal.FindSubstituteFont(
                    font.BaseFont,
                    op.UnembedUnusualFonts,
                    res);

                if (subbed != null)
                {
                    res.Font = font;
                    res.SubstituteName = subbed;
                    fontCandidates.Add(font.ID, res);
                }

                // The processed event fires whether or not a substitute was found, but not for
                // cancelled fonts, and it carries the Tag set during the processing event.
                ProcessedObjectEventArgs args2;
                args2 = new ProcessedObjectEventArgs(font, true);
                args2.Tag = args.Tag;
                op.OnProcessedObject(args2);
            }

            return fontCandidates.Count;
        }

        /// <summary>
        /// Parses every page's XML into text blocks keyed by page number, so later stages can walk
        /// pages without reparsing.
        /// </summary>
        public void LoadPages()
        {
            Doc doc = op.PageContents.Doc;

            foreach (var pair in op.PageContents.PageXml)
            {
                List<TextBlock> blocks = ParseBlocks(doc, pair.Value);
                pageBlocks.Add(pair.Key, blocks);
            }
        }

        /// <summary>
        /// Collects the code points drawn by each candidate font across all pages; blocks of other
        /// fonts are skipped. The document's current page is left at the last page visited.
        /// </summary>
        public void LoadFontText()
        {
            Doc doc = op.PageContents.Doc;

            foreach (var pair in pageBlocks)
            {
                doc.PageNumber = pair.Key;
                var pos = doc.Page;

                foreach (var block in pair.Value)
                {
                    if (!fontCandidates.ContainsKey(block.FontID))
                    {
                        continue;
                    }

                    SortedSet<int> ccs;

                    if (!fontChars.TryGetValue(block.FontID, out ccs))
                    {
                        ccs = new SortedSet<int>();
                        fontChars.Add(block.FontID, ccs);
                    }

                    for (int i = 0; i < block.Runs.Length; i++)
                    {
                        string run = block.Runs[i];
                        for (int j = 0; j < run.Length; j++)
                        {
                            int cc;
                            // The bounds check keeps a high surrogate at the end of a run from
                            // reading past it. For example, U+20000 stored as a pair becomes one
                            // value, 0x20000, and j skips the low half. A lone surrogate is added
                            // as its own value.
                            bool surrogate = j + 1 < run.Length && char.IsSurrogatePair(run, j);
                            cc = surrogate
                                ? char.ConvertToUtf32(run, j)
                                : run[j];

                            ccs.Add(cc);
                            j += surrogate ? 1 : 0;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// For each font, languages are tried in order and the first whose map contains every
        /// collected code point is stored. countNonLatin starts at 1, so only Latin is tried at
        /// first. After Latin fails, the candidate's DoubleByteLanguages that appear in desired are
        /// moved forward in their listed order and counted, and only those are tried next. An empty
        /// character set passes the first language tried.
        /// </summary>
        public int IdentifyLanguage()
        {
            foreach (var pair in fontChars)
            {
                // Rebuilt for each font, so reordering done for one font does not affect the next.
                LanguageType[] desired =
                {
                    LanguageType.Latin,
                    LanguageType.Japanese,
                    LanguageType.ChineseS,
                    LanguageType.ChineseT,
                    LanguageType.Korean
                };

                int countNonLatin = 1;
                FontCandidate candidate = fontCandidates[pair.Key];

                for (int i = 0; i < countNonLatin; i++)
                {
                    LanguageType lang = desired[i];
                    bool v = candidate.Font.IsVertical;
                    // Latin is never accepted for a vertical font; map stays null and ok starts
                    // false, so the map is not read.
                    bool skip = lang == LanguageType.Latin && v;

                    IDictionary<int, char> map = skip ? null : ObjectUtils.GetUcs4Encoding(lang.ToString(), v);

                    bool ok = !skip;
                    foreach (int cc in pair.Value)
                    {
                        if (!ok || !map.ContainsKey(cc))
                        {
                            ok = false;
                            break;
                        }
                    }

                    if (ok)
                    {
                        fontLanguages[pair.Key] = lang;
                        pdfToUnicode[pair.Key] = map;
                        break;
                    }

                    if (i == 0 && candidate.DoubleByteLanguages != null)
                    {
                        for (int j = 0; j < candidate.DoubleByteLanguages.Count; j++)
                        {
                            lang = candidate.DoubleByteLanguages[j];
                            // Searching from countNonLatin skips languages already placed, so a
                            // repeated or unknown language gives −1 and is ignored.
                            int search = Array.IndexOf(desired, lang, countNonLatin);

                            if (search >= 0)
                            {
                                // For example, with DoubleByteLanguages [Korean, Japanese], Korean
                                // is found at 4. Entries 1..3 shift to 2..4, Korean goes to 1 and
                                // the count becomes 2. Japanese is then found at 2, which equals
                                // the count, so nothing moves and the count becomes 3. Korean and
                                // then Japanese are tried.
                                if (search > countNonLatin)
                                {
                                    Array.Copy(desired, countNonLatin, desired, countNonLatin + 1, search - countNonLatin);
                                    desired[countNonLatin] = lang;
                                }

                                countNonLatin++;
                                if (countNonLatin >= desired.Length)
                                {
                                    break;
                                }
                            }
                        }
                    }
                }
            }

            // Zero makes Unembed stop before anything is rewritten.
            return fontLanguages.Count;
        }

        /// <summary>
        /// Returns a map with character keys and integer values for the language and direction;
        /// Unicode is rejected because these code paths need a language-specific encoding.
        /// </summary>
        static IDictionary<char, int> EncodingMap(LanguageType lang, bool vertical)
        {
            if (lang == LanguageType.Unicode)
            {
                throw PDFException.Create(StandardExceptions.InvalidLanguage);
            }

            return ObjectUtils.GetToUcs4Encoding(lang.ToString(), vertical);
        }

        /// <summary>
        /// Same rule as EncodingMap, but the map runs from integer keys to character values.
        /// </summary>
        static IDictionary<int, char> EncodingMapR(LanguageType lang, bool vertical)
        {
            if (lang == LanguageType.Unicode)
            {
                throw PDFException.Create(StandardExceptions.InvalidLanguage);
            }

            return ObjectUtils.GetUcs4Encoding(lang.ToString(), vertical);
        }

        /// <summary>
        /// Turns each block drawn by a font with a language into a replacement and groups the
        /// results by the content stream that holds the text.
        /// </summary>
        public void GetTextReplacements()
        {
            Doc doc = op.PageContents.Doc;

            foreach (var pair in pageBlocks)
            {
                doc.PageNumber = pair.Key;
                var pos = doc.Page;

                foreach (var block in pair.Value)
                {
                    if (!fontLanguages.ContainsKey(block.FontID))
                    {
                        continue;
                    }

                    Replacement repl = AddBlock(block, pair.Key);

                    if (repl != null)
                    {
                        List<Replacement> pg;

                        if (!replacements.TryGetValue(repl.ContID, out pg))
                        {
                            pg = new List<Replacement>();
                            replacements[repl.ContID] = pg;
                        }

                        pg.Add(repl);
                    }
                }
            }
        }

        /// <summary>
        /// Rejects blocks lacking a containing stream, a start or a positive length, as well as
        /// spans already seen. For multi-run blocks it splits the numeric adjustments in Tc into
        /// Offsets: slot i holds the numbers before run i and the last slot holds those after the
        /// final run.
        /// </summary>
        Replacement AddBlock(TextBlock block, int pg)
        {
            if (block.ContainingObject == 0 || block.Start < 0 || block.Length <= 0)
            {
                return null;
            }

            Replacement retVal = new Replacement(block.ContainingObject, block.Start, block.Length);

            // The span is recorded before the Tc check below, so a duplicate of a span rejected
            // for missing Tc is also rejected.
            if (replacementChecks.ContainsKey(retVal))
            {
                return null;
            }

            replacementChecks[retVal] = true;

            retVal.SourcePageNumber = pg;

            if (block.Tc == null)
            {
                return null;
            }

            // Checked in this order with the first match kept; if Tc ends with none of them,
            // OperatorString stays null.
            foreach (string candidate in new string[]
            {
                DelimCodes.ShowMulti,
                DelimCodes.Show,
                DelimCodes.ShowPos,
                DelimCodes.ShowMultiPos
            })
            {
                if (block.Tc.EndsWith(candidate, StringComparison.InvariantCulture))
                {
                    retVal.OperatorString = candidate;
                    break;
                }
            }

            retVal.Runs = block.Runs;
            if (retVal.Runs.Length > 1)
            {
                // Example with two runs and Tc holding [(A) -120 -30 (B)]: slot 0 meets (A) at
                // once, so its total is 0 and it becomes null. Slot 1 sums −120 and −30 before
                // (B), and its encoded −150 replaces the first text. The atoms run out before slot
                // 2, which stays null.
                ArrayAtom ary = (ArrayAtom)FromString(block.Tc);
                int ary_count = ary.Count;
                retVal.Offsets = new string[retVal.Runs.Length + 1];

                int j = 0, i = 0;
                for (; j < ary_count && i < retVal.Offsets.Length; i++)
                {
                    double totalOffset = 0.0;
                    bool foundNum = false;

                    while (j < ary_count)
                    {
                        Atom iter = ary[j];
                        j++;

                        // Once past the last run, strings no longer end a slot, so all remaining
                        // numbers fall into the final slot.
                        if (i < retVal.Runs.Length)
                        {
                            if (iter is StringAtom)
                            {
                                break;
                            }
                        }

                        NumAtom iterAsInt = iter as NumAtom;
                        if (iterAsInt != null)
                        {
                            totalOffset += iterAsInt.Real;
                            if (retVal.Offsets[i] == null)
                            {
                                // A single number keeps its original text; when a second number is
                                // met, foundNum makes the slot take the encoded sum instead.
                                retVal.Offsets[i] = iterAsInt.ToString();
                            }
                            else
                            {
                                foundNum = true;
                            }
                        }
                    }

                    if (totalOffset == 0.0)
                    {
                        retVal.Offsets[i] = null;
                    }
                    else if (foundNum)
                    {
                        retVal.Offsets[i] = NumAtom.Encode(totalOffset);
                    }
                }
            }

            retVal.FontID = block.FontID;

            return retVal;
        }

        /// <summary>
        /// For each font with a language, the descendant's EmbeddedFont info is copied into a new
        /// object that becomes the descendant, named after the substitute and unembedded. CJK
        /// languages get a named encoding with direction suffix, a CIDSystemInfo and a width
        /// string. Latin becomes a WinAnsi simple font with FirstChar, LastChar and Widths trimmed
        /// to the codes in use.
        /// </summary>
        public void UpdateFonts()
        {
            foreach (var pair in fontLanguages)
            {
                Doc doc = op.PageContents.Doc;
                int fontID = pair.Key;
                LanguageType lang = pair.Value;
                FontCandidate chosen = fontCandidates[fontID];
                bool vert = chosen.Font.IsVertical;
                IDictionary<char, int> widths = chosen.Font.Widths;
                // Only the Latin branch uses this encoding map; CJK branches call the other
                // NormString overload.
                IDictionary<char, char> fromEncoding = lang == LanguageType.Latin ? chosen.Font.EncodingToChar : null;
                int wiID = doc.GetInfoInt(fontID, Keys.EmbeddedID);

                // wiID is reassigned from the old descendant to the newly added copy, and all
                // descendant edits below go to the copy.
                wiID = doc.AddObject(doc.GetInfo(wiID, Keys.EmbeddedFont));
                doc.SetInfo(fontID, Keys.Encoding, string.Empty);
                doc.SetInfo(fontID, Keys.DescendantFonts, wiID);
                doc.SetInfo(wiID, Keys.BaseFont, chosen.SubstituteName);
                FontObject wiRes = (FontObject)doc.ObjectSoup[wiID];

                int wiSuccess = wiRes.UnembedSimpleFontNoChecks();

                // A result of zero or less means the substitute's source was not found.
                if (wiSuccess <= 0 && this.Warnings != null)
                {
                    this.Warnings.Add(string.Format(CultureInfo.InvariantCulture, StandardExceptions.UnembedNewFontSourceMissing, fontID));
                }

                int descID = doc.GetInfoInt(wiID, Keys.FontDescriptor);
                doc.SetInfo(fontID, Keys.BaseFont, String.Empty);
                doc.SetInfo(fontID, Keys.BaseFont, wiRes.BaseFont);
                doc.SetInfo(wiID, Keys.Encoding, String.Empty);
                // Appended to the encoding names, for example 'V' for a vertical font.
                char dir = vert ? 'V' : 'H';

                switch (lang)
                {
                    case LanguageType.Korean:
                        doc.SetInfo(fontID, Keys.ToUnicode, Names.Decoder + dir);
                        doc.SetInfo(wiID, Keys.CIDToGid, string.Empty);
                        doc.SetInfo(wiID, Keys.CIDSystemInfo, Names.KoreanCIDSystemInfo);
                        doc.SetInfo(wiID, Keys.W, string.Empty);
                        // A fallback of 1000 means codes without a known width drop out of the
                        // width string and rely on the default.
                        doc.SetInfo(wiID, Keys.DyInfo, NormString(lang, vert, widths, 1000, fontChars[fontID]));
                        doc.GetInfo(fontID, Keys.FontCheck);
                        break;
                    case LanguageType.Japanese:
                        doc.SetInfo(fontID, Keys.ToUnicode, Names.Japanese + dir);
                        doc.SetInfo(wiID, Keys.CIDToGid, string.Empty);
                        doc.SetInfo(wiID, Keys.CIDSystemInfo, Names.JapaneseCIDSystemInfo);
                        doc.SetInfo(wiID, Keys.W, string.Empty);
                        doc.SetInfo(wiID, Keys.DyInfo, NormString(lang, vert, widths, 1000, fontChars[fontID]));
                        doc.GetInfo(fontID, Keys.FontCheck);
                        break;
                    case LanguageType.ChineseS:
                        doc.SetInfo(fontID, Keys.ToUnicode, Names.ChineseSimp + dir);
                        doc.SetInfo(wiID, Keys.CIDToGid, string.Empty);
                        doc.SetInfo(wiID, Keys.CIDSystemInfo, Names.ChineseSimpCIDSystemInfo);
                        doc.SetInfo(wiID, Keys.W, string.Empty);
                        doc.SetInfo(wiID, Keys.DyInfo, NormString(lang, vert, widths, 1000, fontChars[fontID]));
                        doc.GetInfo(fontID, Keys.FontCheck);
                        break;
                    case LanguageType.ChineseT:
                        doc.SetInfo(fontID, Keys.ToUnicode, Names.ChineseTrad + dir);
                        doc.SetInfo(wiID, Keys.CIDToGid, string.Empty);
                        doc.SetInfo(wiID, Keys.CIDSystemInfo, Names.ChineseTradCIDSystemInfo);
                        doc.SetInfo(wiID, Keys.W, string.Empty);
                        doc.SetInfo(wiID, Keys.DyInfo, NormString(lang, vert, widths, 1000, fontChars[fontID]));
                        doc.GetInfo(fontID, Keys.FontCheck);
                        break;
                    case LanguageType.Latin:
                        doc.SetInfo(fontID, Keys.ToUnicode, Names.TrueType);
                        doc.SetInfo(fontID, Keys.Encoding, string.Empty);
                        doc.SetInfo(fontID, Keys.Encoding, Encodings.WinAnsi);
                        doc.SetInfo(fontID, Keys.BaseFont, wiRes.BaseFont);
                        int descrWidth;
                        Utilities.TryParseInt32(doc.GetInfo(descID, Keys.MissingWidth), out descrWidth);
                        int widDefault = 1000;
                        // When the descendant's DefaultWidth parses and differs from MissingWidth,
                        // the descriptor is updated, so the fallback passed to NormString equals
                        // that default.
                        if (Utilities.TryParseInt32(doc.GetInfo(wiID, Keys.DefaultWidth), out widDefault) &&
                            widDefault != descrWidth)
                        {
                            descrWidth = widDefault;
                            doc.SetInfo(descID, Keys.MissingWidth, descrWidth);
                        }

                        // The original font's flags are kept except that Symbolic is cleared and
                        // Nonsymbolic set, to match the WinAnsi encoding written above.
                        const FontObject.FontFlags mask = ~FontObject.FontFlags.Symbolic;
                        const FontObject.FontFlags add = FontObject.FontFlags.Nonsymbolic;
                        FontObject.FontFlags flags = (chosen.Font.Flags & mask) | add;
                        doc.SetInfo(descID, Keys.Flags, (int)flags);

                        int fileID = doc.GetInfoInt(descID, Keys.FontFile);
                        StreamObject fileStream = fileID == 0 ? null : doc.ObjectSoup[fileID] as StreamObject;
                        // When there is no FontFile stream, NormString gets a zero pointer and
                        // length and skips its bit scan.
                        DecompressedStream file = fileStream == null ? null : fileStream.GetStreamRawData(false);
                        int fontFirst, fontLast;

                        string normed;
                        try
                        {
                            normed = NormString(
                                lang,
                                vert,
                                widths,
                                descrWidth,
                                file == null ? IntPtr.Zero : file.Data,
                                file == null ? 0 : file.Size,
                                fromEncoding,
                                out fontFirst,
                                out fontLast);
                        }
                        finally
                        {
                            // Released in finally because the raw data is needed only during
                            // NormString.
                            if (file != null)
                            {
                                file.Dispose();
                            }
                        }

                        doc.SetInfo(fontID, Keys.FirstChar, fontFirst);
                        doc.SetInfo(fontID, Keys.LastChar, fontLast);
                        doc.SetInfo(fontID, Keys.Widths, normed);
                        doc.SetInfo(fontID, Keys.FontDescriptor, descID);
                        doc.GetInfo(fontID, Keys.CIDSet);
                        break;
                }
            }
        }

        /// <summary>
        /// Fills a 256-entry table: a code whose mapped value lies in 0..65535 and has a known
        /// width gets that width, and every other code gets fallback. first and last bracket the
        /// non-fallback codes; for example, widths only at 32 and 65 give 34 entries, with fallback
        /// in between. If that range misses either end, set bits in the buffer can widen it. With
        /// nothing found, DefaultWidths is returned and first and last are both 0.
        /// </summary>
        static string NormString(LanguageType lang, bool vert, IDictionary<char, int> actual, int fallback, IntPtr dataBuffer, uint bufferLen, IDictionary<char, char> from, out int first, out int last)
        {
            // We can't just directly use all of the values in the PDF to unicode
            // table.  Doing so might mean indexing the array beyond 255, which is
            // not suitable for a simple font.  We will trim the table to cover
            // only the chars necessary.

            IDictionary<char, int> map = EncodingMap(lang, vert);

            int epsWit;
            int[] widths = new int[256];

            for (int i = 0; i <= 255; i++)
            {
                // epsWit first holds the mapped value and is then overwritten with the width
                // looked up for it.
                if (map.TryGetValue((char)i, out epsWit) && epsWit >= 0 && epsWit <= 65535)
                {
                    if (!actual.TryGetValue((char)epsWit, out epsWit))
                    {
                        epsWit = fallback;
                    }
                }
                else
                {
                    epsWit = fallback;
                }

                widths[i] = epsWit;
            }

            first = 255;
            last = 0;

            const int max = 255;
            for (int i = 0; i <= max; i++)
            {
                if (widths[i] != fallback)
                {
                    if (i < first)
                    {
                        first = i;
                    }

                    last = i;
                }
            }

            if (first > 0 || last < 255)
            {
                if (bufferLen > 0)
                {

                    IDictionary<int, char> rmap = EncodingMapR(lang, vert);
                    {
                        // At most 8192 bytes are read, which covers 65536 bit positions.
                        const int max2 = 8192;
                        int scale = (int)(bufferLen >= max2 ? max2 : bufferLen);
                        for (int i = 0; i < scale; i++)
                        {
                            int index = i * 8;
                            byte val = SafeUtils.Marshal_ReadByte(dataBuffer, i);
                            // Bits are read from the most significant bit down, and the loop stops
                            // once no set bits remain. For example, byte 0x41 at offset 1 marks
                            // codes 9 and 15. Each marked code passes through from and then rmap,
                            // and last is capped at 255.
                            while (val != 0)
                            {
                                if ((val & 128) != 0)
                                {
                                    char ch;
                                    if (from.TryGetValue((char)index, out ch))
                                    {
                                        char ch2;
                                        if (rmap.TryGetValue(ch, out ch2))
                                        {
                                            if (ch2 < first)
                                            {
                                                first = ch2;
                                            }

                                            if (ch2 > last)
                                            {
                                                last = Math.Min(max, (int)ch2);
                                            }
                                        }
                                    }
                                }

                                index++;
                                val <<= 1;
                            }
                        }
                    }
                }
            }

            if (first > last)
            {
                first = last;
                return Names.DefaultWidths;
            }

            StringBuilder sb = new StringBuilder(DelimCodes.AryStart);
            for (int i = first; i <= last; i++)
            {
                sb.Append(widths[i].ToString());
                sb.Append(i < last ? DelimCodes.Space : DelimCodes.AryEnd);
            }

            return sb.ToString();
        }

        /// <summary>
        /// Builds a width string for codes 0..the map's largest key, using a real width only where
        /// the mapped value is in range, belongs to the font's collected characters and has a known
        /// width. Consecutive non-fallback codes are grouped as a start code followed by their
        /// bracketed widths; for example, codes 100 and 101 form one group and 200 starts another.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments")]
        static string NormString(LanguageType lang, bool vert, IDictionary<char, int> actual, int fallback, SortedSet<int> existing)
        {
            IDictionary<char, int> map = EncodingMap(lang, vert);

            int maxKey = map.Keys.Any()
                ? map.Keys.Max()
                : 0;

            int ra;
            int[] eq = new int[maxKey + 1];

            for (int i = 0; i <= maxKey; i++)
            {
                ra = fallback;

                if (map.TryGetValue((char)i, out int val))
                {
                    // If the value is not in existing, the lookup is never evaluated and ra keeps
                    // fallback; a failed lookup also ends at fallback.
                    if (val >= 0 && val <= 65535 && existing.Contains(val) && !actual.TryGetValue((char)val, out ra))
                    {
                        ra = fallback;
                    }
                }

                eq[i] = ra;
            }

            bool inArray = false;
            var retVal = new StringBuilder(DelimCodes.AryStart);
            for (int i = 0; i <= maxKey; i++)
            {
                if (eq[i] == fallback)
                {
                    if (inArray)
                    {
                        retVal.Append(DelimCodes.AryEnd);
                        inArray = false;
                    }
                }
                else
                {
                    if (!inArray)
                    {
                        retVal.Append(i.ToString());
                        retVal.Append('[');
                        inArray = true;
                    }
                    retVal.Append(eq[i].ToString());
                    retVal.Append(' ');
                }
            }

            if (inArray)
            {
                retVal.Append(DelimCodes.AryEnd);
            }

            retVal.Append(DelimCodes.AryEnd);
            return retVal.ToString();
        }

        /// <summary>
        /// Fonts that received a language keep their new encoding; every other font saved by
        /// FixCorruptFonts gets its earlier ToUnicode value written back. Entries are removed from
        /// fontInfo, so a second call restores fewer fonts.
        /// </summary>
        public void RestoreUnfixableFonts()
        {
            foreach (var pair in fontLanguages)
            {
                fontInfo.Remove(pair.Key);
            }

            foreach (var pair in fontInfo)
            {
                op.PageContents.Doc.SetInfo(pair.Key, Keys.ToUnicode, pair.Value);
            }
        }

        /// <summary>
        /// For each content stream, the bytes between replacements are copied unchanged and each
        /// replaced span is swapped for re-encoded text. The list is assumed to be in ascending
        /// Start order without overlap, since an earlier Start gives Write a negative count, which
        /// it rejects. For example, with 100 bytes and a span at 40 of length 10, bytes 0–39 are
        /// copied, the new text is written, then bytes 50–99.
        /// </summary>
        public void PerformTextReplacements()
        {
            foreach (KeyValuePair<int, List<Replacement>> page in replacements)
            {
                int pageID = page.Key;
                List<Replacement> updates = page.Value;
                StreamObject stream = (StreamObject)op.PageContents.Doc.ObjectSoup[pageID];
                ProcessingObjectEventArgs args;
                args = new ProcessingObjectEventArgs(stream, new ProcessingInfo(ProcessingSourceType.Stream));
                op.OnProcessingObject(args);

                // A cancelled stream is left as it was, and its pages are not marked invalid.
                if (args.Cancel)
                {
                    continue;
                }

                stream.Decompress();

                int prev = 0;
                byte[] cont = stream.GetData();
                using (var result = new MemoryStream(cont.Length * 2))
                {
                    foreach (Replacement repl in updates)
                    {
                        result.Write(cont, prev, repl.Start - prev);
                        prev = repl.Start + repl.Length;

                        // Only the positioned multi-show operator takes an array, so only its text
                        // is bracketed, with offsets placed between runs.
                        bool array = repl.OperatorString == DelimCodes.ShowMultiPos;

                        var repText = new StringBuilder(array ? DelimCodes.AryStart : string.Empty);
                        int i = 0;
                        for (; i < repl.Runs.Length; i++)
                        {
                            if (repl.Offsets != null && i < repl.Offsets.Length)
                            {
                                repText.Append(repl.Offsets[i]);
                            }

                            EncodeText(repl.FontID, repl.Runs[i], repText);
                        }

                        if (repl.Offsets != null && i < repl.Offsets.Length)
                        {
                            repText.Append(repl.Offsets[i]);
                        }

                        if (array)
                        {
                            repText.Append(']');
                        }

                        repText.Append(repl.OperatorString);
                        byte[] rep = ObjectUtils.ContentStreamToBytes(repText);
                        result.Write(rep, 0, rep.Length);
                        // Marks the page that produced the span, which is not necessarily the only
                        // page sharing the stream.
                        invalidPages[repl.SourcePageNumber] = true;
                    }

                    result.Write(cont, prev, cont.Length - prev);
                    // GetBuffer can be longer than the data written, so Position bounds the
                    // length.
                    stream.SetData(result.GetBuffer(), 0, (int)result.Position);
                }

                stream.CompressFlate();

                ProcessedObjectEventArgs args2;
                args2 = new ProcessedObjectEventArgs(stream, true);
                args2.Tag = args.Tag;
                op.OnProcessedObject(args2);
            }
        }

        /// <summary>
        /// Latin fonts are written as literal strings through the map picked in IdentifyLanguage;
        /// the other languages are written as hex strings with no map.
        /// </summary>
        public void EncodeText(int fontId, string text, StringBuilder sb)
        {
            if (fontLanguages[fontId] == LanguageType.Latin)
            {
                ObjectUtils.EncodeIntoPdfString(text, pdfToUnicode[fontId], sb);
            }
            else
            {
                ObjectUtils.EncodeIntoPdfHexString(text, null, sb);
            }
        }

        /// <summary>
        /// Looks up the resource key with the suffix first on the given object (callers pass the
        /// text's content stream) and then on the page. The result is cached, including 0 when both
        /// lookups fail.
        /// </summary>
        private int GetFontID(Doc doc, int pageID, int fontRefID, string fontKey)
        {
            int retVal = 0;
            BlockFontKey pair = new BlockFontKey(pageID, fontRefID, fontKey);

            if (fontXmlCache.TryGetValue(pair, out retVal))
            {
                return retVal;
            }

            // Inheritable attributes may live on the page or the resources.
            retVal = doc.GetInfoInt(fontRefID, "/" + fontKey + Keys.GenSuffix);
            if (retVal == 0)
            {
                retVal = doc.GetInfoInt(pageID, "/" + fontKey + Keys.GenSuffix);
            }

            fontXmlCache[pair] = retVal;
            return retVal;
        }

        /// <summary>
        /// Walks the loaded XML in document order without recursion: first child, else next
        /// sibling, else climb to the nearest ancestor with a next sibling, stopping at the root.
        /// Each Text element, including any nested one, becomes a block. A missing ContentStreams
        /// element gives an empty list.
        /// </summary>
        List<TextBlock> ParseBlocks(
            Doc doc,
            PageContents.PageXmlData vals)
        {
            List<TextBlock> res = new List<TextBlock>();

            // get the info
            using (TextReader svg = vals.Svg.NewTextReader())
            {
                XmlDocument doc2 = new XmlDocument();
                doc2.Load(svg);

                var root = doc2["ContentStreams"];
                XmlNode node = root == null ? null : root.FirstChild;

                while (node != null && node != root)
                {
                    if (node.Name == PageContents.TextElement)
                    {
                        TextBlock curr = new TextBlock();

                        GetXmlAttribute(
                            node.Attributes[PageContents.StreamAttribute],
                            out curr.ContainingObject);

                        if (!GetXmlAttribute(
                            node.Attributes[PageContents.StartAttribute],
                            out curr.Start))
                        {
                            // A missing or unparsable start becomes −1, so AddBlock drops the
                            // block.
                            curr.Start = -1;
                        }

                        GetXmlAttribute(
                            node.Attributes[PageContents.LengthAttribute],
                            out curr.Length);

                        string fontName;

                        // The font is resolved only when the block names a containing stream;
                        // otherwise FontID stays 0 and the block matches no candidate.
                        if (curr.ContainingObject != 0 &&
                            GetXmlAttribute(
                            node.Attributes[PageContents.FontAttribute],
                            out fontName))
                        {
                            curr.FontID = GetFontID(doc, vals.PageId, curr.ContainingObject, fontName);
                        }

                        GetXmlAttribute(
                            node.Attributes[PageContents.TcAttribute],
                            out curr.Tc);

                        // An element with no child nodes gives one empty run; otherwise each child
                        // node, text nodes included, gives one run, so mixed content such as text
                        // then an element yields two.
                        if (node.ChildNodes.Count == 0)
                        {
                            curr.Runs = new string[]
                            {
                                node.InnerText
                            };
                        }
                        else
                        {
                            curr.Runs = new string[node.ChildNodes.Count];
                            for (int i = 0; i < curr.Runs.Length; i++)
                            {
                                curr.Runs[i] = node.ChildNodes[i].InnerText;
                            }
                        }

                        res.Add(curr);
                    }

                    if (node.FirstChild != null)
                    {
                        node = node.FirstChild;
                    }
                    else if (node.NextSibling != null)
                    {
                        node = node.NextSibling;
                    }
                    else
                    {
                        do
                        {
                            node = node.ParentNode;
                        } while (node != root && node.NextSibling == null);

                        if (node != root)
                        {
                            node = node.NextSibling;
                        }
                    }
                }
            }

            return res;
        }

        /// <summary>
        /// A missing attribute gives 0 and false; parsing uses invariant integer rules, so "-5"
        /// succeeds while "5.0" fails.
        /// </summary>
        static bool GetXmlAttribute(XmlAttribute attr, out int res)
        {
            if (attr == null)
            {
                res = 0;
                return false;
            }

            return int.TryParse(attr.Value, NumberStyles.Integer, NumberFormatInfo.InvariantInfo, out res);
        }

        /// <summary>
        /// A missing attribute gives an empty string and false, so callers never receive null here.
        /// </summary>
        static bool GetXmlAttribute(XmlAttribute attr, out string res)
        {
            if (attr == null)
            {
                res = string.Empty;
                return false;
            }

            res = attr.Value;
            return true;
        }

        /// <summary>
        /// DoubleByteLanguages may be null; when set, its order decides which languages
        /// IdentifyLanguage tries after Latin.
        /// </summary>
        internal sealed class FontCandidate
        {
            public FontObject Font;
            public string SubstituteName;
            public IList<LanguageType> DoubleByteLanguages;
        }

        /// <summary>
        /// As a struct with no Equals of its own, dictionary lookups compare all three fields with
        /// the default value-type equality.
        /// </summary>
        [StructLayout(LayoutKind.Auto)]
        struct BlockFontKey
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public readonly int PageID;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public readonly int ResourceID;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public readonly string Key;

            public BlockFontKey(
                int pageid,
                int resourceID,
                string key)
            {
                PageID = pageid;
                ResourceID = resourceID;
                Key = key;
            }
        }

        /// <summary>
        /// Equality and hashing use only ContID, Start and Length, so the mutable fields filled
        /// later do not affect the duplicate check; Dictionary's default comparer uses IEquatable.
        /// </summary>
        sealed class Replacement : IEquatable<Replacement>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public readonly int ContID;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public readonly int Start;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public readonly int Length;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public int SourcePageNumber;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public string OperatorString;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public string[] Runs;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public string[] Offsets;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public int FontID;

            public Replacement(
                int contID,
                int start,
                int length)
            {
                this.ContID = contID;
                this.Start = start;
                this.Length = length;
            }

            public bool Equals(Replacement rep)
            {
                if (rep == null)
                {
                    return false;
                }

                return rep.ContID == ContID && rep.Start == Start && rep.Length == Length;
            }

            public override int GetHashCode()
            {
                // Integer hash codes are the values themselves, so ContID 1 with Start and Length
                // 0 gives (391 + 1) × 23 × 23 = 207368; larger values wrap on overflow.
                return ((391 + ContID.GetHashCode()) * 23 + Start.GetHashCode()) * 23 + Length.GetHashCode();
            }
        }

        /// <summary>
        /// Start is −1 when its attribute is missing, FontID is 0 when unresolved and Tc is empty
        /// when absent.
        /// </summary>
        sealed class TextBlock
        {
            public int ContainingObject;
            public int Start;
            public int Length;

            public int FontID;
            public string[] Runs;
            public string Tc;
        }
    }
}
