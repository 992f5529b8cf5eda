/*
 * Swaps embedded composite fonts for unembedded substitutes and re-encodes the text drawn with
 * them into the codes the substitute expects. Unembed runs a fixed sequence over shared per-run
 * maps. It optionally repairs certain fonts, picks candidates that have a substitute, parses each
 * page's XML into text runs tied to font ids, gathers each candidate's code points, and finds a
 * language whose encoding covers all of them. It then builds byte-range replacements, rewrites the
 * font dictionaries and splices new text into the content streams. Each step reads maps filled by
 * earlier ones, so the order matters. A zero count from selection or language identification ends
 * the run early.
 */
using System;
using System.Text;
using System.Xml;
using System.Collections.Generic;
using System.Globalization;
using System.Diagnostics;
using System.Runtime.InteropServices;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf14.Internal.Docling;
using IO = System.IO;


namespace WebAlvetor.ABCpdf14.Operations
{

  internal sealed class UnembedComplexFonts
  {
    /// <summary>
    /// Owning operation: supplies the document, the page XML, the option flags and the processing
    /// events raised around each object.
    /// </summary>
    ReduceSizeOperation _op;
    /// <summary>
    /// Fonts to examine; FixCorruptFonts may replace entries with their transcoded form.
    /// </summary>
    FontObject[] _fonts;
    /// <summary>
    /// Shared with the caller; PerformTextReplacements sets true for each page whose content it
    /// rewrote.
    /// </summary>
    IDictionary<int, Boolean> _invalidPages;

    /// <summary>
    /// Font id to the object text read before FixCorruptFonts edited it, so RestoreUnfixableFonts
    /// can write it back.
    /// </summary>
    IDictionary<int, String> _originalTt;
    /// <summary>
    /// Font id to the chosen font and its substitute name, filled by SelectCandidates.
    /// </summary>
    IDictionary<int, FontCandidate> _candidates;
    /// <summary>
    /// Page key to the text runs parsed from that page's XML.
    /// </summary>
    IDictionary<int, List<FontText>> _fontText;
    /// <summary>
    /// Memo of font lookups keyed by page, form and resource name; zero results are cached too.
    /// </summary>
    Dictionary<PageLinkHash, int> _resCache;
    Resorcerer _resorcerer;
    /// <summary>
    /// Page id to a map of form id to resource chain, built once per page on first lookup.
    /// </summary>
    Dictionary<int, Dictionary<int, List<IndirectObject>>> _contentChains;
    /// <summary>
    /// Font id to every code point drawn with that font, merged across all pages rather than kept
    /// per page.
    /// </summary>
    IDictionary<int, SortedSet<int>> _seenInPage;
    IDictionary<int, LanguageType> _fontLanguage;
    /// <summary>
    /// Font id to the code-point-to-code map of the language in _fontLanguage, used when encoding
    /// replacement text.
    /// </summary>
    IDictionary<int, IDictionary<int, char>> _fontLanguageEncoding;
    /// <summary>
    /// Content stream object id to the replacements to splice into that stream, in the order they
    /// were found.
    /// </summary>
    IDictionary<int, List<TextReplacement>> _textReplacements;
    /// <summary>
    /// Runs already turned into replacements; a run reached again through another page is skipped.
    /// </summary>
    Dictionary<TextReplacement, Boolean> _dedupeReplacements;
    /// <summary>
    /// Null unless the caller sets Warnings; UpdateFonts adds to it only when it is set.
    /// </summary>
    List<String> _warnings;

    /// <summary>
    /// The working maps are created in Unembed, not here, so each call to Unembed starts from empty
    /// state.
    /// </summary>
    public UnembedComplexFonts(ReduceSizeOperation op, FontObject[] fonts, IDictionary<int, Boolean> invalidPages)
    {
      _op = op;
      _fonts = fonts;
      _invalidPages = invalidPages;
    }

    public List<string> Warnings
    {
      get => _warnings;
      set => _warnings = value;
    }

    /// <summary>
    /// Every map is recreated here, so stale results from an earlier call cannot leak into this
    /// one.
    /// </summary>
    public void Unembed()
    {
      _originalTt = new SortedDictionary<int, String>();
      _candidates = new SortedDictionary<int, FontCandidate>();
      _fontText = new SortedDictionary<int, List<FontText>>();
      _resCache = new Dictionary<PageLinkHash, int>();
      _resorcerer = new Resorcerer();
      _contentChains = new Dictionary<int, Dictionary<int, List<IndirectObject>>>();
      _seenInPage = new SortedDictionary<int, SortedSet<int>>();
      _fontLanguage = new SortedDictionary<int, LanguageType>();
      _fontLanguageEncoding = new SortedDictionary<int, IDictionary<int, Char>>();
      _textReplacements = new SortedDictionary<int, List<TextReplacement>>();
      _dedupeReplacements = new Dictionary<TextReplacement, Boolean>();

      if (_op.UnembedCorruptFonts)
      {
        FixCorruptFonts();
      }

      try
      {
        // No candidate means nothing to load or rewrite, so pages are never parsed.
        if (SelectCandidates() <= 0) return;
        LoadPages();
        LoadFontText();

        // Replacements and font rewrites need a language per font; with none found the document is
        // left as it is.
        if (IdentifyLanguage() == 0) return;        
        GetTextReplacements();

        // Fonts are rewritten before the streams; both read the same _fontLanguage and
        // _fontLanguageEncoding, so neither can run before IdentifyLanguage.
        UpdateFonts();        
        PerformTextReplacements();
      }
      finally
      {
        // Runs even after an early return or an exception, so fonts edited by FixCorruptFonts but
        // left without a language get their saved text back.
        RestoreUnfixableFonts();
      }
    }


