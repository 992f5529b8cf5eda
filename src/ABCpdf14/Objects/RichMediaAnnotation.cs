/*
 * Builds a PDF RichMedia annotation whose single asset is either a referenced URL or an embedded
 * local file, and wraps existing RichMedia objects. The constructor checks the media type, builds
 * one file specification, derives the asset name with EncodeUrl or MakeAssetName, and links a
 * content dictionary (asset name tree plus one configuration with one instance) to settings whose
 * activation points at that configuration. The ActivationCondition, DeactivationCondition and
 * FlashVars setters walk that same chain. They therefore need the settings and the activation, and
 * FlashVars also needs a configuration whose first instance is present.
 */
namespace WebAlvetor.ABCpdf14.Objects
{
    using System;
    using System.Diagnostics;
    using System.IO;
    using System.Text;
    using WebAlvetor.ABCpdf14.Atoms;
    using WebAlvetor.ABCpdf14.Elements;
    using WebAlvetor.ABCpdf14.Internal;

    public class RichMediaAnnotation : Annotation
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private RichMediaAnnotationElement richMediaElement;
        public RichMediaAnnotation(Doc doc, XRect rect, string filePathOrUrl, string mediaType) : base(doc, "RichMedia")
        {
            // Only these four exact, case-sensitive strings are accepted.
            if (((mediaType != "Flash") && (mediaType != "Image")) && ((mediaType != "Sound") && (mediaType != "Video")))
            {
                throw new ArgumentException("Media type must be one of 'Flash', 'Image', 'Sound' or 'Video'.", "mediaType");
            }
            this.SetRichMediaElement(new RichMediaAnnotationElement(base.AnnotationElement.Object));
            this.RichMediaElement.EntryRect = new RectangleElement(ArrayAtom.FromXRect(rect), this);
            FullFileSpecificationElement fileSpec = new FullFileSpecificationElement(this.RichMediaElement, CreationOptions.Default);
            fileSpec.EntryType = "Filespec";
            string assetName;
            // The scheme check ignores case, and anything without one of these three prefixes is
            // treated as a local path and read into an embedded file.
            if (filePathOrUrl.StartsWith("http:", StringComparison.OrdinalIgnoreCase) || filePathOrUrl.StartsWith("https:", StringComparison.OrdinalIgnoreCase) || filePathOrUrl.StartsWith("ftp:", StringComparison.OrdinalIgnoreCase))
            {
                fileSpec.EntryFS = "URL";
                assetName = EncodeUrl(filePathOrUrl);
            }
            else
            {
                FileInfo fileInfo = new FileInfo(filePathOrUrl);
                fileSpec.EntryEF = new EmbeddedFileSetElement(this.RichMediaElement, CreationOptions.Default);
                fileSpec.EntryEF.EntryF = this.CreateEmbeddedFile(fileInfo);
                assetName = MakeAssetName(fileInfo.Name);
            }
            // The same name fills F, UF and the name-tree key below, which ties the asset entry to
            // its file specification.
            fileSpec.EntryF = assetName;
            fileSpec.EntryUF = assetName;
            this.RichMediaElement.Object.AdbeExtLevel = new int[] { 0x11, 3 };
            RichMediaContentElement content = new RichMediaContentElement(this.RichMediaElement, CreationOptions.Indirect);
            content.EntryType = "RichMediaContent";
            content.EntryAssets = new NameTreeNodeElement<FileSpecificationElement>(this.RichMediaElement, CreationOptions.Indirect);
            // A name tree's names array is a flat list of pairs, so the string key is added before
            // its file specification.
            content.EntryAssets.EntryNames = new ArrayElement<Element>(this.RichMediaElement, CreationOptions.Default);
            content.EntryAssets.EntryNames.Add(new Element(new StringAtom(assetName), this.RichMediaElement.Host));
            content.EntryAssets.EntryNames.Add(fileSpec);
            RichMediaConfigElement config = new RichMediaConfigElement(this.RichMediaElement, CreationOptions.Indirect);
            config.EntryType = "RichMediaConfiguration";
            config.EntrySubtype = mediaType;
            RichMediaInstanceElement instance = new RichMediaInstanceElement(this.RichMediaElement, CreationOptions.Indirect);
            instance.EntryType = "RichMediaInstance";
            instance.EntrySubtype = mediaType;
            instance.EntryParams = new RichMediaParamsElement(this.RichMediaElement, CreationOptions.Default);
            instance.EntryParams.EntryType = "RichMediaPresentation";
            instance.EntryParams.EntryBinding = "Foreground";
            // The instance refers to the same file specification object that is stored in the
            // asset name tree.
            instance.EntryAsset = fileSpec;
            config.EntryInstances = new ArrayElement<RichMediaInstanceElement>(this.RichMediaElement, CreationOptions.Default);
            config.EntryInstances.Add(instance);
            content.EntryConfigurations = new ArrayElement<RichMediaConfigElement>(this.RichMediaElement, CreationOptions.Default);
            content.EntryConfigurations.Add(config);
            this.RichMediaElement.EntryRichMediaContent = content;
            RichMediaSettingsElement settings = new RichMediaSettingsElement(this.RichMediaElement, CreationOptions.Indirect);
            settings.EntryType = "RichMediaSettings";
            settings.EntryActivation = new RichMediaActivationElement(this.RichMediaElement, CreationOptions.Default);
            settings.EntryActivation.EntryType = "RichMediaActivation";
            // FlashVars later follows this link from the activation to the configuration to reach
            // its first instance's parameters.
            settings.EntryActivation.EntryConfiguration = config;
            this.RichMediaElement.EntryRichMediaSettings = settings;
        }

