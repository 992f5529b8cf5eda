/*
 * Builds a 3D annotation: the public constructor creates the annotation, its activation entry and
 * rectangle, while the internal one wraps an object that already exists. SetOBJ then reads a 3D
 * file into a new stream in the Soup and attaches two preset views, one of them the default.
 * D3DElement is the single handle through which all these entries are written, so it must be set
 * before anything else touches it.
 */
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Elements;
using System.Collections.Generic;
using System.Diagnostics;
using System;
namespace WebAlvetor.ABCpdf14.Objects
{
	/// <summary>
	/// A class representing a 3D annotation.
	/// </summary>
	public class D3DAnnotation : Annotation
	{
		/// <summary>
		/// Assigned only through SetD3DElement, and only from the constructors, so it is never null
		/// once construction finishes.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private D3DAnnotationElement mD3DElement;
		/// <summary>
		/// D3DAnnotation constructor.
		/// </summary>
		/// <param name="doc">A doc to hold the annotation.</param>
		/// <param name="rect">A rectangle.</param>
		public D3DAnnotation(Doc doc, XRect rect)
			: base(doc, am.bkh(-420778809))
		{
			// Must come first, because the next two lines reach the element through D3DElement,
			// which returns this field.
			SetD3DElement(new D3DAnnotationElement(AnnotationElement.Object));
			D3DElement.Entry3DA = new D3DActivationElement(
				Atom.FromString(am.bkh(-420778966)), this);
			D3DElement.EntryRect = new RectangleElement(
				ArrayAtom.FromXRect(rect), this);
		}
		/// <summary>
		/// D3DAnnotation internal constructor.
		/// </summary>
		internal D3DAnnotation(
			Internal.NIndirectObject inIndirectObject, ObjectSoup objects)
			: base(inIndirectObject, objects)
		{
			// Wraps an object that already exists, so no 3DA or Rect entries are written here;
			// whatever the object already holds is kept.
			SetD3DElement(new D3DAnnotationElement(this));
		}
		/// <summary>
		/// Set the 3D content of the annotation from a file, with two default views.
		/// </summary>
		/// <param name="path">A file path.</param>
		public void SetOBJ(string path)
		{
			// Both views are hosted on the Doc's current page, so that page must be valid when
			// SetOBJ is called.
			PageObjectElement page = new PageObjectElement(Soup[Soup.Doc.Page]);
			D3DViewElement d3DViewElement1 = new D3DViewElement(page, CreationOptions.Default);
			d3DViewElement1.EntryType = am.bkh(-420792036);
			d3DViewElement1.EntryXN = am.bkh(-420778990);
			d3DViewElement1.EntryIN = am.bkh(-420778890);
			d3DViewElement1.EntryBG = new D3DBackgroundElement(d3DViewElement1, CreationOptions.Default);
			d3DViewElement1.EntryBG.EntryType = am.bkh(-420804727);
			d3DViewElement1.EntryBG.EntrySubtype = am.bkh(-420770801);
			d3DViewElement1.EntryBG.EntryCS = am.bkh(-420759008);
			d3DViewElement1.EntryBG.EntryC = new List<double>() { 1, 1, 1 };
			d3DViewElement1.EntryRM = new RenderModeElement(d3DViewElement1, CreationOptions.Default);
			d3DViewElement1.EntryRM.EntryType = am.bkh(-420794221);
			d3DViewElement1.EntryRM.EntrySubtype = am.bkh(-420783003);
			d3DViewElement1.EntryLS = new D3DLightingSchemeElement(d3DViewElement1, CreationOptions.Default);
			d3DViewElement1.EntryLS.EntryType = am.bkh(-420804651);
			d3DViewElement1.EntryLS.EntrySubtype = am.bkh(-420804779);
			d3DViewElement1.EntryP = new ProjectionElement(d3DViewElement1, CreationOptions.Default);
			d3DViewElement1.EntryP.EntrySubtype = am.bkh(-420773322);
			// A 45 degree field of view is used in both views; only the camera placement and the
			// look settings differ.
			d3DViewElement1.EntryP.EntryFOV = 45.0;
			d3DViewElement1.EntryP.EntryPS = new Element(
				Atom.FromString(am.bkh(-420778906)), d3DViewElement1.Host);
			// The translation at the end of EntryC2W is (0, 0, 4), and its length of 4 matches
			// this CO value.
			d3DViewElement1.EntryCO = 4.0;
			d3DViewElement1.EntryC2W = new List<double>
			{
				-1,
				0.0,
				0.0,
				0.0,
				1,
				0.0,
				0.0,
				0.0,
				-1,
				0.0,
				0.0,
				4
			};
			d3DViewElement1.EntryMS = am.bkh(-420743540);
			D3DViewElement d3DViewElement2 = new D3DViewElement(page, CreationOptions.Default);
			d3DViewElement2.EntryType = am.bkh(-420792036);
			d3DViewElement2.EntryXN = am.bkh(-420778915);
			d3DViewElement2.EntryIN = am.bkh(-420778939);
			d3DViewElement2.EntryBG = new D3DBackgroundElement(d3DViewElement2, CreationOptions.Default);
			d3DViewElement2.EntryBG.EntryType = am.bkh(-420804727);
			d3DViewElement2.EntryBG.EntrySubtype = am.bkh(-420770801);
			d3DViewElement2.EntryBG.EntryCS = am.bkh(-420759008);
			d3DViewElement2.EntryBG.EntryC = new List<double>() { 0.1, 0.1, 0.1 };
			d3DViewElement2.EntryRM = new RenderModeElement(d3DViewElement2, CreationOptions.Default);
			d3DViewElement2.EntryRM.EntryType = am.bkh(-420794221);
			d3DViewElement2.EntryRM.EntrySubtype = am.bkh(-420783023);
			d3DViewElement2.EntryLS = new D3DLightingSchemeElement(d3DViewElement2, CreationOptions.Default);
			d3DViewElement2.EntryLS.EntryType = am.bkh(-420804651);
			d3DViewElement2.EntryLS.EntrySubtype = am.bkh(-420804747);
			d3DViewElement2.EntryP = new ProjectionElement(d3DViewElement2, CreationOptions.Default);
			d3DViewElement2.EntryP.EntrySubtype = am.bkh(-420773322);
			d3DViewElement2.EntryP.EntryFOV = 45.0;
			d3DViewElement2.EntryP.EntryPS = new Element(
				Atom.FromString(am.bkh(-420778906)), d3DViewElement2.Host);
			// The same rule holds here: translation (0, 10, 0) has length 10, matching CO 10.
			d3DViewElement2.EntryCO = 10.0;
			d3DViewElement2.EntryC2W = new List<double>
			{
				1,
				0.0,
				0.0,
				0.0,
				0.0,
				1,
				0.0,
				-1,
				0.0,
				0.0,
				10.0,
				0.0
			};
			d3DViewElement2.EntryMS = am.bkh(-420743540);
			// The D3DStream constructor adds the stream to Soup itself, so no separate Add call is
			// needed.
			D3DStream external = new D3DStream(Soup);
			// Opens the file before storing the path, so a missing or unreadable file throws here,
			// before any views are attached. Any error the object reports back is rethrown as a
			// PDFException.
			external.SetFile3D(path);
			D3DStreamElement d3DStreamElement = new D3DStreamElement(external);
			d3DStreamElement.EntryVA = new ArrayElement<D3DViewElement>(page, CreationOptions.Default);
			d3DStreamElement.EntryVA.Add(d3DViewElement1);
			d3DStreamElement.EntryVA.Add(d3DViewElement2);
			// Uses the same string as the first view's EntryIN, which ties the default view to
			// that view.
			d3DStreamElement.EntryDV = new Element(
				new StringAtom(am.bkh(-420778890)), page.Host);
			// Only this assignment links the stream, and the views built above, to the annotation.
			D3DElement.Entry3DD = d3DStreamElement;
		}
		/// <summary>
		/// The element representing the 3D annotation.
		/// </summary>
		public D3DAnnotationElement D3DElement
		{
			get
			{
				return mD3DElement;
			}
		}
		private void SetD3DElement(D3DAnnotationElement element)
		{
			mD3DElement = element;
		}
	}
}
