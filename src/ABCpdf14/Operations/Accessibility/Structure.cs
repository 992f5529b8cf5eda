using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Elements;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Operations.Accessibility
{
	/// <summary>
	/// The logical structure of a document: the structure tree that hangs from the catalog's
	/// StructTreeRoot entry, and the structure elements in it.
	/// </summary>
	public class Structure
	{
		private readonly Doc mDoc;

		/// <summary>
		/// The structure of a document. Nothing is added to the document until
		/// <see cref="CreateAsRequired"/> is called.
		/// </summary>
		public Structure(Doc doc)
		{
			if (doc == null)
				throw new ArgumentNullException("doc");
			mDoc = doc;
		}

		/// <summary>
		/// The document catalog.
		/// </summary>
		public Catalog Catalog
		{
			get { return mDoc.ObjectSoup.Catalog; }
		}

		/// <summary>
		/// The structure tree root; null when the document has none.
		/// </summary>
		public StructureTreeRootElement RootTree
		{
			get { return new CatalogElement(Catalog).EntryStructTreeRoot; }
		}

		/// <summary>
		/// Makes sure the document is marked as tagged and has a structure tree root with a role
		/// map and a class map. Whatever is there already is kept.
		/// </summary>
		public void CreateAsRequired()
		{
			CatalogElement cat = new CatalogElement(Catalog);
			if (cat.EntryMarkInfo == null)
				cat.EntryMarkInfo = new MarkInformationElement(cat, CreationOptions.Direct);
			if (cat.EntryMarkInfo.EntryMarked != true)
				cat.EntryMarkInfo.EntryMarked = true;
			StructureTreeRootElement root = cat.EntryStructTreeRoot;
			if (root == null) {
				root = new StructureTreeRootElement(cat, CreationOptions.Indirect);
				root.EntryType = "StructTreeRoot";
				cat.EntryStructTreeRoot = root;
			}
			if (root.EntryRoleMap == null)
				root.EntryRoleMap = new Element(root, CreationOptions.Direct);
			if (root.EntryClassMap == null)
				root.EntryClassMap = new DictElement<ArrayElement<AttributesElement>>(root, CreationOptions.Direct);
		}

		/// <summary>
		/// All the structure elements of a type, such as "/Figure" (the slash may be left out),
		/// in the order of the tree, parents before their kids. Empty when the document has no
		/// structure tree.
		/// </summary>
		public List<StructureElementElement> FindElementsByType(string type)
		{
			List<StructureElementElement> result = new List<StructureElementElement>();
			StructureTreeRootElement root = RootTree;
			if (root == null || root.EntryK == null)
				return result;
			string name = type.TrimStart('/');
			// Elements already visited (by the ID of their object) are skipped, so a tree that
			// refers back to itself does not loop.
			HashSet<int> seen = new HashSet<int>();
			foreach (StructureElementElement ele in root.EntryK)
				Find(ele, name, seen, result);
			return result;
		}

		private static void Find(StructureElementElement ele, string name, HashSet<int> seen, List<StructureElementElement> result)
		{
			if (ele == null)
				return;
			if (ele.Object != null && !seen.Add(ele.Object.ID))
				return;
			string s = ele.EntryS;
			if (s != null && s.TrimStart('/') == name)
				result.Add(ele);
			ArrayElement<Element> kids = ele.EntryK;
			if (kids == null)
				return;
			// Structure element kids are references; the direct ones (marked content IDs and
			// references) are content, which EntryK does not hand out.
			for (int i = 0; i < kids.Count; i++) {
				if (((ArrayAtom)kids.Atom)[i] is RefAtom)
					Find(kids[i] as StructureElementElement, name, seen, result);
			}
		}
	}
}
