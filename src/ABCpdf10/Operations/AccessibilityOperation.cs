/*
 * Tags a document for accessibility using the paragraphs from a wrapped semantic analysis
 * operation, which this class configures. MakeAccessible first groups paragraphs into structure
 * elements and splits their text, images and annotations into tagged items. Those items get
 * marked-content IDs (MCIDs) numbered per page or form XObject. It then rewrites the content
 * streams around those items, builds the structure tree and its parent tree, and optionally
 * repairs fonts and metadata. The Fix* flags must be set before MakeAccessible is called. The
 * Find* switches and PageContents pass straight through to the wrapped analysis.
 */
namespace WebAlvetor.ABCpdf10.Operations;

using System;
using System.CodeDom;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Text;
using WebAlvetor.ABCpdf10.Atoms;
using WebAlvetor.ABCpdf10.Objects;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf14.Internal.PdfA;
using WebAlvetor.ABCpdf14.Internal.SVG;
using WebAlvetor.ABCpdf14.Internal.MIRINOR.Drawing;
using WebAlvetor.ABCpdf14.Internal.Drawing;
using WebAlvetor.FlashEngine;

[Category("Component")]
[Description("Operation to tag a document and make it accessible.")]
public sealed class AccessibilityOperation
{
	/// <summary>
	/// Supplies the paragraphs, header levels and text operation that MakeAccessible reads.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private SemanticAnalysisOperation mOperation;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private bool mFixFonts = true;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private bool mFixMetadata = true;
	/// <summary>
	/// When true, content streams that the rewriter lists in TextBlocksContainingIllegalCm are
	/// passed through FixAccessibilityOperatorIssues before being stored.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private bool mFixOperators = true;
	[Category("Settings")]
	[Description("Default constructor.")]
	public AccessibilityOperation(Doc doc)
	{
		// Colour is included and clipped and artifact text is not shown by default; callers can
		// change this afterwards through PageContents and TextOperation.
		this.mOperation = new SemanticAnalysisOperation(doc);
		this.PageContents.IncludeColor = true;
		this.TextOperation.ShowClippedText = false;
		this.TextOperation.ShowArtifactText = false;
	}

	public PageContents PageContents
	{
		get
		{
			return this.mOperation.PageContents;
		}
		set
		{
			// Assigns only when the reference differs, so setting the same object again does
			// nothing.
			if (this.mOperation.PageContents != value)
			{
				this.mOperation.PageContents = value;
			}
		}
	}

	public bool FixFonts
	{
		get
		{
			return this.mFixFonts;
		}
		set
		{
			this.mFixFonts = value;
		}
	}

	public bool FixMetadata
	{
		get
		{
			return this.mFixMetadata;
		}
		set
		{
			this.mFixMetadata = value;
		}
	}

	internal bool FixOperators
	{
		get
		{
			return this.mFixOperators;
		}
		set
		{
			this.mFixOperators = value;
		}
	}

	/// <summary>
	/// Forwarded to the wrapped analysis; this class keeps no copy of these switches.
	/// </summary>
	internal bool FindTables
	{
		get
		{
			return this.SemanticAnalysisOperation.FindTables;
		}
		set
		{
			this.SemanticAnalysisOperation.FindTables = value;
		}
	}

	internal bool FindLists
	{
		get
		{
			return this.SemanticAnalysisOperation.FindLists;
		}
		set
		{
			this.SemanticAnalysisOperation.FindLists = value;
		}
	}

	internal bool FindHeaders
	{
		get
		{
			return this.SemanticAnalysisOperation.FindHeaders;
		}
		set
		{
			this.SemanticAnalysisOperation.FindHeaders = value;
		}
	}

	internal bool FindFooters
	{
		get
		{
			return this.SemanticAnalysisOperation.FindFooters;
		}
		set
		{
			this.SemanticAnalysisOperation.FindFooters = value;
		}
	}

	internal bool FindStructure
	{
		get
		{
			return this.SemanticAnalysisOperation.FindStructure;
		}
		set
		{
			this.SemanticAnalysisOperation.FindStructure = value;
		}
	}

	internal SemanticAnalysisOperation SemanticAnalysisOperation
	{
		get
		{
			return this.mOperation;
		}
	}

	internal TextOperation TextOperation
	{
		get
		{
			return this.mOperation.TextOperation;
		}
	}