    /// <summary>
    /// Rewrites fonts that pass a chain of info checks into a new structure built from their own
    /// width entries, then points certain font file entries at one shared stream. The first loop
    /// reads each font's width values, saves its object text, edits its entries, and copies the
    /// edited dictionary into a new object that it references. It then sets the font's own text and
    /// transcodes it so _fonts holds a fresh FontObject.
    /// </summary>
    public void FixCorruptFonts()
    {
      StreamObject streamObject = null;
      for (int i = 0; i < _fonts.Length; i++)
      {
        Doc doc = _op.PageContents.Doc;
        FontObject readonlyFont = _fonts[i];
        // Only fonts whose entry equals the given value and whose other entry is empty are
        // considered; the nested checks below narrow this further.
        if (doc.GetInfo(readonlyFont.ID, Str.u1F0) == Str._ && String.IsNullOrEmpty(doc.GetInfo(readonlyFont.ID, Str.u1F1)))
        {
          Int32 lastchar = doc.GetInfoInt(readonlyFont.ID, Str.__);
          if (lastchar != 0 && readonlyFont.EmbeddedFont != null)
          {
            Int32 firstchar = doc.GetInfoInt(readonlyFont.ID, Str._u12);
            if (firstchar <= 255)
            {
              Int32 widthsEntries = doc.GetInfoInt(readonlyFont.ID, Str._u516);
              // The width run is read from firstchar up to widthsEntries, so it must not be
              // reversed or pass code 255.
              if (widthsEntries >= firstchar && widthsEntries <= 255)
              {
                if (doc.GetInfo(readonlyFont.ID, Str._u18) != String.Empty)
                {
                  // Saved before any SetInfo below, so RestoreUnfixableFonts can undo every edit
                  // in this block.
                  _originalTt[readonlyFont.ID] = doc.GetInfo(readonlyFont.ID, Str.u24f);
                  String entryToKeep = doc.GetInfo(readonlyFont.ID, Str.u2A0);
                  String baseFont = readonlyFont.BaseFont;

                  // One slot per code from firstchar to widthsEntries inclusive; for example, 32
                  // and 126 give 95 values, read by index j from 0.
                  int[] widths = new int[widthsEntries - firstchar + 1];
                  StringBuilder tmp = new StringBuilder(Str._u17 + firstchar.ToString() + Str._u17);
                  for (int j = 0; j < widths.Length; j++)
                  {
                    int newWidth = doc.GetInfoInt(readonlyFont.ID, Str._u1B + j.ToString() + Str._u1522);
                    tmp.Append(newWidth.ToString());
                    tmp.Append(' ');
                  }
                  tmp.Append(Str.u2A1);

                  doc.SetInfo(readonlyFont.ID, Str._u13, Str.u2A2);
                  doc.SetInfo(readonlyFont.ID, Str._u532, Str._u761);
                  doc.SetInfo(readonlyFont.ID, Str._u195, tmp.ToString());
                  if (!String.IsNullOrEmpty(entryToKeep))
                  {
                    doc.SetInfo(readonlyFont.ID, Str.u2A3, entryToKeep.ToString());
                  }
                  doc.SetInfo(readonlyFont.ID, Str.u2A4, String.Empty);
                  doc.SetInfo(readonlyFont.ID, Str.u2A5, String.Empty);
                  doc.SetInfo(readonlyFont.ID, Str.u2A6, String.Empty);

                  // Read after the edits above, so the new object is a copy of the rewritten
                  // dictionary, not of the original.
                  String embeddedFontDdr = doc.GetInfo(readonlyFont.ID, Str.u24f);
                  Int32 fontRef = doc.AddObject(embeddedFontDdr);

                  // The font's own text is replaced only after its copy exists; the copy is then
                  // linked by fontRef, and the saved baseFont and lastchar are written back.
                  doc.SetInfo(readonlyFont.ID, Str.u24f, Str.u2A7);
                  doc.SetInfo(readonlyFont.ID, Str.u508, baseFont);
                  doc.SetInfo(readonlyFont.ID, Str.__, lastchar);
                  doc.SetInfo(readonlyFont.ID, Str.u259, fontRef);
                  // Transcode gives a FontObject that reflects the new text, so later steps do not
                  // read stale cached values.
                  _fonts[i] = readonlyFont.Transcode() as FontObject;
                }
              }
            }
          }
        }
      }
      // Runs over every font, including those transcoded above, and matches on the name prefix
      // alone.
      for (int i = 0; i < _fonts.Length; i++)
      {
        FontObject readonlyFont = _fonts[i];
        string embeddedFile = Atom.GetName(readonlyFont.Resolve(Atom.GetItem(readonlyFont.Atom, Str.u139)));
        if (embeddedFile != null && embeddedFile.StartsWith(Str.u81))
        {
          // One stream is created lazily and shared by every matching font, so the document gains
          // at most one object here.
          if (streamObject == null)
          {
            streamObject = new StreamObject(_op.PageContents.Doc.ObjectSoup);
            streamObject.SetText(Str.u36);
            streamObject.CompressFlate();
          }
          Atom.SetItem(readonlyFont.Atom, Str.u139, new RefAtom(streamObject));
        }
      }
    }

    /// <summary>
    /// A font qualifies only if it is composite, has a nonzero object id under the checked key, and
    /// is not cancelled by the processing event. Identity fonts also need a nonzero last char, and
    /// other fonts need an embedded font. FindSubstituteFont receives the candidate object to fill
    /// and returns a name or null. The processed event is raised for each uncancelled font, with or
    /// without a substitute. Returns the candidate count, which Unembed uses to stop early.
    /// </summary>
    public Int32 SelectCandidates()
    {
      foreach (FontObject font in _fonts)
      {
        if (font.IsComposite && _op.PageContents.Doc.GetInfoInt(font.ID, Str.__5) != 0)
        {
          Boolean isIdentity = font.IsIdentity;
          Int32 lastChar = _op.PageContents.Doc.GetInfoInt(font.ID, Str.__);
          if (isIdentity && lastChar == 0) continue;
          if (!isIdentity && font.EmbeddedFont == null) continue;
          ProcessingObjectEventArgs processingEvent = new ProcessingObjectEventArgs(font, new ProcessingInfo(ProcessingSourceType.Font));
          _op.OnProcessingObject(processingEvent);
          if (processingEvent.Cancel) continue;
          FontCandidate fontCandidate = new FontCandidate();
          // Only a non-null substitute makes the font a candidate; the same FontCandidate is kept
          // so anything FindSubstituteFont stored in it survives.
          String substitute = ReduceSizeInternal.FindSubstituteFont(font.BaseFont, _op.UnembedUnusualFonts, fontCandidate);
          if (substitute != null)
          {
            fontCandidate.Font = font;
            fontCandidate.SubstituteName = substitute;
            _candidates.Add(font.ID, fontCandidate);
          }
          ProcessedObjectEventArgs processingResultEvent = new ProcessedObjectEventArgs(font, true);
          processingResultEvent.Tag = processingEvent.Tag;
          _op.OnProcessedObject(processingResultEvent);
        }
      }
      return _candidates.Count;
    }

