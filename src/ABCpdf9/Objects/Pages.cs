/*
 * Wraps a node of the page tree and walks it to reach the pages below. Kid IDs come from the
 * node's Pages property as a string of IDs. GetDescendantPageList recurses depth first through
 * nested nodes, collecting Page objects in the order their IDs appear. It shares a visited list,
 * so a node reached twice is walked once. The Recolor overloads run the page-level Recolor on
 * every collected page.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using am = WebAlvetor.ABCpdf14.atom;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf9.Objects;

namespace WebAlvetor.ABCpdf9.Objects
{
	[Category("Component")]
	[Description("A Pages node within the document.")]
	public class Pages : IndirectObject
	{
		internal Pages(NIndirectObject inIndirectObject, ObjectSoup objects) : 
			base(inIndirectObject, objects) { }

		[Category("Settings")]
		[Description("The parent of this node.")]
		public Pages Parent
		{
			get {
				return (mObjects != null) ? mObjects[XUtils.KeepAlive(this, mIndirectObject.get_PropInt32(ObjectMethod.Parent, 0))] as Pages : null;
			}
		}

		[Category("Settings")]
		[Description("The number of visible pages under this node.")]
		public int Count
		{
			get {
				return XUtils.KeepAlive(this, mIndirectObject.get_PropInt32(ObjectMethod.Count, 0));
			}
		}
	
		[Category("Settings")]
		[Description("Gets all the Page objects under this node. Only immediate children are returned. Any Pages objects are returned as null Page objects.")]
		public Page[] GetPageArray()
		{
			return Page.MakeArray(GetKidIDArray(), mObjects);
		}
	
		[Category("Settings")]
		[Description("Gets all the Page objects under this node and descendents of this node.")]
		public Page[] GetPageArrayAll()
		{
			return GetDescendantPageList().ToArray();
		}
	
		internal List<Page> GetDescendantPageList()
		{
			var result = new List<Page>();
			var theseIDs = new List<int>();
			GetDescendantPageList(result, theseIDs);
			return result;
		}
		
		/// <summary>
		/// Returns without adding anything when the node has no soup, has been visited already or
		/// has no kid IDs. Because the visited list is shared through the recursion, a cycle in the
		/// tree ends the walk instead of recursing forever.
		/// </summary>
		private void GetDescendantPageList(List<Page> pages, List<int> ignoreIDs)
		{
			if (mObjects == null) {
				return;
			}
			var thisID = this.ID;
			var ignoreIndex = ignoreIDs.LastIndexOf(thisID);
			if (ignoreIndex >= 0) {
				return;
			}
			ignoreIDs.Add(thisID);
			var kidIDs = GetKidIDArray();
			if (kidIDs == null) {
				return;
			}
			for (int i = 0; i < kidIDs.Length; i++) {
				// A kid pointing at its own node is skipped, and kids that are neither Page nor
				// Pages are ignored.
				if (kidIDs[i] != thisID)  {
					var kid = mObjects[kidIDs[i]];
					var page = kid as Page;
					if (page != null) {
						pages.Add(page);
					} else {
						var pages2 = kid as Pages;
						if (pages2 != null) {
							pages2.GetDescendantPageList(pages, ignoreIDs);
						}
					}
				}
			}
		}
	
		internal int[] GetKidIDArray()
		{
			var atom = mIndirectObject.get_PropString(ObjectMethod.Pages, 0);
			GC.KeepAlive(this);
			return Utilities.StringToIntArray(atom);
		}

		internal static Pages[] MakeArray(int[] inIDs, ObjectSoup inObjects)
		{
			return MakeArray<Pages>(inIDs, inObjects);
		}

		[Category("Settings")]
		[Description("Converts all the visible Page objects from one color space to another.")]
		public void Recolor(ColorSpace newSpace, bool convertAnnotations)
		{
			foreach (var page in GetDescendantPageList()) {
				int[] pixMapIDs;
				page.Recolor(newSpace, convertAnnotations, false, out pixMapIDs);
			}
		}
	
		[Category("Settings")]
		[Description("Converts all the visible Page objects from one color space to another.")]
		public void Recolor(ColorSpace newSpace, bool convertAnnotations, out PixMap[] recoloredPixMaps)
		{
			var idList = new List<int>();
			foreach (var page in GetDescendantPageList()) {
				int[] pixmapIDs;
				page.Recolor(newSpace, convertAnnotations, true, out pixmapIDs);
				idList.AddRange(pixmapIDs);
			}
			// An image shared by several pages can be reported more than once, so IDs are sorted
			// and duplicates removed: 7, 3, 7 becomes 3, 7. With one ID or none, the array is used
			// as it is.
			int[] sortedIDs = idList.ToArray();
			idList.Clear();
			if (sortedIDs.Length > 1) {
				Array.Sort(sortedIDs);
				int id = sortedIDs[0];
				idList.Add(id);
				for (int i = 1; i < sortedIDs.Length; i++) {
					if (sortedIDs[i] != id) {
						id = sortedIDs[i];
						idList.Add(id);
					}
				}
				sortedIDs = idList.ToArray();
				idList.Clear();
			}
			recoloredPixMaps = PixMap.MakeArray(sortedIDs, mObjects);
		}
	}
}
