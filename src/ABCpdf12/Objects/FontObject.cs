/*
 * Wraps one native font object and exposes text encoding, subsetting, ToUnicode rebuilding, metric
 * queries, and embedding and unembedding of the font file. Most operations go either through
 * mIndirectObject.InvokeMethod or through Doc.GetInfo and Doc.SetInfo keyed by this object's ID.
 * GC.KeepAlive and XUtils.KeepAlive keep the wrapper reachable until each native call has
 * returned. Width and encoding tables live in mMetrics, which is loaded on first access and then
 * cached; BaseFont and the vertical metrics helper are cached the same way. EmbedFont finds a font
 * file through Doc.EmbedFont and copies descriptor entries back into this font, while UnembedFont
 * picks a composite or simple path and reports the length of the detached stream.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Collections;
using System.Text;
using System.Diagnostics;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf12.Atoms;
using XRay = WebAlvetor.ABCpdf14.Internal.XRay;
using FontObjMetricsC = WebAlvetor.ABCpdf14.Internal.FontObjMetricsC;
using PDFException = WebAlvetor.ABCpdf14.PDFException;

namespace WebAlvetor.ABCpdf12.Objects
{
    /// <summary>
    /// Class that represents a font object.
    /// </summary>
    [Category("Component")]
    [Description("A specific font as used in the document.")]
    public class FontObject : IndirectObject, IEquatable<FontObject>
    {
        /// <summary>
        /// Wraps an existing native indirect object; the base class keeps both the native object
        /// and the owning soup.
        /// </summary>
        internal FontObject(NIndirectObject inIndirectObject, ObjectSoup objects)
            : base(inIndirectObject, objects)
        { }

		#region Common

		// Construction
		
		/// <summary>
        /// Make an array for a range of IDs.
        /// </summary>
        internal static FontObject[] MakeArray(int[] inIDs, ObjectSoup inObjects)
        {
            // Builds one element per ID through the shared generic helper; the cast relies on that
            // helper having created an array of exactly this element type.
            return (FontObject[])IndirectObject.MakeArray<FontObject>(inIDs, inObjects);
        }
		
        // IEquatable
        
        /// <summary>
        /// Test whether the two FontObjects are the same.
        /// </summary>
        [Category("Settings"), Description("Test whether the two FontObjects are the same.")]
        public bool Equals(FontObject other)
        {
            // Identity comes entirely from IndirectObject equality; no font-specific fields are
            // compared.
            return base.Equals(other);
        }
		
		#endregion
		
		#region Fonts
		
		[Category("Settings"), Description("The font writing mode type.")]
		public enum WritingModeType
		{
			/// <summary>
			/// Horizontal writing mode.
			/// </summary>
			[Category("Settings"), Description("Horizontal writing mode.")]
			Horizontal = 0,
			/// <summary>
			/// Vertical writing mode.
			/// </summary>
			[Category("Settings"), Description("Vertical writing mode.")]
			Vertical = 1
		}
		
		[Category("Settings"), Description("The font writing mode.")]
		public WritingModeType WritingMode
		{
			get
			{
				// Reads the native Vertical flag, with KeepAlive holding this wrapper alive until
				// the read completes; any non-vertical value maps to Horizontal.
				return XUtils.KeepAlive(this, mIndirectObject.Vertical) ? WritingModeType.Vertical : WritingModeType.Horizontal;
			}
		}

        /// <summary>
        /// The numeric values are passed straight to native code as an int in EncodeText, so the
        /// order matters: All is 0, NoneIfAnyNotSupported is 1 and SupportedPrefix is 2.
        /// </summary>
        [Category("Settings"), Description("The support for encoding text.")]
        public enum EncodingSupport
        {
            /// <summary>
            /// Encode all text.
            /// </summary>                        
            [Category("Settings"), Description("Encode all text.")]
            All = 0,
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
        }

		[Category("Operation"), Description("Encode text for use with PDF text operators.")]
        public string EncodeText(string text, EncodingSupport support)
        {
            // Same as the overload below, but the count of encoded characters is discarded.
            int count;
            return EncodeText(text, support, out count);
        }

		[Category("Operation"), Description("Encode text for use with PDF text operators.")]
        public string EncodeText(string text, EncodingSupport support, out int outCount)
        {
            // A null text returns null with a count of 0 and never reaches native code.
            if (text == null)
            {
                outCount = 0;
                return null;
            }

            // The native reply holds a decimal count, a space, and then a PDF string; for example
            // "3 (abc)" gives outCount 3 and returns "(abc)".
            string s = mIndirectObject.InvokeMethod(ObjectMethod.EncodeText, 0, (int)support, text);
            // Keeps the wrapper, and with it the native object, alive until InvokeMethod has
            // returned.
            GC.KeepAlive(this);
            // A null reply from native code is reported as an allocation failure rather than as a
            // PDF error.
            if (s == null)
            {
                throw new OutOfMemoryException(am.bkh(-420757985));
            }

            int i = s.IndexOf(' ');
            if (i < 0)
            {
                throw PDFException.Create(am.bkh(-420757892));
            }

            // Parses only the text before the first space, using invariant digits so the result
            // does not depend on the current culture; a non-numeric prefix makes Int32.Parse
            // throw.
            outCount = System.Int32.Parse(s.Substring(0, i), System.Globalization.NumberFormatInfo.InvariantInfo);

            // The first '(' or '<' decides whether the result is a literal string or a hex string.
            i = s.IndexOfAny(new char[] { '(', '<' });
            if (i < 0)
            {
                throw PDFException.Create(am.bkh(-420757892));
            }

            // Searches for the last matching closer, so parentheses inside a literal are kept; for
            // example "2 <0041>" yields i at '<', j at the final '>', and the result "<0041>".
            int j = s.LastIndexOf(s[i] != '<' ? ')' : '>');
            if (j < 0)
            {
                throw PDFException.Create(am.bkh(-420757892));
            }

            return s.Substring(i, j + 1 - i);
        }

		[Category("Operation"), Description("Subset a previously embedded font.")]
        public bool Subset()
        {
            // Native subsetting is tried first, and success is recognised only when the reply
            // equals one specific marker string.
            bool f = XUtils.KeepAlive(this, mIndirectObject.InvokeMethod(ObjectMethod.Subset, 0, 0, null)) == am.bkh(-420757951);

            // c stays null when native subsetting succeeds, so SubsetToUnicode then fetches the
            // same character information itself.
            string c = null;
            if (!f)
            {
                // Falls back to CFF subsetting, driven by the characters recorded for this font
                // and treated as encoded codes.
                CFFFontObject s = CFFFontObject.FromFont(this);
                if (s != null)
                {  
                    c = Doc.GetInfo(ID, am.bkh(-420757575)); 
                    f = s.Subset(c, CFFFontObject.TextType.Encodings);
                }
            }

            // The ToUnicode map is rebuilt whether or not subsetting succeeded; its own result is
            // ignored, and the method reports only the subsetting outcome.
            SubsetToUnicode(c);
            
            return f;
        }

		[Category("Operation"), Description("Subset a previously embedded font to include only those characters in the provided string.")]
        public bool Subset(string characters)
        {
            // Mode 1 passes the caller's characters to native code; unlike the overload without
            // arguments, this one does not rebuild the ToUnicode map.
            bool f = XUtils.KeepAlive(this, mIndirectObject.InvokeMethod(ObjectMethod.Subset, 0, 1, characters)) == am.bkh(-420757951);
            if (!f)
            {
                CFFFontObject s = CFFFontObject.FromFont(this);
                if (s != null)
                {
                    // The CFF fallback here treats the characters as Unicode rather than as
                    // encoded codes.
                    f = s.Subset(characters, CFFFontObject.TextType.Unicode);
                }
            }

            return f;
        }

        internal bool SubsetToUnicode(string chars)
        {
            // Without an existing ToUnicode stream there is nothing to shrink, so the method
            // returns false.
            StreamObject toUnicodeStream = ResolveObj(Atom.GetItem(Atom, am.bkh(-420757587))) as StreamObject;
            if (toUnicodeStream == null)
            {
                return false;
            }

            if (chars == null)
            {
                chars = Doc.GetInfo(ID, am.bkh(-420757575));
            }
            
            // Builds the map from the font's encoding-to-char and encoding-to-string tables, which
            // triggers LoadMetrics; the last argument is true for simple fonts.
            StringBuilder builder = ToUnicodeBuilder.MakeToUnicode(chars, EncodingToChar, EncodingToString, !IsComposite);
            
            // The new map goes into a separate stream, so the existing one is left untouched
            // unless the new one wins.
            StreamObject temp = new StreamObject(Soup);
            temp.SetText(builder.ToString());
            temp.CompressFlate();
            // Only a strictly smaller compressed stream replaces the old one; for example, an old
            // stream of 900 bytes and a new one of 1200 keeps the old stream and returns false.
            if (temp.Length >= toUnicodeStream.Length)
            {
                return false;
            }
            
            // Repoints the dictionary entry at the new stream; the old stream object is not
            // removed here.
            Atom.SetItem(Atom, am.bkh(-420757587), new RefAtom(temp));
            return true;
        }
        
		[Category("Operation"), Description("Attempt to regenerate a ToUnicode map.")]
        public bool RegenerateToUnicode()
        {
            // Returns true only when native code replies with the same success marker that Subset
            // uses.
            return XUtils.KeepAlive(this, mIndirectObject.InvokeMethod(ObjectMethod.RegenerateToUnicode, 0, 0, null)) == am.bkh(-420757951);
        }

        internal bool RegenerateNames()
        {
            // Uses the same marker test as RegenerateToUnicode, with a different native method.
            return XUtils.KeepAlive(this, mIndirectObject.InvokeMethod(ObjectMethod.RegenerateNames, 0, 0, null)) == am.bkh(-420757951);
        }
        
		#endregion

        #region Font Properties

        /// <summary>
        /// Caches BaseFont after the first read; nothing in this class clears it, so later renames
        /// through SetInfo are not reflected.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string mBaseFont;

        /// <summary>
        /// Whether the font contains an embedded subset.
        /// </summary>
        [Category("Settings"), Description("Whether the font contains an embedded subset.")]
        public bool IsSubset
        {
            get
            {
                // Tests the raw name, including any subset prefix, which BaseFont strips.
                return ObjectUtils.FontNameIsSubset(GetInfo(am.bkh(-420757603)));
            }
        }

        /// <summary>
        /// The PostScript name of the font.
        /// </summary>
        [Category("Settings"), Description("The PostScript name of the font.")]
        public string BaseFont
        {
            get
            {
                if (mBaseFont != null)
                {
                    return mBaseFont;
                }

                string name = GetInfo(am.bkh(-420757603));
                // Drops the first seven characters of a subset name, that is the six-letter tag
                // plus '+' used in PDF subset names; for example "XXXXXX+Name" becomes "Name".
                mBaseFont = ObjectUtils.FontNameIsSubset(name) ? name.Substring(7) : name;
                
                return mBaseFont;
            }
        }

        /// <summary>
        /// Whether to exlude invalid glyphs from our lookup tables. When fonts are subsetted the glyphs
        /// in the tables may be rendered invalid because they are not used. By default we attempt to detect
        /// such glyphs and exclude them from any operations or font properties.
        /// </summary>
        [Category("Settings"), Description("Whether to exlude invalid glyphs from our lookup tables. When fonts are subsetted the glyphs in the tables may be rendered invalid because they are not used. By default we attempt to detect such glyphs and exclude them from any operations or font properties. ")]
        public bool CheckGlyphs
        {
            get
            {
                // This is a pass-through to the shared metrics object, so the setting applies to
                // every table that mMetrics serves.
                return mMetrics.ChecksGlyphs;
            }
            
            set
            {
                mMetrics.ChecksGlyphs = value;
            }
        }

        /// <summary>
        /// Holds every width and encoding table for this font; it is filled at most once through
        /// the AreLoaded guard in LoadMetrics.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal FontObjMetricsForWRune mMetrics = new FontObjMetricsForWRune();

        internal void LoadMetrics()
        {
            // The guard makes repeated property reads cheap; the first access pays the native
            // load.
            if (mMetrics.AreLoaded)
            {
                return;
            }

            mMetrics.LoadMetrics(FontObjMetricsC.LoadFlags.LoadDefaultWidth | FontObjMetricsC.LoadFlags.LoadNativeWidths,
                mObjects.Doc.mDoc, mObjects.mSoup, mIndirectObject);

            // The soup and this wrapper must stay reachable while native pointers taken from them
            // are in use inside LoadMetrics.
            GC.KeepAlive(mObjects);
            GC.KeepAlive(this);
        }

        internal void LoadKernings()
        {
            // Kerning uses its own loaded flag, so it can be loaded separately from the width
            // tables.
            if (mMetrics.KerningsAreLoaded)
            {
                return;
            }

            mMetrics.LoadKernings(FontObjMetricsC.LoadFlags.LoadDefaultWidth | FontObjMetricsC.LoadFlags.LoadNativeWidths,
                mObjects.Doc.mDoc, mObjects.mSoup, mIndirectObject);

            GC.KeepAlive(mObjects);
            GC.KeepAlive(this);
        }

        /// <summary>
        /// The unicode to glyph mapping table for all the characters in the font.
        /// </summary>
        [Category("Settings"), Description("The unicode to glyph mapping table for all the characters in the font.")]
        public IDictionary<char, char> CharToEncoding
        {
            get
            {
                LoadMetrics();
                // Returns the live cached dictionary, not a copy, so changes made by callers alter
                // the font's cached table.
                return mMetrics.mCharToEncoding;
            }
        }

        /// <summary>
        /// The glyph to unicode mapping table for all the characters in the font.
        /// </summary>
        [Category("Settings"), Description("The glyph to unicode mapping table for all the characters in the font.")]
        public IDictionary<char, char> EncodingToChar
        {
            get
            {
                LoadMetrics();
                return mMetrics.mEncodingToChar;
            }
        }

        /// <summary>
        /// The glyph to unicode string mapping table for all the characters in the font that contain one. This should be viewed as a supplement and an override for the GlyphToUnicode and UnicodeToGlyph mappings.
        /// </summary>
        [Category("Settings"), Description("The glyph to unicode string mapping table for all the characters in the font that contain one. This should be viewed as a supplement and an override for the GlyphToUnicode and UnicodeToGlyph mappings.")]
        public IDictionary<char, string> EncodingToString
        {
            get
            {
                LoadMetrics();
                return mMetrics.mEncodingToString;
            }
        }

        /// <summary>
        /// The character widths in thousandths of a unit for all the characters in the font.
        /// </summary>
        [Category("Settings"), Description("The character widths in thousandths of a unit for all the characters in the font.")]
        public IDictionary<char, int> Widths
        {
            get
            {
                LoadMetrics();
                // Loads the metrics before reading CharWidths.
                return mMetrics.CharWidths;
            }
        }

        /// <summary>
        /// The character widths in thousandths of a unit for characters in the font. These values are indexed by native character code. If there is no entry for a particular character you should use the DefaultWidth.
        /// </summary>
        [Category("Settings"), Description("The character widths in thousandths of a unit for characters in the font. These values are indexed by native character code. If there is no entry for a particular character you should use the DefaultWidth.")]
        public IDictionary<int, int> NativeWidths
        {
            get
            {
                LoadMetrics();
                // The keys are native character codes, not Unicode values; codes with no entry
                // should fall back to DefaultWidth.
                return mMetrics.mNativeWidths;
            }
        }

        /// <summary>
        /// The default character width in thousandths of a unit for any character which does not have a defined width.
        /// </summary>
        [Category("Settings"), Description("The default character width in thousandths of a unit for any character which does not have a defined width.")]
        public int DefaultWidth
        {
            get
            {
                LoadMetrics();
                return mMetrics.mDefaultWidth;
            }
        }


        /// <summary>
        /// Created on the first GetVerticalMetric call and reused after that.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private VerticalMetrics mVerticalMetrics;

        /// <summary>
        /// A per-code pair of vectors: the glyph position and the displacement applied after it.
        /// </summary>
        public struct VerticalMetric
        {
            public System.Windows.Vector Position;
            public System.Windows.Vector Displacement;
        }

        /// <summary>
        /// Get the vertical metrics for a character indexed by native character code. Vertical metrics are only used when the IsVertical property is true.
        /// </summary>
        [Category("Settings"), Description("Get the vertical metrics for a character indexed by native character code. Vertical metrics are only used when the IsVertical property is true.")]
        public VerticalMetric GetVerticalMetric(int code)
        {
            // Creates the helper lazily, passing this font so it can read its own data.
            if (mVerticalMetrics == null)
            {
                mVerticalMetrics = new VerticalMetrics(this);
            }
            return mVerticalMetrics.GetMetric(code);
        }

        /// <summary>
        /// The bounding box for the glyphs in this font.
        /// </summary>
        [Category("Settings"), Description("The bounding box for the glyphs in this font.")]
        public XRect FontBBox
        {
            get
            {
                // The rectangle is parsed again from the info string on every read; nothing is
                // cached.
                return new XRect(Doc.GetInfo(ID, am.bkh(-420757625)));
            }
        }

        /// <summary>
        /// The line spacing for the glyphs in this font.
        /// </summary>
        [Category("Settings"), Description("The line spacing for the glyphs in this font.")]
        public int FontLineSpacing
        {
            get
            {
                int i = 0;
                // int.TryParse sets i to 0 on failure, so a missing or non-numeric entry reads as
                // 0; the other integer metrics below follow the same rule.
                int.TryParse(Doc.GetInfo(ID, am.bkh(-420757514)), out i);
                return i;
            }
        }

        /// <summary>
        /// The line gap for the glyphs in this font.
        /// </summary>
        [Category("Settings"), Description("The line gap for the glyphs in this font.")]
        public int FontLineGap
        {
            get
            {
                int i = 0;
                int.TryParse(Doc.GetInfo(ID, am.bkh(-420757532)), out i);
                return i;
            }
        }

        /// <summary>
        /// The ascent for the glyphs in this font.
        /// </summary>
        [Category("Settings"), Description("The ascent for the glyphs in this font.")]
        public int FontAscent
        {
            get
            {
                int i = 0;
                int.TryParse(Doc.GetInfo(ID, am.bkh(-420757546)), out i);
                return i;
            }
        }

        /// <summary>
        /// The descent for the glyphs in this font.
        /// </summary>
        [Category("Settings"), Description("The descent for the glyphs in this font.")]
        public int FontDescent
        {
            get
            {
                int i = 0;
                int.TryParse(Doc.GetInfo(ID, am.bkh(-420757565)), out i);
                return i;
            }
        }

        /// <summary>
        /// The ascender for the glyphs in this font.
        /// </summary>
        [Category("Settings"), Description("The ascender for the glyphs in this font.")]
        public int FontAscender
        {
            get
            {
                int i = 0;
                int.TryParse(Doc.GetInfo(ID, am.bkh(-420757699)), out i);
                return i;
            }
        }

        /// <summary>
        /// The descender for the glyphs in this font.
        /// </summary>
        [Category("Settings"), Description("The descender for the glyphs in this font.")]
        public int FontDescender
        {
            get
            {
                int i = 0;
                int.TryParse(Doc.GetInfo(ID, am.bkh(-420757716)), out i);
                return i;
            }
        }

        /// <summary>
        /// Whether the font is a complex composite font.
        /// </summary>
        [Category("Settings"), Description("Whether the font is a complex composite font.")]
        public bool IsComposite
        {
            get
            {
                // Computed natively on every call, with KeepAlive holding the wrapper until the
                // call returns.
                return XUtils.KeepAlive(this, ObjectUtils.FontObjIsComposite(mIndirectObject));
            }
        }

        /// <summary>
        /// Whether the font is a descendent of a complex composite font.
        /// </summary>
        [Category("Settings"), Description("Whether the font is a descendent of a complex composite font.")]
        public bool IsDescendent
        {
            get
            {
                // Resolves the subtype entry through any indirect reference, then compares its
                // name against two accepted subtype names.
                string subtype = Atom.GetName(Resolve(Atom.GetItem(Atom, am.bkh(-420772616))));
                return subtype == am.bkh(-420757732) || subtype == am.bkh(-420757757);
            }
        }

        internal int Descendent
        {
            get
            {
                // Returns the ID of the object that holds descriptor-level data, as reported
                // natively.
                return XUtils.KeepAlive(this, ObjectUtils.GetFontObjDescendent(mIndirectObject));
            }
            set
            {
                // Clears one entry before writing the new descendent ID into another, so the two
                // entries are not both set at once.
                SetInfo(am.bkh(-420757642), String.Empty);
                SetInfoInt(am.bkh(-420757667), value);
            }
        }

        internal int FontDescriptor
        {
            get
            {
                // The descriptor ID is read from the descendent object, not from this font.
                return Doc.GetInfoInt(Descendent, am.bkh(-420761410));
            }
            set
            {
                Doc.SetInfo(Descendent, am.bkh(-420761410), value.ToString());
            }
        }

        /// <summary>
        /// Whether the font is a complex composite glyph encoded identity font.
        /// </summary>
        [Category("Settings"), Description("Whether the font is a complex composite glyph encoded identity font.")]
        public bool IsIdentity
        {
            get
            {
                string encoding = GetInfo(am.bkh(-420761436));
                // True when the encoding name matches either of two accepted values.
                return encoding == am.bkh(-420772688) || encoding == am.bkh(-420772703);
            }
        }
        
        /// <summary>
        /// Font Descriptor Flags Enumeration
        /// </summary>
        [Category("Settings"), Description(">Font Descriptor Flags Enumeration.")]
        [Flags]
        public enum FontFlags
        {
            /// <summary>
            /// The values are the PDF font descriptor Flags bit masks; 0x10 (bit 5) has no member.
            /// </summary>
            FixedPitch = 0x1,
            Serif = 0x2,
            Symbolic = 0x4,
            Script = 0x8,
            Nonsymbolic = 0x20,
            Italic = 0x40,
            AllCap = 0x10000,
            SmallCap = 0x20000,
            ForceBold = 0x40000
        }

        /// <summary>
        /// The Font Descriptor Flags entry.
        /// </summary>
        [Category("Settings"), Description("The Font Descriptor Flags entry.")]
        public FontFlags Flags
        {
            get
            {
                // Reads the flags from the descendent object's descriptor entry.
                return (FontFlags)Doc.GetInfoInt(Descendent, am.bkh(-420761458));
            }
            set
            {
                // Writes the flags back as a decimal integer on the same descendent entry.
                Doc.SetInfo(Descendent, am.bkh(-420761458), ((int)value).ToString());
            }

        }

        /// <summary>
        /// Whether the font is for vertical writing.
        /// </summary>
        [Category("Settings"), Description("Whether the font is for vertical writing.")]
        public bool IsVertical
        {
            get
            {
                return XUtils.KeepAlive(this, ObjectUtils.FontObjIsVertical(mIndirectObject));
            }
        }

        #endregion
        
        #region Embedding Management

		[Category("Operation"), Description(">Search for and automatically embed a font file into this font object.")]
        public bool EmbedFont()
        {
            int embeddedFont;
            int descendent;
            int embeddedDescendent;

            // Uses the name without any subset prefix.
            string baseFont = BaseFont;

            string embedName = baseFont;
			
            // Strips at most one trailing suffix; the array is checked in order and the first
            // match wins.
            foreach (string s in new string[] { 
				am.bkh(-420761361), 
				am.bkh(-420761381), 
				am.bkh(-420761387), 
				am.bkh(-420761541), 
				am.bkh(-420761548), 
				am.bkh(-420761561) })
            {
                if (embedName.EndsWith(s, System.StringComparison.Ordinal))
                {
                    embedName = embedName.Substring(0, embedName.Length - s.Length);
                    break;
                }
            }

            // Composite fonts are embedded with Unicode support and simple fonts with Latin.
            embeddedFont = Doc.EmbedFont(embedName, IsComposite ? LanguageType.Unicode : LanguageType.Latin);
            if (embeddedFont == 0)
            {
                // When the direct embed fails, a base-14 substitute is looked up from the expanded
                // name.
                embedName = FontUtils.FindBase14SubstituteFont(FontUtils.ExpandAbbreviatedNames(baseFont));
                if (!String.IsNullOrEmpty(embedName))
                {
                    bool simpleFont = Doc.GetInfo(ID, am.bkh(-420761590)) == am.bkh(-420761476);
                    bool hasPermissions = Doc.GetInfo(ID, am.bkh(-420761498)) != String.Empty;
                    // The substitute is used only for fonts whose entry matches the accepted
                    // value, or whose checked entry is non-empty.
                    if (simpleFont || hasPermissions)
                    {
                        embeddedFont = embedName == null ? 0 : Doc.EmbedFont(embedName, LanguageType.Latin);
                        if (embeddedFont != 0)
                        {
                            Doc.SetInfo(ID, am.bkh(-420761520), Doc.GetInfo(embeddedFont, am.bkh(-420761531)));
                            Doc.SetInfo(ID, am.bkh(-420761169), Doc.GetInfo(embeddedFont, am.bkh(-420761197)));
                            // The three extra entries are copied only when the checked entry was
                            // empty, so an existing value is not overwritten.
                            if (!hasPermissions)
                            {
                                Doc.SetInfo(ID, am.bkh(-420761212), Doc.GetInfo(embeddedFont, am.bkh(-420761212)));
                                Doc.SetInfo(ID, am.bkh(-420761099), Doc.GetInfo(embeddedFont, am.bkh(-420761099)));
                                Doc.SetInfo(ID, am.bkh(-420761498), Doc.GetInfo(embeddedFont, am.bkh(-420761498)));
                            }
                        }
                    }
                }
            }
            if (embeddedFont == 0)
            {
                return false;
            }
            
            // Cached content analysis is cleared because the document's fonts have changed.
            Doc.ObjectSoup.Catalog.ClearContentAnalysis();

            FontObject f = (FontObject)Doc.ObjectSoup[embeddedFont];
            // Doc.EmbedFont can return this same object, in which case nothing more needs copying.
            if (f.ID == this.ID)
            {
                return true;
            }

            string descendentName = Doc.GetInfo(Descendent, am.bkh(-420761115));
            {
                string embeddedName = Doc.GetInfo(f.Descendent, am.bkh(-420761115));
                // Differing descendent names make the method return false; the newly embedded font
                // object remains in the document.
                if (descendentName != embeddedName)
                {
                    return false;
                }
                descendent = Doc.GetInfoInt(Descendent, am.bkh(-420761410));
                embeddedDescendent = Doc.GetInfoInt(f.Descendent, am.bkh(-420761410));
                // When both fonts have descriptors, three entries from the new descriptor are
                // copied into this font's descriptor and its two name entries are set to baseFont.
                if (descendent != 0 && embeddedDescendent != 0)
                {
                    Doc.SetInfo(descendent, am.bkh(-420761138), Doc.GetInfo(embeddedDescendent, am.bkh(-420761138)));
                    Doc.SetInfo(descendent, am.bkh(-420761282), Doc.GetInfo(embeddedDescendent, am.bkh(-420761282)));
                    Doc.SetInfo(descendent, am.bkh(-420761297), Doc.GetInfo(embeddedDescendent, am.bkh(-420761297)));
                    Doc.SetInfo(descendent, am.bkh(-420761316), baseFont);
                    Doc.SetInfo(descendent, am.bkh(-420761520), baseFont);
                    return true;
                }

                // When this font has no descriptor, it adopts the new font's descriptor by
                // reference.
                if (descendent == 0 && embeddedDescendent != 0)
                {
                    Doc.SetInfo(Descendent, am.bkh(-420761410), embeddedDescendent);
                    return true;
                }

                return false;
            }
        }

		[Category("Settings"), Description("The embedded font file.")]
        public StreamObject EmbeddedFont
        {
            get
            {
                Doc d = Doc;
                // A zero ID means nothing is embedded; the `as` cast also yields null when the
                // object is not a stream.
                int id = ObjectUtils.GetFontObjEmbeddedFont(d.mDoc, mIndirectObject);
                GC.KeepAlive(this);
                GC.KeepAlive(d);
                return id == 0 ? null : Doc.ObjectSoup[id] as StreamObject;
            }
        }

		[Category("Operation"), Description("Unembed the font if this is a simple operation." +
			" Latin based fonts can often be unembedded as a simple and fast operation.")]
        public int UnembedFont()
        {
            // Returns the length of the stream that was detached, or 0 when nothing was done.
            return IsComposite ? UnembedSimpleCompositeFont() : UnembedSimpleFont();
        }

        internal int UnembedSimpleFont()
        {
            int bytes = 0;
            // Symbolic fonts are never unembedded by this path.
            if ((Flags & FontFlags.Symbolic) == (FontFlags)0)
            {
                string encoding = Doc.GetInfo(ID, am.bkh(-420761343));
                // An empty first encoding entry falls back to a second entry.
                if (encoding == String.Empty)
                {
                    encoding = Doc.GetInfo(ID, am.bkh(-420761590));
                }

                if (encoding == am.bkh(-420761476) || encoding == am.bkh(-420761244) || encoding == am.bkh(-420761265))
                {
                    string name = BaseFont;
                    // Names ending in two of the suffixes that EmbedFont strips are left embedded.
                    bool proceed = !name.EndsWith(am.bkh(-420761361), System.StringComparison.Ordinal);
                    if (proceed)
                    {
                        proceed = !name.EndsWith(am.bkh(-420761387), System.StringComparison.Ordinal);
                    }
                    if (proceed)
                    {
                        bytes = UnembedSimpleFontNoChecks();
                    }
                }
            }
            return bytes;
        }

        internal int UnembedSimpleFontNoChecks()
        {
            int bytes = 0;
            // This reads the descriptor ID from this object's own entry, not from Descendent.
            int descendent = Doc.GetInfoInt(ID, am.bkh(-420761410));
            if (descendent != 0)
            {
                string baseFont = BaseFont;
                StreamObject font = EmbeddedFont;
                // Proceeds when a flag entry equals the marker or when an embedded stream exists.
                if (Doc.GetInfo(ID, am.bkh(-420760905)) == am.bkh(-420757951) || font != null)
                {
                    if (font != null)
                    {
                        bytes = font.Length;
                    }
                    // The descriptor is duplicated from its text, so the original descriptor
                    // object is left unmodified.
                    descendent = Doc.AddObject(Doc.GetInfo(descendent, am.bkh(-420760927)));
                    Doc.SetInfo(ID, am.bkh(-420761410), descendent);
                    Doc.SetInfo(ID, am.bkh(-420761520), baseFont);
                    Doc.SetInfo(descendent, am.bkh(-420761316), baseFont);
                    // These three entries are cleared on the copy only, after this font has been
                    // pointed at the copy.
                    Doc.SetInfo(descendent, am.bkh(-420760931), String.Empty);
                    Doc.SetInfo(descendent, am.bkh(-420760959), String.Empty);
                    Doc.SetInfo(descendent, am.bkh(-420760854), String.Empty);
                   }
            }
            return bytes;
        }

        internal int UnembedSimpleCompositeFont()
        {
            int descendent = Descendent;
            // Identity-encoded composites are skipped, so such a font returns 0.
            if (descendent != 0 && !IsIdentity)
            {
                FontObject f = Doc.ObjectSoup[descendent] as FontObject;
                if (f != null)
                {
                    if (Doc.GetInfoInt(descendent, am.bkh(-420761410)) != 0)
                    {
                        // The parent's name entry is set from BaseFont before the descendant is
                        // unembedded.
                        Doc.SetInfo(ID, am.bkh(-420761520), BaseFont);
                        return f.UnembedSimpleFontNoChecks();
                    }
                }
            }
            return 0;
        }
        #endregion

        #region Static methods


        public static IDictionary<char, char> GetEncoding(LanguageType type, bool vertical)
        {
            if (type == LanguageType.Unicode)
            {
                // Unicode has no single-byte table, so it is rejected with an exception.
                throw PDFException.Create(am.bkh(-420760865));
            }
            IDictionary<char, char> encodingToChar = ObjectUtils.GetEncoding(type.ToString(), vertical, false);
            // Copies the table into a SortedList, so the caller gets an independent map ordered by
            // key; a missing table gives null.
            return encodingToChar == null ? null : new SortedList<char, char>(encodingToChar);
        }

        #endregion
    }
}
