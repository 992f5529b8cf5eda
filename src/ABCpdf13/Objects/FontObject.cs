using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf14.Objects;
using WebAlvetor.ABCpdf14.Internal;
using System.Collections;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.Text;

namespace WebAlvetor.ABCpdf13.Objects
{
    /// <summary>
	/// The FontObject class is the managed representation of a font object within a PDF document.
	/// </summary>
	[Category("Component"), Description("A specific font as used in the document.")]
    public class FontObject : IndirectObject, IEquatable<FontObject>
	{
		internal FontObject(NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects)
		{
		}

		internal static FontObject[] MakeArray(int[] inIDs, ObjectSoup inObjects)
		{
			return MakeArray<FontObject>(inIDs, inObjects); 
		}

        /// <summary>
        /// The font writing mode type.
        /// </summary>
        [Category("Settings"), Description("The font writing mode type.")]
        public enum WritingModeType
        {
            /// <summary>
            /// Horizontal writing mode.
            /// </summary>
            [Category("Settings"), Description("Horizontal writing mode.")]
            Horizontal,
            /// <summary>
            /// Vertical writing mode.
            /// </summary>
            [Category("Settings"), Description("Vertical writing mode.")]
            Vertical
        };

        /// <summary>
        /// Test whether the two FontObjects are the same.
        /// </summary>
        [Category("Settings"), Description("Test whether the two FontObjects are the same.")]
        public bool Equals(FontObject other)
        {
            return base.Equals(other);
        }

        /// <summary>
        /// The font writing mode.
        /// </summary>
        [Category("Settings"), Description("The font writing mode.")]
        public WritingModeType WritingMode
        {
            get { return XUtils.KeepAlive(this, mIndirectObject.Vertical) ? WritingModeType.Vertical : WritingModeType.Horizontal; }
        }

        /// <summary>
        /// The support for encoding text.
        /// </summary>
        [Category("Settings"), Description("The support for encoding text.")]
        public enum EncodingSupport
        {
            /// <summary>
            /// Encode all text.
            /// </summary>
            [Category("Settings"), Description("Encode all text.")]
            All,
            /// <summary>
            /// Encode nothing if any character is not included in the font.
            /// </summary>
            [Category("Settings"), Description("Encode nothing if any character is not included in the font.")]
            NoneIfAnyNotSupported,
            /// <summary>
            /// Encode up to and excluding the first character not included in the font.
            /// </summary>
            [Category("Settings"), Description("Encode up to and excluding the first character not included in the font.")]
            SupportedPrefix
        };

		/// <summary>
		/// Encode text for use with PDF text operators.
		/// </summary>
		[Category("Operation"), Description("Encode text for use with PDF text operators.")]
		public string EncodeText(string text, EncodingSupport support)
		{
			int unused;
			return EncodeText(text, support, out unused);
		}
		/// <summary>
		/// Encode text for use with PDF text operators.
		/// </summary>
		[Category("Operation"), Description("Encode text for use with PDF text operators.")]
		public string EncodeText(string text, EncodingSupport support, out int outCount)
		{
            // Null text gives null and a count of zero without calling native code.
            if (text == null)
            {
                outCount = 0;
                return null;
            }
			// A null return is treated as allocation failure, and a missing space, opener or
			// closer as a malformed native reply.
			string retString = mIndirectObject.InvokeMethod(ObjectMethod.EncodeText, 0, (int)support, text);
			GC.KeepAlive(this);
			if (retString == null)
				throw new OutOfMemoryException("ABCpdfErr_IntOut");
			// The native result starts with a decimal count, a space, then the encoded string; the
			// count is parsed with invariant culture so a locale never changes its digits.
			int count = retString.IndexOf(' ');
			if (count < 0)
				throw PDFException.Create("ABCpdfErr_IntInv");
			outCount = int.Parse(retString.Substring(0, count), NumberFormatInfo.InvariantInfo);
			// The encoded text is either a literal string in parentheses or a hex string in angle
			// brackets; whichever opener comes first decides which closer to look for.
			int start = retString.IndexOfAny(new char[] { '(', '<' });
			if (start < 0)
				throw PDFException.Create("ABCpdfErr_IntInv");
			// LastIndexOf is used rather than IndexOf because a literal string may itself contain
			// escaped closing parentheses before the real end.
			int end = retString.LastIndexOf((retString[start] != '<') ? ')' : '>');
			if (end < 0)
				throw PDFException.Create("ABCpdfErr_IntInv");
			// The returned slice keeps its delimiters, e.g. "3 (abc)" gives "(abc)" with outCount
			// 3.
			return retString.Substring(start, end + 1 - start);
		}