    /// <summary>
    /// Parses the XML of each page held by PageContents into text runs, keyed by the same page key.
    /// </summary>
    public void LoadPages()
    {
      Doc doc = _op.PageContents.Doc;
      foreach (KeyValuePair<Int32, PageContents.PageXmlData> pageXml in _op.PageContents.PageXml)
      {
        List<FontText> result = ParsePageXml(doc, pageXml.Value);
        _fontText.Add(pageXml.Key, result);
      }
    }

    /// <summary>
    /// Builds _seenInPage: for each run whose font is a candidate, every code point of every text
    /// part is added to that font's set. Runs with other fonts are ignored.
    /// </summary>
    public void LoadFontText()
    {
      Doc doc = _op.PageContents.Doc;
      foreach (KeyValuePair<Int32, List<FontText>> pageFontTexts in _fontText)
      {
        Int32 pageId = pageFontTexts.Key;
        // Reading Page after setting PageNumber selects the page in the document before its runs
        // are visited.
        doc.PageNumber = pageId;
        _ = doc.Page;
        foreach (FontText fontText in pageFontTexts.Value)
        {          
          if (_candidates.ContainsKey(fontText.FontId))
          {
            SortedSet<int> fontTexts;
            if (!_seenInPage.TryGetValue(fontText.FontId, out fontTexts))
            {
              fontTexts = new SortedSet<Int32>();
              _seenInPage.Add(fontText.FontId, fontTexts);
            }
            for (int c = 0; c < fontText.Text.Length; c++)
            {
              String text = fontText.Text[c];
              for (Int32 i = 0; i < text.Length;)
              {
                // A surrogate pair counts as one code point, for example U+20000 rather than two
                // halves; a lone surrogate is added as its own value.
                Boolean isSurrogatePair = i + 1 < text.Length && Char.IsSurrogatePair(text, i);
                Int32 ucs4 = isSurrogatePair ? Char.ConvertToUtf32(text, i) : text[i];
                fontTexts.Add(ucs4);
                i += isSurrogatePair ? 2 : 1;
              }
            }
          }
        }
      }
    }

    /// <summary>
    /// For each candidate with seen text, tries languages in order until one's code-point map
    /// contains every seen code point. It records the language and that map, and returns how many
    /// fonts got one.
    /// </summary>
    public Int32 IdentifyLanguage()
    {
      foreach (KeyValuePair<Int32, SortedSet<Int32>> seenText in _seenInPage)
      {
        // Built anew for each font because the reordering below changes it in place.
        LanguageType[] langsToSearch = new LanguageType[]
        {
          LanguageType.Latin,
          LanguageType.Japanese,
          LanguageType.ChineseS,
          LanguageType.ChineseT,
          LanguageType.Korean,
        };
        // At first only Latin is tried; langIdx grows only when the candidate lists double-byte
        // languages.
        Int32 langIdx = 1;
        FontCandidate font = _candidates[seenText.Key];
        for (Int32 i = 0; i < langIdx; i++)
        {
          LanguageType language = langsToSearch[i];
          Boolean vertical = font.Font.IsVertical;
          Boolean latinVertical = language == LanguageType.Latin && vertical;
          IDictionary<Int32, Char> type12 = latinVertical ? null : ObjectUtils.GetUcs4Encoding(language.ToString(), vertical);
          // Latin with vertical writing never passes, because there is no map to test against.
          Boolean passed = !latinVertical;
          foreach (Int32 ucs4 in seenText.Value)
          {
            if (type12 == null || !type12.ContainsKey(ucs4))
            {
              passed = false;
              break;
            }
          }
          if (passed)
          {
            _fontLanguage[seenText.Key] = language;
            _fontLanguageEncoding[seenText.Key] = type12;
            break;
          }
          else if (i == 0 && font.DoubleByteLanguages != null)
          {
            // After Latin fails, each listed language still at or after langIdx is moved to
            // langIdx and the bound grows. For example, [Korean] gives Latin, Korean, Japanese,
            // ChineseS, ChineseT with langIdx 2, so Korean is tried next. Unlisted languages are
            // never tried, and a repeated entry is found before langIdx and skipped.
            for (Int32 j = 0; j < font.DoubleByteLanguages.Count; j++)
            {
              language = font.DoubleByteLanguages[j];
              Int32 idx = Array.IndexOf(langsToSearch, language, langIdx);
              if (idx >= 0)
              {
                if (idx > langIdx)
                {
                  Array.Copy(langsToSearch, langIdx, langsToSearch, langIdx + 1, idx - langIdx);
                  langsToSearch[langIdx] = language;
                }
                if (++langIdx >= langsToSearch.Length)
                {
                  break;
                }
              }
            }
          }
        }
      }
      return _fontLanguage.Count;
    }

    /// <summary>
    /// Code-to-code-point map for the language; Unicode has no such table and throws.
    /// </summary>
    private static IDictionary<Char, Int32> InvertEncoding(LanguageType lang, Boolean vertical)
    {
      if (lang == LanguageType.Unicode) throw PDFException.Create(Str.u14);
      return ObjectUtils.GetToUcs4Encoding(lang.ToString(), vertical);
    }

    /// <summary>
    /// Code-point-to-code map, the inverse direction of InvertEncoding; Unicode throws as well.
    /// </summary>
    private static IDictionary<Int32, Char> GetEncodingPage(LanguageType lang, Boolean vertical)
    {
      if (lang == LanguageType.Unicode) throw PDFException.Create(Str.u14);
      return ObjectUtils.GetUcs4Encoding(lang.ToString(), vertical);
    }

