/*
 * No member has an explicit value, so each code is its position counting from Value at 0, for
 * example Revision 1 and Pages 3. Inserting, removing or reordering members changes every later
 * number the engine receives.
 */
namespace WebAlvetor.ABCpdf14.Internal
{
	/// <summary>
	/// The property and method codes passed to the engine's indirect-object calls
	/// (get_Prop*, set_Prop*, InvokeMethod).
	/// </summary>
	internal enum ObjectMethod
	{
		Value, Revision, DataHash, Pages, Outline, Count, Parent, Page, Rotate, Layers, Annotations,
		Separations, NextMcid, Recolor, ExternalizeInlineImages, VectorizeText, ContentAsText,
		ContentAsSvg, ContentAsSvgPlus, ContentAsSvgPlus2, FieldNames, FieldIDs, Fields, Analyze,
		ClearAnalysis, Characters, ClippingPath, ColorSpace, ColorSpaceType, Components, ContentHeight,
		ContentWidth, Contents, D3DPath, Detach, EncodeText, EndPos, FieldOptions, FieldType, FieldValue,
		Focus, Format, FullName, FullText, GetRgb8, ICCProfile, ImageName, LastError, Lines, Mcids,
		MultiSelect, Name, PageHeight, PageOffset, PageWidth, Previous, Rect, RegenerateNames,
		RegenerateToUnicode, RenderPatternRGB8, RenderShadingRGB8, ScrollHeight, ScrollWidth, SetProfile,
		Space, Stamp, SubType, Subset, TextContent, TextDirection, TextNext, TextStart, Transform,
		/// <summary>
		/// Adding new codes after Open keeps every existing number unchanged.
		/// </summary>
		Truncated, UpdateAppearance, XObject, Title, Kids, Attach, Insert, Open
	}
}