        #region Subsetting

		/// <summary>
		/// Subset a previously embedded font.
		/// </summary>
		[Category("Operation"), Description("Subset a previously embedded font.")]
        public bool Subset()
        {
            // The native call reports success as the string "ABCpdfErr_False"; only on failure is
            // a CFF subset attempted instead.
            bool result = XUtils.KeepAlive(this, mIndirectObject.InvokeMethod(ObjectMethod.Subset, 0, 0, null)) == "ABCpdfErr_False";
            string characters = null;
            if (!result)
            {
                CFFFontObject cffFontObject = CFFFontObject.FromFont(this);
                if (cffFontObject != null)
                {
                    // The characters fetched here are reused below so the ToUnicode map is subset
                    // to the same set the CFF font kept.
                    characters = Doc.GetInfo(ID, "CharToEncoding");
                    result = cffFontObject.Subset(characters, CFFFontObject.TextType.Encodings);
                }
            }

            // Subset our ToUnicode map if it exists
            SubsetToUnicode(characters);

            return result;
		}

		/// <summary>
		/// Subset a previously embedded font to include only those characters in the provided string.
		/// </summary>
		[Category("Operation"), Description("Subset a previously embedded font to include only those characters in the provided string.")]
		public bool Subset(string characters)
		{
			bool result = XUtils.KeepAlive(this, mIndirectObject.InvokeMethod(ObjectMethod.Subset, 0, 1, characters)) == "ABCpdfErr_False";
			if (!result)
			{
                CFFFontObject cffFontObject = CFFFontObject.FromFont(this);
                if (cffFontObject != null)
                {
                    // Unlike the parameterless overload, this one passes Unicode text rather than
                    // encodings and leaves the ToUnicode map untouched.
                    result = cffFontObject.Subset(characters, CFFFontObject.TextType.Unicode);
                }
			}

			return result;
		}

		/// <summary>
		/// Subset a previously embedded font to include only those glyphs with matching IDs.
		/// </summary>
		[Category("Operation"), Description("Subset a previously embedded font to include only those glyphs with matching IDs.")]
        public bool Subset(int[] glyphs)
		{
			// build the string
			StringBuilder chars = new StringBuilder();
			// Glyph IDs are sent as a space-separated decimal list, e.g. {3, 17} becomes "3 17";
			// an empty array sends an empty string.
			foreach (int glyph in glyphs)
			{
				if (chars.Length > 0)
					chars.Append(' ');
				chars.Append(glyph.ToString());
			}
			return XUtils.KeepAlive(this, mIndirectObject.InvokeMethod(ObjectMethod.Subset, 0, 2, chars.ToString())) == "ABCpdfErr_False";
		}

		/// <summary>
		/// Returns false when there is no ToUnicode stream or the rebuilt map would not be smaller
		/// than the existing one.
		/// </summary>
		internal bool SubsetToUnicode(string chars)
		{
			StreamObject toUni = ResolveObj(Atom.GetItem(Atom, "ToUnicode")) as StreamObject; ;
			if (toUni == null)
				return false;

			// A null argument means the current character-to-encoding table is used.
			if (chars == null)
				chars = Doc.GetInfo(ID, "CharToEncoding");

			// The last argument is true only for simple fonts, whose character procedures the map
			// is built for.
			StringBuilder builder = ToUnicodeBuilder.MakeToUnicode(chars, 
				EncodingToChar, EncodingToString, !IsComposite);	// our CharProcs belong to a simple font

			StreamObject stream = new StreamObject(Soup);
			stream.SetText(builder.ToString());

			// compress stream
			stream.CompressFlate();

			// check length
			if (stream.Length >= toUni.Length)
				return false;

			// set to unicode
			Atom.SetItem(Atom, "ToUnicode", new RefAtom((IndirectObject)stream));

			return true;
		}