    /// <summary>
    /// Turns each run whose font has a language into a replacement and groups the replacements by
    /// StartPos, the id of the stream that holds the run. The list order is the page order, then
    /// the XML order.
    /// </summary>
    public void GetTextReplacements()
    {
      Doc doc = _op.PageContents.Doc;
      foreach (KeyValuePair<int, List<FontText>> pageFontTexts in _fontText)
      {
        Int32 pageId = pageFontTexts.Key;
        doc.PageNumber = pageId;
        _ = doc.Page;
        foreach (FontText fontText in pageFontTexts.Value)
        {
          if (_fontLanguage.ContainsKey(fontText.FontId))
          {
            TextReplacement rep = ParseTextReplacement(fontText, pageFontTexts.Key);
            if (rep != null)
            {
              List<TextReplacement> reps;
              if (!_textReplacements.TryGetValue(rep.StartPos, out reps))
              {
                reps = new List<TextReplacement>();
                _textReplacements[rep.StartPos] = reps;
              }
              reps.Add(rep);
            }
          }
        }
      }
    }

    /// <summary>
    /// Returns null for runs with no stream id, a negative position, an empty length, a duplicate,
    /// or no token text. Otherwise it records the closing token that the run's token text ends
    /// with, the text parts, and for multi-part text the spacing numbers between them.
    /// </summary>
    private TextReplacement ParseTextReplacement(FontText text, int pageId)
    {
      if (text.StartPos == 0 || text.Pos < 0 || text.Length <= 0)
      {
        return null;
      }
      TextReplacement rep = new TextReplacement(text.StartPos, text.Pos, text.Length);
      if (_dedupeReplacements.ContainsKey(rep))
      {
        return null;
      }
      // Marked before the Tokens check, so a run rejected for null tokens still blocks later
      // copies of the same run.
      _dedupeReplacements[rep] = true;
      rep.Page = pageId;
      if (text.Tokens == null) { return null; }

      // The first token in this order that ends Tokens becomes PostToken; if none matches,
      // PostToken stays null.
      String[] postTokens = new String[] { Str._u32, Str.u70B, Str.u711, Str._u33 };
      foreach (String postToken in postTokens)
      {
        if (text.Tokens.EndsWith(postToken, StringComparison.InvariantCulture))
        {
          rep.PostToken = postToken;
          break;
        }
      }

      rep.Text = text.Text;
      // Gaps holds one slot before each text part and one after the last. Slot k collects the
      // numbers between string k-1 and string k. This assumes the Text entries line up with the
      // string atoms in Tokens.
      if (rep.Text.Length > 1)
      {
        ArrayAtom tokens = (ArrayAtom)Atom.FromString(text.Tokens);
        Int32 tokenCount = tokens.Count;
        rep.Gaps = new String[rep.Text.Length + 1];
        // For example, tokens [(a) -250 (b) 100 50 (c)] give Gaps null, "-250", the encoded 150,
        // null.
        for (Int32 tokenIdx = 0, repIdx = 0; tokenIdx < tokenCount && repIdx < rep.Gaps.Length; repIdx++)
        {
          Double currentSpace = 0;
          Boolean spaceSplit = false;
          while (tokenIdx < tokenCount)
          {
            Atom token = tokens[tokenIdx++];
            // Past the last text part, strings no longer stop the scan, so every trailing number
            // goes into the final slot.
            if (repIdx < rep.Text.Length && token is StringAtom) break;
            NumAtom numAtom = token as NumAtom;
            if (numAtom != null)
            {
              currentSpace += numAtom.Real;
              if (rep.Gaps[repIdx] == null)
              {
                rep.Gaps[repIdx] = numAtom.ToString();
              }
              else
              {
                spaceSplit = true;
              }
            }
          }
          // A zero total is dropped, so zero-valued spacing is not written back.
          if (currentSpace == 0)
          {
            rep.Gaps[repIdx] = null;
          }
          else if (spaceSplit)
          {
            // Two or more numbers in one gap are written back as their single sum.
            rep.Gaps[repIdx] = NumAtom.Encode(currentSpace);
          }
        }
      }

      rep.LanguageFontId = text.FontId;
      return rep;
    }

