namespace WebAlvetor.ABCpdf14.Internal
{
	/// <summary>
	/// The size, spacing and emphasis text is measured with.
	/// </summary>
	internal struct MeasureTextParams
	{
		/// <summary>
		/// The values of a text style.
		/// </summary>
		public MeasureTextParams(NTextStyle style, XTextStyle owner)
		{
			FontSize = style.FontSize;
			CharSpacing = style.CharSpacing;
			WordSpacing = style.WordSpacing;
			Italic = style.Italic;
			Bold = style.Bold;
			Outline = style.Outline;
			System.GC.KeepAlive(owner);
		}

		/// <summary>
		/// The values given; -1 for a size or spacing means the document's value.
		/// </summary>
		public MeasureTextParams(double fontSize, double charSpacing, double wordSpacing, bool italic, bool bold, double outline)
		{
			FontSize = fontSize;
			CharSpacing = charSpacing;
			WordSpacing = wordSpacing;
			Italic = italic;
			Bold = bold;
			Outline = outline;
		}

		/// <summary>The font size in points.</summary>
		public double FontSize { get; set; }

		/// <summary>The character spacing in points.</summary>
		public double CharSpacing { get; set; }

		/// <summary>The word spacing in points.</summary>
		public double WordSpacing { get; set; }

		/// <summary>Whether italic is emulated.</summary>
		public bool Italic { get; set; }

		/// <summary>Whether bold is emulated.</summary>
		public bool Bold { get; set; }

		/// <summary>The outline width.</summary>
		public double Outline { get; set; }
	}
}
