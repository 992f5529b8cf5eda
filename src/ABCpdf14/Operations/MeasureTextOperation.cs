using WebAlvetor.ABCpdf14.Atoms;
using System;
using WebAlvetor.ABCpdf14.Objects;
using WebAlvetor.ABCpdf14.Internal;
using System.Collections.Generic;
using System.Diagnostics;

namespace WebAlvetor.ABCpdf14.Operations;

/// <summary>
/// An Operation to measure text.
/// </summary>
/// <remarks>
/// <para>
/// MeasureTextOperation measures text using the given font, font size, character spacing, 
/// and word spacing. This class lets you set all of these parameters for the operation.
/// </para>
/// <para>
/// When setting a TextStyle <b>changing that style's properties will have no effect on the 
/// MeasureTextOperation properties</b>. The font, font size, etc. is kept de-coupled from the styles.
/// You may specify the Italic, Bold, and Outline properties directly or indirectly by setting the 
/// TextStyle.
/// </para>
/// </remarks>
public sealed class MeasureTextOperation
{
   [DebuggerBrowsable(DebuggerBrowsableState.Never)]
   private MeasureTextParams _par;
   [DebuggerBrowsable(DebuggerBrowsableState.Never)]
   private bool _preserveSpace;
   [DebuggerBrowsable(DebuggerBrowsableState.Never)]
   private XTextStyle.KerningType _kerning;
   [DebuggerBrowsable(DebuggerBrowsableState.Never)]
   private CharUsageType _charUsage;
   [DebuggerBrowsable(DebuggerBrowsableState.Never)]
   private XTextStyle.DirectionType _direction;
   [DebuggerBrowsable(DebuggerBrowsableState.Never)]
   private XTextStyle.TextShaping _shaping;
   [DebuggerBrowsable(DebuggerBrowsableState.Never)]
   private FontObject _font;
   [DebuggerBrowsable(DebuggerBrowsableState.Never)]
   private int _lines;
   [DebuggerBrowsable(DebuggerBrowsableState.Never)]
   private IList<double> _lengths;

   /// <summary>
   /// Creates a new MeasureTextOperation. 
   /// </summary>
   public MeasureTextOperation()
   {
      // Only kerning is set explicitly; the other settings keep their default enum values, the
      // font stays null and the size, spacing and style parameters keep their default values.
      this._kerning = XTextStyle.KerningType.Default;
   }

   /// <summary>
   /// Creates a new MeasureTextOperation drawing using the given style. Any changes
   /// made to the style will not be copied across to the operation.
   /// </summary>
   /// <param name="style">The style to be used for the operation.
   /// </param>
   public MeasureTextOperation(XTextStyle style)
   {
      // Unlike the settings overload, this constructor rejects a null style.
      if (style == null) throw new ArgumentNullException(Am.Method(5557025));
      _par = new MeasureTextParams(
         style.mStyle,
         style
         );
      // Values are copied out of the style once, so later changes to the style are not seen by
      // this operation.
      _preserveSpace = style.PreserveSpace;
      _kerning = style.Kerning;
      _charUsage = style.CharUsage;
      _direction = style.Direction;
      _shaping = style.Shaping;
   }

   /// <summary>
   /// Creates a new MeasureTextOperation drawing using the specified settings.
   /// </summary>
   /// <param name="style">The style to be used for the operation. May be null.</param>
   /// <param name="fontSize">The font size. Pass -1 to use the Doc's value.</param>
   /// <param name="charSpacing">The character spacing. Pass -1 to use the Doc's value.</param>
   /// <param name="wordSpacing">The word spacing. Pass -1 to use the Doc's value.</param>
   /// <param name="italic">True to emulate an italic font.</param>
   /// <param name="bold">True to emulate a bold font.</param>
   /// <param name="outline">The outline width in this font. Pass -1 to use the Doc's value.</param>
   public MeasureTextOperation(XTextStyle style, double fontSize, double charSpacing, double wordSpacing, bool italic, bool bold, double outline)
   {
      this._par = new MeasureTextParams(fontSize, charSpacing, wordSpacing, italic, bold, outline);
      // A null style is allowed here and gives the default value for every style-derived setting,
      // with space preservation off.
      if (style == null)
      {
         this._preserveSpace = false;
         this._kerning = XTextStyle.KerningType.Default;
         this._charUsage = CharUsageType.Default;
         this._direction = XTextStyle.DirectionType.Default;
         this._shaping = XTextStyle.TextShaping.Default;
      }
      else
      {
         this._preserveSpace = style.PreserveSpace;
         this._kerning = style.Kerning;
         this._charUsage = style.CharUsage;
         this._direction = style.Direction;
         this._shaping = style.Shaping; 
      }
   }

