// Stand-in for the native engine (see README, "Stand-ins"): the stream part of an indirect object.
// It sets, appends and copies the encoded data, keeps /Length, /Filter and /DecodeParms in step,
// compresses with Flate, ASCIIHex, ASCII85, RunLength and Brotli and decompresses those filters
// (PdfFilters).
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Internal
{
	/// <summary>The stream part of an engine indirect object (managed stand-in).</summary>
	internal struct NStreamObject
	{
		private readonly PdfObject O;

		public NStreamObject(NIndirectObject obj)
		{
			O = obj.O;
		}

		private static readonly Encoding Latin1 = Encoding.GetEncoding(28591);

		/// <summary>The engine object.</summary>
		internal PdfObject Object { get { return O; } }

		public int Length { get { return O.Data == null ? 0 : O.Data.Length; } }

		public bool Compressed { get { return Filters(O).Count > 0; } }

		public int Compression
		{
			get
			{
				List<string> filters = Filters(O);
				return filters.Count == 0 ? (int)CompressionType.None : (int)TypeOfFilter(filters[0]);
			}
		}

		public byte[] Compressions
		{
			get
			{
				List<string> filters = Filters(O);
				byte[] result = new byte[filters.Count];
				for (int i = 0; i < filters.Count; i++) result[i] = (byte)TypeOfFilter(filters[i]);
				return result;
			}
		}

		public byte[] GetData() { return O.Data == null ? new byte[0] : (byte[])O.Data.Clone(); }

		private void Changed(byte[] data)
		{
			O.Data = data;
			O.Decompressed = null;
			AtomOps.DictSet(O.Atom, "Length", AtomOps.NewNumber(data.Length));
		}

		public void SetData(byte[] value) { Changed(value == null ? new byte[0] : (byte[])value.Clone()); }

		public void SetData(byte[] buffer, int index, int count)
		{
			byte[] data = new byte[count];
			Array.Copy(buffer, index, data, 0, count);
			Changed(data);
		}

		public void SetData(IntPtr value, int count)
		{
			byte[] data = new byte[count];
			if (count > 0) Marshal.Copy(value, data, 0, count);
			Changed(data);
		}

		public void CopyData(NStreamObject other)
		{
			Changed(other.GetData());
			foreach (string key in new[] { "Filter", "DecodeParms" })
			{
				NAtom value = AtomOps.DictGet(other.O.Atom, key);
				if (AtomOps.IsNull(value)) AtomOps.DictRemove(O.Atom, key);
				else AtomOps.DictSet(O.Atom, key, AtomOps.Clone(value));
			}
		}

		public void AppendData(byte[] value) { AppendData(value, 0, value.Length); }

		public void AppendData(byte[] value, int index, int count)
		{
			byte[] old = O.Data ?? new byte[0];
			byte[] data = new byte[old.Length + count];
			Array.Copy(old, data, old.Length);
			Array.Copy(value, index, data, old.Length, count);
			Changed(data);
		}

		public void AppendData(IntPtr value, int count)
		{
			byte[] buffer = new byte[count];
			if (count > 0) Marshal.Copy(value, buffer, 0, count);
			AppendData(buffer, 0, count);
		}

		/// <summary>Sets the data length, keeping the bytes that fit and zero-filling the rest.</summary>
		public void ResetData(int count)
		{
			byte[] data = new byte[Math.Max(0, count)];
			if (O.Data != null) Array.Copy(O.Data, data, Math.Min(O.Data.Length, data.Length));
			Changed(data);
		}

		public void CopyData(int dataIndex, byte[] value) { CopyData(dataIndex, value, 0, value.Length); }

		/// <summary>Overwrites the data from dataIndex on, growing it when needed.</summary>
		public void CopyData(int dataIndex, byte[] value, int index, int count)
		{
			byte[] data = O.Data ?? new byte[0];
			if (dataIndex + count > data.Length) Array.Resize(ref data, dataIndex + count);
			else data = (byte[])data.Clone();
			Array.Copy(value, index, data, dataIndex, count);
			Changed(data);
		}

		public void CopyData(int dataIndex, IntPtr value, int count)
		{
			byte[] buffer = new byte[count];
			if (count > 0) Marshal.Copy(value, buffer, 0, count);
			CopyData(dataIndex, buffer, 0, count);
		}

		public void CopyDataTo(int dataIndex, byte[] value, int index, int count)
		{
			Array.Copy(O.Data ?? new byte[0], dataIndex, value, index, count);
		}

		public string GetText() { return O.Data == null ? string.Empty : Latin1.GetString(O.Data); }

		public void SetText(string value) { Changed(Latin1.GetBytes(value ?? string.Empty)); }

		/// <summary>Removes the data and the filter entries.</summary>
		public void ClearData()
		{
			AtomOps.DictRemove(O.Atom, "Filter");
			AtomOps.DictRemove(O.Atom, "DecodeParms");
			Changed(new byte[0]);
		}

		/// <summary>Flate-compresses data that is not compressed yet.</summary>
		public void Compress() { CompressFlate(false, -1); }

		public bool CompressFlate(bool force, int level) { return Encode(PdfFilters.Flate, force, level); }
		public bool CompressAsciiHex(bool force) { return Encode(PdfFilters.AsciiHex, force, -1); }
		public bool CompressAscii85(bool force) { return Encode(PdfFilters.Ascii85, force, -1); }
		public bool CompressRunLength(bool force) { return Encode(PdfFilters.RunLength, force, -1); }

		/// <summary>Brotli compression at a quality of 0 to 11: a zero status on success.</summary>
		public int CompressBrotli(int level) { return Encode(PdfFilters.Brotli, false, level) ? 0 : -1; }

		/// <summary>
		/// Encodes the data with a filter, which goes first in the filter list. Without force,
		/// data that is already encoded is left as it is and false is returned.
		/// </summary>
		private bool Encode(string filter, bool force, int level)
		{
			if (O.Data == null) O.Data = new byte[0];
			List<string> filters = Filters(O);
			if (filters.Count > 0 && !force) return false;
			byte[] encoded = PdfFilters.Encode(filter, O.Data, level);
			List<NAtom> parms = Parms(O, filters.Count);
			filters.Insert(0, filter);
			parms.Insert(0, default(NAtom));
			SetFilters(O, filters, parms);
			Changed(encoded);
			return true;
		}

		/// <summary>Decodes every filter it can; true when no filter is left.</summary>
		public bool Decompress()
		{
			List<string> filters = Filters(O);
			if (filters.Count == 0) return true;
			List<NAtom> parms = Parms(O, filters.Count);
			byte[] data = O.Data ?? new byte[0];
			int done = 0;
			try
			{
				for (; done < filters.Count; done++)
				{
					if (!PdfFilters.CanDecode(filters[done])) break;
					data = DecodeOne(filters[done], parms[done], data);
				}
			}
			catch (Exception)
			{
				return false;
			}
			if (done == 0) return false;
			filters.RemoveRange(0, done);
			parms.RemoveRange(0, done);
			SetFilters(O, filters, parms);
			Changed(data);
			return filters.Count == 0;
		}

		/// <summary>The fully decoded data, or null when a filter cannot be decoded.</summary>
		internal static byte[] DecodeAll(PdfObject obj, bool partial)
		{
			List<string> filters = Filters(obj);
			List<NAtom> parms = Parms(obj, filters.Count);
			byte[] data = obj.Data ?? new byte[0];
			for (int i = 0; i < filters.Count; i++)
			{
				if (!PdfFilters.CanDecode(filters[i])) return partial ? data : null;
				try { data = DecodeOne(filters[i], parms[i], data); }
				catch (Exception) { return partial ? data : null; }
			}
			return data;
		}

		private static byte[] DecodeOne(string filter, NAtom parms, byte[] data)
		{
			return PdfFilters.Decode(filter, data, ParmInt(parms, "Predictor", 1), ParmInt(parms, "Colors", 1),
				ParmInt(parms, "BitsPerComponent", 8), ParmInt(parms, "Columns", 1), ParmInt(parms, "EarlyChange", 1));
		}

		private static int ParmInt(NAtom parms, string key, int defaultValue)
		{
			double d;
			return AtomOps.TryGetNumber(AtomOps.DictGet(parms, key), out d) ? (int)d : defaultValue;
		}

		/// <summary>The filter names of a stream, first to last.</summary>
		internal static List<string> Filters(PdfObject obj)
		{
			List<string> result = new List<string>();
			NAtom filter = AtomOps.DictGet(obj.Atom, "Filter");
			if (obj.Store != null) filter = obj.Store.Resolve(filter);
			string name;
			if (AtomOps.TryGetName(filter, out name)) result.Add(name);
			else
			{
				int n = AtomOps.ArrayCount(filter);
				for (int i = 0; i < n; i++)
				{
					NAtom item = AtomOps.ArrayGet(filter, i);
					if (obj.Store != null) item = obj.Store.Resolve(item);
					if (AtomOps.TryGetName(item, out name)) result.Add(name);
				}
			}
			return result;
		}

		private static List<NAtom> Parms(PdfObject obj, int count)
		{
			List<NAtom> result = new List<NAtom>();
			NAtom parms = AtomOps.DictGet(obj.Atom, "DecodeParms");
			if (obj.Store != null) parms = obj.Store.Resolve(parms);
			if (AtomOps.IsDict(parms)) result.Add(parms);
			else
			{
				int n = AtomOps.ArrayCount(parms);
				for (int i = 0; i < n; i++)
				{
					NAtom item = AtomOps.ArrayGet(parms, i);
					if (obj.Store != null) item = obj.Store.Resolve(item);
					result.Add(AtomOps.IsDict(item) ? item : default(NAtom));
				}
			}
			while (result.Count < count) result.Add(default(NAtom));
			return result;
		}

		private static void SetFilters(PdfObject obj, List<string> filters, List<NAtom> parms)
		{
			if (filters.Count == 0)
			{
				AtomOps.DictRemove(obj.Atom, "Filter");
				AtomOps.DictRemove(obj.Atom, "DecodeParms");
				return;
			}
			if (filters.Count == 1) AtomOps.DictSet(obj.Atom, "Filter", AtomOps.NewName(filters[0]));
			else
			{
				NAtom array = AtomOps.NewArray();
				foreach (string f in filters) AtomOps.ArrayAdd(array, AtomOps.NewName(f));
				AtomOps.DictSet(obj.Atom, "Filter", array);
			}
			bool anyParms = false;
			foreach (NAtom p in parms) if (!p.IsNull) anyParms = true;
			if (!anyParms) AtomOps.DictRemove(obj.Atom, "DecodeParms");
			else if (filters.Count == 1) AtomOps.DictSet(obj.Atom, "DecodeParms", parms[0]);
			else
			{
				NAtom array = AtomOps.NewArray();
				foreach (NAtom p in parms) AtomOps.ArrayAdd(array, p.IsNull ? AtomOps.NewNull() : p);
				AtomOps.DictSet(obj.Atom, "DecodeParms", array);
			}
		}

		private static CompressionType TypeOfFilter(string name)
		{
			switch (name)
			{
				case "FlateDecode": case "Fl": return CompressionType.Flate;
				case "ASCIIHexDecode": case "AHx": return CompressionType.AsciiHex;
				case "ASCII85Decode": case "A85": return CompressionType.Ascii85;
				case "RunLengthDecode": case "RL": return CompressionType.RunLength;
				case "LZWDecode": case "LZW": return CompressionType.Lzw;
				case "DCTDecode": case "DCT": return CompressionType.Jpeg;
				case "JPXDecode": return CompressionType.Jpx;
				case "JBIG2Decode": return CompressionType.Jbig2;
				case "CCITTFaxDecode": case "CCF": return CompressionType.Ccitt;
				case "BrotliDecode": return CompressionType.Brotli;
			}
			return CompressionType.Unknown;
		}
	}
}
