/*
 * Wraps PDF objects of a document: stamp, square, text and text-field annotations, and generic
 * data streams. Each annotation type has a public constructor that builds a new annotation for a
 * Doc and fills entries of its typed element (Rect, colors, contents, appearance). Each also has
 * an internal constructor that wraps an existing indirect object from an ObjectSoup. The stamp
 * constructor first draws its caption on a temporary virtual page to get a form XObject appearance
 * and an aspect ratio, then sizes its rectangle from that ratio. StreamObject passes each data,
 * text and compression call to a native stream wrapper that is rebuilt from the shared indirect
 * object on every access, and keeps the managed instance alive across the call.
 */
namespace WebAlvetor.ABCpdf13.Objects
{
    #region StampAnnotation

    /// <summary>
    /// Rubber stamp annotation whose appearance is a framed, lightly filled box around the caption
    /// text, drawn in the given color.
    /// </summary>
    public class StampAnnotation : Annotation
    {

        /// <summary>
        /// Typed view of the annotation dictionary; set once by a constructor through
        /// SetStampElement and read through StampElement.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private WebAlvetor.ABCpdf13.Elements.RubberStampAnnotationElement stampElement;

        /// <summary>
        /// Builds the appearance before any entries are set, because the aspect ratio it returns
        /// decides the final Rect width. The caption goes into Contents, and may also pick a
        /// predefined stamp Name.
        /// </summary>
        public StampAnnotation(Doc doc, XRect rect, string caption, XColor color)
            : base(doc, am.bkh(-420781358))
        {
            string text;
            string stampName;
            int count;
            FormXObject appearanceXObject;
            double num;
            // CreateAppearance changes doc state internally but restores it before returning, so
            // later calls on doc see the caller's settings.
            appearanceXObject = this.CreateAppearance(doc, caption, color, out num);
            // Keeps the caller's height and derives the width from the appearance ratio, so the
            // stamp is not stretched; e.g. height 30 and ratio 4.5 give width 135.
            rect.Width = rect.Height * num;
            // The element must exist before any Entry property is written through StampElement
            // below.
            this.SetStampElement(
            new WebAlvetor.ABCpdf13.Elements.RubberStampAnnotationElement(AnnotationElement.Object));
            this.StampElement.EntryRect = new WebAlvetor.ABCpdf13.Elements.RectangleElement(WebAlvetor.ABCpdf13.Atoms.ArrayAtom.FromXRect(rect), this);
            this.StampElement.EntryContents = caption;
            // A null or empty caption skips Name matching, so the annotation keeps no Name entry.
            if (!string.IsNullOrEmpty(caption))
            {
                // The caption is normalised by a regex replacement to empty, then upper-cased, so
                // matching does not depend on case or on the characters the pattern removes.
                text = System.Text.RegularExpressions.Regex.Replace(caption, am.bkh(-420781372), string.Empty);
                text = text.ToUpperInvariant();
                stampName = null;
                string localSwitchField = text;
                if (localSwitchField != null)
                {
                    // Candidates are split first by length and then, for some lengths, by first
                    // character, so at most one full string comparison is made; a caption that
                    // matches none leaves stampName null.
                    count = localSwitchField.Length;
                    switch (count)
                    {
                        case 4:
                            switch (localSwitchField[0])
                            {
                                case 'A':
                                    if (text == am.bkh(-420781523))
                                    {
                                        stampName = am.bkh(-420781115);
                                    }
                                    break;
                                case 'S':
                                    if (text == am.bkh(-420781544))
                                    {
                                        stampName = am.bkh(-420780921);
                                    }
                                    break;
                            }
                            break;
                        case 12:
                            switch (localSwitchField[0])
                            {
                                case 'C':
                                    if (text == am.bkh(-420781545))
                                    {
                                        stampName = am.bkh(-420781264);
                                    }
                                    break;
                                case 'D':
                                    if (text == am.bkh(-420781446))
                                    {
                                        stampName = am.bkh(-420781273);
                                    }
                                    break;
                                case 'E':
                                    if (text == am.bkh(-420781463))
                                    {
                                        stampName = am.bkh(-420781306);
                                    }
                                    break;
                            }
                            break;
                        case 5:
                            switch (localSwitchField[0])
                            {
                                case 'D':
                                    if (text == am.bkh(-420781476))
                                    {
                                        stampName = am.bkh(-420781302);
                                    }
                                    break;
                                case 'F':
                                    if (text == am.bkh(-420781496))
                                    {
                                        stampName = am.bkh(-420781209);
                                    }
                                    break;
                            }
                            break;
                        case 8:
                            if (text == am.bkh(-420781518))
                            {
                                stampName = am.bkh(-420781110);
                            }
                            break;
                        case 7:
                            if (text == am.bkh(-420781500))
                            {
                                stampName = am.bkh(-420781195);
                            }
                            break;
                        case 10:
                            if (text == am.bkh(-420781130))
                            {
                                stampName = am.bkh(-420781229);
                            }
                            break;
                        case 16:
                            if (text == am.bkh(-420781145))
                            {
                                stampName = am.bkh(-420781248);
                            }
                            break;
                        case 11:
                            if (text == am.bkh(-420781170))
                            {
                                stampName = am.bkh(-420780885);
                            }
                            break;
                        case 19:
                            if (text == am.bkh(-420781060))
                            {
                                stampName = am.bkh(-420780903);
                            }
                            break;
                        case 9:
                            if (text == am.bkh(-420781094))
                            {
                                stampName = am.bkh(-420780814);
                            }
                            break;
                    }
                }
                // Name is written only for a recognised caption; other captions rely on the custom
                // appearance alone.
                if (stampName != null)
                {
                    this.StampElement.EntryName = stampName;
                }
            }
            // The PDF C entry takes 1, 3 or 4 components (gray, RGB, CMYK), so a color with any
            // other component count is not written.
            count = color.GetComponentCount();
            if (count == 1 || count == 3 || count == 4)
            {
                this.StampElement.EntryC = color.Components;
            }
            // CA is written only for translucent colors, scaled from 0–255 to 0–1; e.g. alpha 128
            // gives about 0.502. Opaque colors leave the entry absent.
            if (color.Alpha < 255)
            {
                this.StampElement.EntryCA = color.Alpha / 255.0;
            }
            // The normal appearance (N) of a new AP dictionary points at the form XObject drawn
            // earlier.
            this.StampElement.EntryAP = new WebAlvetor.ABCpdf13.Elements.AppearanceElement(this.StampElement, WebAlvetor.ABCpdf13.Elements.CreationOptions.Default);
            this.StampElement.EntryAP.EntryN = new WebAlvetor.ABCpdf13.Elements.FormXObjectElement(appearanceXObject);
        }

