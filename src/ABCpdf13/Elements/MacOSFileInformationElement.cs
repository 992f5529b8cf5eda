using System;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;

namespace WebAlvetor.ABCpdf13.Elements {
	/// <summary>
	/// Contains a subtype and creator that can be used to indentify a serialized MacOS resource.
	/// </summary>
	public class MacOSFileInformationElement : Element {
		/// <summary>
		/// A stream containing the resource fork of a serialized MacOS file as a stream.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected StreamElement mEntryResFork;

		/// <summary>
		/// Creates an empty <see cref="MacOSFileInformationElement"/> object.
		/// </summary>
		public MacOSFileInformationElement() {
		}
		/// <summary>
		/// Creates a <see cref="MacOSFileInformationElement"/> based on a <see cref="DictAtom"/>.
		/// </summary>
		/// <param name="atom"><see cref="Atom" /> to use.</param>
		/// <param name="host"><see cref="IndirectObject" /> that will host the element.</param>
		public MacOSFileInformationElement(Atom atom, IndirectObject host) : this() {
			// Fails unless the base accepts the atom and it is a dictionary, per the Assign
			// override.
			if (!Assign(atom, host)) {
				throw new ArgumentException("Atom " + atom.GetType() + " not supported by " + GetType());
			}
		}
		/// <summary>
		/// Creates a <see cref="MacOSFileInformationElement"/> based on a <see cref="DictAtom"/> stored in the specified <see cref="IndirectObject"/>.
		/// </summary>
		/// <param name="obj"><see cref="IndirectObject" /> to use.</param>
		public MacOSFileInformationElement(IndirectObject obj) : this() {
			if (!Assign(obj)) {
				throw new ArgumentException("IndirectObject " + obj.GetType() + " not supported by " + GetType());
			}
		}
		/// <summary>
		/// Creates a <see cref="MacOSFileInformationElement"/> inside the same <see cref="IndirectObject"/> as an existing element.
		/// </summary>
		/// <param name="relation">Existing <see cref="Element" />.</param>
		/// <param name="options"><see cref="T:WebAlvetor.ABCpdf13.Elements.CreationOptions"/> to use when creating the object.</param>
		public MacOSFileInformationElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
			if (options == CreationOptions.Indirect) {
				Indirect = true;
			}
			if (options == CreationOptions.Direct) {
				Indirect = false;
			}
			// Create follows the Indirect choice above; Default keeps the base setting.
			Create(relation.Host);
		}
		/// <exclude/>
		public override bool Assign(Atom atom, IndirectObject host) {
			// Restricts this element to dictionary atoms; any other atom makes Assign return
			// false.
			return base.Assign(atom, host) && (Atom is DictAtom);
		}
		/// <summary>
		/// Returns a copy of this element.
		/// </summary>
		/// <returns>A new <see cref="WebAlvetor.ABCpdf13.Elements.Element"/> initialized to the same
		/// value as the instance.</returns>
		public override object Clone() {
			return Element.Clone<MacOSFileInformationElement>(this, Indirect);
		}
		/// <exclude/>
		public override PDFVersion GetEntryVersion(string entry) {
			var version = base.GetEntryVersion(entry);
			// Every entry, including those the base knows, is flagged as deprecated in PDF 2.0 by
			// adding that flag to the version.
			if (version != PDFVersion.None) return version | PDFVersion.PDF20Deprecated;
			switch (entry) {
			case "Subtype": return PDFVersion.PDF10 | PDFVersion.PDF20Deprecated;
			case "Creator": return PDFVersion.PDF10 | PDFVersion.PDF20Deprecated;
			case "ResFork": return PDFVersion.PDF10 | PDFVersion.PDF20Deprecated;
			default: return PDFVersion.None;
			}
		}
		/// <exclude/>
		public override void Validate(Validation validation) {
			try {
				if (!validation.Start(this)) return;
				base.Validate(validation);
				ValidationContext = validation;

				validation.Start("Subtype"); // [integer] A numeric value consisting of four bytes in big-endian ordering, and corresponds to the four-character file type. For ordinary files, the type shall be 0x20202020 (space characters). For text files, the type shall be 0x54455854 (TEXT). For directories, the type shall be 0x666C6472 (fldr). This entry should also be present for nontext files. However, it may be 0x20202020 in that case, which indicates that it is unknown.
				// Subtype and Creator are read only so read failures reach the catch; their
				// four-byte values are not checked.
				var entrySubtype = EntrySubtype;

				validation.Start("Creator"); // [integer] A numeric value consisting of four bytes in big-endian ordering, and corresponds to the four-character creator of the file. If the value is unknown, set this to 0x3F3F3F3F (????).
				var entryCreator = EntryCreator;

				validation.Start("ResFork"); // [stream] A stream containing the resource fork of the serialized MacOS file. See Appendix H, Table H.3 for an example.
				var entryResFork = EntryResFork;
				if (entryResFork != null) {
					// ResFork must be an indirect stream; a direct one is reported, but its
					// contents are still validated.
					if (entryResFork.Ref == null) if (ValidationContext != null) ValidationContext.ReportNotIndirectObject();
					entryResFork.Validate(validation);
				}
			} catch (Exception ex) {
				validation.ReportException(this, ex);
			} finally {
				ValidationContext = null;
				validation.Finish(this);
			}
		}

		/// <summary>
		/// A numeric value consisting of four bytes in big-endian ordering, and corresponds to the four-character file type. For ordinary files, the type shall be 0x20202020 (space characters). For text files, the type shall be 0x54455854 (TEXT). For directories, the type shall be 0x666C6472 (fldr). This entry should also be present for nontext files. However, it may be 0x20202020 in that case, which indicates that it is unknown.
		/// </summary>
		public int? EntrySubtype {
			get {
				return GetNum("Subtype");
			}
			set {
				SetNum("Subtype", value);
			}
		}
		/// <summary>
		/// A numeric value consisting of four bytes in big-endian ordering, and corresponds to the four-character creator of the file. If the value is unknown, set this to 0x3F3F3F3F (????).
		/// </summary>
		public int? EntryCreator {
			get {
				return GetNum("Creator");
			}
			set {
				SetNum("Creator", value);
			}
		}
		/// <summary>
		/// A stream containing the resource fork of the serialized MacOS file. See Appendix H, Table H.3 for an example.
		/// </summary>
		public StreamElement EntryResFork {
			get {
				// The true argument is passed both when reading and writing ResFork, matching the
				// indirect-stream rule checked during validation.
				if (mEntryResFork == null) mEntryResFork = GetElement<StreamElement>("ResFork", true, null);
				return mEntryResFork;
			}
			set { mEntryResFork = SetElement<StreamElement>("ResFork", true, null, value); }
		}

		/// <summary>
		/// Clears all the element caches.
		/// </summary>
		public override void ClearCache() {
			base.ClearCache();
			// Dropping the cached stream makes the next read fetch ResFork from the dictionary
			// again.
			mEntryResFork = null;
		}
	}
}
