/*
 * Replaces embedded composite fonts with unembedded substitutes and rewrites the page text drawn
 * with them so the new fonts can show it. Unembed runs fixed steps in order: optionally repair
 * qualifying fonts, pick candidate fonts, read text runs from each page's XML, gather every
 * character each candidate draws, and find a language encoding that covers them all. It then
 * queues content-stream edits, rebuilds the font dictionaries and splices re-encoded text into the
 * streams. The steps share dictionaries keyed by font, page and stream ID, which Unembed recreates
 * on every call. A finally step writes saved values back for repaired fonts that never got a
 * language.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Xml;
using WebAlvetor.ABCpdf11;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf11.Operations;

/// <summary>
/// Built once per run from the owning operation, its font array and a page map. Unembed may replace
/// entries in the font array and sets a page's map entry to true whenever that page's content
/// changes.
/// </summary>
internal sealed class UnembedComplexFonts
{
	/// <summary>
	/// A font picked for unembedding. SubstituteName comes from FindSubstituteFont, which is also
	/// handed this object and may fill DoubleByteLanguages. IdentifyLanguage uses that list to
	/// choose which CJK encodings to try after Latin.
	/// </summary>
	internal sealed class FontCandidate
	{
		public FontObject Font;

		public string SubstituteName;

		public IList<LanguageType> DoubleByteLanguages;
	}

	/// <summary>
	/// One pending edit to a decompressed content stream. The bytes from Offset to Offset+Length
	/// are replaced by the re-encoded Texts, with Adjustments placed between them and Operator at
	/// the end. Equality uses only stream, offset and length, so a span reached twice is queued
	/// once.
	/// </summary>
	private sealed class TextReplacement : IEquatable<TextReplacement>
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		public int StreamId;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		public int Offset;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		public int Length;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		public int PageId;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		public string Operator;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		public string[] Texts;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		public string[] Adjustments;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		public int FontId;

		public TextReplacement(int streamId, int offset, int length)
		{
			StreamId = streamId;
			Offset = offset;
			Length = length;
		}

		public bool Equals(TextReplacement other)
		{
			if (other == null)
			{
				return false;
			}
			return other.StreamId == StreamId && other.Offset == Offset && other.Length == Length;
		}

		public override int GetHashCode()
		{
			// Hashes the same three fields that Equals compares, which the seenReplacements
			// dictionary needs to find duplicates.
			return ((391 + StreamId.GetHashCode()) * 23 + Offset.GetHashCode()) * 23 + Length.GetHashCode();
		}
	}

	/// <summary>
	/// Cache key for GetFontId. It uses default struct equality, so all three fields must match for
	/// a cache hit.
	/// </summary>
	[StructLayout(LayoutKind.Auto)]
	private struct FontKey
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		public int PageId;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		public int ObjectId;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		public string FontName;

		public FontKey(int pageId, int objectId, string fontName)
		{
			PageId = pageId;
			ObjectId = objectId;
			FontName = fontName;
		}
	}

	/// <summary>
	/// One text element read from the page XML. Offset is -1 when its attribute is missing or
	/// unparsable. FontId stays 0 when the element has no stream ID or font name. Texts holds one
	/// string per child node, or else the element's own inner text.
	/// </summary>
	private sealed class TextRun
	{
		public int StreamId;

		public int Offset;

		public int Length;

		public int FontId;

		public string Source;

		public string[] Texts;
	}

	private ReduceSizeOperation operation;

	/// <summary>
	/// FixCorruptFonts may swap entries here for transcoded fonts, so later steps see the
	/// replacements.
	/// </summary>
	private FontObject[] fonts;

	/// <summary>
	/// Owned by the caller; PerformTextReplacements sets the entry for each page whose stream it
	/// rewrites to true.
	/// </summary>
	private IDictionary<int, bool> invalidPages;

	/// <summary>
	/// Values saved by FixCorruptFonts before it rewrites a font. Whatever is left after the run is
	/// written back by RestoreUnfixableFonts.
	/// </summary>
	private IDictionary<int, string> originalFontValues;

	private IDictionary<int, FontCandidate> candidates;

	/// <summary>
	/// Sorted by page ID, so the later passes visit pages in ascending order.
	/// </summary>
	private IDictionary<int, List<TextRun>> pageTextRuns;

	/// <summary>
	/// Also stores zero results, so a font name that cannot be resolved is not looked up again.
	/// </summary>
	private Dictionary<FontKey, int> fontIdCache;

	/// <summary>
	/// Unicode code points drawn by each candidate font. Surrogate pairs are combined into one
	/// value.
	/// </summary>
	private IDictionary<int, SortedSet<int>> fontCharacters;

	private IDictionary<int, LanguageType> fontLanguages;

	/// <summary>
	/// Unicode-to-code map of the language chosen for each font. EncodeText uses it only for Latin
	/// fonts.
	/// </summary>
	private IDictionary<int, IDictionary<int, char>> fontEncodings;

	/// <summary>
	/// Keyed by stream ID in ascending order. Each list keeps the order in which its runs were read
	/// from the XML.
	/// </summary>
	private IDictionary<int, List<TextReplacement>> streamReplacements;

	/// <summary>
	/// Spans already queued, checked by CreateReplacement to drop repeats across pages.
	/// </summary>
	private Dictionary<TextReplacement, bool> seenReplacements;

	public UnembedComplexFonts(ReduceSizeOperation op, FontObject[] fonts, IDictionary<int, bool> invalidPages)
	{
		operation = op;
		this.fonts = fonts;
		this.invalidPages = invalidPages;
	}

	/// <summary>
	/// Each step runs only if the one before found work. Fonts and streams change only when at
	/// least one font gets a language.
	/// </summary>
	public void Unembed()
	{
		originalFontValues = new SortedDictionary<int, string>();
		candidates = new SortedDictionary<int, FontCandidate>();
		pageTextRuns = new SortedDictionary<int, List<TextRun>>();
		fontIdCache = new Dictionary<FontKey, int>();
		fontCharacters = new SortedDictionary<int, SortedSet<int>>();
		fontLanguages = new SortedDictionary<int, LanguageType>();
		fontEncodings = new SortedDictionary<int, IDictionary<int, char>>();
		streamReplacements = new SortedDictionary<int, List<TextReplacement>>();
		seenReplacements = new Dictionary<TextReplacement, bool>();
		if (operation.UnembedCorruptFonts)
		{
			FixCorruptFonts();
		}
		try
		{
			if (SelectCandidates() > 0)
			{
				LoadPages();
				LoadFontText();
				if (IdentifyLanguage() != 0)
				{
					GetTextReplacements();
					UpdateFonts();
					PerformTextReplacements();
				}
			}
		}
		finally
		{
			// Runs even when a step throws, so repaired fonts left without a language get their
			// saved values back.
			RestoreUnfixableFonts();
		}
	}

	/// <summary>
	/// Rewrites each font whose info matches one given value and has no value for another key, and
	/// which has an embedded reference, an EmbeddedFont and a first-to-last code range within
	/// 0..255. The original value is saved, a widths string is built from the first code and one
	/// width per code, and entries are cleared or moved into a new object. The font is then
	/// transcoded and put back into the array. For example, first code 32 and last code 34 give
	/// three widths.
	/// </summary>
	public void FixCorruptFonts()
	{
		StreamObject emptyStream = null;
		for (int i = 0; i < fonts.Length; i++)
		{
			Doc doc = operation.PageContents.Doc;
			FontObject font = fonts[i];
			// Skips the font unless this info value equals the expected one.
			if (!(doc.GetInfo(font.ID, am.bkh(-420761197)) != am.bkh(-420753782)))
			{
				if (!string.IsNullOrEmpty(doc.GetInfo(font.ID, am.bkh(-420761590))))
				{
					continue;
				}
				int embeddedId = doc.GetInfoInt(font.ID, am.bkh(-420753787));
				if (embeddedId == 0 || font.EmbeddedFont == null)
				{
					continue;
				}
				int firstChar = doc.GetInfoInt(font.ID, am.bkh(-420753682));
				if (firstChar <= 255)
				{
					int lastChar = doc.GetInfoInt(font.ID, am.bkh(-420753712));
					// Skips fonts whose last code is below the first or above 255, or that have an
					// empty value for the checked entry.
					if (lastChar < firstChar || lastChar > 255 || !(doc.GetInfo(font.ID, am.bkh(-420753723)) != string.Empty))
					{
						continue;
					}
					// Saved before any change, so RestoreUnfixableFonts can write it back if this
					// font is never given a language.
					originalFontValues[font.ID] = doc.GetInfo(font.ID, am.bkh(-420760927));
					string encoding = doc.GetInfo(font.ID, am.bkh(-420753873));
					string baseFont = font.BaseFont;
					int[] widths = new int[lastChar - firstChar + 1];
					StringBuilder widthsText = new StringBuilder(am.bkh(-420771717) + firstChar.ToString() + am.bkh(-420771717));
					for (int j = 0; j < widths.Length; j++)
					{
						int width = doc.GetInfoInt(font.ID, am.bkh(-420753913) + j.ToString() + am.bkh(-420760355));
						widthsText.Append(width.ToString());
						widthsText.Append(' ');
					}
					widthsText.Append(am.bkh(-420753802));
					doc.SetInfo(font.ID, am.bkh(-420758924), am.bkh(-420753809));
					doc.SetInfo(font.ID, am.bkh(-420753837), am.bkh(-420753852));
					doc.SetInfo(font.ID, am.bkh(-420751291), widthsText.ToString());
					if (!string.IsNullOrEmpty(encoding))
					{
						doc.SetInfo(font.ID, am.bkh(-420753531), encoding.ToString());
					}
					doc.SetInfo(font.ID, am.bkh(-420753421), string.Empty);
					doc.SetInfo(font.ID, am.bkh(-420753436), string.Empty);
					doc.SetInfo(font.ID, am.bkh(-420753464), string.Empty);
					string descendantText = doc.GetInfo(font.ID, am.bkh(-420760927));
					// The old value under this key becomes a new object, which is then linked from
					// the font below.
					int descendantId = doc.AddObject(descendantText);
					doc.SetInfo(font.ID, am.bkh(-420760927), am.bkh(-420753602));
					doc.SetInfo(font.ID, am.bkh(-420761520), baseFont);
					doc.SetInfo(font.ID, am.bkh(-420753787), embeddedId);
					doc.SetInfo(font.ID, am.bkh(-420753544), descendantId);
					FontObject transcoded = font.Transcode() as FontObject;
					fonts[i] = transcoded;
				}
			}
		}
		// Second pass: every font whose item resolves to a name with the given prefix is pointed
		// at one shared stream. That stream is created and flate-compressed on first use only.
		emptyStream = null;
		for (int k = 0; k < fonts.Length; k++)
		{
			FontObject font = fonts[k];
			string name = Atom.GetName(font.Resolve(Atom.GetItem(font.Atom, am.bkh(-420757587))));
			if (name == null || !name.StartsWith(am.bkh(-420753574)))
			{
				continue;
			}
			if (emptyStream == null)
			{
				emptyStream = new StreamObject(operation.PageContents.Doc.ObjectSoup);
				emptyStream.SetText(am.bkh(-420753579));
				emptyStream.CompressFlate();
			}
			Atom.SetItem(font.Atom, am.bkh(-420757587), new RefAtom(emptyStream));
		}
	}

	/// <summary>
	/// Keeps composite fonts that have a nonzero value under the key UpdateFonts later reads as the
	/// descendant ID. Identity fonts also need a nonzero embedded ID, and other fonts need an
	/// EmbeddedFont. Handlers of the processing event can cancel a font. The processed event fires
	/// with the handler's Tag even when no substitute is found. Returns the number of candidates.
	/// </summary>
	public int SelectCandidates()
	{
		foreach (FontObject font in fonts)
		{
			if (!font.IsComposite || operation.PageContents.Doc.GetInfoInt(font.ID, am.bkh(-420757109)) == 0)
			{
				continue;
			}
			bool isIdentity = font.IsIdentity;
			int embeddedId = operation.PageContents.Doc.GetInfoInt(font.ID, am.bkh(-420753787));
			if (isIdentity && embeddedId == 0)
			{
				continue;
			}
			if (!isIdentity && font.EmbeddedFont == null)
			{
				continue;
			}
			ProcessingObjectEventArgs processingArgs = new ProcessingObjectEventArgs(font, new ProcessingInfo(ProcessingSourceType.Font));
			operation.OnProcessingObject(processingArgs);
			if (processingArgs.Cancel)
			{
				continue;
			}
			FontCandidate candidate = new FontCandidate();
			// A null name means no substitute, so the font is left alone. A font ID that appears
			// twice in the array makes Add throw.
			string substituteName = ReduceSizeInternal.FindSubstituteFont(font.BaseFont, operation.UnembedUnusualFonts, candidate);
			if (substituteName != null)
			{
				candidate.Font = font;
				candidate.SubstituteName = substituteName;
				candidates.Add(font.ID, candidate);
			}
			ProcessedObjectEventArgs processedArgs = new ProcessedObjectEventArgs(font, processed: true);
			processedArgs.Tag = processingArgs.Tag;
			operation.OnProcessedObject(processedArgs);
		}
		return candidates.Count;
	}

	public void LoadPages()
	{
		Doc doc = operation.PageContents.Doc;
		foreach (KeyValuePair<int, PageContents.PageXmlData> page in operation.PageContents.PageXml)
		{
			// One run list per page, stored even when the list is empty.
			List<TextRun> runs = this.ReadTextRuns(doc, page.Value);
			pageTextRuns.Add(page.Key, runs);
		}
	}

	/// <summary>
	/// Collects, per candidate font, every distinct code point in its runs. Runs whose font is not
	/// a candidate are ignored, so fontCharacters only ever holds candidate IDs.
	/// </summary>
	public void LoadFontText()
	{
		Doc doc = operation.PageContents.Doc;
		foreach (KeyValuePair<int, List<TextRun>> page in pageTextRuns)
		{
			doc.PageNumber = page.Key;
			_ = doc.Page;
			foreach (TextRun run in page.Value)
			{
				if (!candidates.ContainsKey(run.FontId))
				{
					continue;
				}
				if (!fontCharacters.TryGetValue(run.FontId, out var characters))
				{
					characters = new SortedSet<int>();
					fontCharacters.Add(run.FontId, characters);
				}
				for (int i = 0; i < run.Texts.Length; i++)
				{
					string text = run.Texts[i];
					int j = 0;
					while (j < text.Length)
					{
						// A valid pair such as U+1F600, stored as D83D DE00, becomes the single
						// value 0x1F600. A lone surrogate is added as its own 16-bit value.
						bool isPair = j + 1 < text.Length && char.IsSurrogatePair(text, j);
						int character = (isPair ? char.ConvertToUtf32(text, j) : text[j]);
						characters.Add(character);
						j += (isPair ? 2 : 1);
					}
				}
			}
		}
	}

	/// <summary>
	/// For each font, tries languages in order; the first whose Unicode-to-code map holds every
	/// character wins. At first only Latin is tried (count 1). If Latin fails, the candidate's
	/// DoubleByteLanguages found later in the array move to position 1 onward in list order, and
	/// count grows. For example, [Korean, Japanese] gives [Latin, Korean, Japanese, ChineseS,
	/// ChineseT] with count 3, so ChineseS and ChineseT are never tried. Returns the number of
	/// fonts given a language.
	/// </summary>
	public int IdentifyLanguage()
	{
		foreach (KeyValuePair<int, SortedSet<int>> fontChars in fontCharacters)
		{
			LanguageType[] languages;
			int count;
			FontCandidate candidate;
			int index;
			languages = new LanguageType[5]
			{
				LanguageType.Latin,
				LanguageType.Japanese,
				LanguageType.ChineseS,
				LanguageType.ChineseT,
				LanguageType.Korean
			};
			count = 1;
			candidate = candidates[fontChars.Key];
			for (int i = 0; i < count; i++)
			{
				LanguageType language = languages[i];
				bool isVertical = candidate.Font.IsVertical;
				bool latinVertical = language == LanguageType.Latin && isVertical;
				// Latin is never accepted for a vertical font: no map is loaded and supported
				// starts false.
				IDictionary<int, char> encoding = latinVertical ? null : ObjectUtils.GetUcs4Encoding(language.ToString(), isVertical);
				bool supported = !latinVertical;
				foreach (int character in fontChars.Value)
				{
					if (encoding == null || !encoding.ContainsKey(character))
					{
						supported = false;
						break;
					}
				}
				if (supported)
				{
					fontLanguages[fontChars.Key] = language;
					fontEncodings[fontChars.Key] = encoding;
					break;
				}
				// The list is merged in only once, after Latin fails on the first pass.
				if (i == 0 && candidate.DoubleByteLanguages != null)
				{
					for (int j = 0; j < candidate.DoubleByteLanguages.Count; j++)
					{
						language = candidate.DoubleByteLanguages[j];
						index = Array.IndexOf(languages, language, count);
						if (index >= 0)
						{
							if (index > count)
							{
								// Shifts the entries from count to index-1 right by one so the
								// found language can take position count without losing any entry.
								Array.Copy(languages, count, languages, count + 1, index - count);
								languages[count] = language;
							}
							if (++count >= languages.Length)
							{
								break;
							}
						}
					}
				}
			}
		}
		return fontLanguages.Count;
	}

	/// <summary>
	/// Code-to-Unicode map for a language; Unicode has no such table, so it throws.
	/// </summary>
	private static IDictionary<char, int> GetCodeToUnicode(LanguageType language, bool isVertical)
	{
		if (language == LanguageType.Unicode)
		{
			throw PDFException.Create(am.bkh(-420760865));
		}
		return ObjectUtils.GetToUcs4Encoding(language.ToString(), isVertical);
	}

	/// <summary>
	/// Reverse of GetCodeToUnicode, with the same refusal for Unicode.
	/// </summary>
	private static IDictionary<int, char> GetUnicodeToCode(LanguageType language, bool isVertical)
	{
		if (language == LanguageType.Unicode)
		{
			throw PDFException.Create(am.bkh(-420760865));
		}
		return ObjectUtils.GetUcs4Encoding(language.ToString(), isVertical);
	}

	/// <summary>
	/// Turns each run whose font got a language into a replacement and groups the results by
	/// stream. Pages and runs are visited in order, so each stream's list follows the XML order.
	/// </summary>
	public void GetTextReplacements()
	{
		Doc doc = operation.PageContents.Doc;
		foreach (KeyValuePair<int, List<TextRun>> page in pageTextRuns)
		{
			doc.PageNumber = page.Key;
			_ = doc.Page;
			foreach (TextRun run in page.Value)
			{
				if (!fontLanguages.ContainsKey(run.FontId))
				{
					continue;
				}
				TextReplacement replacement = this.CreateReplacement(run, page.Key);
				if (replacement != null)
				{
					if (!streamReplacements.TryGetValue(replacement.StreamId, out var replacements))
					{
						replacements = new List<TextReplacement>();
						streamReplacements[replacement.StreamId] = replacements;
					}
					replacements.Add(replacement);
				}
			}
		}
	}

	/// <summary>
	/// Returns null for runs with no stream, negative offset, empty span, an already seen span, or
	/// no source. The span is marked seen before the source check, so a later run with that span is
	/// also dropped. For several texts, the source is parsed as an array and the numbers between
	/// strings become Adjustments. For example, [(A) -120 (B) 30 20 (C)] gives null, "-120", the
	/// formatted sum 50, and null for the slot after C.
	/// </summary>
	private TextReplacement CreateReplacement(TextRun run, int pageId)
	{
		if (run.StreamId == 0 || run.Offset < 0 || run.Length <= 0)
		{
			return null;
		}
		TextReplacement replacement = new TextReplacement(run.StreamId, run.Offset, run.Length);
		if (seenReplacements.ContainsKey(replacement))
		{
			return null;
		}
		seenReplacements[replacement] = true;
		replacement.PageId = pageId;
		if (run.Source == null)
		{
			return null;
		}
		string[] operators = new string[4]
		{
			am.bkh(-420770573),
			am.bkh(-420754555),
			am.bkh(-420754547),
			am.bkh(-420770584)
		};
		// Picks the first of the four operator strings that ends the source. Operator stays null
		// if none matches.
		foreach (string op in operators)
		{
			if (run.Source.EndsWith(op, StringComparison.InvariantCulture))
			{
				replacement.Operator = op;
				break;
			}
		}
		replacement.Texts = run.Texts;
		if (replacement.Texts.Length <= 1)
		{
			replacement.FontId = run.FontId;
			return replacement;
		}
		// Throws InvalidCastException if the source does not parse to an array.
		ArrayAtom items = (ArrayAtom)Atom.FromString(run.Source);
		int count = items.Count;
		replacement.Adjustments = new string[replacement.Texts.Length + 1];
		int atomIndex = 0;
		for (int i = 0; atomIndex < count && i < replacement.Adjustments.Length; i++)
		{
			double total = 0.0;
			bool combined = false;
			while (atomIndex < count)
			{
				Atom atom = items[atomIndex++];
				// In the last slot, after every text, strings no longer end the group, so all
				// trailing numbers go into it.
				if (i < replacement.Texts.Length && atom is StringAtom)
				{
					break;
				}
				NumAtom numAtom = atom as NumAtom;
				if (numAtom != null)
				{
					total += numAtom.Real;
					if (replacement.Adjustments[i] == null)
					{
						// A lone number keeps its original text; a second number in the same slot
						// only sets combined.
						replacement.Adjustments[i] = numAtom.ToString();
					}
					else
					{
						combined = true;
					}
				}
			}
			// Numbers that sum to zero are dropped, and two or more are replaced by their
			// invariant-culture sum.
			if (total == 0.0)
			{
				replacement.Adjustments[i] = null;
			}
			else if (combined)
			{
				replacement.Adjustments[i] = total.ToString(am.bkh(-420757014), NumberFormatInfo.InvariantInfo);
			}
		}
		replacement.FontId = run.FontId;
		return replacement;
	}

	/// <summary>
	/// For each font with a language, builds a new descendant from the old one's value and links
	/// the font to it. The new descendant gets the substitute name and is unembedded, and the top
	/// font takes its base font. CJK fonts get an encoding name ending in H or V and a CID widths
	/// array with default 1000. Latin fonts become simple fonts with a descriptor, flags and
	/// byte-code widths.
	/// </summary>
	public void UpdateFonts()
	{
		foreach (KeyValuePair<int, LanguageType> fontLanguage in fontLanguages)
		{
			int fontId = fontLanguage.Key;
			LanguageType languageType = fontLanguage.Value;
			FontCandidate fontCandidate = candidates[fontId];
			Doc doc = operation.PageContents.Doc;
			bool isVertical = fontCandidate.Font.IsVertical;
			// Keyed by Unicode character; both width builders look widths up here after mapping
			// codes to Unicode.
			IDictionary<char, int> widths = fontCandidate.Font.Widths;
			// Only Latin needs this, to turn set bits in the font file's glyph set into
			// characters.
			IDictionary<char, char> encodingToChar = ((languageType == LanguageType.Latin) ? fontCandidate.Font.EncodingToChar : null);
			int descendantId = doc.GetInfoInt(fontId, am.bkh(-420757109));
			descendantId = doc.AddObject(doc.GetInfo(descendantId, am.bkh(-420760927)));
			doc.SetInfo(fontId, am.bkh(-420757642), string.Empty);
			doc.SetInfo(fontId, am.bkh(-420753544), descendantId);
			doc.SetInfo(descendantId, am.bkh(-420761520), fontCandidate.SubstituteName);
			FontObject substitute = (FontObject)doc.ObjectSoup[descendantId];
			substitute.UnembedSimpleFontNoChecks();
			int descriptorId = doc.GetInfoInt(descendantId, am.bkh(-420761410));
			doc.SetInfo(fontId, am.bkh(-420757020), string.Empty);
			doc.SetInfo(fontId, am.bkh(-420761520), substitute.BaseFont);
			doc.SetInfo(descendantId, am.bkh(-420757047), string.Empty);
			// Vertical fonts get 'V' appended to their encoding name, others 'H'.
			char direction = (isVertical ? 'V' : 'H');
			switch (languageType)
			{
			case LanguageType.Korean:
				doc.SetInfo(fontId, am.bkh(-420757200), am.bkh(-420757216) + direction);
				doc.SetInfo(descendantId, am.bkh(-420757225), string.Empty);
				doc.SetInfo(descendantId, am.bkh(-420753837), am.bkh(-420757125));
				doc.SetInfo(descendantId, am.bkh(-420756806), string.Empty);
				doc.SetInfo(descendantId, am.bkh(-420751291), MakeCidWidths(languageType, isVertical, widths, 1000, fontCharacters[fontId]));
				doc.GetInfo(fontId, am.bkh(-420760905));
				break;
			case LanguageType.Japanese:
				doc.SetInfo(fontId, am.bkh(-420757200), am.bkh(-420756812) + direction);
				doc.SetInfo(descendantId, am.bkh(-420757225), string.Empty);
				doc.SetInfo(descendantId, am.bkh(-420753837), am.bkh(-420756840));
				doc.SetInfo(descendantId, am.bkh(-420756806), string.Empty);
				doc.SetInfo(descendantId, am.bkh(-420751291), MakeCidWidths(languageType, isVertical, widths, 1000, fontCharacters[fontId]));
				doc.GetInfo(fontId, am.bkh(-420760905));
				break;
			case LanguageType.ChineseS:
				doc.SetInfo(fontId, am.bkh(-420757200), am.bkh(-420756773) + direction);
				doc.SetInfo(descendantId, am.bkh(-420757225), string.Empty);
				doc.SetInfo(descendantId, am.bkh(-420753837), am.bkh(-420756786));
				doc.SetInfo(descendantId, am.bkh(-420756806), string.Empty);
				doc.SetInfo(descendantId, am.bkh(-420751291), MakeCidWidths(languageType, isVertical, widths, 1000, fontCharacters[fontId]));
				doc.GetInfo(fontId, am.bkh(-420760905));
				break;
			case LanguageType.ChineseT:
				doc.SetInfo(fontId, am.bkh(-420757200), am.bkh(-420756982) + direction);
				doc.SetInfo(descendantId, am.bkh(-420757225), string.Empty);
				doc.SetInfo(descendantId, am.bkh(-420753837), am.bkh(-420756866));
				doc.SetInfo(descendantId, am.bkh(-420756806), string.Empty);
				doc.SetInfo(descendantId, am.bkh(-420751291), MakeCidWidths(languageType, isVertical, widths, 1000, fontCharacters[fontId]));
				doc.GetInfo(fontId, am.bkh(-420760905));
				break;
			case LanguageType.Latin:
			{
				doc.SetInfo(fontId, am.bkh(-420757200), am.bkh(-420756549));
				doc.SetInfo(fontId, am.bkh(-420758924), am.bkh(-420756574));
				doc.SetInfo(fontId, am.bkh(-420757642), string.Empty);
				doc.SetInfo(fontId, am.bkh(-420761520), substitute.BaseFont);
				Utilities.TryParseInt32(doc.GetInfo(descriptorId, am.bkh(-420756590)), out var missingWidth);
				int defaultWidth = 1000;
				// When the descendant's default width parses and differs, it replaces the
				// descriptor's missing width and is written back. For example, 0 in the descriptor
				// and 500 in the descendant gives 500.
				if (Utilities.TryParseInt32(doc.GetInfo(descendantId, am.bkh(-420756486)), out defaultWidth) && defaultWidth != missingWidth)
				{
					missingWidth = defaultWidth;
					doc.SetInfo(descriptorId, am.bkh(-420756590), missingWidth);
				}
				// Clears Symbolic and sets Nonsymbolic, keeping all other flag bits.
				FontObject.FontFlags flags = (fontCandidate.Font.Flags & ~FontObject.FontFlags.Symbolic) | FontObject.FontFlags.Nonsymbolic;
				doc.SetInfo(descriptorId, am.bkh(-420774020), (int)flags);
				int fontFileId = doc.GetInfoInt(descriptorId, am.bkh(-420756492));
				StreamObject fontFile = ((fontFileId != 0) ? (doc.ObjectSoup[fontFileId] as StreamObject) : null);
				// Reads the font file without decompressing it. With no file, a zero pointer and
				// size are passed, which skips the glyph scan.
				DecompressedStream rawData = fontFile?.GetStreamRawData(decompress: false);
				string widthsText;
				int firstChar;
				int lastChar;
				try
				{
					widthsText = MakeSimpleWidths(languageType, isVertical, widths, missingWidth, (rawData == null) ? IntPtr.Zero : rawData.Data, (rawData == null) ? 0u : rawData.Size, encodingToChar, out firstChar, out lastChar);
				}
				finally
				{
					((IDisposable)rawData)?.Dispose();
				}
				doc.SetInfo(fontId, am.bkh(-420761212), firstChar);
				doc.SetInfo(fontId, am.bkh(-420761099), lastChar);
				doc.SetInfo(fontId, am.bkh(-420761498), widthsText);
				doc.SetInfo(fontId, am.bkh(-420761410), descriptorId);
				doc.GetInfo(fontId, am.bkh(-420756518));
				break;
			}
			}
		}
	}

	/// <summary>
	/// For each byte code 0..255, uses the width of the code's Unicode character if mapped in the
	/// BMP and known, or else missingWidth. The first and last codes span every width that differs
	/// from missingWidth. If that range is not 0..255 and a glyph bit set is given, it is widened
	/// by the codes of glyphs marked in it. When nothing is found, the fixed fallback string is
	/// returned with both bounds 0.
	/// </summary>
	private static string MakeSimpleWidths(LanguageType language, bool isVertical, IDictionary<char, int> widths, int missingWidth, IntPtr charSet, uint charSetSize, IDictionary<char, char> encodingToChar, out int firstChar, out int lastChar)
	{
		IDictionary<char, int> toUcs4 = GetCodeToUnicode(language, isVertical);
		int[] codeWidths = new int[256];
		for (int j = 0; j <= 255; j++)
		{
			int width = missingWidth;
			if (toUcs4.TryGetValue((char)j, out var unicode) && unicode >= 0 && unicode <= 65535 && !widths.TryGetValue((char)unicode, out width))
			{
				width = missingWidth;
			}
			codeWidths[j] = width;
		}
		firstChar = 255;
		lastChar = 0;
		for (int k = 0; k <= 255; k++)
		{
			if (codeWidths[k] != missingWidth)
			{
				if (k < firstChar)
				{
					firstChar = k;
				}
				lastChar = k;
			}
		}
		// A range already covering 0..255 cannot grow, so the glyph scan is skipped.
		if ((firstChar > 0 || lastChar < 255) && charSetSize > 0)
		{
			IDictionary<int, char> fromUcs4 = GetUnicodeToCode(language, isVertical);
			// At most 8192 bytes are read, which is 65536 glyph bits.
			int byteCount = (int)((charSetSize >= 8192) ? 8192 : charSetSize);
			for (int l = 0; l < byteCount; l++)
			{
				int glyph = l * 8;
				byte bits;
				// Bits are read from the high bit down, so glyph l*8+n matches bit 7-n. The loop
				// stops once the remaining bits are zero.
				for (bits = SafeUtils.Marshal_ReadByte(charSet, l); bits != 0; bits <<= 1)
				{
					if ((bits & 0x80) != 0 && encodingToChar.TryGetValue((char)glyph, out var character) && fromUcs4.TryGetValue(character, out var code))
					{
						if (code < firstChar)
						{
							firstChar = code;
						}
						if (code > lastChar)
						{
							// The upper bound is capped at 255, the last single-byte code.
							lastChar = Math.Min(255, code);
						}
					}
					glyph++;
				}
			}
		}
		if (firstChar > lastChar)
		{
			firstChar = lastChar;
			return am.bkh(-420774039);
		}
		StringBuilder stringBuilder = new StringBuilder(am.bkh(-420771717));
		for (int m = firstChar; m <= lastChar; m++)
		{
			stringBuilder.Append(codeWidths[m].ToString());
			stringBuilder.Append((m < lastChar) ? am.bkh(-420750288) : am.bkh(-420771725));
		}
		return stringBuilder.ToString();
	}

	/// <summary>
	/// Sizes the array to the largest code in the language map. Codes keep defaultWidth unless
	/// their Unicode character is used and has a known width. Runs of adjacent non-default codes
	/// are written as a start code followed by a bracketed width list. For example, codes 10 and 11
	/// at 500 with code 12 default give "10[500 500 " and then the closing text.
	/// </summary>
	private static string MakeCidWidths(LanguageType language, bool isVertical, IDictionary<char, int> widths, int defaultWidth, SortedSet<int> usedCharacters)
	{
		IDictionary<char, int> toUcs4 = GetCodeToUnicode(language, isVertical);
		char maxCode = '\0';
		foreach (KeyValuePair<char, int> item in toUcs4)
		{
			if (item.Key > maxCode)
			{
				maxCode = item.Key;
			}
		}
		int[] codeWidths = new int[maxCode + 1];
		for (int i = 0; i <= maxCode; i++)
		{
			int width = defaultWidth;
			if (toUcs4.TryGetValue((char)i, out var unicode) && unicode >= 0 && unicode <= 65535 && usedCharacters.Contains(unicode) && !widths.TryGetValue((char)unicode, out width))
			{
				width = defaultWidth;
			}
			codeWidths[i] = width;
		}
		// Tracks whether a bracket is open; a default-width code or the end of the codes closes
		// it.
		bool inRange = false;
		StringBuilder stringBuilder = new StringBuilder(am.bkh(-420771717));
		for (int j = 0; j <= maxCode; j++)
		{
			if (codeWidths[j] == defaultWidth)
			{
				if (inRange)
				{
					stringBuilder.Append(am.bkh(-420756532));
					inRange = false;
				}
				continue;
			}
			if (!inRange)
			{
				stringBuilder.Append(j.ToString());
				stringBuilder.Append('[');
				inRange = true;
			}
			stringBuilder.Append(codeWidths[j].ToString());
			stringBuilder.Append(' ');
		}
		stringBuilder.Append(inRange ? am.bkh(-420753802) : am.bkh(-420771725));
		return stringBuilder.ToString();
	}

	/// <summary>
	/// Fonts that got a language keep their new form. Every other font saved by FixCorruptFonts
	/// gets its original value written back.
	/// </summary>
	public void RestoreUnfixableFonts()
	{
		foreach (KeyValuePair<int, LanguageType> item in fontLanguages)
		{
			originalFontValues.Remove(item.Key);
		}
		foreach (KeyValuePair<int, string> item2 in originalFontValues)
		{
			operation.PageContents.Doc.SetInfo(item2.Key, am.bkh(-420760927), item2.Value);
		}
	}

	/// <summary>
	/// For each stream, unless a handler cancels it, copies the bytes before each replacement,
	/// writes the rebuilt text and operator, skips the old span, and copies the tail. The stream is
	/// then recompressed. Each list's offsets must rise and not overlap, because a negative copy
	/// length makes the write throw.
	/// </summary>
	public void PerformTextReplacements()
	{
		foreach (KeyValuePair<int, List<TextReplacement>> entry in streamReplacements)
		{
			int streamId = entry.Key;
			List<TextReplacement> replacements = entry.Value;
			StreamObject streamObject = (StreamObject)operation.PageContents.Doc.ObjectSoup[streamId];
			ProcessingObjectEventArgs processingArgs = new ProcessingObjectEventArgs(streamObject, new ProcessingInfo(ProcessingSourceType.Stream));
			operation.OnProcessingObject(processingArgs);
			if (processingArgs.Cancel)
			{
				continue;
			}
			streamObject.Decompress();
			int position = 0;
			byte[] data = streamObject.GetData();
			MemoryStream memoryStream = new MemoryStream(data.Length * 2);
			try
			{
				foreach (TextReplacement replacement in replacements)
				{
					memoryStream.Write(data, position, replacement.Offset - position);
					position = replacement.Offset + replacement.Length;
					// The array operator needs its text wrapped in brackets, with adjustments
					// placed between the strings.
					bool isArray = replacement.Operator == am.bkh(-420770584);
					StringBuilder stringBuilder = new StringBuilder(isArray ? am.bkh(-420771717) : string.Empty);
					int i;
					for (i = 0; i < replacement.Texts.Length; i++)
					{
						if (replacement.Adjustments != null && i < replacement.Adjustments.Length)
						{
							stringBuilder.Append(replacement.Adjustments[i]);
						}
						EncodeText(replacement.FontId, replacement.Texts[i], stringBuilder);
					}
					if (replacement.Adjustments != null && i < replacement.Adjustments.Length)
					{
						stringBuilder.Append(replacement.Adjustments[i]);
					}
					if (isArray)
					{
						stringBuilder.Append(']');
					}
					stringBuilder.Append(replacement.Operator);
					byte[] bytes = ObjectUtils.ContentStreamToBytes(stringBuilder);
					memoryStream.Write(bytes, 0, bytes.Length);
					invalidPages[replacement.PageId] = true;
				}
				memoryStream.Write(data, position, data.Length - position);
				// Uses the internal buffer with the written length, so the doubled spare capacity
				// is not copied.
				streamObject.SetData(memoryStream.GetBuffer(), 0, (int)memoryStream.Position);
			}
			finally
			{
				((IDisposable)memoryStream)?.Dispose();
			}
			streamObject.CompressFlate();
			ProcessedObjectEventArgs processedArgs = new ProcessedObjectEventArgs(streamObject, processed: true);
			processedArgs.Tag = processingArgs.Tag;
			operation.OnProcessedObject(processedArgs);
		}
	}

	/// <summary>
	/// Latin fonts encode through the chosen map into a literal string; other languages are written
	/// as a hex string and are passed no map.
	/// </summary>
	public void EncodeText(int fontId, string text, StringBuilder sb)
	{
		if (fontLanguages[fontId] == LanguageType.Latin)
		{
			ObjectUtils.EncodeIntoPdfString(text, fontEncodings[fontId], sb);
		}
		else
		{
			ObjectUtils.EncodeIntoPdfHexString(text, null, sb);
		}
	}

	/// <summary>
	/// Looks up a key built around the font name, first on the stream object and then on the page.
	/// Results, zero included, are cached per page, object and name.
	/// </summary>
	private int GetFontId(Doc doc, int pageId, int objectId, string fontName)
	{
		int fontId = 0;
		FontKey key = new FontKey(pageId, objectId, fontName);
		if (fontIdCache.TryGetValue(key, out fontId))
		{
			return fontId;
		}
		fontId = doc.GetInfoInt(objectId, am.bkh(-420756678) + fontName + am.bkh(-420773753));
		if (fontId == 0)
		{
			fontId = doc.GetInfoInt(pageId, am.bkh(-420756678) + fontName + am.bkh(-420773753));
		}
		fontIdCache[key] = fontId;
		return fontId;
	}

	/// <summary>
	/// Parses the page's XML without a resolver, so no external resources are fetched. It walks the
	/// tree in document order without recursion. Each matching element becomes a run, and the walk
	/// still descends into its children.
	/// </summary>
	private List<TextRun> ReadTextRuns(Doc doc, PageContents.PageXmlData pageXml)
	{
		List<TextRun> list = new List<TextRun>();
		XmlDocument xmlDocument;
		using (TextReader textReader = pageXml.Svg.NewTextReader())
		{
			xmlDocument = new XmlDocument();
			xmlDocument.XmlResolver = null;
			xmlDocument.Load(textReader);
		}
		XmlNode root = xmlDocument[am.bkh(-420764762)];
		XmlNode node = root?.FirstChild;
		while (node != null && node != root)
		{
			if (node.Name == am.bkh(-420754309))
			{
				TextRun run = new TextRun();
				TryGetAttribute(node.Attributes[am.bkh(-420764791)], out run.StreamId);
				if (!TryGetAttribute(node.Attributes[am.bkh(-420764676)], out run.Offset))
				{
					run.Offset = -1;
				}
				TryGetAttribute(node.Attributes[am.bkh(-420764697)], out run.Length);
				if (run.StreamId != 0 && TryGetAttribute(node.Attributes[am.bkh(-420754336)], out string fontName))
				{
					run.FontId = this.GetFontId(doc, pageXml.PageId, run.StreamId, fontName);
				}
				TryGetAttribute(node.Attributes[am.bkh(-420764772)], out run.Source);
				if (node.ChildNodes.Count == 0)
				{
					run.Texts = new string[1] { node.InnerText };
				}
				else
				{
					run.Texts = new string[node.ChildNodes.Count];
					for (int i = 0; i < run.Texts.Length; i++)
					{
						run.Texts[i] = node.ChildNodes[i].InnerText;
					}
				}
				list.Add(run);
			}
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
			// Climbs until an ancestor has a next sibling, or the root is reached, which ends the
			// walk.
			do
			{
				node = node.ParentNode;
			}
			while (node != root && node.NextSibling == null);
			if (node != root)
			{
				node = node.NextSibling;
			}
		}
		return list;
	}

	/// <summary>
	/// Missing attributes yield 0 and false; values are parsed as invariant integers.
	/// </summary>
	private static bool TryGetAttribute(XmlAttribute attribute, out int value)
	{
		if (attribute == null)
		{
			value = 0;
			return false;
		}
		return int.TryParse(attribute.Value, NumberStyles.Integer, NumberFormatInfo.InvariantInfo, out value);
	}

	/// <summary>
	/// Missing attributes yield an empty string and false.
	/// </summary>
	private static bool TryGetAttribute(XmlAttribute attribute, out string value)
	{
		if (attribute == null)
		{
			value = string.Empty;
			return false;
		}
		value = attribute.Value;
		return true;
	}
}