        /// <summary>
        /// Wraps an annotation already present in a document; no entries are written, so the
        /// existing dictionary is left as it is.
        /// </summary>
        internal StampAnnotation(WebAlvetor.ABCpdf14.Internal.NIndirectObject inIndirectObject, ObjectSoup objects)
            : base(inIndirectObject, objects)
        {
            this.SetStampElement(
            new WebAlvetor.ABCpdf13.Elements.RubberStampAnnotationElement(this));
        }

        public WebAlvetor.ABCpdf13.Elements.RubberStampAnnotationElement StampElement
        {
            get
            {
                return this.stampElement;
            }
        }

        private void SetStampElement(WebAlvetor.ABCpdf13.Elements.RubberStampAnnotationElement element)
        {
            this.stampElement = element;
        }

        /// <summary>
        /// Draws the caption on a temporary virtual page and returns that page as a form XObject.
        /// aspectRatio receives the width-to-height ratio of the drawn box. Each doc setting it
        /// changes is saved first and put back in finally, including when drawing throws.
        /// </summary>
        private FormXObject CreateAppearance(Doc doc, string caption, XColor color, out double aspectRatio)
        {
            WebAlvetor.ABCpdf13.Operations.VirtualPageOperation
            virtualPageOperation;
            int num;
            string str;
            double num2;
            string str2;
            int num3;
            int num4;
            double num5;
            int num6;
            double num7;
            double num8;
            int id;
            XRect xrect;
            FormXObject formXObject2;
            // Snapshot of the doc state that the drawing below overwrites; all ten values are
            // restored in finally.
            num = doc.Page;
            // directRect is taken from doc.Rect once. The width change below and the restore in
            // finally both go through this same handle, and BBox and aspectRatio then read
            // doc.Rect.
            WebAlvetor.ABCpdf14.Internal.DirectRect directRect = doc.Rect.DirectRect;
            str = directRect.String;
            num2 = doc.Width;
            str2 = doc.Color.String;
            num3 = doc.Font;
            num4 = doc.FontSize;
            num5 = doc.TextStyle.CharSpacing;
            num6 = doc.Color.Alpha;
            num7 = doc.TextStyle.HPos;
            num8 = doc.TextStyle.VPos;
            try
            {
                // Drawing goes to a virtual page created with 600 and 44, not to any real page of
                // the document.
                virtualPageOperation = new WebAlvetor.ABCpdf13.Operations.VirtualPageOperation(doc, 600, 44);
                doc.Page = virtualPageOperation.Page;
                // Starts from the virtual page's media box, so the height of the drawn box comes
                // from that page.
                directRect.SetRect(doc.MediaBox.DirectRect);
                doc.Color.String = color.String;
                // A fixed font at size 28 with zero HPos and VPos and a fixed position string
                // gives the same layout for every caption.
                doc.Font = doc.AddFont(am.bkh(-420750181));
                doc.FontSize = 28;
                doc.TextStyle.HPos = 0;
                doc.TextStyle.VPos = 0;
                doc.Pos.String = am.bkh(-420780830);
                // Slightly negative character spacing packs the caption tighter, which narrows the
                // measured text width.
                doc.TextStyle.CharSpacing = -1.0;
                id = doc.AddText(caption);
                // The rectangle info of the added text gives its drawn width, which sizes the box.
                xrect = new XRect(doc.GetInfo(id, am.bkh(-420743925)));
                // Padding of 23 is added to the text width; e.g. text 177 wide gives a box 200
                // wide.
                directRect.Width = 23 + xrect.Width;
                doc.Width = 1;
                // Draws a 1-unit frame with the stamp color, passing 10 and 10 and true to
                // FrameRect.
                doc.FrameRect(10, 10, true);
                // The fill uses about a tenth of the current alpha, rounded by integer division;
                // e.g. 255 gives 26 and 128 gives 13, so the fill is a faint tint behind the text.
                doc.Color.Alpha = (doc.Color.Alpha + 5) / 10;
                doc.FillRect(10, 10);
                FormXObject formXObject = virtualPageOperation.GetFormXObject();
                // BBox is set to the padded box so the XObject clips to the frame, not to the
                // whole virtual page.
                formXObject.BBox = doc.Rect;
                // Ratio of the padded box, e.g. 200 wide by 44 high gives about 4.55.
                aspectRatio = doc.Rect.Width / doc.Rect.Height;
                formXObject2 = formXObject;
            }
            finally
            {
                // Restores the saved settings. Page comes first, so the rect and style values are
                // applied back on the caller's page.
                doc.Page = num;
                directRect.String = str;
                doc.Width = num2;
                doc.Color.String = str2;
                doc.FontSize = num4;
                doc.Font = num3;
                doc.TextStyle.CharSpacing = num5;
                doc.Color.Alpha = num6;
                doc.TextStyle.HPos = num7;
                doc.TextStyle.VPos = num8;
            }
            return formXObject2;
        }
    }

