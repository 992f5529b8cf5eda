/*
 * Exposes a Form XObject stream and maps its /BBox and /Matrix dictionary entries to XRect and
 * XTransform values. Each get or set goes straight to the stream's atom, so nothing is cached.
 */
using WebAlvetor.ABCpdf9.Atoms;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf9.Objects.Internal;

namespace WebAlvetor.ABCpdf9.Objects {
	// PUBLIC

	[System.ComponentModel.Category("Component")]
	[System.ComponentModel.Description("A Form XObject is a self contained stream of graphics operations which can be referenced as a group.")]
	internal class FormXObject : StreamObject {

		internal FormXObject(NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects) { }

		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("StreamObject constructor.")]
		public FormXObject(ObjectSoup soup) : base("/Form") {
			// With a null soup the object is created but not added to any document.
			if (soup != null) soup.Add(this);
		}
		//--

		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("The rect defining the bounding box of the graphic. Content will be clipped to this area.")]
		public XRect BBox {
			// Resolve follows an indirect reference. Adding "" turns a missing or non-array entry
			// into an empty string before it is parsed as an XRect.
			get { return new XRect((Resolve(Atom.GetItem(Atom, "/BBox")) as ArrayAtom) + ""); }
			set { Atom.SetItem(Atom, "/BBox", ArrayAtom.FromXRect(value)); }
		}
		//--

		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("The transformation matrix used for mapping the Form XObject space into user space. This entry may be null which signifies the identity matrix.")]
		public XTransform Matrix {
			get {
				ArrayAtom atom = Resolve(Atom.GetItem(Atom, "/Matrix")) as ArrayAtom;
				// A missing or non-array /Matrix gives null, which stands for the identity matrix.
				if (atom == null) return null;
				return new XTransform(atom + "");
			}
			set { Atom.SetItem(Atom, "/Matrix", ArrayAtom.FromXTransform(value)); }
		}
		//--

	} // FormXObject
} // WebAlvetor.ABCpdf9.Objects