    /// <summary>
    /// For each font with a language, adds a copy of the object found under its key, links the font
    /// to that copy, and sets the substitute name on it. It unembeds the copy, then sets entries
    /// per language. The CJK cases use a set-based width string with default 1000. The Latin case
    /// reconciles the default width and flags, then builds widths and the first and last char from
    /// the font file data.
    /// </summary>
    public void UpdateFonts()
    {
      foreach (KeyValuePair<Int32, LanguageType> foundFonts in _fontLanguage)
      {
        Int32 fontId = foundFonts.Key;
        LanguageType language = foundFonts.Value;
        FontCandidate candidate = _candidates[fontId];
        Doc doc = _op.PageContents.Doc;
        Boolean isVertical = candidate.Font.IsVertical;
        IDictionary<Char, Int32> originalWidths = candidate.Font.Widths;
        // The original code-to-char map is needed only by the Latin width pass; other languages
        // get null.
        IDictionary<Char, Char> originalEncoding = language == LanguageType.Latin ? candidate.Font.EncodingToChar : null;
        Int32 objectId = doc.GetInfoInt(fontId, Str.__5);
        objectId = doc.AddObject(doc.GetInfo(objectId, Str.u24f));
        doc.SetInfo(fontId, Str.u98, String.Empty);
        doc.SetInfo(fontId, Str.u259, objectId);
        doc.SetInfo(objectId, Str.u508, candidate.SubstituteName);
        FontObject readonlyFont = (FontObject)doc.ObjectSoup[objectId];
        // A non-positive result adds a warning naming the font id, but only when the caller has
        // supplied a Warnings list.
        if (readonlyFont.UnembedSimpleFontNoChecks() <= 0 && Warnings != null)
        {
          Warnings.Add(String.Format(Str.u3E, fontId));
        }
        Int32 fontDescriptorId = doc.GetInfoInt(objectId, Str.__u142);
        doc.SetInfo(fontId, Str.u5A, String.Empty);
        doc.SetInfo(fontId, Str.u508, readonlyFont.BaseFont);
        doc.SetInfo(objectId, Str.u4F, String.Empty);
        // The orientation letter is appended to the language-specific value set on the font in
        // each CJK case.
        Char vh = isVertical ? 'V' : 'H';
        switch (language)
        {
          case LanguageType.Korean:
          {
            doc.SetInfo(fontId, Str.u7B, Str.u7D + vh);
            doc.SetInfo(objectId, Str.u9E, String.Empty);
            doc.SetInfo(objectId, Str._u532, Str.u76B);
            doc.SetInfo(objectId, Str.u31A, String.Empty);
            doc.SetInfo(objectId, Str._u195, ConvertedFontStream(language, isVertical, originalWidths, 1000, _seenInPage[fontId]));
            doc.GetInfo(fontId, Str.u11A);
            break;
          }

          case LanguageType.Japanese:
          {
            doc.SetInfo(fontId, Str.u7B, Str.u797 + vh);
            doc.SetInfo(objectId, Str.u9E, String.Empty);
            doc.SetInfo(objectId, Str._u532, Str.u69B);
            doc.SetInfo(objectId, Str.u31A, String.Empty);
            doc.SetInfo(objectId, Str._u195, ConvertedFontStream(language, isVertical, originalWidths, 1000, _seenInPage[fontId]));
            doc.GetInfo(fontId, Str.u11A);
            break;
          }

          case LanguageType.ChineseS:
          {
            doc.SetInfo(fontId, Str.u7B, Str.u7B6 + vh);
            doc.SetInfo(objectId, Str.u9E, String.Empty);
            doc.SetInfo(objectId, Str._u532, Str.u6F0);
            doc.SetInfo(objectId, Str.u31A, String.Empty);
            doc.SetInfo(objectId, Str._u195, ConvertedFontStream(language, isVertical, originalWidths, 1000, _seenInPage[fontId]));
            doc.GetInfo(fontId, Str.u11A);
            break;
          }

          case LanguageType.ChineseT:
          {
            doc.SetInfo(fontId, Str.u7B, Str.u7DA + vh);
            doc.SetInfo(objectId, Str.u9E, String.Empty);
            doc.SetInfo(objectId, Str._u532, Str.u7C1);
            doc.SetInfo(objectId, Str.u31A, String.Empty);
            doc.SetInfo(objectId, Str._u195, ConvertedFontStream(language, isVertical, originalWidths, 1000, _seenInPage[fontId]));
            doc.GetInfo(fontId, Str.u11A);
            break;
          }

          case LanguageType.Latin:
          {
            doc.SetInfo(fontId, Str.u7B, Str.u640);
            doc.SetInfo(fontId, Str._u13, Str._uD94);
            doc.SetInfo(fontId, Str.u98, String.Empty);
            doc.SetInfo(fontId, Str.u508, readonlyFont.BaseFont);

            Int32 originalDefWidth;
            // The copy's value replaces the descriptor's only when it parses and differs, so an
            // unparsable copy keeps the descriptor's value.
            Utilities.TryParseInt32(doc.GetInfo(fontDescriptorId, Str.u62F), out originalDefWidth);
            Int32 newDefWidthParsed;
            if (Utilities.TryParseInt32(doc.GetInfo(objectId, Str.u69C), out newDefWidthParsed) && newDefWidthParsed != originalDefWidth)
            {
                originalDefWidth = newDefWidthParsed;
                doc.SetInfo(fontDescriptorId, Str.u62F, originalDefWidth);
            }
            // Symbolic is cleared and Nonsymbolic set; all other flag bits are kept.
            FontObject.FontFlags flags = unchecked((candidate.Font.Flags & ~FontObject.FontFlags.Symbolic) | FontObject.FontFlags.Nonsymbolic);
            doc.SetInfo(fontDescriptorId, Str.u99D, (Int32)flags);
            Int32 fontFileObjectId = doc.GetInfoInt(fontDescriptorId, Str.u638);
            StreamObject fontFile = fontFileObjectId == 0 ? null : doc.ObjectSoup[fontFileObjectId] as StreamObject;
            String newWidths;
            Int32 firstChar;
            Int32 lastChar;
            // The call stays inside the using block so the Data pointer is read before the stream
            // is disposed; a missing font file passes a zero pointer and size.
            using (DecompressedStream fontFileData = fontFile == null ? null : fontFile.GetStreamRawData(false))
            {
              newWidths = ConvertedFontStream(language, isVertical, originalWidths, originalDefWidth, fontFileData == null ? IntPtr.Zero : fontFileData.Data, fontFileData == null ? 0u : fontFileData.Size, originalEncoding, out firstChar, out lastChar);
            }
            doc.SetInfo(fontId, Str.u88B, firstChar);
            doc.SetInfo(fontId, Str.u84B, lastChar);
            doc.SetInfo(fontId, Str.u1D2, newWidths);
            doc.SetInfo(fontId, Str.__u142, fontDescriptorId);
            doc.GetInfo(fontId, Str.u564);
            break;
          }
        }
      }
    }

    /// <summary>
    /// Builds a 256-entry width table from the original widths through the language's
    /// code-to-code-point map. It narrows the range to codes whose width differs from the default,
    /// and widens it to cover codes set in the usedCodes bit set. It returns the width string for
    /// firstchar to lastchar.
    /// </summary>
    private static String ConvertedFontStream(LanguageType language, Boolean vertical, IDictionary<Char, Int32> origWidths, Int32 _defaultWidth, IntPtr usedCodes, UInt32 usedCodesSize, IDictionary<Char, Char> encoding, out Int32 firstchar, out Int32 lastchar)
    {
      IDictionary<Char, Int32> toUcs4 = InvertEncoding(language, vertical);
      Int32[] newWidths = new Int32[256];
      for (Int32 i = 0; i <= 255; i++)
      {
        Int32 width = _defaultWidth;
        // A code keeps its original width only when it maps to a BMP code point that origWidths
        // holds; otherwise it gets _defaultWidth.
        if (toUcs4.TryGetValue((Char)i, out Int32 ucs4) && ucs4 >= 0 && ucs4 <= 65535 && !origWidths.TryGetValue((Char)ucs4, out width))
        {
            width = _defaultWidth;
        }
        newWidths[i] = width;
      }
      // Starts inverted, so an all-default table leaves firstchar 255 and lastchar 0 unless the
      // bit set widens them.
      firstchar = 255;
      lastchar = 0;
      for (Int32 i = 0; i <= 255; i++)
      {
        if (newWidths[i] != _defaultWidth)
        {
          if (i < firstchar)
          {
            firstchar = i;
          }
          lastchar = i;
        }
      }
      // The bit set is read only when the range is not already the full 0 to 255.
      if (firstchar > 0 || lastchar < 255)
      {
        if (usedCodesSize > 0u)
        {
          IDictionary<Int32, Char> fromUcs4 = GetEncodingPage(language, vertical);
          // At most 8192 bytes, that is 65536 codes, are read.
          Int32 byteCount = (Int32)(usedCodesSize >= 8192u ? 8192u : usedCodesSize);
          for (Int32 b = 0; b < byteCount; b++)
          {
            // Each byte covers 8 codes, read high bit first; for example, byte 0 with value 0x40
            // marks code 1.
            Int32 code = b * 8;
            // Shifting a Byte drops the high bit, so the loop ends once no set bits remain.
            for (Byte bits = SafeUtils.Marshal_ReadByte(usedCodes, b); bits != 0; bits <<= 1)
            {
              Char unicode;
              Char newEncoding;
              // A used original code counts only if the original map gives its Unicode char and
              // the language map gives a new code for it.
              if ((bits & 128) != 0 && encoding.TryGetValue((Char)code, out unicode) && fromUcs4.TryGetValue(unicode, out newEncoding))
              {
                if (newEncoding < firstchar)
                {
                  firstchar = newEncoding;
                }
                if (newEncoding > lastchar)
                {
                  lastchar = Math.Min(255, (Int32)newEncoding);
                }
              }
              code++;
            }
          }
        }
      }
      // With nothing to list, for example firstchar 255 and lastchar 0, a fixed string is returned
      // and firstchar is set equal to lastchar.
      if (firstchar > lastchar)
      {
        firstchar = lastchar;
        return Str._u82B;
      }
      StringBuilder result = new StringBuilder(Str._u17);
      for (Int32 i = firstchar; i <= lastchar; i++)
      {
        result.Append(newWidths[i].ToString());
        result.Append(i < lastchar ? Str.u2A8 : Str.u2A9);
      }
      return result.ToString();
    }

