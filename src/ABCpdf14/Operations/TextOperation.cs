using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;
using System.Collections.Generic;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf14.Operations
{
	/// <summary>
	/// Represents an operation to analyse and extract the text in a document.
	/// </summary>
	[Category("Component"), Description("Operation to analyse and extract the text in a document.")]
	public sealed class TextOperation
	{
		/// <summary>
		/// Creates and initializes a TextOperation instance.
		/// </summary>
		/// <param name="doc">Doc used to find the text operators.</param>
		[Category("Settings"), Description("TextOperation constructor.")]
		public TextOperation(Doc doc)
		{
			// The operation reads only text, so images and inline image operators are left out and
			// only clipping paths are kept, since those are the only paths that affect visibility.
			_pageContents = new PageContents(doc);
			_pageContents.ExternalizeImages = false;
			_pageContents.IncludeImages = false;
			_pageContents.ExcludeInlineImageOperators = true;
			_pageContents.ExcludeNonClippingPathOperators = true;

			// Every typographic quote, dash and ligature maps to its plain form. Substitute checks
			// each char against the lowest and highest key before doing any replacing, so adding a
			// key outside the current range widens that pre-check for all text.
			_substitutions.Add(SingleQuotes1, PlainForms.SingleQuotes);
			_substitutions.Add(SingleQuotes2, PlainForms.SingleQuotes);
			_substitutions.Add(SingleQuotes3, PlainForms.SingleQuotes);
			_substitutions.Add(SingleQuotes4, PlainForms.SingleQuotes);
			_substitutions.Add(SingleQuotes5, PlainForms.SingleQuotes);
			_substitutions.Add(SingleQuotes6, PlainForms.SingleQuotes);
			_substitutions.Add(DoubleQuotes1, PlainForms.DoubleQuotes);
			_substitutions.Add(DoubleQuotes2, PlainForms.DoubleQuotes);
			_substitutions.Add(DoubleQuotes3, PlainForms.DoubleQuotes);
			_substitutions.Add(DoubleQuotes4, PlainForms.DoubleQuotes);
			_substitutions.Add(DoubleQuotes5, PlainForms.DoubleQuotes);
			_substitutions.Add(DoubleQuotes6, PlainForms.DoubleQuotes);
			_substitutions.Add(Hyphens1, PlainForms.Hyphens);
			_substitutions.Add(Hyphens2, PlainForms.Hyphens);
			_substitutions.Add(Hyphens3, PlainForms.Hyphens);
			_substitutions.Add(Hyphens4, PlainForms.Hyphens);
			_substitutions.Add(Hyphens5, PlainForms.Hyphens);
			_substitutions.Add(Hyphens6, PlainForms.Hyphens);
			_substitutions.Add('ﬀ', PlainForms.ff);
			_substitutions.Add('ﬁ', PlainForms.fi);
			_substitutions.Add('ﬂ', PlainForms.fl);
			_substitutions.Add('ﬃ', PlainForms.ffi);
			_substitutions.Add('ﬄ', PlainForms.ffl);
			_substitutions.Add('ﬅ', PlainForms.st);
			_substitutions.Add('ﬆ', PlainForms.st);
		}

		/// <summary>
		/// Convenience method to get the text on a page.
		/// </summary>
		/// <param name="doc">Doc to search.</param>
		/// <param name="includeAnnotations">Flag indicating whether to include text in annotations.</param>
		static internal string GetPageText(Doc doc, bool includeAnnotations)
		{
			TextOperation to = new TextOperation(doc);
			to.PageContents.Flatten = false;
			to.PageContents.IncludeAnnotations = includeAnnotations;
			to.ShowObscuredText = false;
			to.PageContents.AddPages(doc.PageNumber);
			return to.GetText();
		}

		/// <summary>
		/// Gets the PageContents object which defines the PDF to search.
		/// </summary>
		public PageContents PageContents
		{
			get { return _pageContents; }
			set { _pageContents = value; }
		}

		/// <summary>
		/// The text Direction.
		/// </summary>
		public XTextStyle.DirectionType Direction
		{
			get { return _direction; }
			set { _direction = value; }
		}

		/// <summary>
		/// Gets or sets the spacings about which character runs should be
		/// considered contiguously spaced words. Defaults to 0.15.
		/// </summary>
		public double WordAffinity
		{
			get { return _wordAffinity; }
			set { _wordAffinity = value; }
		}

		/// <summary>
		/// Gets or sets the spacings about which character runs should be
		/// considered to be in the same cell in a tab-delimited table.
		/// Defaults to 1.0.
		/// </summary>
		public double TabAffinity
		{
			get { return _tabAffinity; }
			set
			{
				if (_tabAffinity != value)
				{
					_matches=null;
				}
				_tabAffinity = value;
			}
		}


		/// <summary>
		/// Gets or sets the char to use when inserting spaces.
		/// </summary>
		public char TabChar
		{
			get { return _tabChar; }
			set
			{
				if (_tabChar != value)
				{
					_matches=null;
				}
				_tabChar = value;
			}
		}


		/// <summary>
		/// Flag indicating if TextOperation should remove hyphens when they
		/// are detected at the end of a line. Defaults to true.
		/// </summary>
		public bool Hyphenation
		{
			get { return _hyphenation; }
			set { _hyphenation = value; }
		}

		/// <summary>
		/// Gets or sets whether to return text that is partially clipped. Defaults to true. If this
		/// property is false, any text that is even partially clipped is not returned.
		/// </summary>
		/// <code>
		/// Doc doc = new Doc();
		/// doc.Read("te_partial.pdf");
		/// // Show clipped text.
		/// doc.SetInfo(0, "ShowClippedText", "1");
		/// doc.Text[0] // "Text"
		/// // Hide text with less than 75% inside clip area.
		/// doc.SetInfo(0, "ClippedTextTolerance", ".25");
		/// doc.Text[0] // "Xt"
		/// // Hide clipped text.
		/// doc.SetInfo(0, "ShowClippedText", "0");
		/// doc.Text[0] // ""
		/// </code>
		public bool ShowClippedText
		{
			get { return _clippedTextVisibility; }
			set
			{
				if (_clippedTextVisibility != value)
				{
					_matches = null;
				}
				_clippedTextVisibility = value;
			}
		}
		/// <summary>
		/// Defines how much a char must lie within the clip path. Defaults to 0,
		/// indicating a char is only considered clipped if all its points are outside
		/// the clip. A value of 1 indicates all points must be inside the clip.
		/// </summary>
		public double ClippedTextTolerance
		{
			get { return _clippedTextTolerance; }
			set { _clippedTextTolerance = value; }
		}

		/// <summary>
		/// Gets or sets whether to return text that is supposed to be invisible. Defaults to true.
		/// In practice, this means text drawn in Word by setting the vanish property to true, and text
		/// drawn from the artifact section of a structure-tagged PDF. Note these artifacts are often not
		/// marked as visible text, so may not be visible in other representations of the PDF, and their
		/// use in PDF should be restricted to describing backgrounds and old scans.
		/// </summary>
		/// <code>
		/// Doc doc = new Doc();
		/// doc.Read("te_artifact.pdf");
		/// // Get all text.
		/// doc.SetInfo(0, "ShowArtifactText", "1");
		/// doc.Text[0] // "Visible Artifact"
		/// // Remove artifact text.
		/// doc.SetInfo(0, "ShowArtifactText", "0");
		/// doc.Text[0] // "Visible"
		/// </code>
		public bool ShowArtifactText
		{
			get { return _artifactVisibility; }
			set { _artifactVisibility = value; }
		}

		/// <summary>
		/// Gets or sets whether to return text that is transparent or rendered with a zero sized font size.
		/// Defaults to true.
		/// </summary>
		/// <code>
		/// Doc doc = new Doc();
		/// doc.Read("te_obscured.pdf");
		/// // Remove transparent text.
		/// doc.SetInfo(0, "ShowObscuredText", "0");
		/// doc.Text[0] // "ata"
		/// // Get transparent text.
		/// doc.SetInfo(0, "ShowObscuredText", "1");
		/// doc.Text[0] // "Data"
		/// </code>
		public bool ShowObscuredText
		{
			get { return _obscuredTextVisibility; }
			set { _obscuredTextVisibility = value; }
		}


		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal bool TextObjects
		{
			get { return _textObjectData; }
			set
			{
				if (_textObjectData != value)
				{
					_matches = null;
				}
				_textObjectData = value;
			}
		}

		/// <summary>
		/// Gets or sets whether we should preserve original color infomation by rewriting some Tj operations
		/// with extra color operations.
		/// </summary>
		/// <code>
		/// Doc doc = new Doc();
		/// doc.Read("te_color.pdf");
		/// // Get text ignoring color.
		/// doc.SetInfo(0, "NativeColors", "0");
		/// // Get text using native color.
		/// doc.SetInfo(0, "NativeColors", "1");
		/// </code>
		public bool NativeColors
		{
			get { return _nativeColors; }
			set { _nativeColors = value; }
		}

		/// <summary>
		/// Sets chars to check during normalization, and how to replace them.
		/// </summary>
		public IDictionary<char, string> Substitutions
		{
			get { return _substitutions; }
			set { _substitutions = value; }
		}

		/// <summary>
		/// Returns all of the text from any loaded operators.
		/// </summary>
		public string GetText()
		{
			return GetText(null, null);
		}

		/// <summary>
		/// Returns text from a specified area.
		/// </summary>
		public string GetText(XRect rect, int pageNumber)
		{
			return GetText(rect == null ? null : new XRect[] { rect }, new int[] { pageNumber });
		}
		/// <summary>
		/// Returns text from a specified area.
		/// </summary>
		public string GetText(XRect[] rects, int[] pageNumbers)
		{
			int n;
			bool rectEquals=true;
			bool pageEquals=true;

			// The cache of matches is kept only when the new areas and pages equal the previous
			// ones, element by element. Null and an empty array count as equal, and both become
			// null.
			if (rects!=null || _rects!=null)
			{
				int rectsLen=_rects==null ? 0 : _rects.Length;
				int paramLen=rects==null ? 0 : rects.Length;
				rectEquals=rectsLen==paramLen;
				if (rectEquals)
				{
					for (n=0; n<rectsLen; n++)
					{
						rectEquals=ReferenceEquals(_rects[n], rects[n]) || _rects[n].Equals(rects[n]);
						if (!rectEquals) break;
					}
				}

				if (rectEquals && paramLen==0) rects=null;
			}

			if (pageNumbers!=null || _pageNumbers!=null)
			{
				int pageLen=_pageNumbers==null ? 0 : _pageNumbers.Length;
				int paramLen=pageNumbers==null ? 0 : pageNumbers.Length;
				pageEquals=pageLen==paramLen;
				if (pageEquals)
				{
					for (n=0; n<pageLen; n++)
					{
						pageEquals=_pageNumbers[n]==pageNumbers[n];
						if (!pageEquals) break;
					}
				}

				if (pageEquals && paramLen==0) pageNumbers=null;
			}

			if (!rectEquals || !pageEquals)
			{
				_matches=null;
				// Resetting the min and max to zero makes the range check in Substitute fail until
				// SubstituteInit runs again. Concatenate always calls SubstituteInit first.
				_substitutionMin='\0';
				_substitutionMax='\0';
				_rects=rects==null ? null : Array.ConvertAll(rects, r => r==null ? null : new XRect(r));
				_pageNumbers=pageNumbers==null ? null : (int[])pageNumbers.Clone();
			}
			return GetTextFromContents();
		}

		internal string GetTextFromContents()
		{
			if (_pageContents==null) throw PDFException.Transcode(new NullReferenceException("PageContents not set."),true);

			int i, j, k;
			// The operators are built once per instance from every page in PageContents. Changing
			// the pages later does not rebuild them.
			if (_drawTextMap==null)
			{
				_drawTextMap = new SortedDictionary<int, List<DrawTextOperator>>();
				foreach (KeyValuePair<int, PageContents.PageXmlData> valuePair in _pageContents.PageXml)
				{
					BuildDrawTextOperators(valuePair.Key, valuePair.Value);
				}
			}

			if (_matches==null)
			{
				HashSet<int> pageNumbers = _pageNumbers != null ? new HashSet<int>(_pageNumbers) : null;
				_matches = new List<TextFragment>();

				var showAll = _rects == null || _rects.Length == 0;

				// Fast path: with no areas and clipped text allowed, every operator becomes a
				// whole fragment with no check on any point.
				if (showAll && ShowClippedText)
				{
					foreach (var pair in _drawTextMap)
					{
						if (pageNumbers == null || pageNumbers.Contains(pair.Key))
						{
							foreach (var dto in pair.Value)
							{
								var fragment = new TextFragment(dto);
								_matches.Add(fragment);
							}
						}
					}
				}
				else
				{
					// A tolerance of zero tests one center point per char. Otherwise each char is
					// tested on an area around its center. For example, a tolerance of 0.5 gives
					// bounds of 0.05 to 0.55 and 0.25 to 0.75.
					var shouldCheckPoints=Math.Abs(ClippedTextTolerance) > 0.0001;
					var preciseCheckMin1 = 0.5;
					var preciseCheckMax1 = 0.5;
					var preciseCheckMin0 = 0.3;
					var preciseCheckMax0 = 0.3;
					if (shouldCheckPoints)
					{
						var halfTolerance = ClippedTextTolerance/2;

						preciseCheckMin0 = 0.3f - halfTolerance;
						preciseCheckMax0 = 0.3f + halfTolerance;
						preciseCheckMin1 = 0.5 - halfTolerance;
						preciseCheckMax1 = 0.5 + halfTolerance;
					}

					foreach (var pair in _drawTextMap)
					{
						if (pageNumbers == null || pageNumbers.Contains(pair.Key))
						{
							foreach (var dto in pair.Value)
							{
								if (dto.RawText.Length == 0) continue;

								var shouldAddClipped = ShowClippedText || dto.ClipState == null;

								var fragment = new TextFragment(dto);

								// With no areas, every fragment counts as inside. The per-char
								// checks are then needed only for clipping.
								var intersectsAnyRect = showAll;
								var containedInSomeRect = showAll;

								if (!showAll)
								{
									for (int rect = 0; rect < _rects.Length; rect++)
									{
										if (_rects[rect] != null && _rects[rect].IntersectsWith(fragment.Rect))
										{
											intersectsAnyRect = true;
											containedInSomeRect = _rects[rect].Contains(fragment.Rect);
											if (containedInSomeRect) break;
										}
									}
								}

								if (!intersectsAnyRect) continue;

								// A fragment that lies wholly inside an area and needs no clip
								// test is added whole.
								if (containedInSomeRect && shouldAddClipped)
								{
									_matches.Add(fragment);
									continue;
								}

								// Get the points we should check.
								bool clippedWithTolerance;
								bool[] shouldAdd;

								// Characters to check.

								var pointsList = shouldCheckPoints ? fragment.GetCharacterCenterAreas(preciseCheckMin1, preciseCheckMax1, preciseCheckMin0, preciseCheckMax0) : fragment.GetCharacterCenterPoints();

								// Both point lists hold the same number of points for every char,
								// so integer division gives the stride. For example, 12 points
								// over 3 chars gives 4 points per char.
								int pointsPerChar = pointsList.Length / dto.RawText.Length;

								shouldAdd = new bool[dto.RawText.Length];

								if (showAll)
								{
									for (i = 0; i < shouldAdd.Length; i++)
									{
										shouldAdd[i] = true;
									}
								}
								else
								{
									foreach (var rect in _rects)
									{
										if (rect != null)
										{
											for (j = 0; j < shouldAdd.Length; j++)
											{
												var isContained = true;

												for (k = 0; k < pointsPerChar; k++)
												{
													var point = pointsList[j*pointsPerChar + k];
													isContained = isContained && rect.Contains(point.X, point.Y);
													if (!isContained) break;
												}
												// A char is kept if all of its points lie inside any
												// single area. The flags are OR'd across the areas.
												shouldAdd[j] = shouldAdd[j] || isContained;

											}
										}
									}
								}

								if (!shouldAddClipped)
								{
									for (i = 0; i < shouldAdd.Length; i++)
									{
										if (shouldAdd[i])
										{
											for (k = 0; k < pointsPerChar; k++)
											{
												// Check if point is clipped within tolerance.
												shouldAdd[i] = shouldAdd[i] && fragment.IsInsideClipRegion(
													pointsList[i*pointsPerChar + k]);
												if (!shouldAdd[i]) break;
											}
										}
									}
								}

								clippedWithTolerance = false;
								for (i = 0; i < shouldAdd.Length; i++)
								{
									clippedWithTolerance = clippedWithTolerance || shouldAdd[i];
								}

								if (clippedWithTolerance)
								{
									// insert matches

									int start, end, last;

									// Runs of kept chars become sub-fragments. For example, flags
									// 0 1 1 0 1 give the ranges 1 to 2 and 4 to 4.
									last = shouldAdd.Length - 1;
									start = 0;
									do
									{
										while (start < last && !shouldAdd[start]) start++;

										end = start;
										while (end < last && shouldAdd[end]) end++;

										if (!shouldAdd[end] && end > start) end--;

										if (shouldAdd[start])
										{
											var fragment2 = new TextFragment(dto, start, end - start + 1);

											_matches.Add(fragment2);
										}

										start = end + 1;
									} while (start < last);
								}
							}
						}
					}
				}

				// Both sides of this test are the same, so the sort runs only for directions other
				// than left to right, with vertical lines set to true.
				if (_direction != XTextStyle.DirectionType.LeftToRight)
				{
					SortFragments(_matches, 1, _direction != XTextStyle.DirectionType.LeftToRight);
				}
			}
			return Concatenate(_matches);
		}

		private static void SortFragments(List<TextFragment> fragments, double lineAffinity, bool verticalLines)
		{
			fragments.Sort(delegate(TextFragment a, TextFragment b)
			{
				// Check if the fragments are on the same line

				bool sameLine = TextFragment.GetPurePosition(a.Quad, b.Quad, lineAffinity, verticalLines) == 0;

				if (sameLine)
				{
					// For vertical lines, point 3 is used as the top start instead of point 0.
					XPoint aTopStart = a.Quad.Points[verticalLines ? 3 : 0];
					XPoint bTopStart = b.Quad.Points[verticalLines ? 3 : 0];

					// Check if the fragments "joined" things together
					bool isReverseJoin = TextFragment.GetJoin(a, b, 0.15, 1, TextFragment.DefaultJoinChar, verticalLines) == TextFragment.JoinType.None;
					bool isJoin = isReverseJoin || TextFragment.GetJoin(b, a, 0.15, 1, TextFragment.DefaultJoinChar, verticalLines) == TextFragment.JoinType.None;

					// We sort by left to right, unless we have a sequence like J1 A2 A1 J2 where A1 and A2 are a word
					// created by the combination of A1 and A2
					if (isJoin)
					{
						// If these was a join, sort by the distance from the head of the line.
						// Because the T* operator calculations might be off slightly we use a reciprocal distance
						// metric to coalesce concattenated pieces near the left of the line.

						double aDist = TextFragment.DiagonalTolerance + (verticalLines ? a.Quad.Points[1].Y-aTopStart.Y :aTopStart.X - a.Quad.Points[1].X);
						double bDist = TextFragment.DiagonalTolerance + (verticalLines ? b.Quad.Points[1].Y-bTopStart.Y :bTopStart.X - b.Quad.Points[1].X);

						// The sort is by distance from the head of the line, and the larger
						// distance comes first.
						if (aDist - bDist > 0.001)
						{
							return -1;
						}
						return 1;
					}
					if (verticalLines)
					{
						if (Math.Abs(aTopStart.X - bTopStart.X) > 0.01)
						{
							return -Math.Sign(aTopStart.X - bTopStart.X);
						}
					}
					else
					{
						if (Math.Abs(aTopStart.Y - bTopStart.Y) > 0.01)
						{
							return Math.Sign(aTopStart.Y - bTopStart.Y);
						}
					}
				}

				// If there wasn't a join, sort by pure length;

				if (verticalLines)
				{
					if (Math.Abs(a.Quad.Points[0].X-b.Quad.Points[0].X) > 0.001)
					{
						return Math.Sign(a.Quad.Points[0].X - b.Quad.Points[0].X);
					}

					return Math.Sign(a.Quad.Points[0].Y - b.Quad.Points[0].Y);
				}

				if (Math.Abs(a.Quad.Points[0].Y - b.Quad.Points[0].Y) > 0.001)
				{
					return -Math.Sign(a.Quad.Points[0].Y - b.Quad.Points[0].Y);
				}

				return Math.Sign(a.Quad.Points[0].X-b.Quad.Points[0].X);
			});
		}

		/// <summary>
		/// Returns the TextFragments that cover a range of characters in the text
		/// returned by GetText.
		/// </summary>
		public IList<TextFragment> Select(int startIndex, int length)
		{
			if (_matches == null)
			{
				throw PDFException.Create("Must call GetText before Select.");
			}

			// Do a binary search for the raw strings we care about. We start by things as described below,
			// and then move backwards to the first fragment we see

			int startFragment;

			// Matches are in StartPos order after Concatenate, so a binary search on a key holding
			// only StartPos finds the insertion point. The loop then steps back to include any
			// fragment that starts before the range and overlaps it.
			var key = new TextFragment { StartPos = startIndex };
			startFragment = _matches.BinarySearch(key, new FragmentStartPosComparer());

			if (startFragment < 0) startFragment = ~startFragment;

			if (startFragment >= _matches.Count) startFragment = _matches.Count - 1;

			while (startFragment > 0 && _matches[startFragment].StartPos >= startIndex) startFragment--;

			var tempMatches = new List<TextFragment>();

			if (startFragment >= 0)
			{
				// Search forward for the characters we care about

				for (var i = startFragment; i < _matches.Count; i++)
				{
					// Important, don't do another Select if all we meant to do was see
					// the start position of the next thing
					if (i + 1 < _matches.Count && _matches[i + 1].StartPos < startIndex) continue;

					var orig = _matches[i];
					var origStart = orig.StartPos;

					if (origStart > startIndex + length) break;

					int relativeStart = startIndex - origStart;
					// This works out to just length. For example, with startIndex 10, a fragment
					// at 7 and length 5, relativeStart is 3 and drawLength is 5.
					int drawLength = relativeStart + length - relativeStart;

					if (relativeStart < 0)
					{
						// The fragment we are reading starts BEFORE we were asked to start
						drawLength += relativeStart;
						relativeStart = 0; // offset the beginning by the fragment to set to what the user asked for
					}

					int remainingLengthInFragment = orig.DrawTextLength - relativeStart;

					// Don't ask the fragment for more characters than it actually has
					int maxDrawLength = Math.Min(drawLength, remainingLengthInFragment);

					int drawTextStart =  relativeStart + orig.DrawTextStartPos;

					if (maxDrawLength > 0)
					{
						// A fragment that is covered exactly is returned as it is. Partial
						// coverage creates a new sub-fragment.
						if (drawTextStart != orig.DrawTextStartPos || maxDrawLength != orig.DrawTextLength)
						{
							orig = new TextFragment(orig, drawTextStart, maxDrawLength);
						}
						tempMatches.Add(orig);
					}
				}
			}
			return tempMatches;
		}

		/// <summary>
		/// Takes an IList of TextFragments and groups them into a series of TextGroups. Each group represents
		/// a line of glyphs that should be taken as a whole and likely rendered grouped.
		/// </summary>
		public IList<TextGroup> Group(IList<TextFragment> fragments)
		{
			var results = new List<TextGroup>();

			var prevFrag = new CircularList<TextFragment>(2);

			var isInverted = _direction != XTextStyle.DirectionType.LeftToRight;

			foreach (var frag in fragments)
			{
				// The first fragment, and any fragment that the join says is a line end, starts a
				// new group. Every other fragment is added to the last group, so results is never
				// empty when it is indexed.
				var join = prevFrag.Count <= 0 ? TextFragment.JoinType.LineEnd : TextFragment.GetJoin(prevFrag, frag, _wordAffinity, _tabAffinity, _tabChar, isInverted);

				if (join != TextFragment.JoinType.LineEnd)
				{
					results[results.Count - 1].AddTextFragment(join, frag, _tabChar);
				}
				else
				{
					var group = new TextGroup();
					group.AddTextFragment(TextFragment.JoinType.None, frag, _tabChar);
					results.Add(group);
					prevFrag.Clear();
				}

				AddToPrevious(prevFrag, frag);
			}

			return results;
		}

		/// <summary>
		/// Concatenate the matches passed in to a string according to the current settings.
		/// </summary>
		/// <returns>The concatenated string.</returns>
		internal string Concatenate(List<TextFragment> matches)
		{
			SubstituteInit();

			string text;
			Bidi bidi;

			StringBuilder normalized = new StringBuilder();

			bidi = null;
			if (_direction != XTextStyle.DirectionType.LeftToRight)
			{
				bidi = new Bidi(Bidi.ConversionType.GlyphsToChars, _direction == XTextStyle.DirectionType.LeftToRight ? Bidi.Direction.LeftToRight : Bidi.Direction.RightToLeft);
				// In bidi mode the text goes through Bidi into the same builder. StartPositions
				// are collected and then copied back to matches in list order after Flush.
				bidi.Text = normalized;
				bidi.StartPositions = new List<int>();
			}

			bool skipNextSoftHyphen = false;

			CircularList<TextFragment> prevFrag = new CircularList<TextFragment>(2);

			foreach(var frag in matches)
			{
				text = Substitute(frag.Text);

				var currentJoin = TextFragment.GetJoin(prevFrag, frag, _wordAffinity, _tabAffinity, _tabChar, bidi != null);

				bool shouldRemoveHyphen = false;
				if (bidi == null && _hyphenation &&
				    currentJoin == TextFragment.JoinType.LineEnd && prevFrag.Count > 0)
				{
					// A trailing hyphen is removed only at a line end, and only when it stands
					// alone or follows a letter. For example, "co-" joined to "operate" gives
					// "cooperate", while "2-" is kept.
					string prevText = prevFrag[0].RawText.Normalize();
					if (prevText.EndsWith("-", StringComparison.Ordinal))
					{
						if (prevText.Length <= 1 || char.IsLetter(prevText[prevText.Length - 2]))
						{
							shouldRemoveHyphen = true;
						}
					}
				}

				if (shouldRemoveHyphen)
				{
					// This relies on the last char appended being the hyphen from the previous
					// fragment's text. Substitution has already mapped any typographic dash to a
					// plain one.
					normalized.Length--; // remove the hyphen
					currentJoin = TextFragment.JoinType.None;
				}
				
				if (skipNextSoftHyphen)
				{
					// After a hyphen is removed, the rest of the word is joined with no separator
					// up to the first whitespace, and a line end is put in its place. If this
					// fragment is not joined, the line end is used straight away.
					if (skipNextSoftHyphen && currentJoin != TextFragment.JoinType.None)
					{
						currentJoin = TextFragment.JoinType.LineEnd;
						skipNextSoftHyphen = false;
					}
					if (skipNextSoftHyphen)
					{
						for (int n = 0; n < text.Length; n++)
						{
							if (char.IsWhiteSpace(text[n]))
							{
								normalized.Append(text, 0, n);
								text = text.Substring(n + 1, text.Length - n - 1);
								currentJoin = TextFragment.JoinType.LineEnd;
								skipNextSoftHyphen = false;
								break;
							}
						}
					}
				}

				normalized.Append(TextFragment.GetJoinString(currentJoin, _tabChar));

				// StartPos records the offset in the output text that Select searches on, so it
				// must be set after the join string is appended.
				frag.StartPos = normalized.Length;

				// CR and LF inside a fragment become the line separator char, so the output's own
				// line breaks come only from joins.
				var ntext = text.Replace('\r', '\x2028').Replace('\n', '\x2028');
				if (bidi != null)
				{
					bidi.Append(ntext);
				}
				else
				{
					normalized.Append(ntext);
				}

				if (shouldRemoveHyphen)
				{
					// Don't remove double spaces after a hyphen on the next line
					skipNextSoftHyphen = true;
				}

				// A line end restarts the history used for joins, so the join for the next
				// fragment is measured only against fragments on the same line.
				if (currentJoin == TextFragment.JoinType.LineEnd) // This is true for each start of a line.
				{
					prevFrag.Clear();
				}

				AddToPrevious(prevFrag, frag);
			}

			if (bidi != null)
			{
				bidi.Flush();

				for (int m = 0; m < bidi.StartPositions.Count; m++)
				{
					matches[m].StartPos = bidi.StartPositions[m];
				}

				matches.Sort((a, b) => a.StartPos.CompareTo(b.StartPos));
			}

			return normalized.ToString();
		}

		static internal void AddToPrevious(CircularList<TextFragment> previous, TextFragment frag)
		{
			previous.Add(frag);

			// Make sure at least one existing fragment is there
			if (previous.Count > 1)
			{
				var fragLen = previous.Count - 1;

				// When an earlier fragment has at least 90% of the new fragment's font size, the
				// history is reset to the new fragment alone. Only a smaller preceding fragment,
				// such as a superscript, is kept with it. For example, with a new size of 10, a
				// previous size of 9 resets the history and 8 keeps it.
				var fontSizeMargin = previous[fragLen].FontSize*0.9; //Make sure the comparator account for a small rounding error

				for (var n = 0; n < fragLen; n++)
				{
					if (previous[n].FontSize >= fontSizeMargin)
					{
						previous.Clear();
						previous.Add(frag);
						return;
					}
				}
			}
		}

		internal void SubstituteInit()
		{
			// Check substitutions and do any required conversions
			if (_substitutions==null) return;

			char min, max;
			// If there are no substitutions, min is above max, so no char ever falls in the range.
			min = (char)0xffff;
			max = (char)0;
			foreach (KeyValuePair<char, string> pair in _substitutions)
			{
				if (pair.Key < min) min = pair.Key;
				if (pair.Key > max) max = pair.Key;
			}
			_substitutionMin = min;
			_substitutionMax = max;
		}

		internal string Substitute(string text)
		{
			if (_substitutions==null) return text;

			int n;
			bool contains=false;
			string source = text;
			for (n=0; n < source.Length; n++)
			{
				var ch = source[n];
				// This quick range test avoids building replacement strings for text that has no
				// candidate chars. Chars that fall between the keys still trigger the full pass,
				// which leaves them unchanged.
				contains = ch>=_substitutionMin && ch<=_substitutionMax;
				if (contains) break;
			}
			if (contains)
			{
				foreach(KeyValuePair<char, string> pair in _substitutions)
				{
					// Single-char values use the char overload of Replace. Ligatures expand
					// through the string overload, so "ﬁ" becomes two chars and text offsets
					// shift.
					if (pair.Value.Length == 1)
					{
						text = text.Replace(pair.Key, pair.Value[0]);
					}
					else
					{
						text = text.Replace(pair.Key.ToString(), pair.Value);
					}
				}
			}
			return text;
		}

		#region private area

		private const char SingleQuotes1='‘';
		private const char SingleQuotes2='’';
		private const char SingleQuotes3='‚';
		private const char SingleQuotes4='‛';
		private const char SingleQuotes5='′';
		private const char SingleQuotes6='‵';

		private const char DoubleQuotes1='“';
		private const char DoubleQuotes2='”';
		private const char DoubleQuotes3='„';
		private const char DoubleQuotes4='‟';
		private const char DoubleQuotes5='″';
		private const char DoubleQuotes6='‶';

		private const char Hyphens1='‐';
		private const char Hyphens2='‑';
		private const char Hyphens3='‒';
		private const char Hyphens4='–';
		private const char Hyphens5='—';
		private const char Hyphens6='―';


		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private PageContents _pageContents;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private SortedDictionary<int, List<DrawTextOperator>> _drawTextMap;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private List<TextFragment> _matches; // ordered list of matching fragments.

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private XTextStyle.DirectionType _direction = XTextStyle.DirectionType.LeftToRight;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private double _wordAffinity = 0.15;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private double _tabAffinity = 1.0;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private char _tabChar = ' ';

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private bool _hyphenation = true;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private bool _clippedTextVisibility = true;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private double _clippedTextTolerance = 0;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private bool _artifactVisibility = true;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private bool _obscuredTextVisibility = true;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private bool _textObjectData = false;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private bool _nativeColors = false;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private char _substitutionMin;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private char _substitutionMax;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private XRect[] _rects;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int[] _pageNumbers;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private IDictionary<char, string> _substitutions = new SortedList<char, string>();

		private struct UseArtifactToggle
		{
			public UseArtifactToggle(bool i, bool o)
			{
				inArtifact = i;
				inObscured = o;
			}
			public bool inArtifact;
			public bool inObscured;
		}

		private void BuildDrawTextOperators(int pageId, PageContents.PageXmlData pageXml)
		{
			using (var sr = pageXml.Svg.NewTextReader())
			using (var reader = XmlReader.Create(sr, new XmlReaderSettings { ConformanceLevel = ConformanceLevel.Fragment, IgnoreWhitespace = true, IgnoreComments = true }))
			{
				DrawTextOperator drawTextOperator;
				List<DrawTextOperator> drawText = new List<DrawTextOperator>();
				_drawTextMap[pageId] = drawText;

				Dictionary<string, ClipPath> clipPathMap = new Dictionary<string, ClipPath>();
				ClipState clipState=null;

				XTransform svgToPdf=null;
				TextObject textObject=null;
				var textObjectStack = new Stack<TextObject>();
				bool inTextObject;

				ClipPath clipPath;

				inTextObject = false;
				// Names of the operators that may appear inside a text object. Any other command
				// seen while a text object is open ends it implicitly.
				HashSet<string> textObjectNames = _textObjectData ? new HashSet<string>((pdfcontext.@string(768006051)).Split(',')) : null;
				// The toggle stack is only needed when artifact or obscured text is being hidden.
				// With both shown it stays null, so the marked-content branch below never runs for
				// it.
				var artifactToggle = (_artifactVisibility && _obscuredTextVisibility) ? null : new Stack<UseArtifactToggle>();

				var artifactIndex = 0;
				var obscuredIndex = 0;

				while (reader.Read())
				{
					if (reader.Name.Equals(pdfcontext.@string(768077620), System.StringComparison.InvariantCultureIgnoreCase))
					{
						if (reader.NodeType==XmlNodeType.Element)
						{
							svgToPdf=new XTransform(reader.GetAttribute(pdfcontext.@string(768017119)));
							svgToPdf.Invert();
						}
					}
					else if (reader.Name.Equals(pdfcontext.@string(768006074), StringComparison.InvariantCultureIgnoreCase))
					{
						// artifactIndex and obscuredIndex count how deeply the reader is nested in
						// hidden sections. Text is dropped only while the matching count is above
						// zero.
						if (_artifactVisibility || artifactIndex == 0)
						{
							if (_obscuredTextVisibility || obscuredIndex == 0)
							{
								if (reader.NodeType==XmlNodeType.Element)
								{
									drawTextOperator = new DrawTextOperator();
									drawTextOperator.PageContents=_pageContents;
									drawTextOperator.PageID=pageId;
									drawTextOperator.Trm=reader.GetAttribute(pdfcontext.@string(768080231));
									drawTextOperator.Tf=reader.GetAttribute(pdfcontext.@string(768077672));
									drawTextOperator.Tr=reader.GetAttribute(pdfcontext.@string(768077683));
									drawTextOperator.fill=reader.GetAttribute(pdfcontext.@string(768077660));
									if (_nativeColors)
									{
										drawTextOperator.nonStroke=reader.GetAttribute(pdfcontext.@string(768077646));
									}
									drawTextOperator.widths1000=reader.GetAttribute(pdfcontext.@string(768078670));
									drawTextOperator.StreamID=reader.GetAttribute(pdfcontext.@string(768006096));
									drawTextOperator.StreamOffset=reader.GetAttribute(pdfcontext.@string(768077549));
									drawTextOperator.StreamLength=reader.GetAttribute(pdfcontext.@string(768077523));
									drawTextOperator.ClipState=clipState;
									drawTextOperator.TextObject=textObject;

									// The element is read ahead so that a run of span children can
									// be split into one operator per span. If the read fails, the
									// partly built operator is never added.
									if (!reader.Read()) continue;

									if (reader.Name.Equals(pdfcontext.@string(768077632), StringComparison.InvariantCultureIgnoreCase))
									{
										drawTextOperator.TextSpan=new List<DrawTextOperator>();
										do
										{
											drawTextOperator.Trm=reader.GetAttribute(pdfcontext.@string(768080231));
											drawTextOperator.widths1000=reader.GetAttribute(pdfcontext.@string(768078670));
											drawTextOperator.textLength=reader.GetAttribute(pdfcontext.@string(768077612));
											drawTextOperator.TextSpanIndex=drawTextOperator.TextSpan.Count;
											drawTextOperator.RawText=reader.ReadString();
											// Each span gets its own copy of the shared operator,
											// and every copy lists itself in its TextSpan. The
											// template is reused, and its Trm and widths are
											// overwritten on each pass.
											var dto = new DrawTextOperator(drawTextOperator);
											dto.TextSpan.Add(dto);
											drawText.Add(dto);
											if (textObject!=null) textObject.TextOperators.Add(dto);
										} while (reader.ReadToNextSibling(pdfcontext.@string(768077632)));
										continue;
									}
									drawTextOperator.RawText=reader.Value;
									drawText.Add(drawTextOperator);
									if (textObject==null) continue;
									textObject.TextOperators.Add(drawTextOperator);
								}
							}
						}
					}
					else if (reader.Name.Equals(pdfcontext.@string(768077459), StringComparison.InvariantCultureIgnoreCase))
					{
						if (reader.NodeType==XmlNodeType.Element)
						{
							clipPath=new ClipPath();
							clipPath.PageContents=_pageContents;
							clipPath.PageID=pageId;
							clipPath.SvgToPdfTransform=svgToPdf;
							clipPath.ID=reader.GetAttribute(pdfcontext.@string(768081321));
							// Child elements of the first kind named here are skipped whole, up to
							// their matching name, so the path attributes are read from the first
							// element after them.
							reader.Read();
							while (reader.Name.Equals(pdfcontext.@string(768077553),StringComparison.InvariantCultureIgnoreCase))
							{
								reader.Read();
								while (!reader.Name.Equals(pdfcontext.@string(768077553),StringComparison.InvariantCultureIgnoreCase) )
								{
									reader.Read();
								}
								reader.Read();
							}
							clipPath.Path=reader.GetAttribute(pdfcontext.@string(768077560));
							clipPath.Transform=reader.GetAttribute(pdfcontext.@string(768077568));
							reader.Read();
							// The key wraps the ID in the prefix and suffix used by references
							// elsewhere, so the lookup by reference attribute further down finds
							// it.
							clipPathMap[pdfcontext.@string(768081344)+clipPath.ID+pdfcontext.@string(768081328)]=clipPath;
						}
					}
					else if (reader.Name.Equals(pdfcontext.@string(768078431), StringComparison.InvariantCultureIgnoreCase))
					{
						if (reader.NodeType==XmlNodeType.Element)
						{
							var id=reader.GetAttribute(pdfcontext.@string(768078447));
							clipPath=null;
							clipPathMap.TryGetValue(id, out clipPath);
							if (clipPathMap==null) clipPath=new ClipPath();
							// Clip states form a chain back to the parent, so nested clipping
							// groups restore the outer clip when their end element pops back.
							clipState=new ClipState(clipState);
							clipState.ClipPath=clipPath;
						}
						else if (reader.NodeType==XmlNodeType.EndElement && clipState!=null)
						{
							clipState = clipState.Parent;
						}
					}
					else if (_textObjectData || artifactToggle != null)
					{
						if (reader.Name.Equals(pdfcontext.@string(768078466), StringComparison.InvariantCultureIgnoreCase))
						{
							if (reader.NodeType==XmlNodeType.Element)
							{
								string action = reader.GetAttribute(pdfcontext.@string(768078478));
								if (action != null)
								{
									if (_textObjectData)
									{
										var pdfTextObject =action==pdfcontext.@string(768081321);
										var pdfTextObjectWithImplicitEnd = action == pdfcontext.@string(768081330);
										var otherTextObject=false;

										if (textObject!=null && ! pdfTextObjectWithImplicitEnd)
										{
											string command = PageContents.GetCommand(action);
											pdfTextObjectWithImplicitEnd = !textObjectNames.Contains(command);
											otherTextObject = pdfTextObjectWithImplicitEnd;
										}

										if (!pdfTextObject && !pdfTextObjectWithImplicitEnd) continue;

										string contentID = reader.GetAttribute(pdfcontext.@string(768006096));
										var streamOffset = reader.GetAttribute(pdfcontext.@string(768077549));

										// Text objects can be nested. The open one is pushed so
										// that a later end marker can restore it after the inner
										// one is closed.
										if (pdfTextObject)
										{
											// save nested tobj
											if (textObject!=null) textObjectStack.Push(textObject);

											textObject=new TextObject();
											textObject.StreamID=contentID;
											textObject.StreamOffsetStart=streamOffset;
										}
										else
										{
											if (textObject == null)
											{
												// An end marker with no open text object and an
												// empty stack is ignored instead of throwing.
												if (textObjectStack.Count <= 0) continue;
												textObject = textObjectStack.Pop();
											}

											textObject.StreamOffsetEnd = streamOffset;
											textObject.EndTextImplicit=otherTextObject;
											textObject = null;
										}
									}

									if (artifactToggle != null)
									{
										var inActualText = action.EndsWith(pdfcontext.@string(768077577), StringComparison.Ordinal);
										var inArtifact = action.EndsWith(pdfcontext.@string(768077593), StringComparison.Ordinal);
										var inObscured = action.EndsWith(pdfcontext.@string(768077545), StringComparison.Ordinal);

										if (inActualText || inArtifact)
										{
											// save artifact level

											inTextObject = action.StartsWith(pdfcontext.@string(768081330));
											var hasActualText = inTextObject && action.Contains(pdfcontext.@string(768081267));
											artifactToggle.Push(new UseArtifactToggle(inTextObject, hasActualText ));

											// Only sections that begin as the text-object kind
											// raise the artifact count, and only those that also
											// carry actual text raise the obscured count. The pop
											// below undoes exactly what was pushed.
											if (inTextObject) artifactIndex++;
											if (hasActualText) obscuredIndex++;
										}
										else if (inObscured && artifactToggle.Count > 0)
										{
											var toggle = artifactToggle.Pop();
											if (toggle.inArtifact) artifactIndex--;
											if (toggle.inObscured) obscuredIndex--;
										}
									}
								}
							}
						}
					}
				}
			}
		}
		#endregion
	}
}
