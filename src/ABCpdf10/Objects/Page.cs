/*
 * Wraps one PDF page object held in an object soup and exposes its page-level properties, boxes,
 * resources and content operations. Most members work in one of two ways: they read or write the
 * native indirect object through ObjectMethod codes, or they go through the owning Doc's
 * string-keyed GetInfo and SetInfo settings. After native calls they call GC.KeepAlive so the
 * wrapper stays reachable until the call returns. GetText and GetBitmap temporarily swap the
 * page's "Page.Contents" and restore it in a finally block. StampFormXObjects chains
 * GetResourceMap, Flatten and GetLayers to merge the content into one stream and then inline form
 * XObjects, pass after pass, until no unmarked form is found.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using WebAlvetor.ABCpdf10.Atoms;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf10.Objects
{
    /// <summary>
    /// A page of the document.
    /// </summary>
    [Category("Component"),
    Description("A visible page within the document.")]
    public class Page : IndirectObject, IEquatable<Page>
    {
        #region members

        // members
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] internal XRect mMediaBox;
        /// <summary>
        /// These box caches, like mMediaBox above, are created on first access by the matching
        /// property. With a Doc they carry a synchronizer that moves values between the wrapper and
        /// the document; without one they are filled straight from the native object. Dispose
        /// releases and clears each one.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] internal XRect mCropBox;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] internal XRect mTrimBox;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] internal XRect mArtBox;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] internal XRect mBleedBox;

        #endregion

        #region internal construction

        /// <summary>
        /// The native object and soup are handed to the base class. Members below read the soup
        /// through mObjects and reject or short-circuit a page whose soup is null.
        /// </summary>
        internal Page(WebAlvetor.ABCpdf14.Internal.NIndirectObject inIndirectObject, ObjectSoup objects) 
        : base(inIndirectObject, objects)
        {
        }

        #endregion

        #region general methods

        /// <summary>
        /// Test whether the two Pages are the same.
        /// </summary>
        [Category("Settings"),
        Description("Test whether the two Pages are the same.")]
        public bool Equals(Page other)
        {
            // Equality is left entirely to the base IndirectObject comparison, because Page adds
            // no identity of its own.
            return base.Equals(other);
        }

        #endregion

        #region public properties

        ///<summary>
        ///The parent of this page.
        ///</summary>
        [Category("Settings"),
        Description("The parent of this page.")]
        public Pages Parent
        { 
            get { 
                // The Parent entry is read as an object ID and looked up in the soup. The as cast
                // yields null when that entry isn't a Pages node, and a page with no soup also
                // gives null. KeepAlive holds this page until the native read has returned.
                return mObjects == null ? null : mObjects[ XUtils.KeepAlive(this, mIndirectObject.get_PropInt32(ObjectMethod.Parent, 0)) ] as Pages;
            }
        }

        /// <summary>
        /// The number of degrees to rotate the page before display. Should be a multiple of 90.
        /// </summary>
        [Category("Settings"),
        Description("The number of degrees to rotate the page before display. Should be a multiple of 90.")]
        public int Rotation { 
            get { 
                // The value comes straight from the native Rotate property. Neither this getter
                // nor the setter checks that it is a multiple of 90.
                return XUtils.KeepAlive(this, mIndirectObject.get_PropInt32(ObjectMethod.Rotate, 0));
            }
            set {
                // The value is stored unchanged, so keeping it to multiples of 90 is up to the
                // caller.
                mIndirectObject.set_PropInt32(ObjectMethod.Rotate, 0, value);
                GC.KeepAlive(this);
            }
        }

        /// <summary>
        /// The page number (one is the first page).
        /// </summary>
        [Category("Settings"),
        Description("The page number (one is the first page).")]
        public int PageNumber { 
            get { 
                Doc doc = Doc;
                // A page with no Doc reports 0, which can't be confused with a real number because
                // numbering starts at one. The lookup is by object ID, so it gives the page's
                // current position rather than a stored number.
                return doc == null ? 0 : XUtils.KeepAlive(doc, doc.mDoc.GetPageNumberByID( ID ));
            }
        }

        /// <summary>
        /// Detaches a content stream from the page.
        /// </summary>
        [Category("Settings"),
        Description("Detaches a content stream from the page.")]
        public void Detach(StreamObject layer)
        {
            // A null layer does nothing. Otherwise removal goes through the Doc's Layer.Remove
            // setting, using the stream's object ID.
            if (layer == null) return;
            Doc.SetInfo(ID, "Layer.Remove", layer.ID);
        }

        /// <summary>
        /// Gets all the named separations referenced by the page.
        /// </summary>
        [Category("Settings"),
        Description("Gets all the named separations referenced by the page.")]
        public string[] GetNamedSeparations()
        {
            // The native property returns all separation names in one escaped string.
            // UnescapeStringToStringArray splits that string into the array, using "/Separations"
            // as the key it is given.
            string updates = mIndirectObject.get_PropString(ObjectMethod.Separations, 0);
            GC.KeepAlive(this);
            return Utilities.UnescapeStringToStringArray(updates, "/Separations");
        }

        /// <summary>
        /// Gets all the content Layers for the page.
        /// </summary>
        [Category("Settings"),
        Description("Gets all the content Layers for the page.")]
        public StreamObject[] GetLayers()
        {
            // Layers and annotations both come back from the native object as a string of object
            // IDs. StringToIntArray parses it, and MakeArray resolves each ID in the soup to the
            // wrapper type.
            string s = mIndirectObject.get_PropString(ObjectMethod.Layers, 0);
            GC.KeepAlive(this);
            return StreamObject.MakeArray(Utilities.StringToIntArray(s), mObjects);
        }

        /// <summary>
        /// Gets all the Annotations on the page.
        /// </summary>
        [Category("Settings"),
        Description("Gets all the Annotations on the page.")]
        public Annotation[] GetAnnotations()
        {
            string s = mIndirectObject.get_PropString(ObjectMethod.Annotations, 0);
            GC.KeepAlive(this);
            return Annotation.MakeArray(Utilities.StringToIntArray(s), mObjects);
        }

        #endregion

        #region public Recolor methods

        /// <summary>
        /// Converts the page from one color space to another.
        /// </summary>
        [Category("Operation"),
        Description("Converts the page from one color space to another.")]
        public void Recolor(ColorSpace newSpace, bool convertAnnotations)
        {
            // The ID list isn't requested, so the internal overload gets a false flag and its null
            // out value is discarded.
            int[] recoloredPixMapIDs;
            Recolor(newSpace, convertAnnotations, false, out recoloredPixMapIDs);
        }

        /// <summary>
        /// Converts the page from one color space to another. 
        /// It is necessary to convert any PixMaps first, or use RecolorContentOps if appropriate.
        /// </summary>
        [Category("Operation"),
        Description("Converts the page from one color space to another.")]
        public void Recolor(ColorSpace newSpace, bool convertAnnotations, out PixMap[] recoloredPixMaps)
        {
            int[] recoloredPixMapIDs;
            // Requesting IDs makes the internal overload return the recolored image IDs, which are
            // then resolved to PixMap wrappers. If the native call returned nothing, the null ID
            // array is passed on to MakeArray as is.
            Recolor(newSpace, convertAnnotations, true, out recoloredPixMapIDs);
            recoloredPixMaps = PixMap.MakeArray(recoloredPixMapIDs, mObjects);
        }

        /// <summary>
        /// Shared by both public overloads. It registers the target color space, invokes the native
        /// Recolor method with that space's ID, and optionally parses the returned ID list.
        /// </summary>
        internal void Recolor(ColorSpace newSpace, bool convertAnnotations, bool getRecoloredPixMapIDs, out int[] recoloredPixMapIDs)
        {
            // The soup is needed both to register the color space and to resolve returned IDs, so
            // a page that belongs to no soup is rejected.
            if (mObjects == null) throw WebAlvetor.ABCpdf14.PDFException.Create("Object must belong to a soup.");

            int colorSpaceID; 
            // A color space not yet in the soup is added first so the native call can refer to it
            // by ID. One already present is referenced by its existing ID, so it isn't added
            // twice.
            if (!mObjects.Contains(newSpace)) {
                colorSpaceID = mObjects.Add(newSpace);
            } else {
                colorSpaceID = newSpace.ID;
            }
            // GetFlags encodes only whether the ID list is wanted. The parameter string leaves
            // every other option empty or zero and passes through just convertAnnotations.
            int flags = WebAlvetor.ABCpdf14.Operations.RecolorOperation.GetFlags(getRecoloredPixMapIDs);
            string parameters = WebAlvetor.ABCpdf14.Operations.RecolorOperation.EncodeParameters(null, null, null, null, 0, 0, null, 0, 0, convertAnnotations, false);
            string updates = mIndirectObject.InvokeMethod(ObjectMethod.Recolor, colorSpaceID, flags, parameters);
            GC.KeepAlive(this);
            // The update string is parsed only when IDs were asked for. In every other case,
            // including a null reply, the out value is null.
            if (updates != null && getRecoloredPixMapIDs) {
                recoloredPixMapIDs = Utilities.StringToIntArray(updates);
            } else {
                recoloredPixMapIDs = null;
            }
        }

        #endregion

        #region DeInline methods

        /// <summary>
        /// Makes any inline images into external images.
        /// </summary>
        [Category("Operation"),
        Description("Makes any inline images into external images.")]
        public void DeInline(bool convertAnnotations)
        {
            int[] externalizedPixMapIDs;
            DeInline(convertAnnotations, false, out externalizedPixMapIDs);
        }

        /// <summary>
        /// Makes any inline images into external images. Return the extracted images.
        /// </summary>
        [Category("Operation"),
        Description("Makes any inline images into external images. Return the extracted images.")]
        public void DeInline(bool convertAnnotations, out PixMap[] detachedPixMaps)
        {
            int[] externalizedPixMapIDs;
            DeInline(convertAnnotations, true, out externalizedPixMapIDs);
            detachedPixMaps = PixMap.MakeArray(externalizedPixMapIDs, mObjects);
        }

        internal void DeInline(bool convertAnnotations, bool getExternalizedPixMapIDs, out int[] externalizedPixMapIDs)
        {
            if (mObjects == null) throw WebAlvetor.ABCpdf14.PDFException.Create("Object must belong to a soup.");

            // Bit 0 selects annotation conversion, and bit 24 (0x1000000) asks the native call to
            // report the externalized image IDs. Example: convertAnnotations true with IDs wanted
            // gives 0x1000001; both false gives 0.
            int flags =  (convertAnnotations ? 1 : 0) | 
                         (getExternalizedPixMapIDs ? 0x1000000 : 0);
            // No target object is involved, so 0 is passed with the flags and no parameter string.
            string updates = mIndirectObject.InvokeMethod(ObjectMethod.ExternalizeInlineImages, 0, flags, null);
            GC.KeepAlive(this);
            // As with Recolor, the out array is filled only when IDs were requested and a reply
            // came back; otherwise it is null.
            if (updates != null && getExternalizedPixMapIDs) {
                externalizedPixMapIDs = Utilities.StringToIntArray(updates);
            } else {
                externalizedPixMapIDs = null;    
            }
        }

        #endregion

        #region VectorizeText method

        /// <summary>
        /// Replaces the content stream of a page containing text to one containing glyph outlines.
        /// </summary>
        [Category("Operation"),
        Description("Replaces the content stream of a page containing text to one containing glyph outlines.")]
        public void VectorizeText()
        {
            // This uses the same soup check as Recolor and DeInline. The native call gets flag 1,
            // and its returned string is ignored.
            if (mObjects == null) throw WebAlvetor.ABCpdf14.PDFException.Create("Object must belong to a soup.");

            mIndirectObject.InvokeMethod(ObjectMethod.VectorizeText, 0, 1, null);
            GC.KeepAlive(this);
        }

        #endregion
        
        #region get/set pages

        /// <summary>
        /// Each ID is resolved through the shared generic helper into a Page wrapper from the given
        /// soup.
        /// </summary>
        internal static Page[] MakeArray(Int32[] inIDs, ObjectSoup inObjects)
        {
            return IndirectObject.MakeArray<Page>(inIDs, inObjects);
        }

        /// <summary>
        /// Different types of content that can be returned.
        /// </summary>
        public enum TextType {
            /// <summary>
            /// Plain text.
            /// </summary>
            Text,
            /// <summary>
            /// Raw content as text. Not very useful in normal situations. 
            /// </summary>
            RawText,
            /// <summary>
            /// SVG.
            /// </summary>
            Svg,
            /// <summary>
            /// RawText as XML.
            /// </summary>
            SvgPlus,
            /// <summary>
            /// RawText as XML. Slightly more human readable.
            /// </summary>
            SvgPlus2
        }

        /// <summary>
        /// Extract content from the current page in a specified format.
        /// </summary>
        [Category("Operation"),
        Description("Extract content from the current page in a specified format.")]
        public string GetText(TextType type, bool includeAnnotations)
        {
            // This overload turns on paths, text, images and colors and leaves only the annotation
            // switch to the caller. No layer list is passed, so the page's own contents are read.
            return GetText(type, new PageTextParams(includeAnnotations, true, true, true, true), null);
        }

        /// <summary>
        /// Extract content from the current page in a specified format.
        /// </summary>
        [Category("Operation"),
        Description("Extract content from the current page in a specified format.")]
        public string GetText(TextType type, bool includeAnnotations, bool includePaths, bool includeText, bool includeImages, bool includeColors)
        {
            return GetText(type, new PageTextParams(includeAnnotations, includePaths, includeText, includeImages, includeColors), null);
        }

        /// <summary>
        /// Extract content from selected layers of the current page in a specified format.
        /// </summary>
        [Category("Operation"),
        Description("Extract content from selected layers of the current page in a specified format.")]
        public string GetText(TextType type, bool includeAnnotations, bool includePaths, bool includeText, bool includeImages, bool includeColors, Layer[] layers)
        {
            // The chosen layers are turned into an array of references that replaces the page
            // contents only for the duration of the extraction.
            return GetText(type, new PageTextParams(includeAnnotations, includePaths, includeText, includeImages, includeColors), LayersToContents(layers));
        }

        internal static string LayersToContents(Layer[] layers)
        {
            // Each layer becomes a reference atom in one array, and the array's string form is
            // returned before the using block disposes it. A null layer list yields the string of
            // an empty array.
            using (ArrayAtom arr = new ArrayAtom()) {
                if (layers != null) foreach (Layer layer in layers) arr.Add(new RefAtom(layer));
                return arr.ToString();
            }
        }

        /// <summary>
        /// When contents is given, the current Page.Contents value is saved, replaced for the
        /// extraction, and put back in the finally block even if extraction throws. When contents
        /// is null the page is left untouched. A page without a Doc is rejected up front.
        /// </summary>
        internal string GetText(TextType type, PageTextParams textParams, string contents)
        {
            Doc doc = Doc;
            if (doc == null) throw new NullReferenceException("Page must have a Doc.");
            string layerOrder = null;
            try {
                if (contents != null) {
                    // layerOrder stays null unless the swap happens, so the finally block restores
                    // only what was actually changed.
                    layerOrder = doc.GetInfo(ID, "Page.Contents");
                    doc.SetInfo(ID, "Page.Contents", contents);
                }
                int flags = textParams.Flags;
                // A type outside the listed cases leaves the result as the empty string.
                string updates = String.Empty;
                switch (type) {
                    // Plain text is taken from the Doc through the text operation, which receives
                    // only the annotation switch. The other formats read a native content property
                    // of this page using the flags built from textParams.
                    case TextType.Text: updates = WebAlvetor.ABCpdf10.Operations.TextOperation.GetPageText(doc, textParams.IncludeAnnotations);
                        break;
                    case TextType.RawText: updates = mIndirectObject.get_PropString(ObjectMethod.ContentAsText, flags);
                        break;
                    case TextType.Svg: updates = mIndirectObject.get_PropString(ObjectMethod.ContentAsSvg, flags);
                        break;
                    case TextType.SvgPlus: updates = mIndirectObject.get_PropString(ObjectMethod.ContentAsSvgPlus, flags);
                        break;
					case TextType.SvgPlus2: updates = mIndirectObject.get_PropString(ObjectMethod.ContentAsSvgPlus2, flags);
                        break;
                }
                GC.KeepAlive(this);
                return updates;
            } finally {
                if (layerOrder != null) {
                    doc.SetInfo(ID, "Page.Contents", layerOrder);
                }
            }
        }

        internal string GetText(string type)
        {
            TextType textType = TextType.Text;
            // If the name is empty or can't be parsed, textType keeps its Text default, so this
            // falls back to plain text with annotations included.
            GetTextType(type, ref textType);
            return GetText(textType, true);
        }

        internal static bool GetTextType(string type, ref TextType textType)
        {
            // Null or empty input returns false without touching textType. Slashes are turned into
            // plus signs before the enum parse is attempted.
            if (String.IsNullOrEmpty(type)) return false;
            type = type.Replace("/", "+");
            return Utilities.TryParseEnum(type, null, ref textType);
        }

        #endregion

        #region FormXObject methods

        /// <summary>
        /// Flatten and compress the page content stream.
        /// </summary>
        [Category("Operation"),
        Description("Flatten and compress the page content stream.")]
        public bool Flatten(bool force)
        {
            // This is the same as the two-argument overload with compression turned on.
            return Flatten(force, true);
        }

        /// <summary>
        /// Flatten and compress the page content stream.
        /// </summary>
        [Category("Operation"),
        Description("Flatten and compress the page content stream.")]
        public bool Flatten(bool force, bool compress)
        {
            // The Doc's current page is saved and restored in the finally block. That matters
            // because the non-forced path works by making this page current and calling
            // Doc.Flatten. With force, the merge is done here by GetFlattenedPage instead. Any
            // exception is dropped. Success is judged afterwards from the content-stream count: at
            // most one stream means the page counts as flat.
            Doc doc = Doc;
            int page = doc.Page;
            try {
                if (!force) {
                    doc.Page = ID;
                    doc.Flatten();
                }
                if (force) GetFlattenedPage(compress);
            } catch (Exception) {
            } finally {
                doc.Page = page;
            }
            return doc.GetInfoInt(ID, "Size") <= 1;
        }

        /// <summary>
        /// Merges all of the page's content streams into one new stream and records it as the
        /// page's flattened content. When there is at most one stream, it returns the existing
        /// single stream instead.
        /// </summary>
        private StreamObject GetFlattenedPage(bool compress)
        {
            StreamObject so = null;
            Doc doc = Doc;
            // Size is the number of content streams. With one or none there is nothing to merge,
            // and the fallback below picks the existing stream.
            int numStreams = doc.GetInfoInt(ID, "Size");
            if (numStreams > 1) {
                
                int totalLength = 0;
                List<byte[]> byteArrays = new List<byte[]>();
                byte[] space = null;
                for (int a = 0; a < numStreams; a++) {
                    int so_n = doc.GetInfoInt(ID, "Contents[" + a.ToString() + "].ID");
                    StreamObject so_a = (StreamObject) doc.ObjectSoup[so_n];
                    // Each stream is decompressed in place before its bytes are read. One that
                    // can't be decompressed aborts the whole merge with an exception.
                    if (!so_a.Decompress()) throw WebAlvetor.ABCpdf14.PDFException.Create("Cannot decompress page content.");
                    byte[] data = so_a.GetData();
                    
                    // checks
                    int l = data.Length;
                    // Empty streams are skipped entirely, so they never cause a separator to be
                    // added.
                    if (l == 0) continue;
                    int c = (char) data[0];
                    // A single space is inserted between two chunks only when the previous chunk
                    // ends, and the next one begins, with a non-whitespace byte. This keeps tokens
                    // from adjacent streams from fusing. Example: "...Q" followed by "q ..."
                    // becomes "...Q q ...", while "...Q\n" followed by "q" gets nothing extra. The
                    // same one-byte array is reused for every gap.
                    if (byteArrays.Count > 0 && !Char.IsWhiteSpace((char) c)) {
                        byte[] prev = byteArrays[byteArrays.Count - 1];
                        int p = (char) prev[prev.Length - 1];
                        if (!Char.IsWhiteSpace((char) p)) {
                            if (space == null) space = new byte[]{32}; 
                            byteArrays.Add(space);
                            totalLength += space.Length;
                        }
                    }

                    byteArrays.Add(data);
                    totalLength += l;
                }

                // The total length was summed alongside the chunks, so one buffer of exactly that
                // size holds all chunks copied end to end in stream order.
                byte[] bytes = new byte[totalLength];
                int byteArraysCount = byteArrays.Count;
                int copyIndex = 0;
                for (int i = 0; i < byteArraysCount; i++) {
                    byteArrays[i].CopyTo(bytes, copyIndex);
                    copyIndex += byteArrays[i].Length;
                }

                // The merged bytes become a new stream in the soup. It is recorded as the page's
                // flattened content before being optionally compressed.
                so = new StreamObject(doc.ObjectSoup, bytes);
                doc.SetInfo(ID, "Layer.Internal.FlattenedContent", so.ID);
                if (compress) so.CompressFlate();
            }
            // Reached when there was at most one stream. The Contents entry is used first, falling
            // back to the stored flattened content when that entry is 0. The as cast gives null if
            // neither resolves to a stream. Compression is applied only when asked for and not
            // already done.
            if (so == null) {
                int so_t = doc.GetInfoInt(ID, "Contents");
                if (so_t == 0) so_t = doc.GetInfoInt(ID, "Layer.Internal.FlattenedContent");
                so = doc.ObjectSoup[so_t] as StreamObject;
                if (so != null && compress && !so.Compressed) so.CompressFlate();
            }
            return so;
        }

        /// <summary>
        /// Get all the resources of a named type, optionally including any used by referenced objects.
        /// </summary>
        [Category("Operation"),
        Description("Get all the resources of a named type, optionally including any used by referenced objects.")]
        public ISet<Atom> GetResourcesByType(string type, bool annotations, bool xobjects, bool patterns, bool parents, ISet<int> skip)
        {
            // A null skip set is replaced by a new empty one. Results go into a fresh HashSet, and
            // no name map is requested from the traversal.
            if (skip == null) skip = new SortedSet<int>();
            ISet<Atom> set = new HashSet<Atom>();
            GetResourcesByType(ID, type, annotations, xobjects, patterns, parents, skip, set, null);
            return set;
        }
        
        /// <summary>
        /// Get a dictionary mapping the names of a particular type of resource to Atoms.
        /// </summary>
        [Category("Operation"),
        Description("Get a dictionary mapping the names of a particular type of resource to Atoms.")]
        public IDictionary<string, Atom> GetResourceMap(int id, string type)
        {
            // The id argument may name any object, not only this page. This overload follows
            // parents but not annotations, XObjects or patterns, and it asks for a name-to-atom
            // map rather than a set.
            ISet<int> skip = new SortedSet<int>();
            IDictionary<string, Atom> result = new Dictionary<string, Atom>();
            GetResourcesByType(id, type, false, false, false, true, skip, null, result);
            return result;
        }
        
        /// <summary>
        /// Get a dictionary mapping the names of a particular type of resource to Atoms.
        /// </summary>
        [Category("Operation"),
        Description("Get a dictionary mapping the names of a particular type of resource to Atoms.")]
        public IDictionary<string, Atom> GetResourceMap(int id, string type, bool includeAnnots, bool includeXObj, bool includePatterns, bool includeParents, ISet<int> skip, ISet<Atom> set)
        {
            // This is like the two-argument overload, but every traversal switch is the caller's.
            // The optional set is filled alongside the returned map.
            if (skip == null) skip = new SortedSet<int>();
            IDictionary<string, Atom> result = new Dictionary<string, Atom>();
            GetResourcesByType(id, type, includeAnnots, includeXObj, includePatterns, includeParents, skip, set, result);
            return result;
        }

        /// <summary>
        /// Makes a FormXObject out of the page.
        /// </summary>
        [Category("Operation"),
        Description("Makes a FormXObject out of the page.")]
        public FormXObject MakeFormXObject()
        {
            // The page content is first merged into one compressed stream. The form takes the
            // Doc's CropBox as its bounding box, rather than this page's own CropBox property, and
            // receives a clone of the page's Resources entry when there is one.
            StreamObject so = GetFlattenedPage(true);
            FormXObject xObject = new FormXObject(Doc.ObjectSoup);
            xObject.BBox = Doc.CropBox;
            Atom resources = Atom.GetItem(Atom, "Resources");
            if (resources != null) {
                Atom.SetItem(xObject.Atom, "Resources", resources.Clone());
            }
            if (so != null) {
                // The merged stream is decompressed just long enough to copy its bytes into the
                // form, and then both streams are Flate-compressed.
                so.Decompress();
                xObject.SetData(so.GetData());
                so.CompressFlate();
                xObject.CompressFlate();
            }
            return xObject;
        }

        /// <summary>
        /// Removes all FormXObjects from the page by embedding them into the content.
        /// </summary>
        [Category("Operation"),
        Description("Removes all FormXObjects from the page by embedding them into the content.")]
        public int StampFormXObjects(bool force)
        {
            Doc doc = Doc;
            Page page = this;
            // Because throwOnError is fixed at true, each failure below throws rather than
            // returning the partial count.
            const bool throwOnError = true;
            int count = 0;
            ArrayAtom layer = null;
            StreamObject stream = null;
            // Each pass embeds the forms currently reachable from the page's XObject resources.
            // Embedding copies a form's own resources, including nested XObjects, into the page,
            // so a later pass can find forms nested one level deeper. Running more than 1000
            // passes is treated as runaway nesting.
            for (int loop = 0; ; loop++) {
                if (loop > 1000) {
                    if (throwOnError) throw new Exception("Too many nested forms.");
                    return count;
                }
                // The XObject map is re-read on every pass because the previous pass may have
                // added entries. Only entries that resolve to a FormXObject are considered; images
                // and other XObjects are left alone.
                IDictionary<string, Atom> xobjects = page.GetResourceMap(page.ID, "XObject");
                IDictionary<string, FormXObject> forms = new Dictionary<string, FormXObject>();
                foreach (KeyValuePair<string, Atom> pair in xobjects) {
                    FormXObject xObject = page.ResolveObj(pair.Value) as FormXObject;
                    if (xObject != null) {
                        // Forms marked by an earlier pass are skipped unless force is set.
                        if (doc.GetInfo(xObject.ID, "Form.Internal.State") != "EmbeddeInPage" || force) {
                            forms.Add(pair.Key, xObject);
                        }
                    }
                }
                // The loop ends normally only when a pass finds no form left to embed.
                if (forms.Count == 0) break;
                IDictionary<string, ArrayAtom> infos = new Dictionary<string, ArrayAtom>();
                List<string> embedded = new List<string>();
                foreach (KeyValuePair<string, FormXObject> pair in forms) {
                    FormXObject xObject = pair.Value;
                    
                    // get and decompress
                    if (!xObject.Decompress()) {
                        if (throwOnError) throw new Exception("Unable to decompress form.");
                        continue;
                    }
                    // The form body is wrapped so it acts like its Do call. q saves the graphics
                    // state, the optional cm applies the form's Matrix, the BBox becomes an
                    // even-odd clip via "re W* n", and the trailing Q restores the state. Example:
                    // a box at 0 0 sized 100 by 50 with no matrix gives the prefix "q n 0 0 100 50
                    // re W* n ".
                    XRect rect = xObject.BBox;
                    XTransform matrix = xObject.Matrix;

                    // embed as a group
                    string prepend = String.Format(matrix == null ? "q n {0} {1} {2} {3} re W* n " : 
                                                     "q n {4} cm {0} {1} {2} {3} re W* n ",
                                                   NumAtom.Encode(rect.Left), NumAtom.Encode(rect.Bottom),
                                                   NumAtom.Encode(rect.Width), NumAtom.Encode(rect.Height),
                                                   matrix == null ? String.Empty : matrix.ToString());
                    string append = "\nQ\n";
                    int l = xObject.Length;
                    // The buffer is sized from the prefix and suffix string lengths plus the
                    // form's Length, and the three parts are copied in that order. The form is
                    // recompressed once its raw bytes have been copied out.
                    byte[] newData = new byte[prepend.Length + l + append.Length];
                    ObjectUtils.CopyContentStreamToBytes(prepend, 0, newData, 0, prepend.Length);
                    xObject.CopyDataTo(0, newData, prepend.Length, l);
                    ObjectUtils.CopyContentStreamToBytes(append, 0, newData, prepend.Length + l, append.Length);
                    xObject.CompressFlate();

                    // rewrite resources
                    ArrayAtom arr = ArrayAtom.FromContentStream(newData);
                    // For each listed kind, the form's resources are merged into the page's
                    // resources of that kind. The parsed form content is then edited so its
                    // operators use whatever name each resource ends up with on the page.
                    foreach (string resourceType in new string[]{ "ColorSpace", "Pattern", "Font", "Shading", "XObject", "ExtGState" }) {
                        IDictionary<string, Atom> xobjs = xObject.GetResourceMap(resourceType);
                        foreach (KeyValuePair<string, Atom> p in xobjs) {
                            string prop = "Resources[" + resourceType + "]";
                            string oldName = p.Key;
                            string newName = null;
                            int index = 0;
                            while (true) {
                                // Candidates are the original name first, then the name stripped
                                // of trailing digits plus 1, 2, 3 and so on. The search stops at a
                                // page entry holding the identical value, which is reused, or at a
                                // free page name that the form itself doesn't use, where the
                                // resource is added. Example: form font F1 clashes with a
                                // different page F1, and the form also has F2. The candidates run
                                // F1, F1, F2 (passed over if free) and then F3.
                                string stub = oldName.TrimEnd(new char[]{ '1', '2', '3', '4', '5', '6', '7', '8', '9', '0' });
                                newName = index == 0 ? oldName : stub + index.ToString();
                                string existing = doc.GetInfo(page.ID, prop + newName);
                                if (existing == p.Value.ToString()) break;
                                if (existing == String.Empty) {
                                    if (newName == oldName || !xobjs.ContainsKey(newName)) {
                                        doc.SetInfo(page.ID, prop + newName, p.Value.ToString());
                                        break;
                                    }
                                }
                                index++;
                            }
                            // Only a renamed resource needs its content edited. The name operand
                            // sits just before its operator (offset -1), except for Tf, where the
                            // size operand comes between them (offset -2). Only name atoms exactly
                            // matching the old name are rewritten.
                            if (newName != oldName) {
                                IList<Tuple<string, int>> pos = null;
                                int ni = -1;
                                switch (resourceType) {
                                    case "ColorSpace": pos = OpAtom.Find(arr, KeyConstants.kOpCS, KeyConstants.kOpCs); break;
                                    case "Pattern": pos = OpAtom.Find(arr, KeyConstants.kOpScn, KeyConstants.kOpSCN); break;
                                    case "Font": pos = OpAtom.Find(arr, KeyConstants.kOpTf); ni = -2; break;
                                    case "ExtGState": pos = OpAtom.Find(arr, KeyConstants.kOpGs); break;
                                    case "XObject": pos = OpAtom.Find(arr, KeyConstants.kOpDo); break;
                                    case "Shading": pos = OpAtom.Find(arr, KeyConstants.kOpSh); break;
                                }
                                foreach (Tuple<string, int> op in pos) {
                                    int ix = op.Item2 + ni;
                                    NameAtom na = ix >= 0 ? arr[ix] as NameAtom : null;
                                    if (na != null && na.Text == oldName) na.Text = newName;
                                }
                            }
                        }
                    }

                    // record embedded and cache info
                    embedded.Add(pair.Key);
                    // The rewritten operator array is kept under the form's resource name so that
                    // the page's matching Do operators can be swapped for it below.
                    infos[pair.Key] = arr;
                }
                // Only on the first pass is the page flattened to a single uncompressed stream and
                // parsed into layer; later passes keep editing that same parsed array. More than
                // one remaining layer, or one that won't decompress, counts as failure.
                if (layer == null) {
                    if (!page.Flatten(true, false)) {
                        if (throwOnError) throw new Exception("Unable to flatten page.");
                        return count;
                    }
                    StreamObject[] layers = page.GetLayers();
                    if (layers.Length > 1) {
                        if (throwOnError) throw new Exception("Unable to flatten page.");
                        return count;
                    }
                    stream = layers.Length > 0 ? layers[0] : null;
                    if (stream != null && !stream.Decompress()) {
                        if (throwOnError) throw new Exception("Unable to flatten page.");
                        return count;
                    }
                    layer = stream != null ? ArrayAtom.FromContentStream(stream.GetData()) : new ArrayAtom();
                }
                bool changed = false;
                IList<Tuple<string, int>> dos = OpAtom.Find(layer, KeyConstants.kOpDo);
                // Do operators are walked from last to first, so replacing a name-and-Do pair with
                // a longer array doesn't shift the positions still to be visited. A name with no
                // embedded form from this pass is left in place.
                for (int a = dos.Count - 1; a >= 0; a--) {
                    int i = dos[a].Item2 - 1;
                    NameAtom na = i >= 0 ? layer[i] as NameAtom : null;
                    if (na != null) {
                        ArrayAtom arr;
                        infos.TryGetValue(na.Text, out arr);
                        if (arr != null) {
                            layer.RemoveRange(i, 2);
                            layer.InsertRange(i, arr);
                            changed = true;
                        }
                    }
                }
                // The stream's data is rewritten only when something was replaced; it is stored
                // without the serialized array's first and last byte. The stream is compressed on
                // every pass either way.
                if (changed) {
                    byte[] data = layer.GetData();
                    stream.ClearData();
                    stream.SetData(data, 1, data.Length - 2);
                }
                stream.CompressFlate();
                foreach (string embed in embedded) {
                    // Marks each form embedded in this pass, so later passes skip it.
                    doc.SetInfo(forms[embed].ID, "Form.Internal.State", "EmbeddeInPage");
                }
                // The count covers every pass and counts once per resource name, so a form reached
                // under two names counts twice.
                count += embedded.Count;
                // The per-pass operator arrays are disposed here. layer survives across passes and
                // is disposed only after the loop.
                foreach (KeyValuePair<string, ArrayAtom> p in infos) p.Value.Dispose();
                infos = null;
            }
            if (layer != null) { layer.Dispose(); layer = null; }
            return count;
        }

        #endregion

        #region Resource methods

        /// <summary>
        /// Add a particular type of resource.
        /// </summary>
        [Category("Operation"),
        Description("Add a particular type of resource.")]
        public string AddResource(IndirectObject resource, string type, string name)
        {
            // This delegates to the shared helper with this page as owner and "/Resources" as the
            // dictionary key, and returns the helper's string result unchanged.
            return AddResourceInternal(this, resource, "/Resources", type, name);
        }

        #endregion

        #region Layer methods

        /// <summary>
        /// Add a content layer to the top of the page.
        /// </summary>
        [Category("Operation"),
        Description("Add a content layer to the top of the page.")]
        public void AddLayer(StreamObject layer)
        {
            // If the page has stored flattened content, that stream's ID is written to
            // Page.PreviousContents first. The new layer's ID is then written to the same setting.
            int id = Doc.GetInfoInt(ID, "Layer.Internal.FlattenedContent");
            StreamObject so = id == 0 ? null : Doc.ObjectSoup[id] as StreamObject;
            if (so != null) {
                Doc.SetInfo(ID, "Page.PreviousContents", so.ID.ToString());
            }
            Doc.SetInfo(ID, "Page.PreviousContents", layer.ID.ToString());
        }

        #endregion

        #region GetBitmap

        /// <summary>
        /// Renders only the given layers. Their rectangles are united into one bounds, the Doc's
        /// Rect is set to it, and the page contents are swapped for a reference array of the layers
        /// while the Doc renders. Null or empty layers return null before anything is changed.
        /// After that, the finally block restores Page.Contents, Rect and AutoRotate even on an
        /// early return or an exception.
        /// </summary>
        public Bitmap GetBitmap(Layer[] layers)
        {
            Doc doc = Doc;
            if (doc == null) throw new NullReferenceException("Page must have a Doc.");
            if (layers == null || layers.Length == 0) return null;
            string rect = doc.Rect.String;
            bool autoRotate = doc.Rendering.AutoRotate;
            string page = doc.GetInfo(ID, "Page.Contents");
            try {
                XRect bounds = null;
                ArrayAtom arr = new ArrayAtom();
                foreach (Layer layer in layers) {
                    if (bounds == null) bounds = layer.Rect;
                    else bounds.Union(layer.Rect);
                    arr.Add(new RefAtom(layer));
                }
                // Pixel size is points times dots per inch divided by 72. Example: a bounds 144
                // points wide at 150 DPI gives 300 pixels. A zero or negative size returns null,
                // still passing through the finally block.
                double width = bounds.Width * doc.Rendering.DotsPerInchX / 72.0;
                double height = bounds.Height * doc.Rendering.DotsPerInchY / 72.0;
                if (width <= 0 || height <= 0) return null;
                doc.Rect.String = bounds.String;
                doc.SetInfo(ID, "Page.Contents", arr.ToString());
                return doc.Rendering.GetBitmap();
            } finally {
                doc.SetInfo(ID, "Page.Contents", page);
                doc.Rect.String = rect;
                doc.Rendering.AutoRotate = autoRotate;
            }
        }

        #endregion

        #region get / set XRects

        /// <summary>
        /// The MediaBox for the page.
        /// </summary>
        [Category("Settings"),
        Description("The MediaBox for the page.")]
        public XRect MediaBox
        {
            get
            {
                // Without a Doc, the box is read from the native object into the cached wrapper's
                // inner rect, and null is returned if that read fails. With a Doc, the wrapper is
                // built once with a synchronizer keyed to MediaBox and refreshed from the Doc on
                // every read.
                if (Doc == null) {
                    if (mMediaBox == null) mMediaBox = new XRect();
                    if (!mIndirectObject.get_MediaBox(mMediaBox.mRect)) return null;
                    GC.KeepAlive(this);
                    return mMediaBox;
                }
                if (mMediaBox == null) {
                    mMediaBox = new XRect(new DocToXRectSynchonizer(this, "MediaBox", "Media"));
                }
                return mMediaBox.UpdateXRectFromDoc();
            }

            set
            {
                // A null value is rejected. The getter is called first only so that the cached
                // wrapper exists before the new value is pushed through it to the Doc.
                if (value == null) throw new NullReferenceException();
                XRect blah = MediaBox;
                mMediaBox.UpdateDocFromXRect(value);
            }
        }

        /// <summary>
        /// The CropBox for the page.
        /// </summary>
        [Category("Settings"),
        Description("The CropBox for the page.")]
        public XRect CropBox
        { 
            // This follows the MediaBox pattern with the CropBox key, and passes the same "Media"
            // third argument to its synchronizer.
            get
            {
                if (Doc == null) {
                    if (mCropBox == null) mCropBox = new XRect();
                    if (!mIndirectObject.get_CropBox(mCropBox.mRect)) return null;
                    GC.KeepAlive(this);
                    return mCropBox;
                } 
                if (mCropBox == null) {
                    mCropBox = new XRect(new DocToXRectSynchonizer(this, "CropBox", "Media"));
                }
                return mCropBox.UpdateXRectFromDoc();
            }

            set
            {
                if (value == null) throw new NullReferenceException();
                // As with MediaBox, reading the property first creates the wrapper that the value
                // is then written through.
                XRect blah = CropBox;
                mCropBox.UpdateDocFromXRect(value);
            }
        }

        /// <summary>
        /// The TrimBox for the page.
        /// </summary>
        [Category("Settings"),
        Description("The TrimBox for the page.")]
        public XRect TrimBox
        { 
            // TrimBox, ArtBox and BleedBox follow the same pattern but pass null as the third
            // synchronizer argument.
            get
            {
                if (Doc == null) {
                    if (mTrimBox == null) mTrimBox = new XRect();
                    if (!mIndirectObject.get_TrimBox(mTrimBox.mRect)) return null;
                    GC.KeepAlive(this);
                    return mTrimBox;
                }
                if (mTrimBox == null) {
                    mTrimBox = new XRect(new DocToXRectSynchonizer(this, "TrimBox", null));
                }
                return mTrimBox.UpdateXRectFromDoc();
            }

            set
            {
                // Reading TrimBox first creates the cached wrapper that the value is then written
                // through; ArtBox and BleedBox do the same below.
                XRect blah = TrimBox;
                mTrimBox.UpdateDocFromXRect(value);
            }
        }

        /// <summary>
        /// The ArtBox for the page.
        /// </summary>
        [Category("Settings"),
        Description("The ArtBox for the page.")]
        public XRect ArtBox
        { 
            get
            {
                if (Doc == null) {
                    if (mArtBox == null) mArtBox = new XRect();
                    if (!mIndirectObject.get_ArtBox(mArtBox.mRect)) return null;
                    GC.KeepAlive(this);
                    return mArtBox;
                }
                if (mArtBox == null) {
                    mArtBox = new XRect(new DocToXRectSynchonizer(this, "ArtBox", null));
                }
                return mArtBox.UpdateXRectFromDoc();
            }

            set
            {
                XRect blah = ArtBox;
                mArtBox.UpdateDocFromXRect(value);
            }
        }

        /// <summary>
        /// The BleedBox for the page.
        /// </summary>
        [Category("Settings"),
        Description("The BleedBox for the page.")]
        public XRect BleedBox
        { 
            get
            {
                if (Doc == null) {
                    if (mBleedBox == null) mBleedBox = new XRect();
                    if (!mIndirectObject.get_BleedBox(mBleedBox.mRect)) return null;
                    GC.KeepAlive(this);
                    return mBleedBox;
                }
                if (mBleedBox == null) {
                    mBleedBox = new XRect(new DocToXRectSynchonizer(this, "BleedBox", null));
                }
                return mBleedBox.UpdateXRectFromDoc();
            }

            set
            {
                XRect blah = BleedBox;
                mBleedBox.UpdateDocFromXRect(value);
            }
        }

        #endregion

        #region get/set thumbnail

        /// <summary>
        /// The Thumbnail for the page.
        /// </summary>
        [Category("Settings"),
        Description("The Thumbnail for the page.")]
        public PixMap Thumbnail
        { 
            // The Thumb entry is resolved as an indirect object, and anything that isn't a PixMap
            // reads as null.
            get { 
                return (GetIndirectObject("Thumb") as PixMap); 
            }

            set { 
                SetIndirectObject("Thumb", value);
            }
        }

        #endregion

        #region Dispose pattern

        /// <summary>
        /// Dispose of the Page.
        /// </summary>
        [Category("Settings"),
        Description("Dispose of the Page.")]
        protected override void Dispose(bool disposing)
        {
            // Each cached box wrapper is disposed and cleared, whatever the disposing flag, before
            // the base Dispose runs.
            if (mMediaBox != null) { mMediaBox.Dispose(); mMediaBox = null; }
            if (mCropBox != null) { mCropBox.Dispose(); mCropBox = null; }
            if (mTrimBox != null) { mTrimBox.Dispose(); mTrimBox = null; }
            if (mArtBox != null) { mArtBox.Dispose(); mArtBox = null; }
            if (mBleedBox != null) { mBleedBox.Dispose(); mBleedBox = null; }
            base.Dispose(disposing);
        }

        #endregion
    }
}