    /// <summary>
    /// Builds a width string over codes 0 to the largest code in the language map. A code has a
    /// non-default width only if its code point was seen on the pages and origWidths holds it.
    /// Consecutive non-default codes form a run written as the start code, a bracket and the
    /// widths.
    /// </summary>
    private static String ConvertedFontStream(LanguageType language, Boolean vertical, IDictionary<Char, Int32> origWidths, Int32 _defaultWidth, SortedSet<Int32> usedUcs4)
    {
      Boolean hadRun;
      IDictionary<Char, Int32> toUcs4 = InvertEncoding(language, vertical);
      Char lastchar = '\0';
      foreach (KeyValuePair<Char, Int32> ucs4 in toUcs4)
      {
        if (ucs4.Key > lastchar)
        {
          lastchar = ucs4.Key;
        }
      }
      // Sized by the largest mapped code, so a language table can make this array large.
      Int32[] widths = new Int32[lastchar + 1];
      for (Int32 i = 0; i <= lastchar; i++)
      {
        Int32 width = _defaultWidth;
        // Codes whose code point was never seen keep the default width, so runs list only used
        // characters.
        if (toUcs4.TryGetValue((Char)i, out Int32 ucs4) && ucs4 >= 0 && ucs4 <= 65535 && usedUcs4.Contains(ucs4) && !origWidths.TryGetValue((Char)ucs4, out width))
        {
            width = _defaultWidth;
        }
        widths[i] = width;
      }
      hadRun = false;
      StringBuilder result = new StringBuilder(Str._u17);
      for (Int32 i = 0; i <= lastchar; i++)
      {
        // Any default-width code ends the current run, so runs never include default widths.
        if (widths[i] == _defaultWidth)
        {
          if (hadRun)
          {
            result.Append(Str._u56B);
            hadRun = false;
          }
        }
        else
        {
          if (!hadRun)
          {
            result.Append(i.ToString());
            result.Append('[');
            hadRun = true;
          }
          result.Append(widths[i].ToString());
          result.Append(' ');
        }
      }
      // Closes a run still open at the end; otherwise the plain terminator is used.
      result.Append(hadRun ? Str.u2A1 : Str.u2A9);
      return result.ToString();
    }

    /// <summary>
    /// Drops saved text for fonts that got a language, then writes the saved text back into each
    /// remaining font. These are fonts that FixCorruptFonts edited but the rest of the pipeline did
    /// not convert.
    /// </summary>
    public void RestoreUnfixableFonts()
    {
      foreach (KeyValuePair<Int32, LanguageType> foundFonts in _fontLanguage)
      {
        _originalTt.Remove(foundFonts.Key);
      }
      foreach (KeyValuePair<Int32, String> keyData in _originalTt)
      {
        _op.PageContents.Doc.SetInfo(keyData.Key, Str.u24f, keyData.Value);
      }
    }

    /// <summary>
    /// For each stream with replacements, raises the processing event; if not cancelled, it
    /// decompresses the stream, copies its bytes around each replacement range, writes the
    /// re-encoded text, then recompresses and raises the processed event.
    /// </summary>
    public void PerformTextReplacements()
    {
      foreach (KeyValuePair<Int32, List<TextReplacement>> page in _textReplacements)
      {
        Int32 objectId = page.Key;
        List<TextReplacement> replacements = page.Value;
        StreamObject readonlyStreamObject = (StreamObject)_op.PageContents.Doc.ObjectSoup[objectId];
        ProcessingObjectEventArgs processingEvent = new ProcessingObjectEventArgs(readonlyStreamObject, new ProcessingInfo(ProcessingSourceType.Stream));
        _op.OnProcessingObject(processingEvent);
        if (!processingEvent.Cancel)
        {
          // Decompressed first so Pos and Length, which come from the parsed content, index the
          // raw bytes.
          readonlyStreamObject.Decompress();
          Int32 copyFrom = 0;
          Byte[] data = readonlyStreamObject.GetData();
          using (IO.MemoryStream outtie = new IO.MemoryStream(data.Length * 2))
          {
            foreach (TextReplacement rep in replacements)
            {
              // The copy offset only moves forward, so each list must be in ascending Pos order
              // without overlaps; a range before copyFrom would give a negative count.
              outtie.Write(data, copyFrom, rep.Pos - copyFrom);
              copyFrom = rep.Pos + rep.Length;
              // Array form is wrapped in an opening token and a closing bracket; other forms write
              // gaps and text bare.
              Boolean isArray = rep.PostToken == Str._u33;

              StringBuilder rtext = new StringBuilder(isArray ? Str._u17 : String.Empty);
              Int32 i = 0;
              for (; i < rep.Text.Length; i++)
              {
                // Gaps is null for single-part text, so only the encoded text is written.
                if (rep.Gaps != null && i < rep.Gaps.Length)
                {
                  rtext.Append(rep.Gaps[i]);
                }
                EncodeText(rep.LanguageFontId, rep.Text[i], rtext);
              }
              // Writes the trailing gap slot, the numbers after the last text part.
              if (rep.Gaps != null && i < rep.Gaps.Length)
              {
                rtext.Append(rep.Gaps[i]);
              }
              if (isArray)
              {
                rtext.Append(']');
              }
              // PostToken is appended even when null; StringBuilder appends nothing for a null
              // string.
              rtext.Append(rep.PostToken);
              Byte[] text = ObjectUtils.ContentStreamToBytes(rtext);
              outtie.Write(text, 0, text.Length);

              // Records the page the run came from so the caller knows that page's content
              // changed.
              _invalidPages[rep.Page] = true;
            }
            outtie.Write(data, copyFrom, data.Length - copyFrom);
            // GetBuffer may be longer than the data written, so only Position bytes are stored.
            readonlyStreamObject.SetData(outtie.GetBuffer(), 0, (Int32)outtie.Position);
          }
          readonlyStreamObject.CompressFlate();
          ProcessedObjectEventArgs processingResultEvent = new ProcessedObjectEventArgs(readonlyStreamObject, true);
          processingResultEvent.Tag = processingEvent.Tag;
          _op.OnProcessedObject(processingResultEvent);
        }
      }
    }

