using System;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Elements {
	/// <summary>
	/// An element representing a <b>/XObject</b> <b>/Form</b> <b>/Subtype</b> <b>/Text</b> specialization of the PDF specification.
	/// </summary>
	/// <remarks>
	/// Each <b>TextStreamElement</b> object is automatically flagged as <see cref="Element.Indirect">indirect</see> at construction.
	/// </remarks>
	/// <see href="PDFRef.pdf">PDF Reference, version 1.7, Section 8.4.5</see>
	public class TextStreamElement : StreamElement {

		/// <summary>
		/// Creates a new stream element with no host.
		/// </summary>
		public TextStreamElement() {
			// Text streams start out indirect, and only an explicit CreationOptions value changes
			// that.
			Indirect = true;
		}

		/// <summary>
		/// Creates a new stream element from the specified atom located in the specified host document.
		/// </summary>
		/// <param name="atom">A dictionary atom from the specified host.</param>
		/// <param name="host">The host the specified atom belongs to.</param>
		public TextStreamElement(Atom atom, IndirectObject host) : this() {
			// The constructor throws when the atom cannot be assigned to this element type.
			if (!Assign(atom, host))
				throw new ArgumentException(Banal.TextXterm(-420744256));
		}

		/// <summary>
		/// Creates a new stream from the specified indirect object.
		/// </summary>
		/// <param name="obj">The indirect object to use.</param>
		public TextStreamElement(IndirectObject obj) : this() {
			if (!Assign(obj))
				throw new ArgumentException(Banal.TextXterm(-420744436));
		}

		/// <summary>
		/// Creates a new stream element in the same host document as the specified relation element. 
		/// </summary>
		/// <param name="relation">Another elements from the same host document as the one the stream will be created in.</param>
		/// <param name="options"><i>Optional.</i>  Select how the stream should be created.</param>
		public TextStreamElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
			// Default keeps the flag from the chained constructor, and the override must happen
			// before Create.
			if (options == CreationOptions.Indirect)
				Indirect = true;
			if (options == CreationOptions.Direct)
				Indirect = false;
			Create(relation.Host);
		}

		/// <summary>
		/// Gets the least PDF specification version where the specified entry first began to appear.
		/// </summary>
		/// <param name="entry">The entry to check.</param>
		/// <returns>The least specification version where the specified entry appears, <b>PDFVersion.None</b> indicates all versions.</returns>
		public override PDFVersion GetEntryVersion(string entry) {
			// Every entry is reported as at least PDF15. A lower version from the base class,
			// including None, is raised to PDF15; PDF15 and later versions are passed on.
			if (base.GetEntryVersion(entry) < PDFVersion.PDF15) {
				return PDFVersion.PDF15;
			}
			return base.GetEntryVersion(entry);
		}
	}
}
