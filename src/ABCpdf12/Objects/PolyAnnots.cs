/*
 * Defines polygon, polyline and popup annotations on top of Annotation. Each public constructor
 * creates the annotation in a Doc under its PDF subtype name. It then wraps the new object in a
 * typed element and fills that element's entries. The internal constructors wrap an existing
 * indirect object. Only the public constructors assign the element property.
 */
using System;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Elements;

namespace WebAlvetor.ABCpdf12.Objects
{
	/// <summary>
	/// The PolygonAnnotation class provides a set of properties and methods for working with PolygonAnnotation objects.
	/// </summary>
	public class PolygonAnnotation : Annotation
	{
		public PolygonAnnotation(Doc doc, double[] vertices, XColor borderColor, XColor fillColor) : base(doc, "Polygon")
		{
			PolygonElement = new PolygonAnnotationElement(AnnotationElement.Object);
			PolygonElement.EntryVertices = vertices;
			// Rect is built from the same vertex array as Vertices, so the two entries agree when
			// the annotation is created.
			PolygonElement.EntryRect = new RectangleElement(ArrayAtom.FromXRect(Eov(vertices, 0.5)), this);
			PolygonElement.EntryC = borderColor.Components;
			PolygonElement.EntryIC = fillColor.Components;
		}

		internal PolygonAnnotation(WebAlvetor.ABCpdf14.Internal.NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects)
		{
		}

		public PolygonAnnotationElement PolygonElement { get; private set; }

		public double CloudyEffect
		{
			set
			{
				// Zero or negative values change nothing, so this setter can add or strengthen a
				// cloudy border but never remove one.
				if (value > 0.0)
				{
					// The border effect element is created on the first positive value and reused
					// by later sets.
					if (PolygonElement.EntryBE == null)
					{
						PolygonElement.EntryBE = new BorderEffectElement(PolygonElement, CreationOptions.Default);
					}
					PolygonElement.EntryBE.EntryS = "C";
					PolygonElement.EntryBE.EntryI = value;
				}
			}
		}
	}

	public class PolylineAnnotation : Annotation
	{
		public PolylineAnnotation(Doc doc, double[] vertices, XColor borderColor) : base(doc, "PolyLine")
		{
			PolylineElement = new PolylineAnnotationElement(AnnotationElement.Object);
			PolylineElement.EntrySubtype = "PolyLine";
			PolylineElement.EntryVertices = vertices;
			PolylineElement.EntryRect = new RectangleElement(ArrayAtom.FromXRect(Eov(vertices, 0.5)), this);
			PolylineElement.EntryC = borderColor.Components;
		}

		internal PolylineAnnotation(WebAlvetor.ABCpdf14.Internal.NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects)
		{
		}

		public PolylineAnnotationElement PolylineElement { get; private set; }
	}

	public class PopupAnnotation : Annotation
	{
		public PopupAnnotation(Doc doc, XRect rect, int parentID) : base (doc, "Popup")
		{
			PopUpElement = new PopUpAnnotationElement(AnnotationElement.Object);
			PopUpElement.EntryRect = new RectangleElement(ArrayAtom.FromXRect(rect), this);
			// A parentID of 0 means no parent, so the Parent entry is set to null.
			PopUpElement.EntryParent = (parentID != 0 ? new AnnotationElement(Soup[parentID]) : null);
			PopUpElement.EntryOpen = true;
		}

		internal PopupAnnotation(WebAlvetor.ABCpdf14.Internal.NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects)
		{
		}

		public PopUpAnnotationElement PopUpElement { get; private set; }
	}
}
