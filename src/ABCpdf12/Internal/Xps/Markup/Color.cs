/*
 * Represents a colour as a type tag, a channel array with alpha first, and an optional profile
 * key, and turns it into XPS colour attribute text or into a cache key. sRGB channels are held on
 * a 0 to 255 scale; the other types hold fractions. The luminosity and saturation helpers,
 * together with SetLum and SetSat, convert any type to RGB fractions through GetRgbChannels and
 * return new scRGB colours. A CMYK pipe delegate is used for CMYK colours when one is supplied.
 */
using System;
using System.Xml;
using System.Text;
using System.Globalization;
using WebAlvetor.FlashEngine;

namespace WebAlvetor.ABCpdf12.Internal.Xps.Markup
{
internal sealed class Color : Element
{
	public enum TColorType
	{
		sRGB,
		scRGB,
		CMYK,
		NChannel,
        NamedColor
	}

	private TColorType colorTypeValue;
	private string profileUriValue;
	/// <summary>
	/// Index 0 is alpha and the colour components follow, so an sRGB colour has four entries and a
	/// CMYK colour five.
	/// </summary>
	private double[] channelsValue;

	private Color(TColorType type, double[] channels, string profileUri)
	{
		colorTypeValue = type;
		channelsValue = channels;
		profileUriValue = profileUri;
	}

	public static Color New(Argb color)
	{
		// Argb components are stored unscaled, so this colour sits on the 0 to 255 scale that the
		// sRGB paths later divide by.
		return new Color(TColorType.sRGB, new double[] { color.A, color.R, color.G, color.B }, null);
	}

	public static Color New(double[] channels)
	{
		return new Color(TColorType.sRGB, channels, null);
	}

	public static Color New(double[] channels, string profileUri, TColorType type)
	{
        return new Color(type, channels, profileUri);
	}

	public override void Add(XpsDocumentResources resources, XmlWriter xw)
	{
		xw.WriteAttributeString(MarkupStrings.Color, GetAttribute(resources));
	}

	public string GetAttribute(XpsDocumentResources resources)
	{
		string profileUri = null;
		// Non-RGB types need a profile: the key must be set and must resolve through resources.
		// Otherwise InvalidOperationException is thrown before any text is built.
		if (ColorType != TColorType.sRGB & ColorType != TColorType.scRGB)
		{
			if (profileUriValue == null || (profileUri = resources[profileUriValue]) == null) throw new InvalidOperationException(MarkupStrings.MissingColorProfile);
		}

		string strColor = string.Empty;
		switch (ColorType)
		{
			case TColorType.sRGB:
				strColor = MarkupStrings.SColorStart + ChannelString;
				break;
			case TColorType.scRGB:
				strColor = MarkupStrings.ScColorStart + ChannelString;
				break;
			case TColorType.NChannel:
			case TColorType.CMYK:
            case TColorType.NamedColor:
				// Profile-based colours put the resolved resource name before the separator,
				// followed by the channel list.
				strColor = MarkupStrings.CColorStart + profileUri + MarkupStrings.ColorSeparator + ChannelString;
				break;
			default:
				throw new InvalidOperationException(MarkupStrings.UnrecognisedColor);
		}
		return strColor;
	}

	/// <summary>
	/// Builds the key from the type name and the channels joined by underscores, plus the profile
	/// key when one is set. For non-sRGB types a cloned format swaps the decimal separator to a
	/// full stop, leaving the shared StringHelper.FormatInfo untouched.
	/// </summary>
	public string GenerateKey()
	{
		StringBuilder key = new StringBuilder();
		key.Append(ColorType.ToString());

		NumberFormatInfo formatInfo = StringHelper.FormatInfo;
		if (ColorType != Color.TColorType.sRGB)
		{
			key.Append('_');
			formatInfo = (NumberFormatInfo)formatInfo.Clone();
			formatInfo.NumberDecimalSeparator = MarkupStrings.FullStop;
		}

		AddComponents(key, '_', formatInfo);

		if (ProfileUri != null)
		{
			key.Append('_');
			key.Append(ProfileUri);
		}
		return key.ToString();
	}

	private void AddComponents(StringBuilder sb, char divider, NumberFormatInfo formatInfo)
	{
		// sRGB components are written as bytes with ByteFormat and no divider. In a four-channel
		// colour an alpha of 255 or more is skipped, so for (255,16,32,48) only the three colour
		// bytes are written.
		if (ColorType == Color.TColorType.sRGB)
		{
			for (int i = 0; i < channelsValue.Length; i++)
			{
				if (i > 0 || channelsValue.Length != 4 || channelsValue[i] < 255) sb.Append(((Byte)channelsValue[i]).ToString(MarkupStrings.ByteFormat, formatInfo));
			}
		}
		else
		{
			// Dividers are placed by comparing against the starting length, so none comes before
			// the first written value, even when alpha was skipped.
			int start = sb.Length;
			for (int i = 0; i < channelsValue.Length; i++)
			{
				// Only a four-channel scRGB colour drops an alpha of 1 or more; every other
				// channel is always written. For example, scRGB {1,0.5,0,0} yields three values.
				if (i > 0 || ColorType != Color.TColorType.scRGB || channelsValue.Length != 4 || channelsValue[i] < 1)
				{
					if (sb.Length > start) sb.Append(divider);
					sb.Append(StringHelper.MakeString(channelsValue[i], formatInfo));
				}
			}
		}
	}