	/// <summary>
	/// Changes the document in place in three stages that must run in order. Categorizing builds
	/// the items and MCIDs, the content rewrite needs those items, and the structure elements then
	/// refer to the same MCIDs. Exceptions from the conformance step are swallowed; any others
	/// propagate.
	/// </summary>
	public void MakeAccessible()
	{
		TextOperation textOp = this.mOperation.TextOperation;
		Doc doc = textOp.PageContents.Doc;
		// Categorize
		List<TextParagraph> paragraphs = this.mOperation.Paragraphs;
		// May be null, in which case every paragraph is treated as body text with level 0.
		int[] headerLevels = this.mOperation.HeaderLevels;
		List<StructParent> altTexts = new List<StructParent>();
		// Maps each stream position (stream ID and offset) to the tagged items that start there;
		// several text items can share one position.
		Dictionary<StreamRef, List<TaggedTextItem>> partials = new Dictionary<StreamRef, List<TaggedTextItem>>();
		HashSet<DrawTextOperator> allDraws = new HashSet<DrawTextOperator>();
		// pageLookup holds the next free MCID per page or form XObject; streamLookup maps each
		// stream to the page or form it was first seen with.
		SortedDictionary<int, int> pageLookup = new SortedDictionary<int, int>();
		SortedDictionary<int, int> streamLookup = new SortedDictionary<int, int>();
		int lastStreamID = 0;
		int lastPageID = 0;
		// The running MCID counter for the current page or form; UpdatePageAssoc saves and
		// restores it whenever the stream changes.
		int mcid = 0;
		StructParent currentParent = null;
		for (int paragraphIndex = 0; paragraphIndex < paragraphs.Count; paragraphIndex++)
		{
			TextParagraph paragraph = paragraphs[paragraphIndex];
			var headerLevel = headerLevels != null ? headerLevels[paragraphIndex] : 0;
			// Consecutive paragraphs with the same positive header level share one element.
			// Example: levels 1,1,0,0 give three elements: paragraphs 0 and 1 together with h=1,
			// then one each for paragraphs 2 and 3.
			if (currentParent == null || headerLevel <= 0 || headerLevel != currentParent.h)
			{
				currentParent = new StructParent(paragraph);
				currentParent.h = headerLevel;
				altTexts.Add(currentParent);
			}
			// Break into pieces:
			// 1. Text fragments partial in stream
			// 2. Whole anything else
			PartialDrawTextOperator partial = null;
			foreach (TextLine line in paragraph.Lines)
			{
				if (line.Fragments != null)
				{
					foreach (TextFragment fragment in line.Fragments)
					{
						allDraws.Add(fragment.DrawTextOperator);
						// If the open text item refuses this fragment, it is closed and stored,
						// and a new one is started below.
						if (partial != null && !partial.Add(fragment))
						{
							currentParent.Items.Add(partial);
							partial = null;
						}
						if (partial == null)
						{
							partial = new PartialDrawTextOperator(this.mOperation.TextOperation);
							partial.Add(fragment);
							// Swapping the counter here keeps MCIDs unique per page even when
							// streams interleave.
							if (partial.StreamID != lastStreamID)
							{
								UpdatePageAssoc(pageLookup, streamLookup, ref lastStreamID, ref lastPageID, ref mcid, partial.StreamID, partial.PageOrXObjectID);
							}

							partial.CustomTag = paragraph.Block != null ? paragraph.Block.CustomTag : null;
							// Items with a custom tag take no number from the counter.
							if (partial.CustomTag == null)
							{
								partial.Mcid = mcid++;
							}

							StreamRef key = new StreamRef(fragment.StreamID, fragment.StreamOffset);
							List<TaggedTextItem> list = null;
							// A partial is registered only under the position of the fragment that
							// opened it.
							if (!partials.TryGetValue(key, out list))
							{
								list = new List<TaggedTextItem>();
								partials[key] = list;
							}
							list.Add(partial);
						}
					}
				}
				if (line.PixMap != null)
				{
					if (line.StreamID != lastStreamID)
					{
						// Images inside a form XObject are numbered against the form, other images
						// against the page.
						int pageOrXObjectID = TagUtils.IsFormXObject(doc, line.StreamID)
							? line.StreamID
							: line.PageID;
						UpdatePageAssoc(pageLookup, streamLookup, ref lastStreamID, ref lastPageID, ref mcid, line.StreamID, pageOrXObjectID);
					}
					StreamRef key2 = new StreamRef(line.StreamID, line.StreamOffset);
					DrawImageOperator item = new DrawImageOperator(doc, line.PageID, line.StreamID, mcid++, line.PixMap, line.Text, line.Rect);
					List<TaggedTextItem> l2 = new List<TaggedTextItem>();
					l2.Add(item);
					currentParent.Items.Add(item);
					// Assigned directly, so this position holds just the image item. Any
					// still-open text partial is added to the element after this image.
					partials[key2] = l2;
				}
				if (line.Annotation != null)
				{
					// Annotations switch context by page rather than stream, take no MCID and are
					// not entered in partials.
					if (line.PageID != lastPageID)
					{
						UpdatePageAssoc(pageLookup, streamLookup, ref lastStreamID, ref lastPageID, ref mcid, line.StreamID, line.PageID);
					}
					DrawAnnotationOperator item = new DrawAnnotationOperator(doc, line.PageID, line.Annotation, line.Text, line.Rect);
					List<TaggedTextItem> l2 = new List<TaggedTextItem>();
					l2.Add(item);
					currentParent.Items.Add(item);
				}
			}
			// Closes the open text item at the end of each paragraph, so no item spans two
			// paragraphs.
			if (partial != null)
			{
				currentParent.Items.Add(partial);
			}
		}
		if (lastStreamID != 0)
		{
			// Saves the final counter. Example: three MCIDs on page 5 after its last visit leave
			// pageLookup[5] = 3.
			pageLookup[lastPageID] = mcid;
		}

		foreach(var ap in altTexts)
        {
			foreach (var ti in ap.Items)
            {
                // Runs only after all paragraphs are scanned, because each text item is finished
                // against the full set of draw operators.
                if (ti is PartialDrawTextOperator)
                {
					((PartialDrawTextOperator)ti).FinishCreate(allDraws);
                }
            }

        }
		// Retag objects
		{
			HashSet<string> dontWrite = new HashSet<string>(new string[] { " gs", " v", " y", " CS ", " CS " });
			TaggingContentRewriter rewriter = new TaggingContentRewriter(textOp.PageContents, dontWrite);
			rewriter.Partials = partials;
			rewriter.StreamIDToPageOrXObjectID = streamLookup;
			// Produces new content text for each rewritten stream object, keyed by object ID.
			rewriter.Rewrite();
			foreach (var kvp in rewriter.StringBuilders)
			{
				StreamObject o = textOp.PageContents.Doc.ObjectSoup[kvp.Key] as StreamObject;
				if (o != null)
				{
					o.ClearData();
					string s = kvp.Value.ToString();
					if (FixOperators && rewriter.TextBlocksContainingIllegalCm.Contains(kvp.Key))
					{
						ArrayAtom a = ArrayAtom.FromContentStream(s);
						if (FixAccessibilityOperatorIssues(doc, a))
						{
							byte[] data = a.GetData();
							// Drops the first and last byte, the brackets of the serialized array,
							// to leave the bare operator sequence.
							o.SetData(data, 1, data.Length - 2);
							s = null;
						}
					}
					if (s != null)
					{
						o.SetText(s);
					}
					// Compression runs whichever branch stored the data.
					o.Compress();
				}
			}
		}
		// Create StructParent objects
		{
			List<StructParentRef> parents = new List<StructParentRef>();
			SortedDictionary<int, int> pageToStructParentIndex = new SortedDictionary<int, int>();
			// Pages and forms get parent-tree indices 0, 1, 2… in ascending object ID, because
			// pageLookup is sorted.
			foreach (var kvp in pageLookup)
			{
				doc.SetInfo(kvp.Key, TagUtils.kItemImportPageStructIndexKey, parents.Count);
				pageToStructParentIndex[kvp.Key] = parents.Count;
				parents.Add(new StructParentRef(true));
			}
			var blockToObjNum = new Dictionary<TextBlock, int>();
			var blockToValue = new Dictionary<TextBlock, int>();
			var blockToParent = new Dictionary<TextBlock, int>();
			var tagDedup = new Dictionary<string, int>();
			// elemTreeRootRef is what the catalog finally points to and holds the parent tree.
			// structTreeRootRef is linked beneath it and is the base of the heading stack.
			int elemTreeRootRef = doc.AddObject("<<>>");
			int structTreeRootRef = doc.AddObject("<</Type/StructTreeRoot/K[]>>");
			doc.SetInfo(elemTreeRootRef, TagUtils.kItemImportParentKey, structTreeRootRef);
			doc.SetInfo(structTreeRootRef, TagUtils.kItemImportBackwardPointerKey, elemTreeRootRef);
			Stack<int> parentStack = new Stack<int>();
			parentStack.Push(structTreeRootRef);
			foreach (var elem in altTexts)
			{
				// Elements that received no items, for example an image-only line handled
				// elsewhere, create no object.
				if (elem.Items.Count == 0)
				{
					continue;
				}

				bool visit = true;
				// A lone image or annotation becomes its own element type; anything else is a text
				// span.
				DrawImageOperator image = elem.Items.Count == 1 ? elem.Items[0] as DrawImageOperator : null;
				DrawAnnotationOperator annotation = elem.Items.Count == 1 ? elem.Items[0] as DrawAnnotationOperator : null;
				int obj = 0;
				int pageId = 0;
				StringBuilder sb = new StringBuilder();
				if (image == null && annotation == null)
				{
					obj = doc.AddObject("<</Type/StructElem/S/Span/_ISR true>>");
					doc.SetInfo(obj, TagUtils.kItemImportBoundingBoxKey, elem.Paragraph.Rect.String);
					doc.SetInfo(obj, TagUtils.kItemImportTextKey, elem.Paragraph.Text);
					if (elem.h > 0)
					{
						doc.SetInfo(obj, TagUtils.kItemImportHeaderLevelKey, TagUtils.kH + elem.h.ToString());
					}
					var css = elem.Paragraph.GetLineCSS() + elem.Paragraph.GetParaCSS();
					int tag_dedup = 0;
					// Identical CSS strings share one indirect string object. Example: two
					// paragraphs with the same line and paragraph CSS both refer to a single
					// object.
					if (!tagDedup.TryGetValue(css, out tag_dedup))
					{
						IndirectObject io = new IndirectObject();
						io.Atom = new StringAtom(css);
						tag_dedup = doc.ObjectSoup.Add(io);
						tagDedup[css] = tag_dedup;
					}
					doc.SetInfo(obj, TagUtils.kItemImportAltCssIDKey, tag_dedup);
					sb.Append('[');
					foreach (TaggedTextItem item2 in elem.Items)
					{
						// Each MCID item adds an entry to its page or form's parent-tree array. A
						// span with three MCIDs on one page therefore appears there three times.
						if (item2.Mcid >= 0)
						{
							pageId = item2.PageID;
							int xObjectOrPageId = item2.XObjectID;
							// Content in a form XObject needs a marked-content reference naming
							// the form stream; page content is referenced by a bare MCID.
							if (xObjectOrPageId > 0)
							{
								sb.AppendLine("<</Type/MCR/MCID ");
								sb.AppendLine(item2.Mcid.ToString());
                                sb.Append("/Stm ");
                                sb.Append(xObjectOrPageId.ToString());
								sb.AppendLine(" 0 R>>");
							}
							else
							{
								sb.AppendLine(item2.Mcid.ToString());
							}
							int idx = pageToStructParentIndex[item2.PageOrXObjectID];
							parents[idx].Refs.Add(obj);
						}
					}
					sb.Append(']');
					TextBlock block = elem.Paragraph.Block;
					// List and table blocks are recorded with their would-be parent and are not
					// attached to the heading stack here.
					if (block != null && (block.ListType != TextBlockListType.None || block.TableColumns != null))
					{
						blockToObjNum[block] = obj;
						blockToValue[block] = doc.GetInfoInt(parentStack.Peek(), "/K");
						blockToParent[block] = parentStack.Peek();
						visit = false;
					}
				}
				else if (annotation != null)
				{
					pageId = annotation.PageID;
					// Widgets map to Form, links to Link, and every other subtype to Annot.
					if(annotation.Annotation.SubType == "/Widget")
                    {
						obj = doc.AddObject("<</Type/StructElem/S/Form>>");
					} else if (annotation.Annotation.SubType == "/Link")
					{
						obj = doc.AddObject("<</Type/StructElem/S/Link>>");
					}
					else
					{
						obj = doc.AddObject("<</Type/StructElem/S/Annot>>");
					}
					doc.SetInfo(obj, TagUtils.kItemImportBoundingBoxKey, annotation.Rect.String);
					sb.AppendLine("<</Type/OBJR/Obj ");
					sb.AppendLine(annotation.Annotation.ID.ToString() + " 0 R");
                    sb.Append("/Pg ");
                    sb.Append(annotation.PageID.ToString());
                    sb.AppendLine(" 0 R>>");
					// Each annotation gets its own parent-tree index that points straight at its
					// single element.
					doc.SetInfo(annotation.Annotation.ID, TagUtils.kItemImportPageStructIndexKey, parents.Count);
					pageToStructParentIndex[annotation.Annotation.ID] = parents.Count;
					StructParentRef subParent = new StructParentRef(false);
					parents.Add(subParent);
					subParent.Refs.Add(obj);
				}
				else if (image != null)
				{
					pageId = image.PageID;
					obj = doc.AddObject("<</Type/StructElem/S/Figure>>");
					doc.SetInfo(obj, TagUtils.kItemImportAltKey, image.Alt);
					doc.SetInfo(obj, TagUtils.kItemImportBoundingBoxKey, image.Rect.String);
					int idOfPageOrForm = image.PageID;
					// A figure in a form XObject is indexed against the form's entry, otherwise
					// against the page's.
					if (TagUtils.IsFormXObject(doc, image.StreamID))
					{
						idOfPageOrForm = image.StreamID;
						sb.Append("<</Type/MCR/MCID ");
                        sb.Append(image.Mcid.ToString());
						sb.Append("/Stm ");
                        sb.Append(image.StreamID.ToString());
                        sb.Append(" 0 R>>");
					}
					else
					{
                        sb.AppendLine(image.Mcid.ToString());
					}
					int idx = pageToStructParentIndex[idOfPageOrForm];
					parents[idx].Refs.Add(obj);
				}
				// Set Ta, Pg, K
				if (obj != 0 && pageId != 0)
				{
					doc.SetInfo(obj, TagUtils.mKeyTagToInfoKey["K"], sb.ToString());
					if (visit)
					{
						if (elem.h > 0)
						{
							// The stack holds the root plus one entry per open heading level.
							// Example: h=1 on [root] attaches under root and pushes. h=2 then
							// attaches under that H1 and pushes. A later h=1 pops back to [root]
							// first. Body paragraphs (h=0) attach under the current top without
							// pushing.
							while (parentStack.Count > elem.h)
							{
								parentStack.Pop();
							}
						}
						AddElem(doc, parentStack.Peek(), obj, pageId);
						if (elem.h > 0)
						{
							var desired = elem.h + 1;
							if (parentStack.Count < desired)
							{
								parentStack.Push(obj);
							}
						}
					}
				}
			}
			int parentTreeRef = doc.AddObject("<</Nums[]>>");
			doc.SetInfo(elemTreeRootRef, "/ParentTree", parentTreeRef);
			doc.SetInfo(elemTreeRootRef, "/ParentTreeNextKey", parents.Count);
			for (int i = 0; i < parents.Count; i++)
			{
				var parent = parents[i];
				// Page and form entries become arrays of element references; annotation entries
				// refer to their one element directly.
				if (parent.IsArray)
				{
					StringBuilder sb = new StringBuilder("[\\Array");
					foreach (int id in parent.Refs)
					{
						sb.Append(string.Format("<</R {0} 0 R>>", id));
					}
					sb.Append(']');
					int arrId = doc.AddObject(sb.ToString());
					doc.SetInfo(parentTreeRef, "/Nums*", i);
					doc.SetInfo(parentTreeRef, "/Nums*:Ref", arrId);
				}
				else
				{
					doc.SetInfo(parentTreeRef, "/Nums*", i);
					doc.SetInfo(parentTreeRef, "/Nums*:Ref", parent.Refs[0]);
				}
			}
			if (this.FixFonts)
			{
				HashSet<FontObject> composites = new HashSet<FontObject>();
				// Gathers every font resource reachable from any page, composite or not; the
				// composite test comes below.
				foreach (var page in doc.ObjectSoup.Catalog.Pages.GetPageArrayAll())
				{
					foreach (var fontAtom in page.GetResourcesByType("/Font", true, true, true, true, null))
					{
						FontObject fo = page.ResolveObj(fontAtom) as FontObject;
						if (fo != null)
						{
							composites.Add(fo);
						}
					}
				}
				foreach (FontObject fo in composites)
				{
					if (fo.IsComposite)
					{
						int descendent = fo.Descendent;
						if (doc.GetInfo(descendent, "/Subtype") == "/CIDFontType2" && doc.GetInfo(descendent, "/CIDToGIDMap") == string.Empty)
						{
							// Most TrueType and OpenType are almost definitely built as mutable indices. Assume that they are.
							doc.SetInfo(descendent, "/CIDToGIDMap", "/Identity");
						}
						// A composite font with no ToUnicode entry is given a fixed, predefined
						// CMap stream.
						StreamObject toUnicodeMap = doc.ObjectSoup.Catalog.ResolveObj(Atom.GetItem(fo.Atom, "/ToUnicode")) as StreamObject;
						if (toUnicodeMap == null)
						{
							toUnicodeMap = new StreamObject(doc.ObjectSoup);
							toUnicodeMap.SetText("/CIDInit/ProcSet findresource begin  12 dict begin  begincmap   /CIDSystemInfo << /Registry (Adobe) /Ordering (UCS) /Supplement 0 >> def  /CMapName /Adobe-Identity-UCS def  /CMapType 2 def   1 begincodespacerange  <0000> <FFFF> endcodespacerange  34 beginbfrange  <002C> <002C> <002C>  <0032> <0032> <0032>  <0037> <003B> <0037>  <003E> <005A> <003E>  <0061> <0064> <0061>  <0066> <0067> <0066>  <0069> <006B> <0069>  <006D> <0074> <006D>  <0076> <0076> <0076>  <0078> <0079> <0078>  <007C> <007C> <007C>  <00A7> <00A7> <00A7>  <00A9> <00AB> <00A9>  <00AD> <00AD> <00AD>  <00BB> <00BB> <00BB>  <00E2> <00E2> <00E2>  <00EA> <00EA> <00EA>  <00ED> <00ED> <00ED>  <00F4> <00F4> <00F4>  <00F7> <00F7> <00F7>  <00F9> <00FB> <00F9>  <00FD> <00FE> <00FD>  <2010> <2014> <2010>  <2018> <201A> <2018>  <201C> <201C> <201C>  <201E> <201E> <201E>  <2022> <2022> <2022>  <2039> <203A> <2039> endbfrange  endcmap CMapName currentdict /CMap defineresource pop end end");
							toUnicodeMap.CompressFlate();
							Atom.SetItem(fo.Atom, "/ToUnicode", new RefAtom(toUnicodeMap));
						}
					}
				}
			}
			if (this.FixMetadata || this.FixFonts)
			{
				// Any exception in conformance is swallowed, so the tagging already written stays
				// in place.
				try
				{
					List<string> errors = new List<string>();
					List<string> messages = new List<string>();
					using (ReincarnatedDoc reincarnatedDoc = new ReincarnatedDoc())
					{
						reincarnatedDoc.Reincarnate(doc.mDoc, null);
						using (PdfUAConformer conformer2 = new PdfUAConformer(reincarnatedDoc, this.FixMetadata, this.FixFonts))
						{
							// Conformance runs only when the conformer reports it is usable;
							// errors and messages are collected into local lists.
							if (!conformer2.IsNull)
							{
								conformer2.Errors = errors;
								conformer2.Messages = messages;
								XUtils.MakeConformant(doc.mDoc, conformer2 == null ? null : conformer2.InvokeDelegate);
							}
						}
					}
				}
				catch
				{
				}
			}
			// A title is added only when none exists; Lang, MarkInfo and the structure tree root
			// are always overwritten.
			string title = doc.GetInfo(doc.Root, TagUtils.mKeyTagToInfoKey["Title"]);
			if (title == string.Empty)
			{
				doc.SetInfo(doc.Root, TagUtils.mKeyTagToInfoKey["Title"], "'Tagged document with structure tree from ABCpdf'");
			}
			doc.SetInfo(doc.Root, TagUtils.mKeyTagToInfoKey["Lang"], "'en-US");
			doc.SetInfo(doc.Root, TagUtils.kItemImportMarkInfoKey, "<</Marked true>>");
			doc.SetInfo(doc.Root, TagUtils.kItemImportStructTreeRootIDKey, elemTreeRootRef);
		}
	}

