/*
 * Builds a tagged structure tree for a document from the paragraphs found by the shared
 * SemanticAnalysisOperation. MakeAccessible splits each paragraph's text fragments, images and
 * annotations into marked-content items with per-page MCIDs. It has TaggingContentRewriter rewrite
 * the content streams around those items, then creates structure elements and a parent tree keyed
 * by page, form XObject or annotation. List and table elements are built last and adopt the
 * paragraph elements already made. Fonts, metadata and catalog entries are adjusted according to
 * the Fix settings, which, like the Find settings, must be set before MakeAccessible runs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Drawing.Imaging;
using System.Text;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf14.Internal.PdfA;
using WebAlvetor.ABCpdf14.Objects;
namespace WebAlvetor.ABCpdf14.Operations{
	///<summary>Operation to tag a document and make it accessible.</summary>
	[Category("Component"), Description("Operation to tag a document and make it accessible.")]
	public sealed class AccessibilityOperation{
		/// <summary>
		/// Owns the analysis state; every Find/Layout property and the TextOperation used here are
		/// read through it, so all settings share one instance.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private SemanticAnalysisOperation mSemanticAnalysisOperation;
		/// <summary>
		/// Copied into TextOperation.ShowArtifactText at the start of MakeAccessible, overriding
		/// the false set by the constructor.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private bool mIncludeArtifactText;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private bool mFixFonts = true;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private bool mFixMetadata = true;
		/// <summary>
		/// When true, rewritten streams flagged for an illegal cm have that operator moved by
		/// mFixIllegalCm.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private bool mFixOperators = true;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private bool mActualText = true;

		/// <summary>
		/// One parent-tree entry; its index in the tag link list becomes the StructParents or
		/// StructParent key. A container entry belongs to a page or form XObject and lists one
		/// structure element per marked item; a non-container entry belongs to an annotation and
		/// holds a single element.
		/// </summary>
		private struct XTagLink{
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			public List<int> KidIDs;
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			public bool IsContainer;

			public XTagLink(bool aIsContainer){
				KidIDs=new List<int>();
				IsContainer=aIsContainer;
			}
		}
		/// <summary>
		/// Groups consecutive paragraphs that become one structure element; Paragraph is the first
		/// paragraph of the group and supplies the text, rectangle and CSS.
		/// </summary>
		private sealed class XParagraphLink{
			public List<TaggedTextItem> Items;
			public TextParagraph Paragraph;
			public int HeaderLevel;

			public XParagraphLink(TextParagraph aParagraph){
				Paragraph=aParagraph;
				Items=new List<TaggedTextItem>();
				HeaderLevel=0;
			}
		}
		///<summary>Default constructor.</summary>
		[Category("Settings"), Description("Default constructor.")]
		public AccessibilityOperation(Doc doc){
			// The constructor adjusts the analysis defaults: colour is included, while clipped and
			// artifact text are hidden from text extraction.
			mSemanticAnalysisOperation=new SemanticAnalysisOperation(doc);
			this.PageContents.IncludeColor=true;
			this.TextOperation.ShowClippedText=false;
			this.TextOperation.ShowArtifactText=false;
			this.TextOperation.TabAffinity=0.375;
		}
		///<summary>The PageContents object containing the content to analyze.</summary>
		public PageContents PageContents{
			get{
				return mSemanticAnalysisOperation.PageContents;
			}
			set{
				// Assigns only when the value differs, so setting the same PageContents again
				// leaves the analysis operation untouched.
				if(mSemanticAnalysisOperation.PageContents!=value){
					mSemanticAnalysisOperation.PageContents=value;
				}
			}
		}
		///<summary>Specifies whether fonts should be fixed.</summary>
		public bool FixFonts{
			get{
				return mFixFonts;
			}
			set{
				mFixFonts=value;
			}
		}
		///<summary>Specifies whether metadata should be fixed.</summary>
		public bool FixMetadata{
			get{
				return mFixMetadata;
			}
			set{
				mFixMetadata=value;
			}
		}
		internal bool FixOperators{
			get{
				return mFixOperators;
			}
			set{
				mFixOperators=value;
			}
		}
		///<summary>Specifies whether ActualText entries should be added.</summary>
		public bool ActualText{
			get{
				return mActualText;
			}
			set{
				mActualText=value;
			}
		}
		///<summary>Specifies whether tables should be found.</summary>
		public bool FindTables{
			get{
				return this.SemanticAnalysisOperation.FindTables;
			}
			set{
				this.SemanticAnalysisOperation.FindTables=value;
			}
		}
		///<summary>Specifies whether lists should be found.</summary>
		public bool FindLists{
			get{
				return this.SemanticAnalysisOperation.FindLists;
			}
			set{
				this.SemanticAnalysisOperation.FindLists=value;
			}
		}
		///<summary>Specifies whether headers should be found.</summary>
		public bool FindHeaders{
			get{
				return this.SemanticAnalysisOperation.FindHeaders;
			}
			set{
				this.SemanticAnalysisOperation.FindHeaders=value;
			}
		}
		///<summary>Specifies whether footers should be found.</summary>
		public bool FindFooters{
			get{
				return this.SemanticAnalysisOperation.FindFooters;
			}
			set{
				this.SemanticAnalysisOperation.FindFooters=value;
			}
		}
		///<summary>Specifies whether the structure of the page contents should be found.</summary>
		public bool FindStructure{
			get{
				return this.SemanticAnalysisOperation.FindStructure;
			}
			set{
				this.SemanticAnalysisOperation.FindStructure=value;
			}
		}
		///<summary>Layout method used in detecting page structure.</summary>
		public LayoutMethod Layout{
			get{
				return this.SemanticAnalysisOperation.Layout;
			}
			set{
				this.SemanticAnalysisOperation.Layout=value;
			}
		}
		///<summary>Specifies whether artifact text should be included in the accessibility tree.</summary>
		public bool IncludeArtifactText{
			get{
				return mIncludeArtifactText;
			}
			set{
				mIncludeArtifactText=value;
			}
		}
		///<summary>Layout method used in detecting page structure.</summary>
		public enum LayoutMethod{
			///<summary>Don't lay out</summary>
			None,
			///<summary>Lay out using a recursive method. Best for documents with complex structure.</summary>
			Recursive,
			///<summary>Lay out top-down, then left to right. Better for documents with simple structure.</summary>
			TopDownLeftRight,
			///<summary>Lay out top-down, then right to left. Better for documents with simple structure.</summary>
			TopDownRightLeft
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal SemanticAnalysisOperation SemanticAnalysisOperation{
			get{
				return mSemanticAnalysisOperation;
			}
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal TextOperation TextOperation{
			get{
				return mSemanticAnalysisOperation.TextOperation;
			}
		}
		///<summary>Make the page contents accessible.</summary>
		public void MakeAccessible(){
			// Reading direction is taken from the catalog's ViewerPreferences; any value other
			// than R2L, including an empty one, counts as left to right, and it also decides table
			// column order later.
			TextOperation lTextOperation=mSemanticAnalysisOperation.TextOperation;
			lTextOperation.ShowArtifactText=this.IncludeArtifactText;
			Doc lDoc=lTextOperation.PageContents.Doc;
			TagUtils.ReadingDirectionLeftRight=lDoc.GetInfo(lDoc.Root,@"Catalog.ViewerPreferences.Direction")!="R2L";
			lTextOperation.Direction=TagUtils.ReadingDirectionLeftRight?XTextStyle.DirectionType.LeftRight:XTextStyle.DirectionType.RightLeft;
			List<TextParagraph> lParagraphs=mSemanticAnalysisOperation.Paragraphs;
			int[] lHeaderLevels=mSemanticAnalysisOperation.HeaderLevels;
			List<XParagraphLink> lParagraphLinks=new List<XParagraphLink>();
			// Maps a stream ID plus offset of a drawing operator to the tagged items cut from it,
			// so the rewriter can find what to wrap at each operator.
			Dictionary<StreamRef,List<TaggedTextItem>> lIDsToPartials=new Dictionary<StreamRef,List<TaggedTextItem>>();
			HashSet<DrawTextOperator> lDTOs=new HashSet<DrawTextOperator>();
			// Holds the next free MCID for each page or form XObject. It is sorted, so parent-tree
			// keys are later handed out in ascending ID order.
			SortedDictionary<int,int> lPageToMCIDCounts=new SortedDictionary<int,int>();
			// Records the page or XObject that first claimed each stream; mAssignStreamID keeps
			// that first mapping.
			SortedDictionary<int,int> lStreamIDToPageOrXObjectID=new SortedDictionary<int,int>();
			int lCurrentStreamToGetPage=0;
			int lCurrentPage=0;
			int lMCID=0;
			XParagraphLink lCurrentParagraphLink=null;
			for(int lParagraphIndex=0;lParagraphIndex<lParagraphs.Count;++lParagraphIndex){
				TextParagraph lParagraph=lParagraphs[lParagraphIndex];
				// HeaderLevels is indexed in step with Paragraphs; a null array means no paragraph
				// is a header.
				int lHeaderLevel=lHeaderLevels==null?0:lHeaderLevels[lParagraphIndex];
				// A new group starts unless this paragraph continues a run of the same positive
				// header level. Two consecutive level-2 header paragraphs therefore form one H2
				// element, while body paragraphs (level 0) always get their own group.
				if(lCurrentParagraphLink==null||lHeaderLevel<=0||lHeaderLevel!=lCurrentParagraphLink.HeaderLevel){
					lCurrentParagraphLink=new XParagraphLink(lParagraph);
					lCurrentParagraphLink.HeaderLevel=lHeaderLevel;
					lParagraphLinks.Add(lCurrentParagraphLink);
				}
				PartialDrawTextOperator lCurrentPDTO=null;
				foreach(TextLine lLine in lParagraph.Lines){
					if(lLine.Fragments!=null){
						foreach(TextFragment lFragment in lLine.Fragments){
							lDTOs.Add(lFragment.DrawTextOperator);
							// Add returns false when the fragment cannot extend the current
							// partial operator; that partial is then closed into the group and a
							// fresh one is started below.
							if(lCurrentPDTO!=null&&!lCurrentPDTO.Add(lFragment)){
								lCurrentParagraphLink.Items.Add(lCurrentPDTO);
								lCurrentPDTO=null;
							}
							if(lCurrentPDTO==null){
								lCurrentPDTO=new PartialDrawTextOperator(lTextOperation);
								lCurrentPDTO.Add(lFragment);
								// Changing stream switches the MCID counter to the one for that
								// stream's page or XObject, so numbering continues per page rather
								// than per stream.
								if(lCurrentPDTO.StreamID!=lCurrentStreamToGetPage){
									mAssignStreamID(lPageToMCIDCounts,lStreamIDToPageOrXObjectID,ref lCurrentStreamToGetPage,ref lCurrentPage,ref lMCID,lCurrentPDTO.StreamID,lCurrentPDTO.PageOrXObjectID);
								}
								lCurrentPDTO.CustomTag=lParagraph.Block!=null?lParagraph.Block.CustomTag:null;
								// Paragraphs whose block carries a custom tag get no MCID; later
								// steps skip items without an MCID of zero or more when building K
								// arrays.
								if(lCurrentPDTO.CustomTag==null){
									lCurrentPDTO.Mcid=lMCID++;
								}
								// Several partials can share one key because a single draw
								// operator may be split across fragments or paragraphs.
								StreamRef lStreamRef=new StreamRef(lFragment.StreamID,lFragment.StreamOffset);
								List<TaggedTextItem> lPartials=null;
								if(!lIDsToPartials.TryGetValue(lStreamRef,out lPartials)){
									lPartials=new List<TaggedTextItem>();
									lIDsToPartials[lStreamRef]=lPartials;
								}
								lPartials.Add(lCurrentPDTO);
							}
						}
					}
					if(lLine.PixMap!=null){
						if(lLine.StreamID!=lCurrentStreamToGetPage){
							// Images drawn inside a form XObject are numbered against the XObject
							// itself, not the page that uses it.
							int lPageID=TagUtils.IsFormXObject(lDoc,lLine.StreamID)?lLine.StreamID:lLine.PageID;
							mAssignStreamID(lPageToMCIDCounts,lStreamIDToPageOrXObjectID,ref lCurrentStreamToGetPage,ref lCurrentPage,ref lMCID,lLine.StreamID,lPageID);
						}
						StreamRef lStreamRef=new StreamRef(lLine.StreamID,lLine.StreamOffset);
						// Each image line becomes a separate marked item with its own MCID, and it
						// replaces any item list already stored at that stream position.
						DrawImageOperator lDIO=new DrawImageOperator(lDoc,lLine.PageID,lLine.StreamID,lMCID++,lLine.PixMap,lLine.Text,lLine.Rect);
						List<TaggedTextItem> lItems=new List<TaggedTextItem>();
						lItems.Add(lDIO);
						lCurrentParagraphLink.Items.Add(lDIO);
						lIDsToPartials[lStreamRef]=lItems;
					}
					if(lLine.Annotation!=null){
						// Annotations are checked against the page rather than the stream and take
						// no MCID; they are linked through OBJR references further on.
						if(lLine.PageID!=lCurrentPage){
							mAssignStreamID(lPageToMCIDCounts,lStreamIDToPageOrXObjectID,ref lCurrentStreamToGetPage,ref lCurrentPage,ref lMCID,lLine.StreamID,lLine.PageID);
						}
						DrawAnnotationOperator lDAO=new DrawAnnotationOperator(lDoc,lLine.PageID,lLine.Annotation,lLine.Text,lLine.Rect);
						lCurrentParagraphLink.Items.Add(lDAO);
					}
				}
				if(lCurrentPDTO!=null){
					lCurrentParagraphLink.Items.Add(lCurrentPDTO);
				}
			}
			// Stores the counter of the last stream handled, since mAssignStreamID only saves a
			// count when it switches away from a stream.
			if(lCurrentStreamToGetPage!=0){
				lPageToMCIDCounts[lCurrentPage]=lMCID;
			}
			// FinishCreate runs only after every paragraph is processed, so each partial sees the
			// full set of draw text operators touched by any fragment.
			foreach(XParagraphLink lParagraphLink in lParagraphLinks){
				foreach(TaggedTextItem lItem in lParagraphLink.Items){
					PartialDrawTextOperator lPartial=lItem as PartialDrawTextOperator;
					if(lPartial!=null){
						lPartial.FinishCreate(lDTOs);
					}
				}
			}
			// Marked-content operators handed to the rewriter as ones to replace while it inserts
			// the new marks.
			HashSet<string> lReplaceOps=new HashSet<string>(){
				@"BDC",@"EMC",@"BMC",@"MP",@"DP"
			};
			TaggingContentRewriter lRewriter=new TaggingContentRewriter(lTextOperation.PageContents,lReplaceOps);
			lRewriter.Partials=lIDsToPartials;
			lRewriter.StreamIDToPageOrXObjectID=lStreamIDToPageOrXObjectID;
			lRewriter.Rewrite();
			// Each rewritten stream, keyed by object ID, replaces the old data and is
			// recompressed; IDs that do not resolve to a StreamObject are skipped.
			foreach(KeyValuePair<int,StringBuilder> lPair in lRewriter.StringBuilders){
				StreamObject lObject=lTextOperation.PageContents.Doc.ObjectSoup[lPair.Key] as StreamObject;
				if(lObject!=null){
					lObject.ClearData();
					string str=lPair.Value.ToString();
					// The stream is re-parsed into atoms only when it was flagged for an illegal
					// cm; if nothing moves, the rewritten text is written as is.
					if(FixOperators&&lRewriter.TextBlocksContainingIllegalCm.Contains(lPair.Key)){
						ArrayAtom lArray=ArrayAtom.FromContentStream(str);
						if(mFixIllegalCm(lDoc,lArray)){
							byte[] lData=lArray.GetData();
							// The serialized array is stored without its first and last byte,
							// which are the array's enclosing delimiters, leaving bare content
							// operators.
							lObject.SetData(lData,1,lData.Length-2);
							str=null;
						}
					}
					if(str!=null){
						lObject.SetText(str);
					}
					lObject.Compress();
				}
			}
			List<XTagLink> lTagLinks=new List<XTagLink>();
			SortedDictionary<int,int> lStreamIDToTagLinkID=new SortedDictionary<int,int>();
			// Each page or XObject that received MCIDs gets the next parent-tree key as
			// StructParents and a container tag link at the same index.
			foreach(KeyValuePair<int,int> lPair in lPageToMCIDCounts){
				lDoc.SetInfo(lPair.Key,"StructParents",lTagLinks.Count);
				lStreamIDToTagLinkID[lPair.Key]=lTagLinks.Count;
				lTagLinks.Add(new XTagLink(true));
			}
			Dictionary<TextBlock,int> lTBToSKID=new Dictionary<TextBlock,int>();
			Dictionary<TextBlock,int> lTBToKidArray=new Dictionary<TextBlock,int>();
			Dictionary<TextBlock,int> lTBToParentElementID=new Dictionary<TextBlock,int>();
			Dictionary<string,int> lCSStoIndirectObjectID=new Dictionary<string,int>();
			int lSKRoot=lDoc.AddObject(KnownNames.K);
			int lSKParentTree=lDoc.AddObject(@"<</Nums[]>>");
			lDoc.SetInfo(lSKRoot,KnownNames.K,lSKParentTree);
			lDoc.SetInfo(lSKParentTree,KnownNames.P,lSKRoot);
			// The stack tracks header nesting: its top is the element that the next paragraph
			// element is attached to, starting from the element at the base of the tree.
			Stack<int> lSKStack=new Stack<int>();
			lSKStack.Push(lSKParentTree);
			foreach(XParagraphLink lLink in lParagraphLinks){
				if(lLink.Items.Count==0){
					continue;
				}
				bool lIsElement=true;
				// A group holding exactly one image or one annotation gets a dedicated element;
				// every other group becomes a text element.
				DrawImageOperator lDIO=lLink.Items.Count==1?lLink.Items[0] as DrawImageOperator:null;
				DrawAnnotationOperator lDAO=lLink.Items.Count==1?lLink.Items[0] as DrawAnnotationOperator:null;
				int lSKElementID=0;
				int lSKElementPageID=0;
				StringBuilder lSB=new StringBuilder();
				if(lDIO==null&&lDAO==null){
					lSKElementID=lDoc.AddObject(KnownNames.StructElem);
					lDoc.SetInfo(lSKElementID,KnownNames.S,lLink.Paragraph.Rect.String);
					if(ActualText){
						lDoc.SetInfo(lSKElementID,"ActualText",lLink.Paragraph.Text);
					}
					if(lLink.HeaderLevel>0){
						lDoc.SetInfo(lSKElementID,KnownNames.T,"H"+lLink.HeaderLevel.ToString());
					}
					string lCSS=lLink.Paragraph.GetLineCSS()+lLink.Paragraph.GetParaCSS();
					int lCSSObject=0;
					// Identical CSS strings share one indirect string object, so paragraphs with
					// the same styling point to the same A entry.
					if(!lCSStoIndirectObjectID.TryGetValue(lCSS,out lCSSObject)){
						IndirectObject lCSSIndirect=new IndirectObject();
						lCSSIndirect.Atom=new StringAtom(lCSS);
						lCSSObject=lDoc.ObjectSoup.Add(lCSSIndirect);
						lCSStoIndirectObjectID[lCSS]=lCSSObject;
					}
					lDoc.SetInfo(lSKElementID,"A",lCSSObject);
					lSB.Append('[');
					foreach(TaggedTextItem lItem in lLink.Items){
						// Each MCID item adds an entry to the K array, using an MCR with Stm for
						// form XObjects and a bare number for pages. The element is also appended
						// to its page's tag link so that MCID can be traced back to it.
						if(lItem.Mcid>=0){
							lSKElementPageID=lItem.PageID;
							int lXObjectID=lItem.XObjectID;
							if(lXObjectID>0){
								lSB.AppendLine("<</Type/MCR/MCID ");
								lSB.AppendLine(lItem.Mcid.ToString());
								lSB.Append("/Stm ");
								lSB.Append(lXObjectID.ToString());
								lSB.AppendLine(" 0 R>>");
							}
							else{
								lSB.AppendLine(lItem.Mcid.ToString());
							}
							int lOffset=lStreamIDToTagLinkID[lItem.PageOrXObjectID];
							lTagLinks[lOffset].KidIDs.Add(lSKElementID);
						}
					}
					lSB.Append(']');
					TextBlock lBlock=lLink.Paragraph.Block;
					// List and table paragraphs are not attached now; their element, the stack
					// top's K value and the stack top itself are recorded so list and table
					// construction can place them.
					if(lBlock!=null&&(lBlock.ListType!=AnnotationListFlags.None||lBlock.TableColumns!=null)){
						lTBToSKID[lBlock]=lSKElementID;
						lTBToKidArray[lBlock]=lDoc.GetInfoInt(lSKStack.Peek(),KnownNames.K);
						lTBToParentElementID[lBlock]=lSKStack.Peek();
						lIsElement=false;
					}
				}
				else if(lDAO!=null){
					lSKElementPageID=lDAO.PageID;
					// Widget annotations become Form elements, Link annotations become Link
					// elements, and any other subtype becomes Annot.
					switch(lDAO.Annotation.SubType){
						case KnownNames.Widget:
							lSKElementID=lDoc.AddObject(@"<</Type/StructElem/S/Form");
						break;
						case KnownNames.Link:
							lSKElementID=lDoc.AddObject(@"<</Type/StructElem/S/Link");
						break;
						default:
							lSKElementID=lDoc.AddObject(@"<</Type/StructElem/S/Annot");
						break;
					}
					lDoc.SetInfo(lSKElementID,KnownNames.S,lDAO.Rect.String);
					lSB.AppendLine("<</Type/OBJR/Obj ");
					lSB.AppendLine(lDAO.Annotation.ID.ToString()+" 0 R");
					lSB.Append("/Pg ");
					lSB.Append(lDAO.PageID.ToString());
					lSB.AppendLine(" 0 R>>");
					// The annotation takes the next parent-tree key as its StructParent and gets a
					// non-container tag link holding only this element.
					lDoc.SetInfo(lDAO.Annotation.ID,"StructParent",lTagLinks.Count);
					lStreamIDToTagLinkID[lDAO.Annotation.ID]=lTagLinks.Count;
					XTagLink lTag=new XTagLink(false);
					lTagLinks.Add(lTag);
					lTag.KidIDs.Add(lSKElementID);
				}
				else if(lDIO!=null){
					lSKElementPageID=lDIO.PageID;
					lSKElementID=lDoc.AddObject(@"<</Type/StructElem");
					lDoc.SetInfo(lSKElementID,@"Alt",lDIO.Alt);
					lDoc.SetInfo(lSKElementID,KnownNames.S,lDIO.Rect.String);
					int lStreamID=lDIO.PageID;
					// The tag link is found by the XObject's stream ID when the image sits in a
					// form XObject, otherwise by the page ID, matching how its MCID was assigned.
					if(TagUtils.IsFormXObject(lDoc,lDIO.StreamID)){
						lStreamID=lDIO.StreamID;
						lSB.Append("<</Type/MCR/MCID ");
						lSB.Append(lDIO.Mcid.ToString());
						lSB.Append(@"/Stm ");
						lSB.Append(lDIO.StreamID.ToString());
						lSB.Append(" 0 R>>");
					}
					else{
						lSB.AppendLine(lDIO.Mcid.ToString());
					}
					int lStreamOffset=lStreamIDToTagLinkID[lStreamID];
					lTagLinks[lStreamOffset].KidIDs.Add(lSKElementID);
				}
				// A text group whose items all lack an MCID, for example custom-tagged ones, never
				// gets a page and is left without K or parent.
				if(lSKElementID!=0&&lSKElementPageID!=0){
					lDoc.SetInfo(lSKElementID,KnownNames.K,lSB.ToString());
					if(lIsElement){
						if(lLink.HeaderLevel>0){
							// For a level-n header, the stack is cut to n entries so the header
							// becomes a sibling of earlier headers of the same or deeper level.
							// Trace: [base] then H1 pushes to [base,H1]; H2 is attached under H1
							// and pushes; a later H1 pops back to [base].
							while(lSKStack.Count>lLink.HeaderLevel){
								lSKStack.Pop();
							}
						}
						mSetElementParent(lDoc,lSKStack.Peek(),lSKElementID,lSKElementPageID);
						if(lLink.HeaderLevel>0){
							// A header becomes the parent of what follows only if the stack is
							// short enough; body paragraphs are attached to the current top and
							// never pushed.
							int lLevel=lLink.HeaderLevel+1;
							if(lSKStack.Count<lLevel){
								lSKStack.Push(lSKElementID);
							}
						}
					}
				}
			}
			// Lists are keyed by page ID. Each list is attached where its paragraph was recorded,
			// falling back to the base element, and each item's paragraph element is moved under a
			// new LI.
			if(mSemanticAnalysisOperation.Lists!=null){
				foreach(KeyValuePair<int,List<TextBlock>> lPair in mSemanticAnalysisOperation.Lists){
					int lListPageID=lPair.Key;
					foreach(TextBlock lList in lPair.Value){
						TextParagraph lParagraph=lList.GetTextParagraph();
						TextBlock lBlock=lParagraph==null?null:lParagraph.Block;
						int lParentTreeOffset=-1;
						// An offset of -1 makes mSetElementParent set K rather than a Kids entry.
						if(lBlock==null||!lTBToKidArray.TryGetValue(lBlock,out lParentTreeOffset)){
							lParentTreeOffset=-1;
						}
						int lListID=lDoc.AddObject(@"<</Type/StructElem/S/L");
						lDoc.SetInfo(lListID,@"A/BoundingBox",lList.Rect.ToString(null));
						lDoc.SetInfo(lListID,@"A/ListStyle",lList.ListType.ToString());
						int lParentID=lSKParentTree;
						if(lBlock==null||!lTBToParentElementID.TryGetValue(lBlock,out lParentID)){
							lParentID=lSKParentTree;
						}
						mSetElementParent(lDoc,lParentID,lListID,lListPageID,lParentTreeOffset);
						for(int lItemIndex=0;lItemIndex<lList.Kids.Count;++lItemIndex){
							TextBlock lListItemBlock=lList.Kids[lItemIndex];
							int lListItemID=0;
							lListItemID=lDoc.AddObject(@"<</Type/StructElem/S/LI");
							lDoc.SetInfo(lListItemID,KnownNames.S,lListItemBlock.Rect.ToString(null));
							mSetElementParent(lDoc,lListID,lListItemID,lListPageID);
							int lLBLPID=0;
							lTBToSKID.TryGetValue(lListItemBlock,out lLBLPID);
							// A list item whose block has no recorded paragraph element gets an
							// empty LI.
							if(lLBLPID>0){
								mSetElementParent(lDoc,lListItemID,lLBLPID,lListPageID);
							}
						}
					}
				}
			}
			if(mSemanticAnalysisOperation.Tables!=null){
				foreach(KeyValuePair<int,List<TextBlock>> lPair in mSemanticAnalysisOperation.Tables){
					int lTablePageID=lPair.Key;
					foreach(TextBlock lTable in lPair.Value){
						// Only blocks with table columns become tables.
						if(lTable.TableColumns==null){
							continue;
						}
						XRectStruct lTableHeaderRect=new XRectStruct();
						XRectStruct lTableRect=new XRectStruct();
						// The header rectangle covers the first TableHeaderRows rows and the body
						// rectangle covers the rest.
						for(int lTableRowIndex=0;lTableRowIndex<lTable.Kids.Count;++lTableRowIndex){
							TextBlock lTableRowBlock=lTable.Kids[lTableRowIndex];
							if(lTableRowIndex<lTable.TableHeaderRows){
								lTableHeaderRect.Union(lTableRowBlock.Rect);
							}
							else{
								lTableRect.Union(lTableRowBlock.Rect);
							}
						}
						TextParagraph lParagraph=lTable.GetTextParagraph();
						TextBlock lBlock=lParagraph==null?null:lParagraph.Block;
						int lPTOffset=-1;
						if(lBlock==null||!lTBToKidArray.TryGetValue(lBlock,out lPTOffset)){
							lPTOffset=-1;
						}
						int lTableID=lDoc.AddObject(@"<</Type/StructElem/S/Table");
						lDoc.SetInfo(lTableID,KnownNames.S,lTable.Rect.ToString(null));
						int lParentID=lSKParentTree;
						if(lBlock==null||!lTBToParentElementID.TryGetValue(lBlock,out lParentID)){
							lParentID=lSKParentTree;
						}
						mSetElementParent(lDoc,lParentID,lTableID,lTablePageID,lPTOffset);
						int lHeadID=lTableID;
						int lBodyID=lTableID;
						// THead and TBody are created only when there are header rows; otherwise
						// every TR is attached straight to the Table element.
						if(lTable.TableHeaderRows>0){
							lHeadID=lDoc.AddObject(@"<</Type/StructElem/S/THead");
							lDoc.SetInfo(lHeadID,KnownNames.S,lTableHeaderRect.ToString(null));
							mSetElementParent(lDoc,lTableID,lHeadID,lTablePageID);
							lBodyID=lDoc.AddObject(@"<</Type/StructElem/S/TBody");
							lDoc.SetInfo(lBodyID,KnownNames.S,lTableRect.ToString(null));
							mSetElementParent(lDoc,lTableID,lBodyID,lTablePageID);
						}
						for(int lTableRowIndex=0;lTableRowIndex<lTable.Kids.Count;++lTableRowIndex){
							TextBlock lTableRowBlock=lTable.Kids[lTableRowIndex];
							int lTableRowID=lDoc.AddObject(@"<</Type/StructElem/S/TR");
							lDoc.SetInfo(lTableRowID,KnownNames.S,lTableRowBlock.Rect.ToString(null));
							mSetElementParent(lDoc,lTableRowIndex<lTable.TableHeaderRows?lHeadID:lBodyID,lTableRowID,lTablePageID);
							for(int lTableColumnIndex=0;lTableColumnIndex<lTableRowBlock.Kids.Count;++lTableColumnIndex){
								// With right-to-left reading, cells are visited from the last kid
								// to the first, so cell order follows reading order.
								TextBlock lTableColumnBlock=lTableRowBlock.Kids[TagUtils.ReadingDirectionLeftRight?lTableColumnIndex:lTableRowBlock.Kids.Count-lTableColumnIndex-1];
								int lTableColumnID=0;
								if(lTableRowIndex<lTable.TableHeaderRows){
									lTableColumnID=lDoc.AddObject(@"<</Type/StructElem/S/TH");
								}
								else{
									lTableColumnID=lDoc.AddObject(@"<</Type/StructElem/S/TD");
								}
								lDoc.SetInfo(lTableColumnID,KnownNames.S,lTableColumnBlock.Rect.ToString(null));
								mSetElementParent(lDoc,lTableRowID,lTableColumnID,lTablePageID);
								for(int lParagraphIndex=0;lParagraphIndex<lTableColumnBlock.Kids.Count;++lParagraphIndex){
									TextBlock lParagraphBlock=lTableColumnBlock.Kids[lParagraphIndex];
									int lSKElementID=0;
									lTBToSKID.TryGetValue(lParagraphBlock,out lSKElementID);
									if(lSKElementID>0){
										mSetElementParent(lDoc,lTableColumnID,lSKElementID,lTablePageID);
									}
								}
								// An empty cell gets an empty ActualText when ActualText is
								// enabled.
								if(lTableColumnBlock.Kids.Count==0&&ActualText){
									lDoc.SetInfo(lTableColumnID,"ActualText",string.Empty);
								}
							}
						}
					}
				}
			}
			int lPageToSKID=lDoc.AddObject(@"<</Type/StructTreeRoot"+">>");
			lDoc.SetInfo(lSKRoot,"Pg",lPageToSKID);
			lDoc.SetInfo(lSKRoot,"Nums",lTagLinks.Count);
			// Each tag link index becomes a Num in the Nums array. A container maps to an array of
			// its elements' references in the order they were added; a non-container maps to its
			// single element.
			for(int lTagLinkIndex=0;lTagLinkIndex<lTagLinks.Count;++lTagLinkIndex){
				XTagLink lTagLink=lTagLinks[lTagLinkIndex];
				if(lTagLink.IsContainer){
					StringBuilder lSB=new StringBuilder(KnownNames.OpenSquare);
					foreach(int lPartialSKID in lTagLink.KidIDs){
						lSB.Append(string.Format(@" {0} 0 R ",lPartialSKID));
					}
					lSB.Append(@"]");
					int lSTag=lDoc.AddObject(lSB.ToString());
					lDoc.SetInfo(lPageToSKID,@"Nums[*]:Num",lTagLinkIndex);
					lDoc.SetInfo(lPageToSKID,@"Nums[*]:Ref",lSTag);
				}
				else{
					lDoc.SetInfo(lPageToSKID,@"Nums[*]:Num",lTagLinkIndex);
					lDoc.SetInfo(lPageToSKID,@"Nums[*]:Ref",lTagLink.KidIDs[0]);
				}
			}
			if(FixFonts){
				// Fonts are gathered from every page's resources into a set, so a font shared by
				// several pages is fixed once.
				HashSet<FontObject> lFonts=new HashSet<FontObject>();
				foreach(Page lPage in lDoc.ObjectSoup.Catalog.Pages.GetPageArrayAll()){
					foreach(Atom lAtom in lPage.GetResourcesByType(KnownNames.Font,true,true,true,true,null)){
						FontObject lFont=lPage.ResolveObj(lAtom) as FontObject;
						if(lFont!=null){
							lFonts.Add(lFont);
						}
					}
				}
				foreach(FontObject lFont in lFonts){
					if(lFont.IsComposite){
						int lDescendantFontID=lFont.Descendent;
						// A CIDFontType2 descendant without a CIDToGIDMap gets the identity
						// mapping.
						if(lDoc.GetInfo(lDescendantFontID,"Subtype")==KnownNames.CIDFontType2&&lDoc.GetInfo(lDescendantFontID,"CIDToGIDMap")==string.Empty){
							lDoc.SetInfo(lDescendantFontID,"CIDToGIDMap",@"/Identity");
						}
						StreamObject lToUnicode=lDoc.ObjectSoup.Catalog.ResolveObj(Atom.GetItem(lFont.Atom,@"/ToUnicode")) as StreamObject;
						// A composite font without a ToUnicode stream gets a new Flate-compressed
						// stream built from the fixed CMap text below.
						if(lToUnicode==null){
							lToUnicode=new StreamObject(lDoc.ObjectSoup);
							lToUnicode.SetText(@"/CIDInit/ProcSet findresource begin 12 dict begin begincmap/CIDSystemInfo<</Registry(Adobe)/Ordering(UCS)/Supplement 0>> def/CMapName/Adobe-Identity-UCS def/CMapType 2 def 1 begincodespacerange<0000><ffff> endcodespacerange 6 beginbfrange <0000><007E><0000><00><007E><FF><0000><FF><0000> endbfrange 1 beginbfchar<FFFE><FFFD>endbfchar endcmap CMapName currentdict/CMap defineresource pop end end");
							lToUnicode.CompressFlate();
							Atom.SetItem(lFont.Atom,@"/ToUnicode",new RefAtom(lToUnicode));
						}
					}
				}
			}
			if(FixMetadata||FixFonts){
				try{
					List<string> lErrors=new List<string>();
					List<string> lMessages=new List<string>();
					using(PdfUAConformer lConformer=new PdfUAConformer(lDoc,FixMetadata,FixFonts)){
						if(!lConformer.IsNull){
							lConformer.Errors=lErrors;
							lConformer.Messages=lMessages;
							XUtils.MakeConformant(lDoc.mDoc,lConformer.InvokeDelegate);
						}
					}
				}
				catch{
				}
			}
			// The language defaults to en-US only when neither the structure root nor the catalog
			// has a Lang entry.
			if(lDoc.GetInfo(lSKRoot,KnownNames.Lang)==string.Empty&&lDoc.GetInfo(lDoc.Root,KnownNames.Lang)==string.Empty){
				lDoc.SetInfo(lDoc.Root,KnownNames.Lang,@"en-US");
			}
			// The catalog is marked as tagged, asked to display the document title and linked to
			// the new structure root.
			lDoc.SetInfo(lDoc.Root,KnownNames.MarkInfo,"<</Marked true>>");
			lDoc.SetInfo(lDoc.Root,KnownNames.ViewerPreferences,"<</DisplayDocTitle true>>");
			lDoc.SetInfo(lDoc.Root,KnownNames.StructTreeRoot,lSKRoot);
		}
		/// <summary>
		/// Links a child element to its parent: it goes into Kids at the given offset when that
		/// offset is zero or more, otherwise into K. The child then gets a P back-reference, and a
		/// Pg entry only for a positive page ID.
		/// </summary>
		private static void mSetElementParent(Doc aDoc,int aParent,int aElement,int aPage,int aParentTreeOffset){
			if(aParentTreeOffset>=0){
				aDoc.SetInfo(aParent,"Kids["+aParentTreeOffset.ToString()+"]",aElement);
			}
			else{
				aDoc.SetInfo(aParent,KnownNames.K,aElement);
			}
			aDoc.SetInfo(aElement,KnownNames.P,aParent);
			if(aPage>0){
				aDoc.SetInfo(aElement,KnownNames.Pg,aPage);
			}
		}
		private static void mSetElementParent(Doc aDoc,int aParent,int aElement,int aPage){
			mSetElementParent(aDoc,aParent,aElement,aPage,-1);
		}
		/// <summary>
		/// Saves the running MCID count of the page being left, then makes the given stream
		/// current. It reuses the page or XObject that first claimed the stream and resumes that
		/// page's MCID counter, starting at zero for a new page. Trace: stream 10 on page 5 uses
		/// MCIDs 0 to 2, stream 11 on page 5 then continues at 3.
		/// </summary>
		private static void mAssignStreamID(IDictionary<int,int> aPageIDToMCIDCount,IDictionary<int,int> aStreamIDToPageOrXObjectID,ref int aCurrentStreamToGetPage,ref int aCurrentPage,ref int aMCID,int aStreamID,int aPageOrXObjectID){
			if(aCurrentStreamToGetPage!=0){
				aPageIDToMCIDCount[aCurrentPage]=aMCID;
			}
			aCurrentStreamToGetPage=aStreamID;
			if(!aStreamIDToPageOrXObjectID.TryGetValue(aCurrentStreamToGetPage,out aCurrentPage)){
				aCurrentPage=aPageOrXObjectID;
				aStreamIDToPageOrXObjectID[aCurrentStreamToGetPage]=aCurrentPage;
			}
			if(!aPageIDToMCIDCount.TryGetValue(aCurrentPage,out aMCID)){
				aMCID=0;
				aPageIDToMCIDCount[aCurrentPage]=0;
			}
		}
		/// <summary>
		/// Scans q, Q and cm operators and moves a cm that follows an open q to just after that q.
		/// A Q clears the open position, and true is returned when anything moved.
		/// </summary>
		private static bool mFixIllegalCm(Doc aDoc,ArrayAtom aArray){
			int lIndex;
			bool lResult=false;
			int lSavePos=-1;
			foreach(Tuple<string,int> lPair in OpAtom.Find(aArray,new string[]{@"q",@"Q",@"cm"})){
				OpAtom.GetParameters(aArray,lPair.Item2);
				switch(lPair.Item1){
					case @"q":
						lSavePos=lPair.Item2;
						break;
					case @"Q":
						lSavePos=-1;
						break;
					case @"cm":
						if(lSavePos>=0){
							lResult=true;
							// The cm operator is taken as six operands plus the operator, so seven
							// atoms are moved. Each insert before them shifts the source right by
							// one, which is why the removal index is one past the copied atom.
							int lCmPos=lPair.Item2-6;
							for(lIndex=0;lIndex<7;++lIndex){
								aArray.Insert(lSavePos+1+lIndex,aArray[lCmPos+lIndex]);
								aArray.RemoveAt(lCmPos+lIndex+1);
							}
						}
					break;
				}
			}
			return lResult;
		}
	}
}