        internal RichMediaAnnotation(NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects)
        {
            this.SetRichMediaElement(new RichMediaAnnotationElement(this));
        }

        /// <summary>
        /// Path-encodes the file name and caps it at 255 characters. It then strips trailing dots,
        /// returning "untitled" when only dots remain, and finally drops a trailing '%' or a '%'
        /// plus one character so no cut-off escape is left. Example: if the 254th character of a
        /// long encoded name is '%', the cap leaves "%X" at the end and the result is 253
        /// characters. The escape check runs even when nothing was capped.
        /// </summary>
        private static string MakeAssetName(string str)
        {
            str = HttpUtils.UrlPathEncode(str);
            int length = str.Length;
            if (length > 255)
            {
                length = 255;
            }
            while (str[length - 1] == '.')
            {
                length--;
                if (length <= 0)
                {
                    return "untitled";
                }
            }
            // After the cap, a '%' in the last or second-to-last position can only start an
            // incomplete three-character escape.
            if (str[length - 1] == '%')
            {
                length--;
            }
            else if ((length > 1) && (str[length - 2] == '%'))
            {
                length -= 2;
            }
            if (length < str.Length)
            {
                str = str.Substring(0, length);
            }
            return str;
        }

        /// <summary>
        /// Accepts ASCII hex digits in either case.
        /// </summary>
        private static bool IsHexDigit(char c)
        {
            return ((((c >= '0') && (c <= '9')) || ((c >= 'A') && (c <= 'F'))) || ((c >= 'a') && (c <= 'f')));
        }

