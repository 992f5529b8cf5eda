using System;
using System.Collections.Generic;
using System.ComponentModel;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf11.Objects {
	/// <summary>Object representing a Form XObject, a standalone collection of graphics operations stored as a stream.</summary>
	[Category("Component")]
	[Description("A Form XObject is a self contained stream of graphics operations which can be referenced as a group.")]
	public class FormXObject : StreamObject, IEquatable<FormXObject> {

		/// <summary>Constructor from raw stream.</summary>
		internal FormXObject(NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects) {
		}

		///<summary>StreamObject constructor.</summary> 
		[Category("Settings")]
		[Description("StreamObject constructor.")]
		public FormXObject(ObjectSoup soup) : base(DictTypes.TypeXObject) {
			// A null soup leaves the object detached; it can be added to a soup later.
			if (soup != null) {
				soup.Add(this);
			}
		}

		///<summary>Test whether the two FormXObjects are the same.</summary>
		[Category("Settings")]
		[Description("Test whether the two FormXObjects are the same.")]
		public bool Equals(FormXObject other) {
			return base.Equals(other);
		}

		///<summary>The rect defining the bounding box of the graphic.</summary> 
		///<value>Defaults to 0 0 612 792.</value>
		[Category("Settings")]
		[Description("The rect defining the bounding box of the graphic. Content will be clipped to this area.")]
		public XRect BBox {
			get {
				ArrayAtom array = Resolve(Atom.GetItem(Atom, TypeProperties.BBox)) as ArrayAtom;
				// A missing or non-array BBox gives an XRect parsed from an empty string, not an
				// exception.
				return new XRect(array != null ? array.ToString() : string.Empty);
			}
			set {
				Atom.SetItem(Atom, TypeProperties.BBox, ArrayAtom.FromXRect(value));
			}
		}

		/// <summary>The transformation matrix used for mapping the Form XObject space into user space.</summary> 
		/// <value>Can be null. A null value signifies the identity matrix.</value>
		[Category("Settings")]
		[Description("The transformation matrix used for mapping the Form XObject space into user space. This entry may be null which signifies the identity matrix.")]
		public XTransform Matrix {
			get {
				ArrayAtom array = Resolve(Atom.GetItem(Atom, FormTypeProperties.Matrix)) as ArrayAtom;
				if (array == null) {
					// A missing Matrix returns null, which callers treat as the identity matrix.
					return null;
				}
				return new XTransform(array.ToString());
			}
			set {
				// Setting null is passed through to ArrayAtom.FromXTransform unchanged.
				Atom.SetItem(Atom, FormTypeProperties.Matrix, ArrayAtom.FromXTransform(value));
			}
		}

		/// <summary>Retrieve a dictionary mapping the resource names of a particular type of dictionary to the associated Atoms.</summary>
		/// <param name="type">The type of resource.</param>
		/// <returns>The dictionary.</returns>
		/// <remarks>To retrieve fonts you should use Doc.FindFonts and GetMechanizedText.</remarks>
		/// <example>
		/// This example creates the Doc like any other page.
		/// <code>
		/// doc.Read(@"cut.pdf");
		/// //	Get map
		/// IDictionary&lt;string, Atom&gt; map = doc.GetInfoMemory().GetResourceMap(@&quot;Font&quot;);
		/// //	Print out all fonts
		/// doc.AddPage();
		/// doc.Page = doc.AddImageHtml(&quot;&quot;, false);
		/// foreach (string name in map.Keys) {
		///     doc.AddText(name);
		///     doc.AddText(@&quot;: &quot;);
		///     doc.AddText(Atom.GetName(map[name]));
		///     doc.AddText("\n");
		/// }
		/// </code>
		/// </example>
		[Category("Operation")]
		[Description("Get a dictionary mapping the names of a particular type of resource to Atoms.")]
		public IDictionary<string, Atom> GetResourceMap(string type) {
			// Only resources of this form are returned; nested XObjects and patterns are not
			// searched.
			return GetResourceMap(type, false, false, null, null);
		}

		/// <summary>Retrieve a dictionary mapping the resource names of a particular type of dictionary to the associated Atoms.</summary>
		/// <returns>A ResourceMap representing the fonts in the document. The returned dictionary contains the atoms referencing font objects found in the trailer. The atoms are accessed using the Font property of the returned object.</returns>
		/// <remarks>
		/// This example uses a low level Doc method to retrieve resources.
		/// <code>
		/// doc.Read(@"cut.pdf");
		/// //	Get map
		/// IDictionary&lt;string, Atom&gt; map = doc.GetInfoMemory().GetResourceMap(@&quot;Font&quot;);
		/// //	Print out all fonts
		/// doc.AddPage();
		/// doc.Page = doc.AddImageHtml(&quot;&quot;, false);
		/// foreach (string name in map.Keys) {
		///     doc.AddText(name);
		///     doc.AddText(@&quot;:&quot;);
		///     doc.AddText(Atom.GetName(map[name]));
		///     doc.AddText("\n");
		/// }
		/// </code>
		/// </remarks>
		[Category("Operation")]
		[Description("Get a dictionary mapping the names of a particular type of resource to Atoms.")]
		public IDictionary<string, Atom> GetResourceMap(string type,
				bool includeXObj, bool includePatterns, ISet<int> skip, ISet<Atom> set) {
			if (skip == null) {
				// A fresh skip set is used when none is given, so each call walks the tree anew. A
				// caller-supplied set is filled in, letting repeated calls avoid objects already
				// visited.
				skip = new SortedSet<int>();
			}
			IDictionary<string, Atom> result = new Dictionary<string, Atom>();
			// Results are merged into result, so when names repeat, which Atom is kept depends on
			// GetResourcesByType.
			GetResourcesByType(ID, type, false, includeXObj, includePatterns, false, skip, set, result);
			return result;
		}

		/// <summary>Add a particular type of resource.</summary>
		/// <param name="resource">The object to map.</param>
		/// <param name="type">The type of resource to add to.</param>
		/// <param name="name">Preferred mapping name.</param>
		/// <returns>The name assigned in page resources.</returns>
		/// <remarks>
		/// This example maps the object `font` to the specific page map F1 and sets this as the current font.
		/// <code>
		/// doc.Page = doc.AddImageHtml(&quot;&quot;, false);
		/// doc.Page.SetInfo(doc.Page.ID, @&quot;Resources/Font&quot;, doc.Page.AddResource(font, @&quot;Font&quot;, @&quot;F1&quot;));
		/// doc.Rect.String = @&quot;144.00 144.00 468.00 648.00&quot;;
		/// doc.FontSize = 72;
		/// doc.AddText(@&quot;ABCpdf&quot;);
		/// </code>
		/// </remarks>
		[Category("Operation")]
		[Description("Add a particular type of resource.")]
		public string AddResource(IndirectObject resource, string type, string name) {
			// The resource is added under this form's own Resources entry, not the page's.
			return AddResourceInternal(this, resource, TypeProperties.Resources, type, name);
		}
	}
}
