using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.InteropServices;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf14
{
	/// <summary>
	/// The style in which text is added: size, spacing and where the text sits in its rectangle.
	/// </summary>
	[ComVisible(true)]
	[ClassInterface(ClassInterfaceType.None)]
	[ProgId("ABCpdf14.XTextStyle")]
	[Category("Component")]
	[Description("XTextStyle Class.")]
	public sealed class XTextStyle
	{
		/// <summary>
		/// The direction in which text runs.
		/// </summary>
		public enum DirectionType
		{
			/// <summary>The direction the text itself implies.</summary>
			Default = 0,
			/// <summary>Left to right.</summary>
			LeftRight = 1,
			/// <summary>Right to left.</summary>
			RightLeft = 2,
			/// <summary>Left to right (the same as LeftRight).</summary>
			LeftToRight = LeftRight,
		}

		/// <summary>
		/// How pairs of characters are kerned.
		/// </summary>
		public enum KerningType
		{
			/// <summary>The font's own kerning.</summary>
			Default = 0,
		}

		/// <summary>
		/// How characters are shaped into glyphs.
		/// </summary>
		public enum TextShaping
		{
			/// <summary>The shaping the script needs.</summary>
			Default = 0,
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal NTextStyle mStyle = new NTextStyle();

		/// <summary>
		/// The font size in points.
		/// </summary>
		[Category("Settings"), Description("The font size in points.")]
		public double Size
		{
			get { return mStyle.FontSize; }
			set { mStyle.FontSize = value; }
		}

		/// <summary>
		/// Extra space added after each character, in points.
		/// </summary>
		[Category("Settings"), Description("The character spacing in points.")]
		public double CharSpacing
		{
			get { return mStyle.CharSpacing; }
			set { mStyle.CharSpacing = value; }
		}

		/// <summary>
		/// Extra space added after each word space, in points.
		/// </summary>
		[Category("Settings"), Description("The word spacing in points.")]
		public double WordSpacing
		{
			get { return mStyle.WordSpacing; }
			set { mStyle.WordSpacing = value; }
		}

		/// <summary>
		/// Extra space added between lines, in points.
		/// </summary>
		[Category("Settings"), Description("The line spacing in points.")]
		public double LineSpacing
		{
			get { return mStyle.LineSpacing; }
			set { mStyle.LineSpacing = value; }
		}

		/// <summary>
		/// Where each line sits across the rectangle: 0 left, 0.5 centred, 1 right.
		/// </summary>
		[Category("Settings"), Description("The horizontal position of text in the rect.")]
		public double HPos
		{
			get { return mStyle.HPos; }
			set { mStyle.HPos = value; }
		}

		/// <summary>
		/// Where the text block sits up the rectangle: 0 top, 0.5 middle, 1 bottom.
		/// </summary>
		[Category("Settings"), Description("The vertical position of text in the rect.")]
		public double VPos
		{
			get { return mStyle.VPos; }
			set { mStyle.VPos = value; }
		}

		/// <summary>
		/// Whether bold is emulated.
		/// </summary>
		[Category("Settings"), Description("Whether to emulate a bold font.")]
		public bool Bold
		{
			get { return mStyle.Bold; }
			set { mStyle.Bold = value; }
		}

		/// <summary>
		/// Whether italic is emulated.
		/// </summary>
		[Category("Settings"), Description("Whether to emulate an italic font.")]
		public bool Italic
		{
			get { return mStyle.Italic; }
			set { mStyle.Italic = value; }
		}

		/// <summary>
		/// The outline width; zero fills the glyphs.
		/// </summary>
		[Category("Settings"), Description("The outline width.")]
		public double Outline
		{
			get { return mStyle.Outline; }
			set { mStyle.Outline = value; }
		}

		/// <summary>
		/// Whether runs of spaces are kept rather than wrapped.
		/// </summary>
		[Category("Settings"), Description("Whether to preserve white space.")]
		public bool PreserveSpace
		{
			get { return mStyle.PreserveSpace; }
			set { mStyle.PreserveSpace = value; }
		}

		/// <summary>
		/// How pairs of characters are kerned.
		/// </summary>
		[Category("Settings"), Description("The kerning.")]
		public KerningType Kerning
		{
			get { return (KerningType)mStyle.Kerning; }
			set { mStyle.Kerning = (int)value; }
		}

		/// <summary>
		/// Which characters of the font text may use.
		/// </summary>
		[Category("Settings"), Description("The character usage.")]
		public CharUsageType CharUsage
		{
			get { return (CharUsageType)mStyle.CharUsage; }
			set { mStyle.CharUsage = (int)value; }
		}

		/// <summary>
		/// The direction in which text runs.
		/// </summary>
		[Category("Settings"), Description("The text direction.")]
		public DirectionType Direction
		{
			get { return (DirectionType)mStyle.Direction; }
			set { mStyle.Direction = (int)value; }
		}

		/// <summary>
		/// How characters are shaped into glyphs.
		/// </summary>
		[Category("Settings"), Description("The text shaping.")]
		public TextShaping Shaping
		{
			get { return (TextShaping)mStyle.Shaping; }
			set { mStyle.Shaping = (int)value; }
		}
	}
}
