using System;
using WebAlvetor.ABCpdf14.Elements;

namespace WebAlvetor.ABCpdf14.Internal
{
	/// <summary>
	/// Draws a page of one document into the current page of another.
	/// </summary>
	internal static class AddImageDocUtilities
	{
		/// <summary>
		/// Draws page pageNumber of source (the part in rect, or all of it when rect is null) into
		/// the Rect of destination's current page, as a form XObject, and returns the form's ID.
		/// The engine copies the page content and the objects its resources use. Annotations,
		/// tags and alpha are not carried over, so no structure root is made.
		/// </summary>
		public static int AddImageDoc(Doc destination, Doc source, int pageNumber, XRect rect, bool copyAnnotations, bool copyTags, double? alpha, bool forceForm, RemapState state, out StructureElementElement newStructTreeRoot)
		{
			if (destination == null) throw new ArgumentNullException("destination");
			newStructTreeRoot = null;
			return destination.AddImageDoc(source, pageNumber, rect);
		}
	}
}
