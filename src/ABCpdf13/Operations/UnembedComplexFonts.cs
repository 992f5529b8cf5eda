/*
 * Swaps embedded composite fonts for substitute fonts found by name, then rewrites the text
 * operators that draw with them. Unembed runs the steps in a fixed order. It picks candidate
 * fonts, parses each page's SVG text layout into text records, and collects the code points each
 * font draws. It then finds a language whose encoding covers all of those code points, queues one
 * re-encoded operator per text record, rewrites the font dictionaries, and splices the new
 * operators into their content streams. The steps share state only through the dictionaries that
 * Unembed creates, which are keyed by font ID, page ID or stream ID.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Xml;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf13.Operations
{
	internal sealed class UnembedComplexFonts
	{
		ReduceSizeOperation _op;
		FontObject[] _fonts;
		/// <summary>
		/// Receives true for each page ID whose content had an operator rewritten. It is the
		/// dictionary passed to the constructor as invalidPages, so the caller sees the marks.
		/// </summary>
		IDictionary<int, bool> _usedPages;
		/// <summary>
		/// Font ID mapped to the _OT_fontObject info value that FixCorruptFonts saved before
		/// rewriting that font. RestoreUnfixableFonts writes back each entry whose ID did not get a
		/// language.
		/// </summary>
		IDictionary<int, string> _originalFontNames;
		IDictionary<int, FontCandidate> _fontCandidates;
		IDictionary<int, List<PageRectXObject>> _pageRects;
		/// <summary>
		/// Cache for LoadEnum keyed by page, depth and resource name. Zero results are cached too,
		/// so a failed lookup is not repeated.
		/// </summary>
		Dictionary<PageEnumKey, int> _cachedBoxValues;
		/// <summary>
		/// Distinct code points drawn by each candidate font, filled by LoadFontText. A candidate
		/// gets an entry only if some text record on a loaded page names it.
		/// </summary>
		IDictionary<int, SortedSet<int>> _scalarValues;
		IDictionary<int, LanguageType> _fontLanguages;
		/// <summary>
		/// Unicode-to-code map of the language chosen for each font. IdentifyLanguage fills it and
		/// EncodeText reads it when re-encoding text.
		/// </summary>
		IDictionary<int, IDictionary<int, char>> _fontEncodings;
		/// <summary>
		/// Content stream ID mapped to its queued replacements, in the order pages and then text
		/// records were visited. PerformTextReplacements relies on that order matching byte order.
		/// </summary>
		IDictionary<int, List<BoxQuery>> _textRects;
		Dictionary<BoxQuery, bool> _cachedTextRects;
		List<string> _warnings;

		public UnembedComplexFonts(ReduceSizeOperation op, FontObject[] fonts, IDictionary<int, bool> invalidPages)
		{
			_op = op;
			_fonts = fonts;
			_usedPages = invalidPages;
		}

		public List<string> Warnings
		{
			get { return _warnings; }
			set { _warnings = value; }
		}

		public void Unembed()
		{
			// Each collection is created fresh here, so every run starts from empty state. The
			// public step methods use these fields, which stay null until Unembed has run at least
			// once.
			_originalFontNames = new SortedDictionary<int, string>();
			_fontCandidates = new SortedDictionary<int, FontCandidate>();
			_pageRects = new SortedDictionary<int, List<PageRectXObject>>();
			_cachedBoxValues = new Dictionary<PageEnumKey, int>();
			_scalarValues = new SortedDictionary<int, SortedSet<int>>();
			_fontLanguages = new SortedDictionary<int, LanguageType>();
			_fontEncodings = new SortedDictionary<int, IDictionary<int, char>>();
			_textRects = new SortedDictionary<int, List<BoxQuery>>();
			_cachedTextRects = new Dictionary<BoxQuery, bool>();

			if (_op.UnembedCorruptFonts)
			{
				FixCorruptFonts();
			}

			try
			{
				// Zero candidates or zero fonts with a covering language end the run early. The
				// finally block still restores any fonts that FixCorruptFonts rewrote.
				if (SelectCandidates() <= 0)
					return;
				LoadPages();

				LoadFontText();
				if (IdentifyLanguage() == 0)
					return;

				// GetTextReplacements needs _fontLanguages from IdentifyLanguage. UpdateFonts
				// reads _scalarValues for every font in _fontLanguages, and that holds because
				// each language key was taken from _scalarValues.
				GetTextReplacements();
				UpdateFonts();

				PerformTextReplacements();
			}
			finally
			{
				RestoreUnfixableFonts();
			}
		}

		/// <summary>
		/// Handles two groups of fonts. The first pass rebuilds, as new objects, fonts whose flags
		/// info reads NONE, that have no embed error, a nonzero subtype, an embedded program, a
		/// code range inside 0 to 255 and a descriptor. The second pass points the FontFamily entry
		/// of any font whose family name starts with $IS$ at one shared stream.
		/// </summary>
		public void FixCorruptFonts()
		{
			const string simpleToIsymbolic = "2 0 obj <</CharProcs 1 0 R /Decode [0 1] /Encoding <</Differences []>> /FirstChar 0 /FontBBox [0 0 0 0] /FontMatrix [0 0 0 0 0 0] /LastChar 255 /Type /Font /Subtype /Type3 /Widths []>> endobj 1 0 obj <<>> endobj";
			StreamObject pustFixSimpleToISymbolic = null;

			for (int px = 0; px < _fonts.Length; px++)
			{
				Doc fontDoc = _op.PageContents.Doc;
				FontObject fontObj = _fonts[px];

				if (fontDoc.GetInfo(fontObj.ID, "_OT_fontFlags") == "NONE" &&
					string.IsNullOrEmpty(fontDoc.GetInfo(fontObj.ID, "_OT_fontEmbedError")))
				{
					int subType = fontDoc.GetInfoInt(fontObj.ID, "_OT_fontSubType");
					if (subType != 0 && fontObj.EmbeddedFont != null)
					{
						int firstChar = fontDoc.GetInfoInt(fontObj.ID, "_OT_fontFirstChar");
						if (firstChar <= 255)
						{
							int lastChar = fontDoc.GetInfoInt(fontObj.ID, "_OT_fontLastChar");
							if (lastChar >= firstChar && lastChar <= 255)
							{
								if (fontDoc.GetInfo(fontObj.ID, "_OT_fontDescriptor") != String.Empty)
								{
									// The original value is saved before any info is overwritten.
									// That lets RestoreUnfixableFonts put it back if the font is
									// never given a language.
									_originalFontNames[fontObj.ID] = fontDoc.GetInfo(fontObj.ID, "_OT_fontObject");

									string fontBBox = fontDoc.GetInfo(fontObj.ID, "_OT_fontBBox");
									string baseFont = fontObj.BaseFont;
									// One width per code in the range, read by position from 0
									// upward. For example, firstChar 32 and lastChar 34 give three
									// widths and the string "[32[w0 w1 w2 ]]".
									int[] widths = new int[lastChar - firstChar + 1];
									System.Text.StringBuilder b = new System.Text.StringBuilder("[" + firstChar.ToString() + "[");
									for (int ix = 0; ix < widths.Length; ix++)
									{
										int width = fontDoc.GetInfoInt(fontObj.ID, "_OT_fontCharWidth" + ix.ToString() + ".");
										b.Append(width.ToString());
										b.Append(' ');
									}
									b.Append("]]");

									fontDoc.SetInfo(fontObj.ID, "_OT_fontKind", "fontCharProcs");
									fontDoc.SetInfo(fontObj.ID, "_OT_fontEncodingName", "NENCODING");
									fontDoc.SetInfo(fontObj.ID, "_OT_fontWidths", b.ToString());

									if (!String.IsNullOrEmpty(fontBBox))
										fontDoc.SetInfo(fontObj.ID, "_OT_fontCharBBox", fontBBox.ToString());

									fontDoc.SetInfo(fontObj.ID, "_OT_fontFamily", string.Empty);
									fontDoc.SetInfo(fontObj.ID, "_OT_fontCharset", string.Empty);
									fontDoc.SetInfo(fontObj.ID, "_OT_fontEncoding", string.Empty);

									// save font program
									string fontFile2 = fontDoc.GetInfo(fontObj.ID, "_OT_fontObject");
									// The font program text is copied into a new object. Its ID
									// becomes _OT_fontFileID, while _OT_fontObject is then set to
									// the fontfile2 marker.
									int fontFileId = fontDoc.AddObject(fontFile2);

									fontDoc.SetInfo(fontObj.ID, "_OT_fontObject", "fontfile2");
									fontDoc.SetInfo(fontObj.ID, "_OT_fontReadableName", baseFont);
									fontDoc.SetInfo(fontObj.ID, "_OT_fontSubType", subType);
									fontDoc.SetInfo(fontObj.ID, "_OT_fontFileID", fontFileId);

									// The transcoded object replaces the array entry, so
									// SelectCandidates and the later steps see the replacement
									// rather than the original.
									FontObject replacementFont = fontObj.Transcode() as FontObject;
									_fonts[px] = replacementFont;
								}
							}
						}
					}
				}
			}

			pustFixSimpleToISymbolic = null;
			for (int px = 0; px < _fonts.Length; px++)
			{
				FontObject font = _fonts[px];
				string family = Atoms.Atom.GetName(font.Resolve(Atoms.Atom.GetItem(font.Atom, "FontFamily")));

				if (family != null && family.StartsWith("$IS$"))
				{
					// The stream is built and Flate-compressed only on the first match. Every
					// later $IS$ font then refers to that same object.
					if (pustFixSimpleToISymbolic == null)
					{
						pustFixSimpleToISymbolic = new StreamObject(_op.PageContents.Doc.ObjectSoup);
						pustFixSimpleToISymbolic.SetText(simpleToIsymbolic);
						pustFixSimpleToISymbolic.CompressFlate();
					}
					Atoms.Atom.SetItem(font.Atom, "FontFamily", new RefAtom(pustFixSimpleToISymbolic));
				}
			}
		}

		/// <summary>
		/// Returns the number of fonts kept. To be kept, a font must be composite, have a
		/// descriptor ref, and have either a nonzero subtype (identity fonts) or an embedded
		/// program (other fonts). It must also survive the processing event and get a substitute
		/// name from FindSubstituteFont.
		/// </summary>
		public int SelectCandidates()
		{
			foreach (FontObject font in _fonts)
			{
				if (!font.IsComposite)
					continue;
				if (_op.PageContents.Doc.GetInfoInt(font.ID, "_OT_fontDescRef") == 0)
					continue;

				bool isIdentity = font.IsIdentity;
				if (isIdentity && _op.PageContents.Doc.GetInfoInt(font.ID, "_OT_fontSubType") == 0)
					continue;

				if (!isIdentity && font.EmbeddedFont == null)
					continue;

				ProcessingObjectEventArgs eventArgs = new ProcessingObjectEventArgs(font, new ProcessingInfo(ProcessingSourceType.Font));
				_op.OnProcessingObject(eventArgs);

				if (eventArgs.Cancel)
					continue;

				FontCandidate fontCandidate = new FontCandidate();
				// FindSubstituteFont receives the candidate object and may fill fields such as
				// DoubleByteLanguages. The candidate is stored only when a name comes back.
				string usableName = ReduceSizeInternal.FindSubstituteFont(font.BaseFont, _op.UnembedUnusualFonts, fontCandidate);
				if (usableName != null)
				{
					fontCandidate.Font = font;
					fontCandidate.SubstituteName = usableName;
					// Add throws if the same font ID is seen twice in _fonts.
					_fontCandidates.Add(font.ID, fontCandidate);
				}

				// The processed event fires for every font that was not cancelled, whether or not
				// a substitute was found. A cancelled font gets no processed event.
				ProcessedObjectEventArgs e = new ProcessedObjectEventArgs(font, true);
				e.Tag = eventArgs.Tag;
				_op.OnProcessedObject(e);
			}

			return _fontCandidates.Count;
		}

		public void LoadPages()
		{
			Doc doc = _op.PageContents.Doc;

			foreach (KeyValuePair<int, PageContents.PageXmlData> page in _op.PageContents.PageXml)
			{
				List<PageRectXObject> validationResult = LoadPage(doc, page.Value);
				_pageRects.Add(page.Key, validationResult);
			}
		}

		public void LoadFontText()
		{
			Doc doc = _op.PageContents.Doc;

			foreach (KeyValuePair<int, List<PageRectXObject>> page in _pageRects)
			{
				int pageId = page.Key;
				doc.PageNumber = pageId;
				// The Page getter is read right after PageNumber changes, and its value is
				// discarded.
				_ = doc.Page;

				foreach (PageRectXObject textRect in page.Value)
				{
					if (!_fontCandidates.ContainsKey(textRect.FontId))
						continue;

					SortedSet<int> set;
					if (!_scalarValues.TryGetValue(textRect.FontId, out set))
					{
						set = new SortedSet<int>();
						_scalarValues.Add(textRect.FontId, set);
					}

					for (int ix = 0; ix < textRect.Text.Length; ix++)
					{
						string originalText = textRect.Text[ix];

						for (int cx = 0; cx < originalText.Length; cx++)
						{
							// A surrogate pair counts as one code point. For example, "A" followed
							// by an emoji adds 0x41 and 0x1F600, and cx then skips the low
							// surrogate.
							bool isSurrogatePair = cx + 1 < originalText.Length && char.IsSurrogatePair(originalText, cx);
							int codePoint = isSurrogatePair ? char.ConvertToUtf32(originalText, cx) : originalText[cx];
							set.Add(codePoint);
							cx += isSurrogatePair ? 1 : 0;
						}
					}
				}
			}
		}

		/// <summary>
		/// Tries languages in array order and stops at the first one whose encoding contains every
		/// code point the font draws. Returns how many fonts got a language.
		/// </summary>
		public int IdentifyLanguage()
		{
			foreach (KeyValuePair<int, SortedSet<int>> pair in _scalarValues)
			{
				// The array is created for each font because it is reordered in place below.
				LanguageType[] languageTypes = new LanguageType[] { LanguageType.Latin, LanguageType.Japanese, LanguageType.ChineseS, LanguageType.ChineseT, LanguageType.Korean };
				// At first only Latin is tried. The count grows only when the Latin attempt fails
				// and the candidate lists double-byte languages.
				int languageTypeCount = 1;

				FontCandidate fontCandidate = _fontCandidates[pair.Key];
				for (int ix = 0; ix < languageTypeCount; ix++)
				{
					LanguageType languageType = languageTypes[ix];

					// Shortcut : We can't subset single-byte fonts vertically
					bool isVertical = fontCandidate.Font.IsVertical;
					bool ok = true;
					// A vertical font is refused for Latin without looking at its code points.
					if (languageType == LanguageType.Latin & isVertical)
					{
						ok = false;
					}

					IDictionary<int, char> unicodeToGlyph = ok ? ObjectUtils.GetUcs4Encoding(languageType.ToString(), isVertical) : null;
					foreach (int codePoint in pair.Value)
					{
						// A font whose code point set is empty passes this check, so a horizontal
						// font with only empty text is accepted as Latin.
						if (!ok || !unicodeToGlyph.ContainsKey(codePoint))
						{
							ok = false;
							break;
						}
					}

					if (ok)
					{
						_fontLanguages[pair.Key] = languageType;
						_fontEncodings[pair.Key] = unicodeToGlyph;
						break;
					}
					else
					{
						// Check double byte code pages.
						if (ix == 0 && fontCandidate.DoubleByteLanguages != null)
						{
							for (int px = 0; px < fontCandidate.DoubleByteLanguages.Count; px++)
							{
								LanguageType altLanguageType = fontCandidate.DoubleByteLanguages[px];
								// The search starts at languageTypeCount, so languages already
								// promoted, repeated ones, and ones not in the array are skipped.
								// For example, with [Korean] listed, Korean is found at 4, items 1
								// to 3 shift right, and the order becomes Latin, Korean, Japanese,
								// ChineseS, ChineseT with a count of 2.
								int existingPos = Array.IndexOf(languageTypes, altLanguageType, languageTypeCount);
								if (existingPos < 0)
								{
									continue;
								}
								if (existingPos > languageTypeCount)
								{
									Array.Copy(languageTypes, languageTypeCount, languageTypes, languageTypeCount + 1, existingPos - languageTypeCount);
									languageTypes[languageTypeCount] = altLanguageType;
								}
								// The count is capped at the array length, so the outer loop never
								// reads past the five entries.
								if (++languageTypeCount >= languageTypes.Length)
								{
									break;
								}
							}
						}

						continue;
					}
				}
			}

			return _fontLanguages.Count;
		}

		/// <summary>
		/// Both helpers refuse Unicode. This one maps a code to its Unicode value, and the next
		/// maps the other way, from Unicode value to code.
		/// </summary>
		static IDictionary<char, int> GetUnicodeToSeriesEncoding(LanguageType lt, bool isVertical)
		{
			if (lt == LanguageType.Unicode)
			{
				throw ABCpdf14.PDFException.Create("internal");
			}

			return ObjectUtils.GetToUcs4Encoding(lt.ToString(), isVertical);
		}

		static IDictionary<int, char> GetUnicodeToFrontEndEncoding(LanguageType lt, bool isVertical)
		{
			if (lt == LanguageType.Unicode)
			{
				throw ABCpdf14.PDFException.Create("internal");
			}

			return ObjectUtils.GetUcs4Encoding(lt.ToString(), isVertical);
		}

		/// <summary>
		/// Queues one BoxQuery per text record whose font got a language. Records are grouped by
		/// the content stream ID that the record's depth names.
		/// </summary>
		public void GetTextReplacements()
		{
			Doc doc = _op.PageContents.Doc;

			foreach (KeyValuePair<int, List<PageRectXObject>> pair in _pageRects)
			{
				int pageId = pair.Key;
				doc.PageNumber = pageId;
				_ = doc.Page;

				foreach (PageRectXObject textRect in pair.Value)
				{
					if (!_fontLanguages.ContainsKey(textRect.FontId))
						continue;

					BoxQuery textQuery = ConvertInfoToBoxQuery(textRect, pair.Key);
					if (textQuery == null)
						continue;

					List<BoxQuery> fonts;
					if (!_textRects.TryGetValue(textQuery.BoxId, out fonts))
					{
						fonts = new List<BoxQuery>();
						_textRects[textQuery.BoxId] = fonts;
					}
					fonts.Add(textQuery);
				}
			}
		}

		/// <summary>
		/// Returns null for records with no depth, a negative offset, a nonpositive length or no
		/// operator text. Returns null as well for a repeat of a stream, offset and length already
		/// seen.
		/// </summary>
		private BoxQuery ConvertInfoToBoxQuery(PageRectXObject info, int pageId)
		{
			if (info.Depth == 0 || info.Offset < 0 || info.Length <= 0)
			{
				return null;
			}

			BoxQuery textQuery = new BoxQuery(info.Depth, info.Offset, info.Length);
			if (_cachedTextRects.ContainsKey(textQuery))
			{
				// Bad PDF - the same text is output twice - ignore second hit
				return null;
			}
			// The key is recorded before the operator-name check, so a record dropped for a null
			// operator still blocks later records with the same span.
			_cachedTextRects[textQuery] = true;

			textQuery.PageId = pageId;
			if (info.OpName == null)
			{
				return null;
			}

			// The first matching suffix wins. If none matches, OpName stays null.
			foreach (string opName in new string[] { "Tj", "'", "\"", "TJ" })
			{
				if (info.OpName.EndsWith(opName, StringComparison.InvariantCulture))
				{
					textQuery.OpName = opName;
					break;
				}
			}

			textQuery.PdfText = info.Text;

			if (textQuery.PdfText.Length > 1)
			{
				Atoms.ArrayAtom opArr = (Atoms.ArrayAtom)Atoms.Atom.FromString(info.OpName);
				int opCount = opArr.Count;

				// Slot tx holds the numbers that come before text piece tx, and the extra last
				// slot holds trailing numbers. For example, with [(A) -120 (B) 30 40 (C)] the
				// slots are null, "-120", the encoded 70, and null.
				textQuery.PdfKerning = new string[textQuery.PdfText.Length + 1];
				for (int cx = 0, tx = 0; cx < opCount && tx < textQuery.PdfKerning.Length; tx++)
				{
					double sampleKern = 0;
					bool forkedKern = false;
					while (cx < opCount)
					{
						Atoms.Atom atom = opArr[cx++];
						if (tx < textQuery.PdfText.Length && atom is Atoms.StringAtom)
						{
							break;
						}

						Atoms.NumAtom numAtom = atom as Atoms.NumAtom;
						if (numAtom != null)
						{
							sampleKern += numAtom.Real;
							if (textQuery.PdfKerning[tx] == null)
							{
								textQuery.PdfKerning[tx] = numAtom.ToString();
							}
							else
							{
								forkedKern = true;
							}
						}
					}
					// Zero kerning is dropped. A slot that collected several numbers gets their
					// encoded sum in place of the first number's text.
					if (sampleKern == 0)
					{
						textQuery.PdfKerning[tx] = null;
					}
					else if (forkedKern)
					{
						textQuery.PdfKerning[tx] = Atoms.NumAtom.Encode(sampleKern);
					}
				}
			}

			textQuery.FontId = info.FontId;

			return textQuery;
		}

		/// <summary>
		/// For each font with a language, copies the descendant font object into a new object. It
		/// sets the substitute name on the copy, unembeds the copy, and then sets encoding and
		/// width info for that language. Languages other than the five in the switch get no
		/// encoding info.
		/// </summary>
		public void UpdateFonts()
		{
			foreach (KeyValuePair<int, LanguageType> kvp in _fontLanguages)
			{
				int frontEndId = kvp.Key;
				LanguageType languageType = kvp.Value;
				FontCandidate frontEndCandidate = _fontCandidates[frontEndId];

				Doc doc = _op.PageContents.Doc;

				bool isVertical = frontEndCandidate.Font.IsVertical;
				IDictionary<char, int> glyphToWidthMap = frontEndCandidate.Font.Widths;
				// The glyph-to-code map is taken only for the zero language value, which is the
				// Latin path that passes it to the bitmap-reading GetWidths.
				IDictionary<char, char> encodingToChar = ((int)languageType == 0 ? frontEndCandidate.Font.EncodingToChar : null);

				int seriesId = doc.GetInfoInt(frontEndId, "_OT_fontDescRef");
				// seriesId is first the descriptor ref from info, then the ID of the new object
				// that holds a copy of that object's _OT_fontObject text.
				seriesId = doc.AddObject(doc.GetInfo(seriesId, "_OT_fontObject"));
				doc.SetInfo(frontEndId, "_OT_fontHasDW", string.Empty);
				doc.SetInfo(frontEndId, "_OT_fontFileID", seriesId);
				doc.SetInfo(seriesId, "_OT_fontReadableName", frontEndCandidate.SubstituteName);

				// A result of zero or less only adds a warning, and the rest of the rewrite still
				// goes ahead.
				FontObject font = (FontObject)doc.ObjectSoup[seriesId];
				if (font.UnembedSimpleFontNoChecks() <= 0)
				{
					if (Warnings != null)
					{
						Warnings.Add(string.Format("ops.reducesizeunembedsimple1", frontEndId));
					}
				}

				int fontDescriptorId = doc.GetInfoInt(seriesId, "_OT_fontDescriptorRef");
				doc.SetInfo(frontEndId, "_OT_fontID", string.Empty);
				doc.SetInfo(frontEndId, "_OT_fontReadableName", font.BaseFont);
				doc.SetInfo(seriesId, "_OT_fontCIDSystemInfo", string.Empty);

				char step = (isVertical ? 'V' : 'H');
				switch (languageType)
				{
					case LanguageType.Korean:
						{
							doc.SetInfo(frontEndId, "_OT_textEncoding", "KSCms-UHC-" + step);
							doc.SetInfo(seriesId, "_OT_fontToUnicode", string.Empty);
							doc.SetInfo(seriesId, "_OT_fontEncodingName", "AdobeKR-9");
							doc.SetInfo(seriesId, "_OT_fontRef", string.Empty);
							// CID widths use 1000 as the default, so only drawn code points whose
							// glyph width differs from 1000 are listed.
							doc.SetInfo(seriesId, "_OT_fontWidths", GetWidths(languageType, isVertical, glyphToWidthMap, FULL_WIDTH, _scalarValues[frontEndId]));
							doc.GetInfo(frontEndId, "_OT_fontName");
						}
						break;
					case LanguageType.Japanese:
						{
							doc.SetInfo(frontEndId, "_OT_textEncoding", "90ms-RKSJ-" + step);
							doc.SetInfo(seriesId, "_OT_fontToUnicode", string.Empty);
							doc.SetInfo(seriesId, "_OT_fontEncodingName", "Ryumin-Light");
							doc.SetInfo(seriesId, "_OT_fontRef", string.Empty);
							doc.SetInfo(seriesId, "_OT_fontWidths", GetWidths(languageType, isVertical, glyphToWidthMap, FULL_WIDTH, _scalarValues[frontEndId]));
							doc.GetInfo(frontEndId, "_OT_fontName");
						}
						break;
					case LanguageType.ChineseS:
						{
							doc.SetInfo(frontEndId, "_OT_textEncoding", "GBK-EUC-" + step);
							doc.SetInfo(seriesId, "_OT_fontToUnicode", string.Empty);
							doc.SetInfo(seriesId, "_OT_fontEncodingName", "GBK-EUC");
							doc.SetInfo(seriesId, "_OT_fontRef", string.Empty);
							doc.SetInfo(seriesId, "_OT_fontWidths", GetWidths(languageType, isVertical, glyphToWidthMap, FULL_WIDTH, _scalarValues[frontEndId]));
							doc.GetInfo(frontEndId, "_OT_fontName");
						}
						break;
					case LanguageType.ChineseT:
						{
							doc.SetInfo(frontEndId, "_OT_textEncoding", "CNS-EUC-" + step);
							doc.SetInfo(seriesId, "_OT_fontToUnicode", string.Empty);
							doc.SetInfo(seriesId, "_OT_fontEncodingName", "CNS-EUC");
							doc.SetInfo(seriesId, "_OT_fontRef", string.Empty);
							doc.SetInfo(seriesId, "_OT_fontWidths", GetWidths(languageType, isVertical, glyphToWidthMap, FULL_WIDTH, _scalarValues[frontEndId]));
							doc.GetInfo(frontEndId, "_OT_fontName");
						}
						break;
					case LanguageType.Latin:
						{
							doc.SetInfo(frontEndId, "_OT_textEncoding", "WinAnsiEncoding");
							doc.SetInfo(frontEndId, "_OT_fontKind", "fontTrueType");
							doc.SetInfo(frontEndId, "_OT_fontHasDW", string.Empty);
							doc.SetInfo(frontEndId, "_OT_fontReadableName", font.BaseFont);

							int frontEndWidth;
							// The missing width comes from the descriptor. If _OT_fontWidthScale
							// parses to a different value, that value replaces it and is written
							// back.
							Utilities.TryParseInt32(doc.GetInfo(fontDescriptorId, "_OT_fontMissingWidth"), out frontEndWidth);
							int fontMultiplier = 1000;
							if (Utilities.TryParseInt32(doc.GetInfo(seriesId, "_OT_fontWidthScale"), out fontMultiplier) && fontMultiplier != frontEndWidth)
							{
								frontEndWidth = fontMultiplier;
								doc.SetInfo(fontDescriptorId, "_OT_fontMissingWidth", frontEndWidth);
							}

							// The Symbolic bit is cleared and Nonsymbolic is set, while all other
							// descriptor flags are kept.
							FontObject.FontFlags symbolicFlag = (frontEndCandidate.Font.Flags & ~FontObject.FontFlags.Symbolic) | FontObject.FontFlags.Nonsymbolic;
							doc.SetInfo(fontDescriptorId, "_OT_fontDescFlags", (int)symbolicFlag);

							int seriesBufRef = doc.GetInfoInt(fontDescriptorId, "_OT_fontCharSetRef");
							StreamObject seriesBufObj = (seriesBufRef == 0) ? null : doc.ObjectSoup[seriesBufRef] as StreamObject;
							int fontSize, charsetSize;

							string widths;
							// With no charset stream, a zero pointer and zero size are passed, so
							// GetWidths skips the bitmap scan.
							using (DecompressedStream seriesBufData = (seriesBufObj == null) ? null : seriesBufObj.GetStreamRawData(false))
							{
								widths = GetWidths(languageType, isVertical, glyphToWidthMap, frontEndWidth,
									(seriesBufData == null) ? IntPtr.Zero : seriesBufData.Data, (seriesBufData == null) ? 0u : seriesBufData.Size, encodingToChar,
									out fontSize, out charsetSize);
							}

							// The out values are the first and last codes of the width range,
							// stored under these two info keys.
							doc.SetInfo(frontEndId, "_OT_fontSize", fontSize);
							doc.SetInfo(frontEndId, "_OT_fontCharsetSize", charsetSize);
							doc.SetInfo(frontEndId, "_OT_fontWidthArray", widths);
							doc.SetInfo(frontEndId, "_OT_fontDescriptorRef", fontDescriptorId);
							doc.GetInfo(frontEndId, "_OT_fontBaseName");
						}
						break;
				}
			}
		}
		const int FULL_WIDTH = 1000;

		/// <summary>
		/// Builds a single-byte width array. It first finds the range of codes whose width differs
		/// from the default, then widens that range with codes whose bits are set in the charset
		/// bitmap. It returns the widths for that range, with firstChar and lastChar as out values.
		/// </summary>
		private static string GetWidths(LanguageType lt, bool isVertical, IDictionary<char, int> glyphToWidthMap, int defaultWidth, IntPtr asciiArray, uint bufferSize, IDictionary<char, char> encodingToChar, out int firstChar, out int lastChar)
		{
			IDictionary<char, int> unicodeToSeriesEncoding = GetUnicodeToSeriesEncoding(lt, isVertical);
			int[] asciiWidths = new int[256];
			for (int ix = 0; ix <= 255; ix++)
			{
				int iy = defaultWidth;
				int codePoint;
				if (unicodeToSeriesEncoding.TryGetValue((char)ix, out codePoint))
				{
					if (codePoint >= 0 && codePoint <= 0xFFFF)
					{
						if (!glyphToWidthMap.TryGetValue((char)codePoint, out iy))
						{
							iy = defaultWidth;
						}
					}
				}
				asciiWidths[ix] = iy;
			}

			firstChar = 255;
			lastChar = 0;
			// The range starts inverted, with first at 255 and last at 0, so it stays empty unless
			// some code has a non-default width.
			for (int ix = 0; ix <= 255; ix++)
			{
				if (asciiWidths[ix] != defaultWidth)
				{
					if (ix < firstChar)
					{
						firstChar = ix;
					}
					lastChar = ix;
				}
			}

			// The bitmap is scanned only when the width range does not already cover 0 to 255 and
			// a buffer was given.
			if (firstChar > 0 || lastChar < 255)
			{
				if (bufferSize > 0)
				{
					IDictionary<int, char> unicodeToFrontEndEncoding = GetUnicodeToFrontEndEncoding(lt, isVertical);
					int byteVal;
					byte bits = 0;

					// At most 8192 bytes are read, which covers 65536 bit positions.
					int byteSize = (int)((bufferSize >= 8192u) ? 8192u : bufferSize);
					for (int ix = 0; ix < byteSize; ix++)
					{
						byteVal = ix * 8;
						// Bits are read high bit first, and each bit's position is byteVal. For
						// example, byte 2 holding 0x40 makes position 17 the one tested. The loop
						// ends once the remaining bits are zero.
						for (bits = SafeUtils.Marshal_ReadByte(asciiArray, ix); bits != 0; bits = (byte)(bits << 1))
						{
							char fontSetEntry;
							char fontEntry;
							if ((bits & 128) != 0 && encodingToChar.TryGetValue((char)byteVal, out fontSetEntry) && unicodeToFrontEndEncoding.TryGetValue(fontSetEntry, out fontEntry))
							{
								if (fontEntry < firstChar)
									firstChar = fontEntry;
								if (fontEntry > lastChar)
									lastChar = Math.Min(255, (int)fontEntry);
							}
							byteVal++;
						}
					}
				}
			}

			// An empty range returns "[]" with both out values equal to the last code.
			if (firstChar > lastChar)
			{
				firstChar = lastChar;
				return "[]";
			}

			// For example, firstChar 32 and lastChar 34 with widths 250, 333 and 408 give "[250
			// 333 408]".
			StringBuilder sb = new StringBuilder("[");
			for (int bit = firstChar; bit <= lastChar; bit++)
			{
				sb.Append(asciiWidths[bit].ToString());
				sb.Append(bit < lastChar ? ' ' : ']');
			}
			return sb.ToString();
		}

		/// <summary>
		/// Builds a CID width array over every code in the language's code map. A code gets a width
		/// only if its Unicode value is in codePoints and has a glyph width. Runs of non-default
		/// widths are written as "start[w w ]".
		/// </summary>
		private static string GetWidths(LanguageType lt, bool isVertical, IDictionary<char, int> glyphToWidthMap, int defaultWidth, SortedSet<int> codePoints)
		{
			IDictionary<char, int> unicodeToSeriesEncoding = GetUnicodeToSeriesEncoding(lt, isVertical);

			char lastChar = '\0';
			foreach (KeyValuePair<char, int> pair in unicodeToSeriesEncoding)
			{
				if (pair.Key > lastChar)
				{
					lastChar = pair.Key;
				}
			}

			// The array is sized by the largest key in the map, which need not be contiguous.
			int[] asciiWidths = new int[lastChar + 1];

			for (int bit = 0; bit <= lastChar; bit++)
			{
				int iy = defaultWidth;
				int codePoint;
				if (unicodeToSeriesEncoding.TryGetValue((char)bit, out codePoint))
				{
					if (codePoint >= 0 && codePoint <= 0xFFFF)
					{
						if (codePoints.Contains(codePoint) && !glyphToWidthMap.TryGetValue((char)codePoint, out iy))
						{
							iy = defaultWidth;
						}
					}
				}
				asciiWidths[bit] = iy;
			}

			// then copy to CID width output
			bool spanOpen = false;
			// For example, codes 5 and 6 at width 500, 7 and 8 at the default, and 9 at width 600
			// give "[5[500 500  ]9[600 ]]".
			StringBuilder sb = new StringBuilder("[");
			for (int bit = 0; bit <= lastChar; bit++)
			{
				if (asciiWidths[bit] == defaultWidth)
				{
					if (spanOpen)
					{ // close and reset
						sb.Append(" ]");
						spanOpen = false;
					}
					continue;
				}
				if (!spanOpen)
				{ // open a new sub
					sb.Append(bit.ToString());
					sb.Append('[');
					spanOpen = true;
				}
				sb.Append(asciiWidths[bit].ToString());
				sb.Append(' ');
			}
			sb.Append(spanOpen ? "]]" : "]");
			return sb.ToString();
		}

		/// <summary>
		/// Runs from Unembed's finally block. It drops the IDs that got a language from the saved
		/// names and writes the saved _OT_fontObject value back for every font left.
		/// </summary>
		public void RestoreUnfixableFonts()
		{
			// Remove fonts that we've successfully unembedded
			foreach (KeyValuePair<int, LanguageType> kvp in _fontLanguages)
			{
				_originalFontNames.Remove(kvp.Key);
			}

			// Revert any remaining ones to their original values
			foreach (KeyValuePair<int, string> kvp in _originalFontNames)
			{
				_op.PageContents.Doc.SetInfo(kvp.Key, "_OT_fontObject", kvp.Value);
			}
		}

		/// <summary>
		/// Rebuilds each queued content stream by copying the bytes between replacements and
		/// writing each re-encoded operator in place of its span, then compresses the result. A
		/// cancelled processing event leaves that stream unchanged.
		/// </summary>
		public void PerformTextReplacements()
		{
			foreach (KeyValuePair<int, List<BoxQuery>> kvp in _textRects)
			{
				int streamId = kvp.Key;
				List<BoxQuery> replaceTextList = kvp.Value;

				StreamObject streamObj = (StreamObject)_op.PageContents.Doc.ObjectSoup[streamId];
				ProcessingObjectEventArgs eventArgs = new ProcessingObjectEventArgs(streamObj, new ProcessingInfo(ProcessingSourceType.Stream));
				_op.OnProcessingObject(eventArgs);

				if (eventArgs.Cancel)
					continue;

				streamObj.Decompress();
				int nextReplacePos = 0;
				byte[] dataBytes = streamObj.GetData();

				// Allocate 2x buffer to avoid incremental appends.
				using (MemoryStream p = new MemoryStream(dataBytes.Length * 2))
				{
					foreach (BoxQuery opText in replaceTextList)
					{
						// Replacements must be in ascending, non-overlapping offset order, and a
						// negative count makes Write throw. For example, with 100 bytes and one
						// span at offset 10 of length 5, the stream becomes bytes 0 to 9, the new
						// operator, then bytes 15 to 99.
						p.Write(dataBytes, nextReplacePos, opText.Offset - nextReplacePos);
						nextReplacePos = opText.Offset + opText.Length;

						bool isArray = opText.OpName == "TJ";
						StringBuilder sb = new StringBuilder(isArray ? "[" : string.Empty);

						int tx;
						for (tx = 0; tx < opText.PdfText.Length; tx++)
						{
							// Kerning numbers are written before the text piece they came before,
							// so the operator keeps its spacing.
							if (opText.PdfKerning != null && tx < opText.PdfKerning.Length)
							{
								sb.Append(opText.PdfKerning[tx]);
							}
							EncodeText(opText.FontId, opText.PdfText[tx], sb);
						}

						if (opText.PdfKerning != null && tx < opText.PdfKerning.Length)
						{
							sb.Append(opText.PdfKerning[tx]);
						}
						if (isArray)
							sb.Append(']');
						sb.Append(opText.OpName);
						byte[] bytes = ObjectUtils.ContentStreamToBytes(sb);
						p.Write(bytes, 0, bytes.Length);

						_usedPages[opText.PageId] = true;
					}

					p.Write(dataBytes, nextReplacePos, dataBytes.Length - nextReplacePos);
					// GetBuffer can be longer than the data written, so only Position bytes are
					// stored.
					streamObj.SetData(p.GetBuffer(), 0, (int)p.Position);
				}

				streamObj.CompressFlate();

				ProcessedObjectEventArgs e = new ProcessedObjectEventArgs(streamObj, true);
				e.Tag = eventArgs.Tag;
				_op.OnProcessedObject(e);
			}
		}

		/// <summary>
		/// The zero language value writes a literal string through the chosen encoding. Other
		/// languages write a hex string after mapping each code point to its code, with '?' for a
		/// code point that has no code.
		/// </summary>
		public void EncodeText(int fontId, string text, StringBuilder sb)
		{
			LanguageType lt = _fontLanguages[fontId];
			if ((int)lt == 0)
			{
				ObjectUtils.EncodeIntoPdfString(text, _fontEncodings[fontId], sb);
			}
			else
			{
				// The hex writer maps chars only, so the text is first put through the language's
				// Unicode-to-code map, a surrogate pair as one code point as the language check counts it.
				IDictionary<int, char> encoding = _fontEncodings[fontId];
				StringBuilder codes = new StringBuilder(text.Length);
				for (int cx = 0; cx < text.Length;)
				{
					bool isSurrogatePair = cx + 1 < text.Length && char.IsSurrogatePair(text, cx);
					codes.Append(encoding.TryGetValue(isSurrogatePair ? char.ConvertToUtf32(text, cx) : text[cx], out char c) ? c : '?');
					cx += isSurrogatePair ? 2 : 1;
				}
				ObjectUtils.EncodeIntoPdfHexString(codes.ToString(), null, sb);
			}
		}

		/// <summary>
		/// Looks up the font resource info under the depth's object first, then under the page, and
		/// caches the answer, including 0, per page, depth and name.
		/// </summary>
		int LoadEnum(Doc doc, int pageId, int fontId, string enumStr)
		{
			int enumId = 0;
			PageEnumKey key = new PageEnumKey(pageId, fontId, enumStr);
			if (_cachedBoxValues.TryGetValue(key, out enumId))
				return enumId;

			enumId = doc.GetInfoInt(fontId, "_OT_font" + enumStr + "Enum");
			if (enumId == 0)
			{
				enumId = doc.GetInfoInt(pageId, "_OT_font" + enumStr + "Enum");
			}
			_cachedBoxValues[key] = enumId;

			return enumId;
		}

		/// <summary>
		/// Parses the page's SVG text into records, walking every node below the svg:svg root in
		/// document order. A missing root gives an empty list.
		/// </summary>
		private List<PageRectXObject> LoadPage(Doc doc, PageContents.PageXmlData page)
		{
			List<PageRectXObject> pageRects = new List<PageRectXObject>();

			System.IO.TextReader reader = page.Svg.NewTextReader();
			XmlDocument xmlDocument;
			try
			{
				xmlDocument = new XmlDocument();
				xmlDocument.Load(reader);
			}
			finally
			{
				if (reader != null)
				{
					reader.Dispose();
				}
			}

			XmlNode xmlRoot = xmlDocument["svg:svg"];
			XmlNode xmlNode = (xmlRoot == null) ? null : xmlRoot.FirstChild;
			for (; xmlNode != null && xmlNode != xmlRoot; xmlNode = this.GetNextXmlNode(xmlNode, xmlRoot))
			{
				if (xmlNode.Name == "svg:text")
				{
					PageRectXObject textRect = new PageRectXObject();
					TryGetAttribute(xmlNode.Attributes["abc:depth"], out textRect.Depth);
					// A missing or unparsable offset becomes -1, so ConvertInfoToBoxQuery later
					// rejects the record.
					if (!TryGetAttribute(xmlNode.Attributes["abc:offset"], out textRect.Offset))
					{
						textRect.Offset = -1;
					}
					TryGetAttribute(xmlNode.Attributes["abc:length"], out textRect.Length);

					string resName;
					// With no depth the font lookup is skipped, so FontId stays 0 and the record
					// matches no candidate.
					if (textRect.Depth != 0 && TryGetAttribute(xmlNode.Attributes["abc:fontResName"], out resName))
					{
						textRect.FontId = this.LoadEnum(doc, page.PageId, textRect.Depth, resName);
					}

					TryGetAttribute(xmlNode.Attributes["abc:op"], out textRect.OpName);

					// Each child node's text becomes one piece. This gives the kerning parser one
					// slot per string inside a TJ array.
					if (xmlNode.ChildNodes.Count == 0)
					{
						textRect.Text = new string[] { xmlNode.InnerText };
					}
					else
					{
						textRect.Text = new string[xmlNode.ChildNodes.Count];
						for (int ix = 0; ix < textRect.Text.Length; ix++)
						{
							textRect.Text[ix] = xmlNode.ChildNodes[ix].InnerText;
						}
					}
					pageRects.Add(textRect);
				}
			}

			return pageRects;
		}

		/// <summary>
		/// A missing attribute and an unparsable value both return false with the value 0.
		/// </summary>
		static bool TryGetAttribute(XmlAttribute xmlAttr, out int value)
		{
			if (xmlAttr == null)
			{
				value = 0;
				return false;
			}
			return Int32.TryParse(xmlAttr.Value, NumberStyles.Integer, NumberFormatInfo.InvariantInfo, out value);
		}

		static bool TryGetAttribute(XmlAttribute xmlAttr, out string value)
		{
			if (xmlAttr == null)
			{
				value = string.Empty;
				return false;
			}
			value = xmlAttr.Value;
			return true;
		}

		/// <summary>
		/// Cache key for LoadEnum. It has no Equals override, so dictionary lookups use the
		/// struct's default field-by-field equality.
		/// </summary>
		[StructLayout(LayoutKind.Auto)]
		struct PageEnumKey
		{
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			public int PageId;
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			public int FontId;
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			public string EnumStr;

			public PageEnumKey(int pageId, int fontId, string enumStr)
			{
				this.PageId = pageId;
				this.FontId = fontId;
				this.EnumStr = enumStr;
			}
		}

		/// <summary>
		/// Describes one operator to replace. Equality and hashing use only BoxId, Offset and
		/// Length, which is what lets _cachedTextRects detect repeated spans.
		/// </summary>
		sealed class BoxQuery : IEquatable<BoxQuery>
		{
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			public int BoxId;
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			public int Offset;
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			public int Length;
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			public int PageId;
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			public string OpName;
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			public string[] PdfText;
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			public string[] PdfKerning;
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			public int FontId;

			public BoxQuery(int streamId, int offset, int length)
			{
				BoxId = streamId;
				Offset = offset;
				Length = length;
			}

			public bool Equals(BoxQuery obj)
			{
				if (obj == null)
				{
					return false;
				}
				return obj.BoxId == BoxId && obj.Offset == Offset && obj.Length == Length;
			}

			public override int GetHashCode()
			{
				return (((391 + BoxId.GetHashCode()) * 23 + Offset.GetHashCode()) * 23 + Length.GetHashCode());
			}
		}

		/// <summary>
		/// One svg:text element as read by LoadPage. Depth names the content stream and also keys
		/// the font lookup.
		/// </summary>
		sealed class PageRectXObject
		{
			public PageRectXObject()
			{
			}

			public int Depth;
			public int Offset;
			public int Length;
			public int FontId;
			public string OpName;
			public string[] Text;
		}

		/// <summary>
		/// Returns the next node in pre-order, going to the first child, else the next sibling,
		/// else the next sibling of the nearest ancestor that has one. Returning the root ends
		/// LoadPage's loop.
		/// </summary>
		XmlNode GetNextXmlNode(XmlNode xmlNode, XmlNode xmlRoot)
		{
			if (xmlNode.FirstChild != null)
			{
				return xmlNode.FirstChild;
			}

			if (xmlNode.NextSibling != null)
			{
				return xmlNode.NextSibling;
			}

			do
			{
				xmlNode = xmlNode.ParentNode;
			}
			while (xmlNode != xmlRoot && xmlNode.NextSibling == null);

			if (xmlNode != xmlRoot)
			{
				xmlNode = xmlNode.NextSibling;
			}
			return xmlNode;
		}

		/// <summary>
		/// Filled in partly by FindSubstituteFont, which may set DoubleByteLanguages.
		/// SelectCandidates then sets Font and SubstituteName.
		/// </summary>
		internal sealed class FontCandidate
		{
			public FontObject Font;
			public string SubstituteName;
			public IList<LanguageType> DoubleByteLanguages;
		}
	}
}
