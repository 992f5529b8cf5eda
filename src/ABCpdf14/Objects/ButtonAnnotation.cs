using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Internal;
using System.Xml.Serialization;
using System.Diagnostics.CodeAnalysis;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Elements;
namespace WebAlvetor.ABCpdf14.Objects
{
	/// <summary>
	/// A pushbutton widget annotation. Create a <see cref="ButtonAnnotation"/>
	/// to create a pushbutton.
	/// </summary>
	public class ButtonAnnotation : WidgetAnnotation
	{
		/// <summary>
		/// Creates a new instance of a ButtonAnnotation.
		/// </summary>
		/// <param name="doc">the document</param>
		/// <param name="rect">the location rectangle</param>
		/// <param name="caption">the caption</param>
		public ButtonAnnotation (Doc doc, XRect rect, string caption) : base (doc)
		{
			// The rectangle and appearance characteristics must exist before BG and CA can be set
			// on the MK element.
			WidgetElement.EntryRect = new RectangleElement (ArrayAtom.FromXRect (rect), this);
			WidgetElement.EntryMK = new AppearanceCharacteristicsElement (this);
			// A single component is a grey value, so this gives the light grey background; CA
			// holds the caption text drawn on the button.
			WidgetElement.EntryMK.EntryBG = new double[1] { 0.75293 };
			WidgetElement.EntryMK.EntryCA = caption;
		}

		/// <summary>
		/// Wraps an existing indirect object when loading a document, leaving its entries
		/// untouched.
		/// </summary>
		internal ButtonAnnotation (NIndirectObject inIndirectObject, ObjectSoup objects) : base (inIndirectObject, objects)
		{
		}
	}
}
