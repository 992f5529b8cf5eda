/*
 * Builds a PDF rubber stamp annotation whose look is the caption text, a frame and a fainter fill,
 * drawn on a temporary page of the Doc and captured as a form XObject. The public constructor
 * draws that appearance first and uses its width-to-height ratio to widen the rectangle. It then
 * sets the contents, an optional Name matched from the caption, the color and opacity entries, and
 * the normal appearance. CreateAppearance changes many Doc settings and restores them in a finally
 * block, so the caller's page, rectangle, color, font and text style are kept.
 */
using System;
using System.Diagnostics;
using System.Text.RegularExpressions;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Elements;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf14.Operations;
namespace WebAlvetor.ABCpdf14.Objects
{
	[Serializable]
	public class StampAnnotation : Annotation
	{
		public StampAnnotation(Doc doc, XRect rect, string caption, XColor color) : base(doc, "Stamp")
		{
			double width;
			FormXObject fxobj = this.CreateAppearance(doc, caption, color, out width);
			// The width comes from the appearance's ratio so the stamp keeps its shape. With a
			// ratio of 5, a rect 20 high becomes 100 wide, and any width passed in is discarded.
			rect.Width = rect.Height * width;
			this.SetStampElement(new RubberStampAnnotationElement(AnnotationElement.Object));
			this.StampElement.EntryRect = new RectangleElement(ArrayAtom.FromXRect(rect), this);
			this.StampElement.EntryContents = caption;
			if (!string.IsNullOrEmpty(caption))
			{
				// Characters matched by a stored pattern are removed and the rest is upper-cased,
				// so the comparisons below ignore case and those characters.
				string s = Regex.Replace(caption, am.bkh(-420781372), string.Empty).ToUpperInvariant();
				string name = null;
				if (s == am.bkh(-420781518))
				{
					name = am.bkh(-420781110);
				}
				else if (s == am.bkh(-420781523))
				{
					name = am.bkh(-420781115);
				}
				else if (s == am.bkh(-420781545))
				{
					name = am.bkh(-420781264);
				}
				else if (s == am.bkh(-420781446))
				{
					name = am.bkh(-420781273);
				}
				else if (s == am.bkh(-420781476))
				{
					name = am.bkh(-420781302);
				}
				else if (s == am.bkh(-420781463))
				{
					name = am.bkh(-420781306);
				}
				else if (s == am.bkh(-420781500))
				{
					name = am.bkh(-420781195);
				}
				else if (s == am.bkh(-420781496))
				{
					name = am.bkh(-420781209);
				}
				else if (s == am.bkh(-420781130))
				{
					name = am.bkh(-420781229);
				}
				else if (s == am.bkh(-420781145))
				{
					name = am.bkh(-420781248);
				}
				else if (s == am.bkh(-420781170))
				{
					name = am.bkh(-420780885);
				}
				else if (s == am.bkh(-420781060))
				{
					name = am.bkh(-420780903);
				}
				else if (s == am.bkh(-420781544))
				{
					name = am.bkh(-420780921);
				}
				else if (s == am.bkh(-420781094))
				{
					name = am.bkh(-420780814);
				}
				// A caption that matches none of the values leaves Name unset.
				if (name != null)
				{
					this.StampElement.EntryName = name;
				}
			}
			int componentCount = color.GetComponentCount();
			// C is written only for 1, 3 or 4 components (gray, RGB or CMYK); any other count
			// leaves C unset.
			if (componentCount == 1 || componentCount == 3 || componentCount == 4)
			{
				this.StampElement.EntryC = color.Components;
			}
			// Opacity is written only when the color is not fully opaque. For example, alpha 128
			// gives CA = 128/255 ≈ 0.502.
			if (color.Alpha < byte.MaxValue)
			{
				this.StampElement.EntryCA = new double?(color.Alpha / 255.0);
			}
			// The appearance dictionary is created, and its normal (N) entry points at the form
			// XObject drawn at the start.
			this.StampElement.EntryAP = new AppearanceElement(this.StampElement, CreationOptions.Default);
			this.StampElement.EntryAP.EntryN = new FormXObjectElement(fxobj);
		}

