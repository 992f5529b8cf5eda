using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Elements;

namespace WebAlvetor.ABCpdf13.Objects
{
	/// <summary>
	/// A check box widget.
	/// </summary>

	public class CheckBoxAnnotation : WidgetAnnotation
	{
		/// <summary>
		/// Create a CheckBoxAnnotation.
		/// </summary>
		/// <param name="doc">The document to add the annotation to.</param>
		/// <param name="rect">The place to add the annotation.</param>
		/// <param name="selected">True if the check box should be selected.</param>

		public CheckBoxAnnotation(Doc doc, XRect rect, bool selected) : base(doc)
		{
			// Rect must be set first because the appearance streams built below size themselves
			// from the widget.
			WidgetElement.EntryRect = new RectangleElement(ArrayAtom.FromXRect(rect), this);

			var dictElement = new DictElement<FormXObjectElement>(WidgetElement);

			// The on and off appearances are shared form-level streams, so every check box in the
			// document reuses the same objects.
			dictElement[am.bkh(-420778776)] = Soup.Doc.Form.YesCheckBoxAppearance;
			dictElement[am.bkh(-420778778)] = Soup.Doc.Form.OffCheckBoxAppearance;

			WidgetElement.EntryAP = new AppearanceElement(WidgetElement);
			WidgetElement.EntryAP.EntryN = dictElement;

			WidgetElement.EntryMK = new AppearanceCharacteristicsElement(WidgetElement);
			WidgetElement.EntryMK.EntryCA = Soup.Doc.Form.YesCheckBoxCharacter;

			// The appearance state must name one of the two keys in the normal appearance
			// dictionary, or no appearance is shown.
			WidgetElement.EntryAS = (selected ? am.bkh(-420778776) : am.bkh(-420778778));
		}
		
		internal CheckBoxAnnotation(NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects)
		{
		}
	}
}
