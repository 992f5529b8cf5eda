/*
 * D3DAnnotation is an annotation carrying embedded 3D content, and its dictionary is exposed
 * through a D3DAnnotationElement. The public constructor creates a new annotation and writes an
 * activation entry and a rectangle taken from an XRect. The internal constructor wraps an indirect
 * object that already exists in a soup. SetOBJ loads a 3D model from a file into a new D3DStream
 * and attaches it, with two preset views, as the annotation's 3D data entry.
 */
using WebAlvetor.ABCpdf13.Elements;
using WebAlvetor.ABCpdf13.Atoms;
using System.Collections.Generic;
using System.Diagnostics;

namespace WebAlvetor.ABCpdf13.Objects {
    public class D3DAnnotation : Annotation {

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private D3DAnnotationElement mD3DElement;
    
        /// <summary>
        /// 3D Annotation constructor.
        /// </summary>
        public D3DAnnotation(Doc doc, XRect rect) : base(doc, Tokens.FALT) {
            // The element must exist before the next two lines, which write their entries through
            // D3DElement.
            SetD3DElement(new D3DAnnotationElement(AnnotationElement.Object));
            D3DElement.Entry3DA = new WebAlvetor.ABCpdf13.Elements.D3DActivationElement(Atom.FromString(Tokens.FALA), this);
            D3DElement.EntryRect = new WebAlvetor.ABCpdf13.Elements.RectangleElement(ArrayAtom.FromXRect(rect), this);
        }

        internal D3DAnnotation(WebAlvetor.ABCpdf14.Internal.NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects) {
            SetD3DElement(new D3DAnnotationElement(this));
        }

        public void SetOBJ(string path) {

            // The views and the view array are hosted on the document's current page object.
            PageObjectElement page = new PageObjectElement(Soup[Soup.Doc.Page]);

            // First preset view: a uniform background with all three colour components at 1, and a
            // camera 4 units from the origin.
            D3DViewElement View1 = new D3DViewElement(page, Elements.CreationOptions.Default);
            {
                View1.EntryType = Tokens.FART;
                View1.EntryXN = Tokens.FALU;
                View1.EntryIN = Tokens.FALM;

                View1.EntryBG = new D3DBackgroundElement(View1, Elements.CreationOptions.Default);
                {
                    View1.EntryBG.EntryType = Tokens.FARW;
                    View1.EntryBG.EntrySubtype = Tokens.FART1;
                    View1.EntryBG.EntryCS = Tokens.FARO;
                    View1.EntryBG.EntryC = new List<double>() { 1, 1, 1 };
                }

                View1.EntryRM = new RenderModeElement(View1, Elements.CreationOptions.Default);
                {
                    View1.EntryRM.EntryType = Tokens.FARU;
                    View1.EntryRM.EntrySubtype = Tokens.FARN;
                }

                View1.EntryLS = new D3DLightingSchemeElement(View1, Elements.CreationOptions.Default);
                {
                    View1.EntryLS.EntryType = Tokens.FARV;
                    View1.EntryLS.EntrySubtype = Tokens.FARW1;
                }

                View1.EntryP = new ProjectionElement(View1, Elements.CreationOptions.Default);
                {
                    View1.EntryP.EntrySubtype = Tokens.FART2;
                    View1.EntryP.EntryFOV = 45;
                    View1.EntryP.EntryPS = new Element(Atom.FromString(Tokens.FALU1), View1.Host);
                }

                // Equals the length of the camera translation below, (0, 0, 4).
                View1.EntryCO = 4;

                // Twelve numbers: a 3x3 rotation followed by a translation. The diagonal -1, 1, -1
                // flips x and z, so the camera placed at (0, 0, 4) looks back along -z toward the
                // origin.
                View1.EntryC2W = new List<double>() {
                    -1, 0, 0,
                    0, 1, 0,
                    0, 0, -1,
                    0, 0, 4
                };

                View1.EntryMS = Tokens.FARO1;
            }

            // Second preset view: a darker background (0.1 per component), a different render mode
            // and lighting subtype, and a camera 10 units away.
            D3DViewElement View2 = new D3DViewElement(page, Elements.CreationOptions.Default);
            {
                View2.EntryType = Tokens.FART;
                View2.EntryXN = Tokens.FALV;
                View2.EntryIN = Tokens.FALO;

                View2.EntryBG = new D3DBackgroundElement(View2, Elements.CreationOptions.Default);
                {
                    View2.EntryBG.EntryType = Tokens.FARW;
                    View2.EntryBG.EntrySubtype = Tokens.FART1;
                    View2.EntryBG.EntryCS = Tokens.FARO;
                    View2.EntryBG.EntryC = new List<double>() { 0.1, 0.1, 0.1 };
                }

                View2.EntryRM = new RenderModeElement(View2, Elements.CreationOptions.Default);
                {
                    View2.EntryRM.EntryType = Tokens.FARU;
                    View2.EntryRM.EntrySubtype = Tokens.FARN6;
                }

                View2.EntryLS = new D3DLightingSchemeElement(View2, Elements.CreationOptions.Default);
                {
                    View2.EntryLS.EntryType = Tokens.FARV;
                    View2.EntryLS.EntrySubtype = Tokens.FARW2;
                }

                View2.EntryP = new ProjectionElement(View2, Elements.CreationOptions.Default);
                {
                    View2.EntryP.EntrySubtype = Tokens.FART2;
                    View2.EntryP.EntryFOV = 45;
                    View2.EntryP.EntryPS = new Element(Atom.FromString(Tokens.FALU1), View2.Host);
                }

                View2.EntryCO = 10;

                // The translation (0, 10, 0) places the camera 10 units along y, matching CO = 10.
                View2.EntryC2W = new List<double>() {
                    1, 0, 0,
                    0, 0, 1,
                    0, -1, 0,
                    0, 10, 0
                };

                View2.EntryMS = Tokens.FARO1;
            }

            // The constructor adds the stream to Soup. SetFile3D throws if the file cannot be
            // opened or the native loader reports an error, and in that case no 3D data entry is
            // assigned.
            D3DStream stream = new D3DStream(Soup);
            stream.SetFile3D(path);

            D3DStreamElement streamElement = new D3DStreamElement(stream);
            {
                // VA holds the views in order, View1 then View2.
                streamElement.EntryVA = new ArrayElement<D3DViewElement>(page, Elements.CreationOptions.Default);
                {
                    streamElement.EntryVA.Add(View1);
                    streamElement.EntryVA.Add(View2);
                }

                // Built from the same token as View1's IN entry, which ties the default view to
                // the first view.
                streamElement.EntryDV = new Element(new StringAtom(Tokens.FALM), page.Host);
            }

            // Each call builds new views and a new stream, then replaces whatever 3D data entry
            // was set before.
            D3DElement.Entry3DD = streamElement;
        }

        public D3DAnnotationElement D3DElement {
            get {
                return mD3DElement;
            }
        }

        private void SetD3DElement(D3DAnnotationElement element) {
            mD3DElement = element;
        }
    }
}
