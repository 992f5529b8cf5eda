using System;
using System.ComponentModel;
using System.Collections.Generic;

using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf14.Objects
{
	/// <summary>
	/// Represents a Pages node within the document.
	/// </summary>
	[CategoryAttribute("Component"), DescriptionAttribute("A Pages node within the document.")]
	public class Pages : IndirectObject, IEquatable<Pages> {

		internal Pages(NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects) {
		}

		/// <summary>
		/// Test whether the two Pages are the same.
		/// </summary>
		[CategoryAttribute("Settings"), DescriptionAttribute("Test whether the two Pages are the same.")]
		public bool Equals(Pages other) {
			return base.Equals(other);
		}

		// PUBLIC

		/// <summary>
		/// The parent of this node.
		/// </summary>
		[CategoryAttribute("Settings"), DescriptionAttribute("The parent of this node.")]
		public Pages Parent {
			get {
				return (mObjects != null) ? mObjects[XUtils.KeepAlive(this, mIndirectObject.get_PropInt32(ObjectMethod.Parent))] as Pages : null;
			}
		} 

		/// <summary>
		/// The number of visible pages under this node.
		/// </summary>
		[CategoryAttribute("Settings"), DescriptionAttribute("The number of visible pages under this node.")]
		public int Count {
			get {
				return XUtils.KeepAlive(this, mIndirectObject.get_PropInt32(ObjectMethod.Count)); 
			}
		}

		/// <summary>
		/// Performs a fast lookup to identify a particular Page from this node tree.
		/// </summary>
		[CategoryAttribute("Settings"), DescriptionAttribute("Performs a fast lookup to identify a particular Page from this node tree")]
		public Page GetPage(int pageNumber) {
			// The lookup goes through the document's info query by page number rather than walking
			// the tree.
			int id = Doc.GetInfoInt(this.ID, "Page." + pageNumber.ToString());

			return Doc.ObjectSoup[id] as Page;
		}

		/// <summary>
		/// Gets all the Page objects under this node. Only immediate children are returned. Any Pages objects are returned as null Page objects.
		/// </summary>
		[CategoryAttribute("Settings"), DescriptionAttribute("Gets all the Page objects under this node. Only immediate children are returned. Any Pages objects are returned as null Page objects.")]
		public Page[] GetPageArray() {
			return Page.MakeArray(GetKidIDArray(), mObjects);
		}

		/// <summary>
		/// Gets all the Page objects under this node and descendents of this node.
		/// </summary>
		[CategoryAttribute("Settings"), DescriptionAttribute("Gets all the Page objects under this node and descendents of this node.")]
		public Page[] GetPageArrayAll() {
			return GetDescendantPageList().ToArray();
		}

		// PRIVATE

		internal List<Page> GetDescendantPageList() {
			List<Page> retPageList = new List<Page>();
			List<int> visited = new List<int>();
			GetDescendantPagesWork(retPageList, visited);
			return retPageList;
		}
		
		/// <summary>
		/// Walks this node and its descendants, appending leaf pages. Nodes that are neither Page
		/// nor Pages are ignored.
		/// </summary>
		private void GetDescendantPagesWork(List<Page> inPageList, List<int> inVisited) {
			// Without an object soup the kids cannot be resolved, so the list stays empty.
			if (mObjects == null) return;

			int currentID = this.ID;
			// A node already seen means a cycle in the page tree, so the walk stops here instead
			// of recursing forever.
			if (inVisited.LastIndexOf(currentID) >= 0) return;
			inVisited.Add(currentID);
				
			int[] kids = GetKidIDArray();
			if (kids == null) return;

			for (int i = 0; i < kids.Length; i++) {
				// A node that lists itself as a kid is skipped so it is neither revisited nor
				// counted as its own child.
				if (kids[i] != currentID) {
					IndirectObject obj = mObjects[kids[i]];
					Page page = obj as Page;
					if (page != null) {
						inPageList.Add(page);
					}
					else {
						Pages pages = obj as Pages;
						// Nested Pages nodes are walked depth first, so pages come out in tree
						// order, children before later siblings.
						if (pages != null) pages.GetDescendantPagesWork(inPageList, inVisited);
					}
				}
			}
		}

		internal int[] GetKidIDArray() {
			string kids = mIndirectObject.get_PropString(ObjectMethod.Pages);
			// Keeps this wrapper reachable until the native read has finished.
			GC.KeepAlive(this);
			return Utilities.StringToIntArray(kids);
		}

		internal static new Pages[] MakeArray(int[] inIDs, ObjectSoup inObjects) {
			return IndirectObject.MakeArray<Pages>(inIDs,inObjects);
		}

		/// <summary>
		/// Converts all the visible Page objects from one color space to another.
		/// </summary>
		[CategoryAttribute("Settings"), DescriptionAttribute("Converts all the visible Page objects from one color space to another.")]
		public void Recolor(ColorSpace newSpace, bool convertAnnotations) {
			foreach (Page page in GetDescendantPageList()) {
				page.Recolor(newSpace, convertAnnotations, false, out _);
			}
		}

		/// <summary>
		/// Converts all the visible Page objects from one color space to another.
		/// </summary>
		[CategoryAttribute("Settings"), DescriptionAttribute("Converts all the visible Page objects from one color space to another.")]
		public void Recolor(ColorSpace newSpace, bool convertAnnotations, out PixMap[] recoloredPixMaps) {
			List<int> buffer = new List<int>();
			foreach (Page page in GetDescendantPageList()) {
				// Passing true asks each page to report the ids of the images it recolored.
				page.Recolor(newSpace, convertAnnotations, true, out int[] pageBuffer);
				buffer.AddRange(pageBuffer);
			}
			int[] pixMapIDs = buffer.ToArray();
			buffer.Clear();
			// The ids from every page are sorted and duplicates are dropped, so an image shared by
			// several pages is reported once. For example, 7, 3, 7 becomes 3, 7.
			if (pixMapIDs.Length > 1) {
				Array.Sort(pixMapIDs);
				int lastID = pixMapIDs[0];
				buffer.Add(lastID);
				for (int i = 1; i < pixMapIDs.Length; ++i) {
					if (pixMapIDs[i] != lastID) {
						lastID = pixMapIDs[i];
						buffer.Add(lastID);
					}
				}
				pixMapIDs = buffer.ToArray();
				buffer.Clear();
			}
			// With zero or one id the sort is skipped and the array is used as collected.
			recoloredPixMaps = PixMap.MakeArray(pixMapIDs, mObjects);
		}
	}
}
