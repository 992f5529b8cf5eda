/*
 * Builds a 3D annotation and fills it with a 3D model plus two preset views. The public
 * constructor creates a new annotation with an activation entry and a rectangle. The internal one
 * wraps an existing object without adding entries. Both wrap the annotation's dictionary in a
 * D3DAnnotationElement exposed as D3DElement. SetOBJ then loads a model file into a new D3DStream,
 * attaches the views to it and stores it as the annotation's 3D data.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows;
using System.Windows.Media.Media3D;
using WebAlvetor.ABCpdf12.Elements;
using WebAlvetor.ABCpdf12.Objects;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf12.Objects
{
	public class D3DAnnotation : Annotation
	{
		public D3DAnnotation(Doc doc, XRect rect) : base(doc, cSubtype.D3D)
		{
			SetD3DElement(new D3DAnnotationElement(AnnotationElement.Object));

			D3DElement.Entry3DA = new D3DActivationElement(ABCpdf12.Atoms.Atom.FromString("PV"), this);
			D3DElement.EntryRect = new RectangleElement(ABCpdf12.Atoms.ArrayAtom.FromXRect(rect), this);
		}

		/// <summary>
		/// Used for an annotation that already exists, so its Rect and 3DA entries are left as
		/// found.
		/// </summary>
		internal D3DAnnotation(NIndirectObject inIndirectObject, ObjectSoup objects)
			: base(inIndirectObject, objects)
		{
			SetD3DElement(new D3DAnnotationElement(AnnotationElement.Object));

		}

		/// <summary>
		/// Each call adds a new D3DStream to the soup and replaces the 3DD entry, so a second call
		/// leaves the earlier stream in the soup but no longer linked from this annotation. The
		/// views are hosted on the object for Soup.Doc.Page, so a current page must be set.
		/// </summary>
		public void SetOBJ(string path)
		{
			PageObjectElement pageObjectElem = new PageObjectElement(Soup[Soup.Doc.Page]);
		
			D3DViewElement view1 = new D3DViewElement(pageObjectElem);
			view1.EntryType = "3DView";
			view1.EntryXN = "Side View";
			view1.EntryIN = "Initial View";
			view1.EntryBG = new D3DBackgroundElement(view1);
			view1.EntryBG.EntryType = "3DBG";
			view1.EntryBG.EntrySubtype = "S";
			view1.EntryBG.EntryCS = "DeviceRGB";
			view1.EntryBG.EntryC = new List<double>() { 1, 1, 1 };
			view1.EntryRM = new RenderModeElement(view1);
			view1.EntryRM.EntryType = "RM";
			view1.EntryRM.EntrySubtype = "Solid";
			view1.EntryLS = new D3DLightingSchemeElement(view1);
			view1.EntryLS.EntryType = "LS";
			view1.EntryLS.EntrySubtype = "White";
			view1.EntryP = new ProjectionElement(view1);
			view1.EntryP.EntrySubtype = "perspective";
			view1.EntryP.EntryFOV = 45;
			view1.EntryP.EntryPS = new Element(ABCpdf12.Atoms.Atom.FromString("PO"), view1.Host);
			view1.EntryCO = 4.0;
			// C2W holds a 3x4 matrix whose last three values are the camera position, here
			// (0,0,4); the CO of 4.0 equals that distance from the origin.
			view1.EntryC2W = new List<double>() { -1, 0, 0, 0, 1, 0, 0, 0, -1, 0, 0, 4 };
			view1.EntryMS = "PS";

			D3DViewElement view2 = new D3DViewElement(pageObjectElem);
			view2.EntryType = "3DView";
			view2.EntryXN = "Default";
			view2.EntryIN = "Front";
			view2.EntryBG = new D3DBackgroundElement(view2);
			view2.EntryBG.EntryType = "3DBG";
			view2.EntryBG.EntrySubtype = "S";
			view2.EntryBG.EntryCS = "DeviceRGB";
			view2.EntryBG.EntryC = new List<double>() { 0.1, 0.1, 0.1 };
			view2.EntryRM = new RenderModeElement(view2);
			view2.EntryRM.EntryType = "RM";
			view2.EntryRM.EntrySubtype = "Wireframe";
			view2.EntryLS = new D3DLightingSchemeElement(view2);
			view2.EntryLS.EntryType = "LS";
			view2.EntryLS.EntrySubtype = "CAD";
			view2.EntryP = new ProjectionElement(view2);
			view2.EntryP.EntrySubtype = "perspective";
			view2.EntryP.EntryFOV = 45;
			view2.EntryP.EntryPS = new Element(ABCpdf12.Atoms.Atom.FromString("PO"), view2.Host);
			view2.EntryCO = 10.0;
			// This camera sits at (0,10,0), ten units from the origin, which matches the CO of
			// 10.0.
			view2.EntryC2W = new List<double>() { 1, 0, 0, 0, 0, 1, 0, -1, 0, 0, 10, 0 };
			view2.EntryMS = "PS";

			D3DStream d3DStream = new D3DStream(Soup);
			// Throws if the file can't be opened or the native loader reports an error; the views
			// built above are not yet attached at that point.
			d3DStream.SetFile3D(path);

			D3DStreamElement streamElem = new D3DStreamElement(d3DStream);
			streamElem.EntryVA = new ArrayElement<D3DViewElement>(pageObjectElem);
			streamElem.EntryVA.Add(view1);
			streamElem.EntryVA.Add(view2);
			// The DV string equals view1's EntryIN, which makes the first view the default.
			streamElem.EntryDV = new Element(new ABCpdf12.Atoms.StringAtom("Initial View"), pageObjectElem.Host);

			D3DElement.Entry3DD = streamElem;
		}

		/// <summary>
		/// Set only by the constructors, and both of them assign a new element, so this is never
		/// null on a constructed instance.
		/// </summary>
		public D3DAnnotationElement D3DElement
		{
			get { return d3DElement; }
		}

		private void SetD3DElement(D3DAnnotationElement param)
		{
			d3DElement = param;
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private D3DAnnotationElement d3DElement;
	}
}
