/*
 * Exposes the document Catalog, the root object of a PDF document, on top of a native indirect
 * object. Pages, Outline, field names, field IDs and content analysis are obtained by querying the
 * native object, with KeepAlive or GC.KeepAlive holding this wrapper alive until each call
 * returns. Pages and Outline turn the returned ID into a wrapper through the shared ObjectSoup.
 * Metadata and embedded files instead read the catalog's atom dictionary, and embedded files are
 * collected by a bounded recursive walk of a tree of dictionaries.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using WebAlvetor.ABCpdf14.Atoms;

namespace WebAlvetor.ABCpdf14.Objects
{
	/// <summary>
	/// A Catalog Object.
	///</summary>
	[Category("Component"), Description("The Catalog for the document.")]
	public class Catalog : IndirectObject, IEquatable<Catalog>
	{
		internal Catalog(WebAlvetor.ABCpdf14.Internal.NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects)
		{
		}

		/// <summary>
		/// Test whether the two Catalogs are the same.
		/// </summary>
		[Category("Settings"), Description("Test whether the two Catalogs are the same.")]
		public bool Equals(Catalog other)
		{
			return base.Equals(other);
		}

		/// <summary>
		/// A pages object.
		/// </summary>
		[Category("Settings"), Description("The root Pages Object.")]
		public Pages Pages
		{
			get
			{
				// Without an object soup the native ID cannot be mapped to a wrapper, so null is
				// returned.
				if (mObjects != null)
					return mObjects[WebAlvetor.ABCpdf14.Internal.XUtils.KeepAlive(this, mIndirectObject.get_PropInt32(WebAlvetor.ABCpdf14.Internal.ObjectMethod.Pages, 0))] as Pages;
				return null;
			}
		}

		/// <summary>
		/// An Outline object.
		/// </summary>
		[Category("Settings"), Description("The root Outline Object.")]
		public Outline Outline
		{
			get
			{
				if (mObjects != null)
					return mObjects[WebAlvetor.ABCpdf14.Internal.XUtils.KeepAlive(this, mIndirectObject.get_PropInt32(WebAlvetor.ABCpdf14.Internal.ObjectMethod.Outline, 0))] as Outline;
				return null;
			}
		}

		/// <summary>
		/// Any document level Metadata.
		/// </summary>
		[Category("Settings"), Description("Any document level Metadata.")]
		public Metadata Metadata
		{
			// The entry is resolved to its indirect object, and the result is null unless that
			// object is a Metadata.
			get { return ResolveObj(Atom.GetItem(Atom, am.bkh(-420746297))) as Metadata; }
			set
			{
				if (value != null)
				{
					// Only an object from this document's own soup can be referenced, because the
					// stored reference is an object ID within that soup.
					if (value.Soup != Soup) throw PDFException.Create(am.bkh(-420833516));
					// A reference atom is stored, so the catalog points at the existing object
					// rather than embedding it.
					Atom.SetItem(Atom, am.bkh(-420746297), new RefAtom(value));
				}
				else Atom.RemoveItem(Atom, am.bkh(-420746297));
			}
		}

		/// <summary>
		/// The names of all the eForm fields in the document.
		/// </summary>
		[Category("Settings"), Description("The names of all the eForm fields in the document.")]
		public string[] GetFieldNames()
		{
			string result = mIndirectObject.get_PropString(WebAlvetor.ABCpdf14.Internal.ObjectMethod.FieldNames, 0);
			// Keeps this object alive until the native call that produced the string has finished.
			GC.KeepAlive(this);
			// The native string is unescaped and split on a separator, and repeated names are then
			// removed.
			return WebAlvetor.ABCpdf14.Internal.Utilities.RemoveDuplicates(WebAlvetor.ABCpdf14.Internal.Utilities.UnescapeStringToStringArray(result, am.bkh(-420773171)));
		}

		/// <summary>
		/// Get all the eForm fields in the document.
		/// </summary>
		[Category("Settings"), Description("Get all the eForm fields in the document.")]
		public IndirectObject[] GetFields()
		{
			string result = mIndirectObject.get_PropString(WebAlvetor.ABCpdf14.Internal.ObjectMethod.FieldIDs, 0);
			GC.KeepAlive(this);
			// The native result is a string of object IDs, which is parsed into integers and
			// looked up in the soup.
			return MakeArray(WebAlvetor.ABCpdf14.Internal.Utilities.StringToIntArray(result), mObjects);
		}

		/// <summary>
		/// Perform whole document analysis of page contents.
		/// </summary>
		[Category("Settings"), Description("Perform whole document analysis of page contents.")]
		public void AnalyzeContent()
		{
			// The return value is discarded, and the call is made only to trigger the analysis.
			mIndirectObject.get_PropInt32(WebAlvetor.ABCpdf14.Internal.ObjectMethod.Analyze, 0);
			GC.KeepAlive(this);
		}

		internal void ClearContentAnalysis()
		{
			mIndirectObject.get_PropInt32(WebAlvetor.ABCpdf14.Internal.ObjectMethod.ClearAnalysis, 0);
			GC.KeepAlive(this);
		}

		/// <summary>
		/// Gets all the fonts in the document.
		/// </summary>
		[Category("Settings"), Description("Gets all the fonts in this document.")]
		public FontObject[] GetFonts()
		{
			List<FontObject> fonts = new List<FontObject>();
			WebAlvetor.ABCpdf14.Internal.ObjectType[] types = new WebAlvetor.ABCpdf14.Internal.ObjectType[]
			{
				WebAlvetor.ABCpdf14.Internal.ObjectType.Font, WebAlvetor.ABCpdf14.Internal.ObjectType.FontDesc
			};
			// Scans every object index in the soup, and only objects of the font or font
			// descriptor type that cast to FontObject are kept.
			for (int i = 0; i < mObjects.Count; i++)
			{
				FontObject o = mObjects.GetObjectOfType(i, types) as FontObject;
				if (o != null)
					fonts.Add(o);
			}
			return fonts.ToArray();
		}

		/// <summary>
		/// Gets all the embedded files in this document.
		/// </summary>
		[Category("Settings"), Description("Gets all the embedded files in this document.")]
		public IDictionary<string, FileSpecification> GetEmbeddedFiles()
		{
			Atom names = Resolve(Atom.GetItem(Atom, am.bkh(-420772438)));
			Atom dict = Resolve(Atom.GetItem(names, am.bkh(-420772442)));
			Dictionary<string, FileSpecification> files = new Dictionary<string, FileSpecification>();
			AddEmbeddedFiles(Doc.ObjectSoup, dict, files);
			return files;
		}

		/// <summary>
		/// The count parameter limits recursion depth, so cyclic or deeply nested kids arrays
		/// cannot recurse without end.
		/// </summary>
		private void AddEmbeddedFiles(ObjectSoup soup, Atom dict, Dictionary<string, FileSpecification> files, int count=100)
		{
			dict = Resolve(dict);
			// Each level receives the decremented count. A top call with 100 passes 99 to its
			// children, and a level is skipped once the value it received is below zero.
			if (count-- < 0 || dict == null || !(dict is DictAtom))
			{
				return;
			}
			ArrayAtom kids = Resolve(Atom.GetItem(dict, am.bkh(-420772470))) as ArrayAtom;
			if (kids != null)
			{
				foreach (Atom item in kids)
				{
					AddEmbeddedFiles(soup, item, files, count);
				}
			}
			ArrayAtom a = Resolve(Atom.GetItem(dict, am.bkh(-420772438))) as ArrayAtom;
			if (a != null)
			{
				// Entries are read as key and value pairs, and integer division drops an odd
				// trailing item. For example, 5 items give a length of 2, so indexes 0 to 3 are
				// used.
				int length = a.Count / 2;
				for (int i = 0; i < length; ++i)
				{
					StringAtom key = Resolve(a[i * 2]) as StringAtom;
					// The temporary wrapper is disposed, so the stored FileSpecification is built
					// separately from its ID and soup.
					using (IndirectObject o = ResolveObj(a[i * 2 + 1]))
					{
						// A key that appears more than once keeps the last value found.
						if (key != null && o != null)
							files[key.Text] = new FileSpecification(o.ID, o.Doc.ObjectSoup);
					}
				}
			}
		}

		internal string GetFieldString(int id)
		{
			// Unlike the other native queries, this one passes the field id as the argument.
			return WebAlvetor.ABCpdf14.Internal.XUtils.KeepAlive(this, mIndirectObject.get_PropString(WebAlvetor.ABCpdf14.Internal.ObjectMethod.Fields, id));
		}
	}
}