    #endregion

    #region SquareAnnotation

    /// <summary>
    /// Square annotation with separate border and interior colors.
    /// </summary>
    public class SquareAnnotation : Annotation
    {

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private WebAlvetor.ABCpdf13.Elements.SquareAnnotationElement squareElement;

        /// <summary>
        /// Writes only Rect, C (border color components) and IC (interior color components);
        /// component counts are not checked here.
        /// </summary>
        public SquareAnnotation(Doc doc, XRect rect, XColor borderColor, XColor fillColor)
            : base(doc, am.bkh(-420781333))
        {
            this.SetSquareElement(
            new WebAlvetor.ABCpdf13.Elements.SquareAnnotationElement(AnnotationElement.Object));
            this.SquareElement.EntryRect = new WebAlvetor.ABCpdf13.Elements.RectangleElement(WebAlvetor.ABCpdf13.Atoms.ArrayAtom.FromXRect(rect), this);
            this.SquareElement.EntryC = borderColor.Components;
            this.SquareElement.EntryIC = fillColor.Components;
        }

        /// <summary>
        /// Wraps an existing square annotation without changing its dictionary.
        /// </summary>
        internal SquareAnnotation(WebAlvetor.ABCpdf14.Internal.NIndirectObject inIndirectObject, ObjectSoup objects)
            : base(inIndirectObject, objects)
        {
            this.SetSquareElement(new WebAlvetor.ABCpdf13.Elements.SquareAnnotationElement(this));
        }

