/*
 * Tags a PDF for accessibility by turning the paragraphs found by a semantic analysis pass into
 * marked content and a structure tree. MakeAccessible first groups paragraphs and hands out
 * marked-content IDs per page or form XObject. It then rewrites every touched content stream and
 * builds structure elements, with headers nested by level and lists and tables added afterwards.
 * Finally it writes a parent table and can patch composite fonts and run PDF/UA conformance. The
 * analysis settings live on the wrapped SemanticAnalysisOperation, which the properties forward
 * to.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.ComponentModel;
using System.Diagnostics;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf14.Internal.PdfA;

namespace WebAlvetor.ABCpdf12.Operations
{
	/// <summary>
	/// Operation to tag a document and make it accessible.
	/// </summary>
	[Category("Component")]
	[Description("Operation to tag a document and make it accessible.")]
	public sealed class AccessibilityOperation
	{
		/// <summary>
		/// Wrapped analysis that supplies paragraphs, header levels, lists, tables and the text
		/// operation; most settings are stored on it rather than here.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private SemanticAnalysisOperation mOperation;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private bool mFixFonts = true;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private bool mFixMetadata = true;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private bool mFixOperators = true;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private bool mActualText = true;

		/// <summary>
		/// Layout style that should be used to determine reading order.
		/// </summary>
		public enum LayoutMethod
		{
			None,
			Recursive,
			TopDownLeftRight,
			TopDownRightLeft,
		};

		/// <summary>
		/// One slot of the parent table built in MakeAccessible; its list position is the slot key.
		/// Page and XObject slots are arrays that collect many structure elements, and annotation
		/// slots hold exactly one kid.
		/// </summary>
		private struct ParentTreeEntry
		{
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			public List<int> mKids;
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			public bool mIsArray;

			public ParentTreeEntry(bool isArray)
			{
				mKids = new List<int>();
				mIsArray = isArray;
			}
		}

		/// <summary>
		/// A group of consecutive paragraphs tagged as one structure element; mItems keeps their
		/// tagged items in reading order.
		/// </summary>
		private sealed class ParagraphItems
		{
			public List<TaggedTextItem> mItems;
			public TextParagraph mParagraph;
			public int mHeaderLevel;

			public ParagraphItems(TextParagraph paragraph)
			{
				mParagraph = paragraph;
				mItems = new List<TaggedTextItem>();
				mHeaderLevel = 0;
			}
		}

		/// <summary>
		/// Default constructor.
		/// </summary>
		[Category("Settings")]
		[Description("Default constructor.")]
		public AccessibilityOperation(Doc doc)
		{
			// These defaults go onto the shared page contents and text operation, so a caller can
			// still override them before calling MakeAccessible.
			mOperation = new SemanticAnalysisOperation(doc);

			PageContents.IncludeColor = true;
			TextOperation.ShowClippedText = false;
			TextOperation.ShowArtifactText = false;
			TextOperation.TabAffinity = 0.375;
		}

		/// <summary>
		/// Enumeration of page contents that should be processed.
		/// </summary>
		public PageContents PageContents
		{
			get { return mOperation.PageContents; }
			// Reassigns only when a different object is supplied, so setting the current instance
			// again leaves the analysis untouched.
			set { if (!ReferenceEquals(mOperation.PageContents, value)) mOperation.PageContents = value; }
		}

		/// <summary>
		/// Attempt to improve mapping from Unicode code points to glyphs and add any missing character widths. The default is true.
		/// </summary>
		public bool FixFonts
		{
			get { return mFixFonts; }
			set { mFixFonts = value; }
		}

		/// <summary>
		/// Ensure the document has an XMP metadata stream that indicates the PDF conforms to PDF/UA. The default is true.
		/// </summary>
		public bool FixMetadata
		{
			get { return mFixMetadata; }
			set { mFixMetadata = value; }
		}

		/// <summary>
		/// Reorder operators so that content stream complies with PDF/UA requirements. The default is true.
		/// </summary>
		internal bool FixOperators
		{
			get { return mFixOperators; }
			set { mFixOperators = value; }
		}

		/// <summary>
		/// Add ActualText entries associated with tagged content items. The default is true.
		/// </summary>
		public bool ActualText
		{
			get { return mActualText; }
			set { mActualText = value; }
		}

		/// <summary>
		/// Find tables on page.
		/// </summary>
		public bool FindTables
		{
			// Stored on the analysis operation, not in a field of this class.
			get { return SemanticAnalysisOperation.FindTables; }
			set { SemanticAnalysisOperation.FindTables = value; }
		}

		/// <summary>
		/// Find lists on page.
		/// </summary>
		public bool FindLists
		{
			get { return SemanticAnalysisOperation.FindLists; }
			set { SemanticAnalysisOperation.FindLists = value; }
		}

		/// <summary>
		/// Find headers on page.
		/// </summary>
		public bool FindHeaders
		{
			get { return SemanticAnalysisOperation.FindHeaders; }
			set { SemanticAnalysisOperation.FindHeaders = value; }
		}

		/// <summary>
		/// Try to identify footers that repeat on multiple pages.
		/// </summary>
		public bool FindFooters
		{
			get { return SemanticAnalysisOperation.FindFooters; }
			set { SemanticAnalysisOperation.FindFooters = value; }
		}

		/// <summary>
		/// Reconstruct natural structure of page content.
		/// </summary>
		public bool FindStructure
		{
			get { return SemanticAnalysisOperation.FindStructure; }
			set { SemanticAnalysisOperation.FindStructure = value; }
		}

		/// <summary>
		/// Method to use when laying out text.
		/// </summary>
		public LayoutMethod Layout
		{
			get { return SemanticAnalysisOperation.Layout; }
			set { SemanticAnalysisOperation.Layout = value; }
		}

		internal SemanticAnalysisOperation SemanticAnalysisOperation
		{
			get { return mOperation; }
		}

		internal TextOperation TextOperation
		{
			get { return mOperation.TextOperation; }
		}

		/// <summary>
		/// Use this method to make the pages of a document accessible by tagging the document and adjusting
		/// where appropriate. Only the pages specified in the PageContents property will be processed.
		/// </summary>
		public void MakeAccessible()
		{
			// Works in phases that depend on each other: group items and allocate MCIDs, finish
			// the partial text items, rewrite content streams, then build the structure tree and
			// parent table. Font and metadata fixes come last because they read the finished
			// document.
			TextOperation topTOp = mOperation.TextOperation;
			Doc theDoc = topTOp.PageContents.Doc;

			// Compares a root info value with a fixed string; the result goes into static TagUtils
			// state, which later also picks the cell order of table rows.
			TagUtils.ReadingDirectionLeftRight = theDoc.GetInfo(theDoc.Root, am.bkh(-420788372)) != am.bkh(-420789857);
			topTOp.Direction = (XTextStyle.DirectionType)(TagUtils.ReadingDirectionLeftRight ? 0 : 2);

			List<TextParagraph> paragraphs = mOperation.Paragraphs;
			int[] headerLevels = mOperation.HeaderLevels;

			// Both sorted maps are keyed by object ID. The first holds the next free MCID of each
			// page or XObject, and the second maps each content stream to the object that owns its
			// MCID sequence; the three "last" locals track the stream being filled.
			List<ParagraphItems> paragraphsSortedInUsuableOrder = new List<ParagraphItems>();
			Dictionary<StreamRef, List<TaggedTextItem>> streamOffsetsToTaggedItems = new Dictionary<StreamRef, List<TaggedTextItem>>();
			HashSet<DrawTextOperator> allDTOps = new HashSet<DrawTextOperator>();

			SortedDictionary<int, int> pageOrXObjectIDToMCID = new SortedDictionary<int, int>();
			SortedDictionary<int, int> streamIDToPageOrXObjectID = new SortedDictionary<int, int>();
			int lastStreamID = 0;
			int lastPageOrXObjectID = 0;
			int lastMCID = 0;

			ParagraphItems currentPara = null;
			for (int i = 0; i < paragraphs.Count; ++i)
			{
				TextParagraph para = paragraphs[i];
				int headerLevel = headerLevels != null ? headerLevels[i] : 0;

				// A new group starts unless the paragraph has the same positive header level as
				// the current group, so header levels 0, 2, 2, 1 give the groups [0], [2, 2] and
				// [1].
				if (currentPara == null || headerLevel <= 0 || headerLevel != currentPara.mHeaderLevel)
				{
					currentPara = new ParagraphItems(para);
					currentPara.mHeaderLevel = headerLevel;
					paragraphsSortedInUsuableOrder.Add(currentPara);
				}

				PartialDrawTextOperator lastPartial = null;
				foreach (TextLine line in para.Lines)
				{
					if (line.Fragments != null)
					{
						foreach (TextFragment frag in line.Fragments)
						{
							allDTOps.Add(frag.DrawTextOperator);
							// Fragments keep joining the open partial for as long as its Add
							// accepts them; a refused fragment closes that partial and starts a
							// new one.
							if (lastPartial != null && !lastPartial.Add(frag))
							{
								currentPara.mItems.Add(lastPartial);
								lastPartial = null;
							}
							if (lastPartial == null)
							{
								lastPartial = new PartialDrawTextOperator(topTOp);
								lastPartial.Add(frag);
								// A change of stream saves the counter of the previous owner and
								// resumes the counter of the new owner before an MCID is taken.
								if (lastPartial.StreamID != lastStreamID) SetNextStreamID(pageOrXObjectIDToMCID, streamIDToPageOrXObjectID, ref lastStreamID, ref lastPageOrXObjectID, ref lastMCID, lastPartial.StreamID, lastPartial.PageOrXObjectID);
								lastPartial.CustomTag = (para.Block != null) ? para.Block.CustomTag : null;
								// Items of blocks with a custom tag take no MCID here; later steps
								// skip items whose Mcid is negative.
								if (lastPartial.CustomTag == null) lastPartial.Mcid = lastMCID++;
								// Items are indexed by stream ID and offset of their first
								// fragment, so the rewriter can locate them at that operator.
								StreamRef tref = new StreamRef(frag.StreamID, frag.StreamOffset);
								List<TaggedTextItem> matched = null;
								if (!streamOffsetsToTaggedItems.TryGetValue(tref, out matched))
								{
									matched = new List<TaggedTextItem>();
									streamOffsetsToTaggedItems[tref] = matched;
								}
								matched.Add(lastPartial);
							}
						}
					}
					if (line.PixMap != null)
					{
						if (line.StreamID != lastStreamID)
						{
							// An image drawn inside a form XObject numbers its MCIDs within that
							// XObject; otherwise the page owns them.
							int pageOrXObjectID = TagUtils.IsFormXObject(theDoc, line.StreamID) ? line.StreamID : line.PageID;
							SetNextStreamID(pageOrXObjectIDToMCID, streamIDToPageOrXObjectID, ref lastStreamID, ref lastPageOrXObjectID, ref lastMCID, line.StreamID, pageOrXObjectID);
						}
						StreamRef tref = new StreamRef(line.StreamID, line.StreamOffset);
						DrawImageOperator image = new DrawImageOperator(theDoc, line.PageID, line.StreamID, lastMCID++, line.PixMap, line.Text, line.Rect);
						List<TaggedTextItem> matchedJunk = new List<TaggedTextItem>();
						matchedJunk.Add(image);
						currentPara.mItems.Add(image);
						// This replaces any list already stored at the same stream offset rather
						// than adding to it.
						streamOffsetsToTaggedItems[tref] = matchedJunk;
					}
					if (line.Annotation != null)
					{
						// Annotations switch owner on a change of page ID rather than stream ID,
						// and they take no MCID.
						if (line.PageID != lastPageOrXObjectID)
						{
							SetNextStreamID(pageOrXObjectIDToMCID, streamIDToPageOrXObjectID, ref lastStreamID, ref lastPageOrXObjectID, ref lastMCID, line.StreamID, line.PageID);
						}
						DrawAnnotationOperator annotation = new DrawAnnotationOperator(theDoc, line.PageID, line.Annotation, line.Text, line.Rect);
						currentPara.mItems.Add(annotation);
					}
				}
				// Flushes the partial still open at the end of the paragraph, which would
				// otherwise be lost.
				if (lastPartial != null) currentPara.mItems.Add(lastPartial);
			}

			// close off last simulated struct elem range
			if (lastStreamID != 0) pageOrXObjectIDToMCID[lastPageOrXObjectID] = lastMCID;

			// get text MCID info
			foreach (ParagraphItems re in paragraphsSortedInUsuableOrder)
			{
				// Every partial is completed against the full set of draw-text operators seen
				// across all paragraphs, so this must run after the grouping loop.
				foreach (TaggedTextItem tti in re.mItems)
				{
					PartialDrawTextOperator partial = tti as PartialDrawTextOperator;
					if (partial != null) partial.FinishCreate(allDTOps);
				}
			}

			// rewrite content streams with support for required information and markup
			HashSet<string> quoteOps = new HashSet<string>(new string[] { am.bkh(-420770709), am.bkh(-420770719), am.bkh(-420770691), am.bkh(-420770987), am.bkh(-420771006) });
			// The rewriter receives a set of five operator names built from encoded strings and
			// produces new content text keyed by stream object ID.
			TaggingContentRewriter rewriter = new TaggingContentRewriter(topTOp.PageContents, quoteOps);
			rewriter.Partials = streamOffsetsToTaggedItems;
			rewriter.StreamIDToPageOrXObjectID = streamIDToPageOrXObjectID;
			rewriter.Rewrite();
			foreach (KeyValuePair<int, StringBuilder> kp in rewriter.StringBuilders)
			{
				// Each rewritten stream replaces its old data; IDs that do not resolve to a stream
				// object are skipped.
				StreamObject targetStreamObject = topTOp.PageContents.Doc.ObjectSoup[kp.Key] as StreamObject;
				if (targetStreamObject != null)
				{
					targetStreamObject.ClearData();
					string cs = kp.Value.ToString();
					// Only streams the rewriter flagged are reparsed. When FixCm moves operators,
					// the serialized array is written without its first and last byte and the
					// rewritten text is not used.
					if (mFixOperators && rewriter.TextBlocksContainingIllegalCm.Contains(kp.Key))
					{
						ArrayAtom arr = ArrayAtom.FromContentStream(cs);
						if (FixCm(theDoc, arr))
						{
							byte[] arrData = arr.GetData();
							targetStreamObject.SetData(arrData, 1, arrData.Length - 2);
							cs = null;
						}
					}
					if (cs != null) targetStreamObject.SetText(cs);
					// Compression runs whichever branch supplied the new data.
					targetStreamObject.Compress();
				}
			}

			// stream out potential structure elements and marked content references
			{
				// Page and XObject slots come first, in ascending ID order from the sorted map.
				// For example, owners 12 and 40 get slots 0 and 1, and each owner records its slot
				// under an encoded key.
				List<ParentTreeEntry> parents = new List<ParentTreeEntry>();
				SortedDictionary<int, int> streamIDToParentTableID = new SortedDictionary<int, int>();
				foreach (KeyValuePair<int, int> kpms in pageOrXObjectIDToMCID)
				{
					theDoc.SetInfo(kpms.Key, am.bkh(-420762502), parents.Count);
					streamIDToParentTableID[kpms.Key] = parents.Count;
					parents.Add(new ParentTreeEntry(true));
				}

				// Paragraphs that belong to lists or tables are recorded here instead of being
				// attached to a parent, so the list and table passes below can attach them.
				Dictionary<TextBlock, int> blocksToIDs = new Dictionary<TextBlock, int>();
				Dictionary<TextBlock, int> blocksToParents = new Dictionary<TextBlock, int>();
				Dictionary<TextBlock, int> blocksToNaturalParents = new Dictionary<TextBlock, int>();

				Dictionary<string, int> stylesheets = new Dictionary<string, int>();
				// SR and ER are two new objects linked with the same pair of keys that SetParent
				// uses, SR acting as parent; ER is the root of the header nesting stack.
				int SR = theDoc.AddObject(am.bkh(-420762525));
				int ER = theDoc.AddObject(am.bkh(-420762559));
				theDoc.SetInfo(SR, am.bkh(-420762212), ER);
				theDoc.SetInfo(ER, am.bkh(-420762225), SR);
				Stack<int> naturalParents = new Stack<int>();
				naturalParents.Push(ER);

				foreach (ParagraphItems sr in paragraphsSortedInUsuableOrder)
				{
					// A group can end up empty when its paragraphs produced no fragments, images
					// or annotations.
					if (sr.mItems.Count == 0) continue;
					bool natural = true;
					// Images and annotations get their own element types only when they are the
					// sole item of the group; mixed groups are tagged as text.
					DrawImageOperator image = sr.mItems.Count == 1 ? sr.mItems[0] as DrawImageOperator : null;
					DrawAnnotationOperator annot = sr.mItems.Count == 1 ? sr.mItems[0] as DrawAnnotationOperator : null;
					int structElem = 0;
					int pageID = 0;
					// k2 gathers the element's content references as text and is stored on the
					// element once the element has a page.
					StringBuilder k2 = new StringBuilder();
					if (image == null && annot == null)
					{
						structElem = theDoc.AddObject(am.bkh(-420762120));
						theDoc.SetInfo(structElem, am.bkh(-420762319), sr.mParagraph.Rect.String);
						if (ActualText) theDoc.SetInfo(structElem, am.bkh(-420762332), sr.mParagraph.Text);
						if (sr.mHeaderLevel > 0) theDoc.SetInfo(structElem, am.bkh(-420762353), am.bkh(-420762364) + sr.mHeaderLevel.ToString());
						string combinedStylesheet = sr.mParagraph.GetLineCSS() + sr.mParagraph.GetParaCSS();
						int existingStylesheetID = 0;
						// Groups with identical combined CSS share one string object.
						if (!stylesheets.TryGetValue(combinedStylesheet, out existingStylesheetID))
						{
							IndirectObject stylesheet = new IndirectObject();
							stylesheet.Atom = new StringAtom(combinedStylesheet);
							existingStylesheetID = theDoc.ObjectSoup.Add(stylesheet);
							stylesheets[combinedStylesheet] = existingStylesheetID;
						}
						theDoc.SetInfo(structElem, am.bkh(-420762243), existingStylesheetID);

						k2.Append('[');
						foreach (TaggedTextItem tti in sr.mItems)
						{
							// Skipped items leave pageID unchanged, so pageID ends up as the page
							// of the last referenced item.
							if (tti.Mcid < 0) continue;
							pageID = tti.PageID;
							int xObjectID = tti.XObjectID;
							// Items inside a form XObject write a reference that names the XObject
							// ID, while page items write their bare MCID.
							if (xObjectID > 0)
							{
								k2.AppendLine(am.bkh(-420762272));
								k2.AppendLine(tti.Mcid.ToString());
								k2.Append(am.bkh(-420762289));
								k2.Append(xObjectID.ToString());
								k2.AppendLine(am.bkh(-420761925));
							}
							else
							{
								k2.AppendLine(tti.Mcid.ToString());
							}
							// The structure element is added to its owner's parent slot once for
							// every referenced MCID.
							int valid = streamIDToParentTableID[tti.PageOrXObjectID];
							parents[valid].mKids.Add(structElem);
						}
						k2.Append(']');

						TextBlock block = sr.mParagraph.Block;
						// List and table paragraphs keep natural set to false, so they skip header
						// nesting and store the current stack top and an integer read from it.
						if (block != null && ((int)block.ListType != 0 || block.TableColumns != null))
						{
							blocksToIDs[block] = structElem;
							blocksToParents[block] = theDoc.GetInfoInt(naturalParents.Peek(), am.bkh(-420761931));
							blocksToNaturalParents[block] = naturalParents.Peek();
							natural = false;
						}
					}
					else if (annot != null)
					{
						pageID = annot.PageID;
						// The annotation subtype chooses one of three element types.
						if (annot.Annotation.SubType == am.bkh(-420761948))
						{
							structElem = theDoc.AddObject(am.bkh(-420761967));
						}
						else if (annot.Annotation.SubType == am.bkh(-420761918))
						{
							structElem = theDoc.AddObject(am.bkh(-420762055));
						}
						else
						{
							structElem = theDoc.AddObject(am.bkh(-420762006));
						}
						theDoc.SetInfo(structElem, am.bkh(-420762319), annot.Rect.String);
						k2.AppendLine(am.bkh(-420761692));
						k2.AppendLine(annot.Annotation.ID.ToString());
						k2.Append(am.bkh(-420761727));
						k2.Append(annot.PageID.ToString());
						k2.AppendLine(am.bkh(-420761615));
						// Each annotation gets its own single-kid parent slot, whose index is
						// written onto the annotation object.
						theDoc.SetInfo(annot.Annotation.ID, am.bkh(-420761631), parents.Count);
						streamIDToParentTableID[annot.Annotation.ID] = parents.Count;
						ParentTreeEntry pia2 = new ParentTreeEntry(false);
						parents.Add(pia2);
						pia2.mKids.Add(structElem);
					}
					else if (image != null)
					{
						pageID = image.PageID;
						structElem = theDoc.AddObject(am.bkh(-420761655));
						theDoc.SetInfo(structElem, am.bkh(-420761736), image.Alt);
						theDoc.SetInfo(structElem, am.bkh(-420762319), image.Rect.String);
						// Images in a form XObject use the XObject's parent slot and an XObject
						// reference; others use the page's slot.
						int streamIDtoUse = image.PageID;
						if (TagUtils.IsFormXObject(theDoc, image.StreamID))
						{
							streamIDtoUse = image.StreamID;
							k2.Append(am.bkh(-420762272));
							k2.Append(image.Mcid.ToString());
							k2.Append(am.bkh(-420761752));
							k2.Append(image.StreamID.ToString());
							k2.Append(am.bkh(-420761925));
						}
						else
						{
							k2.AppendLine(image.Mcid.ToString());
						}
						int validImage = streamIDToParentTableID[streamIDtoUse];
						parents[validImage].mKids.Add(structElem);
					}

					// Elements whose items were all skipped keep pageID 0 and get neither content
					// references nor a parent.
					if (structElem != 0 && pageID != 0)
					{
						theDoc.SetInfo(structElem, am.bkh(-420761755), k2.ToString());
						if (natural)
						{
							// Headers trim the stack to their level, attach to the new top and
							// push themselves. With stack [ER], an H1 attaches to ER and gives
							// [ER, H1]; an H2 then attaches to H1; a later H1 pops back to [ER].
							// Level 0 text attaches to the current top.
							if (sr.mHeaderLevel > 0)
							{
								while (naturalParents.Count > sr.mHeaderLevel) naturalParents.Pop();
							}
							SetParent(theDoc, naturalParents.Peek(), structElem, pageID);

							if (sr.mHeaderLevel > 0)
							{
								int top = sr.mHeaderLevel + 1;
								if (naturalParents.Count < top) naturalParents.Push(structElem);
							}
						}
					}
				}

				if (mOperation.Lists != null)
				{
					foreach (KeyValuePair<int, List<TextBlock>> pkvp in mOperation.Lists)
					{
						int level = pkvp.Key;
						foreach (TextBlock tb in pkvp.Value)
						{
							TextParagraph para = tb.GetTextParagraph();
							TextBlock block = para != null ? para.Block : null;
							int existingParent = -1;
							// A parent index of -1 makes SetParent append instead of writing an
							// indexed slot.
							if (block == null || !blocksToParents.TryGetValue(block, out existingParent)) existingParent = -1;
							int testList = theDoc.AddObject(am.bkh(-420788411));
							theDoc.SetInfo(testList, am.bkh(-420775709), tb.Rect.ToString(null));
							theDoc.SetInfo(testList, am.bkh(-420775723), tb.ListType.ToString());
							// Lists whose paragraph was not recorded attach under ER.
							int naturalLimit = ER;
							if (block == null || !blocksToNaturalParents.TryGetValue(block, out naturalLimit)) naturalLimit = ER;
							SetParent(theDoc, naturalLimit, testList, level, existingParent);
							for (int j = 0; j < tb.Kids.Count; ++j)
							{
								TextBlock listElemBlock = tb.Kids[j];
								int testListElem = 0;
								testListElem = theDoc.AddObject(am.bkh(-420775884));
								theDoc.SetInfo(testListElem, am.bkh(-420762319), listElemBlock.Rect.ToString(null));
								SetParent(theDoc, testList, testListElem, level);
								int structParent = 0;
								// List items link to paragraph elements recorded earlier;
								// unrecorded blocks leave 0 and are not attached.
								blocksToIDs.TryGetValue(listElemBlock, out structParent);
								if (structParent > 0)
								{
									SetParent(theDoc, testListElem, structParent, level);
								}
							}
						}
					}
				}

				if (mOperation.Tables != null)
				{
					foreach (KeyValuePair<int, List<TextBlock>> pkvp in mOperation.Tables)
					{
						int level = pkvp.Key;
						foreach (TextBlock ti in pkvp.Value)
						{
							if (ti.TableColumns != null)
							{
								// The header rectangle unions the first TableHeaderRows kids, and
								// the body rectangle unions the rest.
								XRectStruct rectHead = new XRectStruct();
								XRectStruct rectBody = new XRectStruct();
								for (int j = 0; j < ti.Kids.Count; ++j)
								{
									TextBlock tgroupElemBlock = ti.Kids[j];
									if (j < ti.TableHeaderRows)
									{
										rectHead.Union(tgroupElemBlock.Rect);
									}
									else
									{
										rectBody.Union(tgroupElemBlock.Rect);
									}
								}
								TextParagraph para = ti.GetTextParagraph();
								TextBlock block = para != null ? para.Block : null;

								int existingParent = -1;
								if (block == null || !blocksToParents.TryGetValue(block, out existingParent)) existingParent = -1;
								int table = theDoc.AddObject(am.bkh(-420775838));
								theDoc.SetInfo(table, am.bkh(-420762319), ti.Rect.ToString(null));
								int naturalLimit = ER;
								if (block == null || !blocksToNaturalParents.TryGetValue(block, out naturalLimit)) naturalLimit = ER;
								SetParent(theDoc, naturalLimit, table, level, existingParent);

								// Without header rows, the rows attach directly to the table
								// element.
								int tgroupHead = table;
								int tgroupBody = table;
								if (ti.TableHeaderRows > 0)
								{
									tgroupHead = theDoc.AddObject(am.bkh(-420775521));
									theDoc.SetInfo(tgroupHead, am.bkh(-420762319), rectHead.ToString(null));
									SetParent(theDoc, table, tgroupHead, level);
									tgroupBody = theDoc.AddObject(am.bkh(-420775480));
									theDoc.SetInfo(tgroupBody, am.bkh(-420762319), rectBody.ToString(null));
									SetParent(theDoc, table, tgroupBody, level);
								}

								for (int j = 0; j < ti.Kids.Count; ++j)
								{
									TextBlock tgroupElemBlock = ti.Kids[j];
									int tgroupElem = theDoc.AddObject(am.bkh(-420775675));
									theDoc.SetInfo(tgroupElem, am.bkh(-420762319), tgroupElemBlock.Rect.ToString(null));
									SetParent(theDoc, j < ti.TableHeaderRows ? tgroupHead : tgroupBody, tgroupElem, level);
									for (int rowSortCode = 0; rowSortCode < tgroupElemBlock.Kids.Count; ++rowSortCode)
									{
										// Right-to-left reading reverses cell order; with 3 cells
										// the visit order is 2, 1, 0.
										TextBlock rowElemBlock = tgroupElemBlock.Kids[TagUtils.ReadingDirectionLeftRight ? rowSortCode : (tgroupElemBlock.Kids.Count - rowSortCode - 1)];
										int rowElem = 0;
										if (j < ti.TableHeaderRows)
										{
											rowElem = theDoc.AddObject(am.bkh(-420775245));
										}
										else
										{
											rowElem = theDoc.AddObject(am.bkh(-420775191));
										}
										theDoc.SetInfo(rowElem, am.bkh(-420762319), rowElemBlock.Rect.ToString(null));
										SetParent(theDoc, tgroupElem, rowElem, level);
										for (int k = 0; k < rowElemBlock.Kids.Count; ++k)
										{
											TextBlock cellBlock = rowElemBlock.Kids[k];
											int cell = 0;
											blocksToIDs.TryGetValue(cellBlock, out cell);
											if (cell > 0)
											{
												SetParent(theDoc, rowElem, cell, level);
											}
										}
										// A row with no cells gets an empty ActualText entry.
										if (rowElemBlock.Kids.Count == 0)
										{
											if (ActualText) theDoc.SetInfo(rowElem, am.bkh(-420762332), string.Empty);
										}
									}
								}
							}
						}
					}
				}

				// stream out the document structure
				int myDocCatalog = theDoc.AddObject(am.bkh(-420761774));
				// Records the new object on SR together with parents.Count, the number of parent
				// slots written.
				theDoc.SetInfo(SR, am.bkh(-420761778), myDocCatalog);
				theDoc.SetInfo(SR, am.bkh(-420765520), parents.Count);

				// Array slots become a new array object listing their kids, while single slots
				// refer to their only kid directly; each is written with its index i.
				for (int i = 0; i < parents.Count; ++i)
				{
					ParentTreeEntry par = parents[i];
					if (par.mIsArray)
					{
						StringBuilder child = new StringBuilder(am.bkh(-420771717));
						foreach (int val in par.mKids)
						{
							child.Append(string.Format(am.bkh(-420765539), val));
						}
						child.Append(']');
						int childP = theDoc.AddObject(child.ToString());
						theDoc.SetInfo(myDocCatalog, am.bkh(-420765556), i);
						theDoc.SetInfo(myDocCatalog, am.bkh(-420765454), childP);
					}
					else
					{
						theDoc.SetInfo(myDocCatalog, am.bkh(-420765556), i);
						theDoc.SetInfo(myDocCatalog, am.bkh(-420765454), par.mKids[0]);
					}
				}

				if (FixFonts)
				{
					// Fonts used by several pages are collected once through the hash set.
					HashSet<FontObject> fontsForCleanup = new HashSet<FontObject>();
					foreach (Page page in theDoc.ObjectSoup.Catalog.Pages.GetPageArrayAll())
					{
						foreach (Atom fontAtom in page.GetResourcesByType(am.bkh(-420770329), true, true, true, true, null))
						{
							FontObject fontioParsed = page.ResolveObj(fontAtom) as FontObject;
							if (fontioParsed != null) fontsForCleanup.Add(fontioParsed);
						}
					}
					foreach (FontObject fontio in fontsForCleanup)
					{
						// Only composite fonts are patched. The descendant gets a fixed value when
						// one key matches a fixed string and another key is empty, and a missing
						// referenced stream is replaced by a new flate-compressed stream with
						// fixed text.
						if (fontio.IsComposite)
						{
							int desc = fontio.Descendent;
							if (theDoc.GetInfo(desc, am.bkh(-420761115)) == am.bkh(-420757757) &&
								theDoc.GetInfo(desc, am.bkh(-420765472)) == string.Empty)
							{
								theDoc.SetInfo(desc, am.bkh(-420765484), am.bkh(-420765637));
							}

							StreamObject toUnicode = theDoc.ObjectSoup.Catalog.ResolveObj(Atom.GetItem(fontio.Atom, am.bkh(-420757587))) as StreamObject;
							if (toUnicode == null)
							{
								toUnicode = new StreamObject(theDoc.ObjectSoup);
								toUnicode.SetText(am.bkh(-420765653));
								toUnicode.CompressFlate();
								Atom.SetItem(fontio.Atom, am.bkh(-420757587), new RefAtom(toUnicode));
							}
						}
					}
				}

				if (FixMetadata || FixFonts)
				{
					// Conformance works on a reincarnated copy; any exception is swallowed, so the
					// tagging already written stays in place.
					try
					{
						List<string> errors = new List<string>();
						List<string> messages = new List<string>();
						using (ReincarnatedDoc temporary = new ReincarnatedDoc())
						{
							temporary.Reincarnate(theDoc.mDoc, null);
							using (PdfUAConformer manager = new PdfUAConformer(temporary, FixMetadata, FixFonts))
							{
								if (!manager.IsNull)
								{
									manager.Errors = errors;
									manager.Messages = messages;
									// The manager's delegate is applied to the original document,
									// not the copy.
									XUtils.MakeConformant(theDoc.mDoc, manager == null ? null : manager.InvokeDelegate);
								}
							}
						}
					}
					catch { /* if conformance can't be computed safely just return rather than explode */ }
				}

				// A default root value is written only when neither SR nor the root already has
				// one.
				if (theDoc.GetInfo(SR, am.bkh(-420765043)) == string.Empty && theDoc.GetInfo(theDoc.Root, am.bkh(-420765043)) == string.Empty)
				{
					theDoc.SetInfo(theDoc.Root, am.bkh(-420765043), am.bkh(-420764935));
				}
				theDoc.SetInfo(theDoc.Root, am.bkh(-420764940), am.bkh(-420780979));
				theDoc.SetInfo(theDoc.Root, am.bkh(-420765145), am.bkh(-420760384));
				theDoc.SetInfo(theDoc.Root, am.bkh(-420765059), SR);
			}
		}

		/// <summary>
		/// Appends the child; an index of -1 selects the unindexed key.
		/// </summary>
		private static void SetParent(Doc doc, int parent, int child, int page)
		{
			SetParent(doc, parent, child, page, -1);
		}
		/// <summary>
		/// A non-negative index writes the child into an indexed slot whose key is built from a
		/// prefix, the index and a suffix. The child always points back to its parent, and the page
		/// value is written only when it is positive.
		/// </summary>
		private static void SetParent(Doc doc, int parent, int child, int page, int index)
		{
			if (index >= 0)
			{
				doc.SetInfo(parent, am.bkh(-420765093) + index.ToString() + am.bkh(-420759918), child);
			}
			else
			{
				doc.SetInfo(parent, am.bkh(-420762212), child);
			}
			doc.SetInfo(child, am.bkh(-420762225), parent);
			if (page > 0) doc.SetInfo(child, am.bkh(-420765103), page);
		}
		/// <summary>
		/// Saves the MCID counter of the owner being left, binds a stream to its owner the first
		/// time the stream is seen, then resumes that owner's counter or starts it at 0. For
		/// example, if page stream 7 used MCIDs 0 to 2, returning to it after another stream
		/// resumes at 3.
		/// </summary>
		private static void SetNextStreamID(IDictionary<int, int> pageOrXObjectIDToMCID, IDictionary<int, int> streamIDToPageOrXObjectID, ref int lastStreamID, ref int lastPageOrXObjectID, ref int lastMCID, int streamID, int pageOrXObjectID)
		{
			// close off last simulated struct elem range
			if (lastStreamID != 0) pageOrXObjectIDToMCID[lastPageOrXObjectID] = lastMCID;

			lastStreamID = streamID;
			if (!streamIDToPageOrXObjectID.TryGetValue(lastStreamID, out lastPageOrXObjectID))
			{
				lastPageOrXObjectID = pageOrXObjectID;
				streamIDToPageOrXObjectID[lastStreamID] = lastPageOrXObjectID;
			}

			// create or restart the MCID counter for this page
			if (!pageOrXObjectIDToMCID.TryGetValue(lastPageOrXObjectID, out lastMCID))
			{
				lastMCID = 0;
				pageOrXObjectIDToMCID[lastPageOrXObjectID] = 0;
			}
		}
		/// <summary>
		/// Scans for three operators. The first marks an open position, the second clears it, and
		/// the third, while a mark is open, moves itself and the six atoms before it to the marked
		/// position. For example, a mark at 10 and an operator at 20 move atoms 14 to 20 to
		/// positions 10 to 16. Returns true if any move happened.
		/// </summary>
		private static bool FixCm(Doc d, ArrayAtom aa)
		{
			int q = -1;
			bool isArray = false;
			foreach (Tuple<string, int> kp in OpAtom.Find(aa, new string[] { am.bkh(-420771036), am.bkh(-420771043), am.bkh(-420770784) }))
			{
				OpAtom.GetParameters(aa, kp.Item2);
				string op = kp.Item1;
				if (op == am.bkh(-420771036))
				{
					q = kp.Item2;
				}
				else if (op == am.bkh(-420771043))
				{
					q = -1;
				}
				else if (op == am.bkh(-420770784))
				{
					if (q >= 0)
					{
						isArray = true;
						int cmIndex = kp.Item2 - 6;
						for (int j = 0; j < 7; ++j)
						{
							// Inserting at q + j shifts the source one place right, so the
							// original is removed at cmIndex + j + 1.
							aa.Insert(q + j, aa[cmIndex + j]);
							aa.RemoveAt(cmIndex + j + 1);
						}
					}
				}
			}
			return isArray;
		}
	}
}
