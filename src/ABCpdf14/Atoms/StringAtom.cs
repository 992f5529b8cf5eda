using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf14.Atoms {
	/// <summary>
	/// An atom representing a textual value.
	/// </summary>
	[Category("Component")]
	[Description("An atom representing a textual value.")]
	[System.Diagnostics.DebuggerDisplayAttribute("{ToString()}")]
	public sealed class StringAtom : Atom, IEquatable<StringAtom>, IComparable<StringAtom> {
		internal StringAtom(NAtom inAtom) : base(inAtom) { }
		/// <summary>
		/// Create a string atom.
		/// </summary>
		[Category("Settings")]
		[Description("Create a string atom.")]
		public StringAtom() : base() {
			mAtom = NAtom.NewFromType(AtomType.String);
		}
		/// <summary>
		/// Create a string atom from a string.
		/// </summary>
		[Category("Settings")]
		[Description("Create a string atom from a string.")]
		public StringAtom(string value) : base() {
			mAtom = NAtom.NewFromType(AtomType.String);
			mAtom.set_PropString(AtomMethod.Text, 0, value);
			GC.KeepAlive(this);
		}
		/// <summary>
		/// Create a string atom from an array of bytes.
		/// </summary>
		[Category("Settings")]
		[Description("Create a string atom from an array of bytes.")]
		public StringAtom(byte[] value) : base() {
			mAtom = NAtom.NewFromType(AtomType.String);
			// A null array leaves an empty string atom instead of throwing.
			if (value == null) return;
			mAtom.set_PropData(AtomMethod.Text, 0, value, value.Length);
			GC.KeepAlive(this);
		}
		/// <summary>
		/// The text of the string.
		/// </summary>
		[Category("Settings")]
		[Description("The text of the string.")]
		public string Text {
			get {
				return XUtils.KeepAlive(this, mAtom.get_PropString(AtomMethod.Text, 0));
			}
			set {
				mAtom.set_PropString(AtomMethod.Text, 0, value);
				GC.KeepAlive(this);
			}
		}
		/// <summary>
		/// The raw un-encoded bytes of the string.
		/// </summary>
		[Category("Settings")]
		[Description("The raw un-encoded bytes of the string.")]
		public byte[] Data {
			get {
				return XUtils.KeepAlive(this, ObjectUtils.GetPropData(mAtom, AtomMethod.Text, 0, 0, 0));
			}
			set {
				// A null value throws here because its length is read before the native call.
				mAtom.set_PropData(AtomMethod.Text, 0, value, value.Length);
				GC.KeepAlive(this);
			}
		}
		/// <summary>
		/// Test whether the two StringAtoms are the same.
		/// </summary>
		[Category("Settings")]
		[Description("Test whether the two StringAtoms are the same.")]
		public bool Equals(StringAtom other) {
			return base.Equals(other);
		}
		public int CompareTo(StringAtom other) {
			return base.CompareTo(other);
		}

		/// <summary>
		/// Encode a string into a PDF string format for use in a content stream using a normal or simple font. Typically you will obtain an appropriate encoding from a FontObject. 
		/// </summary>
		[Category("Settings")]
		[Description("Encode a string into a PDF string format for use in a content stream using a normal or simple font. Typically you will obtain an appropriate encoding from a FontObject.")]
		public static StringBuilder Encode(string text, IDictionary<char, char> encoding, StringBuilder builder) {
			// A null builder is replaced with a new one, so callers may always use the returned
			// builder rather than the one passed in.
			if (builder == null) builder = new StringBuilder();
			return ObjectUtils.EncodeIntoPdfString(text, encoding, builder);
		}
		/// <summary>
		/// Encode a string into a PDF string format for use in a content stream using a Composite font with a double byte CMap. 
		/// </summary>
		[Category("Settings")]
		[Description("Encode a string into a PDF string format for use in a content stream using a Composite font with a double byte CMap.")]
		public static StringBuilder EncodeDoubleByte(string text, IDictionary<char, char> encoding, StringBuilder builder) {
			if (builder == null) builder = new StringBuilder();
			// Writes hex string notation, as needed for the two-byte codes of a double byte CMap.
			return ObjectUtils.EncodeIntoPdfHexString(text, encoding, builder);
		}
		/// <summary>
		/// Decode a PDF encoded string into a plain string format.
		/// </summary>
		[Category("Settings")]
		[Description("Decode a PDF encoded string into a plain string format.")]
		public static StringBuilder Decode(string text, StringBuilder builder) {
			if (builder == null) builder = new StringBuilder();
			// The text is parsed as PDF notation; anything that parses to a type other than a
			// string atom is rejected with an exception.
			using (Atom atom = FromString(text)) {
				if (!(atom is StringAtom)) throw WebAlvetor.ABCpdf14.PDFException.Create(am.bkh(-420770749));
				StringAtom sAtom = (StringAtom)atom;
				// Text is appended to any content already in the builder rather than replacing it.
				builder.Append(sAtom.Text);
				return builder;
			}
		}
		/// <summary>
		/// Decode a double byte PDF encoded string into a plain string format. 
		/// </summary>
		[Category("Settings")]
		[Description("Decode a double byte PDF encoded string into a plain string format.")]
		public static StringBuilder DecodeDoubleByte(string text, StringBuilder builder) {
			if (builder == null) builder = new StringBuilder();
			using (Atom atom = FromString(text)) {
				if (!(atom is StringAtom)) throw WebAlvetor.ABCpdf14.PDFException.Create(am.bkh(-420770749));
				StringAtom sAtom = (StringAtom)atom;
				string s = sAtom.Text;
				// Characters are consumed in pairs; with an odd length the final unpaired
				// character is dropped. Each pair yields one character, for example the pair 0x00,
				// 0x41 gives 0x0041.
				for (int i = s.Length / 2, ii = 0; ii < i; ii++) {
					// big endian
					int uni = s[ii * 2] * 256 + s[ii * 2 + 1];
					builder.Append((char)uni);
				}
				return builder;
			}
		}
		/// <summary>
		/// The string representation of the Atom as it would appear in a PDF.  
		/// </summary>
		[Category("Settings")]
		[Description("The string representation of the Atom as it would appear in a PDF.")]
		public override string ToString(string format) {
			int iF = 0;
			if (format != null) {
				// Matching is case-insensitive because the format is lowercased before any
				// substring test.
				format = format.ToLowerInvariant();
				int type = 0;
				// Both markers present selects type 3; otherwise each alone selects 1 or 2, and
				// neither leaves 0.
				if ((format.Contains(am.bkh(-420754931))) && (format.Contains(am.bkh(-420776699)))) {
					type = 3;
				} else if (format.Contains(am.bkh(-420776699))) {
					type = 1;
				} else if (format.Contains(am.bkh(-420754931))) {
					type = 2;
				}
				int code = 0;
				// The first code marker takes precedence if both are present.
				if (format.Contains(am.bkh(-420776579))) {
					code = 1;
				} else if (format.Contains(am.bkh(-420776598))) {
					code = 2;
				}
				int style = 0;
				// The first style marker takes precedence if both are present.
				if (format.Contains(am.bkh(-420776605))) {
					style = 1;
				} else if (format.Contains(am.bkh(-420776616))) {
					style = 2;
				}
				// Packs the three choices into separate bytes: type in bits 0 to 7, code in 8 to
				// 15, style in 16 to 23. For example type 1, code 2, style 1 gives 1 | 0x200 |
				// 0x10000 = 0x10201.
				iF = (type & 255) | ((code & 255) << 8) | ((style & 255) << 16);
			}
			// A null format passes 0, selecting the default representation for every field.
			return XUtils.KeepAlive(this, mAtom.get_PropString(AtomMethod._ToString, iF));
		}
		/// <summary>
		/// Convert a DateTime into a standard PDF date string.
		/// </summary>
		[Category("Settings")]
		[Description("Convert a DateTime into a standard PDF date string.")]
		public static string DateToString(DateTime dateTime) {
			return Utilities.FormatPdfDate(dateTime);
		}
		/// <summary>
		/// Convert a standard PDF date string into a DateTime.
		/// </summary>
		[Category("Settings")]
		[Description("Convert a standard PDF date string into a DateTime.")]
		public static DateTime StringToDate(String dateTime) {
			// The false argument is passed through to the parser unchanged; its effect is decided
			// there.
			return Utilities.ParsePdfDate(dateTime, false);
		}
	}
}
