/*
 * Represents an XPS colour as a channel array plus a colour type and an optional profile key, and
 * turns it into Color attribute text or a resource key. Every member reads channel 0 as alpha.
 * sRGB channels hold values from 0 to 255, and the other types hold values from 0.0 to 1.0, which
 * Alpha and GetRgbChannels rely on. The blend helpers GetLuminosity, GetSaturation, SetLum and
 * SetSat work on RGB values in the 0.0 to 1.0 range taken from GetRgbChannels, converting CMYK
 * through the pipe the caller supplies. SetLum and SetSat return new scRGB colours and leave this
 * one unchanged.
 */
using System;
using System.Text;
using System.Xml;
using System.Globalization;
using WebAlvetor.FlashEngine;

namespace WebAlvetor.ABCpdf14.Internal.Xps.Markup
{
    internal sealed class Color : Element
    {
        public enum TColorType { sRGB, scRGB, CMYK, NChannel, NamedColor }

        /// <summary>
        /// Stores the Argb bytes in A, R, G, B order as sRGB, so alpha lands in channel 0 and each
        /// value stays on the 0 to 255 scale.
        /// </summary>
        public static Color New(Argb color)
        {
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

        Color(TColorType type, double[] channels, string profileUri)
        {
            this.colorType = type;
            this.channels = channels;
            this.profileUri = profileUri;
        }

        public override void Add(XpsDocumentResources resources, XmlWriter xmlWriter)
        {
            xmlWriter.WriteAttributeString("Color", GetAttribute(resources));
        }

        public string GetAttribute(XpsDocumentResources resources)
        {

            string resourceUri = null;
            // Profile-based types must have their profile key registered in resources, or this
            // throws. The resolved URI is then placed between "ContextColor " and the
            // comma-separated channel list, with alpha first.
            if (colorType != TColorType.sRGB && colorType != TColorType.scRGB)
            {
                if (profileUri == null || (resourceUri = resources[profileUri]) == null)
                {
                    throw new System.InvalidOperationException("Profile not found");
                }
            }
            string s = string.Empty;
            switch (colorType)
            {
                case TColorType.sRGB:
                    s = "#" + ChannelString;
                    break;
                case TColorType.scRGB:
                    s = "sc#" + ChannelString;
                    break;
                case TColorType.CMYK:
                    case TColorType.NChannel:
                    case TColorType.NamedColor:
                        s = "ContextColor " + resourceUri + " " + ChannelString;
                        break;
                    default:
                        throw new System.InvalidOperationException("Unsupported color type");
            }

            return s;
        }

        /// <summary>
        /// Builds a dictionary key from the type name, the channel values and the profile key, so
        /// that equal colours map to the same resource. For example, opaque sRGB red {255, 255, 0,
        /// 0} gives "sRGBFF0000", because the fully opaque alpha byte is dropped. Non-sRGB types
        /// add '_' after the type name and between channels.
        /// </summary>
        public string GenerateKey()
        {
            StringBuilder generateString = new StringBuilder();

            generateString.Append(ColorType.ToString());

            NumberFormatInfo nfi = StringHelper.FormatInfo;
            if (ColorType != TColorType.sRGB)
            {
                generateString.Append('_');

                // The format is cloned so that forcing '.' as the decimal separator affects only
                // this key and leaves StringHelper.FormatInfo as it was.
                nfi = (NumberFormatInfo)nfi.Clone();
                nfi.NumberDecimalSeparator = ".";
            }

            GenerateString(generateString, '_', nfi);

            if (profileUri != null)
            {
                generateString.Append('_');
                generateString.Append(profileUri);
            }

            return generateString.ToString();
        }

        /// <summary>
        /// Writes the channels for both the attribute text and the key. Each sRGB value is cast to
        /// byte, which drops the fraction, and printed as two hex digits with no separator, so
        /// 127.9 becomes 7F. Alpha is left out only when there are exactly four channels and alpha
        /// is 255 or more: {128, 255, 0, 0} gives 80FF0000, while {255, 255, 0, 0} gives FF0000.
        /// </summary>
        void GenerateString(StringBuilder generateString, char separator, NumberFormatInfo nfi)
        {
            if (ColorType == TColorType.sRGB)
            {
                for (int i = 0; i < channels.Length; i++)
                {
                    if (i > 0 || channels.Length != 4 || channels[i] < 255.0)
                    {
                        generateString.Append(((byte)channels[i]).ToString("X2", nfi));
                    }
                }
            }
            else
            {
                // Marks where this call's output starts, so the separator goes only between values
                // and never before the first one. For scRGB with four channels, an alpha of 1.0 or
                // more is omitted; every other type keeps alpha.
                int separatorLoc = generateString.Length;
                for (int i = 0; i < channels.Length; i++)
                {
                    if (i > 0 || ColorType != TColorType.scRGB || channels.Length != 4 || channels[i] < 1.0)
                    {
                        if (generateString.Length > separatorLoc)
                        {
                            generateString.Append(separator);
                        }
                        generateString.Append(StringHelper.MakeString(channels[i], nfi));
                    }
                }
            }
        }

        public TColorType ColorType
        {
            get
            {
                return colorType;
            }
            set
            {
                colorType = value;
            }
        }

        public string ProfileUri
        {
            get
            {
                return profileUri;
            }
            set
            {
                profileUri = value;
            }
        }

        TColorType colorType;
        string profileUri;

        /// <summary>
        /// Luminance of a color
        /// Based closely off formula from the spec
        /// </summary>
        /// <returns>Luminance between 0.0 and 1.0</returns>
        public double GetLuminosity(GetCmykToRgbPipeMethod getPipe)
        {
            // Goes through GetRgbChannels, so CMYK colours use the supplied pipe or the naive
            // fallback.
            return GetLuminosity(GetRgbChannels(getPipe));
        }

        /// <summary>
        /// Luminance of a color
        /// Based closely off formula from the spec
        /// </summary>
        /// <param name="rgb">channel values 0.0 to 1.0</param>
        /// <returns>Luminance between 0.0 and 1.0</returns>
        public static double GetLuminosity(double[] rgb)
        {
            //spec transform
            double rl = 0.226688125 * rgb[0] + 0.647148 * rgb[1] + 0.510963875 * rgb[2];
            double bl = 0.681844491 * rgb[0] + -0.46941028 * rgb[1] + -0.081334211 * rgb[2];
            double gl = -1.360000000005801e-06 * rgb[0] + 0.7027398 * rgb[1] + -0.66663844 * rgb[2];

            // The result is the length of the transformed vector scaled by a fixed constant, so
            // black (0, 0, 0) gives 0.0.
            return Math.Sqrt((rl * rl + bl * bl + gl * gl) / 1.93616146);
        }

        /// <summary>
        /// Gets saturation
        /// </summary>
        /// <returns>Saturation as bewteen 0.0 and 1.0</returns>
        public double GetSaturation(GetCmykToRgbPipeMethod getPipe)
        {
            double[] rgb = GetRgbChannels(getPipe);

            // Saturation is the spread between the largest and the smallest RGB channel; for (0.2,
            // 0.6, 0.4) it is 0.4.
            return Math.Max(rgb[0], Math.Max(rgb[1], rgb[2])) - Math.Min(rgb[0], Math.Min(rgb[1], rgb[2]));
        }

        public double Alpha
        {
            get
            {
                // sRGB alpha is stored on the 0 to 255 scale and the other types on 0.0 to 1.0, so
                // both accessors convert to and from 0.0 to 1.0. The setter writes into the
                // existing array.
                if (ColorType == TColorType.sRGB) return Channels[0] / 255.0; else return Channels[0];
            }
            set
            {
                Channels[0] = ColorType == TColorType.sRGB ? value * 255.0 : value;
            }
        }

        /// <summary>
        /// Moves out-of-range channels toward the luminosity, keeping it fixed; in-range colours
        /// come back unchanged.
        /// </summary>
        Color ClipValues(GetCmykToRgbPipeMethod getPipe)
        {
            // The result always has four channels and the scRGB type, so only alpha and RGB carry
            // over.
            double[] channels = new double[4];
            channels[0] = Alpha;

            double[] rgb = GetRgbChannels(getPipe);
            double lum = GetLuminosity(getPipe);
            for (int i = 1; i < channels.Length; i++)
            {
                channels[i] = rgb[i - 1];
            }

            double min = Math.Min(rgb[0], Math.Min(rgb[1], rgb[2]));
            double max = Math.Max(rgb[0], Math.Max(rgb[1], rgb[2]));

            // With lum 0.5 and min -0.5, the lowest channel maps to 0.5 + (-1.0 × 0.5 / 1.0) =
            // 0.0, and the other channels move proportionally toward lum.
            if (min < 0.0)
            {
                for (int i = 1; i < channels.Length; i++)
                {
                    channels[i] = lum + ((rgb[i - 1] - lum) * lum / (lum - min));
                }
            }
            // This loop also starts from the unclipped rgb values, so a colour that is both below
            // 0.0 and above 1.0 ends with this branch's values. With lum 0.5 and max 1.5, the
            // highest channel maps to 0.5 + 1.0 × 0.5 / 1.0 = 1.0.
            if (max > 1.0)
            {
                for (int i = 1; i < channels.Length; i++)
                {
                    channels[i] = lum + ((rgb[i - 1] - lum) * (1.0 - lum) / (max - lum));
                }
            }

            return New(channels, null, TColorType.scRGB);
        }

        /// <summary>
        /// Sets Lum on a color
        /// </summary>
        /// <returns>New Color</returns>
        public Color SetLum(GetCmykToRgbPipeMethod getPipe, double lum)
        {
            // Adds the same offset to every channel, which keeps the differences between channels.
            // ClipValues then pulls any channel pushed outside 0.0 to 1.0 back into range while
            // holding the new luminosity.
            double delta = lum - GetLuminosity(getPipe);

            double[] channels = new double[4];
            channels[0] = Alpha;
            double[] rgb = GetRgbChannels(getPipe);

            for (int i = 1; i < channels.Length; i++)
            {
                channels[i] = rgb[i - 1] + delta;
            }

            return New(channels, null, TColorType.scRGB).ClipValues(getPipe);
        }

        /// <summary>
        /// Set Saturation on a color
        /// </summary>
        /// <param name="sat">Target saturation between 0.0 and 1.0</param>
        /// <returns>New Color</returns>
        public Color SetSat(GetCmykToRgbPipeMethod getPipe, double sat)
        {
            double[] rgb = GetRgbChannels(getPipe);

            // Indices of the largest and the smallest channel; on ties the later index wins. Max
            // and min always differ unless all three channels are equal.
            int max = (rgb[0] > rgb[1]) ? ((rgb[0] > rgb[2]) ? 0 : 2) : ((rgb[1] > rgb[2]) ? 1 : 2);
            int min = (rgb[0] < rgb[1]) ? ((rgb[0] < rgb[2]) ? 0 : 2) : ((rgb[1] < rgb[2]) ? 1 : 2);
            // All three index bits together make 7. Clearing the max and min bits leaves the
            // middle channel's bit (1, 2 or 4), and shifting right by one turns it into index 0, 1
            // or 2. For example, rgb (0.2, 0.6, 0.4) gives max 1, min 0, bit 4 and mid index 2.
            int mid = ~(1 << min) & ~(1 << max) & 7;

            double[] channels = new double[4];
            channels[0] = Alpha;

            if (rgb[max] > rgb[min])
            {
                // The middle channel keeps its relative position. For (0.2, 0.6, 0.4) and sat 0.5
                // it becomes (0.4 − 0.2) × 0.5 / 0.4 = 0.25, giving RGB (0.0, 0.5, 0.25). Indices
                // are offset by one because slot 0 holds alpha.
                channels[(mid >> 1) + 1] = (((rgb[mid >> 1] - rgb[min]) * sat) / (rgb[max] - rgb[min]));
                channels[max + 1] = sat;
                // Min moves to 0.0.
                channels[min + 1] = 0.0;
            }
            else
            {
                // A grey has no hue to keep, so every colour channel becomes 0.0, whatever sat is.
                channels[1] = channels[2] = channels[3] = 0;
            }

            return New(channels, null, TColorType.scRGB);
        }



        /// <summary>
        /// Channel values 0.0 to 1.0
        /// </summary>
        /// <returns></returns>
        public double[] GetRgbChannels(GetCmykToRgbPipeMethod getPipe)
        {
            double[] rgb = new double[3];

            switch (ColorType)
            {
                case TColorType.sRGB:
                    rgb[0] = Channels[1] / 255.0;
                    rgb[1] = Channels[2] / 255.0;
                    rgb[2] = Channels[3] / 255.0;
                    break;
                case TColorType.scRGB:
                    rgb[0] = Channels[1];
                    rgb[1] = Channels[2];
                    rgb[2] = Channels[3];
                    break;
                case TColorType.CMYK:
                    // Without a pipe factory, a new default NColorPipe is used. A pipe that
                    // converts fewer than three output values is discarded, so the naive formula
                    // below runs instead.
                    NColorPipe pipe = getPipe != null ? getPipe() : new NColorPipe();
                    if (!pipe.IsNull)
                    {
                        double[] cmyk = { Channels[1], Channels[2], Channels[3], Channels[4] };
                        if (pipe.ConvertColor(cmyk, rgb) < 3) pipe = new NColorPipe();
                    }
                    if (pipe.IsNull) // fall back to naive conversion
                    {
                        // The naive conversion multiplies each inverted ink by inverted black, so
                        // C 0, M 1, Y 1, K 0 gives (1, 0, 0).
                        rgb[0] = (1.0 - Channels[1]) * (1.0 - Channels[4]);
                        rgb[1] = (1.0 - Channels[2]) * (1.0 - Channels[4]);
                        rgb[2] = (1.0 - Channels[3]) * (1.0 - Channels[4]);
                    }
                    break;
                default:
                    // Other types have no conversion. Four channels are read as alpha plus RGB,
                    // five or more as alpha plus CMYK, and anything shorter becomes mid grey 0.5.
                    if (Channels.Length == 4)
                    {
                        rgb[0] = Channels[1];
                        rgb[1] = Channels[2];
                        rgb[2] = Channels[3];
                    }
                    else if (Channels.Length >= 5)
                    {
                        rgb[0] = (1.0 - Channels[1]) * (1.0 - Channels[4]);
                        rgb[1] = (1.0 - Channels[2]) * (1.0 - Channels[4]);
                        rgb[2] = (1.0 - Channels[3]) * (1.0 - Channels[4]);
                    }
                    else
                    {
                        rgb[0] = rgb[1] = rgb[2] = 0.5;
                    }
                    break;
            }

            return rgb;
        }

        public double[] Channels
        {
            get
            {
                return channels;
            }
            set
            {
                channels = value;
            }
        }

        public string ChannelString
        {
            get
            {
                StringBuilder sb = new StringBuilder();
                // Uses the shared format with ',' separators, giving the text that GetAttribute
                // places after '#', 'sc#' or the ContextColor URI.
                GenerateString(sb, ',', StringHelper.FormatInfo);
                return sb.ToString();
            }
        }

        double[] channels;
    }

}
