/*
 * Builds a radio-button widget annotation with a rectangle, border and background colours, a
 * current appearance state, and a normal-appearance dictionary keyed by the button's name and
 * "Off". The internal constructor wraps an existing widget object without changing it.
 */
namespace WebAlvetor.ABCpdf14.Objects
{
    using WebAlvetor.ABCpdf14.Atoms;
    using WebAlvetor.ABCpdf14.Elements;
    using WebAlvetor.ABCpdf14.Internal;

    public class RadioButtonAnnotation : WidgetAnnotation
    {
        public RadioButtonAnnotation(Doc doc, XRect rect, string name, bool selected) : base(doc)
        {
            base.WidgetElement.EntryRect = new RectangleElement(ArrayAtom.FromXRect(rect), this);
            base.WidgetElement.EntryMK = new AppearanceCharacteristicsElement(base.WidgetElement, CreationOptions.Default);
            // Single-component colour arrays are grey values: the new array holds one zero for the
            // border, and the background is 1.0.
            base.WidgetElement.EntryMK.EntryBC = new double[1];
            base.WidgetElement.EntryMK.EntryBG = new double[] { 1.0 };
            // The state must match a key of the appearance dictionary built below, so it is either
            // the button's name or "Off". If the name itself is "Off", the second assignment
            // replaces the entry the first one made.
            base.WidgetElement.EntryAS = selected ? name : "Off";
            DictElement<FormXObjectElement> dictElements = new DictElement<FormXObjectElement>(base.WidgetElement, CreationOptions.Default);
            dictElements[name] = base.Soup.Doc.Form.YesRadioBtnAppearance;
            dictElements["Off"] = base.Soup.Doc.Form.OffRadioBtnAppearance;
            base.WidgetElement.EntryAP = new AppearanceElement(base.WidgetElement, CreationOptions.Default);
            base.WidgetElement.EntryAP.EntryN = dictElements;
        }

        internal RadioButtonAnnotation(NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects)
        {
        }
    }
}
