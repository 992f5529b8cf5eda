/*
 * Rebuilds a reading structure from a document's page content. AnalyseContent pulls tab-separated
 * text into lines and groups the lines into paragraphs. It then adds one paragraph per image
 * rendition that has alt text, orders the paragraphs by page and names their CSS styles by
 * character weight. Finally it nests each page's paragraphs into a block tree sorted by reading
 * direction. GetHtml and GetText render those results and return an empty string until
 * AnalyseContent has run, either directly or through TextBlocks. The text and image operations are
 * built lazily from the current PageContents and are dropped when it is replaced.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf9.Operations
{
  [System.ComponentModel.Category("Component")]
  [System.ComponentModel.Description("Operation to analyse the semantic structure of a document.")]
  sealed internal class SemanticAnalysisOperation
  {
    #region Initializers

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    PageContents mPageContent;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    TextOperation mTextOp;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    ImageOperation mImageOp;
    
    /// <summary>
    /// Every non-blank tab-separated text piece as a TextLine, added in extraction order so line
    /// numbers ascend; GetHtml relies on that order to stop its line scan early.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    List<TextLine> mLines;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    List<TextParagraph> mParagraphs;

    /// <summary>
    /// Number of paragraphs on each page, in page order after sorting; the block pass uses it to
    /// cut mParagraphs into per-page ranges.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    List<int> mPageCounts;
    /// <summary>
    /// Maps a paragraph's CSS text to the short class name ("p1", "h1", ...) that GetHtml writes
    /// into the stylesheet and the frame ids.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Dictionary<string, string> mCSSToIDMap;

    /// <summary>
    /// One root block per page that has paragraphs; null until AnalyseContent runs.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    List<TextBlock> mBlocks;

    /// <summary>
    /// Passed to TextParagraph.Adopt when growing paragraphs and to TextParagraph.TryKidnap when
    /// rebalancing neighbouring paragraphs.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    double mTouchTolerance = 0.15;

    [System.ComponentModel.Category("Settings")]
    [System.ComponentModel.Description("Default constructor.")]
    public SemanticAnalysisOperation(Doc doc)
    {
      // Nothing is analysed here; results appear only after AnalyseContent or TextBlocks is used.
      mPageContent = new PageContents(doc);
    }

    public PageContents PageContents
    {
      get { return mPageContent; }
      set
      {
        // Replacing the content drops the cached text and image operations so the next access
        // rebuilds them against the new content; assigning the same instance keeps them.
        if (mPageContent != value)
        {
          mPageContent = value;
          mTextOp = null;
          mImageOp = null;
        }
      }
    }

    public TextOperation TextOperation
    {
      get
      {
        // Created on first use and bound to whatever content is current at that moment.
        if (mTextOp == null)
        {
          mTextOp = new TextOperation(mPageContent.Doc);
          mTextOp.PageContents = mPageContent;
        }

        return mTextOp;
      }
    }

    public ImageOperation ImageOperation
    {
      get
      {
        if (mImageOp == null)
        {
          mImageOp = new ImageOperation(mPageContent.Doc);
          mImageOp.PageContents = mPageContent;
        }

        return mImageOp;
      }
    }

    public List<TextBlock> TextBlocks
    {
      get
      {
        // The first read runs the whole analysis; later reads return the cached list.
        if (mBlocks == null)
          AnalyseContent();
        return mBlocks;
      }
    }

    public void AnalyseContent()
    {
      // One dictionary is shared by every TextLine built in this pass.
      Dictionary<string, XFont[]> mFonts = new Dictionary<string, XFont[]>();
      mLines = new List<TextLine>();

      int index = 0;
      TextOperation op = TextOperation;
      op.Hyphenation = false;
      op.TabChar = '\t';
      // Empty entries are removed, so consecutive line breaks yield no line and ii numbers only
      // non-empty lines.
      string[] lines = op.GetText().Split(new char[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
      for (int ii = 0; ii < lines.Length; ii++)
      {
        string[] words = lines[ii].Split(new char[] { '\t' });

        // starts and ends count the leading and trailing characters that are whitespace or have
        // code 65533. tubes ends as the number of pieces with anything left. For example, the
        // pieces "  A", "B " and "   " give starts 2,0,3, ends 0,1,0 and tubes 2.
        int[] starts = new int[words.Length];
        int[] ends = new int[words.Length];
        int tubes = words.Length;
        for (int i = 0; i < words.Length; i++)
        {
          string word = words[i];
          int start = 0, end = 0;
          for (int j = 0; j < word.Length; j++)
          {
            if (!Char.IsWhiteSpace(word[j]) && word[j] != 65533) break;
            start++;
          }
          // Stops at start so a blank piece's characters are not counted twice; a fully blank
          // piece ends with start equal to its length and end 0.
          for (int j = word.Length - 1; j >= start; j--)
          {
            if (!Char.IsWhiteSpace(word[j]) && word[j] != 65533) break;
            end++;
          }

          starts[i] = start;
          ends[i] = end;

          if (start + end >= word.Length)
            tubes--;
        }

        // leftInd counts only non-blank pieces, so each TextLine gets its position among the kept
        // pieces rather than among all tab fields.
        int leftInd = 0;
        for (int i = 0; i < words.Length; i++)
        {
          string word = words[i];

          int start = starts[i];
          int end = ends[i];
          string xword = start + end >= word.Length ? null : word.Substring(start, word.Length - end - start);
          // index is the offset into the extracted text, and the line receives index + start, the
          // offset of the trimmed text. For example, the line "  A\tB " at offset 0 gives "A" at 2
          // and "B" at 4, and the next line starts at 8.
          TextLine line = xword == null ? null : new TextLine(mFonts, op, ii, leftInd, tubes, xword, index + start);
          if (line != null)
            leftInd++; // use left index of originally non-null strings for this index
          index += word.Length;
          if (i != words.Length - 1)
            index += 1; // account for missing \t
          if (line != null)
            mLines.Add(line);
        }

        index += 2; // account for missing \r\n
      }

      mParagraphs = new List<TextParagraph>();
      TextParagraph curPara = null;
      foreach (TextLine line in mLines)
      {
        // A line joins the current paragraph when Adopt accepts it; otherwise it opens a new
        // paragraph whose ParaID is its position in mParagraphs at creation.
        if (curPara == null || !curPara.Adopt(line, mTouchTolerance))
        {
          curPara = new TextParagraph(line);
          curPara.ParaID = mParagraphs.Count;
          mParagraphs.Add(curPara);
        }
      }

      // Image pseudo-lines are numbered after the last text line so their line numbers stay apart
      // from text line numbers.
      int imageIndex = lines.Length;
      ImageOperation imageOp = ImageOperation;
      imageOp.IncludeAll = false;
   
      foreach (ImageProperties image in imageOp.GetImageProperties())
      {
        // Only images whose pixmap carries a non-empty "Alt" entry contribute, and that text
        // becomes the paragraph content.
        string txt = Atoms.Atom.GetText(image.PixMap.Resolve(Atoms.Atom.GetItem(image.PixMap.Atom, "Alt")));
        if (txt == null || txt.Length == 0)
          continue;
          
        foreach (ImageRendition rendition in image.Renditions)
        {
          // Mapping the unit square's corners through the rendition matrix gives the image's
          // placement rectangle on the page.
          XPoint[] points = new XPoint[] { new XPoint(0.0, 0.0), new XPoint(1.0, 1.0) };
          rendition.Matrix.TransformPoints(points);
          XRect rect = XRect.FromPoints(points);
          // Each rendition becomes its own single-line paragraph, so an image drawn twice yields
          // two paragraphs with the same alt text.
          TextParagraph curImage = new TextParagraph(new TextLine(imageIndex++, rendition.PageID, rendition.StreamID, rendition.StreamOffset, image.PixMap, rect, txt));
          curImage.ParaID = mParagraphs.Count;
          mParagraphs.Add(curImage);
        }
      }

      // Paragraph sorting
      WebAlvetor.ABCpdf9.Objects.Page[] pages = PageContents.Doc.ObjectSoup.Catalog.Pages.GetPageArrayAll();
      // Maps each page object ID to its 1-based page number, so the sort groups paragraphs by page
      // order rather than by object ID.
      SortedDictionary<int, int> pageNumbers = new SortedDictionary<int, int>();
      for (int pageIndex = 0; pageIndex < pages.Length; pageIndex++)
        pageNumbers[pages[pageIndex].ID] = pageIndex + 1;
      mParagraphs.Sort((x, y) => pageNumbers[x.PageID].CompareTo(pageNumbers[y.PageID]));
      mPageCounts = new List<int>();
      // curPageID 0 means no page has been seen yet. Runs are counted in order, so paragraphs on
      // pages A, A, B give mPageCounts 2, 1, and no paragraphs give an empty list.
      int curPageID = 0;
      int curCount = 0;
      foreach (TextParagraph para in mParagraphs)
      {
        if (curPageID == 0)
          curPageID = para.PageID;
        if (para.PageID == curPageID)
          curCount++;
        else
        {
          mPageCounts.Add(curCount);
          curPageID = para.PageID;
          curCount = 1;
        }
      }
      if (curCount > 0)
        mPageCounts.Add(curCount);

      // Index i is marked done once TryKidnap between it and its predecessor fails. A success
      // leaves i pending and, for i above 1, reopens i-1 so the earlier pair is retried on the
      // next pass. At i equal to 1 a success marks it done, and index 0 starts done because it has
      // no predecessor.
      HashSet<int> done = new HashSet<int>();
      done.Add(0);
      while (done.Count < mParagraphs.Count)
      {
        for (int i = 1; i < mParagraphs.Count; i++)
        {
          if (!done.Contains(i))
          {
            if (TextParagraph.TryKidnap(mParagraphs[i - 1], mParagraphs[i], mTouchTolerance) && i > 1)
              done.Remove(i - 1);
            else
              done.Add(i);
          }
        }
      }

      // Headline detection
      mCSSToIDMap = new Dictionary<string, string>();
      // heavyweights sums the character counts for each CSS text. idsToChange collects the CSS
      // texts used by any paragraph with more lines than TagUtils.ArbitraryMaxLinesInHeader.
      Dictionary<string, int> heavyweights = new Dictionary<string, int>();
      HashSet<string> idsToChange = new HashSet<string>();
      foreach (TextParagraph para in mParagraphs)
      {
        int count = 0;
        string css = para.GetTextCSS();
        heavyweights.TryGetValue(css, out count);
        heavyweights[css] = count + para.Characters;
        if (para.Lines.Count > TagUtils.ArbitraryMaxLinesInHeader)
          idsToChange.Add(css);
      }
      List<KeyValuePair<string, int>> list = new List<KeyValuePair<string, int>>(heavyweights.Count);
      foreach (var kv in heavyweights) list.Add(kv);
      // Styles are numbered by descending total characters, with separate counters for "h" and
      // "p". For example, CSS X with 500 characters and CSS Y with 40, whose paragraph exceeds the
      // line limit, give X "p1" and Y "h1".
      list.Sort((x, y) => -x.Value.CompareTo(y.Value));
      int pctr = 1, hctr = 1;
      foreach (var kv in list)
      {
        if (idsToChange.Contains(kv.Key))
        {
          mCSSToIDMap[kv.Key] = "h" + hctr.ToString();
          hctr++;
        }
        else
        {
          mCSSToIDMap[kv.Key] = "p" + pctr.ToString();
          pctr++;
        }
      }

      // creating blocks
      mBlocks = new List<TextBlock>();
      // index is reused and reset to mark where each page's run of paragraphs starts in
      // mParagraphs.
      index = 0;
      foreach (int count in mPageCounts)
      {
        List<TextBlock> redBlocks = new List<TextBlock>();
        List<TextBlock> subBlocks = TextBlock.FromParas(mParagraphs, index, count);
        WebAlvetor.ABCpdf9.Objects.Page page = subBlocks.Count > 0 ? this.PageContents.Doc.ObjectSoup[subBlocks[0].PageID] as WebAlvetor.ABCpdf9.Objects.Page : null;
        // Pages at 0 or 180 degrees start grouping with vert false and others with vert true; a
        // missing page counts as unrotated.
        int pageRotate = page != null ? page.Rotation : 0;
        bool pageSkew = pageRotate == 0 || pageRotate == 180;
        bool vert = !pageSkew;
        bool weak = true;
        bool strong = true;
        // Each pass groups subBlocks into redBlocks and then flips vert. The first pass that fails
        // to reduce the block count turns strong off for later passes. Once strong is off, the
        // next pass that fails to reduce the count ends the loop.
        for (int blockCount = 0; ; blockCount++)
        {
          // Snapshot of this pass's input, handed to Adopt only while strong is on.
          List<TextBlock> copyBlocks = new List<TextBlock>(subBlocks);
          int adopted = 0, oldAdopted = 0;
          int pos = 0;
          TextBlock cur = new TextBlock(vert);
          redBlocks.Add(cur);
          while (true)
          {
            // Finds the first unparented block that the current block adopts, and moves pos past a
            // leading run of already parented blocks so later scans skip them.
            bool seen = false;
            int len = subBlocks.Count;
            for (int i = pos; i < len; i++)
            {
              TextBlock sub = subBlocks[i];
              if (sub.Parent != null)
              {
                if (!seen)
                  pos = i + 1;
                continue;
              }

              seen = true;
              if (cur.Adopt(sub, (strong ? copyBlocks : null)))
              {
                adopted++;
                break;
              }
            }

            // The pass ends once every block is placed; an empty page list ends it at once.
            if (subBlocks.Count == adopted)
              break;

            // A full scan with no new adoption closes the current block and opens another for the
            // blocks still left.
            if (adopted == oldAdopted)
            {
              cur = new TextBlock(vert);
              redBlocks.Add(cur);
            }
            oldAdopted = adopted;
          }

          if (redBlocks.Count >= subBlocks.Count)
          {
            if (!strong) break;
            strong = false;
          }

          subBlocks = new List<TextBlock>();
          foreach (TextBlock block in redBlocks)
          {
            // Only on the first pass is a block with several kids dissolved when none of its kids
            // has a TabCount above 1; its kids are unparented and go to the next pass separately.
            if (weak)
            {
              if ((block.Kids != null) && (block.Kids.Count > 1))
              {
                bool gotPrefix = false;
                foreach (TextBlock kid in block.Kids) { gotPrefix |= (kid.TabCount > 1); if (gotPrefix) break; }
                if (!gotPrefix)
                {
                  foreach (TextBlock kid in block.Kids) kid.Parent = null;
                  subBlocks.AddRange(block.Kids);
                  continue;
                }
              }
            }

            // A block holding exactly one kid is replaced by that kid, so single wrappers add no
            // depth.
            TextBlock nub = block;
            if (nub.Kids != null)
            {
              if (nub.Kids.Count == 1)
              {
                nub = block.Kids[0];
                nub.Parent = null;
              }
            }
            subBlocks.Add(nub);
          }

          redBlocks = new List<TextBlock>();

          vert = !vert;
          weak = false;
        }

        index += count;

        // Root block for the page. The TagUtils default reading directions flip with rotation: 90
        // flips the vertical order, 180 flips both and 270 flips the horizontal order.
        TextBlock dude = new TextBlock(subBlocks, pageSkew);
        bool tt = TagUtils.ReadingDirectionTopDown, lr = TagUtils.ReadingDirectionLeftRight;
        if (pageRotate == 90) tt = !tt;
        if (pageRotate == 180) { tt = !tt; lr = !lr; }
        if (pageRotate == 270) lr = !lr;
        dude.Sort(lr, tt);
        mBlocks.Add(dude);
      }
    }

    /// <summary>Returns an HTML representation of the document.</summary>
    public string GetHtml()
    {
      // Empty until AnalyseContent has run.
      if (mParagraphs == null || mBlocks == null)
        return String.Empty;

      StringBuilder body = new StringBuilder();

      // The current page and TopDown are saved and restored in finally, because the method moves
      // Doc.PageNumber and Doc.Page while writing, even if it throws.
      int oldPageID = PageContents.Doc.Page;
      bool oldTopDown = PageContents.Doc.TopDown;
      try
      {
        StringBuilder html = new StringBuilder("<!DOCTYPE html PUBLIC \"-//W3C//DTD HTML 4.01//EN\" \"http://www.w3.org/TR/html4/strict.dtd\">");
        html.AppendLine();
        html.AppendLine("<html>");
        html.AppendLine("<head>\r\n<style type=\"text/css\">");
        foreach (var kv in mCSSToIDMap)
        {
          html.Append("  .");
          html.Append(kv.Value);
          html.Append(" { ");
          html.Append(kv.Key);
          html.AppendLine(" }");
        }
        PageContents.Doc.PageNumber = 1;
        // Page 1's crop box sets the default outline size and the reference height for paragraph
        // positions; pages of another size get an inline width and height.
        int oldWidth = (int)PageContents.Doc.CropBox.Width, oldHeight = (int)PageContents.Doc.CropBox.Height;
        html.AppendLine(String.Format("  .outline {{ position: absolute; border: solid 1px #0000ff; width: {0}px; height: {1}px; }}", oldWidth, oldHeight));
        html.AppendLine("  .paraframe { \r\n    margin:0px;\r\n    border:0px;\r\n    padding:0px;\r\n    position:absolute;\r\n  }");
        html.AppendLine("  .paratext {\r\n    margin:0px;\r\n    border:0px;\r\n    padding:0px;\r\n  }");
        html.AppendLine("</style>\r\n</head>");

        int oldID = 0, oldCount = 0;
        TagUtils.ListType listType = TagUtils.ListType.None; int lineID = -1;

        List<TextParagraph> ordering = mParagraphs;
        // Wrapping every page block in one root yields the paragraphs in sorted reading order
        // across pages.
        TextBlock dude = new TextBlock(mBlocks, true);
        ordering = dude.GetTextParagraphs(new List<TextParagraph>());

        foreach (TextParagraph para in ordering)
        {
          // body buffers outline divs for the current page and is flushed into html before that
          // page's div closes, so the outlines follow the page's paragraphs.
          if (oldID != para.PageID)
          {
            if (oldID != 0)
            {
              html.Append(body);
              body.Clear();
            }
            if (oldID != 0)
            {
              html.AppendLine("</div>");
            }
            oldID = para.PageID;
            PageContents.Doc.Page = para.PageID;
            if ((int)PageContents.Doc.CropBox.Width == oldWidth && (int)PageContents.Doc.CropBox.Height == oldHeight)
              html.AppendLine(String.Format("<div id=\"page\">"));
            else
              html.AppendLine(String.Format("<div id=\"page\" style=\"width: {0}px; height: {1}px;\">", (int)PageContents.Doc.CropBox.Width, (int)PageContents.Doc.CropBox.Height));

            foreach (TextBlock block in mBlocks)
            {
              if (block.PageID == oldID)
                TagUtils.MakeHtmlOutlines(body, block, oldHeight, 0, block.Depth);
            }
          }

          // When the list type changes, the previous list tag is closed, and a new one is opened
          // unless the new type is None.
          if (listType != para.ListType)
          {
            html.AppendLine(TagUtils.GetListTag(listType, false));
            listType = para.ListType;
            if (listType != TagUtils.ListType.None)
              html.AppendLine(TagUtils.GetListTag(listType, true));
          }

          // Check to append line outlines
          if (para.Lines.Count > 0 && lineID != para.Lines[0].LineNumber && para.Lines[0].TabCount > 1)
          {
            // Lines with more than one tab piece get one outline per line number. Its rect unions
            // every TextLine with that number, and the scan stops at a higher number because
            // mLines ascends.
            lineID = para.Lines[0].LineNumber;

            // accumulate rect
            XRect lineRect = new XRect();
            foreach (TextLine line in mLines)
            {
              if (line.LineNumber == lineID)
                lineRect.Union(line.Rect);
              if (line.LineNumber > lineID)
                break;
            }
            // Subtracting the rect's top from the crop box height turns the PDF's bottom-up y into
            // an HTML offset from the top.
            body.AppendLine(String.Format("    <div class=\"outline\" style=\"left: {0}px; top: {1}px; width: {2}px; height: {3}px;\">&nbsp;</div>", (int)lineRect.Left, (int)(PageContents.Doc.CropBox.Height - lineRect.Top), (int)lineRect.Width, (int)lineRect.Height));
          }

          XRect paraRect = para.Rect;
          body.AppendLine(String.Format("    <div class=\"outline\" style=\"left: {0}px; top: {1}px; width: {2}px; height: {3}px;\">Para {4}</div>", (int)paraRect.Left, (int)(oldHeight - paraRect.Top), (int)paraRect.Width, (int)paraRect.Height, para.ParaID));

          html.Append(listType == TagUtils.ListType.None ? "    <p class=\"paraframe\"" : "    <li class=\"paraframe\"");
          html.Append(String.Format(" id=\"frameid{0}\"", mCSSToIDMap[para.GetTextCSS()]));
          html.Append(" style='");
          TagUtils.CssMakeTextBoxStyle2(html, paraRect, PageContents.Doc.CropBox.Height, para.Rotation);
          TagUtils.CssMakeTextAlignStyle(html, para.GetTextAlign(true), false);
          html.Append('\'');
          html.AppendLine(">");

          foreach (TextLine line in para.Lines)
          {
            string prefix = line.ListItemPrefix == null ? String.Empty : line.ListItemPrefix;
            // A list prefix is cut from the text and encoded ahead of it, so the full line still
            // appears.
            string text = line.ListItemPrefix == null ? line.Text : line.Text.Substring(line.ListItemPrefix.Length);
            // A span is opened only when the line's italic, oblique, weight or colour differs from
            // the paragraph's, and it carries only the differing properties.
            bool bigOpen = line.FontItalic != para.FontItalic || line.FontOblique != para.FontOblique || line.FontWeight != para.FontWeight || line.FontColor != para.FontColor;
            if (bigOpen)
            {
              html.Append("<span style=\"");

              if (line.FontItalic != para.FontItalic || line.FontOblique != para.FontOblique)
                TagUtils.CssMakeFontStyleStyle(html, line.FontItalic, line.FontOblique, true);
              if (line.FontWeight != para.FontWeight)
                TagUtils.CssMakeFontWeightStyle(html, line.FontWeight, true);
              if (line.FontColor != para.FontColor)
                TagUtils.CssMakeColorStyle(html, line.FontColor, true);
              html.Append("\">");
            }

            html.Append(HttpUtils.HtmlEncode(prefix, false));
            html.Append(HttpUtils.HtmlEncode(text, false));
            if (bigOpen)
              html.Append("</span>");
            html.AppendLine("<br />");
          }

          html.AppendLine(listType == TagUtils.ListType.None ? "    </p>" : "    </li>");
        }

        if (listType != TagUtils.ListType.None)
          html.AppendLine(TagUtils.GetListTag(listType, false));
        // Flushes the last page's outlines and closes its div; oldID stays 0 when there were no
        // paragraphs.
        if (oldID != 0)
        {
          html.Append(body);
          body.Clear();
        }
        if (oldID != 0)
        {
          html.AppendLine("</div>");
        }

        html.AppendLine("</body>");
        html.AppendLine("</html>");

        return html.ToString();
      }
      finally
      {
        PageContents.Doc.Page = oldPageID;
        PageContents.Doc.TopDown = oldTopDown;
      }
    }

    public string GetText()
    {
      // Empty until analysis has run; otherwise each page's block tree is written under a numbered
      // "Doc Block" heading, with page and TopDown restored afterwards.
      if (mParagraphs == null)
        return String.Empty;

      int oldID = PageContents.Doc.Page;
      bool oldTopDown = PageContents.Doc.TopDown;
      try
      {
        StringBuilder bb = new StringBuilder();
        int n = 1;
        foreach (TextBlock dude in mBlocks)
        {
          bb.AppendLine(String.Format("Doc Block {0}", n++));
          bb.AppendLine();
          dude.GetText(bb);
          bb.AppendLine();
          bb.AppendLine();
        }
        return bb.ToString();
      }
      finally
      {
        PageContents.Doc.Page = oldID;
        PageContents.Doc.TopDown = oldTopDown;
      }
    }
    #endregion
  }

  /// <summary>Refers to a stream by ID and by offset</summary>
  internal struct StreamRef
  {
    public int ID;
    public int Offset;

    public StreamRef(int id, int offset)
    {
      ID = id;
      Offset = offset;
    }
  }
}
