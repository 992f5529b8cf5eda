/*
 * Static helpers for page and form content: removing a named resource from a page, reading a
 * number tree into a dictionary and writing one back with sorted keys, parsing a
 * semicolon-separated style string, and getting or setting the content bytes of pages and form
 * XObjects.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using WebAlvetor.ABCpdf14.Objects;
using WebAlvetor.ABCpdf14.Atoms;

namespace WebAlvetor.ABCpdf14.Operations {
	class StructUtils {
		public StructUtils() {
			
		}

		/// <summary>
		/// Resolves the page's resources, then the sub-dictionary under type, and removes name from
		/// it.
		/// </summary>
		public static void RemoveResource(Page page, string type, string name) {
			Atom resources = page.Resolve(Atom.GetItem(page.Atom, AB("環璯璣璴璻環")));
			Atom.RemoveItem(page.Resolve(Atom.GetItem(resources, type)), name);
		}

		public static Dictionary<int, Atom> LoadNumberTree(IndirectObject io, DictAtom root) {
			Dictionary<int, Atom> result = new Dictionary<int, Atom>();
			ReadNumberTree(io, root, result);
			return result;
		}

		/// <summary>
		/// Visits child nodes depth-first before this node's own pairs, and a duplicate key keeps
		/// the value read last. A null node ends that branch.
		/// </summary>
		static void ReadNumberTree(IndirectObject io, DictAtom node, Dictionary<int, Atom> result) {
			if (node == null) return;
			int i, c;
			ArrayAtom kids = io.Resolve(Atom.GetItem(node, AB("傇偞傈焗牓瑁牌"))) as ArrayAtom;
			if (kids != null)
				foreach (Atom a in kids)
					ReadNumberTree(io, io.Resolve(a) as DictAtom, result);
			ArrayAtom nums = io.Resolve(Atom.GetItem(node, AB("傇偞傈環留"))) as ArrayAtom;
			// Entries come in key, value pairs: for [3 a 7 b], i takes 0 and 2, giving 3→a and
			// 7→b.
			for (c = nums == null ? 0 : nums.Count, i = 0; i < c; i += 2) {
				NumAtom key = nums[i] as NumAtom;
				result[key.Num] = nums[i + 1];
			}
		}

		/// <summary>
		/// Writes one flat node holding every pair, with keys in ascending order: keys 7 and 3 give
		/// [3 a 7 b].
		/// </summary>
		public static IndirectObject SaveNumberTree(Dictionary<int, Atom> tree, ObjectSoup soup) {
			var result = IndirectObject.FromString(AB("傇偞傈珻留牋珠珽璭牦珕璮牔牕瑂牞"));
			soup.Add(result);
			ArrayAtom nums = Atom.GetItem(result.Atom, AB("傇偞傈環留")) as ArrayAtom;

			var l = new List<int>(tree.Keys);
			l.Sort();
			foreach (int num in l) {
				nums.Add(num);
				nums.Add(tree[num]);
			}

			return result;
		}

		/// <summary>
		/// Names are trimmed and lowercased, and values are trimmed. For example, "Color: Red; ;:x"
		/// gives color→Red, and ":x" is skipped because the colon must follow at least one
		/// character. A later duplicate name overwrites an earlier one.
		/// </summary>
		public static Dictionary<string, string> ParseStyle(string style) {
			int p;
			Dictionary<string, string> result = new Dictionary<string, string>();
			foreach (string bit in style.Split(new char[] { ';' })) {
				p = bit.IndexOf(':');
				if (p > 0) {
					string name = bit.Substring(0, p).Trim().ToLowerInvariant();
					string value = bit.Substring(p + 1).Trim();
					result[name] = value;
				}
			}
			return result;
		}

		/// <summary>
		/// Annotations yield an empty array and any other type yields null, so callers can tell the
		/// two cases apart.
		/// </summary>
		public static byte[] GetContentData(IndirectObject io) {
			Page page = io as Page;
			if (page != null)
				return page.GetContentData();

			FormXObject xo = io as FormXObject;
			if (xo != null)
				return xo.GetData(true);

			if (io is Annotation)
				return new byte[0];

			return null;
		}

		/// <summary>
		/// A form XObject is recompressed after the write and returned itself. Any type other than
		/// a page or form XObject returns null.
		/// </summary>
		public static StreamObject SetContentData(IndirectObject io, byte[] data, int index, int count) {
			Page page = io as Page;
			if (page != null)
				return page.SetContentData(data, index, count, true);

			FormXObject xo = io as FormXObject;
			if (xo != null) {
				xo.SetData(data, index, count, true);
				xo.CompressFlate();
				return xo;
			}
			return null;
		}
	}
}
