using System.Diagnostics;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Elements;

using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf14.Objects
{
	/// <summary>
	/// Represents a polyline annotation.
	/// </summary>
	public class PolylineAnnotation : Annotation
	{
		/// <summary>
		/// Gets the dictionary which controls the format of the annotation.
		/// </summary>
		public PolylineAnnotationElement PolylineElement {
			get {
				return mPolylineElement;
			}
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private PolylineAnnotationElement mPolylineElement;
		private void SetPolylineElement(PolylineAnnotationElement inValue) {
			mPolylineElement = inValue;
		}

		/// <summary>
		/// Constructor for a page annotation.
		/// </summary>
		public PolylineAnnotation(Doc doc, double[] vertices, XColor borderColor) : base(doc, "PolyLine") {
			SetPolylineElement (new PolylineAnnotationElement (AnnotationElement.Object));
			// The subtype is written to the element again after the base constructor has supplied
			// it.
			PolylineElement.EntrySubtype = "PolyLine";
			PolylineElement.EntryVertices = vertices;
			// The Rect is built from the vertex bounds passed with 0.5.
			PolylineElement.EntryRect = new RectangleElement(ArrayAtom.FromXRect(Annotation.MaxVertexRect(vertices, 0.5)), this);
			PolylineElement.EntryC = borderColor.Components;
		}
		/// <summary>
		/// Constructor for a page annotation.
		/// </summary>
		internal PolylineAnnotation(NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects) {
			// Loading from an existing object wraps it and leaves its entries unchanged.
			SetPolylineElement (new PolylineAnnotationElement (this));
		}
	}
}