        public WebAlvetor.ABCpdf13.Elements.SquareAnnotationElement SquareElement
        {
            get
            {
                return this.squareElement;
            }
        }

        private void SetSquareElement(WebAlvetor.ABCpdf13.Elements.SquareAnnotationElement element)
        {
            this.squareElement = element;
        }

    }

    #endregion

    #region StreamObject

    /// <summary>
    /// Managed wrapper for a PDF stream object. All data access goes through the native stream
    /// wrapper in mStreamObj.
    /// </summary>
    [System.ComponentModel.Category("Component")]
    [System.ComponentModel.Description("A PDF data stream.")]
    public class StreamObject : IndirectObject, System.IEquatable<StreamObject>
    {

        /// <summary>
        /// A new native wrapper is built around mIndirectObject on each access, so no wrapper state
        /// carries over between calls.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        internal WebAlvetor.ABCpdf14.Internal.NStreamObject mStreamObj
        {
            get
            {
                return new WebAlvetor.ABCpdf14.Internal.NStreamObject(this.mIndirectObject);
            }
        }

        /// <summary>
        /// Wraps an existing stream object from a soup.
        /// </summary>
        internal StreamObject(WebAlvetor.ABCpdf14.Internal.NIndirectObject inIndirectObject, ObjectSoup objects)
            : base(inIndirectObject, objects)
        {
        }

        /// <summary>
        /// The internal constructors build the object's initial text from a fixed prefix, the type
        /// and a fixed suffix; the path and byte overloads then fill the stream data.
        /// </summary>
        internal StreamObject(string type)
            : base(am.bkh(-420762432) + type + am.bkh(-420762576))
        {
        }

        internal StreamObject(string path, string type)
            : base(am.bkh(-420762432) + type + am.bkh(-420762576))
        {
            SetFile(path);
        }

        internal StreamObject(byte[] data, string type)
            : base(am.bkh(-420762432) + type + am.bkh(-420762576))
        {
            SetData(data);
        }

        /// <summary>
        /// Creates an empty stream. It is added to soup only when soup is not null; with null it
        /// stays detached.
        /// </summary>
        [System.ComponentModel.Category("Settings")]
        [System.ComponentModel.Description("StreamObject constructor.")]
        public StreamObject(ObjectSoup soup)
            : base(am.bkh(-420762594))
        {
            if (null != soup)
            {
                soup.Add(this);
            }
        }

        [System.ComponentModel.Category("Settings")]
        [System.ComponentModel.Description("StreamObject constructor.")]
        public StreamObject(ObjectSoup soup, string path)
            : base(am.bkh(-420762594))
        {
            // The file is read before the object is added, so a failed read throws before soup.Add
            // and the soup is left unchanged.
            SetFile(path);
            if (null != soup)
            {
                soup.Add(this);
            }
        }