        /// <summary>
        /// Path-encodes the URL, but escapes the query part after the first '?' with
        /// Uri.EscapeDataString. It then undoes the double-escaping of escapes already present,
        /// because EscapeDataString turns '%' into "%25". Example: for the query "x%41 y", escaping
        /// gives "x%2541%20y". The loop finds "%25" followed by the hex pair "41" and removes the
        /// "25", and the result is the encoded base followed by "x%41%20y".
        /// </summary>
        private static string EncodeUrl(string url)
        {
            int index = url.IndexOf('?');
            if (index < 0)
            {
                return HttpUtils.UrlPathEncode(url);
            }
            index++;
            string query = url.Substring(index);
            string escapedQuery = Uri.EscapeDataString(query);
            // Escaping can only lengthen the text, so an equal length means nothing in the query
            // needed escaping.
            if (escapedQuery.Length <= query.Length)
            {
                return HttpUtils.UrlPathEncode(url);
            }
            // The index was advanced past the '?', so the encoded base keeps the '?' itself.
            string encodedBase = HttpUtils.UrlPathEncode(url.Substring(0, index));
            StringBuilder builder = null;
            int copiedUpTo = 0;
            // Each match steps past a whole three-character escape; a "%25" match adds two more to
            // skip the hex pair as well.
            for (int i = 0; (i = escapedQuery.IndexOf('%', i)) >= 0; i += 3)
            {
                if ((((i + 4) < escapedQuery.Length) && (escapedQuery[i + 1] == '2') && (escapedQuery[i + 2] == '5') && IsHexDigit(escapedQuery[i + 3])) && IsHexDigit(escapedQuery[i + 4]))
                {
                    if (builder == null)
                    {
                        builder = new StringBuilder(encodedBase);
                    }
                    // Copies up to and including the '%' and moves the copy start past "25", so
                    // the following hex pair joins that '%'.
                    builder.Append(escapedQuery, copiedUpTo, (i + 1) - copiedUpTo);
                    copiedUpTo = i + 3;
                    i += 2;
                }
            }
            // A null builder means no earlier escapes were found, so the escaped query is used
            // unchanged.
            if (builder == null)
            {
                return (encodedBase + escapedQuery);
            }
            builder.Append(escapedQuery, copiedUpTo, escapedQuery.Length - copiedUpTo);
            return builder.ToString();
        }

        public RichMediaAnnotationElement RichMediaElement
        {
            get
            {
                return this.richMediaElement;
            }
        }

        private void SetRichMediaElement(RichMediaAnnotationElement element)
        {
            this.richMediaElement = element;
        }

        /// <summary>
        /// Write-only; needs the settings and activation dictionaries to exist on the wrapped
        /// object.
        /// </summary>
        public string ActivationCondition
        {
            set
            {
                this.RichMediaElement.EntryRichMediaSettings.EntryActivation.EntryCondition = value;
            }
        }

        public string DeactivationCondition
        {
            set
            {
                // The deactivation dictionary is optional and is created on first use.
                if (this.RichMediaElement.EntryRichMediaSettings.EntryDeactivation == null)
                {
                    this.RichMediaElement.EntryRichMediaSettings.EntryDeactivation = new RichMediaDeactivationElement(base.AnnotationElement, CreationOptions.Default);
                }
                this.RichMediaElement.EntryRichMediaSettings.EntryDeactivation.EntryCondition = value;
            }
        }

        /// <summary>
        /// Null or empty removes the entry. Up to 128 characters are stored inline as a string.
        /// Longer values go into a Flate-compressed stream object that is referenced indirectly.
        /// Only the first instance of the activated configuration is changed.
        /// </summary>
        public string FlashVars
        {
            set
            {
                RichMediaParamsElement entryParams = this.RichMediaElement.EntryRichMediaSettings.EntryActivation.EntryConfiguration.EntryInstances[0].EntryParams;
                if (string.IsNullOrEmpty(value))
                {
                    entryParams.EntryFlashVars = null;
                }
                else if (value.Length <= 0x80)
                {
                    entryParams.EntryFlashVars = new Element(new StringAtom(value), this.AnnotationElement.Object);
                }
                else
                {
                    StreamObject streamObject = new StreamObject(base.Soup);
                    streamObject.SetText(value);
                    streamObject.CompressFlate();
                    entryParams.EntryFlashVars = new Element(new RefAtom(streamObject), this.AnnotationElement.Object);
                }
            }
        }
    }
}