   /// <summary>
   /// Gets or sets the font size in points. Pass -1 to use the Doc's value.
   /// </summary>
   public double FontSize
   {
      get
      {
         return this._par.FontSize;
      }
      set
      {
         this._par.FontSize = value;
      }
   }

   /// <summary>
   /// Gets or sets the character spacing in points. Pass -1 to use the Doc's value.
   /// </summary>
   public double CharSpacing
   {
      get
      {
         return this._par.CharSpacing; 
      }
      set
      {
         this._par.CharSpacing = value; 
      }
   }

   /// <summary>
   /// Gets or sets the word spacing in points. Pass -1 to use the Doc's value.
   /// </summary>
   public double WordSpacing
   {
      get
      {
         return this._par.WordSpacing; 
      }
      set
      {
         this._par.WordSpacing = value; 
      }
   }

   /// <summary>
   /// Gets or sets a value indicating whether the text will have an italic slant.
   /// </summary>
   public bool Italic
   {
      get
      {
         return this._par.Italic; 
      }
      set
      {
         this._par.Italic = value; 
      }
   }

   /// <summary>
   /// Gets or sets a value indicating whether the text will be bold.
   /// </summary>
   public bool Bold
   {
      get
      {
         return this._par.Bold; 
      }
      set
      {
         this._par.Bold = value; 
      }
   }

   /// <summary>
   /// Gets or sets the outline width in points of drawn text.
   /// </summary>
   public double Outline
   {
      get
      {
         return this._par.Outline; 
      }
      set
      {
         this._par.Outline = value; 
      }
   }   

   /// <summary>
   /// Gets or sets a value indicating whether to treat spaces as normal characters
   /// while writing the stream instead of as spaces.
   /// </summary>
   /// <remarks>The default is false.</remarks>
   public bool PreserveSpace
   {
      get
      {
         return this._preserveSpace; 
      }
      set
      {
         this._preserveSpace = value; 
      }
   }

   /// <summary>
   /// Gets or sets the kerning mode to use. 
   /// </summary>
   public XTextStyle.KerningType Kerning
   {
      get
      {
         return this._kerning; 
      }
      set
      {
         this._kerning = value;
      }
   }

   /// <summary>
   /// Gets or sets the character usage mode to use.
   /// </summary>
   public CharUsageType CharUsage
   {
      get
      {
         return this._charUsage;
      }
      set
      {
         this._charUsage = value;
      }
   }

   /// <summary>
   /// Gets or sets the text direction to use.
   /// </summary>
   public XTextStyle.DirectionType Direction
   {
      get
      {
         return this._direction;
      }
      set
      {
         this._direction = value;
      }
   }

   /// <summary>
   /// Gets or sets the text shaping mode to use.
   /// </summary>
   public XTextStyle.TextShaping Shaping
   {
      get 
      { 
         return this._shaping;
      }
      set 
      {
         this._shaping = value;
      }
   }

   /// <summary>
   /// Gets or sets the font to be used in measuring text.
   /// </summary>
   public FontObject Font
   {
      get
      {
         return this._font;
      }
      set
      {
         this._font = value;
      }
   }

   /// <summary>
   /// Gets the number of lines measured.
   /// </summary>
   public int LineCount
   {
      get
      {
         return this._lines;
      }
      set
      {
         this._lines = value;
      }
   }

   /// <summary>
   /// Gets the line lengths.
   /// </summary>
   public IList<double> Lengths
   {
      get
      {
         return this._lengths;
      }
      set
      {
         this._lengths = value;
      }
   }

   /// <summary>
   /// Measure text.
   /// </summary>
   /// <param name="text">The text to be processed. This is assumed to be
   /// plain text for performance. If you want to use this function to 
   /// process HTML, call the overload of this function that takes an
   /// explicit boolean.
   /// </param>
   /// <returns>The length of the string in points.</returns>
   public double MeasureText(string text)
   {
      return MeasureText(text, false);
   }

