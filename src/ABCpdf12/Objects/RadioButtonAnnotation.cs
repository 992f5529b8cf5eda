using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Elements;
using WebAlvetor.ABCpdf14.Internal;


namespace WebAlvetor.ABCpdf12.Objects {
	/// <summary>
	/// Encapsulation of a radio button annotation.
	/// </summary>
	public class RadioButtonAnnotation : WidgetAnnotation {
		/// <summary>
		/// This method adds a new radio button annotation to the document, on top of the current page.
		/// </summary>
		/// <param name="doc">The doc containg the annotation.</param>
		/// <param name="rect">The bounding rectangle.</param>
		/// <param name="name">The value that will be assosiated with the field if the radio button is selected.</param>
		/// <param name="selected">Whether the radio button is initially selected.</param>
		public RadioButtonAnnotation(Doc doc, XRect rect, string name, bool selected) : base(doc) {
			// The rect is stored on the widget itself, so the button is placed where the caller
			// asked on the current page.
			WidgetElement.EntryRect = new RectangleElement(ArrayAtom.FromXRect(rect), this);
			//
			WidgetElement.EntryMK = new AppearanceCharacteristicsElement(WidgetElement, CreationOptions.Default);
			WidgetElement.EntryMK.EntryBC = new double[] { 0 };
			WidgetElement.EntryMK.EntryBG = new double[] { 1 };
			//
			WidgetElement.EntryAS = selected ? name : "Off";
			//
			DictElement<FormXObjectElement> states = new DictElement<FormXObjectElement>(WidgetElement, CreationOptions.Default);
			// The on-state key is the caller's name, so AS, the field value and this key must all
			// agree for the button to show as selected.
			states[name] = Soup.Doc.Form.YesRadioBtnAppearance;
			// "Off" is the fixed off-state key; a name of "Off" would overwrite the on appearance.
			states["Off"] = Soup.Doc.Form.OffRadioBtnAppearance;
			WidgetElement.EntryAP = new AppearanceElement(WidgetElement, CreationOptions.Default);
			WidgetElement.EntryAP.EntryN = states; 
		}

		internal RadioButtonAnnotation(WebAlvetor.ABCpdf14.Internal.NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects) {
		}
	}
}