		/// <summary>
		/// Attempt to regenerate a ToUnicode map.
		/// </summary>
		[Category("Operation"), Description("Attempt to regenerate a ToUnicode map.")]
		public bool RegenerateToUnicode()
		{
			// As with Subset, the native call signals success with "ABCpdfErr_False".
			string result = XUtils.KeepAlive(this, mIndirectObject.InvokeMethod(ObjectMethod.RegenerateToUnicode, 0, 0, null));
			return result == "ABCpdfErr_False";
		}

		internal bool RegenerateNames()
		{
			string result = XUtils.KeepAlive(this, mIndirectObject.InvokeMethod(ObjectMethod.RegenerateNames, 0, 0, null));
			return result == "ABCpdfErr_False";
		}

        #endregion // Subsetting

        #region Properties

        /// <summary>
        /// Whether the font contains an embedded subset.
        /// </summary>
        [Category("Settings"), Description("Whether the font contains an embedded subset.")]
        public bool IsSubset
        {
            get
            {
                string fontName = GetInfo("BaseFont");
                return ObjectUtils.FontNameIsSubset(fontName);
            }
        }

        /// <summary>
        /// The PostScript name of the font.
        /// </summary>
        [Category("Settings"), Description("The PostScript name of the font.")]
        public string BaseFont
        {
            get {
                if (mBaseFont != null)
                    return mBaseFont;
                string fontName = GetInfo("BaseFont");
                // A subset name carries a seven-character prefix, which is stripped; the result is
                // cached after the first read.
                mBaseFont = ObjectUtils.FontNameIsSubset(fontName) ? fontName.Substring(7) : fontName;
                return mBaseFont;
            }
        } [DebuggerBrowsable(DebuggerBrowsableState.Never)] private string mBaseFont;

