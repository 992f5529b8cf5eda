/*
 * Wraps a polygon annotation. The public constructor adds a new "Polygon" annotation to a document
 * and fills its element with vertices, a bounding rectangle and border and fill colors, while the
 * internal constructor wraps an existing object. Every entry is read and written through the one
 * element field that each constructor sets.
 */
using System.Diagnostics;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Elements;

using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf14.Objects
{
	/// <summary>
	/// Represents a polygon annotation.
	/// </summary>
	public class PolygonAnnotation : Annotation
	{
		/// <summary>
		/// Gets the dictionary which controls the format of the annotation.
		/// </summary>
		public PolygonAnnotationElement PolygonElement {
			get {
				return mPolygonElement;
			}
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private PolygonAnnotationElement mPolygonElement;
		private void SetPolygonElement(PolygonAnnotationElement inValue) {
			mPolygonElement = inValue;
		}

		/// <summary>
		/// Constructor for a page annotation.
		/// </summary>
		public PolygonAnnotation(Doc doc, double[] vertices, XColor borderColor, XColor fillColor) : base(doc, "Polygon") {
			SetPolygonElement (new PolygonAnnotationElement (AnnotationElement.Object));
			PolygonElement.EntryVertices = vertices;
			// The rectangle is computed from the vertex array passed in, so later vertex changes
			// do not update it.
			PolygonElement.EntryRect = new RectangleElement(ArrayAtom.FromXRect(Annotation.MaxVertexRect(vertices, 0.5)), this);
			PolygonElement.EntryC = borderColor.Components;
			PolygonElement.EntryIC = fillColor.Components;
		}

		internal PolygonAnnotation(NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects) {
			SetPolygonElement (new PolygonAnnotationElement (this));
		}

		/// <summary>
		/// Write-only. Zero or negative values are ignored and leave any existing border effect
		/// unchanged.
		/// </summary>
		public double CloudyEffect {
			set {
				if (value > 0) {
					// Creates the border effect dictionary only when it is missing, so an existing
					// one is reused.
					if (PolygonElement.EntryBE == null)
						PolygonElement.EntryBE = new BorderEffectElement(PolygonElement, CreationOptions.Default);
					PolygonElement.EntryBE.EntryS = "C";
					PolygonElement.EntryBE.EntryI = value;
				}
			}
		}
	}
}