        /// <exclude />
        [System.ComponentModel.Category("Settings")]
        [System.ComponentModel.Description("StreamObject constructor.")]
        public StreamObject(ObjectSoup soup, byte[] data)
            : base(am.bkh(-420762594))
        {
            SetData(data);
            if (null != soup)
            {
                soup.Add(this);
            }
        }

        /// <exclude />
        [System.ComponentModel.Category("Settings")]
        [System.ComponentModel.Description("Test whether the two StreamObjects are the same.")]
        public bool Equals(StreamObject other)
        {
            // Equality is entirely that of the base IndirectObject.
            return base.Equals(other);
        }

        /// <exclude />
        [System.ComponentModel.Category("Settings")]
        [System.ComponentModel.Description("The number of bytes of encoded stream data.")]
        public int Length
        {
            // Passing this to KeepAlive keeps the instance reachable until the native value has
            // been read; the GC.KeepAlive calls elsewhere do the same after void calls.
            get
            {
                return WebAlvetor.ABCpdf14.Internal.XUtils.KeepAlive<int>(this, this.mStreamObj.Length);
            }
        }

        /// <exclude />
        [System.ComponentModel.Category("Settings")]
        [System.ComponentModel.Description("Whether the stream data is compressed or otherwise encoded.")]
        public bool Compressed
        {
            get
            {
                return WebAlvetor.ABCpdf14.Internal.XUtils.KeepAlive<bool>(this, this.mStreamObj.Compressed);
            }
        }

        /// <exclude />
        [System.ComponentModel.Category("Settings")]
        [System.ComponentModel.Description("The primary compression type.")]
        public CompressionType Compression
        {
            get
            {
                // Values that CompressionType does not define map to Unknown instead of an
                // undefined enum value.
                int v = this.mStreamObj.Compression;
                System.GC.KeepAlive(this);
                if (false == System.Enum.IsDefined(typeof(CompressionType), v))
                {
                    return CompressionType.Unknown;
                }
                else
                {
                    return (CompressionType)v;
                }
            }
        }

        /// <exclude />
        [System.ComponentModel.Category("Settings")]
        [System.ComponentModel.Description("All compression types, ordered in terms of the complete decompression sequence required for the stream.")]
        public CompressionType[] Compressions
        {
            get
            {
                // Each byte is cast directly to CompressionType, in decompression order, with no
                // IsDefined check.
                byte[] v = this.mStreamObj.Compressions;
                System.GC.KeepAlive(this);
                CompressionType[] t = new CompressionType[v.Length];
                for (int i = 0; i < v.Length; i++)
                {
                    t[i]
                    = (CompressionType)v[i];
                }
                return t;
            }
        }

        /// <exclude />
        [System.ComponentModel.Category("Settings")]
        [System.ComponentModel.Description("Get the raw binary content of the stream.")]
        public byte[] GetData()
        {
            // Returns the stored, still encoded bytes.
            return WebAlvetor.ABCpdf14.Internal.XUtils.KeepAlive<byte[]>(this, this.mStreamObj.GetData());
        }

        /// <exclude />
        [System.ComponentModel.Category("Settings")]
        [System.ComponentModel.Description("Get the decompressed binary content of the stream as a byte array.")]
        public byte[] GetData(bool decompressed)
        {
            // With false this is the same as GetData(); with true the stream is decoded.
            if (decompressed == false)
            {
                return GetData();
            }
            // First call has no destination, so it only measures the decompressed length; the
            // second call fills an array of exactly that size.
            int len = CopyDecompressedData();
            byte[] returnValue = new byte[len];
            CopyDecompressedData(returnValue, 0, len);
            // Frees the cached decompressed data once it has been copied into the returned array.
            ClearCachedDecompressed();
            return returnValue;
        }

