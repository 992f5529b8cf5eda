// Stand-in for the native engine (see README, "Stand-ins"): the handle of an indirect object.
// It gives the object's ID, generation, atom and stream data, and answers the property and method
// codes (ObjectMethod) the managed classes call: page tree, page content layers, annotations,
// form fields and their appearances, revision, hashes and the text form. Codes for work that is
// not rebuilt (rendering, text and content analysis, recolouring) give empty results.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;

namespace WebAlvetor.ABCpdf14.Internal
{
	/// <summary>The handle of an engine indirect object (managed stand-in).</summary>
	internal struct NIndirectObject
	{
		internal PdfObject O;

		internal NIndirectObject(PdfObject obj)
		{
			O = obj;
		}

		/// <summary>A new object outside any store, parsed from PDF syntax. Text that is null or
		/// does not parse gives an empty dictionary.</summary>
		public static NIndirectObject NewFromString(string value)
		{
			NAtom atom = value == null ? default(NAtom) : AtomOps.TryParse(value);
			if (AtomOps.IsNull(atom)) atom = AtomOps.NewDict();
			return new NIndirectObject(new PdfObject(atom));
		}

		public bool IsNull { get { return O == null; } }
		/// <summary>Whether this is the engine's minus-one handle: the stand-in never gives one.</summary>
		public bool IsMinusOne { get { return false; } }
		public string AddressString { get { return O == null ? "0" : O.GetHashCode().ToString(); } }

		public static bool NativeSame(NIndirectObject a, NIndirectObject b) { return a.O == b.O; }

		public void Delete() { }

		public int ID { get { return O.Id; } }
		public int Gen { get { return O.Gen; } }
		public int Version { get { return O.Version; } set { O.Version = value; } }
		public int Alive { get { return O != null ? 1 : 0; } }
		public int Hash { get { return O == null ? 0 : O.GetHashCode(); } }
		/// <summary>Whether a font writes vertically: its CMap (a name ending in -V, or a stream with /WMode 1).</summary>
		public bool Vertical
		{
			get
			{
				NAtom encoding = AtomOps.DictGet(O.Atom, "Encoding");
				if (O.Store != null) encoding = O.Store.Resolve(encoding);
				string name;
				double mode;
				if (AtomOps.TryGetName(encoding, out name)) return name.EndsWith("-V", StringComparison.Ordinal);
				return AtomOps.TryGetNumber(AtomOps.DictGet(encoding, "WMode"), out mode) && mode == 1;
			}
		}

		public bool get_AdbeExtLevel(ref int baseVersion, ref int extensionLevel)
		{
			if (O.AdbeLevel == int.MinValue) return false;
			baseVersion = O.AdbeBase;
			extensionLevel = O.AdbeLevel;
			return true;
		}

		public void set_AdbeExtLevel(int baseVersion, int extensionLevel)
		{
			O.AdbeBase = baseVersion;
			O.AdbeLevel = extensionLevel;
		}

		public NAtom get_Atom() { return O.Atom; }

		private bool GetBox(string name, NRect rect)
		{
			double[] box = PdfPages.Box(O, name);
			if (box == null) return false;
			rect.Left = box[0]; rect.Bottom = box[1]; rect.Right = box[2]; rect.Top = box[3];
			return true;
		}

		public bool get_MediaBox(NRect rect) { return GetBox("MediaBox", rect); }
		public bool get_CropBox(NRect rect) { return GetBox("CropBox", rect); }
		public bool get_TrimBox(NRect rect) { return GetBox("TrimBox", rect); }
		public bool get_BleedBox(NRect rect) { return GetBox("BleedBox", rect); }
		public bool get_ArtBox(NRect rect) { return GetBox("ArtBox", rect); }

		/// <summary>The page's user unit (1 when it has none).</summary>
		public double UserUnit
		{
			get
			{
				double d;
				return AtomOps.TryGetNumber(AtomOps.DictGet(O.Atom, "UserUnit"), out d) && d > 0 ? d : 1;
			}
		}

		public void set_Atom(NAtom atom)
		{
			O.Atom = AtomOps.IsNull(atom) ? AtomOps.NewNull() : atom;
			O.Decompressed = null;
		}

		public bool DataEquals(NIndirectObject other)
		{
			byte[] a = O.Data, b = other.O == null ? null : other.O.Data;
			if (a == null || b == null) return a == b;
			if (a.Length != b.Length) return false;
			for (int i = 0; i < a.Length; i++) if (a[i] != b[i]) return false;
			return true;
		}

