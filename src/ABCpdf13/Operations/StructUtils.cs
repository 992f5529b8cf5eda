/*
 * Static helpers for structure work: removing a named page resource, and flattening a number tree
 * into a dictionary and writing it back as one node. They also split inline style strings and get
 * or set the content bytes of pages and form XObjects.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;
using WebAlvetor.ABCpdf13.Serialize;

namespace WebAlvetor.ABCpdf13.Operations
{
    internal class StructUtils
    {
        public StructUtils()
        {
        }
        /// <summary>
        /// Resolves the page's Resources, then the subdictionary named by type, and removes the
        /// entry called name from it.
        /// </summary>
        public static void RemoveResource(Page page, string type, string name)
        {
            Atom resources = page.Resolve(Atom.GetItem(page.Atom, "Resources"));
            Atom.RemoveItem(page.Resolve(Atom.GetItem(resources, type)), name);
        }
        public static Dictionary<int, Atom> LoadNumberTree(IndirectObject io, DictAtom root)
        {
            Dictionary<int, Atom> tree = new Dictionary<int, Atom>();
            LoadNumberTree2(io, root, tree);
            return tree;
        }
        /// <summary>
        /// Recurses into Kids before reading this node's Nums, so on a duplicate key the later
        /// value wins. Kids that are not dictionaries arrive as null and are skipped.
        /// </summary>
        private static void LoadNumberTree2(IndirectObject io, DictAtom root, Dictionary<int, Atom> tree)
        {
            if (root != null)
            {
                if (io.Resolve(Atom.GetItem(root, "Kids")) is ArrayAtom kids) foreach (Atom kid in kids)
                        LoadNumberTree2(io, kid as DictAtom, tree);
                ArrayAtom nums = io.Resolve(Atom.GetItem(root, "Nums")) as ArrayAtom;
                int nc = nums != null ? nums.Count : 0;
                // Nums holds key/value pairs: even indexes are numeric keys and the following item
                // is the value.
                for (int n = 0; n < nc; n += 2)
                {
                    NumAtom numa = nums[n] as NumAtom;
                    tree[numa.Num] = nums[n + 1];
                }
            }
        }
        /// <summary>
        /// Writes every entry into a single Nums array on a new object added to the soup. Keys are
        /// sorted so the pairs are in ascending order, e.g. {5:a, 2:b} becomes [2 b 5 a].
        /// </summary>
        public static IndirectObject SaveNumberTree(Dictionary<int, Atom> tree, ObjectSoup soup)
        {
            IndirectObject child = IndirectObject.FromString("<< /Nums [] >>");
            soup.Add(child);
            ArrayAtom array = Atom.GetItem(child.Atom, "Nums") as ArrayAtom;
            List<int> keys = new List<int>(tree.Keys);
            keys.Sort();
            foreach (int key in keys)
            {
                array.Add(key);
                array.Add(tree[key]);
            }
            return child;
        }
        /// <summary>
        /// Splits on ';' and then on the first ':'. For example, "Color: Red; x" gives {"color":
        /// "Red"}. Keys are lowercased and values keep their case. Segments without a colon, or
        /// starting with one, are dropped, and a repeated key keeps its last value.
        /// </summary>
        public static Dictionary<string, string> ParseStyle(string style)
        {
            int n;
            Dictionary<string, string> styles = new Dictionary<string, string>();
            string[] style_split = style.Split(';');
            foreach (string s in style_split)
            {
                n = s.IndexOf(':');
                if (n > 0)
                {
                    string key = s.Substring(0, n).Trim().ToLowerInvariant();
                    string val = s.Substring(n + 1).Trim();
                    styles[key] = val;
                }
            }
            return styles;
        }
        /// <summary>
        /// Annotations give an empty array, while any other object type gives null.
        /// </summary>
        public static byte[] GetContentData(IndirectObject io)
        {
            if (io is Page) return (io as Page).GetContentData();
            if (io is FormXObject) return (io as FormXObject).GetData(true);
            if (io is Annotation) return new byte[0];
            return null;
        }
        /// <summary>
        /// Forms get their data replaced and Flate-compressed, and the form itself is returned.
        /// Pages return the stream that SetContentData reports, and other types return null.
        /// </summary>
        public static StreamObject SetContentData(IndirectObject io, byte[] data, int index, int count)
        {
            if (io is Page) return (io as Page).SetContentData(data, index, count, true);
            if (io is FormXObject)
            {
                (io as FormXObject).SetData(data, index, count, true);
                (io as FormXObject).CompressFlate();
                return io as FormXObject;
            }
            return null;
        }
    }
}