        /// <exclude />
        [System.ComponentModel.Category("Settings")]
        [System.ComponentModel.Description("Copy the decompressed binary content of the stream into a byte array.")]
        public int CopyDecompressedData(byte[] destination = null, int startIndex = 0, int maxLength = 2147483647)
        {
            // The decoded data is held in a disposable buffer, which is released when the using
            // block ends, also when it throws.
            using (WebAlvetor.ABCpdf14.Internal.DecompressedStream ds = GetStreamRawData(false))
            {
                if (null == ds)
                {
                    throw new System.ArgumentException("StreamObject.CopyDecompressedData: could not get data for ID " + this.ID + ".");
                }
                // A null data pointer counts as zero bytes, so an empty stream returns 0 and
                // copies nothing.
                uint u = ds.Data == System.IntPtr.Zero ? 0 : ds.Size;
                // Sizes above int.MaxValue cannot be addressed by a managed array, so they throw
                // instead of being truncated.
                if (u > int.MaxValue)
                {
                    throw new System.ArgumentException("StreamObject.CopyDecompressedData: decompressed data exceeds 2GB for ID " + this.ID + ".");
                }
                // The result is capped by maxLength; e.g. 5000 decoded bytes with maxLength 1000
                // copy and return 1000.
                int len = System.Math.Min((int)u, maxLength);
                // With a null destination nothing is copied, but the length is still returned,
                // which GetData(true) uses for measuring.
                if (u > 0 && destination != null)
                {
                    WebAlvetor.ABCpdf14.Internal.SafeUtils.Marshal_Copy(ds.Data, destination, startIndex, len);
                }
                return len;
            }
        }

        /// <exclude />
        [System.ComponentModel.Category("Settings")]
        [System.ComponentModel.Description("Set the raw binary content of the stream from data held in another StreamObject.")]
        public virtual void SetData(StreamObject value)
        {
            // Copies raw (encoded) data from another stream's native object.
            this.mStreamObj.CopyData(value.mStreamObj);
            System.GC.KeepAlive(this);
        }

        /// <exclude />
        [System.ComponentModel.Category("Settings")]
        [System.ComponentModel.Description("Set the raw binary content of the stream.")]
        public virtual void SetData(byte[] value)
        {
            this.mStreamObj.SetData(value);
            System.GC.KeepAlive(this);
        }

        /// <exclude />
        [System.ComponentModel.Category("Settings")]
        [System.ComponentModel.Description("Set the raw binary content of the stream.")]
        public virtual void SetData(byte[] buffer, int index, int count)
        {
            this.mStreamObj.SetData(buffer, index, count);
            System.GC.KeepAlive(this);
        }

        /// <exclude />
        [System.ComponentModel.Category("Settings")]
        [System.ComponentModel.Description("Set the raw binary content of the stream.")]
        public virtual void SetData(byte[] buffer, bool clearFirst)
        {
            // With clearFirst, data and compression settings are reset before the new bytes are
            // stored.
            if (clearFirst)
            {
                this.ClearData();
            }
            SetData(buffer);
        }

        /// <exclude />
        [System.ComponentModel.Category("Settings")]
        [System.ComponentModel.Description("Set the raw binary content of the stream.")]
        public virtual void SetData(byte[] buffer, int index, int count, bool clearFirst)
        {
            if (clearFirst)
            {
                this.ClearData();
            }
            SetData(buffer, index, count);
        }

        /// <exclude />
        internal virtual void CopyDataTo(int dataIndex, byte[] value, int index, int count)
        {
            this.mStreamObj.CopyDataTo(dataIndex, value, index, count);
            System.GC.KeepAlive(this);
        }

        /// <exclude />
        [System.ComponentModel.Category("Settings")]
        [System.ComponentModel.Description("Set the raw binary content of the stream from data embedded in a file.")]
        public void SetFile(string path)
        {
            byte[] buffer;
            // A PDFException from the read is rethrown unchanged. Any other exception is converted
            // by PDFException.Transcode, so callers only need to catch PDFException.
            try
            {
                buffer = WebAlvetor.ABCpdf14.Internal.FileUtils.ReadDataFromFile(path);
            }
            catch (WebAlvetor.ABCpdf14.PDFException)
            {
                throw;
            }
            catch (System.Exception e)
            {
                throw WebAlvetor.ABCpdf14.PDFException.Transcode(e, false);
            }
            SetData(buffer);
        }

