/*
 * Turns a document's extracted text, alt-texted images and visible annotations into paragraphs,
 * groups each page's paragraphs into nested layout blocks, and flattens those blocks into reading
 * order. Optional passes then tag repeated header and footer blocks and group list items, and
 * style analysis assigns each distinct line CSS a generated class name. AnalyseContent fills the
 * shared fields in a fixed order, and each step reads what the earlier ones wrote. GetHtml and
 * GetText render the stored result, and both return an empty string until analysis has run.
 * Paragraphs and HeaderLevels start the analysis on first access.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf14.Operations
{
	#region internal sealed class SemanticAnalysisOperation

	/// <summary>
	/// Operation to analyse the semantic structure of a document.
	/// </summary>
	[Category("Component")]
	[Description("Operation to analyse the semantic structure of a document.")]
	internal sealed partial class SemanticAnalysisOperation
	{
		#region public SemanticAnalysisOperation(Doc) ------------------------------------

		/// <summary>
		/// Default constructor.
		/// </summary>
		[Category("Settings")]
		[Description("Default constructor.")]
		public SemanticAnalysisOperation(Doc doc)
		{
			// Annotations are kept out of the page contents because AnalyseContent throws while
			// IncludeAnnotations is true. Annotations reach the output only as separate paragraphs
			// built by ReadAnnotations.
			pageContents = new PageContents(doc);
			pageContents.IncludeAnnotations = false;
		}
		#endregion

		/// <summary>
		/// Source of page data for both lazily created operations; replacing it through the
		/// PageContents setter drops those cached operations.
		/// </summary>
		PageContents pageContents;
		TextOperation textOperation;
		ImageOperation imageOperation;

		bool includeImages = true;
		bool includeAnnotations = true;

		/// <summary>
		/// Passed to TextParagraph.Adopt in BuildParagraphs when deciding whether a line joins the
		/// current paragraph.
		/// </summary>
		double adoptTolerance = 0.15;

		/// <summary>
		/// Every non-blank tab fragment found by ReadText, in text order; its count is where image
		/// and annotation line numbering continues.
		/// </summary>
		List<TextLine> textLines;
		/// <summary>
		/// Keyed by the index of a non-empty text line; an entry exists only when that line was
		/// split into more than one part, and it holds the fragments that survived trimming.
		/// </summary>
		Dictionary<int,List<TextLine>> splitLines;

		List<TextParagraph> textParagraphs;
		/// <summary>
		/// Run lengths of consecutive same-page paragraphs after SortByPage; DescribeStructure
		/// slices textParagraphs with them in the same order.
		/// </summary>
		List<int> pageParagraphCounts;

		/// <summary>
		/// Maps a line CSS string from GetLineCSS to its generated class name, such as "bb1";
		/// GetHtml writes one style rule per entry.
		/// </summary>
		Dictionary<string,string> styleClasses;

		/// <summary>
		/// One laid-out root block per page whose paragraphs produced blocks and resolved to a Page
		/// object.
		/// </summary>
		List<TextBlock> pageBlocks;

		bool findTables = false;
		Dictionary<int,List<TextBlock>> tables;

		bool findLists = false;
		/// <summary>
		/// Filled by DetectLists, keyed by page ID, with one block per accepted run of list items.
		/// </summary>
		Dictionary<int,List<TextBlock>> lists;

		bool findHeaders = false;
		bool findFooters = false;

		bool findStructure = false;

		/// <summary>
		/// Null until AnalyseContent has run, which is how Paragraphs and HeaderLevels decide
		/// whether to analyse.
		/// </summary>
		List<TextParagraph> orderedParagraphs;
		/// <summary>
		/// Parallel to orderedParagraphs: entry i is the line CSS of paragraph i.
		/// </summary>
		List<string> paragraphStyles;
		/// <summary>
		/// Parallel to orderedParagraphs; AnalyseHeaderLevels sets the entries for tagged, image
		/// and annotation paragraphs to null.
		/// </summary>
		List<string> paragraphTexts;

        #region public bool FindTables --------------------------------------------------
        public bool FindTables
		{
			get { return findTables; }
			set { findTables = value; }
		}
		#endregion

		#region public Dictionary<int,List<TextBlock>> Tables ---------------------------
		public Dictionary<int,List<TextBlock>> Tables
		{
			get { return tables; }
		}
		#endregion

		#region public bool FindLists ----------------------------------------------------
		public bool FindLists
		{
			get { return findLists; }
			set { findLists = value; }
		}
		#endregion

		#region public Dictionary<int,List<TextBlock>> Lists ------------------------------
		public Dictionary<int,List<TextBlock>> Lists
		{
			get { return lists; }
		}
		#endregion

		#region public bool FindHeaders ------------------------------------------------
		public bool FindHeaders
		{
			get { return findHeaders; }
			set { findHeaders = value; }
		}
		#endregion

		#region public bool FindFooters ------------------------------------------------
		public bool FindFooters
		{
			get { return findFooters; }
			set { findFooters = value; }
		}
		#endregion

		#region internal bool FindStructure ------------------------------------------
		internal bool FindStructure {
			get { return findStructure; }
			set { findStructure = value; }
		}
		#endregion

		#region public PageContents PageContents --------------------------------
		/// <summary>
		/// Gets or sets the pagecontents object used as a source for page data.
		/// </summary>
		public PageContents PageContents
		{
			get { return pageContents; }
			set
			{
				// Only a different object clears the cached operations, so they are rebuilt
				// against the new source on next use; assigning the same object keeps them.
				if ( pageContents != value )
				{
					pageContents = value;
					textOperation = null;
					imageOperation = null;
				}
			}
		}
		#endregion

		#region public TextOperation TextOperation ------------------------------
		/// <summary>
		/// Ensures that TextOperation has been initialized with extra detail and intialized with state, ready for use.
		/// </summary>
		public TextOperation TextOperation
		{
			get
			{
				// Created once per source and bound to the current pageContents; ReadText changes
				// its Hyphenation and TabChar on this shared instance.
				if ( textOperation == null )
				{
					textOperation = new TextOperation( pageContents.Doc );
					textOperation.PageContents = pageContents;
				}
				return textOperation;
			}
		}
		#endregion

		#region public ImageOperation ImageOperation ----------------------------
		/// <summary>
		/// Ensures that ImageOperation has been initialized with state, ready for use.
		/// </summary>
		public ImageOperation ImageOperation
		{
			get
			{
				if ( imageOperation == null )
				{
					imageOperation = new ImageOperation( pageContents.Doc );
					imageOperation.PageContents = pageContents;
				}
				return imageOperation;
			}
		}
		#endregion

		#region public List<TextParagraph> Paragraphs ---------------------------
		public List<TextParagraph> Paragraphs {
			get {
				// Analysis runs only on the first access; later reads return the same list even if
				// the Find settings have changed since, so call AnalyseContent to refresh.
				if ( orderedParagraphs == null ) {
					AnalyseContent();
				}
				return orderedParagraphs;
			}
		}
		#endregion

		#region public int[] HeaderLevels ----------------------------------------
		public int[] HeaderLevels {
			get {
				if ( orderedParagraphs == null ) {
					AnalyseContent();
				}
				// headerLevels is assigned only by AnalyseHeaderLevels, so this stays null when
				// analysis ran with FindStructure false.
				return headerLevels;
			}
		}
		#endregion
		
		#region public void AnalyseContent() ------------------------------------
		/// <summary>
		/// Analyses content. PageContents must be <b>initialized</b> and <b>tokenized</b> before this method is called.
		/// </summary>
		public void AnalyseContent()
		{
			// Annotations are handled by ReadAnnotations as their own paragraphs, not as page
			// content.
			if ( pageContents.IncludeAnnotations ) {
				throw PDFException.Create( "Include Annotations is not supported." );
			}

			// ReadText must fill textLines before BuildParagraphs groups them; images and
			// annotations are then appended as one-line paragraphs after all text paragraphs.
			ReadText();
			textParagraphs = new List<TextParagraph>();
			BuildParagraphs();
			if( includeImages ) ReadImages();
			if( includeAnnotations ) ReadAnnotations();
			// Sorting must precede DescribeStructure, which slices textParagraphs by the page
			// counts produced here; the later passes all work on pageBlocks.
			SortByPage();
			DescribeStructure();
			if ( findHeaders || findFooters ) FindRepeatedContent();
			if ( findLists ) DetectLists();
			if ( findTables ) DetectTables();
			// Runs after DetectLists because it reads the Block links that DetectLists sets to
			// recognise list styles.
			AnalyseStyles();

			if ( findStructure ) {
				// Depends on paragraphStyles, styleClasses and nonBodyStyles produced by
				// AnalyseStyles.
				AnalyseHeaderLevels();
			}
		}
		#endregion

		#region private void ReadText ( read text )---------------------------------

		void ReadText()
		{
			// The tab character becomes the separator the split below uses to cut a line into
			// fragments.
			TextOperation f = TextOperation;
			f.Hyphenation = false;
			f.TabChar = '\t';
			string a = f.GetText();
			// Splitting on CR and LF with empty entries removed drops blank lines and CRLF pairs,
			// so each index i names a non-empty line.
			string[] k = a.Split( new char[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries );
			Dictionary<string,XFont[]> l = new Dictionary<string,XFont[]>();

			textLines = new List<TextLine>();
			splitLines = new Dictionary<int,List<TextLine>>();

			// n is the character offset in a where the current fragment begins; it starts at the
			// first line's real position, skipping leading separators. Example: a =
			// "\r\nAB\tC\r\nD" gives k = {"AB\tC", "D"} and n = 2.
			int n = k.Length > 0 ? a.IndexOf( k[0], StringComparison.Ordinal ) : 0;
			for ( int i = 0; i < k.Length; i++ ) {
				// Lines recognised as list items are kept whole, so tabs inside a list item do not
				// split it.
				string[] p = TagUtils.GetListSymbol( k[i], true ) ? new string[] { k[i] } : k[i].Split( new char[] { '\t' } );
				int[] starts = new int[p.Length];
				int[] ends = new int[p.Length];
				int pl = p.Length;
				// First pass measures leading and trailing whitespace of each fragment; pl ends as
				// the number of fragments with visible text and is given to each TextLine.
				for ( int j = 0; j < p.Length; j++ ) {
					string q = p[j];
					int s = TagUtils.CountWhiteSpaceAtStart( q );
					int t = TagUtils.CountWhiteSpaceAtEnd( q, s );
					starts[j] = s;
					ends[j] = t;
					// A fragment that is all whitespace satisfies s + t >= length and does not
					// count toward pl.
					if ( s + t >= q.Length ) pl--;
				}
				int m = 0;

				// Only lines split into more than one part are recorded in splitLines.
				List<TextLine> rawLines = p.Length > 1 ? new List<TextLine>( p.Length ) : null;
				if ( rawLines != null ) splitLines[i] = rawLines;

				for ( int j = 0; j < p.Length; j++ ) {
					string q = p[j];
					int s = starts[j];
					int t = ends[j];
					// r is the trimmed fragment, or null when it is blank; a blank fragment makes
					// no TextLine but its length still advances n.
					string r = s + t < q.Length ? q.Substring( s, q.Length - t - s ) : null;
					// m numbers only the non-blank fragments of this line, and n + s is the offset
					// of the fragment's first visible character in a.
					TextLine li = r == null ? null : new TextLine( l, f, i, m, pl, r, n + s );
					if ( li != null ) m++;
					// Advances past the fragment and the tab after it, but there is no tab after
					// the last fragment. Trace of "AB\tC" from n = 2: "AB" starts at 2, n becomes
					// 5; "C" starts at 5, n becomes 6; the search for "D" then finds 8.
					n += q.Length;
					if ( j != p.Length - 1 ) n++;
					if (li != null) {
						textLines.Add( li );
						if ( rawLines != null ) rawLines.Add( li );
					}
				}
				// The offset moves to where the next non-empty line actually starts, so single or
				// repeated separators between lines are counted exactly.
				if ( i + 1 < k.Length ) n = a.IndexOf( k[i + 1], n, StringComparison.Ordinal );
			}
		}
		#endregion
	
		#region private void BuildParagraphs ( build paragraphs )---------------------------------
		/// <summary>
		/// Greedy grouping: each line is offered to the current paragraph along with the following
		/// line as lookahead, and a refusal starts a new paragraph. ParaID is the paragraph's index
		/// in textParagraphs when it is created; GetHtml emits it as data-trace.
		/// </summary>
		private void BuildParagraphs()
		{
			TextParagraph curPara = null;
			for ( int i = 0; i < textLines.Count; i++ ) {
				TextLine line = textLines[i];
				TextLine next = i < textLines.Count - 1 ? textLines[i+1] : null;
				if ( curPara == null || !curPara.Adopt( line, next, adoptTolerance ) ) {
					curPara = new TextParagraph( line );
					curPara.ParaID = textParagraphs.Count;
					textParagraphs.Add( curPara );
				}
			}
		}
		#endregion

		#region private void ReadImages ( read images )---------------------------------
		private void ReadImages()
		{
			// Image lines are numbered on from the count of text lines.
			int lineCount = textLines.Count;
			ImageOperation imageOp = ImageOperation;
			imageOp.IncludeAll = false;
			foreach ( ImageProperties ip in imageOp.GetImageProperties() ) {
				// Only images with a non-empty Alt entry become paragraphs, and the alt text is
				// their text; each rendition, meaning each placement, gets its own paragraph.
				string alt = Atom.GetText( ip.PixMap.Resolve( Atom.GetItem( ip.PixMap.Atom, "Alt" ) ) );
				if ( alt != null && alt.Length > 0 ) {
					foreach ( ImageRendition ir in ip.Renditions ) {
						// An image is drawn into the unit square of its placement matrix, so
						// transforming the corners (0,0) and (1,1) gives the rectangle the
						// rendition covers on the page.
						XPoint[] pts = new XPoint[] {
														new XPoint( 0.0, 0.0 ),
														new XPoint( 1.0, 1.0 ),
													};
						ir.Matrix.TransformPoints( pts );
						TextParagraph tl = new TextParagraph( new TextLine( lineCount++, ir.PageID, ir.StreamID, ir.StreamOffset, ip.PixMap, XRect.FromPoints( pts ), alt ) );
						tl.ParaID = textParagraphs.Count;
						textParagraphs.Add( tl );
					}
				}
			}
		}
		#endregion

		#region private void ReadAnnotations ( read annots )---------------------------------
		private void ReadAnnotations ()
		{
			// Visits each page present in PageXml and changes the document's current page on each
			// step without restoring it here.
			int lineCount = textLines.Count;
			foreach ( int pid in PageContents.PageXml.Keys ) {
				pageContents.Doc.PageNumber = pid;
				Page p = pageContents.Doc.ObjectSoup[pageContents.Doc.Page] as Page;
				Annotation[] annots = p.GetAnnotations();
				if ( annots.Length > 0 ) {
					// Tabs /A asks viewers to follow annotation array order for tab order; it is
					// written only when the page has annotations.
					Atom.SetItem( p.Atom, "Tabs", new NameAtom( "A" ) );
				}
				foreach ( Annotation a in annots ) {
					// Hidden annotations are skipped entirely and get neither a paragraph nor a
					// title.
					if ( (a.Flags & Annotation.AnnotationFlags.Hidden) == Annotation.AnnotationFlags.Hidden ) continue;
					string text = pageContents.Doc.GetInfo( a.ID, "Title" );
					// A missing title is made up and written back to the document: a widget gets
					// its field type and value, and anything else gets its subtype plus " link",
					// for example "Link link".
					if ( string.IsNullOrEmpty( text ) ) {
						if ( a.SubType == "Widget" ) {
							text = a.FieldType.ToString() + ": " + a.FieldValue;
						} else {
							text = a.SubType + " link";
						}
						pageContents.Doc.SetInfo( a.ID, "Title", text );
					}
					TextParagraph tl = new TextParagraph( new TextLine( lineCount++, p.ID, a, text ) );
					tl.ParaID = textParagraphs.Count;
					textParagraphs.Add( tl );
				}
			}
		}
		#endregion

		#region private void SortByPage ( page sort )---------------------------------
		private sealed partial class Helper
		{
			/// <summary>
			/// Page object ID to 1-based position in the full page array, giving the sort a page
			/// order.
			/// </summary>
			public SortedDictionary<int,int> pageMap;
		}

		void SortByPage()
		{
			//map the pageids to a sequential count, to allow subsequent sorting to use page order
			Helper h = new Helper();
			Page[] pages = pageContents.Doc.ObjectSoup.Catalog.Pages.GetPageArrayAll();
			h.pageMap = new SortedDictionary<int, int>();
			for ( int i = 0; i < pages.Length; i++ ) {
				h.pageMap[pages[i].ID] = i + 1;
			}
			// The comparison is done by Helper.Compare, which has pageMap available.
			textParagraphs.Sort( h.Compare );
			pageParagraphCounts = new List<int>();
			int curPage = 0;
			int curCount = 0;
			// Counts runs of equal PageID in sorted order, with 0 as the "no page yet" marker.
			// Example: page IDs 5, 5, 9 give counts 2 and 1; no paragraphs give no counts.
			foreach ( TextParagraph tl in textParagraphs ) {
				if ( curPage == 0 ) curPage = tl.PageID;
				if ( tl.PageID == curPage ) {
					curCount++;
				} else {
					pageParagraphCounts.Add( curCount );
					curPage = tl.PageID;
					curCount = 1;
				}
			}
			if ( curCount > 0 ) pageParagraphCounts.Add( curCount );
		}
		#endregion

		#region private void DescribeStructure ( describe structure )---------------------------------
		private void DescribeStructure()
		{
			// Each page's paragraph slice is turned into blocks and laid out; the whole-document
			// block then flattens every page back into orderedParagraphs in reading order.
			pageBlocks = new List<TextBlock>();

			int start = 0;
			foreach ( int len in pageParagraphCounts ) {
				List<TextBlock> blocks = TextBlock.FromParas( textParagraphs, start, len );
				// The page comes from the first block's PageID; a slice with no blocks or no
				// resolvable page is skipped, but start still advances so later slices stay
				// aligned.
				Page page = blocks.Count > 0 ? pageContents.Doc.ObjectSoup[blocks[0].PageID] as Page : null;
				if ( page != null ) {
					pageBlocks.Add( LayoutPage( page, blocks ) );
				}
				start += len;
			}
			TextBlock wholedoc = new TextBlock( pageBlocks, true );
			orderedParagraphs = wholedoc.GetTextParagraphs( new List<TextParagraph>() );
		}
		#endregion

		#region private TextBlock LayoutPage ( page layout )---------------------------------
		/// <summary>
		/// Repeatedly groups a page's blocks into larger blocks, alternating horizontal and
		/// vertical grouping until the block count stops falling. It then reattaches the
		/// overlapping images and sorts the result by reading direction adjusted for page rotation.
		/// </summary>
		TextBlock LayoutPage( Page p, List<TextBlock> blocks )
		{
			LinkedList<TextBlock> q = new LinkedList<TextBlock>( blocks );

			//in magazines you may find horizontal-ish columns of text that are in one column but mush because there is a headline crossing the whole page
			//these texts get orphaned until all columns have been identified which can mean losing vertical information
			//so SeparateItems mixes columns around before allowing vertical merging using a mixing strategy that attempts to balance pushing those
			//orphaned columns down (to again act as a barrier to mixing) and keeping the headlines isolated

			bool horizontalFirst;
			// Rotation 0 or 180 starts with vertical grouping; 90 or 270 makes
			// equalOrientationOnMove false and so horizontalFirst true.
			int rotation = p != null ? p.Rotation : 0;
			bool equalOrientationOnMove = ( rotation == 0 ) || ( rotation == 180 );
			horizontalFirst = !equalOrientationOnMove;
			bool allowColumnMixing = true;
			bool allowVerticalMix = true;
			List<int> stats = new List<int>();
			// Block count after each pass; the stop test compares the newest count with the two
			// before it.
			stats.Add( q.Count );

			int id = 0;

			//remove images from the main set as a performance improvement
			//note if these lines are anywhere near each other there may be a problem
			//best to not add such elements without a knowledge of what is possible
			Dictionary<TextBlock, TextBlock> pics = new Dictionary<TextBlock, TextBlock>();
			List<TextBlock> pixMaps = new List<TextBlock>();
			foreach ( TextBlock tb in  q ) {
				if ( tb.Para != null && tb.Para.PixMap != null ) {
					pixMaps.Add( tb );
				}
			}
			//remove the ones that definitely go together
			foreach ( TextBlock tb in  pixMaps ) {
				// An image block that intersects another block is set aside with the block it
				// overlaps and taken out of layout; images that touch nothing stay in q.
				TextBlock inter = tb.Intersects( q, null );
				if ( inter != null ) {
					pics[tb] = inter;
					q.Remove( tb );
				}
			}

			// Each pass drains q into new blocks and then rebuilds q from them.
			for ( ; ; ) {
				List<TextBlock> lastTime = new List<TextBlock>( q );
				List<TextBlock> newBlocks = new List<TextBlock>();
				int count = 0;
				TextBlock blockCur = null;
				while ( q.Count > 0 ) {
					// A new block starts at the beginning and whenever a full sweep adopted
					// nothing, which leaves q.Count equal to count from the previous sweep.
					if ( blockCur == null || q.Count >= count ) {
						blockCur = new TextBlock( horizontalFirst );
						blockCur.BlockID = id++;
						newBlocks.Add( blockCur );
					}
					count = q.Count;
					LinkedListNode<TextBlock> e = q.First;
					while ( e != null ) {
						bool breakCurrentKid = false;
						// Adoption stops when the gap to the last kid, measured along the block's
						// direction, exceeds the mean kid size times ArbitraryMaxSeparation.
						if ( blockCur.Kids.Count > 0 ) {
							TextBlock lastKid = blockCur.Kids[blockCur.Kids.Count - 1];
							double meanKidSize = blockCur.MeanKidSize * TagUtils.ArbitraryMaxSeparation;

							//adjusted for column point...
							breakCurrentKid = XRectStruct.Separation( blockCur.IsColumn, lastKid.Rect, e.Value.Rect ) > meanKidSize;
						}
						// The previous pass's blocks are offered to Adopt only while column mixing
						// is allowed; e is advanced before removal so the walk survives the node
						// being removed.
						LinkedListNode<TextBlock> he = !breakCurrentKid && blockCur.Adopt( e.Value, allowColumnMixing ? lastTime : null ) ? e : null;
						e = e.Next;
						if ( he != null ) q.Remove( he );
					}
				}

				//try to make a single de-heirarchy unit, eg a split column that clearly belongs together
				//or a paragraph with several line blocks
				q = new LinkedList<TextBlock>(); 
				foreach ( TextBlock tb in newBlocks ) {
					// Only on the first pass, a block with several kids is dissolved back into its
					// kids unless some kid has more than one tab; those kids then re-enter q with
					// their parent cleared.
					if ( allowVerticalMix && tb.Kids != null && tb.Kids.Count > 1 ) {
						bool tabbed = false;
						foreach ( TextBlock sub in  tb.Kids ) {
							tabbed = tabbed || sub.TabCount > 1;
							if ( tabbed ) break;
						}
						if ( !tabbed ) {
							foreach ( TextBlock ch in tb.Kids ) ch.Parent = null;
							foreach ( TextBlock ch in tb.Kids )	q.AddLast( ch );
							continue;
						}
					}

					//try to avoid (but never remove) intermediary nodes - a lower recursion depth is better
					//glues image and text back together
					TextBlock son = tb;
					// A wrapper holding a single kid is replaced by that kid, detached from its
					// parent.
					if ( son.Kids != null && son.Kids.Count == 1 ) {
						son = tb.Kids[0];
						son.Parent = null;
					}

					q.AddLast( son );
				}

				stats.Add( q.Count );
				// Example stats 10, 6, 6, 6: the current 6 is not below any of the last three
				// entries, so the counts have stalled. The flag is then cleared and the following
				// test ends the loop in the same pass.
				if ( stats.Count > 3 ) {
					bool thriceStill = false;
					for ( int j = stats.Count - 3; j < stats.Count; j++ ) {
						thriceStill = q.Count >= stats[j];
						if ( !thriceStill ) break;
					}
					if ( thriceStill && allowColumnMixing ) allowColumnMixing = false;
					if ( thriceStill && !allowColumnMixing ) break;
				}

				horizontalFirst = !horizontalFirst; //alternate
				allowVerticalMix = false;
			}
			// The root's orientation follows the page rotation rather than the direction of the
			// last pass.
			TextBlock candidate = new TextBlock( new List<TextBlock>(q), equalOrientationOnMove );

			//reinsert the image pairs
			foreach( KeyValuePair<TextBlock, TextBlock> kvp in pics ) {
				// Each set-aside image goes first among the kids of the overlapped block's parent,
				// or of the root when that block has no parent.
				TextBlock orig = kvp.Value.Parent;
				if ( orig == null ) orig = candidate;
				//try to make sure this goes first
				orig.Kids.Insert( 0, kvp.Key );
			}

			// The default reading directions are flipped by rotation: 90 flips vertical, 180 flips
			// both and 270 flips horizontal. Example: with top-down, left-to-right defaults,
			// rotation 180 sorts bottom-up and right-to-left.
			bool toptobottom = TagUtils.ReadingDirectionTopDown;
			bool lefttoright = TagUtils.ReadingDirectionLeftRight;
			if ( rotation == 90 ) toptobottom = !toptobottom;
			if ( rotation == 180 ) { toptobottom = !toptobottom; lefttoright = !lefttoright; }
			if ( rotation == 270 ) lefttoright = !lefttoright;

			candidate.Sort( lefttoright, toptobottom );

			return candidate;
		}
		#endregion

		#region private void FindRepeatedContent ( find headers )---------------------------------

		/// <summary>
		/// Builds, per page, the text leaf blocks in top-to-bottom, left-to-right order. Images and
		/// annotations are excluded. Nothing is marked when there are fewer pages than the minimum
		/// repeat count.
		/// </summary>
		void FindRepeatedContent()
		{
			if ( pageBlocks.Count < TagUtils.ArbitraryRepeatedContentMinimumRepeatedPages ) return;
			List<List<TextBlock>> headers = new List<List<TextBlock>>();
			for ( int i = 0; i < pageBlocks.Count; i++ ) {
				List<TextBlock> blcks = new List<TextBlock>();
				pageBlocks[i].GetLeafNodes( null, blcks );
				TextBlock.SortTopToBottomLeftToRight( blcks, 1.0 );
				List<TextBlock> candidates = new List<TextBlock>();
				foreach ( TextBlock tb in blcks ) {
					// Leaves with no lines cannot be compared and are skipped.
					if ( tb.Para.Lines.Count == 0 ) continue;
					TextLine tl = tb.Para.Lines[0];
					if ( tl.PixMap == null && tl.Annotation == null ) {
						candidates.Add( tb );
					}
				}
				headers.Add( candidates );
			}
			// Headers are matched from the top of each list, then the same lists are reversed in
			// place so footers are matched from the bottom; this order of the two passes matters.
			if ( findHeaders ) {
				MarkRepeatedContent( headers, "p.header" );
			}
			if ( findFooters ) {
				foreach ( List<TextBlock> vs in  headers ) {
					vs.Reverse();
				}
				MarkRepeatedContent( headers, "p.footer" );
			}
		}
		#endregion
	

		#region private void DetectLists ( find lists)---------------------------------

		/// <summary>
		/// Groups consecutive leaf blocks of one page that share a non-None ListType. Example with
		/// a minimum of 2: Bullet, Bullet, None, Bullet keeps the first two items as a list and
		/// drops the lone last one.
		/// </summary>
		void DetectLists()
		{
			lists = new Dictionary<int,List<TextBlock>>();

			foreach ( TextBlock tb in  pageBlocks ) {
				List<TextBlock> blocks = new List<TextBlock>();
				tb.GetLeafNodes( null, blocks );
				List<TextBlock> newTb = new List<TextBlock>();
				lists[tb.PageID] = newTb;
				TagUtils.ListType curListType = TagUtils.ListType.None; 
				TextBlock curNode = new TextBlock( true );
				foreach ( TextBlock tbx in blocks ) {
					TagUtils.ListType lty = tbx.Para.ListType;
					// Any change of type closes the current run; None runs build empty nodes that
					// never reach the minimum.
					if ( lty != curListType ) {
						if ( curNode.Kids.Count >= TagUtils.ArbitraryMinimumListItems ) newTb.Add( curNode );
						curNode = new TextBlock( true );
					} 
					if ( lty != TagUtils.ListType.None ) curNode.Adopt( tbx );
					curListType = lty;
				}
				if ( curNode.Kids.Count >= TagUtils.ArbitraryMinimumListItems ) newTb.Add( curNode );

				foreach ( TextBlock tlist in newTb ) {
					// Every item in a list gets the median line spacing of the multi-line items,
					// and its paragraph is linked to its leaf block, which AnalyseStyles reads
					// through Block.
					List<double> vs = new List<double>( tlist.Kids.Count );
					foreach ( TextBlock txt in tlist.Kids ) if ( txt.Para.Lines.Count > 1 ) vs.Add( txt.Para.LineSpacing );
					vs.Sort();
					// The upper median is used: spacings 12, 14, 18, 20 give index 2 and so 18;
					// with no multi-line items it is 0.
					double midSpace = vs.Count > 0 ? vs[vs.Count / 2] : 0;
					foreach ( TextBlock txt in tlist.Kids ) {
						txt.Para.Block = txt;
						txt.Para.LineSpacing = midSpace;
					}
				}
			}
		}
		#endregion

		#region private void DetectTables ( find tabular data )---------------------------------

		void DetectTables()
		{
		}
		#endregion

		#region private void AnalyseStyles ( structure analysis )---------------------------------

		/// <summary>
		/// Single-line paragraphs have no measured spacing, so they take the most frequent spacing
		/// of their own style. Styles are then grouped as list, table, long-run or body, and
		/// numbered in order of character coverage.
		/// </summary>
		void AnalyseStyles()
		{
			styleClasses = new Dictionary<string,string>();
			paragraphStyles = new List<string>( orderedParagraphs.Count );

			//font analysis

			//find the most frequent line spacing for each style
			Dictionary<string,Dictionary<int,int>> lsp = new Dictionary<string,Dictionary<int,int>>();
			for ( int i = 0; i < orderedParagraphs.Count; i++ ) {
				TextParagraph tl = orderedParagraphs[i];
				string tls = tl.GetLineCSS();
				paragraphStyles.Add( tls );
				if ( tl.Lines.Count > 1 ) {
					Dictionary<int,int> lstLsp = null;
					lsp.TryGetValue( tls, out lstLsp );
					if ( lstLsp == null ) {
						lstLsp = new Dictionary<int,int>();
						lsp[tls] = lstLsp;
					}
					// Spacing is rounded to whole units for counting. Example: 12.4, 12.6, 12.2
					// count as 12 twice and 13 once, so 12 wins.
					int lspi = (int) Math.Round( tl.LineSpacing );
					int lspv = 0;
					lstLsp.TryGetValue( lspi, out lspv );
					lstLsp[lspi] = lspv + 1;
				}
			}

			Dictionary<string,int> mostFreqLSP = new Dictionary<string,int>();
			foreach ( var bl in lsp ) {
				// Starts below any real count; the strict comparison keeps the earlier key on a
				// tie in enumeration order.
				int bestLSPc = Int16.MinValue;
				int bestLSP = 0;
				foreach ( var dp in bl.Value ) {
					if ( dp.Value > bestLSPc ) {
						bestLSPc = dp.Value;
						bestLSP = dp.Key;
					}
				}
				mostFreqLSP[bl.Key] = bestLSP;
			}

			//for all the paras with no LSP, apply the most frequent for itstyle
			for ( int i = 0; i < orderedParagraphs.Count; i++ ) {
				TextParagraph tl = orderedParagraphs[i];
				// Zero means the style had no multi-line paragraph, or its spacing rounded to 0,
				// and then the paragraph keeps its own value.
				if ( tl.Lines.Count <= 1 ) {
					string to = paragraphStyles[i];
					int lspv = 0;
					mostFreqLSP.TryGetValue( to, out lspv );
					if ( lspv != 0 ) {
						tl.LineSpacing = lspv;
					}
				}
			}

			Dictionary<string,int> styleDoc = new Dictionary<string,int>();
			paragraphTexts = new List<string>( orderedParagraphs.Count );
			nonBodyStyles = new HashSet<string>();

			HashSet<string> listCss = new HashSet<string>();
			HashSet<string> tableCss = new HashSet<string>();
			HashSet<string> headerCss = new HashSet<string>();

			string lastStyle = null;
			int lineCnt = 0;

			//gather used styles and their document (width) coverage
			for ( int i = 0; i < orderedParagraphs.Count; i++ ) {
				TextParagraph tl = orderedParagraphs[i];
				string tls = paragraphStyles[i];
				paragraphTexts.Add( tl.Text );
				// Character count per style is the coverage used to rank styles.
				int cvc = 0;
				styleDoc.TryGetValue( tls, out cvc );
				styleDoc[tls] = cvc + tl.Characters;

				// Paragraphs with neither a list nor a table block are counted in runs of
				// consecutive same-style paragraphs.
				TextBlock block = tl.Block;
				if ( block != null && block.ListType != TagUtils.ListType.None ) {
					listCss.Add( tls );
				} else if ( block != null && block.TableColumns != null ) {
					tableCss.Add( tls );
				} else {
					if ( tls != lastStyle ) {
						lineCnt = 0;
					}
					lineCnt += tl.Lines.Count;
					// Example: with a limit of 3, two same-style paragraphs of 2 lines each reach
					// 4 lines, and the style joins headerCss.
					if ( lineCnt > TagUtils.ArbitraryMaxLinesInHeader ) {
						headerCss.Add( tls );
					}
					lastStyle = tls;
				}
			}

			// These styles are passed to AnalyseHeaderLevels as null CSS.
			nonBodyStyles.UnionWith( listCss );
			nonBodyStyles.UnionWith( tableCss );
			nonBodyStyles.UnionWith( headerCss );

			HashSet<string> bodyCss = new HashSet<string>( styleDoc.Keys );
			bodyCss.ExceptWith( nonBodyStyles );

			//rank by coverage
			List<KeyValuePair<string,int>> sorted = new List<KeyValuePair<string,int>>( styleDoc.Count );
			foreach ( var kvp in styleDoc ) sorted.Add( kvp );
			sorted.Sort( (a,b) => a.Value.CompareTo( b.Value ) );
			sorted.Reverse();
			int listStyle = 1;
			int tableStyle = 1;
			int headerStyle = 1;
			int bodyStyle = 1;

			//allocate classifications
			foreach ( var kvp in sorted ) {
				// A style in more than one set takes the first match in the order list, table,
				// then header.
				if ( listCss.Contains( kvp.Key ) ) {
					styleClasses[kvp.Key] = "bl" + listStyle++;
				} else if ( tableCss.Contains( kvp.Key ) ) {
					styleClasses[kvp.Key] = "bt" + tableStyle++;
				} else if ( headerCss.Contains( kvp.Key ) ) {
					styleClasses[kvp.Key] = "bh" + headerStyle++;
				} else {
					styleClasses[kvp.Key] = "bb" + bodyStyle++;
				}
			}
		}
		#endregion

		HashSet<string> nonBodyStyles;
		int[] headerLevels;

		#region private void AnalyseHeaderLevels ( header sizing )---------------------------------
		private sealed partial class ST
		{
			/// <summary>
			/// Tree node used by AnalyseHeaderLevels, with a style name, font size, paragraph
			/// index, count, parent link and child nodes.
			/// </summary>
			public string name;
			public double fontSize;
			public int index;
			public int count;
			public ST parent;
			public List<ST> kids = new List<ST>();
		}

		/// <summary>
		/// Walks the paragraphs in reading order, letting ST.process return the node that becomes
		/// current. It then finishes the tree and fills headerLevels, one entry per paragraph,
		/// capped by ArbitraryMaxHeaderLevel.
		/// </summary>
		void AnalyseHeaderLevels()
		{
			Dictionary<string,List<ST>> sections = new Dictionary<string,List<ST>>();
			// The root has the largest possible font size, above any paragraph's size.
			ST root = ST.Create( "", double.MaxValue, null );
			root.index = 0;
			ST cur = root;
			for ( int i = 0; i < paragraphStyles.Count; i++ ) {
				TextParagraph tl = orderedParagraphs[i];
				// Tagged paragraphs, such as marked headers and footers, together with images and
				// annotations, are left out of the tree, and their text entry is cleared.
				if ( tl.CustomTag != null || tl.PixMap != null || tl.Annotation != null ) {
					paragraphTexts[i] = null;
					continue;
				}
				string css = paragraphStyles[i];
				// Styles outside body text are passed as null, and the rest as their class name.
				if ( nonBodyStyles.Contains( css ) ) css = null;
				else css = styleClasses[paragraphStyles[i]];
				cur = cur.process( css, i, tl.FontSize, sections );
			}
			root.process();
			headerLevels = new int[paragraphStyles.Count];
			root.process( headerLevels, 0, TagUtils.ArbitraryMaxHeaderLevel );
		}

		#endregion

		#region public string GetHtml ---------------------------------------------------
		/// <summary>
		/// Returns empty until AnalyseContent has run. Writes one CSS rule per style class, then
		/// one blg element per page holding its paragraphs, list tags and buffered overlay boxes.
		/// The current page and TopDown are restored in finally, even on failure.
		/// </summary>
		public string GetHtml()
		{
			if ( textParagraphs == null || pageBlocks == null ) return string.Empty;
			StringBuilder sb = new StringBuilder( "<html><head>\r\n" );
			sb.AppendLine();
			sb.AppendLine( "<meta content=\"text/html; charset=UTF-8\" http-equiv=\"content-type\" />" );
			sb.AppendLine( "<style type=\"text/css\"><!--" );
			foreach ( KeyValuePair<string,string> kvp in styleClasses ) {
				sb.Append( "p." );
				sb.Append( kvp.Value );
				sb.Append( " { ");
				sb.Append( kvp.Key );
				sb.AppendLine( " }" );
			}
			int page = pageContents.Doc.Page;
			bool topdown = pageContents.Doc.TopDown;
			try {
				pageContents.Doc.PageNumber = 1;
				// Page 1's crop box sets the default blg size and the height used to flip
				// paragraph box tops.
				int semPW = (int) pageContents.Doc.CropBox.Width;
				int semPH = (int) pageContents.Doc.CropBox.Height;
				sb.AppendLine( string.Format( "blg {{ position: absolute; left: 0; top: 0; width: {0}; height: {1}; }}", semPW, semPH ) );
				sb.AppendLine( "</style>" );
				sb.AppendLine( "</head>" );
				sb.AppendLine( "<body>" );

				int pg = 0;
				HashSet<int> used = new HashSet<int>();
				TagUtils.ListType curList = TagUtils.ListType.None;
				StringBuilder box = new StringBuilder();

				List<TextParagraph> paragraphs = textParagraphs;
				TextBlock base2 = new TextBlock( pageBlocks, true );
				// Paragraphs are re-flattened from pageBlocks, so the output follows layout order.
				paragraphs = base2.GetTextParagraphs( new List<TextParagraph>() );

				foreach( TextParagraph tl in paragraphs) {
					// On a page change, tables and buffered overlays of the previous page are
					// written and its blg is closed before the new one opens; pg = 0 marks that no
					// page is open.
					if ( pg != tl.PageID ) {
						if ( tables != null ) AppendTables( sb, pg );
						if ( pg != 0 ) {
							sb.Append( box );
							box.Clear();
						}
						if ( pg != 0 ) sb.AppendLine( "</blg>" );
						pg = tl.PageID;
						pageContents.Doc.Page = tl.PageID;
						// Pages whose whole-point crop size matches page 1 use the shared style;
						// others get an inline size.
						if ( (int)pageContents.Doc.CropBox.Width == semPW && (int)pageContents.Doc.CropBox.Height == semPH ) {
							sb.AppendLine( string.Format( "<blg TITLE=\"Page\">" ) );
						} else {
							//needs to have a d different size CSS class created
							sb.AppendLine( string.Format( "<blg style=\"width: {0}; height: {1};\">", (int)pageContents.Doc.CropBox.Width, (int)pageContents.Doc.CropBox.Height ) );
						}
						// Layout outlines of the page's blocks are buffered in box and written
						// when the page closes.
						foreach ( TextBlock tb in pageBlocks ) {
							if ( tb.PageID == pg ) {
								TagUtils.MakeHtmlOutlines( box, tb, semPH, 0, tb.Depth );
							}
						}
					}
					// The first paragraph whose first line was split from a tabbed line gets one
					// clickable box around all its fragments; used stops that line from being
					// boxed twice.
					List<TextLine> rawLines = null;
					XRect takeRect = null;
					if ( tl.Lines.Count > 0 ) {
						int first = tl.Lines[0].LineNumber;
						if ( splitLines.TryGetValue( first, out rawLines ) && !used.Contains( first ) ) {
							takeRect = new XRect();
							foreach ( TextLine rl in rawLines ) takeRect.Union( rl.Rect );
							used.Add( first );
						}
					}
					// A list change closes the old list tag and opens a new one unless the new
					// type is None.
					if ( curList != tl.ListType ) {
						sb.AppendLine( TagUtils.GetListTag( curList, false ) );
						curList = tl.ListType;
						if ( curList != TagUtils.ListType.None ) {
							sb.AppendLine( TagUtils.GetListTag( curList, true ) );
						}
					}
					// This box's top is flipped with the current page's crop height.
					if ( takeRect != null ) {
						box.AppendLine( string.Format( "<bpr style=\"cursor: pointer; position: absolute; left: {0}; top: {1}; width: {2}; height: {3}\" onclick=\"return click(this);\" onmouseenter=\"toggle(true,this);\" onmouseleave=\"toggle(false,this);\"></bpr>", (int) takeRect.Left, (int) (pageContents.Doc.CropBox.Height - takeRect.Top), (int) takeRect.Width, (int) takeRect.Height ) );
					}

					// The paragraph box's top is flipped with page 1's height, semPH.
					XRect br = tl.Rect;
					box.AppendLine( string.Format( "<pbl style=\"position: absolute; left: {0}; top: {1}; width: {2}; height: {3}\" onclick=\"return click(this);\" onmouseenter=\"toggle(true,this);\" onmouseleave=\"toggle(false,this);\" data-trace=\"{4}\"></pbl>", (int) br.Left, (int) (semPH - br.Top), (int) br.Width, (int) br.Height, tl.ParaID ) );

					// The class comes from styleClasses by the paragraph's line CSS, and the
					// inline style adds the paragraph CSS, box position and alignment.
					sb.Append( curList == TagUtils.ListType.None ? "<p" : "<li" );
					sb.Append( string.Format( " class='{0}'", styleClasses[tl.GetLineCSS()] ) );
					sb.Append( " style='" );
					sb.Append( tl.GetParaCSS() );
					TagUtils.CssMakeTextBoxStyle2( sb, br, pageContents.Doc.CropBox.Height, tl.Rotation );
					TagUtils.CssMakeTextAlignStyle( sb, tl.GetTextAlign( true ), false );
					sb.Append( '\'' );
					sb.AppendLine( ">" );
					// Each line is HTML-encoded with its list prefix written before the rest of
					// its text, and ends with a line break.
					foreach ( TextLine cl in tl.Lines ) {
						string lip = cl.ListItemPrefix == null ? string.Empty : cl.ListItemPrefix;
						string rest = cl.ListItemPrefix == null ? cl.Text : cl.Text.Substring( cl.ListItemPrefix.Length );
						// A span is added only when the line's italic, oblique, weight or colour
						// differs from the paragraph's, and it carries only the properties that
						// differ.
						bool fn = cl.FontItalic != tl.FontItalic || cl.FontOblique != tl.FontOblique || cl.FontWeight != tl.FontWeight || cl.FontColor != tl.FontColor;
						if ( fn ) {
							sb.Append( "<span" );
							if ( cl.FontItalic != tl.FontItalic || cl.FontOblique != tl.FontOblique ) {
								TagUtils.CssMakeFontStyleStyle( sb, cl.FontItalic, cl.FontOblique, true );
							}
							if ( cl.FontWeight != tl.FontWeight ) {
								TagUtils.CssMakeFontWeightStyle( sb, cl.FontWeight, true );
							}
							if ( cl.FontColor != tl.FontColor ) {
								TagUtils.CssMakeColorStyle( sb, cl.FontColor, true );
							}
							sb.Append( ">" );
						}
						sb.Append( HttpUtils.HtmlEncode( lip, false ) );
						sb.Append( HttpUtils.HtmlEncode( rest, false ) );
						if ( fn ) {
							sb.Append( "</span>" );
						}
						sb.AppendLine( "<br />" );
					}
					sb.AppendLine( curList == TagUtils.ListType.None ? "</p>" : "</li>" );
				}

				// An open list is closed and the last page is flushed, because the page-change
				// branch only runs when a new page starts.
				if ( curList != TagUtils.ListType.None ) {
					sb.AppendLine( TagUtils.GetListTag( curList, false ) );
				}

				if ( pg != 0 ) {
					if ( tables != null ) AppendTables( sb, pg );
					sb.Append( box );
					box.Clear();
				}
				if ( pg != 0 ) sb.AppendLine( "</blg>" );
				sb.AppendLine( "</body>" );
				sb.AppendLine( "</html>" );
				return sb.ToString();
			} finally {
				pageContents.Doc.Page = page;
				pageContents.Doc.TopDown = topdown;
			}

		}

		/// <summary>
		/// Writes every table recorded for page pg. Each entry is preceded by "&lt;!--" and
		/// followed by "&lt;/div&gt;".
		/// </summary>
		void AppendTables(StringBuilder sb, int pg)
		{
			List<TextBlock> t;
			tables.TryGetValue( pg, out t );
			if ( t != null ) {
				for ( int i = 0; i < t.Count; i++ ) {
					TextBlock tx = t[i];
					sb.AppendLine( "<!--" );
					// A table with columns gets one header row of column boxes, then one cell per
					// kid: the first TableHeaderRows kids are th and the rest td.
					if ( tx.TableColumns != null ) {
						string id = "ol";
						sb.AppendLine( string.Format( "<table div=\"1\" id=\"{4}\" style=\"position: absolute; left: {0}; top: {1}; width: {2}; height: {3}\" onmouseenter=\"toggle(true,this);\" onmouseleave=\"toggle(false,this);\" onclick=\"click( this );\">", (int) tx.Rect.Left, (int) (pageContents.Doc.CropBox.Height - tx.Rect.Top), (int) tx.Rect.Width, (int) tx.Rect.Height, id ) );
						sb.AppendLine( "<tr>" );
						foreach ( XRectStruct r in tx.TableColumns ) {
							sb.AppendLine( string.Format( "<{0} style=\"position: absolute; left: {1}; top: {2}; width: {3}; height: {4}\" onmouseenter=\"toggle(true,this);\" onmouseleave=\"toggle(false,this);\" onclick=\"click( this );\"></{0}>", "td", (int) r.Left, (int) (pageContents.Doc.CropBox.Height - r.Top), (int) r.Width, (int) r.Height, id ) );
						}
						sb.AppendLine( "</tr>" );
						for ( int j = 0; j < tx.Kids.Count; j++ ) {
							TextBlock cel = tx.Kids[j];
							// Example: page 3, table 0, element 2 gives "Table: 3, Table#: 0,
							// TableElement#: 2, ID: " followed by the cell text.
							string txt = "Table: " + pg.ToString() + ", Table#: " + i.ToString() + ", TableElement#: " + j.ToString() + ", ID: " + cel.Text;
							sb.AppendLine( string.Format( "<script type=\"text/javascript\">ol.push( '{0}' );</script>", HttpUtils.HtmlEncode( txt, false ) ) );
							string tag = j < tx.TableHeaderRows ? "th" : "td";
							sb.AppendLine( string.Format( "<{0} style=\"position: absolute; left: {1}; top: {2}; width: {3}; height: {4}\" onmouseenter=\"toggle(true,this);\" onmouseleave=\"toggle(false,this);\" onclick=\"click( this );\"></{0}>", tag, (int) cel.Rect.Left, (int) (pageContents.Doc.CropBox.Height - cel.Rect.Top), (int) cel.Rect.Width, (int) cel.Rect.Height, id ) );
						}
					} else {
						// An entry with no columns is written as an image placeholder and an
						// outlined cover box.
						sb.AppendLine( "<img src=\"image.png\" />" );
						sb.AppendLine( string.Format( "<div class=\"{0}\" div=\"2\" style=\"outline: blue 1px solid; position: absolute; left: {1}; top: {2}; width: {3}; height: {4}\" onmouseenter=\"toggle(true,this);\" onmouseleave=\"toggle(false,this);\" onclick=\"alert( 'Image '+this.parentNode.tagName );\">", "semanticimagecover", (int) tx.Rect.Left, (int) (pageContents.Doc.CropBox.Height - tx.Rect.Top), (int) tx.Rect.Width, (int) tx.Rect.Height ) );
					}
					sb.AppendLine( "</div>" );
				}
			}
		}
		#endregion

		#region public string GetText ---------------------------------------------------
		/// <summary>
		/// Returns empty until analysis has run; otherwise each page block's text follows a
		/// "-------- Block n" heading numbered from 1.
		/// </summary>
		public string GetText()
		{
			if ( textParagraphs == null ) return string.Empty;

			int page = pageContents.Doc.Page;
			bool topdown = pageContents.Doc.TopDown;
			try {
				StringBuilder sb = new StringBuilder();
				int bl = 1;
				foreach ( TextBlock tb in pageBlocks ) {
					sb.AppendLine( string.Format( "-------- Block {0}", bl++ ) );
					sb.AppendLine();
					tb.GetText( sb );
					sb.AppendLine();
					sb.AppendLine();
				}
				return sb.ToString();
			} finally {
				pageContents.Doc.Page = page;
				pageContents.Doc.TopDown = topdown;
			}

		}
		#endregion

		#region private void MarkRepeatedContent ( header & footer block )---------------------------------

		/// <summary>
		/// For each page gap from 1 to the maximum and each start page, counts how many leading
		/// items match across minimumRepeatedPages pages spaced that gap apart. Each page keeps the
		/// longest match of any window that includes it. The first best[i] items of page i are then
		/// tagged with ctag and linked back to their paragraphs.
		/// </summary>
		private void MarkRepeatedContent( List<List<TextBlock>> headerData, string ctag )
		{
			int page;
			int[] best = new int[pageBlocks.Count];
			int minimumRepeatedPages = TagUtils.ArbitraryRepeatedContentMinimumRepeatedPages;
			for ( int pageSep = 1; pageSep <= TagUtils.ArbitraryRepeatedContentMaxPageSeparation; pageSep++ ) {
				for ( page = 0; page < pageBlocks.Count; page++ ) {
					int item = 0;
					for ( ; ; ) {
						bool match = true;
						// Each later page in the window is compared with the start page's item; a
						// window running past the last page matches nothing, so item stays 0.
						for ( int row = 0; row < minimumRepeatedPages; row++ ) {
							int prow = page + row * pageSep;
							match = prow < headerData.Count;
							if ( !match ) break;
							match = headerData[prow].Count > item;
							if ( !match ) break;
							match = row == 0 || Integrable( headerData[page][item], headerData[prow][item], pageBlocks.Count );
							if ( !match ) break;
						}
						if ( !match ) break;
						item++;
					}
					// Example with a minimum of 3 and gap 1: pages 0 to 2 start with "Report" and
					// then "1", "2", "3", so items 0 and 1 match, and each of those pages gets
					// best = 2.
					for ( int j = 0; j < minimumRepeatedPages; j++ ) {
						int prow = page + j * pageSep;
						if ( prow >= best.Length ) continue;
						if ( best[prow] < item ) best[prow] = item;
					}
				}
			}
			for ( int i = 0; i < pageBlocks.Count; i++ ) {
				int size = best[i];
				if ( size > 0 ) {
					List<TextBlock> hdr = headerData[i];
					for ( int j = 0; j < size; j++ ) {
						TextBlock tbh = hdr[j];
						tbh.CustomTag = ctag;
						tbh.Para.Block = tbh;
					}
				}
			}
		}

		/// <summary>
		/// Two blocks match when their text is equal, or when both parse as integers from 1 to max,
		/// the page count, so page numbers count as repeated content. Example with max 10: "4" and
		/// "7" match, but "0", "12" and "Page 4" do not.
		/// </summary>
		bool Integrable( TextBlock h1, TextBlock h2, int max )
		{
			if ( h1.Text == h2.Text ) return true;
			int i1 = 0;
			int i2 = 0;
			if ( !Int32.TryParse( h1.Text, out i1 ) ) return false;
			if ( i1 < 1 || i1 > max ) return false;
			if ( !Int32.TryParse( h2.Text, out i2 ) ) return false;
			if ( i2 < 1 || i2 > max ) return false;
			return true;
		}
		#endregion
	}
	#endregion
}