    /// <summary>
    /// Appends text to sb as a PDF string for the font's language. Latin text goes through the
    /// stored map as a literal string; other languages go through the code-point map and are
    /// written as hex.
    /// </summary>
    public void EncodeText(Int32 fontId, String text, StringBuilder sb)
    {
      if (_fontLanguage[fontId] == LanguageType.Latin)
      {
        ObjectUtils.EncodeIntoPdfString(text, _fontLanguageEncoding[fontId], sb);
      }
      else
      {
        // The hex writer maps chars only, so the text is first put through the language's
        // Unicode-to-code map, a surrogate pair as one code point as the language check counts it.
        IDictionary<Int32, Char> encoding = _fontLanguageEncoding[fontId];
        StringBuilder codes = new StringBuilder(text.Length);
        for (Int32 i = 0; i < text.Length;)
        {
          Boolean isSurrogatePair = i + 1 < text.Length && Char.IsSurrogatePair(text, i);
          // Characters the language map lacks become '?' rather than stopping the rewrite.
          codes.Append(encoding.TryGetValue(isSurrogatePair ? Char.ConvertToUtf32(text, i) : text[i], out Char c) ? c : '?');
          i += isSurrogatePair ? 2 : 1;
        }
        ObjectUtils.EncodeIntoPdfHexString(codes.ToString(), null, sb);
      }
    }

    /// <summary>
    /// Resolves a font resource name seen in a form to an object id. It tries the form's own entry,
    /// then the form's resource chain within the page, then the page's entry. The result, including
    /// 0 for not found, is cached per page, form and name.
    /// </summary>
    private Int32 FindResInChain(Doc doc, Int32 pageId, Int32 formId, String resName)
    {
      Int32 result = 0;
      PageLinkHash resHash = new PageLinkHash(pageId, formId, resName);
      if (_resCache.TryGetValue(resHash, out result))
      {
        return result;
      }

      result = doc.GetInfoInt(formId, Str.u4F6 + resName + Str.u55C);
      if (result == 0) result = FindResInChainInternal(doc, pageId, formId, resName);
      if (result == 0) result = doc.GetInfoInt(pageId, Str.u4F6 + resName + Str.u55C);
      // The cache is keyed by a struct without its own Equals, so the runtime's field-by-field
      // value comparison applies, including the Name string.
      _resCache[resHash] = result;
      return result;
    }

    /// <summary>
    /// Returns 0 unless both ids resolve to a page and a form. The page's chain map is built on
    /// first use by walking content from the page down through the forms it invokes. The font is
    /// then looked up along the form's chain.
    /// </summary>
    private Int32 FindResInChainInternal(Doc doc, Int32 pageId, Int32 formId, String resName)
    {
      Page readonlyPage = doc.ObjectSoup[pageId] as Page;
      FormXObject formXO = doc.ObjectSoup[formId] as FormXObject;
      if (readonlyPage == null || formXO == null) return 0;

      Dictionary<Int32, List<IndirectObject>> chainMembers;
      if (!_contentChains.TryGetValue(pageId, out chainMembers))
      {
        chainMembers = new Dictionary<Int32, List<IndirectObject>>();
        List<IndirectObject> initialChain = new List<IndirectObject>();
        initialChain.Add(readonlyPage);
        ExpandChain(readonlyPage, initialChain, chainMembers);
        _contentChains[pageId] = chainMembers;
      }

      List<IndirectObject> chain;
      // Forms not reached from this page's content have no chain and yield 0.
      if (!chainMembers.TryGetValue(formXO.ID, out chain)) return 0;
      AtomAndObject res = _resorcerer.GetResource(chain, ResourceType.Font, resName);
      if (res == null || res.Object == null) return 0;
      return res.Object.ID;
    }

    /// <summary>
    /// Finds each invoked operator in the content, resolves its name as an XObject along
    /// parentChain, and records each form once with the chain form-first, parents after. It then
    /// recurses into that form.
    /// </summary>
    private void ExpandChain(IndirectObject source, List<IndirectObject> parentChain, Dictionary<Int32, List<IndirectObject>> output)
    {
      Page readonlyPage = source as Page;
      Byte[] content;
      if (readonlyPage != null)
      {
        content = readonlyPage.GetContentData();
      }
      else
      {
        FormXObject readonlyForm = (FormXObject)source;
        // The first call with a null buffer returns the size; the second fills the array.
        content = new Byte[readonlyForm.CopyDecompressedData(null, 0, Int32.MaxValue)];
        readonlyForm.CopyDecompressedData(content, 0, Int32.MaxValue);
      }
      ArrayAtom ops = ArrayAtom.FromContentStream(content);
      foreach (Tuple<String, Int32> xoSetter in OpAtom.Find(ops, new String[] { Str.u754 }))
      {
        NameAtom name = OpAtom.GetParameter(ops, xoSetter.Item2) as NameAtom;
        if (name != null)
        {
          AtomAndObject res = _resorcerer.GetResource(parentChain, ResourceType.XObject, name.Text);
          FormXObject xo = res == null ? null : res.Object as FormXObject;
          // The ContainsKey check stops recursion when forms invoke each other, and keeps the
          // first chain found for a form.
          if (xo != null && !output.ContainsKey(xo.ID))
          {
            List<IndirectObject> chainChain = new List<IndirectObject>(parentChain.Count + 1);
            chainChain.Add(xo);
            chainChain.AddRange(parentChain);
            output[xo.ID] = chainChain;
            ExpandChain(xo, chainChain, output);
          }
        }
      }
    }

