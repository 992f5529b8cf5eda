// The list style of a block, as AccessibilityOperation names it: the list type that TagUtils
// finds from the list symbols, under the name the accessibility code uses.
global using AnnotationListFlags = WebAlvetor.ABCpdf14.Operations.TagUtils.ListType;
