using System.Diagnostics;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Elements;

using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf13.Objects
{
	/// <summary>
	/// Represents a popup annotation.
	/// </summary>
	public class PopupAnnotation : Annotation
	{
		/// <summary>
		/// Gets the dictionary which controls the format of the annotation.
		/// </summary>
		public PopUpAnnotationElement PopUpElement {
			get {
				return mPopUpElement;
			}
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private PopUpAnnotationElement mPopUpElement;
		private void SetPopUpElement(PopUpAnnotationElement inValue) {
			mPopUpElement = inValue;
		}

		/// <summary>
		/// Constructor for a page annotation.
		/// </summary>
		public PopupAnnotation (Doc doc, XRect rect, int parentID) : base(doc, "/Subtype/Popup") {
			SetPopUpElement (new PopUpAnnotationElement (AnnotationElement.Object));
			PopUpElement.EntryRect = new RectangleElement(ArrayAtom.FromXRect(rect), this);
			// A parentID of zero leaves the popup without a parent annotation.
			PopUpElement.EntryParent = (parentID != 0) ? new AnnotationElement(Soup[parentID]) : null;
			// The popup is created in the open state.
			PopUpElement.EntryOpen = true;
		}

		/// <summary>
		/// Constructor for a page annotation.
		/// </summary>
		internal PopupAnnotation(NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects) {
			// Loading from an existing object wraps it without setting Open or Parent.
			SetPopUpElement (new PopUpAnnotationElement (this));
		}
	}
}
