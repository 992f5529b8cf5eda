using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Elements;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf14.Objects
{
	/// <summary>
	/// A ChoiceField annotation.
	/// </summary>
	public class ChoiceFieldAnnotation : WidgetAnnotation
	{
		/// <summary>
		/// Create an widget for a choice field.
		/// </summary>
		/// <param name="doc">The document to which this annotation will be added.</param>
		/// <param name="rect">Location on the related page.</param>
		public ChoiceFieldAnnotation(Doc doc, XRect rect) : base(doc)
		{
			WidgetElement.EntryRect = new RectangleElement(ArrayAtom.FromXRect(rect), this);
			// Appearance characteristics hold the widget's background and border colors.
			WidgetElement.EntryMK = new AppearanceCharacteristicsElement(WidgetElement);
			// A single component means a gray color, so 1.0 gives a white background.
			WidgetElement.EntryMK.EntryBG = new double[] { 1.0 };
			// Three components mean an RGB color, so this is a black border.
			WidgetElement.EntryMK.EntryBC = new double[] { 0, 0, 0 };
		}

		internal ChoiceFieldAnnotation(NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects)
		{
		}
	}
}