        /// <summary>
        /// Whether to exlude invalid glyphs from our lookup tables.  When fonts are subsetted 
        /// the glyphs in the tables may be rendered invalid because they are not used.
        /// By default we attempt to detect such glyphs and exclude them from any 
        /// operations or font properties. 
        /// </summary>
        [Category("Settings"), Description("Whether to exlude invalid glyphs from our lookup tables. When fonts are subsetted the glyphs in the tables may be rendered invalid because they are not used. By default we attempt to detect such glyphs and exclude them from any operations or font properties. ")]
        public bool CheckGlyphs
        {
            get { return mMetrics.ChecksGlyphs; }
            set { mMetrics.ChecksGlyphs = value; }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal FontObjMetricsForWRune mMetrics = new FontObjMetricsForWRune();

        // load metrics
        internal void LoadMetrics()
		{
			// Metrics are loaded once; later reads return the cached tables.
			if (mMetrics.AreLoaded)
				return;
            mMetrics.LoadMetrics(FontObjMetricsC.LoadFlags.LoadDefaultWidth | FontObjMetricsC.LoadFlags.LoadNativeWidths, mObjects.Doc.mDoc, mObjects.mSoup, mIndirectObject);
            // Keeps the managed wrappers alive until the native load has finished using their
            // handles.
            GC.KeepAlive(mObjects);
            GC.KeepAlive(this);
		}

		// load kernings
		internal void LoadKernings()
		{
			if (mMetrics.KerningsAreLoaded)
				return;
            mMetrics.LoadKernings(FontObjMetricsC.LoadFlags.LoadDefaultWidth | FontObjMetricsC.LoadFlags.LoadNativeWidths, mObjects.Doc.mDoc, mObjects.mSoup, mIndirectObject);
            GC.KeepAlive(mObjects);
            GC.KeepAlive(this);
		}

        /// <summary>
        /// The unicode to glyph mapping table for all the characters in the font.
        /// </summary>
        [Category("Settings"), Description("The unicode to glyph mapping table for all the characters in the font.")]
        public IDictionary<char, char> CharToEncoding
        {
            get { LoadMetrics(); return mMetrics.mCharToEncoding; }
        }

		/// <summary>
		/// The glyph to unicode mapping table for all the characters in the font.
		/// </summary>
		[Category("Settings"), Description("The glyph to unicode mapping table for all the characters in the font.")]
        public IDictionary<char, char> EncodingToChar
        {
            get { LoadMetrics(); return mMetrics.mEncodingToChar; }
        }

        /// <summary>
        /// The glyph to unicode string mapping table for all the characters in the font that
        /// contain one. This should be viewed as a supplement and an override for the
        /// GlyphToUnicode and UnicodeToGlyph mappings.
        /// </summary>
        [Category("Settings"), Description("The glyph to unicode string mapping table for all the characters in the font that contain one. This should be viewed as a supplement and an override for the GlyphToUnicode and UnicodeToGlyph mappings.")]
        public IDictionary<char, string> EncodingToString
        {
            get { LoadMetrics(); return mMetrics.mEncodingToString; }
        }

		/// <summary>
		/// The character widths in thousandths of a unit for all the characters in the font.
		/// </summary>
		[Category("Settings"), Description("The character widths in thousandths of a unit for all the characters in the font.")]
        public IDictionary<char, int> Widths
        {
            get { LoadMetrics(); return mMetrics.CharWidths; }
        }

		/// <summary>
		/// The character widths in thousandths of a unit for characters in the font.
		/// These values are indexed by native character code.
		/// If there is no entry for a particular character you should use the DefaultWidth.
		/// </summary>
		[Category("Settings"), Description("The character widths in thousandths of a unit for characters in the font. These values are indexed by native character code. If there is no entry for a particular character you should use the DefaultWidth.")]
        public IDictionary<int, int> NativeWidths
        {
            get { LoadMetrics(); return mMetrics.mNativeWidths; }
        }

		/// <summary>
		/// The default character width in thousandths of a unit for any character which does not have a defined width.
		/// </summary>
		[Category("Settings"), Description("The default character width in thousandths of a unit for any character which does not have a defined width.")]
		public int DefaultWidth
        {
            get { LoadMetrics(); return mMetrics.mDefaultWidth; }
        }

		/// <summary>
		/// Describes a character's position and displacement in vertical writing mode.
		/// </summary>
		public struct VerticalMetric
		{
			/// <summary>
			/// The position vector from the origin.
			/// </summary>
            public System.Windows.Vector Position;
		    /// <summary>
		    /// The displacement to the origin of the next character.
		    /// </summary>
            public System.Windows.Vector Displacement;
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private VerticalMetrics verticalMetrics;
		/// <summary>
		/// Get the vertical metrics for a character indexed by native character code. Vertical metrics are only used when the IsVertical property is true.
		/// </summary>
		[Category("Settings"), Description("Get the vertical metrics for a character indexed by native character code. Vertical metrics are only used when the IsVertical property is true.")]
		public VerticalMetric GetVerticalMetric(int code)
		{
			// The vertical metrics helper is created lazily on first request and reused
			// afterwards.
			if (verticalMetrics == null)
			{
				verticalMetrics = new VerticalMetrics(this);
			}
			return verticalMetrics.GetMetric(code);
		}

        /// <summary>
        /// The bounding box for the glyphs in this font.
        /// </summary>
        [Category("Settings"), Description("The bounding box for the glyphs in this font.")]
        public XRect FontBBox
        {
			get { return new XRect(Doc.GetInfo(ID, "FontBBox")); }
        }

        /// <summary>
        /// The line spacing for the glyphs in this font.
        /// </summary>
        [Category("Settings"), Description("The line spacing for the glyphs in this font.")]
        public int FontLineSpacing
        {
			// A missing or non-numeric value leaves the result at zero; the same holds for the
			// metrics below.
			get { int ret = 0 ; int.TryParse(Doc.GetInfo(ID, "FontLineSpacing"), out ret); return ret; }
        }

		/// <summary>
		/// The line gap for the glyphs in this font.
		/// </summary>
		[Category("Settings"), Description("The line gap for the glyphs in this font.")]
		public int FontLineGap
        {
			get { int ret = 0; int.TryParse(Doc.GetInfo(ID, "FontLineGap"), out ret); return ret; }
        }

        /// <summary>
        /// The ascent for the glyphs in this font.
        /// </summary>
        [Category("Settings"), Description("The ascent for the glyphs in this font.")]
        public int FontAscent
        {
			get { int ret = 0; int.TryParse(Doc.GetInfo(ID, "FontAscent"), out ret); return ret; }
        }

        /// <summary>
        /// The descent for the glyphs in this font.
        /// </summary>
        [Category("Settings"), Description("The descent for the glyphs in this font.")]
        public int FontDescent
        {
			get { int ret = 0; int.TryParse(Doc.GetInfo(ID, "FontDescent"), out ret); return ret; }
        }

        /// <summary>
        /// The ascender for the glyphs in this font.
        /// </summary>
        [Category("Settings"), Description("The ascender for the glyphs in this font.")]
        public int FontAscender
        {
			get { int ret = 0; int.TryParse(Doc.GetInfo(ID, "FontAscender"), out ret); return ret; }
        }

        /// <summary>
        /// The descender for the glyphs in this font.
        /// </summary>
        [Category("Settings"), Description("The descender for the glyphs in this font.")]
        public int FontDescender
        {
			get { int ret = 0; int.TryParse(Doc.GetInfo(ID, "FontDescender"), out ret); return ret; }
        }

		/// <summary>
		/// The CID code for the space character in CID-optimized fonts.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal int CIDType2SpaceCharID
		{
			get { int ret = 0; int.TryParse(Doc.GetInfo(ID, "CIDType2SpaceCharID"), out ret); return ret; }
		}

        /// <summary>
        /// Whether the font is a complex composite font.
        /// </summary>
        [Category("Settings"), Description("Whether the font is a complex composite font.")]
        public bool IsComposite
        {
            get { return XUtils.KeepAlive(this, ObjectUtils.FontObjIsComposite(mIndirectObject)); }
        }

        /// <summary>
        /// Whether the font is a descendent of a complex composite font.
        /// </summary>
        [Category("Settings"), Description("Whether the font is a descendent of a complex composite font.")]
        public bool IsDescendent
        {
            get
            {
                string subtype = Atom.GetName(Resolve(Atom.GetItem(Atom, "Subtype")));
                return subtype == "CIDFontType0" || subtype == "CIDFontType2";
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal int Descendent
        {
            // Setting a descendant clears the DescendantFonts entry before writing the new ID at
            // index 0.
            get { return XUtils.KeepAlive(this, ObjectUtils.GetFontObjDescendent(mIndirectObject)); }
            set
            {
                SetInfo("DescendantFonts", string.Empty);
                SetInfoInt("0", value);
            }
        }

        /// <summary>
        /// The descriptor is read and written on the descendant font, which for a simple font
        /// resolves back to this font's own ID.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal int FontDescriptor
        {
            get { return Doc.GetInfoInt(Descendent, "FontDescriptor"); }
            set { Doc.SetInfo(Descendent, "FontDescriptor", value.ToString()); }
        }

		/// <summary>
		/// Whether the font is a complex composite glyph encoded identity font.
		/// </summary>
		[Category("Settings"), Description("Whether the font is a complex composite glyph encoded identity font.")]
		public bool IsIdentity
		{
            get { string encoding = GetInfo("Encoding"); return (encoding == "Identity-H" || encoding == "Identity-V"); }
		}

		/// <summary>
		/// Font Descriptor Flags Enumeration.
		/// </summary>
		[Category("Settings"), Description(">Font Descriptor Flags Enumeration.")]
		[Flags]
		public enum FontFlags
		{
			/// <summary>
			/// Metrics describing a fixed-pitch font.
			/// </summary>
			FixedPitch = 1,
			/// <summary>
			/// Metrics describing a serif font.
			/// </summary>
			Serif = 2,
			/// <summary>
			/// Metrics describing a symbolic font.
			/// </summary>
			Symbolic = 4,
			/// <summary>
			/// Metrics describing a script font.
			/// </summary>
			Script = 8,
			/// <summary>
			/// Metrics describing a non-symbolic font.
			/// </summary>
			Nonsymbolic = 32,
			/// <summary>
			/// Metrics describing an italic font.
			/// </summary>
			Italic = 64,
			/// <summary>
			/// Metrics describing a font with all uppercase glyphs.
			/// </summary>
			AllCap = 65536,
			/// <summary>
			/// Metrics describing a font with all lowercase glyphs replaced by uppercase glyphs.
			/// </summary>
			SmallCap = 131072,
			/// <summary>
			/// Metrics describing a bold font.
			/// </summary>
			ForceBold = 262144
		};

		/// <summary>
		/// The Font Descriptor Flags entry.
		/// </summary>
		[Category("Settings"), Description("The Font Descriptor Flags entry.")]
		public FontFlags Flags
		{
            // Flags are also taken from the descendant, so on a composite font they describe the
            // descendant's descriptor.
            get { return (FontFlags)Doc.GetInfoInt(Descendent, "Flags"); }
            set { Doc.SetInfo(Descendent, "Flags", ((int)value).ToString()); }
		}

        /// <summary>
        /// Whether the font is for vertical writing.
        /// </summary>
        [Category("Settings"), Description("Whether the font is for vertical writing.")]
        public bool IsVertical
        {
            get { return XUtils.KeepAlive(this, ObjectUtils.FontObjIsVertical(mIndirectObject)); }
        }

		#endregion // Properties

        #region Embedding

		/// <summary>
		/// &gt;Search for and automatically embed a font file into this font object.
		/// </summary>
		[Category("Operation"), Description(">Search for and automatically embed a font file into this font object.")]
		public bool EmbedFont()
		{
			// Known suffixes are stripped so the embed lookup uses the plain font name; only the
			// first matching suffix is removed.
			string[] subsets = { "-ABCpdfSubset", "-AdobeIdentity-H", "-Identity-V", "-Convergence4CJK-Regular-H--", ",Regular--H-TagetImages", ",Regular--V-TagetImages" };
			string subsettedFontName = BaseFont;
			string fontName = subsettedFontName;
			foreach (string subset in subsets)
			{
				if (fontName.EndsWith(subset, StringComparison.Ordinal))
				{
					fontName = fontName.Substring(0, fontName.Length - subset.Length);
					break;
				}
			}
			// Composite fonts are embedded as Unicode, simple fonts as Latin.
			int embedFontNo = Doc.EmbedFont(fontName, IsComposite ? LanguageType.Unicode : LanguageType.Latin);
			if (embedFontNo == 0)
			{
				// When the named font cannot be found, a standard substitute is tried, but only if
				// the font already has a ToUnicode map or an encoding to keep text readable.
				string secondaryFont = FontUtils.FindBase14SubstituteFont(FontUtils.ExpandAbbreviatedNames(subsettedFontName));
				bool hasToUnicode = (Doc.GetInfo(ID, "ToUnicode") == "ABCpdfErr_True");
				bool hasEncoding = (Doc.GetInfo(ID, "Encoding") != string.Empty);
				if ((hasToUnicode || hasEncoding) && !string.IsNullOrEmpty(secondaryFont))
				{
					embedFontNo = (secondaryFont != null) ? Doc.EmbedFont(secondaryFont, LanguageType.Latin) : 0;
					if (embedFontNo != 0)
					{
						Doc.SetInfo(ID, "CharSet", Doc.GetInfo(embedFontNo, "CharSet"));
						Doc.SetInfo(ID, "LanguageSpecific", Doc.GetInfo(embedFontNo, "LanguageSpecific"));
						// The substitute's encoding is copied only when the font had none, so an
						// existing encoding is never overwritten.
						if (!hasEncoding)
						{
							Doc.SetInfo(ID, "CharToEncoding", Doc.GetInfo(embedFontNo, "CharToEncoding"));
							Doc.SetInfo(ID, "Encoding_PreferCMap", Doc.GetInfo(embedFontNo, "Encoding_PreferCMap"));
							Doc.SetInfo(ID, "Encoding", Doc.GetInfo(embedFontNo, "Encoding"));
						}
					}
				}
			}
			if (embedFontNo == 0)
				return false;

			// looks for bugs that effect metrics ...
			Doc.ObjectSoup.Catalog.ClearContentAnalysis();

			FontObject embedFont = (FontObject)Doc.ObjectSoup[embedFontNo];
			// If embedding reused this same object there is nothing to copy across.
			if (embedFont.ID == ID)
				return true;

			string embedFontScript = Doc.GetInfo(Descendent, "Deep_CMap");
			string origFontScript = Doc.GetInfo(embedFont.Descendent, "Deep_CMap");
			// Differing CMaps mean glyph tables do not line up, so the descriptor is left alone
			// and false is returned.
			if (embedFontScript != origFontScript)
			{
				// glyph table mismatch, restore orignal encoding
				// this will be reset again on next caching
				return false;
			}

			int origDescriptorNo = Doc.GetInfoInt(Descendent, "FontDescriptor");
			int embedDescriptorNo = Doc.GetInfoInt(embedFont.Descendent, "FontDescriptor");
			// With both descriptors present, metrics and flags are copied from the embedded font
			// while the original subset name is kept.
			if (origDescriptorNo != 0 && embedDescriptorNo != 0)
			{
				Doc.SetInfo(origDescriptorNo, "FontBBox", Doc.GetInfo(embedDescriptorNo, "FontBBox"));
				Doc.SetInfo(origDescriptorNo, "MissingWidth", Doc.GetInfo(embedDescriptorNo, "MissingWidth"));
				Doc.SetInfo(origDescriptorNo, "Flags", Doc.GetInfo(embedDescriptorNo, "Flags"));
				Doc.SetInfo(origDescriptorNo, "FontName", subsettedFontName);
				Doc.SetInfo(origDescriptorNo, "/*(int)IndirectAtom.FontName*/", subsettedFontName);
				return true;
			}
			else if (origDescriptorNo == 0 && embedDescriptorNo != 0)
			{
				Doc.SetInfo(Descendent, "FontDescriptor", embedDescriptorNo);
				return true;
			}
			else
			{
				// should not happen
				return false;
			}
		}

		/// <summary>
		/// The embedded font file.
		/// </summary>
		[Category("Settings"), Description("The embedded font file.")]
		public StreamObject EmbeddedFont
		{
			get
			{
				Doc doc = Doc;
				int id = ObjectUtils.GetFontObjEmbeddedFont(doc.mDoc, mIndirectObject);
				GC.KeepAlive(this); ;
				GC.KeepAlive(doc);
				// A zero ID means no font file is embedded.
				return (id != 0) ? Doc.ObjectSoup[id] as StreamObject : null;
			}
		}

        #endregion // Embedding

        #region Unembedding

		/// <summary>
		/// Unembed the font if this is a simple operation. Latin based fonts can often be unembedded as a simple and fast operation.
		/// </summary>
		[Category("Operation"), Description("Unembed the font if this is a simple operation. Latin based fonts can often be unembedded as a simple and fast operation.")]
        public int UnembedFont()
        {
			// The result is the byte length of the removed font file, or zero when nothing was
			// unembedded.
			if (!IsComposite)
				return UnembedSimpleFont();
			else
				return UnembedSimpleCompositeFont();
        }

		internal int UnembedSimpleFont()
		{
			int length = 0;
            // Symbolic fonts, types other than Type1, MMType1 and TrueType, and names with these
            // suffixes are left embedded, since their glyphs may not be recoverable from a system
            // font.
            if ((Flags & FontFlags.Symbolic) == 0)
            {
                string subtype = Doc.GetInfo(ID, "Subtype");
                // Some fonts lack a Subtype entry, so Type is consulted instead.
                if (subtype == "")
                    subtype = Doc.GetInfo(ID, "Type");
                if (subtype == "Type1" || subtype == "MMType1" || subtype == "TrueType")
                {
                    string fontName = BaseFont;
					if (!fontName.EndsWith("-ABCpdfSubset", StringComparison.Ordinal) &&
						!fontName.EndsWith("-Identity-V", StringComparison.Ordinal))
						length = UnembedSimpleFontNoChecks();
				}
			}
			return length;
		}

		internal int UnembedSimpleFontNoChecks()
		{
			int length = 0;
			int oldDescriptorCode = Doc.GetInfoInt(ID, "FontDescriptor");
            if (oldDescriptorCode != 0)
            {
                string baseFontName = BaseFont;
                StreamObject fontFile = EmbeddedFont;
                if (Doc.GetInfo(ID, "Embedded") == "ABCpdfErr_False" || fontFile != null)
                {
                    if (fontFile != null)
                        length = fontFile.Length;
                    // A fresh descriptor is created rather than edited, so the old one, with its
                    // font file, is no longer referenced by this font.
                    int newDescriptorCode = Doc.AddObject(Doc.GetInfo(oldDescriptorCode, "Type"));
                    Doc.SetInfo(ID, "FontDescriptor", newDescriptorCode);
                    Doc.SetInfo(ID, "/*(int)IndirectAtom.FontName*/", baseFontName);
                    Doc.SetInfo(newDescriptorCode, "FontName", baseFontName);
                    // Empty values clear these entries on the new descriptor.
                    Doc.SetInfo(newDescriptorCode, "FontBBox", string.Empty);
                    Doc.SetInfo(newDescriptorCode, "MissingWidth", string.Empty);
                    Doc.SetInfo(newDescriptorCode, "Flags", string.Empty);
                }
            }
            return length;
      	}

		internal int UnembedSimpleCompositeFont()
		{
			int fontDescriptor = Descendent;
			// Identity-encoded composite fonts are skipped because their glyph codes depend on the
			// embedded file.
			if (fontDescriptor != 0 && !IsIdentity)
			{
				FontObject descFont = Doc.ObjectSoup[fontDescriptor] as FontObject;
				if (descFont != null && Doc.GetInfoInt(fontDescriptor, "FontDescriptor") != 0)
				{
					Doc.SetInfo(ID, "/*(int)IndirectAtom.FontName*/", BaseFont);
					return descFont.UnembedSimpleFontNoChecks();
				}
			}
			return 0;
        }

        #endregion // Unembedding

        #region Text

        /// <summary>
        /// Generate an encoding for this text.
        /// </summary>
        public static IDictionary<char, char> GetEncoding(LanguageType type, bool vertical)
        {
            // Unicode has no single-byte encoding table, so it is rejected.
            if (type == LanguageType.Unicode)
                throw PDFException.Create("ABCpdfErr_IntUni");

            IDictionary<char,char> result = ObjectUtils.GetEncoding(type.ToString(), vertical, false);
            if (result == null)
                return null;
            // The table is copied into a sorted list so callers get ordered keys and cannot alter
            // the shared table.
            return new SortedList<char, char>(result);
        }

        /// <summary>
        /// Replace any problem characters in the string with spaces, dashes or question marks.
        /// The replacements are intended to make the string searchable within the Acrobat viewer.
        /// </summary>
        public static string VetText(LanguageType type, bool vertical, string text)
        {
            return VetText(type, vertical, text, delegate(char c)
                {
                    switch (System.Globalization.CharUnicodeInfo.GetUnicodeCategory(c))
                    {
                        case System.Globalization.UnicodeCategory.SpaceSeparator:
                            return ' ';
                        case System.Globalization.UnicodeCategory.SpacingCombiningMark:
                            return ' ';
                        case System.Globalization.UnicodeCategory.Control:
                            return ' ';
                        case System.Globalization.UnicodeCategory.Format:
                            return ' ';

                        case System.Globalization.UnicodeCategory.DashPunctuation:
                            return '-';
                        case System.Globalization.UnicodeCategory.ConnectorPunctuation:
                            return '-';

                        case System.Globalization.UnicodeCategory.InitialQuotePunctuation:
                            return '"';
                        case System.Globalization.UnicodeCategory.FinalQuotePunctuation:
                            return '"';
                    }
                    return '?';
            });
        }

        /// <summary>
        /// Replace any problem characters in the string using the replacement function.
        /// The replacements are intended to make the string searchable within the Acrobat viewer.
        /// </summary>
        public static string VetText(LanguageType type, bool vertical, string text, Func<char, char> substitute)
        {
            // The substitute must map every unsupported character to one the encoding contains, or
            // an exception is thrown.
            if (substitute == null)
                throw new System.NullReferenceException("ABCpdfErr_IntArgNull");

            ObjectUtils.LanguageInfo languageInfo = ObjectUtils.LanguageInfo.GetLanguageInfo((WebAlvetor.ABCpdf14.LanguageType)type);
            ObjectUtils.LanguageInfo.Range range = languageInfo.GetIdentity(vertical, false);
            IDictionary<char, char> encoding = languageInfo.GetEncoding(vertical, false);

            // The builder is only created at the first character that needs replacing; text
            // needing no changes is returned as the same instance.
            StringBuilder builder = null;
            for (int i = 0; i < text.Length; i++)
            {
                char c = text[i];
                // A character is kept if it falls in the identity range or has an entry in the
                // encoding.
                if ((c >= range.Start && c <= range.End) || encoding.ContainsKey(c))
                {
                    if (builder != null)
                        builder.Append(c);
                }
                else
                {
                    char s = substitute(c);
                    if (!encoding.ContainsKey(s))
                        throw new Exception("ABCpdfErr_IntSubstitute");

                    if (builder == null)
                    {
                        builder = new StringBuilder(text.Length);
                        builder.Append(text, 0, i);
                    }
                    builder.Append(s);
                }
            }
            return builder == null ? text : builder.ToString();

        }

        #endregion Text

    }
}
