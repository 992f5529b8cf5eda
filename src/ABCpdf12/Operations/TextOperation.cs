using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.ComponentModel;
using System.IO;
using System.Xml;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf14.Internal.Drawing;
using WebAlvetor.ABCpdf14.Objects;
using WebAlvetor.ABCpdf14.SVG;
using WebAlvetor.ABCpdf14.Text;

namespace WebAlvetor.ABCpdf12.Operations
{
	#region TextOperation
	/// <summary>
	/// TextOperation is an operation for analyzing the text in a PDF document.
	/// </summary>
	/// <remarks>
	/// <para>
	/// TextOperation allows the visible text in a document to be analyzed using a
	/// number of user configurable settings.
	/// </para>
	/// <para>
	/// To use TextOperation first create an instance by passing in a
	/// compatible PDF Doc to the TextOperation constructor. The returned TextOperation
	/// can then be configured to adjust its analysis.
	/// </para>
	/// <para>
	/// The GetText method is then called, returning a <see cref="string"/>
	/// representing the text with page breaks, line breaks, and general
	/// positioning preserved.
	/// </para>
	/// </remarks>
	/// <seealso cref="Doc">Doc Class</seealso>
	/// <example>
	/// <code lang="C#">
	/// using System;
	/// using WebAlvetor.ABCpdf14;
	/// using WebAlvetor.ABCpdf12.Operations;
	/// using WebAlvetor.ABCpdf14.Internal;
	///
	/// // Extract and output text from a PDF file
	/// using (var doc = new Doc())
	/// {
	/// 	// Read pdf.
	/// 	doc.Read(@"E:\Temp\InputFile.pdf");
	/// 	// Create text operation.
	/// 	var textOperation = new TextOperation(doc);
	/// 	// Extract text.
	/// 	string text = textOperation.GetText();
	/// 	// Print out result.
	/// 	Console.Write(text);
	/// }
	/// </code>
	/// </example>
	[Category("Component")]
	[Description("Operation to analyse and extract the text in a document.")]
	public sealed class TextOperation
	{
		#region Members
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] PageContents pageContents;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] double wordAffinity = 0.15;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] double tabAffinity = 1.0;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] char tabChar = ' ';
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] bool hyphenation = true;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] bool showClippedText = true;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] double clippedTextTolerance;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] bool showArtifactText = true;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] bool showObscuredText = true;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] bool nativeText;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] SortedDictionary<int, List<DrawTextOperator>> drawTextOperatorsByPage;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] List<TextFragment> contentsFragments;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] IDictionary<char, string> substitutions = new SortedList<char, string>();
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] XTextStyle.DirectionType direction;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] double limit;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] bool textObjects;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] char substituteCharLow;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] char substituteCharHigh;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] XRect[] rects;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] int[] pageNumbers;
		#endregion

		#region Constructors
		/// <summary>
		/// TextOperation constructor.
		/// </summary>
		/// <remarks>Doc is copied.</remarks>
		/// <param name="doc">PDF Doc to analyze.</param>
		[Category("Settings")]
		[Description("TextOperation constructor.")]
		public TextOperation(Doc doc)
		{
			// Only text is needed, so images are excluded and non-clipping path operators are
			// dropped, while clipping paths are kept because clip tests depend on them.
			pageContents = new PageContents(doc);
			pageContents.ExternalizeImages = false;
			pageContents.IncludeImages = false;
			pageContents.ExcludeInlineImageOperators = true;
			pageContents.ExcludeNonClippingPathOperators = true;

			// Add common substitutions
			substitutions.Add('\u2018', "'");
			substitutions.Add('\u2019', "'");
			substitutions.Add('\u201a', "'");
			substitutions.Add('\u201b', "'");
			substitutions.Add('\u2032', "'");
			substitutions.Add('\u2035', "'");
			substitutions.Add('\u201c', "\"");
			substitutions.Add('\u201d', "\"");
			substitutions.Add('\u201e', "\"");
			substitutions.Add('\u201f', "\"");
			substitutions.Add('\u2033', "\"");
			substitutions.Add('\u2036', "\"");
			substitutions.Add('\u2010', "-");
			substitutions.Add('\u2011', "-");
			substitutions.Add('\u2012', "-");
			substitutions.Add('\u2013', "-");
			substitutions.Add('\u2014', "-");
			substitutions.Add('\u2015', "-");
			substitutions.Add('\ufb00', "ff");
			substitutions.Add('\ufb01', "fi");
			substitutions.Add('\ufb02', "fl");
			substitutions.Add('\ufb03', "ffi");
			substitutions.Add('\ufb04', "ffl");
			substitutions.Add('\ufb05', "ft");
			substitutions.Add('\ufb06', "st");
		}
		#endregion

		#region Internal
		internal static string GetPageText(Doc doc, bool includeAnnotations)
		{
			// Limits extraction to the doc's current page, leaves it unflattened, and drops
			// obscured text.
			var ta = new TextOperation(doc);
			ta.PageContents.Flatten = false;
			ta.PageContents.IncludeAnnotations = includeAnnotations;
			ta.ShowObscuredText = false;
			ta.PageContents.AddPages(doc.PageNumber);
			return ta.GetText();
		}
		#endregion

		#region Properties
		/// <summary>
		/// PDF document.
		/// </summary>
		/// <remarks>Doc is copied.</remarks>
		/// <seealso cref="Doc.Operation">Doc.Operation Property</seealso>
		public PageContents PageContents { get { return pageContents; } set { pageContents = value; } }

		/// <summary>
		/// Text Direction.
		/// </summary>
		/// <remarks>
		/// <para>
		/// For mixed directional text regions, determine which direction the text
		/// should be returned in.
		/// </para>
		/// <para>
		/// Note that this process can have a significant affect on performance and
		/// the effect above can be limited. The
		/// <see cref="XTextStyle.DirectionType.Match"/> option is therefore usually
		/// preferrable.
		/// </para>
		/// </remarks>
		public XTextStyle.DirectionType Direction { get { return direction; } set { direction = value; } }
		/// <summary>
		/// Text Affinity.
		/// </summary>
		/// <remarks>
		/// Distance used when determining text flow. A larger value generally results in fewer line breaks. Default is 0.15.
		/// </remarks>
		public double WordAffinity { get { return wordAffinity; } set { wordAffinity = value; } }
		/// <summary>
		/// Tab Affinity.
		/// </summary>
		/// <remarks>
		/// Distance used when determining direction. A larger value generally results in fewer tab characters inserted. Default is 1.0.
		/// </remarks>
		public double TabAffinity { get { return tabAffinity; } set { if (tabAffinity != value) contentsFragments = null; tabAffinity = value; } }
		/// <summary>
		/// Tab character.
		/// </summary>
		/// <remarks>
		/// The character used determine direction. Default is the space character ' '.
		/// </remarks>
		public char TabChar { get { return tabChar; } set { if (tabChar != value) contentsFragments = null; tabChar = value; } }
		/// <summary>
		/// Enable hyphenation.
		/// </summary>
		/// <remarks>Trailing dash characters are removed when line breaking occurs before word end. Default is <c>true</c></remarks>
		public bool Hyphenation { get { return hyphenation; } set { hyphenation = value; } }

		/// <summary>
		/// Show clipped text.
		/// </summary>
		/// <remarks>
		/// For text with a clipping path, determine whether clipping should be computed. Default is <c>true</c>.
		/// </remarks>
		public bool ShowClippedText { get { return showClippedText; } set { if (showClippedText != value) contentsFragments = null; showClippedText = value; } }

		/// <summary>
		/// Clipped text tolerance.
		/// </summary>
		/// <remarks>
		/// How far a text glyph must be inside a clipping path, before it is considered to be clipped. Default is 0.0.
		/// </remarks>
		public double ClippedTextTolerance { get { return clippedTextTolerance; } set { clippedTextTolerance = value; } }

		/// <summary>
		/// Show artifact text.
		/// </summary>
		/// <remarks>
		/// Determine whether artifact text should be output. Default is <c>true</c>.
		/// </remarks>
		public bool ShowArtifactText { get { return showArtifactText; } set { showArtifactText = value; } }
		/// <summary>
		/// Show obscured text.
		/// </summary>
		/// <remarks>
		/// Determine whether text which is rendered by the pdf can be output, even though it is completely obscured visually. Default is <c>true</c>.
		/// </remarks>
		public bool ShowObscuredText { get { return showObscuredText; } set { showObscuredText = value; } }

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal bool TextObjects { get { return textObjects; } set { if (textObjects != value) contentsFragments = null; textObjects = value; } }

		/// <summary>
		/// Native Colors.
		/// </summary>
		/// <remarks>
		/// Determine whether the colors of non-stroke components of each DrawTextOperator should be set.  Default is <c>false</c>.
		/// </remarks>
		public bool NativeColors { get { return nativeText; } set { nativeText = value; } }

		/// <summary>
		/// Substitutions.
		/// </summary>
		/// <remarks>
		/// <para>A way to specify what character or characters should be used for each character output.</para>
		/// <para>For example, a character might be output as multiple characters.</para>
		/// <para>It is possible for fonts to contain characters outside the printable range, which might appear like control characters, which should be substituted.</para>
		/// </remarks>
		public IDictionary<char, string> Substitutions { get { return substitutions; } set { substitutions = value; } }
		#endregion

		#region Methods (Public)
		#region GetText
		/// <overloads>
		/// Extract the text.
		/// </overloads>
		/// <summary>
		/// Extract the text.
		/// </summary>
		/// <remarks>
		/// All text from the flattened document pages is extracted and a string, including line breaks and page breaks, is returned.
		/// </remarks>
		/// <returns>String of text.</returns>
		public string GetText()
		{
			return GetText((XRect[]) null, (int[]) null);
		}
		/// <summary>
		/// Extract the text in a rectangle.
		/// </summary>
		/// <param name="rect">Rectangle to extract the text from.</param>
		/// <returns>String of text.</returns>
		/// <param name="pageNumber">Page to extract the text from.</param>
		/// <remarks>
		/// Text indside of the rectangle given is extracted from the flattened the doc and a string, including line breaks and page breaks, is returned.
		/// </remarks>
		public string GetText(XRect rect, int pageNumber)
		{
			return GetText(rect == null ? null : new XRect[] { rect }, new int[] { pageNumber });
		}
		/// <summary>
		/// Extract the text in the rectangles given.
		/// </summary>
		/// <param name="rects">Rectangles to extract the text from.</param>
		/// <returns>String of text.</returns>
		/// <param name="pageNumbers">Pages to limit the text extraction to.</param>
		/// <remarks>
		/// Text inside of the rectangles given is extracted from the flattened document and a string, including line breaks and page breaks, is returned. The page numbers allow the extraction to be limited to specific pages.
		/// </remarks>
		public string GetText(XRect[] rects, int[] pageNumbers)
		{
			int i;
			bool rectsSame = true;
			bool numbersSame = true;
			if (rects != null || (this.rects != null))
			{
				int myRectCount = this.rects == null ? 0 : this.rects.Length;
				int rectCount = rects == null ? 0 : rects.Length;
				rectsSame = myRectCount == rectCount;
				if (rectsSame)
					for (i = 0; i < myRectCount; i++)
					{
						// Entries are compared by reference or Equals, so a new array with equal
						// contents still reuses the cached fragments.
						rectsSame = (ReferenceEquals(this.rects[i], rects[i]) || this.rects[i].Equals(rects[i]));
						if (!rectsSame)
							break;
					}
				// An empty array is stored as null so that a later call passing null counts as the
				// same request.
				if (rectsSame && rectCount == 0)
					rects = null; // empty rect array is the same as null
			}
			if (pageNumbers != null || (this.pageNumbers != null))
			{
				int myNumberCount = this.pageNumbers == null ? 0 : this.pageNumbers.Length;
				int numberCount = pageNumbers == null ? 0 : pageNumbers.Length;
				numbersSame = myNumberCount == numberCount;
				if (numbersSame)
					for (i = 0; i < myNumberCount; i++)
					{
						numbersSame = this.pageNumbers[i] == pageNumbers[i];
						if (!numbersSame)
							break;
					}
				if (numbersSame && numberCount == 0)
					pageNumbers = null; // empty number array is the same as null
			}
			// Cached fragments are dropped only when the areas or pages change. The substitution
			// range is cleared and rebuilt by SubstituteInit in Concatenate.
			if (!rectsSame || !numbersSame)
			{
				contentsFragments = null;
				substituteCharLow = (char) 0;
				substituteCharHigh = (char) 0;
				this.rects = rects == null ? null : Array.ConvertAll(rects, r => r == null ? null : new XRect(r));
				this.pageNumbers = pageNumbers == null ? null : (int[])pageNumbers.Clone();
			}
			return GetTextFromContents();
		}
		#endregion
		#endregion

		#region Methods (Internal)
		internal string GetTextFromContents()
		{
			if (pageContents == null)
				throw PDFException.Transcode(new NullReferenceException("Unable to access drawing commands and contents."), false);

			// Draw operators are parsed once per instance, and nothing shown here clears this
			// dictionary. Later page changes in PageContents are not re-read.
			if (drawTextOperatorsByPage == null)
			{
				drawTextOperatorsByPage = new SortedDictionary<int, List<DrawTextOperator>>();
				foreach (KeyValuePair<int, PageContents.PageXmlData> pd in pageContents.PageXml)
					GetDrawOperators(pd.Key, pd.Value);
			}

			if (contentsFragments == null)
			{
				HashSet<int> hspageNumbers = pageNumbers == null ? null : new HashSet<int>(pageNumbers);

				contentsFragments = new List<TextFragment>();
				// A true value means no areas were given, so every character counts as inside.
				bool dane = rects == null || rects.Length == 0;
				// Fast path: whole fragments are taken without per-character tests. Empty
				// operators are not skipped here.
				if (dane && showClippedText)
				{
					foreach (KeyValuePair<int, List<DrawTextOperator>> pt in drawTextOperatorsByPage)
						if (hspageNumbers == null || hspageNumbers.Contains(pt.Key))
							foreach (DrawTextOperator lcDrawTextOperator in pt.Value)
							{
								var fragment = new TextFragment(lcDrawTextOperator);
								contentsFragments.Add(fragment);
							}
				}
				else
				{
					int i;
					// A tolerance within 0.0001 of zero counts as zero, so single character centre
					// points are tested instead of centre areas.
					bool useArea = Math.Abs(clippedTextTolerance) > 0.0001;
					double aFuzz0 = 0;
					double aFuzz1 = 1;
					double bFuzz0 = 0;
					double bFuzz1 = 0;
					if (useArea)
					{
						// with different fonts the glyph height could easily be non-zero in a region which is clipped
						double half = clippedTextTolerance / 2;
						aFuzz0 = 0.5 - half;
						aFuzz1 = 0.3f - half;
						bFuzz0 = 0.3f + half;
						bFuzz1 = 0.5 + half;
					}

					foreach (KeyValuePair<int, List<DrawTextOperator>> pt in drawTextOperatorsByPage)
						if (hspageNumbers == null || hspageNumbers.Contains(pt.Key))
							foreach (DrawTextOperator lcDrawTextOperator in pt.Value)
							{
								// Empty operators are skipped, which also keeps the per-character
								// division below from dividing by zero.
								if (lcDrawTextOperator.RawText.Length == 0)
									continue;
								// Text with no clip state is treated as visible even when clipped
								// text is hidden.
								bool lcShowClippedText = ShowClippedText || lcDrawTextOperator.ClipState == null;
								var fragment = new TextFragment(lcDrawTextOperator);
								bool intersects = dane;
								bool contains = dane;
								if (!dane)
									foreach (XRect r in rects)
									{
										if (r == null)
											continue;
										if (r.IntersectsWith(fragment.Rect))
										{
											intersects = true;
											contains = r.Contains(fragment.Rect);
											if (contains)
												break;
										}
									}
								if (intersects)
								{
									// A fragment lying wholly inside an area is added as it stands
									// when no clip test is needed.
									if (contains && lcShowClippedText)
									{
										contentsFragments.Add(fragment);
									}
									else
									{
										// determine which characters are valid for export
										PointV[] lcPoints = (useArea) ? fragment.GetCharacterCenterAreas(aFuzz0, bFuzz1, aFuzz1, bFuzz0) : fragment.GetCharacterCenterPoints();
										bool[] valid;
										// This is the number of test points per character. For
										// example, 12 points for 3 characters gives 4 points each,
										// at indexes i*4 to i*4+3.
										int pointCount = lcPoints.Length / lcDrawTextOperator.RawText.Length;
										valid = new bool[lcDrawTextOperator.RawText.Length];
										if (dane)
										{
											for (i = 0; i < valid.Length; i++)
												valid[i] = true;
										}
										else
											foreach (XRect r in rects)
											{
												if (r == null)
													continue;
												for (i = 0; i < valid.Length; i++)
												{
													var v = true;
													int j;
													for (j = 0; j < pointCount; j++)
													{
														PointV lcPoint = lcPoints[i * pointCount + j];
														// A character is valid for an area only if all its
														// points are inside it. Results across areas are
														// ORed, so being inside any one area is enough.
														v = v && r.Contains(lcPoint.X, lcPoint.Y);
														// assumption that if one point is not valid, majority not valid, so can exit
														if (!v)
															break;
													}
													valid[i] |= v;
												}
											}
										// The clip test runs only on characters already inside an
										// area, and any point outside the clip region invalidates
										// the character.
										if (!lcShowClippedText)
											for (i = 0; i < valid.Length; i++)
												if (valid[i])
												{
													int j;
													for (j = 0; j < pointCount; j++)
													{
														valid[i] = valid[i] && fragment.IsInsideClipRegion(lcPoints[i * pointCount + j]);
														// assumption that if one point is not valid, majority not valid, so can exit
														if (!valid[i])
															break;
													}
												}
										bool anyValid = false;
										for (i = 0; i < valid.Length; i++)
											anyValid |= valid[i];
										if (anyValid)
										{
											// Determine ranges that should go in text
											int start = 0;
											int end = 0;
											int length = valid.Length - 1;
											do
											{
												while (start < length && !valid[start])
													start++;
												end = start;
												while (end < length && valid[end])
													end++;
												// The scan stops either on the first invalid
												// character or on the last index. Stepping back
												// keeps the run to valid characters only.
												if (!valid[end] && end > start)
													end--;
												if (valid[start])
												{
													int len = end - start + 1;
													contentsFragments.Add(new TextFragment(lcDrawTextOperator, start, len));
												}
												start = end + 1;
											} while (start < length);
										}
									}
								}
							}
				}
				// With the default direction, fragments stay in content stream order. Otherwise
				// they are sorted by position before being joined.
				if (direction != default(XTextStyle.DirectionType))
					SortFragments(contentsFragments, 1.0, direction != XTextStyle.DirectionType.LeftToRight);
			}
			return Concatenate(contentsFragments);
		}

		private static void SortFragments(List<TextFragment> contentsFragments, double tolerance, bool rightToLeft)
		{
			contentsFragments.Sort((left, right) =>
			{
				// Fragments are ordered by left edge, or by right edge descending for
				// right-to-left text. Edges within the tolerance fall back to the vertical edge,
				// with the larger value first.
				double v = rightToLeft ? right.Rect.Right - left.Rect.Right : left.Rect.X - right.Rect.X;
				if (Math.Abs(v) <= tolerance)
				{
					v = rightToLeft ? right.Rect.Top - left.Rect.Top : right.Rect.Bottom - left.Rect.Bottom;
				}
				return v < 0 ? -1 : v > 0 ? 1 : 0;
			});
		}

		/// <summary>
		/// Records whether a marked-content group opened an artifact or obscured section, so the
		/// matching EMC can undo exactly those counts.
		/// </summary>
		struct TextObjectSummary
		{
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			public bool startsInArtifact;

			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			public bool startsInObscured;

			public TextObjectSummary(bool startsInArtifact, bool startsInObscured)
			{
				this.startsInArtifact = startsInArtifact;
				this.startsInObscured = startsInObscured;
			}
		}
		/// <summary>
		/// Reads the page's SVG/XML once and collects its text draw operators in order, together
		/// with the clip state and text object in effect for each one.
		/// </summary>
		private void GetDrawOperators(int pageId, PageContents.PageXmlData pageXml)
		{
			string TEXTOBJECTCOMMANDS = "BT,ET,w,J,j,M,d,ri,i,gs,CS,cs,SC,SCN,sc,scn,G,g,RG,rg,K,k,Tc,Tw,Tz,TL,Tf,Tr,Ts,Td,TD,Tm,T*,Tj,TJ,',\",MP,DP,BMC,BDC,EMC,BX,EX";
			XmlReader reader = null;
			TextReader textReader = null;
			try
			{
				textReader = pageXml.Svg.NewTextReader();
				var readerSettings = new XmlReaderSettings();
				readerSettings.ConformanceLevel = ConformanceLevel.Fragment;
				readerSettings.IgnoreWhitespace = true;
				readerSettings.IgnoreComments = true;
				reader = XmlReader.Create(textReader, readerSettings);
				List<DrawTextOperator> drawTextOperators = new List<DrawTextOperator>();
				// The list is registered before reading, so the page has an entry even if it holds
				// no text.
				drawTextOperatorsByPage[pageId] = drawTextOperators;
				Dictionary<string, ClipPath> clipIDs = new Dictionary<string, ClipPath>();
				ClipState clipState = null;
				XTransform transform = null;
				TextObject textObject = null;
				Stack<TextObject> textObjectStack = new Stack<TextObject>();
				// Only commands permitted inside a text object may continue an open one. Any
				// other command closes it.
				HashSet<string> textCommandSet = textObjects ? new HashSet<string>(TEXTOBJECTCOMMANDS.Split(new char[] { ',' }), StringComparer.Ordinal) : null;

				// When both artifact and obscured text are shown, no marked-content tracking is
				// needed, and the null stack also disables that branch below.
				Stack<TextObjectSummary> artifactObscuredSummary = (showArtifactText && showObscuredText) ? null : new Stack<TextObjectSummary>();
				int artifactDepth = 0;
				int obscuredDepth = 0;

				while (reader.Read())
				{
					if (reader.Name.Equals("ABCPage", StringComparison.InvariantCultureIgnoreCase))
					{
						if (reader.NodeType == XmlNodeType.Element)
						{
							transform = new XTransform(reader.GetAttribute("pdftotransform"));
							// The inverted page transform is handed to clip paths as their
							// SVG-to-PDF transform.
							transform.Invert();
						}
					}
					else if (reader.Name.Equals("a:drawtextoperator", StringComparison.InvariantCultureIgnoreCase) && (showArtifactText || artifactDepth == 0) && (showObscuredText || obscuredDepth == 0))
					{
						if (reader.NodeType == XmlNodeType.Element)
						{
							DrawTextOperator draw = new DrawTextOperator();
							draw.PageContents = pageContents;
							draw.PageID = pageXml.PageId;
							draw.Trm = reader.GetAttribute("trm");
							draw.Tf = reader.GetAttribute("tf");
							draw.Tr = reader.GetAttribute("tr");
							draw.fill = reader.GetAttribute("fill");
							if (nativeText)
								draw.nonStroke = reader.GetAttribute("nonStroke");
							draw.widths1000 = reader.GetAttribute("widths1000");
							draw.StreamID = reader.GetAttribute("streamid");
							draw.StreamOffset = reader.GetAttribute("streamoffset");
							draw.StreamLength = reader.GetAttribute("streamlength");
							draw.ClipState = clipState;
							draw.TextObject = textObject;
							// The next node is either a series of a:text children or the
							// operator's own text.
							if (!reader.Read())
								continue;
							if (reader.Name.Equals("a:text", StringComparison.InvariantCultureIgnoreCase))
							{
								// Each a:text child becomes its own operator, copied from this
								// template with its own matrix, widths and text, and each records
								// its index in the span.
								draw.TextSpan = new List<DrawTextOperator>();
								do
								{
									draw.Trm = reader.GetAttribute("trm");
									draw.widths1000 = reader.GetAttribute("widths1000");
									draw.textLength = reader.GetAttribute("textlength");
									draw.TextSpanIndex = draw.TextSpan.Count;
									draw.RawText = reader.ReadString();
									DrawTextOperator drawTextOperator = new DrawTextOperator(draw);
									drawTextOperator.TextSpan.Add(drawTextOperator);
									drawTextOperators.Add(drawTextOperator);
									if (textObject != null)
										textObject.TextOperators.Add(drawTextOperator);
								} while (reader.ReadToNextSibling("a:text"));
							}
							else
							{
								// With no a:text child, the value of the current node is used as
								// the text.
								draw.RawText = reader.Value;
								drawTextOperators.Add(draw);
								if (textObject != null)
									textObject.TextOperators.Add(draw);
							}
						}
					}
					else if (reader.Name.Equals("g", StringComparison.InvariantCultureIgnoreCase))
					{
						if (reader.NodeType == XmlNodeType.Element)
						{
							var clip = new ClipPath();
							clip.PageContents = pageContents;
							clip.PageID = pageXml.PageId;
							clip.SvgToPdfTransform = transform;
							clip.ID = reader.GetAttribute("id");
							reader.Read();
							// may be a shapes/translate
							while (reader.Name.Equals("shapes", StringComparison.InvariantCultureIgnoreCase))
							{
								reader.Read();
								while (!reader.Name.Equals("shapes", StringComparison.InvariantCultureIgnoreCase))
									reader.Read();
								reader.Read();
							}
							clip.Path = reader.GetAttribute("d");
							clip.Transform = reader.GetAttribute("transform");
							reader.Read();
							// The key is formatted to match the href attribute of the use elements
							// that refer to this clip.
							clipIDs["#" + clip.ID + "-shape0"] = clip;
						}
					}
					else if (reader.Name.Equals("use", StringComparison.InvariantCultureIgnoreCase))
					{
						if (reader.NodeType == XmlNodeType.Element)
						{
							string href = reader.GetAttribute("href");
							ClipPath clip = null;
							clipIDs.TryGetValue(href, out clip);
							// Each use opens a nested clip state, and its end tag restores the
							// parent. An unknown href yields a state with a null ClipPath.
							clipState = new ClipState(clipState);
							clipState.ClipPath = clip;
						}
						else if (reader.NodeType == XmlNodeType.EndElement)
						{
							if (clipState != null) // clipState assigned from at least one command
								clipState = clipState.Parent;
						}
					}
					else if ((textObjects || artifactObscuredSummary != null) && reader.Name.Equals("pdfcommand", StringComparison.InvariantCultureIgnoreCase))
					{
						if (reader.NodeType == XmlNodeType.Element)
						{
							string command;
							command = reader.GetAttribute("command");
							if (command != null)
							{
								if (textObjects)
								{
									bool isBT = command == "BT";
									bool isET = command == "ET";
									bool isCloseTextObject = false;
									if (textObject != null && !isET)
									{
										string commandName = PageContents.GetCommand(command);
										// Inside an open text object, any command not in the set
										// ends it implicitly.
										isET = !textCommandSet.Contains(commandName);
										isCloseTextObject = isET;
									}
									if (!isBT && !isET) // no need to track current textObject
										continue;
									string streamID = reader.GetAttribute("streamid");
									string offset = reader.GetAttribute("streamoffset");
									if (isBT)
									{
										// handle nested text objects
										if (textObject != null)
											textObjectStack.Push(textObject);
										textObject = new TextObject();
										textObject.StreamID = streamID;
										textObject.StreamOffsetStart = offset;
									}
									else // ET, pop any existing textObjects, with rush handling of lacking ET
									{
										// An ET with no open object resumes a saved outer object
										// if there is one. Otherwise the ET is ignored.
										if (textObject == null)
										{
											if (textObjectStack.Count > 0)
												textObject = textObjectStack.Pop();
											else
												continue; // ignore ET, invalid text
										}
										textObject.StreamOffsetEnd = offset;
										textObject.EndTextImplicit = isCloseTextObject;
										textObject = null;
									}
								}
								if (artifactObscuredSummary != null)
								{
									// need to be able to drop any artificialTextSummary counts when the ET is encountered
									// BT / ET groups may be nested,
									// start a BT/ET inside of an artifact
									// find the ET - at a lower level it restores to BDC, count here will be wrong and is complex to repair at this stage, so store as Stack
									var isArtifactGroup = command.EndsWith("BMC", StringComparison.Ordinal);
									var isObscuredGroup = command.EndsWith("BDC", StringComparison.Ordinal);
									var isCloseArtifactObscuredObject = command.EndsWith("EMC", StringComparison.Ordinal);
									if (isArtifactGroup || isObscuredGroup)
									{
										var isArtifact = command.StartsWith("/Artifact", StringComparison.Ordinal);
										// Obscured is counted only when it appears within an
										// artifact tag.
										var isObscured = isArtifact && command.Contains("/Obscured");
										artifactObscuredSummary.Push(new TextObjectSummary(isArtifact, isObscured));
										if (isArtifact)
											artifactDepth++;
										if (isObscured)
											obscuredDepth++;
									}
									else if (isCloseArtifactObscuredObject)
									{
										// An unmatched EMC is ignored rather than popping an empty
										// stack.
										if (artifactObscuredSummary.Count > 0)
										{
											var summary = artifactObscuredSummary.Pop();
											if (summary.startsInArtifact)
												artifactDepth--;
											if (summary.startsInObscured)
												obscuredDepth--;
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
				if (reader != null)
					reader.Close();
				if (textReader != null)
					textReader.Dispose();
			}
		}

		/// <summary>
		/// Select the fragments containing the portions of text between the startIndex and startIndex + length specified.
		/// </summary>
		/// <param name="startIndex">Index of the text.</param>
		/// <param name="length">Length of text.</param>
		/// <returns>Fragments.</returns>
		public IList<TextFragment> Select(int startIndex, int length)
		{
			// Fragment StartPos values are assigned only by Concatenate, so GetText must run
			// first.
			if (contentsFragments == null)
				throw PDFException.Create("Must first call GetText() to determine fragments.");

			// startIndex is the index into the resulting concatenated text

			// first locate candidates
			TextFragment key = new TextFragment();
			key.StartPos = startIndex;
			// The search relies on contentsFragments being ordered by StartPos, which Concatenate
			// ensures.
			int i = contentsFragments.BinarySearch(key, new FragmentStartPosComparer());

			if (i < 0)
				i = ~i; // convert the returned negative value into the expected location
			if (i >= contentsFragments.Count) // the final point in the range is considered not included
				i = contentsFragments.Count - 1;
			// The search can land on or after the fragment that covers startIndex, so this steps
			// back to include it.
			while (i > 0 && contentsFragments[i].StartPos >= startIndex) // BinarySearch may find the range exactly, or be slightly off, so need to ensure has included possibilities
				i--;

			List<TextFragment> selection = new List<TextFragment>();

			TextFragment textFragment;
			int currentFragment;
			// iterate from location of first to end, until there are no matches
			for (currentFragment = Math.Max(i, 0); currentFragment < contentsFragments.Count; currentFragment++)
			{
				if (currentFragment + 1 >= contentsFragments.Count || contentsFragments[currentFragment + 1].StartPos >= startIndex)
				{
					// take subset of this fragment
					textFragment = contentsFragments[currentFragment];
					int fragmentStartPos = textFragment.StartPos;
					if (fragmentStartPos > startIndex + length) 
						break;
					var fragmentStartIndex = startIndex - fragmentStartPos;
					var fragmentEndIndex = fragmentStartIndex + length - fragmentStartIndex; // index of last character to include in output
					if (fragmentStartIndex < 0)
					{
						fragmentEndIndex += fragmentStartIndex;
						fragmentStartIndex = 0;
					}

					int fragmentLength = textFragment.DrawTextLength - fragmentStartIndex;
					int copyLength = Math.Min(fragmentEndIndex, fragmentLength);
					int copyStartIndex = fragmentStartIndex + textFragment.DrawTextStartPos;
					// Empty fragments and zero-length requests add nothing.
					if (copyLength > 0) // if 0 then that would indicate were using an empty fragment or requested empty length. Should just return - would have empty fragment anywhere, empty fragment at requested position
					{
						// The fragment is trimmed only when the requested part differs from the
						// whole.
						if (copyStartIndex != textFragment.DrawTextStartPos || copyLength != textFragment.DrawTextLength)
						{
							textFragment = new TextFragment(textFragment, copyStartIndex, copyLength);
						}
						selection.Add(textFragment); // whole textFragment can be returned
					}
				}
			}
			return selection;
		}

		/// <summary>
		/// Group the fragments into logical blocks.
		/// </summary>
		/// <param name="fragments">Fragments to group.</param>
		/// <returns>Groups.</returns>
		public IList<TextGroup> Group(IList<TextFragment> fragments)
		{
			List<TextGroup> groups = new List<TextGroup>(); // array of groups, with each containing the fragments which compose each group

			TextFragment lastFragment = null;
			// Any non-default direction is treated as bidirectional for join decisions, matching
			// Concatenate.
			bool rtlText = direction != default(XTextStyle.DirectionType);
			foreach (TextFragment fragment in fragments)
			{
				// The first fragment, and any fragment joined by a line end, starts a new group.
				var lcJoin = lastFragment != null ? TextFragment.GetJoin(lastFragment, fragment, this.wordAffinity, tabAffinity, tabChar, rtlText) : TextFragment.JoinType.LineEnd;

				if (lcJoin != TextFragment.JoinType.LineEnd)
				{
					groups[groups.Count - 1].AddTextFragment(lcJoin, fragment, tabChar);
				}
				else
				{
					TextGroup group = new TextGroup();
					group.AddTextFragment(TextFragment.JoinType.None, fragment, tabChar);
					groups.Add(group);
				}

				lastFragment = fragment;
			}
			return groups;
		}
		internal string Concatenate(List<TextFragment> matches)
		{
			SubstituteInit();
			var txt = new System.Text.StringBuilder();
			Bidi bidi = null;
			if (direction != default(XTextStyle.DirectionType))
			{
				bidi = new Bidi(Bidi.ConversionType.GlyphsToChars, direction == XTextStyle.DirectionType.LeftToRight ? Bidi.Direction.LeftToRight : Bidi.Direction.RightToLeft);
				bidi.Text = txt;
				// track positions via start positions, which will then be used to update the fragments
				bidi.StartPositions = new List<int>();
			}

			TextFragment.JoinType lcJoin;

			TextFragment lastFragment = null;
			bool joinLines = false;
			bool doneHyphen;
			foreach (TextFragment f in matches)
			{
				// Substitution runs per fragment, before the join is worked out.
				string match = Substitute(f.Text);
				lcJoin = f.Join(lastFragment, wordAffinity, tabAffinity, tabChar, bidi != null);
				doneHyphen = false;
				if (bidi == null)
				{
					if (hyphenation && lcJoin == TextFragment.JoinType.LineEnd)
					{
						// The hyphen test uses the previous fragment's raw text, normalized.
						var lastText = lastFragment.RawText.Normalize();
						if (lastText.EndsWith("-", StringComparison.Ordinal)) // existence of hyphen
						{
							// A trailing dash counts as a hyphen only after a letter, or when it
							// stands alone.
							if (lastText.Length <= 1 || char.IsLetter(lastText[lastText.Length - 2])) // hyphen is after letter
								doneHyphen = true;
						}
					}
				}
				// actually opts to remove hyphens at newlines.
				if (doneHyphen)
				{
					// remove the hyphen from the end
					txt.Length--;

					// change join type from newline to nothing
					lcJoin = TextFragment.JoinType.None;
				}
				// After a hyphen is removed, the line break is held back until the first
				// whitespace or the next non-joining fragment, so the rejoined word stays on one
				// line.
				if (joinLines) // already hyphenated, so can have text for some time until he newlines can be emitted 
				{
					if (joinLines && lcJoin != TextFragment.JoinType.None)
					{
						lcJoin = TextFragment.JoinType.LineEnd;
						joinLines = false;
					}
					if (joinLines)
						for (var i = 0; i < match.Length; i++)
							if (Char.IsWhiteSpace(match[i]))
							{
								// found whitespace
								txt.Append(match, 0, i);
								// after the whitespace
								match = match.Substring(i + 1, match.Length - i - 1);
								lcJoin = TextFragment.JoinType.LineEnd;
								joinLines = false;
								break;
							}
				}
				txt.Append(TextFragment.GetJoinString(lcJoin, tabChar));

				// StartPos points just past the join string, at the fragment's first output
				// character. Select depends on this.
				f.StartPos = txt.Length;
				// Line breaks inside the text become U+2028, so the only CR/LF in the output are
				// the ones produced by joins.
				var replace = match.Replace('\r', '\u2028').Replace('\n', '\u2028');
				if (bidi != null)
					bidi.Append(replace);
				else
					txt.Append(replace);
				if (doneHyphen)
					joinLines = true;
				lastFragment = f;
			}
			if (bidi != null)
			{
				// Bidi reorders the text, so start positions are copied back by index and
				// fragments are re-sorted by StartPos for Select.
				bidi.Flush();
				int idx;
				for (idx = 0; idx < bidi.StartPositions.Count; idx++)
				{
					matches[idx].StartPos = bidi.StartPositions[idx];
				}
				matches.Sort((TextFragment left, TextFragment right) =>
				{
					return left.StartPos.CompareTo(right.StartPos);
				});
			}

			var t = txt.ToString();
			return t;
		}
		internal void SubstituteInit()
		{
			if (substitutions == null)
				return;
			// The lowest and highest substitution keys bound a quick range check in Substitute.
			// Starting with low at MaxValue and high at 0 makes an empty table match nothing.
			substituteCharLow = char.MaxValue;
			substituteCharHigh = (char) 0;
			foreach (KeyValuePair<char, string> kvp in substitutions)
			{
				if (kvp.Key < substituteCharLow)
					substituteCharLow = kvp.Key;
				if (kvp.Key > substituteCharHigh)
					substituteCharHigh = kvp.Key;
			}
		}
		internal string Substitute(string text)
		{
			if (substitutions == null)
				return text;
			int i;
			var x = false;
			for (i = 0; i < text.Length; i++)
			{
				char c = text[i];
				// Characters inside the range only trigger the full table pass; they need not be
				// keys themselves.
				x = c >= substituteCharLow && c <= substituteCharHigh;
				if (x)
					break;
			}
			if (x)
			{
				// Single-character values use the char overload of Replace, and longer values use
				// the string overload.
				foreach (KeyValuePair<char, string> kvp in substitutions)
					if (kvp.Value.Length == 1)
						text = text.Replace(kvp.Key, kvp.Value[0]);
					else
						text = text.Replace(kvp.Key.ToString(), kvp.Value);
			}
			return text;
		}
		#endregion
	}
	#endregion
}