        /// <exclude />
        [System.ComponentModel.Category("Settings")]
        [System.ComponentModel.Description("Get the raw content of the stream as a string.")]
        public string GetText()
        {
            return WebAlvetor.ABCpdf14.Internal.XUtils.KeepAlive<string>(this, this.mStreamObj.GetText());
        }

        /// <exclude />
        [System.ComponentModel.Category("Settings")]
        [System.ComponentModel.Description("Set the raw content of the stream as a string.")]
        public void SetText(string value)
        {
            this.mStreamObj.SetText(value);
            System.GC.KeepAlive(this);
        }

        /// <exclude />
        [System.ComponentModel.Category("Settings")]
        [System.ComponentModel.Description("Compress the data in the stream.")]
        public void Compress()
        {
            this.mStreamObj.Compress();
            System.GC.KeepAlive(this);
        }

        /// <exclude />
        [System.ComponentModel.Category("Settings")]
        [System.ComponentModel.Description("Compress the data in the stream using Flate compression.")]
        public bool CompressFlate()
        {
            return CompressFlate(false);
        }

        /// <exclude />
        [System.ComponentModel.Category("Settings")]
        [System.ComponentModel.Description("Compress the data in the stream using Flate compression.")]
        public bool CompressFlate(bool force)
        {
            // The shorter overloads pass force as false and -1 as the compression level
            // percentage.
            return CompressFlate(force, -1);
        }

        internal bool CompressFlate(bool force, int compressionLevelPercentage)
        {
            return WebAlvetor.ABCpdf14.Internal.XUtils.KeepAlive<bool>(this, this.mStreamObj.CompressFlate(force, compressionLevelPercentage));
        }

        /// <exclude />
        [System.ComponentModel.Category("Settings")]
        [System.ComponentModel.Description("Compress the data in the stream using ASCII Hex compression.")]
        public bool CompressAsciiHex()
        {
            return CompressAsciiHex(false);
        }

        /// <exclude />
        [System.ComponentModel.Category("Settings")]
        [System.ComponentModel.Description("Compress the data in the stream using ASCII Hex compression.")]
        public bool CompressAsciiHex(bool force)
        {
            return WebAlvetor.ABCpdf14.Internal.XUtils.KeepAlive<bool>(this, this.mStreamObj.CompressAsciiHex(force));
        }

        /// <exclude />
        [System.ComponentModel.Category("Settings")]
        [System.ComponentModel.Description("Compress the data in the stream using ASCII85 (Base85) compression.")]
        public bool CompressAscii85()
        {
            return CompressAscii85(false);
        }

        /// <exclude />
        [System.ComponentModel.Category("Settings")]
        [System.ComponentModel.Description("Compress the data in the stream using ASCII85 (Base85) compression.")]
        public bool CompressAscii85(bool force)
        {
            return WebAlvetor.ABCpdf14.Internal.XUtils.KeepAlive<bool>(this, this.mStreamObj.CompressAscii85(force));
        }

        /// <exclude />
        [System.ComponentModel.Category("Settings")]
        [System.ComponentModel.Description("Compress the data in the stream using run length compression.")]
        public bool CompressRunLength()
        {
            return CompressRunLength(false);
        }

        /// <exclude />
        [System.ComponentModel.Category("Settings")]
        [System.ComponentModel.Description("Compress the data in the stream using run length compression.")]
        public bool CompressRunLength(bool force)
        {
            return WebAlvetor.ABCpdf14.Internal.XUtils.KeepAlive<bool>(this, this.mStreamObj.CompressRunLength(force));
        }

        /// <exclude />
        [System.ComponentModel.Category("Settings")]
        [System.ComponentModel.Description("Decompress the data in the stream.")]
        public bool Decompress()
        {
            return WebAlvetor.ABCpdf14.Internal.XUtils.KeepAlive<bool>(this, this.mStreamObj.Decompress());
        }

