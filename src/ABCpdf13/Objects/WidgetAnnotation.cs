/*
 * Wraps a widget annotation and exposes its widget element, which both constructors bind to this
 * annotation, whether it is newly created with the Widget subtype or wraps an existing native
 * object.
 */
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf14;

namespace WebAlvetor.ABCpdf13.Objects {
   public class WidgetAnnotation : Annotation {
      private Elements.WidgetAnnotationElement mWidgetElement = null;

      public WidgetAnnotation(Doc doc) : base(doc, "Widget") {
         mWidgetElement = new Elements.WidgetAnnotationElement(this);
      }
      internal WidgetAnnotation(WebAlvetor.ABCpdf14.Internal.NIndirectObject inIndirectObject, ObjectSoup objects) : 
         base(inIndirectObject, objects) {
         mWidgetElement = new Elements.WidgetAnnotationElement(this);
      }

      public Elements.WidgetAnnotationElement WidgetElement {
         get { return mWidgetElement; }
      }
   }
}
