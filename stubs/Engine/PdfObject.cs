// Stand-in for the native engine (see README, "Stand-ins"): one indirect object of the object store.
// It holds the object's ID and generation, its atom (NAtom), and for a stream object the encoded
// stream data. The revision it was read from and its serialized form at read time are kept, so an
// incremental save writes only the objects that changed.
using System;

namespace WebAlvetor.ABCpdf14.Internal
{
	/// <summary>An indirect object of the engine's object store.</summary>
	internal sealed class PdfObject
	{
		/// <summary>The object number; zero until the object is added to a store.</summary>
		public int Id;
		/// <summary>The generation number.</summary>
		public int Gen;
		/// <summary>The object's value.</summary>
		public NAtom Atom;
		/// <summary>The encoded stream data, or null when the object is not a stream.</summary>
		public byte[] Data;
		/// <summary>The store holding the object, or null.</summary>
		public PdfStore Store;
		/// <summary>The revision the object was read from (1 = oldest); zero when it was not read.</summary>
		public int Revision;
		/// <summary>The minimum PDF version (times ten) the object needs.</summary>
		public int Version;
		/// <summary>The Adobe extension level base version and level; level int.MinValue = none.</summary>
		public int AdbeBase, AdbeLevel = int.MinValue;
		/// <summary>The serialized form when read, for incremental saves; null for new objects.</summary>
		public string ReadText;
		/// <summary>A cached decompressed copy of the stream data.</summary>
		public byte[] Decompressed;
		/// <summary>An image's setting to fix corrupt data (kept; the pixel work is not rebuilt).</summary>
		public bool AutoFix;

		public PdfObject(NAtom atom)
		{
			Atom = atom;
		}

		/// <summary>Whether the object is a stream.</summary>
		public bool IsStream { get { return Data != null; } }

		/// <summary>The object's value in PDF syntax, followed for a stream by its data length.</summary>
		public string ContentKey()
		{
			string text = AtomOps.ToText(Atom);
			if (Data != null)
			{
				text += "\nstream " + Data.Length.ToString() + " " + Hash(Data).ToString();
			}
			return text;
		}

		/// <summary>A hash of bytes (FNV-1a).</summary>
		public static int Hash(byte[] data)
		{
			unchecked
			{
				int h = (int)2166136261;
				foreach (byte b in data) h = (h ^ b) * 16777619;
				return h;
			}
		}

		/// <summary>A deep copy outside any store.</summary>
		public PdfObject Clone()
		{
			PdfObject copy = new PdfObject(AtomOps.Clone(Atom));
			copy.Gen = 0;
			copy.Data = Data == null ? null : (byte[])Data.Clone();
			copy.Version = Version;
			copy.AdbeBase = AdbeBase;
			copy.AdbeLevel = AdbeLevel;
			return copy;
		}
	}
}
