/*
 * Tags a single page's content for accessibility by turning the paragraphs, header levels, lists
 * and tables found by a SemanticAnalysisOperation into a structure tree. MakeAccessible first
 * groups paragraphs into containers and splits their text fragments into partial draw operators.
 * Each operator gets a marked-content ID, numbered separately for each page or form XObject.
 * TaggingContentRewriter then rewrites the content streams with those IDs. Next, one element is
 * built per container, nested under header elements with a stack, and list and table paragraphs
 * are wrapped in grouping elements. Last, parent-tree entries map each page, XObject and
 * annotation back to its elements.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Text;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf14.Internal.PdfA;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;

namespace WebAlvetor.ABCpdf13.Operations
{
	/// <summary>
	/// Operation to tag a document and make it accessible.
	/// </summary>
	[Category("Component")]
	[Description("Operation to tag a document and make it accessible.")]
	public sealed class AccessibilityOperation
	{
		/// <summary>
		/// Default constructor.
		/// </summary>
		/// <param name="doc">Instance of Doc object for temporary work area.</param>
		[Category("Settings")]
		[Description("Default constructor.")]
		public AccessibilityOperation(Doc doc)
		{
			// All analysis state lives in this one object: page contents, text operation,
			// paragraphs, header levels, lists and tables; most properties of this class read or
			// write it.
			semanticAnalysisOperation = new SemanticAnalysisOperation(doc);

			PageContents.IncludeColor = true;

			// ShowArtifactText is overwritten from IncludeArtifactText at the start of
			// MakeAccessible, so that property, not this value, decides whether artifact text is
			// extracted.
			TextOperation.ShowClippedText = false;
			TextOperation.ShowArtifactText = false;
			TextOperation.TabAffinity = 0.375;
		}
		/// <summary>
		/// Instance of class that describes current state of parsing a page's content streams.
		/// </summary>
		public PageContents PageContents
		{
			get
			{
				return semanticAnalysisOperation.PageContents;
			}
			set
			{
				if (semanticAnalysisOperation.PageContents != value)
				{
					semanticAnalysisOperation.PageContents = value;
				}
			}
		}
		/// <summary>
		/// If true, the renderer will fix fonts to meet PDF/UA requirements.
		/// </summary>
		public bool FixFonts
		{
			get
			{
				return enableFixFonts;
			}
			set
			{
				enableFixFonts = value;
			}
		}
		/// <summary>
		/// If true, the renderer will check metadata to meet PDF/UA requirements.
		/// </summary>
		public bool FixMetadata
		{
			get
			{
				return enableFixMetadata;
			}
			set
			{
				enableFixMetadata = value;
			}
		}
		/// <summary>
		/// Internal switch, on by default, that lets MakeAccessible move operators in the streams
		/// the rewriter lists in TextBlocksContainingIllegalCm; when off, those streams are written
		/// exactly as rewritten.
		/// </summary>
		internal bool FixOperators
		{
			get
			{
				return enableFixOperators;
			}
			set
			{
				enableFixOperators = value;
			}
		}
		/// <summary>
		/// If true, ActualText is set to text in tags that identify text.
		/// </summary>
		public bool ActualText
		{
			// Also decides whether empty table cells get an empty text value.
			get
			{
				return includeActualText;
			}
			set
			{
				includeActualText = value;
			}
		}
		/// <summary>
		/// If true, the renderer will attempt to identify and tag tables.
		/// </summary>
		public bool FindTables
		{
			// The Find and Layout properties store nothing here; they read and write the settings
			// of the analysis object directly.
			get
			{
				return SemanticAnalysisOperation.FindTables;
			}
			set
			{
				SemanticAnalysisOperation.FindTables = value;
			}
		}
		/// <summary>
		/// If true, the renderer will attempt to identify and tag lists.
		/// </summary>
		public bool FindLists
		{
			get
			{
				return SemanticAnalysisOperation.FindLists;
			}
			set
			{
				SemanticAnalysisOperation.FindLists = value;
			}
		}
		/// <summary>
		/// If true, the renderer will attempt to identify and tag headers.
		/// </summary>
		public bool FindHeaders
		{
			get
			{
				return SemanticAnalysisOperation.FindHeaders;
			}
			set
			{
				SemanticAnalysisOperation.FindHeaders = value;
			}
		}
		/// <summary>
		/// If true, the renderer will attempt to identify and tag footers.
		/// </summary>
		public bool FindFooters
		{
			get
			{
				return SemanticAnalysisOperation.FindFooters;
			}
			set
			{
				SemanticAnalysisOperation.FindFooters = value;
			}
		}
		/// <summary>
		/// If true, the renderer will attempt to identify and tag structure.
		/// </summary>
		public bool FindStructure
		{
			get
			{
				return SemanticAnalysisOperation.FindStructure;
			}
			set
			{
				SemanticAnalysisOperation.FindStructure = value;
			}
		}
		/// <summary>
		/// Flags that control the choice of text layout algorithm.
		/// Recursive is described in <i>Recursive X-Y Cut: Using Bounding Boxes of Connected
		/// Components</i> by Jaekyu Ha, Robert Haralick and Ihsin Phillips.
		/// TopDownLeftRight is described in <i>Automatic Text Extraction for Content Analysis</i>
		/// by John F Burkowski and Kathryn H Perez.
		/// TopDownRightLeft is just like TopDownLeftRight -- except designed for right-to-left
		/// reading cultures.
		/// </summary>
		public LayoutMethod Layout
		{
			get
			{
				return SemanticAnalysisOperation.Layout;
			}
			set
			{
				SemanticAnalysisOperation.Layout = value;
			}
		}
		/// <summary>
		/// If true, text marked up as artifact is extracted for text analysis.
		/// </summary>
		public bool IncludeArtifactText
		{
			// Only read when MakeAccessible starts, where it is copied to the text operation's
			// ShowArtifactText.
			get
			{
				return includeArtifactText;
			}
			set
			{
				includeArtifactText = value;
			}
		}
		/// <summary>
		/// Assigned only in the constructor, so PageContents, TextOperation and the analysis
		/// results all come from this single instance.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		SemanticAnalysisOperation semanticAnalysisOperation;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal SemanticAnalysisOperation SemanticAnalysisOperation
		{
			get
			{
				return semanticAnalysisOperation;
			}
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		bool includeArtifactText;
		/// <summary>
		/// The three Fix switches and includeActualText start true, while includeArtifactText
		/// starts false.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		bool enableFixFonts = true;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		bool enableFixMetadata = true;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		bool enableFixOperators = true;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		bool includeActualText = true;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal TextOperation TextOperation
		{
			get
			{
				return semanticAnalysisOperation.TextOperation;
			}
		}
		/// <summary>
		/// Makes the document accessible. The Doc object must contain a single page, which will
		/// be processed.
		/// </summary>
		public void MakeAccessible()
		{
			TextOperation to = semanticAnalysisOperation.TextOperation;
			// IncludeArtifactText is applied here, before the paragraphs and header levels are
			// fetched below.
			to.ShowArtifactText = IncludeArtifactText;

			Doc doc = to.PageContents.Doc;

			// stream may have reversed direction implicitly, so we need to correct here or we get reading order problems..
			TagUtils.ReadingDirectionLeftRight = (doc.GetInfo(doc.Root, am.bkh(-420788372)) != am.bkh(-420789857));
			// TagUtils.ReadingDirectionLeftRight is static, so this result is shared with other
			// tagging code; it is read again below to order table cells.
			to.Direction = TagUtils.ReadingDirectionLeftRight ? XTextStyle.DirectionType.LeftRight : XTextStyle.DirectionType.RightLeft;

			// HeaderLevels, when not null, runs in parallel with Paragraphs, one level per
			// paragraph; a level of 0 or less means not a header.
			List<TextParagraph> paragraphs = semanticAnalysisOperation.Paragraphs;
			int[] headerLevels = semanticAnalysisOperation.HeaderLevels;
			
			int rootTagID;
			int rootKidsTagID;

			// Each ContainerHolder becomes one element later; consumedPartials maps a (stream,
			// offset) position to the items tagging content there, and existingDraws gathers every
			// draw-text operator seen.
			List<ContainerHolder> outerServers = new List<ContainerHolder>();

			Dictionary<StreamRef, List<TaggedTextItem>> consumedPartials = new Dictionary<StreamRef, List<TaggedTextItem>>();
			HashSet<DrawTextOperator> existingDraws = new HashSet<DrawTextOperator>();

			// authorMap holds the next free marked-content ID for each page or form XObject object
			// number; streamToPageOrXObject remembers which owner each content stream was first
			// given.
			SortedDictionary<int, int> authorMap = new SortedDictionary<int, int>();
			SortedDictionary<int, int> streamToPageOrXObject = new SortedDictionary<int, int>();

			// currentPageID holds the current page-or-XObject owner as passed through
			// StartStreamTags; currentStreamID 0 means no stream has been started yet.
			int currentStreamID = 0;
			int currentPageID = 0;
			int mcID = 0;

			ContainerHolder lastHolder = null;
			for (int c = 0; c < paragraphs.Count; c++)
			{
				TextParagraph para = paragraphs[c];
				int headerLevel = headerLevels != null ? headerLevels[c] : 0;
				// Consecutive paragraphs with the same positive header level share one container.
				// For example, levels 0,1,1,0 give three containers; the middle one holds both
				// level-1 paragraphs and keeps the first as its para.
				if (lastHolder == null || headerLevel <= 0 || headerLevel != lastHolder.headerLevel)
				{
					lastHolder = new ContainerHolder(para);
					lastHolder.headerLevel = headerLevel;
					outerServers.Add(lastHolder);
				}
				// lastPartial is reset per paragraph, so a partial operator never spans paragraphs
				// but may span lines within one.
				PartialDrawTextOperator lastPartial = null;
				foreach (TextLine line in para.Lines)
				{
					if (line.Fragments != null)
					{
						foreach (TextFragment frag in line.Fragments)
						{
							existingDraws.Add(frag.DrawTextOperator);

							// A fragment that cannot be appended closes the current partial, which
							// goes into the container, and a fresh partial is started for this
							// fragment.
							if (lastPartial != null && !lastPartial.Add(frag))
							{
								lastHolder.items.Add(lastPartial);
								lastPartial = null;
							}
							if (lastPartial == null)
							{
								lastPartial = new PartialDrawTextOperator(to);
								lastPartial.Add(frag);
								// Switching stream saves the old owner's counter and resumes the
								// new owner's counter, so IDs stay unique per page or XObject
								// across several streams.
								if (lastPartial.StreamID != currentStreamID)
								{
									StartStreamTags(authorMap, streamToPageOrXObject, ref currentStreamID, ref currentPageID, ref mcID, lastPartial.StreamID, lastPartial.PageOrXObjectID);
								}
								// A partial whose block carries a custom tag takes no ID from the
								// counter.
								lastPartial.CustomTag = para.Block != null ? para.Block.CustomTag : null;
								if (lastPartial.CustomTag == null)
								{
									lastPartial.Mcid = mcID++;
								}
								// Several partials can start at the same stream offset, so each
								// position keeps a list for the rewriter.
								StreamRef key = new StreamRef(frag.StreamID, frag.StreamOffset);
								List<TaggedTextItem> data = null;
								if (!consumedPartials.TryGetValue(key, out data))
								{
									data = new List<TaggedTextItem>();
									consumedPartials[key] = data;
								}
								data.Add(lastPartial);
							}
						}
					}
					if (line.PixMap != null)
					{
						if (line.StreamID != currentStreamID)
						{
							// Images in a form XObject are numbered against the XObject, others
							// against their page.
							int pageOrXObject = TagUtils.IsFormXObject(doc, line.StreamID) ? line.StreamID : line.PageID;
							StartStreamTags(authorMap, streamToPageOrXObject, ref currentStreamID, ref currentPageID, ref mcID, line.StreamID, pageOrXObject);
						}
						StreamRef key = new StreamRef(line.StreamID, line.StreamOffset);
						// Each image takes the next ID and replaces any list already stored at its
						// position.
						DrawImageOperator imageOps = new DrawImageOperator(doc, line.PageID, line.StreamID, mcID++, line.PixMap, line.Text, line.Rect);
						List<TaggedTextItem> data = new List<TaggedTextItem>() { imageOps };
						lastHolder.items.Add(imageOps);
						consumedPartials[key] = data;
					}
					if (line.Annotation != null)
					{
						// Annotations get no ID here; the bookkeeping switches only when the owner
						// held in currentPageID differs from the annotation's page.
						if (line.PageID != currentPageID)
						{
							StartStreamTags(authorMap, streamToPageOrXObject, ref currentStreamID, ref currentPageID, ref mcID, line.StreamID, line.PageID);
						}
						DrawAnnotationOperator annotationOps = new DrawAnnotationOperator(doc, line.PageID, line.Annotation, line.Text, line.Rect);
						List<TaggedTextItem> data = new List<TaggedTextItem>() { annotationOps };
						lastHolder.items.Add(annotationOps);
					}
				}
				// Adds the partial still open at the end of the paragraph; it lands after any
				// images or annotations added from later lines meanwhile.
				if (lastPartial != null)
				{
					lastHolder.items.Add(lastPartial);
				}
			}
			// Saves the last owner's counter, which StartStreamTags stores only when switching
			// away.
			if (currentStreamID != 0)
			{
				authorMap[currentPageID] = mcID;
			}

			// signal to the PartialDrawTextOperator objects that we're finished creating them
			foreach (ContainerHolder holder in outerServers)
			{
				foreach (TaggedTextItem tmp in holder.items)
				{
					PartialDrawTextOperator part = tmp as PartialDrawTextOperator;
					if (part != null)
					{
						// FinishCreate receives every draw-text operator found, not only those
						// inside this partial.
						part.FinishCreate(existingDraws);
					}
				}
			}

			// rewrite each content stream with tags
			HashSet<string> oldTags = new HashSet<string>() { am.bkh(-420770709), am.bkh(-420770719), am.bkh(-420770691), am.bkh(-420770987), am.bkh(-420771006) };
			// The rewriter walks PageContents, is given the five names in oldTags, and uses the
			// partial map and the stream-owner map; its output is one text buffer per stream
			// object number.
			TaggingContentRewriter collectingParser = new TaggingContentRewriter(to.PageContents, oldTags);
			collectingParser.Partials = consumedPartials;
			collectingParser.StreamIDToPageOrXObjectID = streamToPageOrXObject;

			collectingParser.Rewrite();

			foreach (KeyValuePair<int, StringBuilder> fragInfo in collectingParser.StringBuilders)
			{
				// A key that does not resolve to a StreamObject is skipped and its stream left as
				// it was.
				StreamObject strm = to.PageContents.Doc.ObjectSoup[fragInfo.Key] as StreamObject;
				if (strm != null)
				{
					strm.ClearData();
					string s = fragInfo.Value.ToString();
					// Flagged streams are parsed into atoms for FindAndRewriteTmToAtom; if nothing
					// moved, the rewritten text is used as is.
					if (FixOperators && collectingParser.TextBlocksContainingIllegalCm.Contains(fragInfo.Key))
					{
						ArrayAtom resource = ArrayAtom.FromContentStream(s);
						if (FindAndRewriteTmToAtom(doc, resource))
						{
							byte[] buf = resource.GetData();
							strm.SetData(buf, 1, buf.Length - 2); // ignore extra \n at start and end
							// Clearing s stops the text from overwriting the atom data just set.
							s = null;
						}
					}
					if (s != null)
					{
						strm.SetText(s);
					}
					// Every rewritten stream is compressed, whichever path set its data.
					strm.Compress();
				}
			}

			// set ID properties
			List<ParentTreeEntry> containers = new List<ParentTreeEntry>();
			// legalIdMap maps a page, XObject or annotation object number to its index in
			// containers, which is its key in the parent tree.
			SortedDictionary<int, int> legalIdMap = new SortedDictionary<int, int>();

			// authorMap is sorted, so owners get indices in ascending object-number order; owners
			// 3 and 7 get 0 and 1, each stamped with its index and given an array entry.
			foreach (KeyValuePair<int, int> authorPair in authorMap)
			{
				doc.SetInfo(authorPair.Key, am.bkh(-420762502), containers.Count);
				legalIdMap[authorPair.Key] = containers.Count;
				containers.Add(new ParentTreeEntry(true));
			}

			// For list and table paragraphs, these record the paragraph's element, an integer read
			// from the parent it would have had, and that parent's number. The list and table
			// passes use them to put a grouping element there instead.
			Dictionary<TextBlock, int> blockTags = new Dictionary<TextBlock, int>();
			Dictionary<TextBlock, int> blockTagParentIDs = new Dictionary<TextBlock, int>();
			Dictionary<TextBlock, int> blockParentIDs = new Dictionary<TextBlock, int>();

			{
				// Identical CSS strings share one indirect string object, so a repeated style is
				// stored once.
				Dictionary<string, int> stringIndirect = new Dictionary<string, int>();

				// build tag structure..
				rootTagID = doc.AddObject(am.bkh(-420762525));
				rootKidsTagID = doc.AddObject(am.bkh(-420762559));

				// The root and its kids object are linked both ways before anything is added.
				doc.SetInfo(rootTagID, am.bkh(-420762212), rootKidsTagID);
				doc.SetInfo(rootKidsTagID, am.bkh(-420762225), rootTagID);

				// which tag will new tags be appended to..
				Stack<int> lastParentStack = new Stack<int>();
				// lastParentStack holds the open header chain; its bottom entry is never popped
				// because headers pop only down to their level, which is at least 1.
				lastParentStack.Push(rootKidsTagID);

				foreach (ContainerHolder container in outerServers)
				{
					// Containers whose lines produced no items create no element.
					if (container.items.Count == 0)
					{
						continue;
					}
					bool pushTag = true;
					// A container holding exactly one image or annotation becomes that item's own
					// element rather than a paragraph element.
					DrawImageOperator soleImage = container.items.Count == 1 ? container.items[0] as DrawImageOperator : null;
					DrawAnnotationOperator soleAnnotation = container.items.Count == 1 ? container.items[0] as DrawAnnotationOperator : null;
					int curTag = 0;
					int curPageID = 0;
					StringBuilder mcids = new StringBuilder();

					if (soleImage == null && soleAnnotation == null)
					{
						// The paragraph element takes the first paragraph's rectangle and text,
						// plus the header level after a fixed prefix when it is positive.
						curTag = doc.AddObject(am.bkh(-420762120));

						doc.SetInfo(curTag, am.bkh(-420762319), container.para.Rect.String);
						if (ActualText)
						{
							doc.SetInfo(curTag, am.bkh(-420762332), container.para.Text);
						}
						if (container.headerLevel > 0)
						{
							doc.SetInfo(curTag, am.bkh(-420762353), am.bkh(-420762364) + container.headerLevel.ToString());
						}

						string css = container.para.GetLineCSS() + container.para.GetParaCSS();
						int atomInt = 0;
						if (!stringIndirect.TryGetValue(css, out atomInt))
						{
							IndirectObject io = new IndirectObject();
							io.Atom = new StringAtom(css);
							atomInt = doc.ObjectSoup.Add(io);
							stringIndirect[css] = atomInt;
						}
						doc.SetInfo(curTag, am.bkh(-420762243), atomInt);

						mcids.Append('[');
						// Only children with a non-negative ID are listed and registered;
						// curPageID ends as the last such child's page and stays 0 if there is
						// none, leaving the element unconnected below.
						foreach (TaggedTextItem child in container.items)
						{
							if (child.Mcid >= 0)
							{
								curPageID = child.PageID;
								int xobjectID = child.XObjectID;
								// Content inside a form XObject is referenced by an entry naming
								// the XObject as well as the ID; page content is referenced by ID
								// alone.
								if (xobjectID > 0)
								{
									mcids.AppendLine(am.bkh(-420762272));
									mcids.AppendLine(child.Mcid.ToString());
									mcids.Append(am.bkh(-420762289));
									mcids.Append(xobjectID.ToString());
									mcids.AppendLine(am.bkh(-420761925));
								}
								else
								{
									mcids.AppendLine(child.Mcid.ToString());
								}
								// The element is appended to the parent-tree entry of the page or
								// XObject that the child was numbered against.
								int childUltra = legalIdMap[child.PageOrXObjectID];
								containers[childUltra].children.Add(curTag);
							}
						}
						mcids.Append(']');
						TextBlock tb = container.para.Block;
						// pushTag false keeps list and table paragraphs off the stack; the list
						// and table passes connect them later using the recorded parent and value.
						if (tb != null && (tb.ListType != TextBlock.TextListType.None || tb.TableColumns != null))
						{
							blockTags[tb] = curTag;
							blockTagParentIDs[tb] = doc.GetInfoInt(lastParentStack.Peek(), am.bkh(-420761931));
							blockParentIDs[tb] = lastParentStack.Peek();
							pushTag = false;
						}
					}
					else if (soleAnnotation != null)
					{
						curPageID = soleAnnotation.PageID;
						// The annotation subtype selects one of two specific element types or a
						// general one.
						if (soleAnnotation.Annotation.SubType == am.bkh(-420761948))
						{
							curTag = doc.AddObject(am.bkh(-420761967));
						}
						else if (soleAnnotation.Annotation.SubType == am.bkh(-420761918))
						{
							curTag = doc.AddObject(am.bkh(-420762055));
						}
						else
						{
							curTag = doc.AddObject(am.bkh(-420762006));
						}
						doc.SetInfo(curTag, am.bkh(-420762319), soleAnnotation.Rect.String);
						mcids.AppendLine(am.bkh(-420761692));
						mcids.AppendLine((soleAnnotation.Annotation.ID).ToString());
						mcids.Append(am.bkh(-420761727));
						mcids.Append((soleAnnotation.PageID).ToString());
						mcids.AppendLine(am.bkh(-420761615));
						// The annotation gets its own parent-tree index and a single-element
						// entry, not an array, pointing at this element.
						doc.SetInfo(soleAnnotation.Annotation.ID, am.bkh(-420761631), containers.Count);
						legalIdMap[soleAnnotation.Annotation.ID] = containers.Count;
						ParentTreeEntry annotationHolder = new ParentTreeEntry(false);
						containers.Add(annotationHolder);
						annotationHolder.children.Add(curTag);
					}
					else if (soleImage != null)
					{
						curPageID = soleImage.PageID;
						curTag = doc.AddObject(am.bkh(-420761655));
						doc.SetInfo(curTag, am.bkh(-420761736), soleImage.Alt);
						doc.SetInfo(curTag, am.bkh(-420762319), soleImage.Rect.String);

						int id = soleImage.PageID;
						// An image in a form XObject is referenced through the XObject and filed
						// under its entry; otherwise the page's entry is used.
						if (TagUtils.IsFormXObject(doc, soleImage.StreamID))
						{
							id = soleImage.StreamID;
							mcids.Append(am.bkh(-420762272));
							mcids.Append(soleImage.Mcid.ToString());
							mcids.Append(am.bkh(-420761752));
							mcids.Append(soleImage.StreamID.ToString());
							mcids.Append(am.bkh(-420761925));
						}
						else
						{
							mcids.AppendLine(soleImage.Mcid.ToString());
						}
						int childUltra = legalIdMap[id];
						containers[childUltra].children.Add(curTag);
					}
					// Elements are connected only when they cover content on some page.
					if (curTag != 0 && curPageID != 0)
					{
						// tell the tag what content elements it wraps..
						doc.SetInfo(curTag, am.bkh(-420761755), mcids.ToString());
						if (pushTag)
						{
							if (container.headerLevel > 0)
							{
								// pop back up to your relevant index if this is a header..
								while (lastParentStack.Count > container.headerLevel)
								{
									lastParentStack.Pop();
								}
							}

							// Non-header paragraphs go under the deepest open header.
							ConnectParentChild(doc, lastParentStack.Peek(), curTag, curPageID);

							// if this is a header tag push tag onto the header stack if it's at the required level
							if (container.headerLevel > 0)
							{
								// Example: from [kids], a level-1 header links to kids and is
								// pushed, giving [kids,H1]. A level-3 header then links under H1
								// and is pushed as the third entry. A following level-2 header
								// pops back to [kids,H1], links under H1 and is pushed.
								int requiredParentStackHeight = container.headerLevel + 1;
								if (lastParentStack.Count < requiredParentStackHeight)
								{
									lastParentStack.Push(curTag);
								}
							}
						}
					}
				}

				// make automatic parent tags (for grouping tags)
				int kidsTags = 0;

				// do lists first..
				if (this.semanticAnalysisOperation.Lists != null)
				{
					// Lists are keyed by page object number, and that page is recorded on each new
					// element.
					foreach (KeyValuePair<int, List<TextBlock>> pair in this.semanticAnalysisOperation.Lists)
					{
						int pageID = pair.Key;
						foreach (TextBlock list in pair.Value)
						{
							TextParagraph firstPara = list.GetTextParagraph();
							TextBlock firstBlock = firstPara != null ? firstPara.Block : null;
							int topTagID = -1;
							// TryGetValue leaves topTagID at 0 on a miss, so it is put back to -1,
							// which makes ConnectParentChild append rather than insert at a
							// position.
							if (firstBlock == null || !blockTagParentIDs.TryGetValue(firstBlock, out topTagID))
							{
								topTagID = -1;
							}

							int tagIDList = doc.AddObject(am.bkh(-420788411));
							doc.SetInfo(tagIDList, am.bkh(-420775709), list.Rect.ToString(null));
							doc.SetInfo(tagIDList, am.bkh(-420775723), list.ListType.ToString());
							int listParentID = rootKidsTagID;
							// TryGetValue sets listParentID to 0 when the lookup fails, so the
							// rootKidsTagID default is restored in that case.
							if (firstBlock == null || !blockParentIDs.TryGetValue(firstBlock, out listParentID))
							{
								listParentID = rootKidsTagID;
							}
							// The list takes the slot recorded for its first paragraph in that
							// paragraph's would-be parent.
							ConnectParentChild(doc, listParentID, tagIDList, pageID, topTagID);

							for (int c = 0; c < list.Kids.Count; c++)
							{
								TextBlock item = list.Kids[c];
								int tagIDItem;
								tagIDItem = 0;
								tagIDItem = doc.AddObject(am.bkh(-420775884));
								doc.SetInfo(tagIDItem, am.bkh(-420762319), item.Rect.ToString(null));
								ConnectParentChild(doc, tagIDList, tagIDItem, pageID);

								int tagIDParagraph = 0;
								// An item's paragraph element is looked up by the item block
								// itself; an item with no recorded paragraph stays an empty list
								// item.
								blockTags.TryGetValue(item, out tagIDParagraph);
								if (tagIDParagraph > 0)
								{
									ConnectParentChild(doc, tagIDItem, tagIDParagraph, pageID);
									kidsTags++;
								}
							}
						}
					}
				}
				
				// then tables..
				if (this.semanticAnalysisOperation.Tables != null)
				{
					foreach (KeyValuePair<int, List<TextBlock>> pair in this.semanticAnalysisOperation.Tables)
					{
						int pageID = pair.Key;
						foreach (TextBlock table in pair.Value)
						{
							// Blocks without TableColumns are skipped.
							if (table.TableColumns == null)
							{
								continue;
							}

							// do header and body..
							XRectStruct headerRect = new XRectStruct();
							XRectStruct bodyRect = new XRectStruct();

							// The first TableHeaderRows rows are unioned into the header rectangle
							// and the rest into the body rectangle, both starting empty.
							for (int c = 0; c < table.Kids.Count; c++)
							{
								TextBlock row = table.Kids[c];
								if (c < table.TableHeaderRows)
								{
									headerRect.Union(row.Rect);
								}
								else
								{
									bodyRect.Union(row.Rect);
								}
							}

							TextParagraph firstPara = table.GetTextParagraph();
							TextBlock firstBlock = firstPara != null ? firstPara.Block : null;
							int topTagID = -1;
							if (firstBlock == null || !blockTagParentIDs.TryGetValue(firstBlock, out topTagID))
							{
								topTagID = -1;
							}

							int tagIDTable = doc.AddObject(am.bkh(-420775838));
							doc.SetInfo(tagIDTable, am.bkh(-420762319), table.Rect.ToString(null));
							int tableParentID = rootKidsTagID;
							if (firstBlock == null || !blockParentIDs.TryGetValue(firstBlock, out tableParentID))
							{
								tableParentID = rootKidsTagID;
							}
							ConnectParentChild(doc, tableParentID, tagIDTable, pageID, topTagID);

							int tagIDTableHeader = tagIDTable;
							int tagIDTableBody = tagIDTable;
							// With no header rows, rows hang directly under the table element;
							// otherwise header and body groups are added and each row goes into
							// one of them.
							if (table.TableHeaderRows > 0)
							{
								tagIDTableHeader = doc.AddObject(am.bkh(-420775521));
								doc.SetInfo(tagIDTableHeader, am.bkh(-420762319), headerRect.ToString(null));
								ConnectParentChild(doc, tagIDTable, tagIDTableHeader, pageID);
								tagIDTableBody = doc.AddObject(am.bkh(-420775480));
								doc.SetInfo(tagIDTableBody, am.bkh(-420762319), bodyRect.ToString(null));
								ConnectParentChild(doc, tagIDTable, tagIDTableBody, pageID);
							}

							for (int c = 0; c < table.Kids.Count; c++)
							{
								TextBlock row = table.Kids[c];

								int thisTRID = doc.AddObject(am.bkh(-420775675));
								doc.SetInfo(thisTRID, am.bkh(-420762319), row.Rect.ToString(null));
								ConnectParentChild(doc, c < table.TableHeaderRows ? tagIDTableHeader : tagIDTableBody, thisTRID, pageID);

								for (int d = 0; d < row.Kids.Count; d++)
								{
									// Cells are taken in reading order: in a right-to-left row of
									// three cells, d = 0, 1, 2 picks cells 2, 1, 0.
									TextBlock cell = row.Kids[TagUtils.ReadingDirectionLeftRight ? d : row.Kids.Count - d - 1];

									int tagIDThd = 0;
									// Cells in header rows get one element type and cells in body
									// rows another.
									if (c < table.TableHeaderRows)
									{
										tagIDThd = doc.AddObject(am.bkh(-420775245));
									}
									else
									{
										tagIDThd = doc.AddObject(am.bkh(-420775191));
									}
									doc.SetInfo(tagIDThd, am.bkh(-420762319), cell.Rect.ToString(null));
									ConnectParentChild(doc, thisTRID, tagIDThd, pageID);

									for (int itemCount = 0; itemCount < cell.Kids.Count; itemCount++)
									{
										TextBlock paragraph = cell.Kids[itemCount];

										int tagIDParagraph = 0;
										blockTags.TryGetValue(paragraph, out tagIDParagraph);
										if (tagIDParagraph > 0)
										{
											ConnectParentChild(doc, tagIDThd, tagIDParagraph, pageID);
											kidsTags++;
										}
									}

									// An empty cell gets an empty text value only when ActualText
									// is on.
									if (cell.Kids.Count == 0 && ActualText)
									{
										doc.SetInfo(tagIDThd, am.bkh(-420762332), string.Empty);
									}
								}
							}
						}
					}
				}

				// The parent-tree object is linked from the root, and the root also records
				// containers.Count as the next unused index.
				int mappingID = doc.AddObject(am.bkh(-420761774));
				doc.SetInfo(rootTagID, am.bkh(-420761778), mappingID);
				doc.SetInfo(rootTagID, am.bkh(-420765520), containers.Count);

				for (int c = 0; c < containers.Count; c++)
				{
					ParentTreeEntry container = containers[c];
					// Page and XObject entries are written as a new array object listing their
					// elements; annotation entries point straight at their single element.
					if (container.isArray)
					{
						StringBuilder content = new StringBuilder(am.bkh(-420771717));
						foreach (int element in container.children)
						{
							content.Append(string.Format(am.bkh(-420765539), element));
						}
						content.Append(']');


						int asArrayIndirectObjectNumber = doc.AddObject(content.ToString());

						doc.SetInfo(mappingID, am.bkh(-420765556), c);
						doc.SetInfo(mappingID, am.bkh(-420765454), asArrayIndirectObjectNumber);
					}
					else
					{
						doc.SetInfo(mappingID, am.bkh(-420765556), c);
						doc.SetInfo(mappingID, am.bkh(-420765454), container.children[0]);
					}
				}

				// create minimum font requirements
				if (FixFonts)
				{
					HashSet<FontObject> allFonts = new HashSet<FontObject>();
					// Fonts come from the resources of every page, and the HashSet drops fonts
					// shared between pages.
					foreach (Page page in doc.ObjectSoup.Catalog.Pages.GetPageArrayAll())
					{
						foreach (Atom atom in page.GetResourcesByType(am.bkh(-420770329), true, true, true, true, null))
						{
							FontObject font = page.ResolveObj(atom) as FontObject;
							if (font != null)
							{
								allFonts.Add(font);
							}
						}
					}
					foreach (FontObject font in allFonts)
					{
						// Only composite fonts are changed. The descendant font gets a property
						// set when one entry has a given value and another is empty.
						if (font.IsComposite)
						{
							int idx = font.Descendent;
							if (doc.GetInfo(idx, am.bkh(-420761115)) == am.bkh(-420757757) && doc.GetInfo(idx, am.bkh(-420765472)) == string.Empty)
							{
								doc.SetInfo(idx, am.bkh(-420765484), am.bkh(-420765637));
							}

							StreamObject strm = doc.ObjectSoup.Catalog.ResolveObj(Atom.GetItem(font.Atom, am.bkh(-420757587))) as StreamObject;
							// A placeholder stream, flate-compressed and referenced from the font,
							// is created whenever the font's entry does not resolve to a stream.
							if (strm == null)
							{
								// create a placeholder stream
								strm = new StreamObject(doc.ObjectSoup);
								strm.SetText(am.bkh(-420765653));
								strm.CompressFlate();
								Atom.SetItem(font.Atom, am.bkh(-420757587), new RefAtom(strm));
							}
						}
					}
				}

				if (FixMetadata || FixFonts)
				{
					// The conformer runs on a reincarnated copy of the document's internal object;
					// any exception from this block is swallowed, leaving the tagging done above
					// in place.
					try
					{
						List<string> errors = new List<string>();
						List<string> messages = new List<string>();
						using (var redoc = new ReincarnatedDoc())
						{
							redoc.Reincarnate(doc.mDoc, null);
							using (PdfUAConformer conformer = new PdfUAConformer(redoc, FixMetadata, FixFonts))
							{
								// MakeConformant is called only when the conformer reports IsNull
								// as false.
								if (!conformer.IsNull)
								{
									conformer.Errors = errors;
									conformer.Messages = messages;
									XUtils.MakeConformant(doc.mDoc, conformer == null ? null : conformer.InvokeDelegate);
								}
							}
						}
					}
					catch
					{
						// in case a Reincarnate call causes an obscure exception
					}
				}

				// This catalog entry is set only when neither the structure root nor the catalog
				// already has it.
				if (doc.GetInfo(rootTagID, am.bkh(-420765043)) == string.Empty && doc.GetInfo(doc.Root, am.bkh(-420765043)) == string.Empty)
				{
					doc.SetInfo(doc.Root, am.bkh(-420765043), am.bkh(-420764935));
				}
				// The remaining catalog entries are always written, the last one pointing the
				// catalog at the new structure root.
				doc.SetInfo(doc.Root, am.bkh(-420764940), am.bkh(-420780979));
				doc.SetInfo(doc.Root, am.bkh(-420765145), am.bkh(-420760384));
				doc.SetInfo(doc.Root, am.bkh(-420765059), rootTagID);
			}
		}
		/// <summary>
		/// One parent-tree entry: an array of elements for a page or XObject, or a single element
		/// for an annotation. Adding through containers[i] still changes the stored entry, because
		/// the struct copy shares the same children List.
		/// </summary>
		struct ParentTreeEntry
		{
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			public List<int> children;
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			public bool isArray;

			public ParentTreeEntry(bool isArray)
			{
				this.children = new List<int>();
				this.isArray = isArray;
			}
		}
		/// <summary>
		/// Collects the tagged items of the paragraphs that become one element; para is the first
		/// of them and supplies its rectangle, text, CSS and block.
		/// </summary>
		sealed class ContainerHolder
		{
			public List<TaggedTextItem> items;
			public TextParagraph para;
			public int headerLevel;

			public ContainerHolder(TextParagraph para)
			{
				this.para = para;
				this.items = new List<TaggedTextItem>();
				this.headerLevel = 0;
			}
		}
		/// <summary>
		/// Appends the child at the end of the parent rather than at a position.
		/// </summary>
		static void ConnectParentChild(Doc doc, int parentObToNumber, int childObtoNumber, int forTagued)
		{
			ConnectParentChild(doc, parentObToNumber, childObtoNumber, forTagued, -1);
		}
		/// <summary>
		/// Links child and parent both ways. A non-negative position puts the child in an indexed
		/// slot of the parent, otherwise in its children entry; the child gets a page reference
		/// only when forTagued is positive.
		/// </summary>
		static void ConnectParentChild(Doc doc, int parentObToNumber, int childObtoNumber, int forTagued, int childPosInParent)
		{
			if (childPosInParent >= 0)
			{
				doc.SetInfo(parentObToNumber, am.bkh(-420765093) + childPosInParent.ToString() + am.bkh(-420759918), childObtoNumber);
			}
			else
			{
				doc.SetInfo(parentObToNumber, am.bkh(-420762212), childObtoNumber);
			}
			doc.SetInfo(childObtoNumber, am.bkh(-420762225), parentObToNumber);
			if (forTagued > 0)
			{
				doc.SetInfo(childObtoNumber, am.bkh(-420765103), forTagued);
			}
		}
		/// <summary>
		/// Switches ID numbering to a new stream; currentBodyID is the caller's stream,
		/// currentStreamID the caller's owner, and automaticMCID the counter. Example: streams 10
		/// and 11 on page 5; after stream 10 uses IDs 0 to 2, switching saves 3 for page 5, so
		/// stream 11 resumes at 3.
		/// </summary>
		static void StartStreamTags(IDictionary<int, int> streamToAuthorSlotMap, IDictionary<int, int> bodyToStream, ref int currentBodyID, ref int currentStreamID, ref int automaticMCID, int nextStreamID, int finalStreamID)
		{
			if (currentBodyID != 0)
			{
				streamToAuthorSlotMap[currentStreamID] = automaticMCID;
			}
			currentBodyID = nextStreamID;
			// A stream keeps the owner it was first seen with; finalStreamID is used only for a
			// stream met for the first time.
			if (!bodyToStream.TryGetValue(currentBodyID, out currentStreamID))
			{
				currentStreamID = finalStreamID;
				bodyToStream[currentBodyID] = currentStreamID;
			}
			// A new owner starts at 0 and enters the map at once, so it gets a parent-tree entry
			// even if it uses no ID.
			if (!streamToAuthorSlotMap.TryGetValue(currentStreamID, out automaticMCID))
			{
				automaticMCID = 0;
				streamToAuthorSlotMap[currentStreamID] = 0;
			}
		}
		/// <summary>
		/// Scans the atoms for three operators in order. The first records its position and the
		/// second forgets it. Each third operator seen while a position is recorded is moved, with
		/// its six preceding atoms, to before that position. Returns whether anything moved.
		/// </summary>
		static bool FindAndRewriteTmToAtom(Doc doc, ArrayAtom resource)
		{
			int lastFindCm = -1;
			int c;
			bool changed = false;
			foreach (Tuple<string, int> atomOperator in OpAtom.Find(resource, new string[] { am.bkh(-420771036), am.bkh(-420771043), am.bkh(-420770784) }))
			{
				OpAtom.GetParameters(resource, atomOperator.Item2);
				string op = atomOperator.Item1;
				if (op == am.bkh(-420771036))
				{
					lastFindCm = atomOperator.Item2;
				}
				else if (op == am.bkh(-420771043))
				{
					lastFindCm = -1;
				}
				else if (op == am.bkh(-420770784))
				{
					if (lastFindCm >= 0)
					{
						changed = true;

						// move the last seven atoms up to the remembered position..
						int start = atomOperator.Item2 - 6;
						// Each pass takes the atom at start + c, inserts it at lastFindCm + c, and
						// removes the original, now shifted to start + c + 1, so the seven atoms
						// keep their order.
						for (c = 0; c < 7; c++)
						{
							resource.Insert(lastFindCm + c, resource[start + c]);
							resource.RemoveAt(start + c + 1);
						}
					}
				}
			}
			return changed;
		}
		/// <summary>
		/// Text layout algorithms.
		/// </summary>
		public enum LayoutMethod
		{
			/// <summary>
			/// These values pass unchanged to SemanticAnalysisOperation through the Layout
			/// property.
			/// </summary>
			None = 0x00,
			Recursive = 0x01,
			TopDownLeftRight = 0x02,
			TopDownRightLeft = 0x03,
		}
	}
}