    /// <summary>
    /// Loads the page's SVG into an XmlDocument and walks every node under the text root
    /// depth-first without recursion. Each element with the matched name becomes a FontText built
    /// from its attributes and text. A missing root gives an empty list.
    /// </summary>
    private List<FontText> ParsePageXml(Doc doc, PageContents.PageXmlData xmlInfo)
    {
      List<FontText> result = new List<FontText>();

      XmlDocument xml;
      using (IO.TextReader svgTextReader = xmlInfo.Svg.NewTextReader())
      { 
        xml = new XmlDocument();
        xml.Load(svgTextReader);
      }
      XmlNode textRoot = xml[Str.u121];
      XmlNode node = textRoot == null ? null : textRoot.FirstChild;
      while (node != null && node != textRoot)
      {
        if (node.Name == Str.u9B)
        {
          FontText info = new FontText();
          TryParse(node.Attributes[Str.u20], out info.StartPos);
          // A missing or unparsable position becomes -1, which ParseTextReplacement rejects.
          if (!TryParse(node.Attributes[Str.u3C], out info.Pos))
          {
            info.Pos = -1;
          }
          TryParse(node.Attributes[Str.u1D], out info.Length);
          // A font is resolved only when there is a stream id, because that id is the form in
          // which the name is looked up.
          if (info.StartPos != 0 && TryParse(node.Attributes[Str.u95], out String text))
          {
            info.FontId = FindResInChain(doc, xmlInfo.PageId, info.StartPos, text);
          }
          TryParse(node.Attributes[Str.u11], out info.Tokens);
          // With children, each child's InnerText becomes one text part; nested matching elements
          // are still visited and recorded by the walk.
          if (node.ChildNodes.Count == 0)
          {
            info.Text = new String[] { node.InnerText };
          }
          else
          {
            info.Text = new String[node.ChildNodes.Count];
            for (Int32 i = 0; i < info.Text.Length; i++)
            {
              info.Text[i] = node.ChildNodes[i].InnerText;
            }
          }
          result.Add(info);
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
          // Climbs until an ancestor has a next sibling or the root is reached; reaching the root
          // ends the loop.
          do
          {
            node = node.ParentNode;
          }
          while (node != textRoot && node.NextSibling == null);

          if (node != textRoot)
          {
            node = node.NextSibling;
          }
        }
      }
      return result;
    }

    /// <summary>
    /// Parses with invariant culture and integer style; a missing attribute gives 0 and false.
    /// </summary>
    private static Boolean TryParse(XmlAttribute attribute, out Int32 result)
    {
      if (attribute == null)
      {
        result = 0;
        return false;
      }
      return Int32.TryParse(attribute.Value, NumberStyles.Integer, NumberFormatInfo.InvariantInfo, out result);
    }

    /// <summary>
    /// A missing attribute gives an empty string and false; any present value returns true.
    /// </summary>
    private static Boolean TryParse(XmlAttribute attribute, out String result)
    {
      if (attribute == null)
      {
        result = String.Empty;
        return false;
      }
      result = attribute.Value;
      return true;
    }

    /// <summary>
    /// Cache key for FindResInChain: page id, form id and resource name.
    /// </summary>
    [StructLayout(LayoutKind.Auto)]
    private struct PageLinkHash
    {
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public Int32 Page;
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public Int32 Form;
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public String Name;

      public PageLinkHash(Int32 page, Int32 form, String name)
      {
        Page = page;
        Form = form;
        Name = name;
      }
    }

    /// <summary>
    /// One splice into a content stream: stream id, byte position and length, the page, the closing
    /// token, the text parts, the gaps and the font whose language encodes them.
    /// </summary>
    private sealed class TextReplacement : IEquatable<TextReplacement>
    {
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public Int32 StartPos;
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public Int32 Pos;
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public Int32 Length;
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public Int32 Page;
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public String PostToken;
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public String[] Text;
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public String[] Gaps;
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public Int32 LanguageFontId;

      public TextReplacement(Int32 startPos, Int32 endPos, Int32 textLength)
      {
        StartPos = startPos;
        Pos = endPos;
        Length = textLength;
      }

      /// <summary>
      /// Identity covers only StartPos, Pos and Length; Dictionary uses this IEquatable
      /// implementation by default, which drives the dedupe.
      /// </summary>
      public bool Equals(TextReplacement other)
      {
        if (other == null)
        {
          return false;
        }
        return other.StartPos == StartPos && other.Pos == Pos && other.Length == Length;
      }

      /// <summary>
      /// Combines the same three fields as Equals, so equal runs hash alike.
      /// </summary>
      public override int GetHashCode()
      {
        return ((391 + StartPos.GetHashCode()) * 23 + Pos.GetHashCode()) * 23 + Length.GetHashCode();
      }
    }

    /// <summary>
    /// One text run from the page XML: stream id, byte position and length, resolved font id, token
    /// text and text parts.
    /// </summary>
    private sealed class FontText
    {
      public Int32 StartPos;
      public Int32 Pos;
      public Int32 Length;
      public Int32 FontId;
      public String Tokens;
      public String[] Text;

      public FontText()
      {
      }
    }

    /// <summary>
    /// A font chosen for unembedding, with the substitute name found for it and any double-byte
    /// languages IdentifyLanguage should try after Latin.
    /// </summary>
    internal sealed class FontCandidate
    {
      public FontObject Font;
      public String SubstituteName;
      public IList<LanguageType> DoubleByteLanguages;

      public FontCandidate()
      {
      }
    }
  }
}
