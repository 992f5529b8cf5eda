using System.Globalization;

namespace WebAlvetor.ABCpdf14.Exporters
{
	/// <summary>
	/// A bitmap palette held as red, green, blue and alpha bytes, four an entry.
	/// </summary>
	internal sealed class PaletteRGBA
	{
		private readonly byte[] mEntries;

		internal PaletteRGBA(byte[] entries)
		{
			mEntries = entries ?? new byte[0];
		}

		/// <summary>One XColor an entry, in RGB with the entry's alpha.</summary>
		public XColor[] MakeXColors()
		{
			XColor[] colors = new XColor[mEntries.Length / 4];
			for (int i = 0; i < colors.Length; i++)
			{
				int p = i * 4;
				XColor c = new XColor();
				c.String = string.Format(CultureInfo.InvariantCulture, "{0} {1} {2}", mEntries[p], mEntries[p + 1], mEntries[p + 2]);
				c.Alpha = mEntries[p + 3];
				colors[i] = c;
			}
			return colors;
		}
	}
}
