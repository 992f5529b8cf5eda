using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf9.Objects;

namespace WebAlvetor.ABCpdf9.Operations
{
	[Category("Component")]
	[Description("Operation to tag a document and make it accessible.")]
	public sealed class AccessibilityOperation
	{
		private SemanticAnalysisOperation _SemanticAnalysisOperation;

		[Category("Settings")]
		[Description("Default constructor.")]
		public AccessibilityOperation(Doc doc)
		{
			_SemanticAnalysisOperation = new SemanticAnalysisOperation(doc);
			PageContents.IncludeColor = true;
			TextOperation.ShowClippedText = false;
		}

		
		#region Internal Support.

		public PageContents PageContents
		{
			get { return _SemanticAnalysisOperation.PageContents; }
			set { if (_SemanticAnalysisOperation.PageContents != value) _SemanticAnalysisOperation.PageContents = value; }
		}

		internal SemanticAnalysisOperation SemanticAnalysisOperation
		{
			get { return _SemanticAnalysisOperation; }
			set { if (_SemanticAnalysisOperation != value) _SemanticAnalysisOperation = value; }
		}

		internal TextOperation TextOperation
		{
			get { return _SemanticAnalysisOperation.TextOperation; }
		}

		#endregion

		// MakeAccessible adds structural (MCID etc.) information to the selected Doc
		public void MakeAccessible()
		{
			TextOperation textOp = _SemanticAnalysisOperation.TextOperation;
			Doc doc = textOp.PageContents.Doc;
			// convert list of TextBlocks into a single text block 
			TextBlock textBlock1 = new TextBlock(_SemanticAnalysisOperation.TextBlocks, true);
			List<TextParagraph> textParagraphs = textBlock1.GetTextParagraphs(new List<TextParagraph>());

			List<List<TaggedTextItem>> paragraphsInDocumentOrder = new List<List<TaggedTextItem>>();
			var streamChunks = new Dictionary<StreamRef, List<TaggedTextItem>>();
			// to keep track of page/xobject number changes, we need an ordered dictionary of page mcid
			var pageMcid = new SortedDictionary<int, int>();
			var streamToPageOrXObjAssociations = new SortedDictionary<int, int>();
			int lastStreamId = 0;
			// to keep track of pageOrXObject mcid, we need the ID of pagOrXObject currently being examined
			int currentPageOrXObjectID;

			// To support multiple WTextBlocks created from a single TextFragment, we need to locate each add once, and reuse the associated
			// PartialDrawText metadata when adding to those parents.  1-N otherwise becomes 1-N squared.
			var adds = new HashSet<DrawTextOperator>();
			lastStreamId = 0;
			currentPageOrXObjectID = 0;
			int mcid = 0;
			foreach (TextParagraph textPara in textParagraphs)
			{
				// each new paragraph, we want to create a new list of TaggedTextItems (even though streams might be changing)
				var paraItems = new List<TaggedTextItem>();
				paragraphsInDocumentOrder.Add(paraItems);

				// In order for later updates to extents, etc. to be accurate, each (sub-parent + streamID + streamOffset + modifiers)
                // implies a new partial draw.
                PartialDrawTextOperator currentPartial = null;

				foreach (TextLine textLine in textPara.Lines)
				{
					// 1. text fragments in text line
					if (textLine.Fragments != null)
					{
						foreach (TextFragment fragment in textLine.Fragments)
						{
							adds.Add(fragment.DrawTextOperator);

							// A partial keeps absorbing fragments until Add refuses one (different
							// stream, offset or modifiers); then it is closed into the paragraph
							// and a fresh partial is started below.
							if (currentPartial != null)
                            {
								bool add = currentPartial.Add(fragment);

								if (add == false)
                                {
									// add to results if marked as add
									paraItems.Add(currentPartial);

									// reset the current partial so a new one will be created
									currentPartial = null;
								}
							}

							if (currentPartial == null)
							{
								currentPartial = new PartialDrawTextOperator(textOp);
								// partial created successfully
								currentPartial.Add(fragment);

								var partialStreamId = currentPartial.StreamID;
								// On a stream switch the tally for the previous page or XObject is
								// saved and the counter resumes from the new target's stored
								// total, so MCIDs stay unique per page or XObject rather than per
								// document.
								if (partialStreamId != lastStreamId)
								{
									insertPageMcid(pageMcid, streamToPageOrXObjAssociations, ref lastStreamId, ref currentPageOrXObjectID, ref mcid, currentPartial.StreamID, currentPartial.PageOrXObjectID);
								}

								// MCID is taken after any stream switch so it comes from the
								// correct target's running counter.
								currentPartial.Mcid = mcid++;

								// register with streamChunks
								StreamRef stream = new StreamRef(fragment.StreamID, fragment.StreamOffset);
								List<TaggedTextItem> tags = null;
								if (streamChunks.TryGetValue(stream, out tags) == false)
								{
									tags = new List<TaggedTextItem>();
									streamChunks[stream] = tags;
								}
								tags.Add(currentPartial);
							}
						}
					}

					// 2. pixmap in text line
					if (textLine.PixMap != null)
					{
						// Images follow the same stream-switch bookkeeping as text so they share
						// the per-target MCID sequence.
						if (textLine.StreamID != lastStreamId)
						{
							// when a new stream is encountered we want to close off the running total for the last stream encountered
							// and increment the current page or xobject id
							int pageOrXObjectID = TagUtils.IsFormXObject(doc, textLine.StreamID) ? textLine.StreamID : textLine.PageID;
							insertPageMcid(pageMcid, streamToPageOrXObjAssociations, ref lastStreamId, ref currentPageOrXObjectID, ref mcid, textLine.StreamID, pageOrXObjectID);
						}

						StreamRef stream = new StreamRef(textLine.StreamID, textLine.StreamOffset);
						DrawImageOperator addPixMap = new DrawImageOperator(doc, textLine.PageID, textLine.StreamID, mcid++, textLine.PixMap, textLine.Text);
						List<TaggedTextItem> tags = new List<TaggedTextItem>();
						tags.Add(addPixMap);
						paraItems.Add(addPixMap);
						// An image replaces whatever was registered at this stream position,
						// unlike text, which appends.
						streamChunks[stream] = tags;
					}
				}

				// Any pending partial is added to the paragraph.
				if(currentPartial != null)
                    paraItems.Add(currentPartial);
			}

			// as the run total was being kept on the next page we need to add the final running total at the end
			if (lastStreamId != 0)
			{
				// The running tally is only written back on the next stream change, so the last
				// target would otherwise be left with a stale total.
				pageMcid[currentPageOrXObjectID] = mcid;
			}

			TaggingContentRewriter cr;

            foreach (List<TaggedTextItem> paragpaghItems in paragraphsInDocumentOrder)
            {
                foreach (TaggedTextItem item in paragpaghItems)
                {
                    if (item is PartialDrawTextOperator partial)
                        partial.FinishCreate(adds);

                }
            }

			// Only text-showing and font operators are skipped by the base rewriter; the tagging
			// rewriter places marked content around the rest.
			HashSet<string> adjusters = new HashSet<string>() { "Tf", "Tj", "TJ", "'", "\"" };
			cr = new TaggingContentRewriter(textOp.PageContents, adjusters);
			cr.Partials = streamChunks;
			cr.StreamIDToPageOrXObjectID = streamToPageOrXObjAssociations;

			cr.Rewrite();
			foreach (KeyValuePair<int, StringBuilder> kvp in cr.StringBuilders)
			{
				WebAlvetor.ABCpdf9.Objects.StreamObject so = textOp.PageContents.Doc.ObjectSoup[kvp.Key] as WebAlvetor.ABCpdf9.Objects.StreamObject;
				if (so != null)
				{
					so.ClearData();
					so.SetText(kvp.Value.ToString());
					so.Compress();
				}
			}




			// Build a mapping between new object streams and leaf nodes. 
			var parentTreeNumsArrayRefs = new List<List<int>>();
			var pageOrXObjectParentTreeNumIndices = new SortedDictionary<int, int>();
			foreach (KeyValuePair<int, int> kvp in pageMcid)
			{
				// Each page or XObject gets the next parent-tree key, 0, 1, 2 and so on in ID
				// order; this must match the Nums keys written below.
				doc.SetInfo(kvp.Key, "StructParents", parentTreeNumsArrayRefs.Count);
				pageOrXObjectParentTreeNumIndices[kvp.Key] = parentTreeNumsArrayRefs.Count;
				// Pre-sizes the list to the MCID count; entries are appended in MCID order because
				// paragraphs are visited in the order MCIDs were assigned.
				var mcids = new List<int>(kvp.Value);
				parentTreeNumsArrayRefs.Add(mcids);
			}
			int structTreeId = doc.AddObject("<< >>");
			foreach (List<TaggedTextItem> paragpaghItems in paragraphsInDocumentOrder)
			{
				if (paragpaghItems.Count > 0)
				{
					// A paragraph that is a single image becomes a figure element with Alt text;
					// anything else becomes one element whose K array lists every MCID.
					DrawImageOperator pixMapAddTag = paragpaghItems.Count == 1 && paragpaghItems[0] is DrawImageOperator pmt ? pmt : null;

					// if the list of WTagItems is on a particular partial span we only want to add a single object containing all of the TextAddTags.
					// otherwise we want to add a WTextSpanTags object for each entry in the list.
					int objID = 0;
					int pageID = 0;
					var sb = new StringBuilder();
					if (pixMapAddTag == null)
					{
						objID = doc.AddObject("<< >>");

						sb.Append('[');

						foreach (TaggedTextItem item in paragpaghItems)
						{
							pageID = item.PageID;

							int xObjectID = item.XObjectID;

							string mcidStr = item.Mcid.ToString();
							// Content inside a form XObject needs an explicit MCR referencing that
							// XObject, since the element's Pg points at the page.
							if (xObjectID > 0)
							{
								sb.AppendLine("<< /Type /MCR /MCID ");
								sb.AppendLine(mcidStr);
								sb.Append("/Pg ");
								sb.Append(xObjectID.ToString());
								sb.AppendLine(" 0 R >>");
							}
							else
							{
								sb.AppendLine(mcidStr);
							}

							// update the TreeParentNum corresponding to the drawtext XObjectID
							int index = pageOrXObjectParentTreeNumIndices[item.PageOrXObjectID];
							// The parent tree maps each MCID position back to this element, so
							// screen readers can find the element from the content.
							parentTreeNumsArrayRefs[index].Add(objID);
						}
						sb.Append(']');
					}
					else
					{
						pageID = pixMapAddTag.PageID;

						objID = doc.AddObject("<< >>");
						doc.SetInfo(objID, "Alt", pixMapAddTag.Alt);

						int fig = pixMapAddTag.PageID;

						// when a figure is in a form object, we need to use the form object ID rather than the page ID when looking up mcid
						if (TagUtils.IsFormXObject(doc, pixMapAddTag.StreamID))
						{
							fig = pixMapAddTag.StreamID;

							sb.Append("<< /Type /MCR /MCID ");
							sb.Append(pixMapAddTag.Mcid.ToString());
							sb.Append(" /Pg ");
							sb.Append(pixMapAddTag.StreamID.ToString());
							sb.Append(" 0 R >>");
						}
						else
						{
							sb.AppendLine(pixMapAddTag.Mcid.ToString());
						}

						int index = pageOrXObjectParentTreeNumIndices[fig];
						parentTreeNumsArrayRefs[index].Add(objID);
					}

					// Each call appends to K on the root, so the root references every
					// element written.
					doc.SetInfo(structTreeId, "K[]/Ref", objID);
					// the address in the string builder is the K value we wish to set this structure element to
					doc.SetInfo(objID, "K", sb.ToString());
					doc.SetInfo(objID, "P", structTreeId);
					// the Pg value comes from the PageID assoicated with this mcid - we want properties in this struct to inherit from PageObject
					doc.SetInfo(objID, "Pg", pageID);
				}
			}

			int numberTreeId = doc.AddObject("<< >>");
			doc.SetInfo(structTreeId, "ParentTree", numberTreeId);
			// One past the highest key used, as the parent tree requires for adding entries later.
			doc.SetInfo(structTreeId, "ParentTreeNextKey", parentTreeNumsArrayRefs.Count);
			// Actually create the iffy object arrays
			for (int i = 0; i < parentTreeNumsArrayRefs.Count; i++)
			{
				List<int> parentTreeNums = parentTreeNumsArrayRefs[i];
				StringBuilder sb1 = new StringBuilder("[");
				foreach (int xref in parentTreeNums)
				{
					sb1.Append(string.Format("{0} 0 R ", xref));
				}
				sb1.Append(']');

				int numsArrayRef = doc.AddObject(sb1.ToString());
				// Nums is written as key then indirect reference pairs: key i, then its array of
				// element references.
				doc.SetInfo(numberTreeId, "Nums[]", i);
				doc.SetInfo(numberTreeId, "Nums[]/Ref", numsArrayRef);
			}

			// A language is set only when the catalog has none, so an existing Lang is kept.
			if (doc.GetInfo(doc.Root, "Lang") == String.Empty)
			{
				doc.SetInfo(doc.Root, "Lang", "en-AU");
			}
			doc.SetInfo(doc.Root, "MarkInfo/Marked", "true");
			doc.SetInfo(doc.Root, "StructTreeRoot", structTreeId);
		}