		public NIndirectObject Clone() { return new NIndirectObject(O.Clone()); }

		/// <summary>A copy of the object with its stream data decoded, in the same store slot.</summary>
		public NIndirectObject Transcode()
		{
			PdfObject copy = O.Clone();
			if (copy.Data != null) new NStreamObject(new NIndirectObject(copy)).Decompress();
			if (O.Store != null) O.Store.Put(O.Id, copy);
			copy.Gen = O.Gen;
			return new NIndirectObject(copy);
		}

		public ObjectTypeEx TypeEx { get { return new ObjectTypeEx(PdfTypes.TypeOf(O), O.IsStream); } }

		public DecompressedStream GetStreamRawData(bool release)
		{
			if (O.Data == null) return null;
			byte[] data = O.Decompressed ?? NStreamObject.DecodeAll(O, false);
			if (data == null) return null;
			O.Decompressed = release ? null : data;
			return new DecompressedStream(data);
		}

		public void ClearStreamRawData() { O.Decompressed = null; }

		/// <summary>The value of an info path (see PdfInfoPath; the info entries of a metadata stream, PdfXmp).</summary>
		public string GetInfo(string path, string defaultValue = null)
		{
			string[] xmp = PdfXmp.Entry(O, path);
			string value = xmp != null ? PdfXmp.Get(O, xmp) : PdfInfoPath.Get(O, path);
			return value ?? defaultValue ?? string.Empty;
		}

		public void SetInfo(string path, string value)
		{
			string[] xmp = PdfXmp.Entry(O, path);
			if (xmp != null) PdfXmp.Set(O, xmp, value);
			else PdfInfoPath.Set(O, path, value);
		}

		public int get_PropInt32(ObjectMethod method, int index = 0)
		{
			PdfStore store = O.Store;
			switch (method)
			{
				case ObjectMethod.Revision: return O.Revision;
				case ObjectMethod.Stamp: return PdfForms.Stamp(O);
				case ObjectMethod.DataHash: return O.Data == null ? 0 : PdfObject.Hash(O.Data);
				case ObjectMethod.Pages:
				case ObjectMethod.Outline:
					{
						NAtom target = AtomOps.DictGet(O.Atom, method == ObjectMethod.Pages ? "Pages" : "Outlines");
						int id;
						return AtomOps.TryGetRef(target, out id) ? id : 0;
					}
				case ObjectMethod.Parent:
					{
						int id;
						return AtomOps.TryGetRef(AtomOps.DictGet(O.Atom, "Parent"), out id) ? id : 0;
					}
				case ObjectMethod.Count:
					{
						NAtom count = store == null ? AtomOps.DictGet(O.Atom, "Count") : store.Resolve(AtomOps.DictGet(O.Atom, "Count"));
						double d;
						return AtomOps.TryGetNumber(count, out d) ? (int)d : 0;
					}
				case ObjectMethod.Rotate:
					{
						NAtom rotate = PdfPages.Inherited(O, "Rotate");
						double d;
						return AtomOps.TryGetNumber(rotate, out d) ? (int)d : 0;
					}
				case ObjectMethod.Page:
					{
						int id;
						if (AtomOps.TryGetRef(AtomOps.DictGet(O.Atom, "P"), out id)) return id;
						return PdfOutlines.DestinationPage(O);
					}
			}
			return 0;
		}

		public void set_PropInt32(ObjectMethod method, int index, int value)
		{
			switch (method)
			{
				case ObjectMethod.Rotate: AtomOps.DictSet(O.Atom, "Rotate", AtomOps.NewNumber(value)); break;
				case ObjectMethod.Page: PdfOutlines.SetDestinationPage(O, value); break;
				case ObjectMethod.Detach: PdfOutlines.Detach(O); break;
				case ObjectMethod.Attach: PdfOutlines.Insert(O, O.Store == null ? null : O.Store.Get(value), int.MaxValue); break;
				case ObjectMethod.Insert: PdfOutlines.Insert(O, O.Store == null ? null : O.Store.Get(value), index); break;
			}
		}

		public bool get_PropBool(ObjectMethod method, int index = 0)
		{
			if (method == ObjectMethod.Open) return PdfOutlines.IsOpen(O);
			return false;
		}

		public void set_PropBool(ObjectMethod method, int index, bool value)
		{
			if (method == ObjectMethod.Open) PdfOutlines.SetOpen(O, value);
		}