		internal StampAnnotation(NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects)
		{
			this.SetStampElement(new RubberStampAnnotationElement(this));
		}

		public RubberStampAnnotationElement StampElement
		{
			get
			{
				return this.stampElement;
			}
		}

		private void SetStampElement(RubberStampAnnotationElement element)
		{
			this.stampElement = element;
		}

		/// <summary>
		/// Draws the caption on a virtual page in the given color and returns that content as a
		/// form XObject. aspectRatio is set to the width over height of the final drawing
		/// rectangle.
		/// </summary>
		private FormXObject CreateAppearance(Doc doc, string caption, XColor color, out double aspectRatio)
		{
			int page = doc.Page;
			VirtualPageOperation virtualPageOperation = null;
			// Changes made to rectSafe below are read back through doc.Rect. Its string form is
			// saved so the rectangle can be put back afterwards.
			DirectRect rectSafe = doc.Rect.DirectRect;
			string savedRect = rectSafe.String;
			double width = doc.Width;
			string savedColor = doc.Color.String;
			int font = doc.Font;
			int fontSize = doc.FontSize;
			double charSpacing = doc.TextStyle.CharSpacing;
			int alpha = doc.Color.Alpha;
			double hpos = doc.TextStyle.HPos;
			double vpos = doc.TextStyle.VPos;
			FormXObject result;
			try
			{
				virtualPageOperation = new VirtualPageOperation(doc, 600.0, 44.0);
				doc.Page = virtualPageOperation.Page;
				rectSafe.SetRect(doc.MediaBox.DirectRect);
				doc.Color.String = color.String;
				doc.Font = doc.AddFont(am.bkh(-420750181));
				doc.FontSize = 28;
				doc.TextStyle.HPos = 0.0;
				doc.TextStyle.VPos = 0.0;
				doc.Pos.String = am.bkh(-420780830);
				doc.TextStyle.CharSpacing = -1.0;
				int id = doc.AddText(caption);
				XRect xrect = new XRect(doc.GetInfo(id, am.bkh(-420743925)));
				// The rectangle is cut to the text width plus 23 units. For example, text 200 wide
				// gives a rectangle 223 wide.
				rectSafe.Width = 23.0 + xrect.Width;
				doc.Width = 1.0;
				doc.FrameRect(10.0, 10.0, true);
				// Alpha drops to about a tenth, rounded, so the fill is much fainter than the
				// frame and text. For example, 255 becomes (255 + 5) / 10 = 26.
				doc.Color.Alpha = (doc.Color.Alpha + 5) / 10;
				doc.FillRect(10.0, 10.0);
				FormXObject formXObject = virtualPageOperation.GetFormXObject();
                // BBox is set to the narrowed rectangle, so the form shows only the framed caption
                // and not the whole virtual page.
                formXObject.BBox = doc.Rect;
				aspectRatio = doc.Rect.Width / doc.Rect.Height;
				result = formXObject;
			}
			finally
			{
				// Each setting saved above is restored here, whether drawing succeeded or threw.
				doc.Page = page;
				rectSafe.String = savedRect;
				doc.Width = width;
				doc.Color.String = savedColor;
				doc.FontSize = fontSize;
				doc.Font = font;
				doc.TextStyle.CharSpacing = charSpacing;
				doc.Color.Alpha = alpha;
				doc.TextStyle.HPos = hpos;
				doc.TextStyle.VPos = vpos;
				// The virtual page was only a drawing surface for the appearance, so it is removed.
				if (virtualPageOperation != null)
				{
					doc.Delete(virtualPageOperation.Page);
				}
			}
			return result;
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private RubberStampAnnotationElement stampElement;
	}
}