		/// <summary>
		/// Method to update the map of page mcids and StreamID to PageOrXObjectID upon encountering new stream
		/// </summary>
		private static void insertPageMcid(IDictionary<int, int> pageMcid, IDictionary<int, int> pageOrXObjectToMcidTotal,
			ref int lastStreamId, ref int currentPageOrXObjectID, ref int runningMCIDTally, int streamId, int pageOrXObjectId)
		{
			// Nothing is saved on the first stream, since no target has been opened yet (0 marks
			// none).
			if (lastStreamId != 0)
			{
				pageMcid[currentPageOrXObjectID] = runningMCIDTally;
			}
			lastStreamId = streamId;

			// update the current pageOrXObject ID because the stream id has changed
			if (!pageOrXObjectToMcidTotal.TryGetValue(lastStreamId, out currentPageOrXObjectID))
			{
				currentPageOrXObjectID = pageOrXObjectId;
				pageOrXObjectToMcidTotal[lastStreamId] = currentPageOrXObjectID;
			}

			// having established the current PageOrXObjectID, we need to fetch the running MCID tally 
			// and to seed the pageMcid mapping if none already exists
			if (!pageMcid.TryGetValue(currentPageOrXObjectID, out runningMCIDTally))
			{
				runningMCIDTally = 0;
				pageMcid[currentPageOrXObjectID] = 0;
			}
		}
	}
}
