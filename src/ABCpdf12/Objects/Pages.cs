using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf12.Objects
{
	/// <summary>
	/// The Pages class provides a set of properties and methods for working with Pages objects. These are nodes within the document that have children.
	/// </summary>
	[Category("Component"),
	Description("A Pages node within the document.")]
	public class Pages : IndirectObject, IEquatable<Pages>
	{
		internal Pages(NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects)
		{

		}

		/// <summary>
		/// Test whether the two Pages are the same.
		/// </summary>
		[Category("Settings"),
		Description("Test whether the two Pages are the same.")]
		public new bool Equals(Pages other)
		{
			return base.Equals(other);
		}

		#region -Properties-

		/// <summary>
		/// The parent of this node.
		/// </summary>
		[Category("Settings"),
		Description("The parent of this node.")]
		public Pages Parent
		{
			get
			{
				return (mObjects != null ? mObjects[XUtils.KeepAlive(this, mIndirectObject.PropInt32(ObjectMethod.Parent, 0))] : null) as Pages;
			}
		}

		/// <summary>
		/// The number of visible pages under this node.
		/// </summary>
		[Category("Settings"),
		Description("The number of visible pages under this node.")]
		public int Count
		{
			get
			{
				return XUtils.KeepAlive(this, mIndirectObject.PropInt32(ObjectMethod.Count, 0));
			}
		}


		#endregion

		#region -Methods-

		/// <summary>
		/// Performs a fast lookup to identify a particular Page from this node tree
		/// </summary>
		/// <param name="pageNumber">If pageNumber is positive this is the absolute
		/// page number. If pageNumber is negative this is where page numbers are taken from the end. For instance a pageNumber of -1 is the last page.</param>
		/// <returns>the Page, or null if the pageNumber is invalid</returns>
		[Category("Settings"),
		Description("Performs a fast lookup to identify a particular Page from this node tree")]
		public Page GetPage(int pageNumber)
		{
			// The page id comes from a document-level cache keyed by the page number, so negative
			// numbers count from the end; an unknown number yields an id that resolves to no Page
			// and the cast returns null.
			var pageId = Doc.GetInfoInt(ID, "/DocPageCache[" + pageNumber.ToString() + "]");
			return (Doc.ObjectSoup[pageId] as Page);
		}

		/// <summary>
		/// Gets all the Page objects under this node. Only immediate children are returned. Any Pages objects are returned as null Page objects.
		/// </summary>
		[Category("Settings"),
		Description("Gets all the Page objects under this node. Only immediate children are returned. Any Pages objects are returned as null Page objects.")]
		public Page[] GetPageArray()
		{
			return Page.MakeArray(GetKidIDArray(), mObjects);
		}

		/// <summary>
		/// Gets all the Page objects under this node and descendents of this node.
		/// </summary>
		[Category("Settings"),
		Description("Gets all the Page objects under this node and descendents of this node.")]
		public Page[] GetPageArrayAll()
		{
			return GetDescendantPageList().ToArray();
		}

		internal List<Page> GetDescendantPageList()
		{
			var pages = new List<Page>();
			// Visited-node ids shared across the whole recursive walk; it must be one list so
			// cycles spanning several levels are detected.
			var mads = new List<int>();
			GetDescendantPageListInternal(pages, mads);
			return pages;
		}

		private void GetDescendantPageListInternal(List<Page> pages, List<int> mads)
		{
			if (mObjects == null)
			{
				return;
			}
			var id = ID;
			// Guards against cycles in the page tree: a node already visited is skipped, so a Kids
			// entry that points back to an ancestor cannot cause infinite recursion.
			if (mads.LastIndexOf(id) >= 0)
			{
				return;
			}
			mads.Add(id);
			var kids = GetKidIDArray();
			if (kids == null)
			{
				return;
			}
			for (var i = 0; i < kids.Length; ++i)
			{
				// A node that lists itself as its own kid is skipped here, before the visited
				// check would catch it on the next call.
				if (kids[i] != id)
				{
					var kid = mObjects[kids[i]];
					// Kids that are neither Page nor Pages (including ids that resolve to null)
					// are silently dropped, so the result can be shorter than Count.
					if (kid is Page)
					{
						pages.Add(kid as Page);
					}
					else if (kid is Pages)
					{
						(kid as Pages).GetDescendantPageListInternal(pages, mads);
					}
				}
			}
		}
						

		/// <summary>
		/// Gets the ids of all the pages
		/// </summary>
		/// <returns></returns>
		internal int[] GetKidIDArray()
		{
			var val = mIndirectObject.PropString(ObjectMethod.Pages, 0);
			// Keeps this wrapper alive until the native property read has finished, so
			// finalization cannot release the underlying object mid-call.
			GC.KeepAlive(this);
			return Utilities.StringToIntArray(val);
		}

		internal new static Pages[] MakeArray(int[] inIDs, ObjectSoup inObjects)
		{
			return IndirectObject.MakeArray<Pages>(inIDs, inObjects);
		}

		#endregion

		#region -Sugar-

		/// <summary>
		/// Converts all the visible Page objects from one color space to another.
		/// </summary>
		/// <param name="newSpace">The color space after the conversion.</param>
		/// <param name="convertAnnotations">Whether to try and convert the color space of images within annotations.</param>
		[Category("Settings"),
		Description("Converts all the visible Page objects from one color space to another.")]
		public void Recolor(ColorSpace newSpace, bool convertAnnotations)
		{
			// Only needed to satisfy the out parameter; with collection turned off the returned
			// ids are discarded.
			int[] pmidarr;
			foreach (Page page in GetDescendantPageList())
			{
				page.Recolor(newSpace, convertAnnotations, false, out pmidarr);
			}
		}

		/// <summary>
		/// Converts all the visible Page objects from one color space to another.
		/// </summary>
		/// <param name="newSpace">The color space after the conversion.</param>
		/// <param name="convertAnnotations">Whether to try and convert the color space of images within annotations.</param>
		/// <param name="recoloredPixMaps">The PixMaps representing the recolored images.</param>
		[Category("Settings"),
		Description("Converts all the visible Page objects from one color space to another.")]
		public void Recolor(ColorSpace newSpace, bool convertAnnotations, out PixMap[] recoloredPixMaps)
		{
			int[] pmidarr;
			var aout = new List<int>();
			foreach (Page page in GetDescendantPageList())
			{
				page.Recolor(newSpace, convertAnnotations, true, out pmidarr);
				aout.AddRange(pmidarr);
			}
			//remove dup
			pmidarr = aout.ToArray();
			aout.Clear();
			// With zero or one id there is nothing to deduplicate, and the unsorted array is used
			// as is.
			if (pmidarr.Length > 1)
			{
				Array.Sort(pmidarr);
				var last = pmidarr[0];
				aout.Add(last);
				for (var i = 1; i < pmidarr.Length; ++i)
				{
					if (pmidarr[i] != last)
					{
						last = pmidarr[i];
						aout.Add(last);
					}
				}
				pmidarr = aout.ToArray();
				aout.Clear();
			}
			recoloredPixMaps = PixMap.MakeArray(pmidarr, mObjects);
		}
		#endregion
	}
}
