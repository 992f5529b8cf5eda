// Stand-in for the native engine (see README, "Stand-ins"): reads a PDF file into a document.
// It follows startxref through every cross-reference section, newest first: classic tables and
// cross-reference streams (also the /XRefStm of hybrid files), along /Prev, so incremental
// updates are read with each object taken from its newest revision. Objects inside object streams
// are read from the decoded stream. When the cross-reference data is missing or broken the file is
// scanned for "n g obj" headers instead. Encrypted files are refused (the reason is returned), as
// is data that is not a PDF.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace WebAlvetor.ABCpdf14.Internal
{
	/// <summary>The PDF file reader (managed stand-in).</summary>
	internal sealed class PdfFileReader
	{
		private sealed class Entry
		{
			public int Type;        // 1 = at an offset, 2 = in an object stream
			public long Offset;     // offset, or number of the object stream
			public int Gen;         // generation, or index in the object stream
			public int Revision;
		}

		private readonly NDoc mDoc;
		private readonly byte[] mData;
		private readonly Dictionary<int, Entry> mEntries = new Dictionary<int, Entry>();
		private readonly Dictionary<int, PdfObject> mLoaded = new Dictionary<int, PdfObject>();
		private readonly HashSet<int> mLoading = new HashSet<int>();
		private readonly Dictionary<int, Dictionary<int, NAtom>> mObjStms = new Dictionary<int, Dictionary<int, NAtom>>();
		private readonly HashSet<int> mSkip = new HashSet<int>();
		private NAtom mTrailer;
		private int mStart;

		public PdfFileReader(NDoc doc, byte[] data)
		{
			mDoc = doc;
			mData = data;
		}

		/// <summary>Reads the file; null on success, else the reason it cannot be read.</summary>
		public string Read()
		{
			mStart = IndexOf("%PDF-", 0, Math.Min(mData.Length, 1024));
			if (mStart < 0) return "Unable to read PDF: the data is not a PDF document (no %PDF header).";
			int v = mStart + 5, e = v;
			while (e < mData.Length && e < v + 8 && (char.IsDigit((char)mData[e]) || mData[e] == '.')) e++;
			if (e > v) mDoc.HeaderVersion = Encoding.ASCII.GetString(mData, v, e - v);

			long startxref = FindStartXRef();
			List<long> sections = new List<long>();
			bool ok = startxref > 0 && LoadSections(startxref, sections);
			if (!ok)
			{
				mEntries.Clear();
				mTrailer = default(NAtom);
				Scan();
			}
			if (AtomOps.IsNull(mTrailer)) return "Unable to read PDF: no trailer was found.";
			if (!AtomOps.IsNull(AtomOps.DictGet(mTrailer, "Encrypt")))
				return "Unable to read PDF: the document is encrypted, and encrypted documents are not supported.";

			PdfStore store = mDoc.Store;
			store.Clear();
			List<int> ids = new List<int>(mEntries.Keys);
			ids.Sort();
			foreach (int id in ids) Load(id);
			foreach (KeyValuePair<int, PdfObject> kv in mLoaded)
			{
				if (mSkip.Contains(kv.Key)) continue;
				string type;
				AtomOps.TryGetName(AtomOps.DictGet(kv.Value.Atom, "Type"), out type);
				// Object streams and cross-reference streams are file structure, not content.
				if (kv.Value.IsStream && (type == "ObjStm" || type == "XRef")) continue;
				store.Put(kv.Key, kv.Value);
			}
			int root;
			if (!AtomOps.TryGetRef(AtomOps.DictGet(mTrailer, "Root"), out root) || store.Get(root) == null)
			{
				root = 0;
				for (int id = 1; id < store.Count && root == 0; id++)
					if (store.Get(id) != null && PdfTypes.TypeOf(store.Get(id)) == ObjectType.Catalog) root = id;
				if (root == 0) return "Unable to read PDF: the document has no catalog.";
			}
			mDoc.Root = root;
			mDoc.Original = mData;
			mDoc.OriginalXRef = ok ? startxref : 0;
			mDoc.Revisions = Math.Max(1, sections.Count);
			mDoc.TrailerInfo = AtomOps.Clone(AtomOps.DictGet(mTrailer, "Info"));
			mDoc.TrailerID = AtomOps.Clone(AtomOps.DictGet(mTrailer, "ID"));
			double size;
			mDoc.ReadSize = AtomOps.TryGetNumber(AtomOps.DictGet(mTrailer, "Size"), out size) ? (int)size : store.Count;
			mDoc.ReadIds.Clear();
			for (int id = 1; id < store.Count; id++)
			{
				PdfObject obj = store.Get(id);
				if (obj == null) continue;
				obj.ReadText = obj.ContentKey();
				mDoc.ReadIds.Add(id);
			}
			// Without a cross-reference section to point /Prev at, the next save cannot be incremental.
			if (!ok) mDoc.Original = null;
			return null;
		}

		// ---- bytes ----

		private int IndexOf(string text, int start, int end)
		{
			for (int i = Math.Max(0, start); i + text.Length <= end; i++)
			{
				int k = 0;
				while (k < text.Length && mData[i + k] == text[k]) k++;
				if (k == text.Length) return i;
			}
			return -1;
		}

		private int LastIndexOf(string text)
		{
			for (int i = mData.Length - text.Length; i >= 0; i--)
			{
				int k = 0;
				while (k < text.Length && mData[i + k] == text[k]) k++;
				if (k == text.Length) return i;
			}
			return -1;
		}

		private static bool IsWhite(byte b) { return b == ' ' || b == '\n' || b == '\r' || b == '\t' || b == '\f' || b == 0; }
		private static bool IsDelim(byte b) { return "()<>[]{}/%".IndexOf((char)b) >= 0; }

		private int SkipWhite(int p)
		{
			while (p < mData.Length)
			{
				if (IsWhite(mData[p])) p++;
				else if (mData[p] == '%') { while (p < mData.Length && mData[p] != '\n' && mData[p] != '\r') p++; }
				else break;
			}
			return p;
		}

		/// <summary>Reads an unsigned integer at p (after white space); -1 when there is none.</summary>
		private long ReadInt(ref int p)
		{
			p = SkipWhite(p);
			int s = p;
			long v = 0;
			while (p < mData.Length && mData[p] >= '0' && mData[p] <= '9') { v = v * 10 + (mData[p] - '0'); p++; }
			return p > s ? v : -1;
		}

		private bool Keyword(ref int p, string word)
		{
			p = SkipWhite(p);
			if (p + word.Length > mData.Length) return false;
			for (int k = 0; k < word.Length; k++) if (mData[p + k] != word[k]) return false;
			int end = p + word.Length;
			if (end < mData.Length && !IsWhite(mData[end]) && !IsDelim(mData[end])) return false;
			p = end;
			return true;
		}

		private long FindStartXRef()
		{
			int at = LastIndexOf("startxref");
			if (at < 0) return -1;
			int p = at + 9;
			long offset = ReadInt(ref p);
			return offset > 0 && offset < mData.Length ? offset : -1;
		}

		// ---- cross-reference sections ----

		private bool LoadSections(long offset, List<long> sections)
		{
			HashSet<long> seen = new HashSet<long>();
			List<List<KeyValuePair<int, Entry>>> found = new List<List<KeyValuePair<int, Entry>>>();
			while (offset > 0)
			{
				if (!seen.Add(offset)) break;
				NAtom trailer;
				List<KeyValuePair<int, Entry>> entries = new List<KeyValuePair<int, Entry>>();
				long at = offset;
				if (!LoadSection(ref at, entries, out trailer))
				{
					// A broken newest section leaves the file to the scan; a broken older one ends the chain.
					if (found.Count == 0) return false;
					break;
				}
				double hybrid;
				if (AtomOps.TryGetNumber(AtomOps.DictGet(trailer, "XRefStm"), out hybrid))
				{
					long h = (long)hybrid;
					NAtom ignored;
					LoadSection(ref h, entries, out ignored);
				}
				found.Add(entries);
				sections.Add(offset);
				if (AtomOps.IsNull(mTrailer)) mTrailer = trailer;
				double prev;
				offset = AtomOps.TryGetNumber(AtomOps.DictGet(trailer, "Prev"), out prev) ? (long)prev : 0;
			}
			// found[0] is the newest section; revisions count from the oldest (1).
			for (int i = 0; i < found.Count; i++)
			{
				int revision = found.Count - i;
				foreach (KeyValuePair<int, Entry> kv in found[i])
				{
					if (mEntries.ContainsKey(kv.Key)) continue;
					kv.Value.Revision = revision;
					mEntries[kv.Key] = kv.Value;
				}
			}
			foreach (int id in new List<int>(mEntries.Keys)) if (mEntries[id].Type == 0) mEntries.Remove(id);
			return !AtomOps.IsNull(mTrailer);
		}

		private bool LoadSection(ref long offset, List<KeyValuePair<int, Entry>> entries, out NAtom trailer)
		{
			trailer = default(NAtom);
			if (offset <= 0 || offset >= mData.Length) return false;
			int p = (int)offset;
			if (Keyword(ref p, "xref")) return LoadTable(p, entries, out trailer);
			p = (int)offset;
			long id = ReadInt(ref p);
			long gen = ReadInt(ref p);
			if (id < 0 || gen < 0 || !Keyword(ref p, "obj")) return false;
			PdfObject obj = ParseBody(ref p);
			if (obj == null || !obj.IsStream) return false;
			mSkip.Add((int)id);
			return LoadXRefStream(obj, entries, out trailer);
		}

		private bool LoadTable(int p, List<KeyValuePair<int, Entry>> entries, out NAtom trailer)
		{
			trailer = default(NAtom);
			while (true)
			{
				int q = p;
				if (Keyword(ref q, "trailer"))
				{
					int next;
					trailer = NAtom.Parse(mData, SkipWhite(q), mData.Length, out next);
					return AtomOps.IsDict(trailer);
				}
				long first = ReadInt(ref p);
				long count = ReadInt(ref p);
				if (first < 0 || count < 0) return false;
				for (long i = 0; i < count; i++)
				{
					long off = ReadInt(ref p);
					long gen = ReadInt(ref p);
					p = SkipWhite(p);
					if (off < 0 || gen < 0 || p >= mData.Length) return false;
					byte kind = mData[p++];
					Entry e = new Entry { Type = kind == 'n' ? 1 : 0, Offset = off, Gen = (int)gen };
					if (first + i > 0 && !(e.Type == 1 && off == 0)) entries.Add(new KeyValuePair<int, Entry>((int)(first + i), e));
				}
			}
		}

		private bool LoadXRefStream(PdfObject obj, List<KeyValuePair<int, Entry>> entries, out NAtom trailer)
		{
			trailer = obj.Atom;
			byte[] data = NStreamObject.DecodeAll(obj, false);
			NAtom w = AtomOps.DictGet(obj.Atom, "W");
			if (data == null || AtomOps.ArrayCount(w) < 3) return false;
			int[] widths = new int[3];
			for (int i = 0; i < 3; i++) { double d; AtomOps.TryGetNumber(AtomOps.ArrayGet(w, i), out d); widths[i] = (int)d; }
			double size;
			AtomOps.TryGetNumber(AtomOps.DictGet(obj.Atom, "Size"), out size);
			List<int> index = new List<int>();
			NAtom idx = AtomOps.DictGet(obj.Atom, "Index");
			for (int i = 0; i < AtomOps.ArrayCount(idx); i++) { double d; AtomOps.TryGetNumber(AtomOps.ArrayGet(idx, i), out d); index.Add((int)d); }
			if (index.Count == 0) { index.Add(0); index.Add((int)size); }
			int rowLen = widths[0] + widths[1] + widths[2];
			if (rowLen <= 0) return false;
			int p = 0;
			for (int s = 0; s + 1 < index.Count; s += 2)
			{
				for (int i = 0; i < index[s + 1] && p + rowLen <= data.Length; i++)
				{
					long f0 = widths[0] == 0 ? 1 : Field(data, p, widths[0]);
					long f1 = Field(data, p + widths[0], widths[1]);
					long f2 = Field(data, p + widths[0] + widths[1], widths[2]);
					p += rowLen;
					int id = index[s] + i;
					if (id == 0) continue;
					if (f0 == 1) entries.Add(new KeyValuePair<int, Entry>(id, new Entry { Type = 1, Offset = f1, Gen = (int)f2 }));
					else if (f0 == 2) entries.Add(new KeyValuePair<int, Entry>(id, new Entry { Type = 2, Offset = f1, Gen = (int)f2 }));
					else if (f0 == 0) entries.Add(new KeyValuePair<int, Entry>(id, new Entry { Type = 0 }));
				}
			}
			return true;
		}

		private static long Field(byte[] data, int p, int width)
		{
			long v = 0;
			for (int i = 0; i < width; i++) v = (v << 8) | data[p + i];
			return v;
		}

		/// <summary>Without usable cross-reference data: every "n g obj" in the file, the last one winning.</summary>
		private void Scan()
		{
			for (int i = mStart; i < mData.Length; i++)
			{
				if (mData[i] < '0' || mData[i] > '9' || (i > 0 && !IsWhite(mData[i - 1]) && !IsDelim(mData[i - 1]))) continue;
				int p = i;
				long id = ReadInt(ref p);
				long gen = ReadInt(ref p);
				if (id > 0 && gen >= 0 && Keyword(ref p, "obj"))
				{
					mEntries[(int)id] = new Entry { Type = 1, Offset = i, Gen = (int)gen, Revision = 1 };
					i = p - 1;
				}
			}
			int at = 0;
			while ((at = IndexOf("trailer", at, mData.Length)) >= 0)
			{
				int next;
				NAtom trailer = NAtom.Parse(mData, SkipWhite(at + 7), mData.Length, out next);
				if (AtomOps.IsDict(trailer)) mTrailer = trailer;
				at += 7;
			}
			if (AtomOps.IsNull(mTrailer))
			{
				// No trailer: one is made from the catalog found among the objects.
				foreach (int id in new List<int>(mEntries.Keys))
				{
					PdfObject obj = Load(id);
					if (obj != null && PdfTypes.TypeOf(obj) == ObjectType.Catalog)
					{
						mTrailer = AtomOps.Parse("<< /Root " + id.ToString(CultureInfo.InvariantCulture) + " 0 R >>");
						break;
					}
				}
			}
		}

		// ---- objects ----

		private PdfObject Load(int id)
		{
			PdfObject obj;
			if (mLoaded.TryGetValue(id, out obj)) return obj;
			Entry e;
			if (!mEntries.TryGetValue(id, out e) || !mLoading.Add(id)) return null;
			try
			{
				if (e.Type == 1)
				{
					int p = (int)e.Offset;
					if (p < 0 || p >= mData.Length) return null;
					long n = ReadInt(ref p);
					long gen = ReadInt(ref p);
					if (n != id || gen < 0 || !Keyword(ref p, "obj")) return null;
					obj = ParseBody(ref p);
					if (obj == null) return null;
					obj.Gen = (int)gen;
				}
				else if (e.Type == 2)
				{
					NAtom atom = FromObjectStream((int)e.Offset, id);
					if (atom.IsNull) return null;
					obj = new PdfObject(atom);
				}
				else return null;
				obj.Id = id;
				obj.Revision = e.Revision;
				mLoaded[id] = obj;
				return obj;
			}
			finally
			{
				mLoading.Remove(id);
			}
		}

		/// <summary>The value after "n g obj" and, for a stream, its data.</summary>
		private PdfObject ParseBody(ref int p)
		{
			int next;
			NAtom atom = NAtom.Parse(mData, SkipWhite(p), mData.Length, out next);
			if (atom.IsNull) return null;
			PdfObject obj = new PdfObject(atom);
			p = next;
			int q = p;
			if (AtomOps.IsDict(atom) && Keyword(ref q, "stream"))
			{
				if (q < mData.Length && mData[q] == '\r') q++;
				if (q < mData.Length && mData[q] == '\n') q++;
				int start = q;
				int length = -1;
				NAtom len = AtomOps.DictGet(atom, "Length");
				double d;
				int lenId;
				if (AtomOps.TryGetRef(len, out lenId))
				{
					PdfObject lenObj = Load(lenId);
					if (lenObj != null && AtomOps.TryGetNumber(lenObj.Atom, out d)) length = (int)d;
				}
				else if (AtomOps.TryGetNumber(len, out d)) length = (int)d;
				int end = -1;
				if (length >= 0 && start + length <= mData.Length)
				{
					int r = start + length;
					if (Keyword(ref r, "endstream")) { end = start + length; p = r; }
				}
				if (end < 0)
				{
					// A wrong /Length: the data runs up to "endstream", less the end of line before it.
					int at = IndexOf("endstream", start, mData.Length);
					if (at < 0) at = mData.Length;
					end = at;
					if (end > start && mData[end - 1] == '\n') end--;
					if (end > start && mData[end - 1] == '\r') end--;
					p = Math.Min(mData.Length, at + 9);
				}
				obj.Data = new byte[end - start];
				Array.Copy(mData, start, obj.Data, 0, end - start);
				AtomOps.DictSet(atom, "Length", AtomOps.NewNumber(obj.Data.Length));
			}
			return obj;
		}

		private NAtom FromObjectStream(int stmId, int id)
		{
			Dictionary<int, NAtom> objects;
			if (!mObjStms.TryGetValue(stmId, out objects))
			{
				objects = new Dictionary<int, NAtom>();
				mObjStms[stmId] = objects;
				PdfObject stm = Load(stmId);
				byte[] data = stm == null ? null : NStreamObject.DecodeAll(stm, false);
				if (data != null)
				{
					double n, first;
					AtomOps.TryGetNumber(AtomOps.DictGet(stm.Atom, "N"), out n);
					AtomOps.TryGetNumber(AtomOps.DictGet(stm.Atom, "First"), out first);
					PdfFileReader sub = new PdfFileReader(mDoc, data);
					int p = 0;
					List<KeyValuePair<int, int>> pairs = new List<KeyValuePair<int, int>>();
					for (int i = 0; i < (int)n; i++)
					{
						long num = sub.ReadInt(ref p), off = sub.ReadInt(ref p);
						if (num < 0 || off < 0) break;
						pairs.Add(new KeyValuePair<int, int>((int)num, (int)(first + off)));
					}
					foreach (KeyValuePair<int, int> kv in pairs)
					{
						int next;
						if (kv.Value < 0 || kv.Value >= data.Length) continue;
						NAtom atom = NAtom.Parse(data, kv.Value, data.Length, out next);
						if (!atom.IsNull) objects[kv.Key] = atom;
					}
				}
			}
			NAtom result;
			return objects.TryGetValue(id, out result) ? result : default(NAtom);
		}
	}
}
