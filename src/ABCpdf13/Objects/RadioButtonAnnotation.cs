using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Resources;
using WebAlvetor.ABCpdf13.Elements;

namespace WebAlvetor.ABCpdf13.Objects {
	/// <summary>
	/// The RadioButtonAnnotation class inherits from <see cref="WidgetAnnotation"/>, and represents a radio button.
	/// <para>This type was introduced in ABCpdf 9.0.1.0.</para>
	/// </summary>
	public class RadioButtonAnnotation : WidgetAnnotation {
		/// <summary>
		/// Constructs a RadioButtonAnnotation object.
		/// </summary>
		/// <param name="doc"><see cref="Doc"/> that the radio button belongs to.</param>
		/// <param name="rect">Bounding rectangle of the annotation, for example <c>new XRect(72, 144, 20, 20)</c>.</param>
		/// <param name="name">Identifies the radio button. Need not be unique amongst the other properties in the form.</param>
		/// <param name="selected"><i>true</i> if the radio button shall be selected.</param>
		public RadioButtonAnnotation(Doc doc, XRect rect, string name, bool selected) : base(doc) {
			// The rectangle is given in page coordinates, so a 20 by 20 rect at (72, 144) covers
			// 72 to 92 across and 144 to 164 up.
			WidgetElement.EntryRect = new RectangleElement(ArrayAtom.FromXRect(rect), this);
			WidgetElement.EntryMK = new AppearanceCharacteristicsElement(WidgetElement);
			// A one-element colour array is read as a gray level; here the border is 0 (black) and
			// the background below is 1 (white).
			WidgetElement.EntryMK.EntryBC = new double[1];
			WidgetElement.EntryMK.EntryBG = new double[1] { 1 };
			// The appearance state must match one of the keys added to the normal appearance
			// dictionary below, either the button name or "Off".
			WidgetElement.EntryAS = (selected ? name : "Off");
			DictElement<FormXObjectElement> entryN = new DictElement<FormXObjectElement>(WidgetElement);
			// The "on" appearance is keyed by the button name, so buttons sharing a name select
			// together.
			entryN[name] = Soup.Doc.Form.YesRadioBtnAppearance;
			entryN["Off"] = Soup.Doc.Form.OffRadioBtnAppearance;
			WidgetElement.EntryAP = new AppearanceElement(WidgetElement);
			WidgetElement.EntryAP.EntryN = entryN;
		}
		/// <exclude/>
		internal RadioButtonAnnotation(NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects) {}
	}
}