	/// <summary>
	/// Passes -1 for the MCID, so the child is attached through the plain parent key.
	/// </summary>
	private static void AddElem(Doc doc, int parentRef, int objNum, int pageID)
	{
		AddElem(doc, parentRef, objNum, pageID, -1);
	}

	/// <summary>
	/// With an MCID of 0 or more, the child is stored under a parent key built from that MCID;
	/// otherwise it goes under the generic parent key. Either way the child gets a back pointer,
	/// and a page reference when pageID is positive.
	/// </summary>
	private static void AddElem(Doc doc, int parentRef, int objNum, int pageID, int mcid)
	{
		if (mcid >= 0)
		{
			doc.SetInfo(parentRef, TagUtils.kParentOfMcid + mcid.ToString() + TagUtils.kMcidClose, objNum);
		}
		else
		{
			doc.SetInfo(parentRef, TagUtils.kItemImportParentKey, objNum);
		}
		doc.SetInfo(objNum, TagUtils.kItemImportBackwardPointerKey, parentRef);
		if (pageID > 0)
		{
			doc.SetInfo(objNum, TagUtils.mKeyTagToInfoKey["Pg"], pageID);
		}
	}

	/// <summary>
	/// Saves the running counter for the previous page and switches to the new stream's page or
	/// form. It then restores that target's counter, starting at 0 on first use. Example: stream A
	/// on page 5 uses MCIDs 0 and 1, then stream B on page 7 starts at 0; a return to stream A
	/// resumes at 2. A stream keeps the page or form it was first seen with.
	/// </summary>
	private static void UpdatePageAssoc(IDictionary<int, int> pageLookup, IDictionary<int, int> streamLookup, ref int lastStreamID, ref int lastPageID, ref int mcid, int newStreamID, int pageOrXObjectID)
	{
		if (lastStreamID != 0)
		{
			pageLookup[lastPageID] = mcid;
		}

		lastStreamID = newStreamID;
		if (!streamLookup.TryGetValue(lastStreamID, out lastPageID))
		{
			lastPageID = pageOrXObjectID;
			streamLookup[lastStreamID] = lastPageID;
		}

		if (!pageLookup.TryGetValue(lastPageID, out mcid))
		{
			mcid = 0;
			pageLookup[lastPageID] = 0;
		}
	}

