using WebAlvetor.ABCpdf12.Elements;

using ObjectMethod=WebAlvetor.ABCpdf14.Internal.ObjectMethod;
using NIndirectObject=WebAlvetor.ABCpdf14.Internal.NIndirectObject;

namespace WebAlvetor.ABCpdf12.Objects
{
	/// <summary>	The WidgetAnnotation type represents a PDF widget annotation.
	/// </summary>
	public class WidgetAnnotation : Annotation
	{
		/// <summary>Creates a new widget annotation in the document.</summary>
		public WidgetAnnotation(Doc doc) : base(doc, "[/Subtype /Widget]")
		{
			// WidgetElement is set only when creating a new annotation.
			this.WidgetElement = new WidgetAnnotationElement(this);
		}

		/// <summary>
		/// Wrapping an existing object leaves WidgetElement null.
		/// </summary>
		internal WidgetAnnotation(NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject,objects)
		{
		}

		/// <summary>The widget element of this annotation.</summary>
		public WidgetAnnotationElement WidgetElement { get; private set; }
	}
}
