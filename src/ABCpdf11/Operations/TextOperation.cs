/*
 * Extracts readable text from PDF pages by parsing the SVG XML that PageContents produces for each
 * page into text operators, filtering them by page, region and clip path, and joining the
 * survivors into one string. GetText records the requested rectangles and pages and calls
 * GetTextFromContents. That method builds the per-page operator lists once, then builds the
 * fragment selection and caches it in m_Select until the request or a setting that clears it
 * changes. Concatenate applies character substitutions, hyphen removal and optional bidirectional
 * reordering, and stamps each fragment's StartPos with its offset in the result. Select and Group
 * work on that cached selection, so GetText must run first.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Text;
using System.Xml;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf14.Internal.Drawing;

namespace WebAlvetor.ABCpdf11.Operations {
	/// <summary>
	/// Used to analyse and extract the text.
	/// </summary>
	[ Category("Component") ]
	[ Description("Operation to analyse and extract the text in a document.") ]
	public sealed class TextOperation {

		/// <summary>
		/// Gets or sets the contents to be analysed.
		/// </summary>
		public PageContents PageContents {
			get { return m_PageContents; }
			set { m_PageContents = value; }
		}

		/// <summary>
		/// Gets or sets the script direction for text in the document.
		/// </summary>
		public XTextStyle.DirectionType Direction {
			// Sort uses this only while m_Select is being rebuilt, but Concatenate reads it on
			// every call; the default value turns off both sorting and bidirectional handling.
			get { return m_Direction; }
			set { m_Direction = value; }
		}

		/// <summary>
		/// Gets or sets word affinity.
		/// </summary>
		public double WordAffinity {
			// Changing this does not clear the cached selection; Concatenate and Group read it on
			// each call, so the next GetText picks it up anyway.
			get { return m_WordAffinity; }
			set { m_WordAffinity = value; }
		}

		/// <summary>
		/// Gets or sets tab affinity.
		/// </summary>
		public double TabAffinity {
			get { return m_TabAffinity; }
			// A change discards m_Select, so the next GetText reselects fragments instead of
			// reusing the cached list.
			set { if (m_TabAffinity != value) m_Select = null; m_TabAffinity = value; }
		}

		/// <summary>
		/// Gets or sets tab character.
		/// </summary>
		public char TabChar {
			get { return m_TabChar; }
			set { if (m_TabChar != value) m_Select = null; m_TabChar = value; }
		}

		/// <summary>
		/// Gets or sets the hyphenation mode.
		/// </summary>
		public bool Hyphenation {
			// Read by Concatenate on each call, so it needs no cache reset.
			get { return m_Hyphenation; }
			set { m_Hyphenation = value; }
		}

		/// <summary>
		/// Gets or sets textual substitutions.
		/// </summary>
		public IDictionary<char, string> Substitutions {
			get { return m_Substitutions; }
			set { m_Substitutions = value; }
		}

		/// <summary>
		/// Gets or sets whether to include text that is excluded by the clipping rectangle.
		/// </summary>
		/// <remarks>
		/// If set the coordinates of the text will no longer necessarily reflect the current rendering of the <see cref="Doc"/>.
		/// </remarks>
		public bool ShowClippedText {
			get { return m_ClippedText; }
			// When true and no rectangles are given, selection keeps every parsed line without
			// testing clip paths; a change discards m_Select.
			set { if (m_ClippedText != value) m_Select = null; m_ClippedText = value; }
		}

		/// <summary>
		/// Gets or sets whether to include text that was considered part of a nominally blocked or invisible layer.
		/// </summary>
		public bool ShowObscuredText {
			// Read only while the page XML is parsed, which happens once per instance when
			// m_PageXmlTextLines is first built, so set it before the first GetText.
			get { return m_BlindedText; }
			set { m_BlindedText = value; }
		}

		/// <summary>
		/// Gets or sets whether to include text considered part of a document artifact (such as headers, footers, watermarks, etc.).
		/// </summary>
		public bool ShowArtifactText {
			// Like ShowObscuredText, this is read only during the one-time parse of the page XML.
			get { return m_ArtifactText; }
			set { m_ArtifactText = value; }
		}

		/// <summary>
		/// Gets or sets the tolerance used when deciding whether clipped characters are selected.
		/// </summary>
		public double ClippedTextTolerance {
			// Read during selection to widen or narrow the area tested per character; changing it
			// does not discard m_Select by itself.
			get { return m_ClippedTextTolerance; }
			set { m_ClippedTextTolerance = value; }
		}

		/// <summary>
		/// Gets whether the text object should also be collected.
		/// </summary>
		[ DebuggerBrowsable( DebuggerBrowsableState.Never ) ]
		internal bool TextObjects {
			get { return m_TextObjects; }
			// Read during the one-time parse, where it enables tracking of text object boundaries;
			// a change discards m_Select.
			set { if (m_TextObjects != value) m_Select = null; m_TextObjects = value; }
		}

		/// <summary>
		/// Include native color information in coordinate output.
		/// </summary>
		public bool NativeColors {
			// Read during the one-time parse, when each text operator copies an extra colour
			// attribute.
			get { return m_NativeColors; }
			set { m_NativeColors = value; }
		}

        /// <summary>
        /// TextOperation constructor.
        /// </summary>
        [ Category("Settings") ]
		[ Description("TextOperation constructor.") ]
		public TextOperation( Doc doc ) {
			// Images and non-clipping path operators are excluded because only text and clip paths
			// are read from the page XML.
			m_PageContents = new PageContents( doc );
			m_PageContents.ExternalizeImages = false;
			m_PageContents.IncludeImages = false;
			m_PageContents.ExcludeInlineImageOperators = true;
			m_PageContents.ExcludeNonClippingPathOperators = true;
			// Seeds substitutions for single and double quotation marks and primes, hyphen and
			// dash characters, and the ligatures ﬀ to ﬆ; each quote, prime or dash group shares
			// one replacement string, and ﬅ and ﬆ share one.
			m_Substitutions.Add( '‘', am.bkh(-420754555) );
			m_Substitutions.Add( '’', am.bkh(-420754555) );
			m_Substitutions.Add( '‚', am.bkh(-420754555) );
			m_Substitutions.Add( '‛', am.bkh(-420754555) );
			m_Substitutions.Add( '′', am.bkh(-420754555) );
			m_Substitutions.Add( '‵', am.bkh(-420754555) );
			m_Substitutions.Add( '“', am.bkh(-420754547) );
			m_Substitutions.Add( '”', am.bkh(-420754547) );
			m_Substitutions.Add( '„', am.bkh(-420754547) );
			m_Substitutions.Add( '‟', am.bkh(-420754547) );
			m_Substitutions.Add( '″', am.bkh(-420754547) );
			m_Substitutions.Add( '‶', am.bkh(-420754547) );
			m_Substitutions.Add( '‐', am.bkh(-420750296) );
			m_Substitutions.Add( '‑', am.bkh(-420750296) );
			m_Substitutions.Add( '‒', am.bkh(-420750296) );
			m_Substitutions.Add( '–', am.bkh(-420750296) );
			m_Substitutions.Add( '—', am.bkh(-420750296) );
			m_Substitutions.Add( '―', am.bkh(-420750296) );
			m_Substitutions.Add( 'ﬀ', am.bkh(-420754248) );
			m_Substitutions.Add( 'ﬁ', am.bkh(-420754255) );
			m_Substitutions.Add( 'ﬂ', am.bkh(-420754258) );
			m_Substitutions.Add( 'ﬃ', am.bkh(-420754265) );
			m_Substitutions.Add( 'ﬄ', am.bkh(-420754275) );
			m_Substitutions.Add( 'ﬅ', am.bkh(-420754293) );
			m_Substitutions.Add( 'ﬆ', am.bkh(-420754293) );
		}

		/// <summary>
		/// Extracts the text of the document's current page only; ShowObscuredText is set before
		/// GetText because it is consumed when the page XML is parsed.
		/// </summary>
		internal static string GetPageText( Doc doc, bool includeAnnotations ) {
			TextOperation	op = new TextOperation( doc );

			op.PageContents.Flatten = false;
			op.PageContents.IncludeAnnotations = includeAnnotations;
			op.ShowObscuredText = false;

			op.PageContents.AddPages( doc.PageNumber );

			string text = op.GetText();

			return text;
		}

		/// <summary>
		/// Gets text from regions, or the whole page.
		/// </summary>
		/// <returns>The text in the document.</returns>
		public string GetText() {
			// Null rectangles and null pages mean no region test and no page filter, so every page
			// added to PageContents contributes.
			return GetText( null, null );
		}

		/// <summary>
		/// Gets text from a specific region and page.
		/// </summary>
		public string GetText( XRect rect, int pageNumber ) {
			// A null rect gives whole-page extraction, but the page filter still limits the result
			// to pageNumber.
			return GetText( rect == null ? null : new XRect[] { rect }, new int[] { pageNumber });
		}

		/// <summary>
		/// Gets text from specific regions and pages.
		/// </summary>
		public string GetText( XRect[] rects, int[] pageNumbers ) {

			// Compares the request with the previous one so that an identical request reuses the
			// cached selection.
			int i;
			bool	sameRects = true;
			bool	samePageNumbers = true;

			if (m_Rects != null || rects != null) {
				var oldRectCount = m_Rects == null ? 0 : m_Rects.Length;
				var newRectCount = rects == null ? 0 : rects.Length;
				sameRects = oldRectCount == newRectCount;
				if (sameRects) {
					for (i = 0; i < oldRectCount; i++) {
						// Rectangles count as unchanged when they are the same object or compare
						// equal by value.
						sameRects = object.ReferenceEquals(m_Rects[i], rects[i]) || m_Rects[i].Equals(rects[i]);
						if (!sameRects) break;
					}
				}
				// An empty request that matches an empty history is normalised to null.
				if (sameRects && newRectCount == 0) {
					rects = null;
				}
			}

			if (m_PageNumbers != null || pageNumbers != null) {
				var oldPageCount = m_PageNumbers == null ? 0 : m_PageNumbers.Length;
				var newPageCount = pageNumbers == null ? 0 : pageNumbers.Length;
				samePageNumbers = oldPageCount == newPageCount;
				if (samePageNumbers) {
					for (i = 0; i < oldPageCount; i++) {
						samePageNumbers = m_PageNumbers[i] == pageNumbers[i];
						if (!samePageNumbers) break;
					}
				}
				if (samePageNumbers && newPageCount == 0) {
					pageNumbers = null;
				}
			}
			
			// On any change the selection is discarded and the request is copied, so later changes
			// to the caller's arrays cannot alter the cached request.
			if (!sameRects || !samePageNumbers) {
				m_Select = null;
				m_SubstituteMinChar = '\0';
				m_SubstituteMaxChar = '\0';
				m_Rects = rects == null ? null : Array.ConvertAll( rects, r => r == null ? null : new XRect( r ));
				m_PageNumbers = pageNumbers == null ? null : (int[])pageNumbers.Clone();
			}

			return GetTextFromContents();
		}
		
		/// <summary>
		/// Gets the selected text from the contents.
		/// </summary>
		/// <returns>The text contents.</returns>
		internal string GetTextFromContents() {

			// With no PageContents there is no XML to parse, so the call fails immediately.
			if (m_PageContents == null)
				throw PDFException.Transcode(new NullReferenceException(am.bkh(-420765117)), false);

			// The parse runs once per instance; later calls reuse these lines, so settings read
			// during parsing must be set beforehand.
			if (m_PageXmlTextLines == null) {
				m_PageXmlTextLines = new SortedDictionary<int, List<DrawTextOperator>>();
				foreach ( KeyValuePair<int, PageContents.PageXmlData> entry in m_PageContents.PageXml )
					AddPageXmlTextLines( entry.Key, entry.Value );
			}

			// The selection is rebuilt only when it has been discarded; otherwise the cached
			// fragments are concatenated again.
			if (m_Select == null) {

				// A null filter accepts every page; otherwise lookups are constant time per page
				// key.
				HashSet<int> pageFilter = m_PageNumbers == null ? null : new HashSet<int>(m_PageNumbers);
				m_Select = new List<TextFragment>();

				// An empty rectangle array is treated the same as none.
				var skipClipping = m_Rects == null || m_Rects.Length == 0;

				// With no region and clipped text wanted, every line on each accepted page is kept
				// whole, including lines with empty raw text.
				if (skipClipping && m_ClippedText) {
				
					// need to return clipped text, but we just return everything

					foreach ( KeyValuePair<int, List<DrawTextOperator>> entry in m_PageXmlTextLines ) {

						if (pageFilter == null || pageFilter.Contains(entry.Key)) {
							foreach ( DrawTextOperator textLine in entry.Value ) {
								TextFragment fragment = new TextFragment(textLine);
								m_Select.Add(fragment);
							}
						}
					}

				} else {

					// With a tolerance each character is tested as an area rather than a centre
					// point; for a tolerance of 0.2, extra is 0.1, giving na 0.4 to na2 0.6 and nb
					// about 0.2 to nb2 about 0.4.
					var tolerance = Math.Abs(m_ClippedTextTolerance);
					var na = 0.0;
					var nb = 1.0;
					var na2 = 0.0;
					var nb2 = 0.0;
					if (tolerance > 0.0001) {
						var extra = m_ClippedTextTolerance / 2.0;
						nb = 0.3f - extra;
						nb2 = 0.3f + extra;
						na = 0.5 - extra;
						na2 = 0.5 + extra;
					}

					foreach ( KeyValuePair<int, List<DrawTextOperator>> entry in m_PageXmlTextLines ) {

						if (pageFilter != null && !pageFilter.Contains(entry.Key)) continue;

						foreach ( DrawTextOperator textLine in entry.Value ) {

							// Empty lines are skipped because the per-character point count below
							// divides by the text length.
							if (textLine.RawText.Length == 0) continue;

							// The clip path test is needed only when clipped text is hidden and
							// the line was drawn under a clip state.
							var skipTextLineClipping = m_ClippedText || textLine.ClipState == null;

							TextFragment fragment = new TextFragment(textLine);
							// A line is considered when some rectangle intersects it; contained
							// becomes true as soon as one rectangle holds it entirely.
							var drawClipRect = skipClipping;
							var contained = skipClipping;
							if (!skipClipping) {
								foreach ( XRect rect in m_Rects) {
									if (rect == null || !rect.IntersectsWith(fragment.Rect)) continue;
									drawClipRect = true;
									contained = rect.Contains(fragment.Rect);
									if (contained) break;
								}
							}
							if (!drawClipRect) continue;

							// A fully contained line that needs no clip test is kept whole without
							// per-character work.
							if (contained && skipTextLineClipping) {
								m_Select.Add(fragment);
							} else {

								PointV[] pts;
								int processed;
								bool anySelected;

								// only get the exact points if there is a tolerance
								pts = tolerance > 0.0001 ? fragment.GetCharacterCenterAreas(na, na2, nb, nb2) : fragment.GetCharacterCenterPoints();
								// Points are laid out per character, so with 5 characters and 20
								// points each character owns 4 consecutive points.
								processed = pts.Length / textLine.RawText.Length;

								var selected = new bool[textLine.RawText.Length];
								// Without rectangles only the clip test below can deselect
								// characters.
								if (skipClipping) {
									for (int j = 0; j < selected.Length; j++) {

										selected[j] = true;
									}
								} else {
									// A character is selected when all its points fall inside one
									// rectangle; results from separate rectangles are combined
									// with OR.
									foreach ( XRect rect in m_Rects) {
										if (rect == null) continue;

										for (int j = 0; j < selected.Length; j++) {

											bool b = true;

											for (int k = 0; k < processed; k++) {
												PointV p = pts[j * processed + k];
												b = b && rect.Contains(p.X, p.Y);
												if (!b) break;
											}
											selected[j] = selected[j] || b;
										}
									}
								}

								// Characters already selected are dropped if any of their points
								// lies outside the line's clip region.
								if (!skipTextLineClipping) {
									for (int j = 0; j < selected.Length; j++) {
										if (selected[j]) {
											for (int k = 0; k < processed; k++) {
												selected[j] = selected[j] && fragment.IsInsideClipRegion(pts[j * processed + k]);
												if (!selected[j]) break;
											}
										}
									}
								}

								// Lines with no selected characters add no fragments.
								anySelected = false;
								for (int j = 0; j < selected.Length; j++)
									anySelected = anySelected || selected[j];

								if (anySelected) {

									// add all the consequtive set flags as a sequence of fragments
									int startIndex = 0;
									int endIndex;
									int lastIndex = selected.Length - 1;

									// Emits one fragment for each run of selected characters; for
									// selected F,T,T,F,T this adds runs starting at 1 with length
									// 2 and at 4 with length 1.
									do {
										while (startIndex < lastIndex && !selected[startIndex])
											startIndex++;

										for (endIndex = startIndex; endIndex < lastIndex && selected[endIndex]; endIndex++) {
										}

										// handle the case where we started at the "end" and counted one too many
										if (!selected[endIndex] && endIndex > startIndex) endIndex--;

										// Guards the case where the scan reached the last
										// character and it is unselected, which adds nothing.
										if (selected[startIndex]) m_Select.Add(new TextFragment(textLine, startIndex, endIndex - startIndex + 1));

										startIndex = endIndex + 1;
									} while (startIndex < lastIndex);

								}

							}
						}
					}
				}

				// Sorting happens only here, while the selection is rebuilt; the default direction
				// keeps the parse order.
				if (m_Direction != default(XTextStyle.DirectionType))
					Sort(m_Select, 1.0, m_Direction == XTextStyle.DirectionType.LeftToRight ? false : true);

			}

			return Concatenate(m_Select);
		}


		/// <summary>
		/// Orders fragments by Descent, larger first; fragments whose Descent values differ by at
		/// most the tolerance count as one line and are ordered by Left, ascending or, when reverse
		/// is set, descending. With tolerance 1.0, Descents 700 and 699.5 share a line while 700
		/// sorts before 650.
		/// </summary>
		private static void Sort( List<TextFragment> fragments, double tolerence, bool reverse) {
			fragments.Sort(delegate(TextFragment a, TextFragment b) {
				int v = 0;
				double d = a.DrawText.Descent - b.DrawText.Descent;
				if (Math.Abs(d) <= tolerence) {
					d = a.Left - b.Left;
					if (!reverse) {
						if (d > 0.0) {
							v = 1;
						} else if (d < 0.0) {
							v = -1;
						}
					} else {
						if (d < 0.0) {
							v = 1;
						} else if (d > 0.0) {
							v = -1;
						}
					}
				} else {
					if (d < 0.0) {
						v = 1;
					} else {
						v = -1;
					}
				}
				return v;
			});
		}



		/// <summary>
		/// Streams one page's XML once, turning text elements into DrawTextOperator entries in
		/// document order. Clip paths, clip groups, text object boundaries and hidden-group depth
		/// are tracked as the reader moves forward, and each operator captures the clip state and
		/// text object current when it is read.
		/// </summary>
		private void AddPageXmlTextLines( int pageId, PageContents.PageXmlData pageXmlData ) {
			XmlReader xml = null;
			TextReader textReader = null;

			try {
				textReader = pageXmlData.Svg.NewTextReader();
				XmlReaderSettings settings = new XmlReaderSettings();
				// Fragment conformance lets the page XML be read even if it has more than one
				// top-level node.
				settings.ConformanceLevel = ConformanceLevel.Fragment;
				settings.IgnoreWhitespace = true;
				settings.IgnoreComments = true;
				xml = XmlReader.Create(textReader, settings);

				// we expect a "direct" structure
				var textLines = new List<DrawTextOperator>();
				// The page gets a list even if it holds no text, so each parsed page appears in
				// m_PageXmlTextLines.
				m_PageXmlTextLines[pageId] = textLines;
				Dictionary<String, ClipPath> clipPaths = new Dictionary<String, ClipPath>();
				ClipState clipState = null;
				XTransform svgConversionTransform = null;
				TextObject textObject = null;
				// The comma-separated command list is needed only when text objects are tracked;
				// it identifies commands that do not end the open text object.
				var textObjectsIdCache = m_TextObjects ? new HashSet<String>(am.bkh(-420754304).Split(new char[] { ',' })) : null;

				// Depth tracking is skipped entirely when both show flags are set, because then no
				// text is dropped.
				var textObjectDepth = m_ArtifactText && m_BlindedText ? null : new Stack<NesDepth>();
				int obscuredTextDepth = 0;
				int artifactTextDepth = 0;

				var textObjectStack = new Stack<TextObject>();

				while (xml.Read()) {

					// The transform attribute is inverted so ClipPath can map SVG coordinates back
					// to PDF space.
					if (xml.Name.Equals(am.bkh(-420764762), StringComparison.InvariantCultureIgnoreCase)) {
						if (xml.NodeType == XmlNodeType.Element) {
							svgConversionTransform = new XTransform(xml.GetAttribute(am.bkh(-420754421)));
							svgConversionTransform.Invert();
						}

					} else if (xml.Name.Equals(am.bkh(-420754309), StringComparison.InvariantCultureIgnoreCase)) {
						// Text inside groups counted by obscuredTextDepth or artifactTextDepth is
						// dropped unless the flag tested alongside that counter is set.
						if (m_ArtifactText || obscuredTextDepth == 0)
							if (m_BlindedText || artifactTextDepth == 0)
								if (xml.NodeType == XmlNodeType.Element) {
									DrawTextOperator drawTextOperator = new DrawTextOperator();
									drawTextOperator.PageContents = m_PageContents;
									drawTextOperator.PageID = pageId;
									drawTextOperator.Trm = xml.GetAttribute(am.bkh(-420754314));
									drawTextOperator.Tf = xml.GetAttribute(am.bkh(-420754336));
									drawTextOperator.fill = xml.GetAttribute(am.bkh(-420754339));
									if (m_NativeColors)
										drawTextOperator.nonStroke = xml.GetAttribute(am.bkh(-420754360));
									drawTextOperator.widths1000 = xml.GetAttribute(am.bkh(-420753988));
									drawTextOperator.StreamID = xml.GetAttribute(am.bkh(-420764791));
									drawTextOperator.StreamOffset = xml.GetAttribute(am.bkh(-420764676));
									drawTextOperator.StreamLength = xml.GetAttribute(am.bkh(-420764697));
									drawTextOperator.ClipState = clipState;
									drawTextOperator.TextObject = textObject;
									// The node after the text element is either a span child or
									// the text node itself.
									if (xml.Read()) {
										if (xml.Name.Equals(am.bkh(-420754003), StringComparison.InvariantCultureIgnoreCase)) {
											drawTextOperator.TextSpan = new List<DrawTextOperator>();
											do {
												drawTextOperator.Trm = xml.GetAttribute( am.bkh(-420754314) ); // more accurate trm per text span
												drawTextOperator.widths1000 = xml.GetAttribute(am.bkh(-420753988));
												drawTextOperator.textLength = xml.GetAttribute(am.bkh(-420754023));
												drawTextOperator.TextSpanIndex = drawTextOperator.TextSpan.Count;
												drawTextOperator.RawText = xml.ReadString();
												// Each span becomes its own operator copied from the
												// shared parent, with the span's own Trm, widths,
												// length and index.
												DrawTextOperator spanOperator = new DrawTextOperator(drawTextOperator);
												spanOperator.TextSpan.Add(spanOperator);
												textLines.Add(spanOperator);
												if (textObject != null) textObject.TextOperators.Add(spanOperator);
											} while (xml.ReadToNextSibling(am.bkh(-420754003)));
											continue;
										}
										// Without spans the current node's value is the whole text
										// of the element.
										drawTextOperator.RawText = xml.Value; 
										textLines.Add(drawTextOperator);
										if (textObject != null) textObject.TextOperators.Add(drawTextOperator);
										continue;
									}
								}

					} else if (xml.Name.Equals(am.bkh(-420754034), StringComparison.InvariantCultureIgnoreCase)) {
						if (xml.NodeType == XmlNodeType.Element) {
							ClipPath cp = new ClipPath();
							cp.PageContents = m_PageContents;
							cp.PageID = pageId;
							cp.SvgToPdfTransform = svgConversionTransform;
							cp.ID = xml.GetAttribute(am.bkh(-420753927));
							xml.Read();
							// Nested child elements with this name are skipped in start and end
							// pairs so that the reader ends on the element carrying the path
							// attributes.
							while (xml.Name.Equals(am.bkh(-420753930), StringComparison.InvariantCultureIgnoreCase)) {
								xml.Read();
								while (!xml.Name.Equals(am.bkh(-420753930), StringComparison.InvariantCultureIgnoreCase)) {
									xml.Read();
								}
								xml.Read();
							}
							cp.Path = xml.GetAttribute(am.bkh(-420753939));
							cp.Transform = xml.GetAttribute(am.bkh(-420753947));
							xml.Read();
							// Paths are stored under the decorated form of their ID, which is the
							// form that clip group attributes look up.
							clipPaths[am.bkh(-420753963) + cp.ID + am.bkh(-420753983)] = cp;
						}
					} else if (xml.Name.Equals(am.bkh(-420754119), StringComparison.InvariantCultureIgnoreCase)) {
						if (xml.NodeType == XmlNodeType.Element) {
							string clipPathId = xml.GetAttribute(am.bkh(-420754127));
							ClipPath cp = null;
							clipPaths.TryGetValue(clipPathId, out cp);
							if (clipPaths == null)
								cp = new ClipPath();
							// Each clip group chains a new state to its parent, and the end
							// element restores the parent, so clip states mirror the XML nesting.
							clipState = new ClipState(clipState);
							clipState.ClipPath = cp;
						} else if (xml.NodeType == XmlNodeType.EndElement)
							if (clipState != null)
								clipState = clipState.Parent;
					} else if (m_TextObjects || textObjectDepth != null) {
						// Elements without a description attribute are ignored here.
						if (xml.Name.Equals(am.bkh(-420754143), StringComparison.InvariantCultureIgnoreCase)) {
							if (xml.NodeType == XmlNodeType.Element) {
								String description = xml.GetAttribute(am.bkh(-420764772));
								if (description != null) {
									if (m_TextObjects) {
										bool startsBT = description == am.bkh(-420771036);
										bool startsTransparencyLayer = description == am.bkh(-420771043);
										bool endsTextImplicitly = false;
										// Inside an open text object, any command not in the
										// cached list ends the object implicitly.
										if (textObject != null && !startsTransparencyLayer) {
											string command = PageContents.GetCommand(description);
											startsTransparencyLayer = !textObjectsIdCache.Contains(command);
											endsTextImplicitly = startsTransparencyLayer;
										}
										// When text objects are tracked, an element that neither
										// starts nor ends one continues the loop, so the depth
										// tracking below does not see it.
										if (startsBT || startsTransparencyLayer) {
											var streamId = xml.GetAttribute(am.bkh(-420764791));
											var offsetFrom = xml.GetAttribute(am.bkh(-420764676));
											// start text object
											if (startsBT) {
												// nested text object
												if (textObject != null)
													textObjectStack.Push(textObject);
												textObject = new TextObject();
												textObject.StreamID = streamId;
												textObject.StreamOffsetStart = offsetFrom;
											} else {
												// end text object
												if (textObject == null)
													if (textObjectStack.Count > 0)
														textObject = textObjectStack.Pop();
														else continue;
												// An end with no open object resumes the last pushed
												// object; with none pushed the element is skipped.
												textObject.StreamOffsetEnd = offsetFrom;
												textObject.EndTextImplicit = endsTextImplicitly;
												textObject = null;
											}
										} else continue;
									}
									// Group and layer descriptions push a record of which counters
									// they raised; the matching graphics-state description pops it
									// and lowers the same counters.
									if (textObjectDepth != null) {
										bool isTransparencyGroup = description.EndsWith(am.bkh(-420770709));
										bool isTransparencyLayer = description.EndsWith(am.bkh(-420770719));
										bool isGraphicsStateOperation = description.EndsWith(am.bkh(-420770691));
										if (isTransparencyGroup || isTransparencyLayer) {
											bool obscuresText = description.StartsWith(am.bkh(-420754145));
											bool clipsText = obscuresText && description.Contains(am.bkh(-420754161));
											textObjectDepth.Push(new NesDepth(obscuresText, clipsText));
											if (obscuresText)
												obscuredTextDepth++;
											if (clipsText)
												artifactTextDepth++;
										}
										else if (isGraphicsStateOperation && textObjectDepth.Count > 0) {
											NesDepth depth = textObjectDepth.Pop();
											if (depth.Obscures)
												obscuredTextDepth--;
											if (depth.Clips)
												artifactTextDepth--;
										}
									}
								}
							}
						}
					}
				}
			} finally {
				// The XML reader and the text reader are both released even if parsing throws.
				if (xml != null)
					xml.Close();
				if (textReader != null)
					textReader.Dispose();
			}
		}


		/// <summary>
		/// Selects a text sub-fragment. 
		/// </summary>
		public IList<TextFragment> Select( int startIndex, int length ) {

			// StartPos values are set by Concatenate, so indices refer to the string returned by
			// the last GetText.
			if (m_Select == null) {
				throw PDFException.Create(am.bkh(-420754055));
			}

			int fragmentIndex;

			// find the closest fragment that starts before the given startIndex
			int fragmentCount = m_Select.Count;
			TextFragment searchFragment = new TextFragment();
			searchFragment.StartPos = startIndex;
			// BinarySearch relies on m_Select being in StartPos order, which Concatenate produces;
			// an empty selection makes fragmentIndex -1, so the loop adds nothing.
			fragmentIndex = m_Select.BinarySearch( searchFragment, new FragmentStartPosComparer());
			if (fragmentIndex < 0) fragmentIndex = ~fragmentIndex;
			if (fragmentIndex >= m_Select.Count) fragmentIndex = m_Select.Count - 1;
			while (fragmentIndex > 0 && m_Select[fragmentIndex].StartPos >= startIndex) fragmentIndex--;

			List<TextFragment> partialFragments = new List<TextFragment>();

			for (int i = fragmentIndex; i < fragmentCount; i++) {

				// Handles the fragment starting just before startIndex and then each later one,
				// until a fragment starts beyond the requested range.
				if (i + 1 >= fragmentCount || m_Select[i + 1].StartPos >= startIndex) {

					TextFragment currentFragment = m_Select[i];

					int currentFragmentStartAt = currentFragment.StartPos;

					// fragment is after the end of what we're looking for, so give up
					if (currentFragmentStartAt > (startIndex + length)) break;

					// the amount of space we're looking to fill in the fragment offset
					int fragmentOffset = startIndex - currentFragmentStartAt;

					// the amount of space we need left to fill
					int currentLength = fragmentOffset + length - fragmentOffset;
					// For startIndex 10 and length 5, a fragment at StartPos 13 gives offset -3,
					// so only 2 characters remain to be taken from its start.
					if (fragmentOffset < 0) {
						currentLength = currentLength + fragmentOffset;
						fragmentOffset = 0;
					}

					// the amount of the fragment left to use
					int fragmentLength = currentFragment.DrawTextLength - fragmentOffset;
					int currentFragmentUsedLength = Math.Min(currentLength, fragmentLength);

					// Worked example: a fragment at StartPos 8 with DrawTextLength 6 gives offset
					// 2, 4 usable characters and 4 taken.
					int relativeDrawTextStart = fragmentOffset + currentFragment.DrawTextStartPos;

					// add a partial fragment
					if (currentFragmentUsedLength > 0) {
						// A fragment used entirely is returned as is; otherwise a sub-fragment
						// covering just the overlap is created.
						if (relativeDrawTextStart != currentFragment.DrawTextStartPos || currentFragmentUsedLength != currentFragment.DrawTextLength) {
							currentFragment = new TextFragment(currentFragment, relativeDrawTextStart, currentFragmentUsedLength);
						}

						partialFragments.Add(currentFragment);
					}
				}
			}

			return partialFragments;
		}

		/// <summary>
		/// Groups consecutive text fragments into groups based on text joins.
		/// </summary>
		public IList<TextGroup> Group(IList<TextFragment> fragments) {

			List<TextGroup> groups = new List<TextGroup>();

			TextFragment last = null;
			foreach (TextFragment current in fragments) {

				// The first fragment and every line-end join start a new group; other joins extend
				// the latest group.
				TextFragment.JoinType join = last == null ? TextFragment.JoinType.LineEnd : TextFragment.GetJoin(last, current, m_WordAffinity, m_TabAffinity, m_TabChar, this.m_Direction != default(XTextStyle.DirectionType));

				if (join == TextFragment.JoinType.LineEnd) {
					TextGroup textGroup = new TextGroup();
					textGroup.AddTextFragment(TextFragment.JoinType.None, current, m_TabChar);
					groups.Add(textGroup);
				} else {
					groups[groups.Count - 1].AddTextFragment(join, current, m_TabChar);
				}

				last = current;
			}

			return groups;
		}

		/// <summary>
		/// Builds the output text while setting each fragment's StartPos to the offset of its text,
		/// which Select depends on.
		/// </summary>
		internal string Concatenate(List<TextFragment> matches) {

			SubstituteInit();

			StringBuilder builder = new StringBuilder();

			Bidi bi = null;
			// With a direction set, text goes through Bidi, which is given this builder as its
			// Text and records a start position for each fragment.
			if (this.m_Direction != default(XTextStyle.DirectionType)) {
				bi = new Bidi( Bidi.ConversionType.GlyphsToChars, m_Direction == XTextStyle.DirectionType.LeftToRight ? Bidi.Direction.LeftToRight : Bidi.Direction.RightToLeft);
				bi.Text = builder;
				bi.StartPositions = new List<int>();
			}

			TextFragment last = null;
			bool promoteSurpressedLineEnd = false;
			foreach (TextFragment textFragment in matches) {

				// Substitution runs before the join is chosen, but the hyphen test below reads the
				// fragment's unsubstituted raw text.
				string text = Substitute(textFragment.Text);

				TextFragment.JoinType join = textFragment.Join(last, m_WordAffinity, m_TabAffinity, m_TabChar, bi != null);

				bool hyphenRemoved = false;
				// pdf text doesn't retain hyphens, so to make our text more readable we 
				// remove them if we get a word wrap hyphen (HTML text also removes some
				// hyphens, but because of the way the layout works, not all)
				if (bi == null && m_Hyphenation && join == TextFragment.JoinType.LineEnd) {
					// A line that ends in the string the constructor maps dashes to, after a
					// letter or alone, is treated as a wrapped word.
					string normalized = last.RawText.Normalize();
					if (normalized.EndsWith(am.bkh(-420750296), StringComparison.Ordinal)) {
						if (normalized.Length <= 1 || Char.IsLetter(normalized[normalized.Length - 2])) {
							hyphenRemoved = true;
						}
					}
				}

				// Drops the hyphen's one character from the builder and joins the next fragment
				// directly, so that the line break is deferred.
				if (hyphenRemoved) {
					builder.Length -= 1;
					join = TextFragment.JoinType.None;
				}

				if (promoteSurpressedLineEnd) {
					// The deferred line end is placed at the next non-default join; for example,
					// "exam-" then "ple" yields "example" with the break moved later.
					if (promoteSurpressedLineEnd && join != default(TextFragment.JoinType)) {
						join = TextFragment.JoinType.LineEnd;
						promoteSurpressedLineEnd = false;
					}

					if (promoteSurpressedLineEnd) {
						// we may need to remove extra whitespace
						// this does mean that zero width characters
						// may trigger hyphenation
						for (int i = 0; i < text.Length; i++) {
							// If the join is default, the break replaces the first whitespace
							// character, and the text before it stays on the current line.
							if (Char.IsWhiteSpace(text[i])) {
								builder.Append(text, 0, i);
								text = text.Substring(i + 1, text.Length - i - 1);
								join = TextFragment.JoinType.LineEnd;
								promoteSurpressedLineEnd = false;
								break;
							}
						}
					}
				}

				builder.Append( TextFragment.GetJoinString( join, m_TabChar ) );

				// StartPos points just after the join string, where this fragment's text begins.
				textFragment.StartPos = builder.Length;

				if (bi != null) {
					bi.Append( text );
				} else {
					builder.Append( text );
				}

				if (hyphenRemoved)
					promoteSurpressedLineEnd = true;

				last = textFragment;
			}

			// After Flush, reordered start positions are copied back in fragment order and the
			// list is re-sorted so Select can binary-search it.
			if (bi != null) {
				bi.Flush();
				for (int i = 0; i < bi.StartPositions.Count; i++) {
					matches[i].StartPos = bi.StartPositions[i];
				}
				matches.Sort(delegate (TextFragment a, TextFragment b) { return a.StartPos - b.StartPos; });
			}

			return builder.ToString();
		}

		/// <summary>
		/// Computes the lowest and highest substitution keys; an empty map leaves min above max, so
		/// Substitute never matches.
		/// </summary>
		internal void SubstituteInit() {
			if (m_Substitutions == null) return;

			this.m_SubstituteMinChar = '\xffff';
			m_SubstituteMaxChar = '\0';
			foreach (KeyValuePair<char, string> pair in m_Substitutions) {
				if (pair.Key < m_SubstituteMinChar)
					m_SubstituteMinChar = pair.Key;
				if (pair.Key > m_SubstituteMaxChar)
					m_SubstituteMaxChar = pair.Key;
			}
		}

		/// <summary>
		/// A quick range check avoids scanning the map for text with no character between the
		/// lowest and highest keys.
		/// </summary>
		internal string Substitute(string text) {

			if (m_Substitutions == null) return text;

			int i;
			bool b = false;

			String s = text;
			for (i = 0; i < s.Length; i++) {
				char c = s[i];
				b = (c >= m_SubstituteMinChar) && (c <= m_SubstituteMaxChar);
				if (b) break;
			}

			// Any character in range triggers a pass over every pair, even if that character
			// itself is not a key.
			if (b) foreach (KeyValuePair<char, string> pair in m_Substitutions) {

				// Single-character replacements use the char overload of Replace; longer ones
				// replace the key as a string.
				if (pair.Value.Length == 1) {
					text = text.Replace(pair.Key, pair.Value[0]);
				} else {
					text = text.Replace(pair.Key.ToString(), pair.Value);
				}
			}

			return text;
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)] private PageContents m_PageContents;
		/// <summary>
		/// Keys sort in ascending order, and SubstituteInit derives its range from them.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] private IDictionary<char, string> m_Substitutions = new SortedList<char,string>();
		/// <summary>
		/// Default affinities, tab character and hyphenation settings are used by joins and
		/// grouping until changed.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] private double m_WordAffinity = 0.15;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] private double m_TabAffinity = 1.0;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] private char m_TabChar = ' ';
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] private bool m_Hyphenation = true;
		/// <summary>
		/// Text is shown by default, whether clipped, obscured or part of an artifact.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] private bool m_ClippedText = true;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] private bool m_BlindedText = true;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] private bool m_ArtifactText = true;
		/// <summary>
		/// Text object tracking is off by default.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] private bool m_TextObjects;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] private double m_ClippedTextTolerance;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] private bool m_NativeColors;
		/// <summary>
		/// Range of substitution keys, recomputed by SubstituteInit on every Concatenate.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] private char m_SubstituteMinChar;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] private char m_SubstituteMaxChar;
		/// <summary>
		/// Per-page text operators keyed by page ID and built once, in ascending page order.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] private SortedDictionary<int, List<DrawTextOperator>> m_PageXmlTextLines;
		/// <summary>
		/// Cached selection, and its StartPos order, reused until a request or setting change sets
		/// it to null.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] private List<TextFragment> m_Select;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] private XTextStyle.DirectionType m_Direction;
		/// <summary>
		/// Copies of the last requested rectangles and page numbers, compared on each GetText.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] private XRect[] m_Rects;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] private int[] m_PageNumbers;

		/// <summary>
		/// Records whether a pushed group raised the obscured counter, the clip counter or both, so
		/// the pop lowers exactly those.
		/// </summary>
		private struct NesDepth {
			[ DebuggerBrowsable( DebuggerBrowsableState.Never ) ]
			internal bool Obscures;
			[ DebuggerBrowsable( DebuggerBrowsableState.Never ) ]
			internal bool Clips;
			internal NesDepth(bool obscures, bool clips) {
				this.Obscures = obscures;
				this.Clips = clips;
			}
		}
	}
}
