using WebAlvetor.ABCpdf14.Elements;

namespace WebAlvetor.ABCpdf14
{
	/// <summary>
	/// The values of <see cref="Element.CreationOptions"/>, for code outside the element classes
	/// that names them without the class, such as the objects that create elements.
	/// </summary>
	internal static class CreationOptions
	{
		/// <summary>As the element type prefers.</summary>
		public const Element.CreationOptions Default = Element.CreationOptions.Default;
		/// <summary>As a new indirect object.</summary>
		public const Element.CreationOptions Indirect = Element.CreationOptions.Indirect;
		/// <summary>As a direct object, inside the object that holds it.</summary>
		public const Element.CreationOptions Direct = Element.CreationOptions.Direct;
	}
}
