using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Elements;

namespace WebAlvetor.ABCpdf13.Objects
{
	/// <summary>
	/// A choice field widget.
	/// </summary>

	public class ChoiceFieldAnnotation : WidgetAnnotation
	{
		/// <summary>
		/// Create a ChoiceFieldAnnotation.
		/// </summary>
		/// <param name="doc">The document to add the annotation to.</param>
		/// <param name="rect">The place to add the annotation.</param>

		public ChoiceFieldAnnotation(Doc doc, XRect rect) : base(doc)
		{
			// Only the rectangle and colours are set; the field's value and options are left to
			// the caller.
			WidgetElement.EntryRect = new RectangleElement(ArrayAtom.FromXRect(rect), this);

			// background color
			WidgetElement.EntryMK = new AppearanceCharacteristicsElement(WidgetElement);
			// A single component is a gray value, so 1.0 gives a white background, while the
			// three-component border is black RGB.
			WidgetElement.EntryMK.EntryBG = new double[] { 1.0 };
			WidgetElement.EntryMK.EntryBC = new double[] { 0.0, 0.0, 0.0 };
		}
		
		internal ChoiceFieldAnnotation(NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects)
		{
		}
	}
}
