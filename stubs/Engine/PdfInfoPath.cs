// Stand-in for the native engine (see README, "Stand-ins"): the GetInfo/SetInfo paths of an object.
// A path is a chain of entry names separated by '/', '.' or ':'; "Name[n]" picks item n of an array
// ("Name[*]" appends when setting); references on the way are followed. The last part may give
// the form of the value: "@Id"/":Ref" (object number of a reference), "@Name"/":Name",
// "@Text"/"@String"/":Text" (text string), "@Integer"/":Num", "@Boolean"/":Bool", "@Date",
// ":Rect" ("l b r t"), ":Obj" (PDF syntax), "@Null"/":Del" (remove). "Stream" as the last part is
// the stream data of the object reached. Without a form, Get gives names without the slash, text
// strings as text, and other values in PDF syntax; Set reads the value as PDF syntax, a bare word
// as a name and other text as a text string, and an empty value removes the entry. Paths starting
// "GetMediaBox", "GetCropBox", "GetTrimBox", "GetBleedBox" or "GetArtBox" (or "Set...") read and
// set a page box as "l b r t" (CropBox defaults to MediaBox, the others to CropBox); a page box
// key set to a rectangle string is written as an array. Setting "Stream" drops Filter and DecodeParms.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace WebAlvetor.ABCpdf14.Internal
{
	/// <summary>Info paths on engine objects (managed stand-in).</summary>
	internal static class PdfInfoPath
	{
		private static readonly Encoding Latin1 = Encoding.GetEncoding(28591);

		private sealed class Step
		{
			public string Key;
			public int Index = -1;
			public bool Append;
		}

		private static string FormOf(string part)
		{
			switch (part)
			{
				case "@Id": case "Ref": return "Ref";
				case "@Name": case "Name": return "Name";
				case "@Text": case "@String": case "Text": return "Text";
				case "@Integer": case "Num": return "Num";
				case "@Boolean": case "Bool": return "Bool";
				case "@Date": return "Text";
				case "Rect": return "Rect";
				case "Obj": return "Obj";
				case "@Null": case "Del": return "Del";
			}
			return null;
		}

		private static List<Step> Parse(string path, out string form, out bool stream)
		{
			form = null;
			stream = false;
			List<string> parts = new List<string>();
			StringBuilder sb = new StringBuilder();
			foreach (char c in path ?? string.Empty)
			{
				if (c == '/' || c == '.' || c == ':') { parts.Add(sb.ToString()); sb.Clear(); }
				else sb.Append(c);
			}
			parts.Add(sb.ToString());
			parts.RemoveAll(p => p.Length == 0);
			if (parts.Count > 0)
			{
				string f = FormOf(parts[parts.Count - 1]);
				// A form word is only a form when something comes before it.
				if (f != null && (parts.Count > 1 || parts[0].StartsWith("@"))) { form = f; parts.RemoveAt(parts.Count - 1); }
			}
			if (parts.Count > 0 && parts[parts.Count - 1] == "Stream") { stream = true; parts.RemoveAt(parts.Count - 1); }
			List<Step> steps = new List<Step>();
			foreach (string part in parts)
			{
				Step step = new Step();
				int open = part.IndexOf('[');
				if (open >= 0)
				{
					step.Key = part.Substring(0, open);
					string inner = part.Substring(open + 1).TrimEnd(']');
					int index;
					if (inner == "*" || inner.Length == 0) step.Append = true;
					else if (int.TryParse(inner, NumberStyles.Integer, CultureInfo.InvariantCulture, out index)) step.Index = index;
				}
				else step.Key = part;
				steps.Add(step);
			}
			return steps;
		}

		private static readonly string[] sBoxes = { "MediaBox", "CropBox", "TrimBox", "BleedBox", "ArtBox" };

		/// <summary>The page box a "Get...Box" or "Set...Box" command path names, or null.</summary>
		private static string BoxCommand(string path)
		{
			if (path == null || path.Length < 9 || !(path.StartsWith("Get", StringComparison.Ordinal) || path.StartsWith("Set", StringComparison.Ordinal))) return null;
			foreach (string box in sBoxes)
				if (string.CompareOrdinal(path, 3, box, 0, box.Length) == 0) return box;
			return null;
		}

		/// <summary>The value at a path, or null when there is none.</summary>
		public static string Get(PdfObject obj, string path)
		{
			string command = BoxCommand(path);
			if (command != null)
			{
				if (path.StartsWith("Set", StringComparison.Ordinal)) return null;
				double[] box = PdfPages.Box(obj, command);
				return box == null ? null : string.Format(CultureInfo.InvariantCulture, "{0} {1} {2} {3}", box[0], box[1], box[2], box[3]);
			}
			string form;
			bool stream;
			List<Step> steps = Parse(path, out form, out stream);
			PdfStore store = obj.Store;
			PdfObject holder = obj;
			NAtom value = obj.Atom;
			NAtom last = value;
			foreach (Step step in steps)
			{
				value = Resolve(store, value, ref holder);
				if (step.Key.Length > 0) value = AtomOps.DictGet(value, step.Key);
				if (step.Index >= 0 || step.Append)
				{
					last = value;
					value = Resolve(store, value, ref holder);
					if (step.Append) return AtomOps.ArrayCount(value).ToString(CultureInfo.InvariantCulture);
					value = AtomOps.ArrayGet(value, step.Index);
				}
				last = value;
				if (AtomOps.IsNull(value)) return null;
			}
			if (stream)
			{
				Resolve(store, value, ref holder);
				if (holder == null || holder.Data == null) return null;
				byte[] data = NStreamObject.DecodeAll(holder, true);
				return Latin1.GetString(data);
			}
			if (AtomOps.IsNull(last)) return null;
			switch (form)
			{
				case "Ref":
					{
						int id;
						return AtomOps.TryGetRef(last, out id) ? id.ToString(CultureInfo.InvariantCulture) : null;
					}
				case "Obj": return AtomOps.ToText(last);
			}
			NAtom direct = store == null ? last : store.Resolve(last);
			if (AtomOps.IsNull(direct)) return null;
			string text;
			switch (form)
			{
				case "Name": return AtomOps.TryGetName(direct, out text) ? text : null;
				case "Text": return AtomOps.TryGetString(direct, out text) ? text : null;
				case "Num":
					{
						double d;
						return AtomOps.TryGetNumber(direct, out d) ? d.ToString(CultureInfo.InvariantCulture) : null;
					}
				case "Bool":
					{
						bool b;
						return AtomOps.TryGetBool(direct, out b) ? (b ? "true" : "false") : null;
					}
				case "Rect":
					{
						if (AtomOps.ArrayCount(direct) != 4) return null;
						double[] v = new double[4];
						for (int i = 0; i < 4; i++)
							if (!AtomOps.TryGetNumber(store == null ? AtomOps.ArrayGet(direct, i) : store.Resolve(AtomOps.ArrayGet(direct, i)), out v[i])) return null;
						return string.Format(CultureInfo.InvariantCulture, "{0} {1} {2} {3}", Math.Min(v[0], v[2]), Math.Min(v[1], v[3]), Math.Max(v[0], v[2]), Math.Max(v[1], v[3]));
					}
			}
			if (AtomOps.TryGetName(direct, out text)) return text;
			if (AtomOps.TryGetString(direct, out text)) return text;
			return AtomOps.ToText(direct);
		}

		private static NAtom Resolve(PdfStore store, NAtom value, ref PdfObject holder)
		{
			for (int i = 0; i < 100; i++)
			{
				int id;
				if (store == null || !AtomOps.TryGetRef(value, out id)) return value;
				holder = store.Get(id);
				if (holder == null) return default(NAtom);
				value = holder.Atom;
			}
			return default(NAtom);
		}

		/// <summary>Sets (or removes) the value at a path, creating dictionaries on the way.</summary>
		public static void Set(PdfObject obj, string path, string value)
		{
			string command = BoxCommand(path);
			if (command != null)
			{
				// "Get...Box" and "Set...Box" both set the box (an empty value removes it).
				NAtom box = MakeValue(obj.Store, "Rect", value);
				if (box.IsNull) AtomOps.DictRemove(obj.Atom, command);
				else AtomOps.DictSet(obj.Atom, command, box);
				return;
			}
			string form;
			bool stream;
			List<Step> steps = Parse(path, out form, out stream);
			PdfStore store = obj.Store;
			PdfObject holder = obj;
			if (steps.Count == 0 && !stream)
			{
				if (form == null && value != null) obj.Atom = MakeValue(store, null, value);
				return;
			}
			NAtom container = obj.Atom;
			for (int s = 0; s < steps.Count; s++)
			{
				Step step = steps[s];
				bool lastStep = s == steps.Count - 1 && !stream;
				container = Resolve(store, container, ref holder);
				if (!AtomOps.IsDict(container) && !(step.Key.Length == 0 && AtomOps.IsArray(container))) return;
				if (step.Index < 0 && !step.Append)
				{
					if (lastStep)
					{
						// A page box given as a rectangle string ("l b r t") is written as an array.
						bool rect = form == null && !string.IsNullOrEmpty(value) && Array.IndexOf(sBoxes, step.Key) >= 0 && NRect.Parse(value) != null;
						NAtom made = MakeValue(store, rect ? "Rect" : form, value);
						if (made.IsNull) AtomOps.DictRemove(container, step.Key);
						else AtomOps.DictSet(container, step.Key, made);
						return;
					}
					NAtom next = AtomOps.DictGet(container, step.Key);
					if (AtomOps.IsNull(next))
					{
						next = AtomOps.NewDict();
						AtomOps.DictSet(container, step.Key, next);
					}
					container = next;
					continue;
				}
				NAtom array = step.Key.Length == 0 ? container : AtomOps.DictGet(container, step.Key);
				array = Resolve(store, array, ref holder);
				if (!AtomOps.IsArray(array))
				{
					array = AtomOps.NewArray();
					AtomOps.DictSet(container, step.Key, array);
				}
				if (lastStep)
				{
					NAtom made = MakeValue(store, form, value);
					if (step.Append) { if (!made.IsNull) AtomOps.ArrayAdd(array, made); }
					else if (step.Index < AtomOps.ArrayCount(array))
					{
						if (made.IsNull) AtomOps.ArrayRemoveAt(array, step.Index);
						else AtomOps.ArraySet(array, step.Index, made);
					}
					else if (!made.IsNull)
					{
						while (AtomOps.ArrayCount(array) < step.Index) AtomOps.ArrayAdd(array, AtomOps.NewNull());
						AtomOps.ArrayAdd(array, made);
					}
					return;
				}
				if (step.Append || step.Index >= AtomOps.ArrayCount(array))
				{
					NAtom dict = AtomOps.NewDict();
					AtomOps.ArrayAdd(array, dict);
					container = dict;
				}
				else container = AtomOps.ArrayGet(array, step.Index);
			}
			if (stream)
			{
				Resolve(store, container, ref holder);
				if (holder == null) return;
				// The data is set as it is, so the filters it was encoded with no longer apply.
				AtomOps.DictRemove(holder.Atom, "Filter");
				AtomOps.DictRemove(holder.Atom, "DecodeParms");
				new NStreamObject(new NIndirectObject(holder)).SetText(value);
			}
		}

		/// <summary>The atom for a value in the given form; null means remove.</summary>
		private static NAtom MakeValue(PdfStore store, string form, string value)
		{
			switch (form)
			{
				case "Del": return default(NAtom);
				case "Ref":
					{
						int id;
						if (!int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out id) || id <= 0) return default(NAtom);
						PdfObject target = store == null ? null : store.Get(id);
						return AtomOps.NewRef(id, target == null ? 0 : target.Gen);
					}
				case "Name": return AtomOps.NewName(value ?? string.Empty);
				case "Text": return AtomOps.NewString(value ?? string.Empty);
				case "Num":
					{
						double d;
						return double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out d) ? AtomOps.NewNumber(d) : default(NAtom);
					}
				case "Bool": return AtomOps.NewBool(value == "true" || value == "1");
				case "Rect":
					{
						NRect rect = new NRect();
						try { rect.String = value; } catch (FormatException) { return default(NAtom); }
						NAtom array = AtomOps.NewArray();
						foreach (double d in new[] { rect.Left, rect.Bottom, rect.Right, rect.Top }) AtomOps.ArrayAdd(array, AtomOps.NewNumber(d));
						return array;
					}
			}
			if (string.IsNullOrEmpty(value)) return default(NAtom);
			NAtom parsed = AtomOps.TryParse(value);
			if (!AtomOps.IsNull(parsed) && !AtomOps.IsOperator(parsed)) return parsed;
			foreach (char c in value)
				if (char.IsWhiteSpace(c) || "()<>[]{}/%".IndexOf(c) >= 0) return AtomOps.NewString(value);
			return AtomOps.NewName(value);
		}
	}
}