	public TColorType ColorType
	{
		get { return colorTypeValue; }
		set { colorTypeValue = value; }
	}

	public string ProfileUri
	{
		get { return profileUriValue; }
		set { profileUriValue = value; }
	}

	public double GetLuminosity(GetCmykToRgbPipeMethod getCmykToRgbPipeMethod)
	{
        return GetLuminosity(GetRgbChannels(getCmykToRgbPipeMethod));
	}

    /// <summary>
    /// Takes RGB fractions at indices 0 to 2. Three weighted sums are combined as the square root
    /// of their sum of squares over a fixed divisor.
    /// </summary>
    public static double GetLuminosity(double[] rgb)
    {
        double tri1 = 0.22668812500000002d * rgb[0] + // vector dot product
                 0.647148d * rgb[1] +
                 0.5109638750000001d * rgb[2];
        double tri2 = 0.6818444909999999d * rgb[0] +
                 -0.46941028000000007d * rgb[1] +
                 -0.08133421099999999d * rgb[2];
        double tri3 = -1.360000000005801e-06d * rgb[0] +
                 0.7027398d * rgb[1] +
                 -0.66663844d * rgb[2];
        return Math.Sqrt((tri1 * tri1 + tri2 * tri2 + tri3 * tri3) / 1.93616146d);
    }

	public double GetSaturation(GetCmykToRgbPipeMethod getCmykToRgbPipeMethod)
	{
        double[] channel = GetRgbChannels(getCmykToRgbPipeMethod);
        // Saturation is the spread between the largest and smallest RGB fraction, so any grey
        // gives 0.
        return Math.Max(channel[0], Math.Max(channel[1], channel[2])) -
             Math.Min(channel[0], Math.Min(channel[1], channel[2]));
	}

	public double Alpha
	{
        // The sRGB alpha is converted between its stored 0 to 255 value and a 0 to 1 fraction;
        // other types store the fraction directly. The setter writes into the Channels array
        // itself.
        get { return ColorType == TColorType.sRGB ? Channels[0] / 255 : Channels[0]; }
        set { Channels[0] = ColorType == TColorType.sRGB ? value * 255 : value; }
	}

	/// <summary>
	/// Pulls channels that are out of the 0 to 1 range back toward the luminosity. Note that when
	/// neither bound is crossed, the RGB channels are kept as they are.
	/// </summary>
	private Color AdjustColor(GetCmykToRgbPipeMethod getCmykToRgbPipeMethod)
	{
        double[] rgb = GetRgbChannels(getCmykToRgbPipeMethod);
        double lum = GetLuminosity(getCmykToRgbPipeMethod);
        double[] channels = new double[4];
        channels[0] = Alpha;
        int i;
        for (i = 1; i < channels.Length; i++) channels[i] = rgb[i - 1];
        double Math_min = Math.Min(rgb[0], Math.Min(rgb[1], rgb[2]));
        double Math_max = Math.Max(rgb[0], Math.Max(rgb[1], rgb[2]));
        // When the minimum is below 0, each channel is scaled toward lum so that the minimum lands
        // on 0. For example, with lum 0.5 and min -0.5 every distance from lum is halved, and -0.5
        // becomes 0.
        if (Math_min < 0)
        { // out-of-gamut
            for (i = 1; i < channels.Length; i++) channels[i] = lum + ((rgb[i - 1] - lum) * lum) / (lum - Math_min);
        }
        // When the maximum is above 1, channels are pulled so that the maximum lands on 1. Both
        // corrections read the original rgb, so if both bounds are crossed the second result
        // replaces the first.
        if (Math_max > 1)
        { // out-of-gamut
            for (i = 1; i < channels.Length; i++) channels[i] = lum + ((rgb[i - 1] - lum) * (1 - lum)) / (Math_max - lum);
        }
        return Color.New(channels, null, Color.TColorType.scRGB);
	}

	public Color SetLum(GetCmykToRgbPipeMethod getCmykToRgbPipeMethod, double lum)
	{
		// Every RGB channel is shifted by the same amount d, the target luminosity minus the
		// current one, and AdjustColor then pulls the shifted scRGB colour back into range.
		double d = lum - GetLuminosity(getCmykToRgbPipeMethod);
		double[] channels = new double[4];
		channels[0] = Alpha;
		double[] rgb = GetRgbChannels(getCmykToRgbPipeMethod);
		for (int i = 1; i < channels.Length; i++) channels[i] = rgb[i - 1] + d;
		return Color.New(channels, null, Color.TColorType.scRGB).AdjustColor(getCmykToRgbPipeMethod);
	}