   /// <summary>
   /// Measure text.
   /// </summary>
   /// <param name="text">The text to be processed.</param>
   /// <param name="html">True if the string is parsed as an HTML string and 
   /// rendering commands are encoded as HTML elements.
   /// </param>
   /// <returns>The length of the string in points.</returns>
   public double MeasureText(string text, bool html)
   {
      // LineCount is reset before the empty-text early return, so an empty or null string reports
      // zero lines and zero width rather than leaving the previous call's count in place.
      this._lines = 0;

      // Process.
      if (String.IsNullOrEmpty(text)) return 0.0;
      // The font is only checked after the empty-text case, so measuring an empty string succeeds
      // even when no font has been set.
      if (this._font == null) throw new ArgumentNullException(Am.Method(5527522));
      // HTML measurement needs the font to belong to a Doc; plain text measurement does not, so
      // this check applies only when html is true.
      if (html && this._font.Doc == null) throw new ArgumentException(Am.Method(5554609), Am.Method(5527522));
      // Settings are copied field by field into a fresh native parameter block on each call, so
      // changes made to this operation after a call never affect an earlier result.
      NDoc.MeasureTextParams par = new NDoc.MeasureTextParams();
      par.Html = html;
      par.FontSize = this._par.FontSize;
      par.CharSpacing = this._par.CharSpacing;
      par.WordSpacing = this._par.WordSpacing;
      par.Bold = this._par.Bold;
      par.Italic = this._par.Italic;
      par.Outline = this._par.Outline;
      par.PreserveSpace = this.PreserveSpace;
      // Enum values are passed as their integer values, so the numbering of these enums must stay
      // in step with what NDoc.MeasureText expects.
      par.Kerning = (int)this.Kerning;
      par.CharUsage = (int)this.CharUsage;
      par.Direction = (int)this.Direction;
      par.Shaping = (int)this.Shaping; 
      int lines;
      // The per-line lengths are written into the Lengths list when it is set; when Lengths is
      // null only the overall width and line count come back.
      double width = NDoc.MeasureText(
         this._font.mIndirectObject,
         text,
         ref par,
         Am.Method(7032044),
         out lines,
         this._lengths
         );
      // Keeps the font object reachable until the native call has finished using its indirect
      // object, so it cannot be collected partway through the measurement.
      GC.KeepAlive(this._font);
      this._lines = lines;
      return width;
   }

   /// <summary>
   /// Measure text in a style.
   /// </summary>
   /// <param name="doc">The doc document with active font.</param>
   /// <param name="text">The text to measure.</param>
   /// <param name="html">The html flag.</param>
   /// <param name="parms">The parameters to measure with.</param>
   /// <param name="style">The style to measure with.</param>
   /// <param name="defaultSize1000ths">XTextStyle FontSize.</param>
   /// <returns>The length.</returns>
   internal static double MeasureTextInternal(Doc doc, string text, bool html, in MeasureTextParams parms, XTextStyle style, int defaultSize1000ths)
   {
      // Empty text returns zero before the doc's current font is looked up, so no font needs to be
      // active for it.
      if (string.IsNullOrEmpty(text)) return 0.0;

      // Get active font.
      FontObject fontRef = doc.ObjectSoup[doc.Font] as FontObject;
      // The doc's current font must resolve to a FontObject; any other object type at that ID is
      // rejected.
      if (fontRef == null) throw new ArgumentException(Am.Method(5554783), Am.Method(5527522));
      if (html && fontRef.Doc == null) throw new ArgumentException(Am.Method(5554609), Am.Method(5527522));

      // Do measure.
      NDoc.MeasureTextParams par = new NDoc.MeasureTextParams();
      par.Html = html;
      par.FontSize = parms.FontSize;
      par.CharSpacing = parms.CharSpacing;
      par.WordSpacing = parms.WordSpacing;
      par.Bold = parms.Bold;
      par.Italic = parms.Italic;
      par.Outline = parms.Outline;
      // Size, spacing and emphasis come from parms, while spacing mode, kerning, character usage,
      // direction and shaping come from the style, so both must describe the same settings.
      par.PreserveSpace = style.PreserveSpace;
      par.Kerning = (int)style.Kerning;
      par.CharUsage = (int)style.CharUsage;
      par.Direction = (int)style.Direction;
      par.Shaping = (int)style.Shaping; 
      int line_count;
      // No line lengths are gathered and the line count is thrown away; only the widest line's
      // width is returned.
      double max_width = NDoc.MeasureText(
         fontRef.mIndirectObject,
         text,
         ref par,
         null,
         out line_count,
         null
         );
      // Keeps the font reachable until the native measurement has returned.
      GC.KeepAlive(fontRef);
      return max_width;
   }
}
