using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Elements;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf14.Objects
{
	/// <summary>
	/// A Checkbox Wiget Annotation.
	/// </summary>
	public class CheckBoxAnnotation : WidgetAnnotation
	{
		/// <summary>
		/// Create a widget for a checkbox.
		/// </summary>
		/// <param name="doc">The document to which this annotation will be added.</param>
		/// <param name="rect">Location on the related page.</param>
		/// <param name="selected">Initial selection state..</param>
		public CheckBoxAnnotation(Doc doc, XRect rect, bool selected) : base(doc)
		{
			// The rectangle is given in the page coordinates of the related page.
			WidgetElement.EntryRect = new RectangleElement(ArrayAtom.FromXRect(rect), this);
			DictElement<FormXObjectElement> appearance = new DictElement<FormXObjectElement>(WidgetElement);
			// The two appearance states are keyed by the same names that are later used for the
			// selection state.
			appearance[am.bkh(-420778776)] = Soup.Doc.Form.YesCheckBoxAppearance;
			appearance[am.bkh(-420778778)] = Soup.Doc.Form.OffCheckBoxAppearance;
			WidgetElement.EntryAP = new AppearanceElement(WidgetElement);
			WidgetElement.EntryAP.EntryN = appearance;
			WidgetElement.EntryMK = new AppearanceCharacteristicsElement(WidgetElement);
			WidgetElement.EntryMK.EntryCA = Soup.Doc.Form.YesCheckBoxCharacter;
			// The selected state picks which of the two normal appearances is shown, so it has to
			// use one of the keys added above.
			WidgetElement.EntryAS = selected ? am.bkh(-420778776) : am.bkh(-420778778);
		}

		internal CheckBoxAnnotation(NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects)
		{
		}
	}
}
