/*
 * Builds a stamp annotation whose normal appearance is a caption drawn by temporarily pointing the
 * Doc at a 600 by 44 virtual page. On that page it writes the caption in bold, resizes the rect to
 * the text, then frames and fills it. CreateCaptionForm captures the drawing as a form XObject and
 * restores the Doc settings it changed. The public constructor then widens the annotation rect to
 * the form's aspect ratio, fills in the entries and attaches the form. The internal constructor
 * only wraps an existing object.
 */
using System;
using System.Text.RegularExpressions;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Elements;
using WebAlvetor.ABCpdf12.Operations;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf12.Objects
{
    // 12.5.6.12
    /// <summary>
	/// A stamp annotation on a page.
    /// This implementation is based on version <c>14.0.0</c> of the document object of the PDF specification titled <i>32000-2:2020 Document Management - Portable Document Format - Part 2: PDF 2.0</i>.
    /// Please see subclause <c>12.5.6.12</c> of part <c>ISO32000-008-2</c> of the specification for more details.
	/// </summary>
    public class StampAnnotation : Annotation
    {
        /// <summary>
        /// Construct a new StampAnnotation that you can add to the document.
        /// </summary>
        /// <param name="doc">The document which will wrap this annotation.</param>
        /// <param name="rect">The bounding rectangle to apply to this stamp.</param>
        /// <param name="caption">The caption on the stamp.</param>
        /// <param name="color">The color of the caption.</param>
		public StampAnnotation(Doc doc, XRect rect, string caption, XColor color)
            : base(doc, AnnotationKind.Stamp)
        {
            double aspect;
            // The form is built first because its aspect ratio sets the rect width. For example,
            // with aspect 2.8 and a rect 50 high, the rect becomes 140 wide; the height and origin
            // are kept.
            FormXObject formXObject = CreateCaptionForm(doc, caption, color, out aspect);
            rect.Width = rect.Height * aspect;

            StampElement = new RubberStampAnnotationElement(AnnotationElement.Object);
            StampElement.EntryRect = new RectangleElement(ArrayAtom.FromXRect(rect), this);
            StampElement.EntryContents = caption;
            if (!string.IsNullOrEmpty(caption))
            {
                // Whitespace is removed and the text upper-cased, so "top secret" becomes
                // "TOPSECRET", which maps to the name "TOP SECRET". A caption that matches no case
                // leaves the Name entry unset.
                string tidied = Regex.Replace(caption, @"\s+", string.Empty);
                tidied = tidied.ToUpperInvariant();
                string stampDefinition = null;
                switch (tidied)
                {
                    case "TOP SECRET":
                    case "CONFIDENTIAL":
                    case "FINANCIAL":
                    case "UNAPPROVED":
                    case "COMPLETED":
                    case "1ST WARNING":
                    case "FINAL WARNING":
                    case "ORIGINAL":
                    case "COPY":
                    case "UPLOADED":
                    case "INFORMAL":
                    case "FORMAL":
                        stampDefinition = tidied;
                        break;

                    case "TOPSECRET":
                        stampDefinition = "TOP SECRET";
                        break;

                    case "1STWARNING":
                        stampDefinition = "1ST WARNING";
                        break;

                    case "FINALWARNING":
                        stampDefinition = "FINAL WARNING";
                        break;
                }
                if (stampDefinition != null)
                    StampElement.EntryName = stampDefinition;
            }

            // The C entry is written only for 1, 3 or 4 components (gray, RGB or CMYK); any other
            // count leaves it unset.
            int colorComponentCount = color.GetComponentCount();
            if (colorComponentCount == 1 || colorComponentCount == 3 || colorComponentCount == 4)
                StampElement.EntryC = color.Components;
            // Opacity is written only when it is not fully opaque, as a fraction; for example,
            // alpha 128 gives CA of about 0.502.
            if (color.Alpha < 255)
                StampElement.EntryCA = color.Alpha / 255.0;

            // The captured form becomes the N (normal) appearance, so viewers draw the caption box
            // rather than a stamp icon.
            StampElement.EntryAP = new AppearanceElement(StampElement, CreationOptions.Default);
            StampElement.EntryAP.EntryN = new FormXObjectElement(formXObject);
        }

        private FormXObject CreateCaptionForm(Doc doc, string caption, XColor color, out double aspect)
        {
            // directRect is the Doc's live rect. Edits made through it show up in doc.Rect, which
            // the BBox and the aspect read below.
            DirectRect directRect = doc.Rect.DirectRect;
            string oldRect = directRect.String;
            double oldWidth = doc.Width;
            string oldColorString = doc.Color.String;
            int oldFont = doc.Font;
            int oldSize = doc.FontSize;
            double oldCharSpacing = doc.TextStyle.CharSpacing;
            int oldAlpha = doc.Color.Alpha;
            int pageID = doc.Page;
            try
            {
                VirtualPageOperation virtualPageOperation = new VirtualPageOperation(doc, 600.0, 44.0);
                // Drawing goes to the virtual page; the caller's page is saved in pageID and
                // restored in finally.
                doc.Page = virtualPageOperation.Page;

                directRect.SetRect(doc.MediaBox.DirectRect);
                doc.Color.String = color.String;
                doc.Font = doc.AddFont("HelveticaBold");
                doc.FontSize = 28;
                doc.Pos.String = "center";
                doc.TextStyle.CharSpacing = -1.0;
                int textID = doc.AddText(caption);
                XRect textBox = new XRect(doc.GetInfo(textID, "Box"));
                // The rect takes the measured text width plus 23 units of padding and keeps the
                // page height. With text 100 wide and a page 44 high, the rect is 123 by 44 and
                // the aspect is about 2.8.
                directRect.Width = textBox.Width + 23.0;
                doc.Width = 1.0;
                doc.FrameRect(10, 10, true);
                // Integer arithmetic gives roughly a tenth of the current alpha, so the fill is a
                // faint tint of the frame color; for example, 255 becomes 26.
                doc.Color.Alpha = (doc.Color.Alpha + 5) / 10;
                doc.FillRect(10, 10);
                FormXObject formXObject = virtualPageOperation.GetFormXObject();
                formXObject.BBox = doc.Rect;
                aspect = doc.Rect.Width / doc.Rect.Height;
                return formXObject;
            }
            finally
            {
                doc.Page = pageID;
                directRect.String = oldRect;
                doc.Width = oldWidth;
                doc.Color.String = oldColorString;
                doc.FontSize = oldSize;
                doc.Font = oldFont;
                doc.TextStyle.CharSpacing = oldCharSpacing;
                doc.Color.Alpha = oldAlpha;
            }
        }

        /// <summary>
        /// Wraps an existing object; on this path StampElement is not assigned and stays null.
        /// </summary>
        internal StampAnnotation(WebAlvetor.ABCpdf14.Internal.NIndirectObject inIndirectObject, ObjectSoup objects)
            : base(inIndirectObject, objects)
        {
        }

        /// <summary>
        /// The <c>RubberStampAnnotationElement</c> of the <c>StampAnnotation</c>.
        /// </summary>
		public RubberStampAnnotationElement StampElement
        {
            get { return mStampElement; }
            private set { mStampElement = value; }
        }
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        private RubberStampAnnotationElement mStampElement;
    }

}