		public string get_PropString(ObjectMethod method, int index = 0)
		{
			PdfStore store = O.Store;
			switch (method)
			{
				case ObjectMethod.Value: return AtomOps.ToText(O.Atom);
				case ObjectMethod.FieldNames: return PdfForms.FieldNames(O);
				case ObjectMethod.FieldIDs: return PdfForms.FieldIDs(O);
				case ObjectMethod.FullName: return PdfForms.FullName(O);
				case ObjectMethod.FieldType: return PdfForms.FieldType(O);
				case ObjectMethod.FieldValue: return PdfForms.GetValue(O);
				case ObjectMethod.FieldOptions: return PdfForms.Options(O);
				case ObjectMethod.UpdateAppearance: return PdfForms.UpdateAppearance(O);
				case ObjectMethod.Pages: return IdList(store == null ? default(NAtom) : store.Resolve(AtomOps.DictGet(O.Atom, "Kids")));
				case ObjectMethod.Layers:
					{
						NAtom contents = AtomOps.DictGet(O.Atom, "Contents");
						int id;
						if (AtomOps.TryGetRef(contents, out id) && store != null && store.Get(id) != null && !store.Get(id).IsStream)
							contents = store.Resolve(contents);
						if (AtomOps.TryGetRef(contents, out id)) return id.ToString();
						return IdList(contents);
					}
				case ObjectMethod.Annotations: return IdList(store == null ? default(NAtom) : store.Resolve(AtomOps.DictGet(O.Atom, "Annots")));
				case ObjectMethod.Title:
					{
						string title;
						return AtomOps.TryGetString(store == null ? AtomOps.DictGet(O.Atom, "Title") : store.Resolve(AtomOps.DictGet(O.Atom, "Title")), out title) ? title : string.Empty;
					}
				case ObjectMethod.Kids: return string.Join(",", PdfOutlines.Kids(O).ConvertAll(k => k.Id.ToString()));
				case ObjectMethod.Contents:
					{
						string text;
						return AtomOps.TryGetString(store == null ? AtomOps.DictGet(O.Atom, "Contents") : store.Resolve(AtomOps.DictGet(O.Atom, "Contents")), out text) ? text : string.Empty;
					}
				case ObjectMethod.Rect:
					{
						double[] box = PdfPages.Box(O, "Rect");
						return box == null ? string.Empty : string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0} {1} {2} {3}", box[0], box[1], box[2], box[3]);
					}
				case ObjectMethod.SubType:
					{
						string name;
						return AtomOps.TryGetName(AtomOps.DictGet(O.Atom, "Subtype"), out name) ? name : string.Empty;
					}
			}
			return string.Empty;
		}

		private static string IdList(NAtom array)
		{
			StringBuilder sb = new StringBuilder();
			int n = AtomOps.ArrayCount(array);
			for (int i = 0; i < n; i++)
			{
				int id;
				if (!AtomOps.TryGetRef(AtomOps.ArrayGet(array, i), out id)) continue;
				if (sb.Length > 0) sb.Append(',');
				sb.Append(id);
			}
			return sb.ToString();
		}

		public void set_PropString(ObjectMethod method, int index, string value)
		{
			switch (method)
			{
				case ObjectMethod.Title: AtomOps.DictSet(O.Atom, "Title", AtomOps.NewString(value ?? string.Empty)); break;
				case ObjectMethod.Contents: AtomOps.DictSet(O.Atom, "Contents", AtomOps.NewString(value ?? string.Empty)); break;
				case ObjectMethod.FieldValue: PdfForms.SetValue(O, value); break;
			}
		}

		public string InvokeMethod(ObjectMethod method, int a, int b, string c) { return null; }

		/// <summary>Engine reads by a numeric method code (validation reads of content) are not rebuilt: no result.</summary>
		public string InvokeMethod(int method, int a, int b, string c) { return null; }

		/// <summary>Engine methods on a page (recolouring, text to outlines) are not rebuilt: the page stays as it is.</summary>
		public string InvokeMethod(XMethod method, int a, int b, string c) { return null; }

		/// <summary>
		/// In this stub every method code and index give a zero pointer and a length of 0. No
		/// buffer is handed out, so there is nothing for FreeData to release.
		/// </summary>
		public void get_PropData(int method, int index, out IntPtr data, out int length)
		{
			data = IntPtr.Zero;
			length = 0;
		}

		/// <summary>
		/// The method code, index, pointer and length are all ignored, and nothing is stored.
		/// </summary>
		public void set_PropData(int method, int index, IntPtr data, int length) { }

		public static void FreeData(IntPtr data)
		{
			if (data != IntPtr.Zero) Marshal.FreeHGlobal(data);
		}
	}
}
