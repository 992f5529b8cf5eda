using System;
using System.Collections.Generic;
using System.ComponentModel;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf13.Atoms;

namespace WebAlvetor.ABCpdf13.Objects
{
	/// <summary>
	/// The Catalog for the document.
	/// </summary>
	[Category("Component")]
	[Description("The Catalog for the document.")]

	public class Catalog : IndirectObject, IEquatable<Catalog>
	{
		internal Catalog(NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects)
		{
		}

		/// <summary>
		/// Test whether the two Catalogs are the same.
		/// </summary>

		[Category("Settings")]
		[Description("Test whether the two Catalogs are the same.")]

		public bool Equals(Catalog other)
		{
			return base.Equals(other);
		}
		
		/// <summary>
		/// The root Pages Object.
		/// </summary>

		[Category("Settings")]
		[Description("The root Pages Object.")]

		public Pages Pages
		{
			get
			{
				if (mObjects != null)
				{
					// An ID of zero or an object of another type yields null through the "as"
					// cast.
					return mObjects[XUtils.KeepAlive(this, mIndirectObject.get_PropInt32(ObjectMethod.Pages, 0))] as Pages;
				}
				return null;
			}
		}

		/// <summary>
		/// The root Outline Object.
		/// </summary>

		[Category("Settings")]
		[Description("The root Outline Object.")]

		public Outline Outline
		{
			get
			{
				if (mObjects != null)
				{
					return mObjects[XUtils.KeepAlive(this, mIndirectObject.get_PropInt32(ObjectMethod.Outline, 0))] as Outline;
				}
				return null;
			}
		}

		/// <summary>
		/// Any document level Metadata.
		/// </summary>

		[Category("Settings")]
		[Description("Any document level Metadata.")]

		public Metadata Metadata
		{
			get
			{
				return ResolveObj(Atom.GetItem(Atom, am.bkh(-420746297))) as Metadata;
			}
			set
			{
				if (value != null)
				{
					// A reference may only point into the same soup; linking an object from
					// another document would produce a dangling reference.
					if (value.Soup != Soup)
						throw WebAlvetor.ABCpdf14.PDFException.Create(am.bkh(-420833516));
					Atom.SetItem(Atom, am.bkh(-420746297), new RefAtom(value));
				}
				else
				{
					Atom.RemoveItem(Atom, am.bkh(-420746297));
				}
			}
		}

		/// <summary>
		/// The names of all the eForm fields in the document.
		/// </summary>

		[Category("Settings")]
		[Description("The names of all the eForm fields in the document.")]

		public string[] GetFieldNames()
		{
			string value = mIndirectObject.get_PropString(ObjectMethod.FieldNames, 0);
			// The native handle is used after the last managed reference, so the wrapper is kept
			// alive until the native call has returned.
			GC.KeepAlive(this);
			// Field names come back as one escaped, delimited string; duplicates are removed
			// because several widgets can share one field name.
			return Utilities.RemoveDuplicates(Utilities.UnescapeStringToStringArray(value, am.bkh(-420773171)));
		}

		/// <summary>
		/// Get all the eForm fields in the document.
		/// </summary>

		[Category("Settings")]
		[Description("Get all the eForm fields in the document.")]

		public IndirectObject[] GetFields()
		{
			string value = mIndirectObject.get_PropString(ObjectMethod.FieldIDs, 0);
			GC.KeepAlive(this);
			return IndirectObject.MakeArray(Utilities.StringToIntArray(value), mObjects);
		}

		/// <summary>
		/// Perform whole document analysis of page contents.
		/// </summary>

		[Category("Settings")]
		[Description("Perform whole document analysis of page contents.")]

		public void AnalyzeContent()
		{
			// Called only for its side effect on the native object; the returned value is
			// deliberately discarded.
			mIndirectObject.get_PropInt32(ObjectMethod.Analyze, 0);
			GC.KeepAlive(this);
		}

		internal void ClearContentAnalysis()
		{
			mIndirectObject.get_PropInt32(ObjectMethod.ClearAnalysis, 0);
			GC.KeepAlive(this);
		}

		/// <summary>
		/// Gets all the fonts in this document.
		/// </summary>
		/// <returns>An array of all the fonts.</returns>

		[Category("Settings")]
		[Description("Gets all the fonts in this document.")]

		public FontObject[] GetFonts()
		{
			var fonts = new List<FontObject>();

			ObjectType[] types = { ObjectType.Font, ObjectType.FontDesc };

			// Scans every object in the soup, so cost grows with document size, and the result
			// order follows object order.
			for (int i = 0; i < mObjects.Count; i++)
			{
				var font = mObjects.GetObjectOfType(i, types) as FontObject;
				if (font != null)
					fonts.Add(font);
			}

			return fonts.ToArray();
		}

		/// <summary>
		/// Gets all the embedded files in this document.
		/// </summary>
		/// <returns>An array of all the files.</returns>

		[Category("Settings")]
		[Description("Gets all the embedded files in this document.")]

		public IDictionary<string, FileSpecification> GetEmbeddedFiles()
		{
			// Embedded files live in a name tree under the catalog's Names dictionary; a missing
			// dictionary yields a null node and therefore an empty result.
			var names = Resolve(Atom.GetItem(Atom, am.bkh(-420772438)));

			// EmbeddedFiles
			var files = Resolve(Atom.GetItem(names, am.bkh(-420772442)));

			// Result
			var embeddedFiles = new Dictionary<string, FileSpecification>();

			// Scan Kids trees
			this.GetEmbeddedFiles(Doc.ObjectSoup, files, embeddedFiles, 100);

			return embeddedFiles;
		}

		/// <summary>
		/// Walks a name tree, recursing into Kids before reading this node's Names, so leaf entries
		/// at this level win over same-named entries found in kids.
		/// </summary>
		private void GetEmbeddedFiles(ObjectSoup soup, Atom files, Dictionary<string, FileSpecification> values, int limit)
		{
			files = Resolve(files);

			// The counter is decremented per level, so recursion depth is bounded by the starting
			// limit; a cyclic or very deep Kids chain stops there instead of overflowing the
			// stack.
			if (limit-- < 0 || files == null || !(files is DictAtom))
				return;

			// the name tree's kids
			var kids = Resolve(Atom.GetItem(files, am.bkh(-420772470))) as ArrayAtom;

			// the name tree's names
			var names = Resolve(Atom.GetItem(files, am.bkh(-420772438))) as ArrayAtom;

			if (kids != null)
			{
				// for each subordinate name tree
				foreach (var kid in kids)
				{
					// Each kid receives the already-decremented limit, so siblings share one depth
					// budget rather than consuming each other's.
					GetEmbeddedFiles(soup, kid, values, limit);
				}
			}

			if (names != null)
			{
				// the number of name and object pairs
				var count = names.Count / 2;

				// for each name tree and value pair
				for (var i = 0; i < count; i++)
				{
					// the tree name as a string
					var name = Resolve(names[i * 2]) as StringAtom;

					// the value as a filespec
					var value = ResolveObj(names[i * 2 + 1]);
		
					// The resolved value is disposed after its ID is copied into a new
					// FileSpecification, so only the new wrapper outlives the loop; a later
					// duplicate name overwrites an earlier one.
					try
					{
						// add the item to the list
						values[name.Text] = new FileSpecification(value.ID, value.Doc.ObjectSoup);
					}
					finally
					{
						value?.Dispose();
					}
				}
			}
		}

		internal string GetFieldString(int id)
		{
			return XUtils.KeepAlive(this, mIndirectObject.get_PropString(ObjectMethod.Fields, id));
		}
	}
}
