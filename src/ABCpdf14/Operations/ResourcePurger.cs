/*
 * Finds which XObject and font names a page's content stream and the form XObjects it draws
 * actually use, then rewrites each of those objects' resource dictionaries to keep only those
 * entries. Scan walks from the page through nested forms and stores one RezInfo per object ID in
 * _infos, each holding its owner chain (the object first, then the objects that contain it). Purge
 * then makes three passes over that map. First it makes resources self-contained, then it detaches
 * nested forms from their owners' resources, and finally it rebuilds the XObject and Font
 * dictionaries. Scan must run before Purge, and PurgeFonts must already be set when Scan runs, or
 * no font names are gathered.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf14.Internal.Docling;

namespace WebAlvetor.ABCpdf14.Operations {

	/// <summary>
	/// Provides the functionality to purge unused resources within a content stream.
	/// </summary>
	internal class ResourcePurger {
		public bool PurgeImages;
		public bool PurgeFonts;

		public ResourcePurger() { }

		private Resorcerer _resorcerer = new Resorcerer();
		internal Dictionary<int, RezInfo> _infos = new Dictionary<int,RezInfo>();

		public void Scan(Page page) {
			ScanObject(page,page,new List<IndirectObject>(), new HashSet <int>());
		}
		/// <summary>
		/// beenThere stops a form that draws itself, directly or through others, from recursing
		/// forever within one Scan. For a page P drawing form F, F's chain becomes [F, P].
		/// </summary>
		private void ScanObject(Page page, IndirectObject io, List<IndirectObject> owners, HashSet<int> beenThere) {
			if (io == null || beenThere.Contains(io.ID)) return;
			beenThere.Add(io.ID);

			RezInfo rezInfo = null;
			_infos.TryGetValue(io.ID, out rezInfo);
			if (rezInfo == null) {
				List<IndirectObject> chain = new List<IndirectObject>(owners.Count + 1);
				chain.Add(io); chain.AddRange(owners);
				rezInfo = new RezInfo(page,io,chain,PurgeFonts);
				_infos[io.ID] = rezInfo;
			}
			// An object first recorded under another page keeps that page and chain and is not
			// rescanned here.
			if (rezInfo.Page.ID != page.ID) return;
			Page pageTest = io as Page;
			FormXObject fo = io as FormXObject;
			byte [] data = pageTest == null ? null : pageTest.GetContentData();
			if (fo != null) {
				// The call with a null buffer gives the size of the decompressed data, and the
				// second call fills a buffer of that size.
				data = new byte[fo.CopyDecompressedData(null,0,int.MaxValue)];
				fo.CopyDecompressedData(data,0,int.MaxValue);
			}

			ArrayAtom op = ArrayAtom.FromContentStream(data);

			#region gather references
			foreach (Tuple<string,int> found in OpAtom.Find(op, new string[]{ "Do"})) {
				NameAtom na = OpAtom.GetParameter(op, found.Item2) as NameAtom;
				// Only the name is kept for now, with a null value, so repeated Do operators on
				// the same name collapse to one entry.
				if (na != null) rezInfo.XObjs[na.Text] = null;
			}
			if (rezInfo.Fonts != null) {
				foreach (Tuple<string,int> found in OpAtom.Find(op, new string[]{ "Tf"})) {
					Atom [] p = OpAtom.GetParameters(op, found.Item2);
					if (p != null) {
						// The font name is the first operand of Tf, and the size is the second.
						NameAtom a = (NameAtom)p[0];
						rezInfo.Fonts[a.Text] = null;
					}
				}
			}
			#endregion

			if (rezInfo.XObjs != null) {
				Dictionary <string, AtomAndObject> objs = new Dictionary <string, AtomAndObject>();
				foreach (KeyValuePair<string, AtomAndObject> x in rezInfo.XObjs) {
					// Names are looked up along the owner chain, so a form can use a resource
					// defined only on an enclosing page or form. A name found nowhere throws an
					// exception.
					AtomAndObject im = _resorcerer.GetResource(rezInfo.Owners,ResourceType.XObject,x.Key);
					if (im == null) throw new Exception(string.Format("{0:#}R: couldn't find XObject '{1}' referenced in content",io.ID,x.Key));
					objs[x.Key] = im;
				}
				rezInfo.XObjs = objs;
			}
			if (rezInfo.Fonts != null) {
				Dictionary <string, AtomAndObject> fonts = new Dictionary <string, AtomAndObject>();
				foreach (KeyValuePair<string, AtomAndObject> x in rezInfo.Fonts) {
					AtomAndObject font = _resorcerer.GetResource (rezInfo.Owners,ResourceType.Font,x.Key);
					if (font == null) throw new Exception(string.Format("{0:#}R: couldn't find Font '{1}' referenced in content",io.ID,x.Key));
					fonts[x.Key] = font;
				}
				rezInfo.Fonts = fonts;
			}

			// Only forms carry content streams to recurse into; images are leaves. The child's
			// chain starts with itself and continues with this object's chain.
			foreach (KeyValuePair<string, AtomAndObject>x in rezInfo.XObjs) {
				if (x.Value.Object is FormXObject) {
					ScanObject(page,x.Value.Object, rezInfo.Owners, beenThere);
				}
			}
		}

		public void Purge() {
			foreach (KeyValuePair<int, RezInfo> info in _infos) {
				IndirectObject.MakeResourcesSelfContained(info.Value.IO);
			}

			foreach (KeyValuePair<int, RezInfo> info in _infos) {
				RezInfo rezInfo = info.Value;
				FormXObject fo = rezInfo.IO as FormXObject;
				// A count above one means the form is nested. Its inherited names are resolved
				// through the chain without the form itself.
				if (fo != null && rezInfo.Owners.Count > 1) {
					List<IndirectObject> owners = rezInfo.Owners.GetRange(1,rezInfo.Owners.Count-1);
					fo.MakeIndependent(delegate(ResourceType t,string name) {
						return AtomMode.Original(_resorcerer.GetResource(owners,t,name).Atom);
					});
				}
			}

			foreach (KeyValuePair<int, RezInfo> info in _infos) {
				RezInfo rezInfo = info.Value;
				// If a page has /Im1 and /Im2 but its content only does /Im1 Do, the new XObject
				// dictionary holds just a clone of Im1's entry.
				DictAtom resource = rezInfo.IO.Resolve(rezInfo.IO.Atom.GetItem("Resources")) as DictAtom;
				if (PurgeImages) {
					DictAtom xobjects = (DictAtom)resource.SetItem("XObject", new DictAtom());
					foreach (KeyValuePair <string, AtomAndObject> x in rezInfo.XObjs) xobjects[x.Key] = x.Value.Atom.Clone();
				}
				if (PurgeFonts) {
					DictAtom fonts = (DictAtom)resource.SetItem("Font", new DictAtom());
					foreach (KeyValuePair <string, AtomAndObject> x in rezInfo.Fonts) fonts[x.Key] = x.Value.Atom.Clone();
				}
			}
		}
		/// <summary>
		/// Per-object scan result: the names found, mapped after resolution to the resource atom
		/// and its object.
		/// </summary>
		internal class RezInfo {
			private RezInfo() {}
			public RezInfo(Page page, IndirectObject io, List<IndirectObject> owners, bool purgeFonts) {
				this.Page = page;
				this.IO = io;
				this.Owners=owners;
				this.XObjs = new Dictionary<string,AtomAndObject>();
				// A null Fonts dictionary means fonts are neither gathered nor resolved for this
				// object.
				this.Fonts = purgeFonts ? new Dictionary<string,AtomAndObject>() : null;
			}
			public readonly Page Page;
			public readonly IndirectObject IO;
			public readonly List<IndirectObject> Owners;
			public Dictionary<string,AtomAndObject> XObjs;
			public Dictionary<string,AtomAndObject> Fonts;
			/// <summary>
			/// Builds a readable dump of the page ID, object ID and both name maps.
			/// </summary>
			public string ToStringDbg() {
				StringBuilder sb = new StringBuilder("");
				sb.AppendLine("Page: "+(Page != null ? Page.ID.ToString() : ""));
				sb.AppendLine("IO: "+(IO != null ? IO.ID.ToString() : ""));
				DumpDic("XObjs",XObjs,sb);
				DumpDic("Fonts",Fonts,sb);
				sb.AppendLine("");
				return sb.ToString();
			}
			private void DumpDic(string prefix, Dictionary <string, AtomAndObject> x, StringBuilder sb) {
				if (x == null) { sb.AppendLine(prefix + ": null"); return; }
				sb.AppendLine(prefix + ":");
				foreach (KeyValuePair<string,AtomAndObject> k in x) {
					string k2 = k.Key == null? "" : k.Key;
					string v = "";
					if (k.Value != null) {
						string v2 = "Atom="+(k.Value.Atom != null ? k.Value.Atom.ToString() : "");
						string v3 = string.Format("Object={0:#}",k.Value.Object != null ? (object)k.Value.Object.ID : "");
						v = "["+v2+" "+v3+"]";
					}
					sb.AppendLine("  "+k2+" : "+v);
				}
				sb.AppendLine("");
			}
		}
	}
}
