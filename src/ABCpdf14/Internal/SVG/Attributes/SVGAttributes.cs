/*
 * Turns SVG attribute text into values. CSSStyleAttribute splits an inline style declaration into
 * a name-to-value map. ColorAttribute parses a paint value once, when it is built, into either a
 * referenced gradient or solid-color element or three 0–1 components. It resolves two keyword
 * values by looking up other attributes through the parent element or an InheritedAttributes
 * chain. LengthAttribute separates a number from its unit and converts it to pixels with the
 * options' DefaultDpi. Percentages are resolved against a length the caller supplies.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using WebAlvetor.ABCpdf14.Internal.SVG.Elements;

namespace WebAlvetor.ABCpdf14.Internal.SVG.Attributes {
	internal class CSSStyleAttribute {
		/// <summary>
		/// Later duplicates overwrite earlier ones, and keys keep their case, so lookups are
		/// case-sensitive.
		/// </summary>
		protected Dictionary<String, String> mAttributes = new Dictionary<String, String>();
	
		public CSSStyleAttribute(String cssStyleString) {
			foreach(String part in cssStyleString.Split(';')) {
				// Only declarations that split into exactly two pieces are kept. Empty parts,
				// parts without a colon and values that themselves contain a colon are dropped.
				String[] chunks = part.Trim().Split(':');
				if (chunks.Length == 2) {
					mAttributes[chunks[0].Trim()] = chunks[1].Trim();
				}
			}
			return;
		}
	
		/// <summary>
		/// Returns null for names that aren't present.
		/// </summary>
		public String GetAttribute(String name) {
			String value;
			mAttributes.TryGetValue(name, out value);
			return value;
		}
	
		public Dictionary<String, String> Attributes {
			get { return mAttributes; }
		}
	}
}
namespace WebAlvetor.ABCpdf14.Internal.SVG.Attributes {
	internal sealed class ColorAttribute {
		/// <summary>
		/// Parse scans these in array order, and the first one found past the start of the value
		/// splits it.
		/// </summary>
		private readonly String[] knownColorPrefixes = new String[8] {
			am.bkh(0xe6fe462),
			am.bkh(0xe6fe44e),
			am.bkh(0xe6fe44d),
			am.bkh(0xe6fe432),
			am.bkh(0xe6fe6a8),
			am.bkh(0xe6fe6a2),
			am.bkh(0xe6fe697),
			am.bkh(0xe6fe515),
		};
		/// <summary>
		/// Starts as black and stays black whenever parsing gives up without throwing.
		/// </summary>
		Double[] _components = new Double[3]{
			0.0e0,
			0.0e0,
			0.0e0
		};
		Gradient _gradient = null;
		SolidColor _solidColor = null;
		SVGElement _parent = null;
		InheritedAttributes _inherited = null;
		String _attributeName = null;
	
		public ColorAttribute(SVGElement parent, InheritedAttributes inherited, String s, String attributeName) {
			_parent = parent;
			_inherited = inherited;
			_attributeName = attributeName;
			Parse(s);
			return;
		}
	
		public Double[] Components {
			get { return _components; }
			set { _components = value; }
		}
	
		public Gradient Gradient {
			get { return _gradient; }
		}
	
		public Boolean IsGradient {
			get { return _gradient != null; }
		}
	
		public SolidColor SolidColor {
			get { return _solidColor; }
		}
	
		public Boolean IsSolidColor {
			get { return _solidColor != null; }
		}
	
		/// <summary>
		/// Convert.ToInt32 rounds halves to even: 0.5 × 255 = 127.5 gives 128. Throws if Components
		/// was replaced with an array of another length.
		/// </summary>
		public String HexString {
			get {
				if(Components.Length != 3)
					throw new InvalidOperationException(am.bkh(0xe6fe528));
				return String.Format(am.bkh(0xe6fe560), Convert.ToInt32(Components[0]*0xff), Convert.ToInt32(Components[1]*0xff), Convert.ToInt32(Components[2]*0xff));
			}
		}
	
		/// <summary>
		/// NaN passes through unchanged because both comparisons fail.
		/// </summary>
		private Double Clamp(Double a) {
			if(a > 1)
				return 1;
			if(a < 0)
				return 0;
			return a;
		}
	
		/// <summary>
		/// Both overloads prefer the InheritedAttributes chain when one was given and fall back to
		/// the parent element. The positional overload continues a search from 'from' and updates
		/// pos.
		/// </summary>
		private String FindAttribute(String name, InheritableAttributes flags) {
			if(_inherited == null)
				return _parent.GetAttribute(name, flags);
			else {
				String val;
				_inherited.RefindAttribute(name, flags, out val);
				return val;
			}
		}
	
		private String FindAttribute(String name, Int32 from, ref Int32 pos) {
			if(_inherited != null)
				return _inherited.FindAttribute(name, from, ref pos);
			else
				return _parent.GetAttribute(name, from, ref pos);
		}
	
		/// <summary>
		/// A prefix found after position 0 has the text from there parsed as the color. If that
		/// throws, the text before the prefix is parsed instead. A match at position 0, or no
		/// match, parses the whole trimmed string.
		/// </summary>
		private void Parse(String s) {
			s = s.Trim();
			foreach(String prefix in knownColorPrefixes) {
				Int32 startPos = s.IndexOf(prefix, StringComparison.OrdinalIgnoreCase);
				if(startPos > 0)
				try {
					this.ParseColor(s.Substring(startPos));
					return;
				}
				catch {
					this.ParseColor(s.Substring(0, startPos));
					return;
				}
			}
			ParseColor(s);
			return;
		}
	
		private void ParseColor(String el) {
			el = el.Trim();
			Double[] components = null;
			// Reference form: the id runs from index 5 to the closing marker, and a marker before
			// 5 or missing leaves the color unset. An unknown id throws; a Gradient or SolidColor
			// target ends parsing. Any other target, or a null parent, goes on to parse the text
			// after the marker as a fallback.
			if(el.StartsWith(am.bkh(0xe6fe558), StringComparison.Ordinal)) {
				Int32 closeParenth = el.IndexOf(am.bkh(0xe6fe53a), StringComparison.Ordinal);
				if(closeParenth < 5)
					return;
				String colorId = el.Substring(5, closeParenth - 5);
				if(_parent != null) {
					SVGElement find;
					if(!_parent.SVGDoc.ReferencedObjects.TryGetValue(colorId, out find))
						throw PDFException.Create(am.bkh(0xe6fe4c4) + el);
					if(find is Gradient) {
						_gradient = find as Gradient;
						return;
					}
					else
					if(find is SolidColor) {
						_solidColor = find as SolidColor;
						return;
					}
				}
				el = el.Substring(closeParenth + 1);
				el = el.Trim();
			}
			// The first keyword fetches the Color-inheritable attribute and keeps searching
			// positionally while the answer is the second keyword. The second keyword searches for
			// this attribute's own name. Finding nothing leaves the color unset.
			if(_parent != null) {
				if(el == am.bkh(0xe6fe50a) || el == am.bkh(0xe6fe504)) {
					String val = null;
					Int32 valFrom = 0;
					if(el == am.bkh(0xe6fe50a)) {
						val = FindAttribute(am.bkh(0xe6fe66f), InheritableAttributes.Color);
						while(val == am.bkh(0xe6fe504))
							val = FindAttribute(am.bkh(0xe6fe66f), valFrom - 1, ref valFrom);
					}
					else
					if(el == am.bkh(0xe6fe504))
						val = FindAttribute(_attributeName, valFrom - 1, ref valFrom);
					if(val != null)
						el = val;
					else
						return;
				}
			}
			// Hex form after a one-character prefix: three digits are each scaled by 1/15, six
			// digits in pairs by 1/255. Example: digits f80 give 1, 0.533, 0. Bad three-digit
			// input throws; bad six-digit input or any other length leaves the color unset.
			// Failing this, four functional forms are tried through TryParseColor, and several
			// other prefixes throw NotImplementedException.
			if(el.StartsWith(am.bkh(0xe6fe460), StringComparison.Ordinal)) {
				String rgbVal = el.Remove(0, 1);
				rgbVal = rgbVal.Trim();
				Double r,g,b;
				if(rgbVal.Length == 3) {
					try {
						r = ParseHex(rgbVal, 0, 1) / 15.0;
						g = ParseHex(rgbVal, 1, 1) / 15.0;
						b = ParseHex(rgbVal, 2, 1) / 15.0;
					}
					catch {
						throw PDFException.Create(am.bkh(0xe6fe44f));
					}
				}
				else
				if(rgbVal.Length == 6) {
					try {
						r = ParseHex(rgbVal, 0, 2) / 255.0;
						g = ParseHex(rgbVal, 2, 2) / 255.0;
						b = ParseHex(rgbVal, 4, 2) / 255.0;
					}
					catch {
						return;
					}
				}
				else
					return;
				Components = new Double[3] {
					r,
					g,
					b
				};
			}
			else
			if(TryParseColor(el, am.bkh(0xe6fe554), 3, 0xff, out components))
				Components = components;
			else
			if(TryParseColor(el, am.bkh(0xe6fe474), 1, 1, out components))
				Components = components;
			else
			if(TryParseColor(el, am.bkh(0xe6fe484), 3, 1, out components))
				Components = components;
			else
			if(TryParseColor(el, am.bkh(0xe6fe48a), 4, 1, out components))
				Components = components;
			else
			if(el.StartsWith(am.bkh(0xe6fe462), StringComparison.OrdinalIgnoreCase))
				throw new NotImplementedException(am.bkh(0xe6fe49b));
			else
			if(el.StartsWith(am.bkh(0xe6fe432), StringComparison.OrdinalIgnoreCase))
				throw new NotImplementedException(am.bkh(0xe6fe4a0));
			else
			if(el.StartsWith(am.bkh(0xe6fe44e), StringComparison.OrdinalIgnoreCase))
				throw new NotImplementedException(am.bkh(0xe6fe4e5));
			else
			if(el.StartsWith(am.bkh(0xe6fe44d), StringComparison.OrdinalIgnoreCase))
				throw new NotImplementedException(am.bkh(0xe6fe50e));
			else
			if(el.StartsWith(am.bkh(0xe6fe515), StringComparison.OrdinalIgnoreCase))
				throw new NotImplementedException(am.bkh(0xe6fe524));
			else {
				// Reached only when no prefixed form matched. Names are compared lowercased, and a
				// name outside the table leaves the color unchanged.
				el = el.ToLowerInvariant();
				if(el == am.bkh(0xe6fe4eb))
					this.Rgb(0, 0xff, 0xff);
				else
				if(el == am.bkh(0xe6fe507))
					Rgb(0, 0, 0);
				else
				if(el == am.bkh(0xe6fe50d))
					Rgb(0, 0, 0xff);
				else
				if(el == am.bkh(0xe6fe563))
					Rgb(0xff, 0, 0xff);
				else
				if(el == am.bkh(0xe6fe55b))
					Rgb(0x80, 0x80, 0x80);
				else
				if(el == am.bkh(0xe6fe549))
					Rgb(0, 0x80, 0);
				else
				if(el == am.bkh(0xe6fe55d))
					Rgb(0, 0xff, 0);
				else
				if(el == am.bkh(0xe6fe567))
					Rgb(0x80, 0, 0);
				else
				if(el == am.bkh(0xe6fe614))
					Rgb(0, 0, 0x80);
				else
				if(el == am.bkh(0xe6fe61b))
					Rgb(0x80, 0x80, 0);
				else
				if(el == am.bkh(0xe6fe60c))
					Rgb(0x80, 0, 0x80);
				else
				if(el == am.bkh(0xe6fe678))
					Rgb(0xff, 0, 0);
				else
				if(el == am.bkh(0xe6fe690))
					Rgb(0xc0, 0xc0, 0xc0);
				else
				if(el == am.bkh(0xe6fe5e7))
					Rgb(0, 0x80, 0x80);
				else
				if(el == am.bkh(0xe6fe5eb))
					Rgb(0xff, 0xff, 0xff);
				else
				if(el == am.bkh(0xe6fe65c))
					Rgb(0xff, 0xff, 0);
				return;
			}
		}
	
		/// <summary>
		/// The prefix is matched without regard to case. The text must then end in ')' and hold
		/// exactly componentCount comma-separated values, or this throws. A '%' value is divided by
		/// 100 and any other by maxValue, then clamped to 0–1. Example: 128 of 255 gives 0.502, and
		/// 150% gives 1. Non-numeric text makes Double.Parse throw.
		/// </summary>
		private Boolean TryParseColor(String el, String prefix, Int32 componentCount, Double maxValue, out Double[] components) {
			if(!el.StartsWith(prefix, StringComparison.OrdinalIgnoreCase)) {
				components = null;
				return false;
			}
			String rgbVal = el.Remove(0, prefix.Length);
			if(rgbVal[rgbVal.Length - 1] == ')')
				rgbVal = rgbVal.Remove(rgbVal.Length - 1, 1);
			else
				throw PDFException.Create(am.bkh(0xe6fe44f));
			String[] chunks = rgbVal.Split(',');
			if(chunks.Length != componentCount)
				throw PDFException.Create(am.bkh(0xe6fe598));
			components = new Double[componentCount];
			for(Int32 pos = 0; pos < componentCount; ++pos) {
				chunks[pos] = chunks[pos].Trim();
				Int32 percentPos = chunks[pos].IndexOf('%');
				if(percentPos != -1) {
					chunks[pos] = chunks[pos].Remove(percentPos, 1);
					components[pos] = Clamp(Double.Parse(chunks[pos], NumberFormatInfo.InvariantInfo) / 100);
				}
				else
					components[pos] = Clamp(Double.Parse(chunks[pos], NumberFormatInfo.InvariantInfo) / maxValue);
			}
			return true;
		}
	
		/// <summary>
		/// Throws on non-hex digits or a span past the end; both callers catch this.
		/// </summary>
		private static Int32 ParseHex(String s, Int32 from, Int32 len) {
			return Int32.Parse(s.Substring(from, len), NumberStyles.HexNumber, NumberFormatInfo.InvariantInfo);
		}
		/// <summary>
		/// Stores 0–255 bytes as fractions, so 0x80 becomes 0.502.
		/// </summary>
		private void Rgb(Int32 r, Int32 g, Int32 b) {
			Components = new Double[]{
				(Double)r / 255,
				(Double)g / 255,
				(Double)b / 255
			};
		}
	}
}
namespace WebAlvetor.ABCpdf14.Internal.SVG.Attributes {
	internal sealed class LengthAttribute {
		SvgUnitType _type;
		Double _value;
		SVGOptions _options;
	
		private LengthAttribute() {
			return;
		}
	
		/// <summary>
		/// The numeric constructors set pixels and leave _options null, which ToPixels doesn't use
		/// for pixels.
		/// </summary>
		public LengthAttribute(Double value) {
			_value = value;
			_type = SvgUnitType.Pixel;
		}
	
		public LengthAttribute(Int32 value) {
			_value = value;
			_type = SvgUnitType.Pixel;
		}
	
		public LengthAttribute(String value, SVGOptions opts) : this(value, SvgUnitType.Pixel, opts) {
			
		}
	
		public LengthAttribute(Double value, SvgUnitType type, SVGOptions opts) {
			_value = value;
			_type = type;
			_options = opts;
		}
	
		/// <summary>
		/// The number is everything up to the last digit, sign or dot anywhere in the text, and the
		/// rest, lowercased, is the unit. Example: '12.5mm' gives 12.5 mm, and '1e3px' gives 1000
		/// px through the Float style. No unit means defaultType; an unknown unit means Pixel.
		/// </summary>
		internal LengthAttribute(String value, SvgUnitType defaultType, SVGOptions opts)
		{
			_options = opts;
			// A null value leaves the length empty: zero with the default type.
			if (value != null)
			{
				String toParse = value.Trim();
				// Blank text and one special literal also give an empty length.
				if (0 == toParse.Length || toParse == am.bkh(0xe6f574d))
				{
					_value = 0.0e0;
					this._type = default(SvgUnitType);
					return;
				}
				Int32 seenDigit;
				Int32 pos;
				Int32 len;
				Char curChar;
	
				seenDigit = -1;
				len = toParse.Length;
				for(pos = 0;pos < len;++pos) {
					curChar = toParse[pos];
					if(Char.IsDigit(toParse, pos) || curChar == '-' || curChar == '.' || curChar == '+')
						seenDigit = pos;
				}
				// Text with no numeric character throws ArgumentException; unparseable number text
				// throws FormatException below.
				if(seenDigit < 0)
					throw new ArgumentException(am.bkh(0xe6fe5c0) + value);
				seenDigit++;
				if(seenDigit < len)
				{
					String typeDesc = toParse.Substring(seenDigit).Trim();
					_type = SvgUnitTypeParse(typeDesc.ToLowerInvariant());
					this._value = 0.0e0;
				}
				else
					_type = defaultType;
				if(!Double.TryParse(toParse.Substring(0, seenDigit), System.Globalization.NumberStyles.Float, NumberFormatInfo.InvariantInfo, out _value))
					throw new FormatException(am.bkh(0xe6fe5d4) + value);
	
			}
			return;
		}
	
	
		public static LengthAttribute Parse(String s, SVGOptions opts) {
			return new LengthAttribute(s, opts);
		}
	
		/// <summary>
		/// Empty or unknown unit text counts as pixels, so the unit never causes a failure.
		/// </summary>
		private static SvgUnitType SvgUnitTypeParse(String typeDesc)
		{	
			if (typeDesc == null || typeDesc.Length == 0)
			{
				return SvgUnitType.Pixel;
			}
			
			if(typeDesc == am.bkh(0xe6fe6be))
				return SvgUnitType.Pixel;
			if(typeDesc == am.bkh(0xe6fe51b))
				return SvgUnitType.Point;
			if(typeDesc == am.bkh(0xe6fe50e))
				return SvgUnitType.Pica;
			if(typeDesc == am.bkh(0xe6fe50d))
				return SvgUnitType.Inch;
			if(typeDesc == am.bkh(0xe6fe6bd))
				return SvgUnitType.Mm;
			if(typeDesc == am.bkh(0xe6fe6b8))
				return SvgUnitType.Cm;
			if(typeDesc == am.bkh(0xe6fe5f1))
				return SvgUnitType.Percentage;
			return SvgUnitType.Pixel;
		}
	
		private String SvgUnitTypeToString(SvgUnitType val)
		{
			switch(val) {
				case SvgUnitType.Pixel:
					return am.bkh(0xe6fe6be);
				case SvgUnitType.Point:
					return am.bkh(0xe6fe51b);
				case SvgUnitType.Pica:
					return am.bkh(0xe6fe50e);
				case SvgUnitType.Inch:
					return am.bkh(0xe6fe50d);
				case SvgUnitType.Mm:
					return am.bkh(0xe6fe6bd);
				case SvgUnitType.Cm:
					return am.bkh(0xe6fe6b8);
				case SvgUnitType.Percentage:
					return am.bkh(0xe6fe5f1);
				default:
					return String.Empty;
			}
		}
	
		/// <summary>
		/// An empty length still reports Pixel from Type, but ToString gives an empty string.
		/// </summary>
		public Boolean IsEmpty {
			get { return _type == default(SvgUnitType); }
		}
	
		public SvgUnitType Type {
			get { return IsEmpty ? SvgUnitType.Pixel : _type; }
		}
	
		public Double Value {
				get { return _value; }
		}
	
		/// <summary>
		/// Compares the stored type and value, not the Type property, so an empty length's identity
		/// rests on its raw default type.
		/// </summary>
		public static Boolean operator == (LengthAttribute left, LengthAttribute right)
		{
			if((Object)left == null)
				return (Object)right == null;
			else
				return (Object)right != null && left._type == right._type && left._value == right._value;
		}
		
		public static Boolean operator !=(LengthAttribute left, LengthAttribute right)
		{
			return !(left == right);
		}
	
		public static implicit operator LengthAttribute(Int32 n) {
			return new LengthAttribute(n);
		}
	
		public override Boolean Equals(Object obj)
		{
			LengthAttribute o = obj as LengthAttribute;
			return o != null && _type == o._type && _value == o._value;
		}
		
		public override Int32 GetHashCode()
		{
			return _type.GetHashCode() << 2 | _value.GetHashCode();
		}
	
		/// <summary>
		/// Formats the number with the current culture, whereas parsing uses the invariant culture.
		/// </summary>
		public override String ToString()
		{
			if(IsEmpty)
					return String.Empty;
			return _value.ToString() + this.SvgUnitTypeToString(_type);
		}
	
		// Convert the value field + the corresponding unit to pixels
		public Double ToPixels() {
			// Scales by DefaultDpi per inch: at 96 dpi, 1in, 2.54cm and 72pt each give 96.
			// Percentages reach the default case and give 0 here.
			switch (Type) {
				case SvgUnitType.Empty:
					return Value;
				case SvgUnitType.Pixel:
					return Value;
				case SvgUnitType.Inch:
					return Value * _options.DefaultDpi;
				case SvgUnitType.Cm:
					return Value * _options.DefaultDpi / 2.54;
				case SvgUnitType.Mm:
					return Value * _options.DefaultDpi / 25.4;
				case SvgUnitType.Pica:
					return Value * _options.DefaultDpi / 6.0;
				case SvgUnitType.Point:
					return Value * _options.DefaultDpi / 72.0;
				default:
					return 0.0e0;
			}
		}
	
	
		// more context-specific one
		public Double ToPixels(Double length) {
			// Takes the percentage of the given length, so 50% of 200 gives 100; other units
			// ignore length.
			if (Type == SvgUnitType.Percentage)
				return length * Value / 100.0;
			else
				return ToPixels();
		}
	}
}
