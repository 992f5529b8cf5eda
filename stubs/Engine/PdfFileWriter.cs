// Stand-in for the native engine (see README, "Stand-ins"): writes a document as a PDF file.
// A whole save writes the header, every object of the store, a cross-reference table and the
// trailer. An incremental save appends to the bytes the document was read from only the objects
// that were added or changed (and free entries for deleted ones), with a cross-reference section
// and a trailer whose /Prev points at the previous section. Stream /Length is set from the data.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace WebAlvetor.ABCpdf14.Internal
{
	/// <summary>The PDF file writer (managed stand-in).</summary>
	internal sealed class PdfFileWriter
	{
		private static readonly Encoding Latin1 = Encoding.GetEncoding(28591);
		private readonly NDoc mDoc;
		private MemoryStream mOut;

		public PdfFileWriter(NDoc doc)
		{
			mDoc = doc;
		}

		private void Write(string text)
		{
			byte[] bytes = Latin1.GetBytes(text);
			mOut.Write(bytes, 0, bytes.Length);
		}

		/// <summary>Writes the file to the stream.</summary>
		public void Write(Stream stream, bool incremental)
		{
			PdfStore store = mDoc.Store;
			mOut = new MemoryStream();
			SortedDictionary<int, long> offsets = new SortedDictionary<int, long>();
			List<int> freed = new List<int>();
			if (incremental)
			{
				mOut.Write(mDoc.Original, 0, mDoc.Original.Length);
				byte last = mDoc.Original.Length > 0 ? mDoc.Original[mDoc.Original.Length - 1] : (byte)'\n';
				if (last != '\n' && last != '\r') Write("\n");
			}
			else
			{
				Write("%PDF-" + mDoc.HeaderVersion + "\n");
				mOut.Write(new byte[] { (byte)'%', 0xE2, 0xE3, 0xCF, 0xD3, (byte)'\n' }, 0, 6);
			}
			for (int id = 1; id < store.Count; id++)
			{
				PdfObject obj = store.Get(id);
				if (obj == null)
				{
					if (incremental && mDoc.ReadIds.Contains(id)) freed.Add(id);
					continue;
				}
				if (obj.Data != null) AtomOps.DictSet(obj.Atom, "Length", AtomOps.NewNumber(obj.Data.Length));
				if (incremental && obj.ReadText != null && obj.ReadText == obj.ContentKey()) continue;
				offsets[id] = mOut.Position;
				Write(id.ToString(CultureInfo.InvariantCulture) + " " + obj.Gen.ToString(CultureInfo.InvariantCulture) + " obj\n");
				Write(AtomOps.ToText(obj.Atom));
				if (obj.Data != null)
				{
					Write("\nstream\r\n");
					mOut.Write(obj.Data, 0, obj.Data.Length);
					Write("\nendstream");
				}
				Write("\nendobj\n");
			}
			long xref = mOut.Position;
			int size = incremental ? Math.Max(store.Count, mDoc.ReadSize) : store.Count;
			Write("xref\n");
			if (!incremental)
			{
				Write("0 " + store.Count.ToString(CultureInfo.InvariantCulture) + "\n");
				Write("0000000000 65535 f\r\n");
				for (int id = 1; id < store.Count; id++)
				{
					long offset;
					if (offsets.TryGetValue(id, out offset)) Write(Entry(offset, store.Get(id).Gen, 'n'));
					else Write(Entry(0, 1, 'f'));
				}
			}
			else
			{
				SortedDictionary<int, string> entries = new SortedDictionary<int, string>();
				foreach (KeyValuePair<int, long> kv in offsets) entries[kv.Key] = Entry(kv.Value, store.Get(kv.Key).Gen, 'n');
				foreach (int id in freed) entries[id] = Entry(0, 1, 'f');
				entries[0] = Entry(0, 65535, 'f');
				List<int> ids = new List<int>(entries.Keys);
				for (int i = 0; i < ids.Count;)
				{
					int j = i;
					while (j + 1 < ids.Count && ids[j + 1] == ids[j] + 1) j++;
					Write(ids[i].ToString(CultureInfo.InvariantCulture) + " " + (j - i + 1).ToString(CultureInfo.InvariantCulture) + "\n");
					for (int k = i; k <= j; k++) Write(entries[ids[k]]);
					i = j + 1;
				}
			}
			StringBuilder trailer = new StringBuilder();
			trailer.Append("trailer\n<< /Size ").Append(size.ToString(CultureInfo.InvariantCulture));
			trailer.Append(" /Root ").Append(mDoc.Root.ToString(CultureInfo.InvariantCulture)).Append(' ').Append(store.Get(mDoc.Root).Gen.ToString(CultureInfo.InvariantCulture)).Append(" R");
			if (!AtomOps.IsNull(mDoc.TrailerInfo) && !AtomOps.IsNull(store.Resolve(mDoc.TrailerInfo))) trailer.Append(" /Info ").Append(AtomOps.ToText(mDoc.TrailerInfo));
			trailer.Append(" /ID ").Append(MakeID());
			if (incremental) trailer.Append(" /Prev ").Append(mDoc.OriginalXRef.ToString(CultureInfo.InvariantCulture));
			trailer.Append(" >>\nstartxref\n").Append(xref.ToString(CultureInfo.InvariantCulture)).Append("\n%%EOF\n");
			Write(trailer.ToString());

			byte[] bytes = mOut.ToArray();
			stream.Write(bytes, 0, bytes.Length);
			// What was written is now what an incremental save appends to.
			mDoc.Original = bytes;
			mDoc.OriginalXRef = xref;
			mDoc.ReadSize = size;
			mDoc.ReadIds.Clear();
			for (int id = 1; id < store.Count; id++)
			{
				PdfObject obj = store.Get(id);
				if (obj == null) continue;
				obj.ReadText = obj.ContentKey();
				mDoc.ReadIds.Add(id);
			}
		}

		private static string Entry(long offset, int gen, char type)
		{
			return offset.ToString("D10", CultureInfo.InvariantCulture) + " " + gen.ToString("D5", CultureInfo.InvariantCulture) + " " + type + "\r\n";
		}

		/// <summary>The file identifier: the first part kept from the file read, the second new.</summary>
		private string MakeID()
		{
			byte[] random = new byte[16];
			using (RandomNumberGenerator rng = RandomNumberGenerator.Create()) rng.GetBytes(random);
			string second = "<" + BitConverter.ToString(random).Replace("-", "") + ">";
			string first = second;
			if (AtomOps.ArrayCount(mDoc.TrailerID) == 2) first = AtomOps.ToText(AtomOps.ArrayGet(mDoc.TrailerID, 0));
			else mDoc.TrailerID = AtomOps.Parse("[" + first + " " + first + "]");
			return "[" + first + " " + second + "]";
		}
	}
}