        /// <exclude />
        [System.ComponentModel.Category("Settings")]
        [System.ComponentModel.Description("Clear the data and compression settings for the stream.")]
        public void ClearData()
        {
            this.mStreamObj.ClearData();
            System.GC.KeepAlive(this);
        }

        /// <exclude />
        [System.ComponentModel.Category("Settings")]
        [System.ComponentModel.Description("Clear the cached, decompressed data for the stream.")]
        public void ClearCachedDecompressed()
        {
            // Clears only the cached decoded copy on the indirect object; the stored stream data
            // is not changed.
            this.mIndirectObject.ClearStreamRawData();
            System.GC.KeepAlive(this);
        }

        /// <summary>
        /// Builds typed StreamObject wrappers for the given IDs through the generic base helper.
        /// </summary>
        internal static StreamObject[] MakeArray(int[] inIDs, ObjectSoup inObjects)
        {
            return MakeArray<StreamObject>(inIDs, inObjects);
        }

    }

    #endregion

    #region TextAnnotation

    /// <summary>
    /// Text (note) annotation with an optional popup window.
    /// </summary>
    public class TextAnnotation : Annotation
    {

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private WebAlvetor.ABCpdf13.Elements.TextAnnotationElement textElement;

        /// <summary>
        /// rect1 becomes the annotation's Rect. A non-null rect2 adds a popup whose rectangle is
        /// rect2.
        /// </summary>
        public TextAnnotation(Doc doc, XRect rect1, XRect rect2, string contents)
            : base(doc, am.bkh(-420780834))
        {
            this.SetTextElement(
            new WebAlvetor.ABCpdf13.Elements.TextAnnotationElement(AnnotationElement.Object));
            this.TextElement.EntryRect = new WebAlvetor.ABCpdf13.Elements.RectangleElement(WebAlvetor.ABCpdf13.Atoms.ArrayAtom.FromXRect(rect1), this);
            // Name is set to a fixed icon name, whatever the contents are.
            this.TextElement.EntryName = am.bkh(-420780861);
            this.TextElement.EntryContents = contents;
            if (rect2 != null)
            {
                // The popup is given this annotation's object ID as its parent, and its element is
                // stored in this annotation's Popup entry.
                PopupAnnotation
                popupAnnotation = new PopupAnnotation(doc, rect2, AnnotationElement.Object.ID);
                this.TextElement.EntryPopup = popupAnnotation.PopUpElement;
            }
        }

        internal TextAnnotation(WebAlvetor.ABCpdf14.Internal.NIndirectObject inIndirectObject, ObjectSoup objects)
            : base(inIndirectObject, objects)
        {
            this.SetTextElement(
            new WebAlvetor.ABCpdf13.Elements.TextAnnotationElement(this));
        }

        public WebAlvetor.ABCpdf13.Elements.TextAnnotationElement TextElement
        {
            get
            {
                return this.textElement;
            }
        }

        private void SetTextElement(WebAlvetor.ABCpdf13.Elements.TextAnnotationElement element)
        {
            this.textElement = element;
        }

    }

    #endregion

    #region TextFieldAnnotation

    /// <summary>
    /// Widget annotation for a text field; only Rect is set beyond what the WidgetAnnotation base
    /// sets up.
    /// </summary>
    public class TextFieldAnnotation : WidgetAnnotation
    {

        public TextFieldAnnotation(Doc doc, XRect rect)
            : base(
            doc)
        {
            // WidgetElement comes from the base constructor, so it exists by the time Rect is
            // assigned here.
            this.WidgetElement.EntryRect = new WebAlvetor.ABCpdf13.Elements.RectangleElement(WebAlvetor.ABCpdf13.Atoms.ArrayAtom.FromXRect(rect), this);
        }

        internal TextFieldAnnotation(WebAlvetor.ABCpdf14.Internal.NIndirectObject inIndirectObject, ObjectSoup objects)
            : base(inIndirectObject, objects)
        {
        }

    }

    #endregion

}
