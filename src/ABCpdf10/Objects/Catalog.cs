/*
 * Exposes the document catalog: the root pages and outline objects, the form fields, the fonts and
 * the embedded files. Most members ask the native object for a value by ObjectMethod selector and
 * look any returned object ID up in the object soup. Embedded files are instead read by walking
 * the /Names /EmbeddedFiles name tree through the atom model.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using WebAlvetor.ABCpdf10.Atoms;
using WebAlvetor.ABCpdf14.Internal;
using System.ComponentModel;

namespace WebAlvetor.ABCpdf10.Objects
{
	/// <summary>
	/// The Catalog for the document.
	/// </summary>
	[Category("Component"),
	Description("The Catalog for the document.")]
	public class Catalog : IndirectObject, IEquatable<Catalog> {

		internal Catalog(NIndirectObject inIndirectObject, ObjectSoup objects)
			: base(inIndirectObject, objects) {
		}

		[Category("Settings"),
		Description("Test whether the two Catalogs are the same.")]
		public bool Equals(Catalog other) {
			return base.Equals(other);
		}

		/// <summary>
		/// The root Pages Object.
		/// </summary>
		[Category("Settings"),
		Description("The root Pages Object.")]
		public Pages Pages {
			get {
				if (mObjects == null)
					return null;
				// The native call returns an object ID, which is looked up in the soup; if that
				// object is not a Pages, null comes back.
				return mObjects[KeepAlive(mIndirectObject.get_PropInt32(ObjectMethod.Pages, 0))] as Pages;
			}
		}

		/// <summary>
		/// The root Outline Object.
		/// </summary>
		[Category("Settings"),
		Description("The root Outline Object.")]
		public Outline Outline {
			get {
				if (mObjects == null)
					return null;
				return mObjects[KeepAlive(mIndirectObject.get_PropInt32(ObjectMethod.Outline, 0))] as Outline;
			}
		}

		/// <summary>
		/// The names of all the eForm fields in the document.
		/// </summary>
		[Category("Settings"),
		Description("The names of all the eForm fields in the document.")]
		public string[] GetFieldNames() {
			string result = mIndirectObject.get_PropString(ObjectMethod.FieldNames, 0);
			// GC.KeepAlive keeps this wrapper reachable until the native call has returned.
			GC.KeepAlive(this);
			// The native value is an escaped, newline-separated list; it is split into names and
			// duplicates are removed.
			return Utilities.RemoveDuplicates(Utilities.UnescapeStringToStringArray(result, "\n"));
		}

		/// <summary>
		/// Get all the eForm fields in the document.
		/// </summary>
		[Category("Settings"),
		Description("Get all the eForm fields in the document.")]
		public IndirectObject[] GetFields() {
			string result = mIndirectObject.get_PropString(ObjectMethod.FieldIDs, 0);
			GC.KeepAlive(this);
		  // The native value is a list of object IDs, turned into the matching soup objects.
		  return MakeArray( Utilities.StringToIntArray(result), mObjects);
		}

		/// <summary>
		/// Perform whole document analysis of page contents.
		/// </summary>
		[Category("Settings"),
		Description("Perform whole document analysis of page contents.")]
		public void AnalyzeContent() {
			mIndirectObject.get_PropInt32(ObjectMethod.Analyze, 0);
			GC.KeepAlive(this);
		}

    [Category("Settings"),
    Description("Gets all the fonts in this document.")]
    public FontObject[] GetFonts()
    {
      List<FontObject> fonts = new List<FontObject>();
      // Every soup index is checked with a Font and FontDesc filter, and only objects that are
      // FontObject instances are kept.
      ObjectType[] otfilter = new ObjectType[] { ObjectType.Font, ObjectType.FontDesc };
      for (int i = 0; i < mObjects.Count; i++)
      {
        FontObject fo = mObjects.GetObjectOfType(i, otfilter) as FontObject;
        if (fo != null)
        {
          fonts.Add(fo);
        }
      }
      return fonts.ToArray();
    }

    [Category("Settings"),
    Description("Gets all the embedded files in this document.")]
    public IDictionary<string, FileSpecification> GetEmbeddedFiles()
    {
      // Reads the name tree under /Names /EmbeddedFiles in the catalogue; if it is absent the result is an
      // empty dictionary.
      Atom dict = Resolve(Atom.GetItem(Atom, "/Names"));
      Atom names = Resolve(Atom.GetItem(dict, "/EmbeddedFiles"));

      Dictionary<string, FileSpecification> copy = new Dictionary<string, FileSpecification>();
      ReadNameArray(Doc.ObjectSoup, names, copy, 100);
      return copy;
    }
    /// <summary>
    /// Walks one name tree node, recursing into /Kids before reading its own /Names pairs. The
    /// budget i goes down by one per level: the top call passes 100, a node reached with 0 is still
    /// read, and its children get -1 and stop, so at most 101 levels are visited even in a cyclic
    /// tree.
    /// </summary>
    private void ReadNameArray(ObjectSoup soup, Atom node, Dictionary<string, FileSpecification> d, int i)
    {
      node = Resolve(node);
      if (i-- < 0 || node == null || !(node is DictAtom))
      {
        return;
      }
      ArrayAtom kids = Resolve(Atom.GetItem(node, "/Kids")) as ArrayAtom;
      if (kids != null)
      {
        foreach (Atom child in kids)
        {
          ReadNameArray(soup, child, d, i);
        }
      }
      ArrayAtom val = Resolve(Atom.GetItem(node, "/Names")) as ArrayAtom;
      if (val != null)
      {
        // /Names holds key, value pairs, so an odd trailing entry is ignored: five entries give
        // two pairs.
        int count = val.Count / 2;
        for (int j = 0; j < count; j++)
        {
          StringAtom key = Resolve(val[j * 2]) as StringAtom;
          IndirectObject data = ResolveObj(val[j * 2 + 1]);
          // Each resolved value is disposed once its ID has been copied into the new
          // FileSpecification; a later duplicate key overwrites the earlier entry.
          using (data)
          {
            if (key != null && data != null)
              d[key.Text] = new FileSpecification(data.ID, data.Doc.ObjectSoup);
          }
        }
      }
    }

    internal string GetFieldString(int id) {
			return KeepAlive(mIndirectObject.get_PropString(ObjectMethod.Fields, id));
		}
	}
}
