/*
 * Walks every page's XML fragment of content operators and replays them one at a time to
 * overridable Rewrite hooks. For each page, parseCompressibleString fills four parallel lists (op
 * id, stream, offset, length), and rewrite() then visits them in order. Whenever the stream id
 * changes, StreamChanging is raised with the old and new ids. The indent level and last processed
 * index are saved for the stream being left and restored for the stream being entered. Operators
 * stays null until Rewrite() has parsed a page.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf14.Operations
{
	// ContentRewriter is a base class used to insert new nodes into the PageContents of a Document
	internal abstract class ContentRewriter
	{
		public PageContents PageContents;

		public HashSet<string> CommandsToSkip;
		
		public HashSet<string> IndentRightCommands; // will increment indentLevel after rewrite() call
		public HashSet<string> IndentLeftCommands; // will decrement indentLevel prior to rewrite() call
		public int IndentLevel;

		// internal variables to keep track of an operation group (begin end pair)
		private string _LastStream;
		/// <summary>
		/// Index into the current page's _Ops of the last op passed to Rewrite in the current
		/// stream; -1 when nothing in that stream has been processed yet.
		/// </summary>
		private int _LastOp;
		/// <summary>
		/// Per-stream state keyed by the raw stream attribute. These are recreated by each
		/// Rewrite() call but not between pages.
		/// </summary>
		private Dictionary<string, int> _StreamLevels;
		private Dictionary<string, int> _IndexLastGoodParse;
		private List<string> _Ops;
		private List<string> _Streams;
		private List<string> _Offsets;
		private List<string> _Lengths;

		private ContentRewriter()
		{
			;
		}

		public ContentRewriter(PageContents contents, HashSet<string> operatorsToSkip)
		{
			PageContents = contents;
			if (PageContents == null) throw PDFException.Transcode(new NullReferenceException("contents null.  should not happen as we are ensuring dataprepared is true which should never happen on a doc created from a pdf."), false);
			CommandsToSkip = operatorsToSkip;
		}

		public List<string> Operators
        {
            get
            {
				return _Ops;
            }
        }

		public void Rewrite()
		{
			// Sets the page number on the Doc before each page is parsed and rewritten.
			_StreamLevels = new Dictionary<string, int>();
			_IndexLastGoodParse = new Dictionary<string, int>();

			foreach (var item in PageContents.PageXml)
            {
				int key = item.Key;
				CompressibleString value = item.Value.Svg;
				PageContents.Doc.PageNumber = key;
				parseCompressibleString(PageContents.Doc, value);
				rewrite(PageContents.Doc);
			}
		}

		private void parseCompressibleString(Doc doc, CompressibleString xmlStr)
        {
			// The four lists always get the same number of entries, so one index i refers to the
			// same element in each of them.
			_Ops = new List<string>();
			_Streams = new List<string>();
			_Offsets = new List<string>();
			_Lengths = new List<string>();

			TextReader rh = null;
            XmlReader r = null;
            try
            {
				rh = xmlStr.NewTextReader(); 
				XmlReaderSettings rs = new XmlReaderSettings();
				// Fragment conformance lets the reader accept several top-level elements in one
				// string.
				rs.ConformanceLevel = ConformanceLevel.Fragment;
				rs.IgnoreWhitespace = true;
				rs.IgnoreComments = true;
				r = XmlReader.Create(rh, rs);
				while (r.Read())
				{
					// Elements named "Op" in any case are not recorded. Any other element with a
					// non-empty id contributes one entry to each list, and its missing stream,
					// offset or length attributes are stored as null.
					if (r.Name.Equals("Op", StringComparison.InvariantCultureIgnoreCase))
					{
						if (r.NodeType != XmlNodeType.Element && r.NodeType == XmlNodeType.EndElement) continue;
					}
					else
					{
						if (r.NodeType == XmlNodeType.Element)
						{
							string op = r.GetAttribute("id");
							if (op != null && op.Length > 0)
							{
								string stream = r.GetAttribute("stream");
								string offset = r.GetAttribute("offset");
								string length = r.GetAttribute("length");
								_Ops.Add(op);
								_Streams.Add(stream);
								_Offsets.Add(offset);
								_Lengths.Add(length);
							}
						}
					}
				}

			}
            finally
            {
                // The reader and the text reader are closed even if parsing throws.
                if (r != null) r.Close();
                if (rh != null) rh.Dispose();
            }
        }

		private void rewrite(Doc doc)
		{
			for (int i = 0, len = _Ops.Count; i < len; i++)
			{
				string op = PageContents.GetCommand(_Ops[i]);
				// A skipped operator changes neither the stream tracking nor the indent level.
				if (CommandsToSkip != null && CommandsToSkip.Contains(op))
					continue;

				string stream = _Streams[i];
				if (stream != _LastStream) // when the stream changes
				{
					if (_LastStream != null)
					{
						_StreamLevels[_LastStream] = IndentLevel;
						_IndexLastGoodParse[_LastStream] = _LastOp;
					}

					streamChange(_LastStream, stream);

					// update LastStream to the new stream
					_LastStream = stream;

					// Stream states are restored on return. Example: the ops are on streams A, A,
					// B, A. At i=2, A is saved with _LastOp 1 and B starts at -1. At i=3, B is
					// saved with _LastOp 2 and A is restored to 1, so op 3 passes the check below.
					if (!_StreamLevels.TryGetValue(_LastStream, out IndentLevel))
						IndentLevel = 0;

					// start from the last good parse & ignore any Ops occurring prior
					if (!_IndexLastGoodParse.TryGetValue(_LastStream, out _LastOp))
						_LastOp = -1;
				}

				// A left indent is applied before the op is written, so that op appears at the
				// outer level. A right indent is applied after the op is written, so only the ops
				// that follow it are indented.
				if (IndentLeftCommands != null && IndentLeftCommands.Contains(op))
					IndentLevel--;

				if (i > _LastOp) // only do this if we haven't already encountered this op
				{
					_LastOp = i;

					Rewrite(doc, op, _Ops[i], stream, _Offsets[i], _Lengths[i]);

					if (IndentRightCommands != null && IndentRightCommands.Contains(op))
						IndentLevel++;
				}
			}

			// Reports the end of the last stream as a change to id 0.
			streamChange(_LastStream, null);

			_LastStream = null;
		}

		private void streamChange(string oldIDStr, string newIDStr)
		{
			// A null or non-numeric id is reported as 0, because TryParse sets its out value to 0
			// when it fails.
			int oldID = 0, newID = 0;
			if (oldIDStr != null)
				Int32.TryParse(oldIDStr, out oldID);
			if (newIDStr != null)
				Int32.TryParse(newIDStr, out newID);
			StreamChanging(oldID, newID);
		}

		//should be overridden by derived class
		public virtual void StreamChanging(int oldID, int newID) { ; }

		//should be overridden by derived class
		public virtual void Rewrite(Doc doc, string op, string command, string id, string offset, string length)
		{
			int iOffsetTemp = 0;
			int iLengthTemp = 0;
			int iIDTemp = 0;
			// The id argument receives the element's stream attribute, so the int id passed on is
			// the parsed stream number. Any value that does not parse becomes 0.
			Int32.TryParse(id, out iIDTemp);
			Int32.TryParse(offset, out iOffsetTemp);
			Int32.TryParse(length, out iLengthTemp);
			Rewrite(doc, command, op, iIDTemp, iOffsetTemp, iLengthTemp);
		}

		//should be overridden by derived class
		public virtual void Rewrite(Doc doc, string command, string op, int id, int offset, int length)
		{
			return;
		}
	}
}