	public Color SetSat(GetCmykToRgbPipeMethod getCmykToRgbPipeMethod, double sat)
	{
        double[] rgb = GetRgbChannels(getCmykToRgbPipeMethod);
        // Finds the indices of the largest and smallest channel. Ties fall to the later index, so
        // when all three values are equal, max and min are both 2.
        int max = rgb[0] > rgb[1] ? rgb[0] > rgb[2] ? 0 : 2 : rgb[1] > rgb[2] ? 1 : 2;
        int min = rgb[0] < rgb[1] ? rgb[0] < rgb[2] ? 0 : 2 : rgb[1] < rgb[2] ? 1 : 2;
        // The middle index is the bit left after clearing min and max from binary 111, shifted
        // down one place. For example, min 0 and max 2 leave value 2, which becomes index 1.
        int mid = ((byte)(0x7 & ~(1 << min) & ~(1 << max))) >> 1;
        double[] channels = new double[4];
        channels[0] = Alpha;
        // Channel slots are offset by one for alpha. The max channel takes sat, the min channel
        // takes 0, and mid keeps its relative position; a colour with no spread becomes black with
        // its alpha kept.
        if (rgb[max] > rgb[min])
        {
            channels[mid + 1] = ((rgb[mid] - rgb[min]) * sat) / (rgb[max] - rgb[min]);
            channels[max + 1] = sat;
            channels[min + 1] = 0.0;
        }
        else channels[3] = channels[2] = channels[1] = 0.0f;
        return Color.New(channels, null, Color.TColorType.scRGB);
    }

    /// <summary>
    /// Returns RGB fractions for every type. CMYK uses the supplied pipe when it produces at least
    /// three outputs, and otherwise uses products of complements. Other types read three components
    /// directly when there are exactly three after alpha, treat four or more as CMYK-like, and
    /// otherwise fall back to mid grey.
    /// </summary>
    public double[] GetRgbChannels(GetCmykToRgbPipeMethod getCmykToRgbPipeMethod)
	{
        double[] channels = new double[3];
        switch (ColorType)
        {
            case Color.TColorType.sRGB:
                channels[0] = Channels[1] / 255;
                channels[1] = Channels[2] / 255;
                channels[2] = Channels[3] / 255;
                break;
            case Color.TColorType.scRGB:
                channels[0] = Channels[1];
                channels[1] = Channels[2];
                channels[2] = Channels[3];
                break;
            case Color.TColorType.CMYK:
                // A null delegate yields a default pipe, which reports IsNull and goes straight to
                // the formula below.
                NColorPipe nColorPipe = getCmykToRgbPipeMethod != null ? getCmykToRgbPipeMethod() : default(NColorPipe);
                if (!nColorPipe.IsNull)
                {
                    double[] transformChannels = new double[] { Channels[1], Channels[2], Channels[3], Channels[4] };
                    // Fewer than three outputs discards the pipe, so the formula below overwrites
                    // the partial result.
                    if (nColorPipe.ConvertColor(transformChannels, channels) < 3) nColorPipe = default(NColorPipe);
                }
                if (nColorPipe.IsNull)
                {
                    // For example, C 0.2 with K 0.5 gives red (1-0.2)*(1-0.5) = 0.4.
                    channels[0] = (1 - Channels[1]) * (1 - Channels[4]);
                    channels[1] = (1 - Channels[2]) * (1 - Channels[4]);
                    channels[2] = (1 - Channels[3]) * (1 - Channels[4]);
                }
                break;
            default:
                if (Channels.Length == 4)
                {
                    channels[0] = Channels[1];
                    channels[1] = Channels[2];
                    channels[2] = Channels[3];
                }
                else if (Channels.Length >= 5)
                {
                    channels[0] = (1 - Channels[1]) * (1 - Channels[4]);
                    channels[1] = (1 - Channels[2]) * (1 - Channels[4]);
                    channels[2] = (1 - Channels[3]) * (1 - Channels[4]);
                }
                else
                {
                    channels[0] = 0.5;
                    channels[1] = 0.5;
                    channels[2] = 0.5;
                }
                break;
        }
        return channels;
    }

	public double[] Channels
	{
        get { return channelsValue; }
        set { channelsValue = value; }
	}

	public string ChannelString
	{
		get
		{
			StringBuilder channelsString = new StringBuilder();
			// Attribute text uses commas and the shared format, unlike the underscore-joined key
			// built by GenerateKey.
			AddComponents(channelsString, ',', StringHelper.FormatInfo);
			return channelsString.ToString();
		}
	}
}
}