	/// <summary>
	/// Each BT records its position, and a BI clears it. At each ET with a recorded BT, the seven
	/// atoms ending at the ET position move to start at the BT position. Each insert shifts the
	/// source right by one, hence the +1 on removal. Example: BT at 2 and ET at 20 move atoms 14–20
	/// to 2–8 and shift atoms 2–13 to 9–20. Returns true if any move happened.
	/// </summary>
	private static bool FixAccessibilityOperatorIssues(Doc doc, ArrayAtom array)
	{
		int index2;
		int i;
		bool result = false;
		int index = -1;
		foreach (Tuple<string, int> op in OpAtom.Find(array, "BT", "BI", "ET"))
		{
			OpAtom.GetParameters(array, op.Item2);
			string s = op.Item1;
			if (s == "BT")
			{
				index = op.Item2;
				continue;
			}
			if (s == "BI")
			{
				index = -1;
				continue;
			}
			if (s == "ET")
			{
				if (index >= 0)
				{
					result = true;
					index2 = op.Item2 - 6;
					for (i = 0; i < 7; i++)
					{
						array.Insert(index + i, array[index2 + i]);
						array.RemoveAt(index2 + i + 1);
					}
				}
			}
		}
		return result;
	}

	/// <summary>
	/// One parent-tree entry: a list of element object numbers, written as an array (IsArray, for
	/// pages and forms) or as a single reference (for annotations).
	/// </summary>
	private struct StructParentRef
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		public List<int> Refs;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		public bool IsArray;

		public StructParentRef(bool isArray)
		{
			Refs = new List<int>();
			IsArray = isArray;
		}
	}

	/// <summary>
	/// One structure element under construction: its first paragraph, the tagged items gathered for
	/// it, and its header level (0 for body text).
	/// </summary>
	private sealed class StructParent
	{
		public List<TaggedTextItem> Items;
		public TextParagraph Paragraph;
		public int h;

		public StructParent(TextParagraph paragraph)
		{
			Paragraph = paragraph;
			Items = new List<TaggedTextItem>();
			h = 0;
		}
	}
}
