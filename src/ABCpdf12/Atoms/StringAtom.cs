using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Text;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf12.Atoms
{
	/// <summary>
	/// An atom representing a textual value.
	/// </summary>
	[DebuggerDisplay("{ToString()}")]
	[Category("Component"), Description("An atom representing a textual value.")]
	public sealed class StringAtom : Atom, System.IEquatable<StringAtom>, System.IComparable<StringAtom>
	{
		/// <summary>Wraps a private type (StringAtom)</summary>
		internal StringAtom(WebAlvetor.ABCpdf14.Internal.NAtom inAtom) : base(inAtom) { }

		/// <summary>
		/// Construct an empty string.
		/// </summary>
		[Category("Settings"), Description("Create a string atom.")]
		public StringAtom()
		{
			mAtom = WebAlvetor.ABCpdf14.Internal.NAtom.NewFromType(WebAlvetor.ABCpdf14.Internal.AtomType.String);
		}

		/// <summary>
		/// Construct a string atom from the provided .NET string.
		/// </summary>
		/// <param name="value">Value of the string.</param>
		[Category("Settings"), Description("Create a string atom from a string.")]
		public StringAtom(string value)
		{
			mAtom = WebAlvetor.ABCpdf14.Internal.NAtom.NewFromType(WebAlvetor.ABCpdf14.Internal.AtomType.String);
			mAtom.set_PropString(WebAlvetor.ABCpdf14.Internal.AtomMethod.Text, 0, value);
			System.GC.KeepAlive(this);
		}

		/// <summary>
		/// Construct a string atom from the provided array of bytes.
		/// </summary>
		/// <param name="value">Value of the string, these should be raw ANSI bytes.</param>
		[Category("Settings"), Description("Create a string atom from an array of bytes.")]
		public StringAtom(byte[] value)
		{
			mAtom = WebAlvetor.ABCpdf14.Internal.NAtom.NewFromType(WebAlvetor.ABCpdf14.Internal.AtomType.String);

			// A null array leaves an empty string atom instead of throwing, unlike the Data
			// setter.
			if (value == null)
				return;

			// The bytes are stored as given, with no text encoding applied, through the same Text
			// property that the Text setter uses.
			mAtom.set_PropData(WebAlvetor.ABCpdf14.Internal.AtomMethod.Text, 0, value, value.Length);
			System.GC.KeepAlive(this);
		}

		/// <summary>
		/// The text of the string.
		/// </summary>
		[Category("Settings"), Description("The text of the string.")]
		public string Text {
			get {
				return System.Convert.ToString(WebAlvetor.ABCpdf14.Internal.XUtils.KeepAlive(this, mAtom.get_PropString(WebAlvetor.ABCpdf14.Internal.AtomMethod.Text, 0)));
			}
			set {
				mAtom.set_PropString(WebAlvetor.ABCpdf14.Internal.AtomMethod.Text, 0, value);
				System.GC.KeepAlive(this);
			}
		}

		/// <summary>
		/// The raw un-encoded bytes of the string.
		/// </summary>
		[Category("Settings"), Description("The raw un-encoded bytes of the string.")]
		public byte[] Data {
			get {
				// Returns a byte array read from the native atom through ObjectUtils.GetPropData,
				// using the same Text property that backs the Text getter.
				return (byte[]) WebAlvetor.ABCpdf14.Internal.XUtils.KeepAlive(this, ObjectUtils.GetPropData(mAtom, WebAlvetor.ABCpdf14.Internal.AtomMethod.Text, 0, 0, 0));
			}
			set {
				// A null value throws on value.Length before the atom is touched.
				mAtom.set_PropData(WebAlvetor.ABCpdf14.Internal.AtomMethod.Text, 0, value, value.Length);
				System.GC.KeepAlive(this);
			}
		}

		/// <summary>
		/// Determine whether another string atom is equal to this one.
		/// </summary>
		/// <param name="other">String atom to compare to.</param>
		/// <returns>true if equal.</returns>
		[Category("Settings"), Description("Test whether the two StringAtoms are the same.")]
		public bool Equals(StringAtom other)
		{
			return base.Equals(other);
		}

		/// <summary>
		/// Compare to this StringAtom.
		/// </summary>
		/// <param name="other">String atom to compare to.</param>
		/// <returns>Returns zero if equal, a positive number if this object is greater, or a negative number if this object sorts first.</returns>
		public int CompareTo(StringAtom other)
		{
			return base.CompareTo(other);
		}

		/// <summary>
		/// Encode a string into a PDF string format for use in a content stream using a normal or simple font.<br />
		/// Typically you will obtain an appropriate encoding from a FontObject. The output Stringbuilder is appended to if one is supplied.
		/// </summary>
		/// <param name="text">Text to encode.</param>
		/// <param name="encoding">Character mappings.</param>
		/// <param name="builder">The StringBuilder to append to. One is created if not supplied.</param>
		/// <returns>An encoded string, the StringBuilder provided is returned if one was supplied.</returns>
		[Category("Settings"), Description("Encode a string into a PDF string format for use in a content stream using a normal or simple font. Typically you will obtain an appropriate encoding from a FontObject.")]
		public static StringBuilder Encode(string text, IDictionary<char, char> encoding, StringBuilder builder)
		{
			// When a builder is passed in, the output is appended to it and that same builder is
			// returned, so existing content is kept.
			if (builder == null) {
				builder = new StringBuilder();
			}
			return ObjectUtils.EncodeIntoPdfString(text, encoding, builder);
		}

		/// <summary>
		/// Encode a string into a PDF string format for use in a content stream using a Composite font with a double byte CMap.<br />
		/// Typically you will obtain an appropriate encoding from a FontObject The output Stringbuilder is appended to if one is supplied.
		/// </summary>
		/// <param name="text">Text to encode.</param>
		/// <param name="encoding">Character mappings.</param>
		/// <param name="builder">The StringBuilder to append to. One is created if not supplied.</param>
		/// <returns>An encoded string, the StringBuilder provided is returned if one was supplied.</returns>
		[Category("Settings"), Description("Encode a string into a PDF string format for use in a content stream using a Composite font with a double byte CMap.")]
		public static StringBuilder EncodeDoubleByte(string text, IDictionary<char, char> encoding, StringBuilder builder)
		{
			if (builder == null) {
				builder = new StringBuilder();
			}
			// Delegates to the hex-string encoder, which the summary pairs with a double-byte CMap
			// composite font.
			return ObjectUtils.EncodeIntoPdfHexString(text, encoding, builder);
		}

		/// <summary>
		/// Decode a PDF encoded string into a plain string format.<br />
		/// The output Stringbuilder is appended to if one is supplied.
		/// </summary>
		/// <param name="text">Text to decode.</param>
		/// <param name="builder">The StringBuilder to append to. One is created if not supplied.</param>
		/// <returns>A human readable string, the StringBuilder provided is returned if one was supplied.</returns>
		[Category("Settings"), Description("Decode a PDF encoded string into a plain string format.")]
		public static StringBuilder Decode(string text, StringBuilder builder)
		{
			if (builder == null) {
				builder = new StringBuilder();
			}
			// The text is parsed as a complete PDF atom, so it must include its own string
			// delimiters; the parsed atom is disposed when the block exits.
			using (Atom a = Atom.FromString(text))
			{
				StringAtom s = a as StringAtom;
				// Input that parses to any other atom type raises a PDFException rather than
				// returning an empty result.
				if (s == null) {
					throw PDFException.Create(am.bkh(-420770749));
				}
				builder.Append(s.Text);
				return builder;
			}
		}

		/// <summary>
		/// Decode a double byte PDF encoded string into a plain string format.<br />
		/// The output Stringbuilder is appended to if one is supplied.
		/// </summary>
		/// <param name="text">Text to decode.</param>
		/// <param name="builder">The StringBuilder to append to. One is created if not supplied.</param>
		/// <returns>A human readable string, the StringBuilder provided is returned if one was supplied.</returns>
		[Category("Settings"), Description("Decode a double byte PDF encoded string into a plain string format.")]
		public static StringBuilder DecodeDoubleByte(string text, StringBuilder builder)
		{
			if (builder == null) {
				builder = new StringBuilder();
			}
			using (Atom a = Atom.FromString(text))
			{
				StringAtom s = a as StringAtom;
				if (!(a is StringAtom)) {
					throw PDFException.Create(am.bkh(-420770749));
				}
				string raw = s.Text;
				// Each pair of characters forms one code, high byte first; an odd trailing
				// character is dropped. For example, the characters 0x00 and 0x41 give 0x0041.
				int num = raw.Length / 2;
				for (int i = 0; i < num; i++) {
					// Assumes each character of raw is below 256; a larger value spills into the
					// high part of the code before the cast to char truncates it.
					int code = (int)(raw[i * 2]) * 256 + (int)(raw[i * 2 + 1]);
					builder.Append((char)code);
				}
				return builder;
			}
		}


		/// <summary>
		/// The string representation of the Atom as it would appear in a PDF.
		/// </summary>
		/// <param name="format">
		/// Format options; these are matched without regard to case.
		/// </param>
		/// <returns>String representation.</returns>
		[Category("Settings"), Description("The string representation of the Atom as it would appear in a PDF.")]
		public override string ToString(string format)
		{
            // A null format leaves the mask at zero, so the native writer uses its default output.
            int mask = 0;
            if (format != null)
            {
                // format is an administrative string and should be culture invariant
                format = format.ToLowerInvariant();
                int encoding = 0;

                // The two encoding options combine as bits: both present gives 3, otherwise 1 or
                // 2.
                if (format.Contains(am.bkh(-420754931)) && format.Contains(am.bkh(-420776699)))
                {
                    encoding = 3;
                }
                else if (format.Contains(am.bkh(-420776699)))
                {
                    encoding = 1;
                }
                else if (format.Contains(am.bkh(-420754931)))
                {
                    encoding = 2;
                }

                int form = 0;
                // Only one form option applies; if both are present the first test wins.
                if (format.Contains(am.bkh(-420776579)))
                {
                    form = 1;
                }
                else if (format.Contains(am.bkh(-420776598)))
                {
                    form = 2;
                }

                int endline = 0;
                if (format.Contains(am.bkh(-420776605)))
                {
                    endline = 1;
                }
                else if (format.Contains(am.bkh(-420776616)))
                {
                    endline = 2;
                }
              
                // The packed mask keeps encoding in bits 0 to 7, form in bits 8 to 15 and endline
                // from bit 16. For example, encoding 1, form 2 and endline 1 give 0x10201.
                mask =  encoding | (form << 8) | (endline << 16);
            }

            return System.Convert.ToString(WebAlvetor.ABCpdf14.Internal.XUtils.KeepAlive(this, mAtom.get_PropString(WebAlvetor.ABCpdf14.Internal.AtomMethod._ToString, mask)));
        }

		/// <summary>
		/// Convert a DateTime into a standard PDF date string.
		/// </summary>
		/// <param name="dateTime">Date time to convert into a string.</param>
		/// <returns>PDF date string.</returns>
		[Category("Settings"), Description("Convert a DateTime into a standard PDF date string.")]
		public static string DateToString(DateTime dateTime)
		{
			return WebAlvetor.ABCpdf14.Internal.Utilities.FormatPdfDate(dateTime);
        }

		/// <summary>
		/// Convert a standard PDF date string into a DateTime.
		/// </summary>
		/// <param name="dateTime">PDF date string.</param>
		/// <returns>DateTime.</returns>
		[Category("Settings"), Description("Convert a standard PDF date string into a DateTime.")]
		public static DateTime StringToDate(string dateTime)
		{
			// The false argument is passed straight to the parser; how invalid or partial dates
			// are handled is decided there.
			return WebAlvetor.ABCpdf14.Internal.Utilities.ParsePdfDate(dateTime, false);
        }
    }
}
