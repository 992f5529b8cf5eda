/*
 * Marks a stream element whose entries are never reported below PDF 1.5 and which otherwise
 * inherits all stream behaviour. Its constructors start indirect.
 */
using System;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Editing;
using WebAlvetor.ABCpdf12.Objects;
using WebAlvetor.ABCpdf12.Xml;

namespace WebAlvetor.ABCpdf12.Elements {
	public class TextStreamElement : StreamElement {
		/// <summary>
		/// Starts indirect, and the other constructors chain here.
		/// </summary>
		public TextStreamElement() : base() { Indirect = true; }
		public TextStreamElement(WebAlvetor.ABCpdf12.Atoms.Atom atom, IndirectObject host): this() { if (!Assign(atom, host)) { throw new ArgumentException(am.bkh(-420744256)); } }
		public TextStreamElement(IndirectObject obj): this() { if (!Assign(obj)) throw new ArgumentException(am.bkh(-420744436)); }
		public TextStreamElement(Element relation, CreationOptions options = CreationOptions.Default): this() {
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}

		public override PDFVersion GetEntryVersion(string entry) {
			// Any entry whose base version is below 1.5 is raised to 1.5; any entry at 1.5 or
			// above keeps its base version.
			if (base.GetEntryVersion(entry) < PDFVersion.PDF15) return PDFVersion.PDF15;
			// The base is asked a second time here. A base answer of PDF16 comes back as PDF16,
			// while PDF10 was already raised to PDF15 above.
			return base.GetEntryVersion(entry);
		}
	}
}
