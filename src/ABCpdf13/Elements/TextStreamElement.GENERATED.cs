using System;
using WebAlvetor.ABCpdf13;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;

namespace WebAlvetor.ABCpdf13.Elements
{
	/// <summary>
	/// <para>
	/// The <c>TextStreamElement</c> Element is used to represent Stream Objects with <c>Type</c> <c>Text</c>. This Element will <i>not</i> be created from a PDF using <see cref="WebAlvetor.ABCpdf13.Doc.GetElements()">Doc.GetElements</see>. However, it is useful as a container for XMP Data, created by a call to <see cref="WebAlvetor.ABCpdf13.Doc.CreateXMPStream()">Doc.CreateXMPStream()</see>.
	/// </para>
	/// </summary>
	public partial class TextStreamElement : StreamElement
	{
		/// <summary>
		/// Initializes a new instance of <see cref="WebAlvetor.ABCpdf13.Elements.TextStreamElement"></see>.
		/// </summary>
		public TextStreamElement()
		{
			Indirect = true;
		}
		/// <summary>
		/// Initializes a new instance of <see cref="WebAlvetor.ABCpdf13.Elements.TextStreamElement"></see> based on an existing Element, for instance one belonging to a different <see cref="WebAlvetor.ABCpdf13.Doc"></see>.
		/// </summary>
		/// <param name="atom">The Element is initialized from this Atom.</param>
		/// <param name="host">The Element is attached to this host <see cref="WebAlvetor.ABCpdf13.Objects.IndirectObject"></see>.</param>
		public TextStreamElement(Atom atom, IndirectObject host)
			: this()
		{
			if (!Assign(atom, host))
				throw new ArgumentException(Names.ExceptionElementParse);
		}
		/// <summary>
		/// Initializes a new instance of <see cref="WebAlvetor.ABCpdf13.Elements.TextStreamElement"></see> based on an existing <see cref="WebAlvetor.ABCpdf13.Objects.IndirectObject"></see>.
		/// </summary>
		/// <param name="obj">The object must be of the correct type.</param>
		public TextStreamElement(IndirectObject obj)
			: this()
		{
			if (!Assign(obj))
				throw new ArgumentException(Names.ExceptionObjectParse);
		}
		/// <summary>
		/// Initializes a new instance of <see cref="WebAlvetor.ABCpdf13.Elements.TextStreamElement"></see> off an existing Element and a creation mode.
		/// </summary>
		/// <param name="relation">This is a link to the Element which already belongs to a Doc.</param>
		/// <param name="options">Defaults to <see cref="WebAlvetor.ABCpdf13.CreationOptions.Default">CreationOptions.Default</see>.</param>
		public TextStreamElement(Element relation, CreationOptions options = CreationOptions.Default)
			: this()
		{
			if (options == CreationOptions.Indirect)
				Indirect = true;
			if (options == CreationOptions.Direct)
				Indirect = false;
			Create(relation.Host);
		}
		#region Element
		public override PDFVersion GetEntryVersion(string entry)
		{
			// Any entry whose base version has an enum value below 32 is reported as PDF 1.5; all
			// other entries keep their base version.
			if ((int)base.GetEntryVersion(entry) < 32)
				return PDFVersion.PDF15;
			return base.GetEntryVersion(entry);
		}
		#endregion
		#region Public Properties
		#endregion
	}
}
