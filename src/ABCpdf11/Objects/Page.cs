/*
 * Exposes one page of a PDF document as an object over a native indirect object, with page
 * properties, content and text extraction, and content rewriting. Simple reads and writes go
 * straight to the wrapped native object, and GC.KeepAlive follows each native call. Operations
 * that need document context go through the owning Doc, reading and writing string info keys such
 * as Content.Layers, Content.Flat and Content.NewLayers. Several of those operations temporarily
 * change Doc state (current page, Rect, content layers) and restore it in a finally block.
 * StampFormXObjects builds on GetResourceMap, Flatten and GetLayers to inline form XObjects into
 * the single page content stream, one nesting level per pass.
 */
using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Collections;
using System.Collections.Generic;

using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Objects;
using WebAlvetor.ABCpdf14.Internal;

using WebAlvetor.ABCpdf11.Atoms;

#pragma warning disable CA1063 // Implement IDisposable Correctly

namespace WebAlvetor.ABCpdf11.Objects {
/**
* A visible page within the document.
*/
	[
		Category("Component"),
		Description("A visible page within the document.")
	]
    public class Page : IndirectObject, IEquatable<Page> {
	
		/// <summary>
		/// Cached rectangles for the five page boxes, created lazily by the matching box properties
		/// and disposed in Dispose; the setters reuse them.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal XRect  mMediaBox;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal XRect  mCropBox;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal XRect  mTrimBox;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal XRect  mArtBox;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal XRect  mBleedBox;

		/// <summary>
		/// Only created internally, wrapping an existing native indirect object that belongs to the
		/// given object soup.
		/// </summary>
		internal Page(NIndirectObject inIndirectObject,ObjectSoup objects):base(inIndirectObject,objects) {
		}

		/// <include file='DocCore.xml' path='docs/method[@name="Equals"]/*' />
		[
			Category("Settings"),
			Description("Test whether the two Pages are the same.")
		]
		public bool Equals(Page other) {
			// Equality is whatever the base indirect object defines; no page-specific comparison
			// is added.
			return base.Equals(other);
		}
	

		[
			Category("Settings"),
			Description("The parent of this page.")
		]
		public Pages Parent {
			get {
				// Reads the Parent object number from the native object and looks it up in the
				// soup; yields null when the page is not in a soup or the entry is not a Pages
				// object.
				return mObjects == null ? null : mObjects[XUtils.KeepAlive(this,mIndirectObject.get_PropInt32(ObjectMethod.Parent,0))] as Pages;
			}
		}

		[
			Category("Settings"),
			Description("The number of degrees to rotate the page before display. Should be a multiple of 90.")
		]
		public int Rotation {
			get {
				// The value is stored as given; nothing here checks that it is a multiple of 90.
				return XUtils.KeepAlive(this,mIndirectObject.get_PropInt32(ObjectMethod.Rotate,0));
			}set {
				mIndirectObject.set_PropInt32(ObjectMethod.Rotate,0,value);
				GC.KeepAlive(this);
			}
		}

		[
			Category("Settings"),
			Description("The page number (one is the first page).")
		]
		public int PageNumber {
			get {
				Doc dc = this.Doc;
				// Without an owning Doc the page number is reported as 0; otherwise the Doc
				// resolves it from this page's object ID.
				return dc == null ? 0 : XUtils.KeepAlive(dc,dc.mDoc.GetPageNumberByID(ID));
			}
		}

		[
			Category("Settings"),
			Description("Detaches a content stream from the page.")
		]
		public void Detach(StreamObject layer) {
            // A null layer is ignored; otherwise the Doc is told to detach that stream by its
            // object ID.
            if (layer != null) {
                Doc.SetInfo(ID, "Detach", layer.ID);
            }
		}

		[
			Category("Settings"),
			Description("Gets all the named separations referenced by the page.")
		]
		public string[] GetNamedSeparations() {
			// The native object returns the separation names as one escaped string, which is split
			// back into an array after the keep-alive.
			string _ret = mIndirectObject.get_PropString(ObjectMethod.Separations,0);
			GC.KeepAlive(this);
			return Utilities.UnescapeStringToStringArray(_ret,"HostNamedSeparations.txt");
		}

		[
			Category("Settings"),
			Description("Gets all the content Layers for the page.")
		]
		public StreamObject[] GetLayers() {
			// Layers come back from the native side as a string of object IDs, parsed into ints
			// and resolved against the soup.
			string layers = mIndirectObject.get_PropString(ObjectMethod.Layers,0);
			GC.KeepAlive(this);
			return StreamObject.MakeArray(Utilities.StringToIntArray(layers),mObjects);
		}

		[
			Category("Settings"),
			Description("Gets all the Annotations on the page.")
		]
		public Annotation[] GetAnnotations() {
			// Same ID-string pattern as GetLayers, resolved to Annotation objects.
			string annotations = mIndirectObject.get_PropString(ObjectMethod.Annotations,0);
			GC.KeepAlive(this);
			return Annotation.MakeArray(Utilities.StringToIntArray(annotations),mObjects);
		}

		[
			Category("Settings"),
			Description("Gets the decompressed content data from the page.")
		]
		public byte[] GetContentData() {
			StreamObject[]	layers = GetLayers();
			// A page with no content streams yields an empty array, which also keeps the size
			// expression below from going to minus one.
			if (layers.Length == 0) {
				return new byte[0];
			}
			
			int l;
			int i;
			int count;
			int imax;
			
			count = 0;
			
			// First pass passes a null buffer and sums the returned byte counts to size the result
			// before anything is copied.
			for (imax = 0;imax < layers.Length;imax++) {
				count+= layers[imax].CopyDecompressedData(null,0,int.MaxValue);
			}
			
			l 	= 0;
			// One extra byte per gap between layers holds a space separator, so tokens at a stream
			// boundary cannot merge. Example: three layers of 10, 20 and 5 bytes give 35 + 2 = 37
			// bytes.
			var _ret = new byte[count + layers.Length - 1];
			for (i = 0;i < layers.Length;i++) {
				if  (i > 0) {
					_ret[l++] = (byte)' ';
				}
				// Second pass copies each layer at the running offset and advances by the count
				// actually copied.
				l+= layers[i].CopyDecompressedData(_ret,l,int.MaxValue);
			}
			return _ret;
		}

		/// <include file='DocCore.xml' path='docs/method[@name="RecolorC"]/*' />
		[
			Category("Operation"),
			Description("Converts the page from one color space to another.")
		]
		public void Recolor(ColorSpace newSpace,bool convertAnnotations) {
			// The public overload discards the pixmap IDs and tells the core not to collect them.
			Recolor(newSpace,convertAnnotations,false,out _);
		}

		/// <include file='DocCore.xml' path='docs/method[@name="RecolorCP"]/*' />
		[
			Category("Operation"),
			Description("Converts the page from one color space to another.")
		]
        public void Recolor(ColorSpace newSpace, bool convertAnnotations, out PixMap[] recoloredPixMaps) {
			// Asks the core to collect recolored pixmap IDs and resolves them to PixMap objects in
			// the same soup.
			Recolor(newSpace,convertAnnotations,true,out var pPixMapIDs);
            recoloredPixMaps = PixMap.MakeArray(pPixMapIDs, mObjects);
		}

        /// <summary>
        /// Shared implementation of both Recolor overloads; the page must belong to a soup because
        /// the target color space has to be referenced by ID.
        /// </summary>
        internal void Recolor(ColorSpace newSpace, bool convertAnnotations, bool getRecoloredPixMapIDs, out int[] recoloredPixMapIDs) {
			if (mObjects == null) {
				throw PDFException.Create("Object is not in soup");
			}

			int newSpaceID;

			// A color space not yet in the soup is added first so the native call can refer to it
			// by the ID it receives.
			if (!mObjects.Contains(newSpace)) {
				newSpaceID = mObjects.Add(newSpace);
			} else {
				newSpaceID = newSpace.ID;
			}

            int flags = WebAlvetor.ABCpdf14.Operations.RecolorOperation.GetFlags(getRecoloredPixMapIDs);


    		// Only the convertAnnotations option varies here; every other recolor parameter is
    		// passed as null, zero or false.
    		string parameters 	= WebAlvetor.ABCpdf14.Operations.RecolorOperation.EncodeParameters(null,null,null,null,0,0,null,0,0,convertAnnotations,false);

            string returnString = mIndirectObject.InvokeMethod(ObjectMethod.Recolor, newSpaceID, flags, parameters);

			GC.KeepAlive(this);

            // The returned string is parsed as an ID list only when IDs were requested; in every
            // other case the out value is null.
            if (returnString != null && getRecoloredPixMapIDs) {
                recoloredPixMapIDs = Utilities.StringToIntArray(returnString);
			} else {
                recoloredPixMapIDs = null;
			}
		}

		/// <include file='DocCore.xml' path='docs/method[@name="DeInlineC"]/*' />
		[
			Category("Operation"),
			Description("Makes any inline images into external images.")
		]
		public void DeInline(bool convertAnnotations) {
			// Discards the extracted images and does not ask for their IDs.
			DeInline(convertAnnotations,false,out _);
		}

		/// <include file='DocCore.xml' path='docs/method[@name="DeInlineCP"]/*' />
		[
			Category("Operation"),
			Description("Makes any inline images into external images. Return the extracted images.")
		]
        public void DeInline(bool convertAnnotations, out PixMap[] detachedPixMaps) {
            // Asks the core for the IDs of the images it moved out and resolves them to PixMap
            // objects.
            DeInline(convertAnnotations, true, out var extractedPixMapIds);
            detachedPixMaps = PixMap.MakeArray(extractedPixMapIds, mObjects);
		}

        /// <summary>
        /// Shared implementation of the DeInline overloads; requires membership in a soup like
        /// Recolor.
        /// </summary>
        internal void DeInline(bool convertAnnotations, bool getExternalizedPixMapIDs, out int[] externalizedPixMapIDs) {
			if (mObjects == null) {
				throw PDFException.Create("Object is not in soup");
			}
					  
			// Bit 0 carries convertAnnotations; a separate high bit is set only when the caller
			// wants the externalized image IDs back.
			int flags 	= (convertAnnotations ? 1	: 0) |
                          (getExternalizedPixMapIDs ? 0x01000000 : 0);

            string rString = mIndirectObject.InvokeMethod(ObjectMethod.ExternalizeInlineImages,0,flags,null);

			GC.KeepAlive(this);

            // As in Recolor, the result string is parsed only when IDs were requested; otherwise
            // the out value is null.
            if (rString != null && getExternalizedPixMapIDs) {
                externalizedPixMapIDs = Utilities.StringToIntArray(rString);
			} else {
                externalizedPixMapIDs = null;
			}
		}

        /// <include file='DocCore.xml' path='docs/method[@name="VectorizeText"]/*' />
        [
			Category("Operation"),
			Description("Replaces the content stream of a page containing text to one containing glyph outlines.")
		]
		public void VectorizeText() {
			// Same soup precondition as the other native content operations.
			if (mObjects == null) {
				throw PDFException.Create("Object is not in soup");
			}
					  
			// Runs the native vectorize operation with a fixed flag value of 1 and ignores the
			// returned string.
			mIndirectObject.InvokeMethod(ObjectMethod.VectorizeText,0,1,null);
			GC.KeepAlive(this);
		}

		internal static Page[] MakeArray(int[] inIDs,ObjectSoup inObjects) {
			// Resolves each ID against the soup through the generic helper.
			return MakeArray<Page>(inIDs,inObjects);
		}
				
		#region Extracting Text
		/// <include file='DocTextMethods.xml' path='docs/method[@name="GetText/type"]/*'/>
		[Category("Operation")]
		[Description("Extract content from the current page in a specified format.")]
        public string GetText(TextType type, bool includeAnnotations) {
			// The simplest overload includes paths, text, images and colors, and only lets the
			// caller choose annotations.
			return GetText(type, new PageTextParams(includeAnnotations, true, true, true, true));
		}

		/// <include file='DocTextMethods.xml' path='docs/method[@name="GetText/type_includes"]/*'/>
		[Category("Operation")]
		[Description("Extract content from the current page in a specified format.")]
        public string GetText(TextType type, bool includeAnnotations, bool includePaths, bool includeText, bool includeImages, bool includeColors) {
			return GetText(type, new PageTextParams(includeAnnotations, includePaths, includeText, includeImages, includeColors));
		}

		/// <include file='DocTextMethods.xml' path='docs/method[@name="GetText/type_includes_min_auto"]/*'/>
		[Category("Operation")]
		[Description("Extract content from the current page in a specified format.")]
        public string GetText(
			TextType type, bool includeAnnotations, bool includePaths, bool includeText, bool includeImages, bool includeColors, 
			bool useMinimumLineWidth, bool autoRotate
		) {
			return GetText(
				type, 
				new PageTextParams(includeAnnotations, includePaths, includeText, includeImages, includeColors, useMinimumLineWidth, autoRotate)
			);
		}

		/// <include file='DocTextMethods.xml' path='docs/method[@name="GetText/type_includes_layers"]/*'/>
		[Category("Operation")]
		[Description("Extract content from selected layers of the current page in a specified format.")]
        public string GetText(TextType type, bool includeAnnotations, bool includePaths, bool includeText, bool includeImages, bool includeColors, Layer[] layers) {
			// Converts the chosen layers to a content array string, which the core overload swaps
			// in as the page content for the duration of the extraction.
			return GetText(type, new PageTextParams(includeAnnotations, includePaths, includeText, includeImages, includeColors), LayersToContents(layers));
		}

		/// <summary>
		/// Builds a serialized array of references to the layers; a null array gives an empty array
		/// string. The using block disposes the temporary atom once the string is taken.
		/// </summary>
		internal static string LayersToContents(Layer[] layers) {
			using (var contents = new ArrayAtom()) {
				if (layers != null) {
					foreach (Layer layer in layers) {
						contents.Add(new RefAtom(layer));
					}
				}
				return contents.ToString();
			}
		}

		/// <summary>
		/// Core text extraction. A page without a Doc throws. When contents is given, the page's
		/// Content.Layers value is replaced for the call and put back in finally, so the page keeps
		/// its own layers even if extraction throws.
		/// </summary>
		internal string GetText(TextType type, PageTextParams textParams, string contents = null) {
			Doc dc = this.Doc;
			if (dc == null) {
                throw new NullReferenceException("You can't get text from a non-editable page item");
			}

			string oldContents = null;
			try {
				// The restore in finally runs only when oldContents was captured, so without a
				// contents override the page's layers are never rewritten.
				if (contents != null) {
					oldContents = dc.GetInfo(ID, "Content.Layers");
					dc.SetInfo(ID, "Content.Layers", contents);
				}
			
				int flags = textParams.Flags;
				// Starts as empty so a TextType not handled by the switch returns an empty string
				// rather than null.
				string rString = String.Empty;
				switch (type) {
					case TextType.Text: {
                        // Plain text goes through the Doc-level text operation, which is passed
                        // the Doc rather than this page and uses only the annotations option; the
                        // other flags apply to the native formats below.
                        rString = WebAlvetor.ABCpdf11.Operations.TextOperation.GetPageText(dc, textParams.IncludeAnnotations);
						break;
					}
					case TextType.RawText: {
						rString = mIndirectObject.get_PropString(ObjectMethod.ContentAsText,flags);
						break;
					}
					case TextType.Svg: { // AKA Original
						rString = mIndirectObject.get_PropString(ObjectMethod.ContentAsSvg,flags);
						break;
					}
					case TextType.SvgPlus: { 
						rString = mIndirectObject.get_PropString(ObjectMethod.ContentAsSvgPlus,flags);
						break;
					}
					case TextType.SvgPlus2: {
						rString = mIndirectObject.get_PropString(ObjectMethod.ContentAsSvgPlus2,flags);
						break;
					}
				}

				GC.KeepAlive(this);
			
				return rString;
			} finally {
				if (oldContents != null) {
					dc.SetInfo(ID, "Content.Layers", oldContents);
				}
			}
		}

		/// <summary>
		/// Falls back to plain Text, with annotations included, when the type string is empty or
		/// not recognised.
		/// </summary>
		internal string GetText (string type) {
			var typeEnum = TextType.Text;
			GetTextType(type, ref typeEnum);
			return GetText(typeEnum, true);
        }

        /// <summary>
        /// Returns false, leaving textType unchanged, for null or empty input. The replace lets
        /// "Original" parse as Svg and "OriginalPlus" as SvgPlus.
        /// </summary>
        internal static bool GetTextType(string type, ref TextType textType)  {
			if (String.IsNullOrEmpty(type)) {
				return false;
			}
            type = type.Replace("Original", "Svg");
            return Utilities.TryParseEnum(type, null, ref textType);
        }

        /// <summary>
        /// This enumerates the ways in which a Page can be represented as text,
        /// either through the original PDF representation or as an SVG document.
        /// </summary>
        public enum TextType {
			/// <summary>
			/// Plain text extracted from the current Page.
			/// </summary>
			Text, 
			/// <summary>
			/// Plain text extracted from the current Page's internal PDF representation.
			/// </summary>
			RawText,
			/// <summary>SVG text extracted from the current Page's internal PDF representation.
			/// </summary>
			Svg,
			/// <summary>SVG text extracted from the current Page.
			/// <para>Browsers must be used for the best experience, as this kind of SVG uses
			/// extended markup available in Chrome, Firefox, Edge, or IE.</para>
			/// </summary>
			SvgPlus,
			/// <summary>SVG text extracted from the current Page.
			/// <para>Browsers must be used for the best experience, as this kind of SVG uses
			/// extended markup available in Chrome, Firefox, Edge, or IE.</para>
			/// <para>SVG+2 produces more compact SVG than the SVG+ form.</para>
			/// </summary>
			SvgPlus2
		}
		#endregion

		/// <include file='DocCore.xml' path='docs/method[@name="Flatten"]/*' />
		[
			Category("Operation"),
			Description("Flatten and compress the page content stream.")
		]
		public bool Flatten(bool force) {
			// The single-argument overload always asks for compression.
			return Flatten(force, true);
		}

		/// <include file='DocCore.xml' path='docs/method[@name="FlattenC"]/*' />
		[
			Category("Operation"),
			Description("Flatten and compress the page content stream.")
		]
		public bool Flatten(bool force,bool compress) {
			// Records the Doc's current page so it can be put back after the non-forced path moves
			// the Doc onto this page. A page without a Doc fails here, before the try.
			Doc	dc			= this.Doc;
			int	onPage 		= dc.Page;
			try {
				// Without force, the Doc's own flatten runs on this page; with force, the local
				// concatenation in SimpleFlatten is used instead. Exactly one of the two runs.
				if (!force) {
					dc.Page = ID;
					dc.Flatten();
				} 
				
				if (force) {
					SimpleFlatten(compress); 
				} 
			} catch (Exception) {
				// Swallow Exception in order that the page is set correctly.
				// Significantly, also need to check the value of flat (to see if the flatten failed)
				// but continue execution.
			} finally {
				// Restoring the current page in finally keeps the Doc's selection unchanged even
				// when flattening throws.
				dc.Page = onPage;
			}

			// Return the flatten status code.
			return dc.GetInfoInt(ID, "Content.Flat") <= 1;
		}

        /// <summary>
        /// Merges the page's content streams into one new stream when Content.Flat reports more
        /// than one. Otherwise it returns the existing flat stream, compressing it if asked.
        /// Returns null when no stream can be found.
        /// </summary>
        private StreamObject SimpleFlatten(bool compress) {
            StreamObject _ret = null;
            Doc dc = this.Doc;

            int imax = dc.GetInfoInt(ID, "Content.Flat");
            if (imax > 1) {

                // Concat the streams to a single buffer and create a new stream
                // object to add to the soup.

                int         length              = 0;
                var content             = new List<byte[]>();
                byte[]      lastWhiteSpace      = null;
                for (int i = 0; i < imax; i++) {
                    // Each stream is located through the Content.N.Stream info key and must
                    // decompress, because its raw bytes are concatenated.
                    int layerStream = dc.GetInfoInt(ID, String.Format("Content.{0}.Stream", i.ToString()));
                    var layerObject = (StreamObject)dc.ObjectSoup[layerStream];

                    if (!layerObject.Decompress()) {
                        throw PDFException.Create("Could not decompress page content");
                    }

                    byte[] data = layerObject.GetData();

                    // Empty streams are skipped entirely, so they neither add data nor cause a
                    // separator.
                    if (data.Length > 0) {
                        // Don't leave tokens joined together across streams:
                        if (content.Count > 0
                            && !Char.IsWhiteSpace((char)data[0])) {
                            // A space is inserted only when the previous chunk ends and the next
                            // begins with non-whitespace. For example, a stream ending in "Q"
                            // followed by one starting with "q" becomes "Q q". One single-space
                            // array is shared for every gap.
                            byte[] lastObject = content[content.Count - 1];
                            if (!Char.IsWhiteSpace((char)lastObject[lastObject.Length - 1])) {
                                if (lastWhiteSpace == null) {
                                    lastWhiteSpace = new[] { (byte)' ' };
                                }
                                content.Add(lastWhiteSpace);
                                length += lastWhiteSpace.Length;
                            }
                        }
                        content.Add(data);
                        length += data.Length;
                    }
                }

                // The chunks, separators included, are copied back to back into one buffer whose
                // size was tallied while collecting them.
                var newContentData = new byte[length];
                int offset = 0;
                for (int i = 0; i < content.Count; i++) {
                    content[i].CopyTo(newContentData, offset);
                    offset += content[i].Length;
                }

                _ret = new StreamObject(dc.ObjectSoup, newContentData);
                // Registering the new stream as Content.NewLayers makes it the page's content.
                dc.SetInfo(ID, "Content.NewLayers", _ret.ID);

                if (compress) {
                    _ret.CompressFlate();
                }
            }

            if (_ret == null) {
                // When nothing was merged, the flat stream reported by the Doc is preferred and
                // Content.NewLayers is the fallback. An ID of 0 or a non-stream entry leaves the
                // result null.
                int si = dc.GetInfoInt(ID, "Content.FlatStream");
                if (si == 0) {
                    si = dc.GetInfoInt(ID, "Content.NewLayers");
                }

                _ret = dc.ObjectSoup[si] as StreamObject;
                if (_ret != null) {
                    if (compress && !_ret.Compressed) {
                        _ret.CompressFlate();
                    }
                }
            }

            return _ret;
        }

        /// <summary>
        ///     Get all the resources of a named type, optionally including any used by referenced objects.
        /// </summary>
        [
            Category("Operation"),
            Description("Get all the resources of a named type, optionally including any used by referenced objects.")
        ]
        public ISet<Atom> GetResourcesByType(string type, bool annotations, bool xobjects, bool patterns, bool parents, ISet<int> skip) {
            // A null skip set is replaced with an empty one, so the recursive helper can always
            // record object IDs it has visited.
            if (skip == null) {
                skip = new SortedSet<int>();
            }
            var set = new HashSet<Atom>();
            // Collects into a set only; the dictionary argument is null, so no name map is built.
            GetResourcesByType(ID, type, annotations, xobjects, patterns, parents, skip, set, null);
            return set;
        }

        /// <summary>
        ///      Get a dictionary mapping the names of a particular type of resource to Atoms.
        /// </summary>
        [
        Category("Operation"),
        Description("Get a dictionary mapping the names of a particular type of resource to Atoms.")
        ]
        public IDictionary<string, Atom> GetResourceMap(int id, string type) {
            // This overload searches only the object itself and its parents; annotations, XObjects
            // and patterns are excluded.
            ISet<int> skip = new SortedSet<int>();
            IDictionary<string, Atom> dict = new Dictionary<string, Atom>();
            GetResourcesByType(id, type, false, false, false, true, skip, null, dict);
            return dict;
        }

        /// <summary>
        ///     Get a dictionary mapping the names of a particular type of resource to Atoms.
        /// </summary>
        [
            Category("Operation"),
            Description("Get a dictionary mapping the names of a particular type of resource to Atoms.")
        ]
        public IDictionary<string, Atom> GetResourceMap(int id, string type, bool includeAnnots, bool includeXObj, bool includePatterns, bool includeParents, ISet<int> skip, ISet<Atom> set) {
            // Fills the name map and, when set is non-null, the caller's set as well, using the
            // caller's skip set so repeated calls can share visited IDs.
            if (skip == null) {
                skip = new SortedSet<int>();
            }
            IDictionary<string, Atom> dict = new Dictionary<string, Atom>();
            GetResourcesByType(id, type, includeAnnots, includeXObj, includePatterns, includeParents, skip, set, dict);
            return dict;
        }

        #region FormXObjects
        /// <summary>
        ///     Makes a FormXObject out of the page.
        /// </summary>
        [
            Category("Operation"),
            Description("Makes a FormXObject out of the page.")
        ]
        public FormXObject MakeFormXObject() {
            // Forces a merge into one compressed content stream, which supplies the form's data
            // below.
            StreamObject streamObject = this.SimpleFlatten(true);

            FormXObject formXObject = new FormXObject(this.Doc.ObjectSoup);
            // The bounding box comes from the Doc's CropBox setting, not from this page's own box
            // property.
            formXObject.BBox = this.Doc.CropBox;

            // Resources are cloned rather than shared, so later edits to the form's dictionary do
            // not alter the page.
            Atom res = Atom.GetItem(Atom, Key.Resources);
            if (res != null) {
                Atom.SetItem(formXObject.Atom, Key.Resources, res.Clone());
            }

            // The stream is decompressed to copy plain content into the form, then recompressed;
            // the form is compressed too. With no content stream the form is left without data.
            if (streamObject != null) {
                streamObject.Decompress();
                formXObject.SetData(streamObject.GetData());
                streamObject.CompressFlate();
                formXObject.CompressFlate();
            }

            return formXObject;
        }

        /// <summary>
        ///     Removes all FormXObjects from the page by embedding them into the content.
        /// </summary>
        [
            Category("Operation"),
            Description("Removes all FormXObjects from the page by embedding them into the content.")
        ]
        public int StampFormXObjects(bool force) {
            // Unbounded level count; the internal depth limit in the overload still applies.
            return StampFormXObjects(force, Int32.MaxValue);
        }

        /// <summary>
        ///     Removes all FormXObjects from the page by embedding them into the content.
        /// </summary>
        [
            Category("Operation"),
            Description("Removes all FormXObjects from the page by embedding them into the content.")
        ]
        public int StampFormXObjects(bool force, int levels) {
            // The limit guards against deep or cyclic form nesting; exceeding it throws because
            // failOnError is fixed to true.
            const int maxLevels = 1000;
            const bool failOnError = true;

            ArrayAtom stream = null;
            Page page = this;
            Doc doc = this.Doc;

            StreamObject pageContent = null;

            int idsRemoved = 0;
            // Each pass inlines the form XObjects currently named in the page's resources.
            // Resources of inlined forms are registered on the page, so forms nested inside them
            // are picked up by the next pass. The loop ends when a pass finds no forms.
            for (int level = 0; level < levels; level++) {
                // With levels at Int32.MaxValue this throws on pass 1001, after 1001 passes have
                // run.
                if (level > maxLevels) {
                    if (failOnError) {
                        throw new Exception("Page resource tree depth exceeds limit");
                    }
                    return idsRemoved;
                }

                IDictionary<string, Atom> rootResMap = page.GetResourceMap(page.ID, Key.XObject);
                var formXObjects = new Dictionary<string, FormXObject>();
                foreach (KeyValuePair<string, Atom> kvp in rootResMap) {
                    var obj = page.ResolveObj(kvp.Value) as FormXObject;
                    if (obj != null) {
                        // A form whose Renamer info already equals Key.Renamer is skipped unless
                        // force is set.
                        if (doc.GetInfo(obj.ID, "Renamer") != Key.Renamer || force) {
                            formXObjects.Add(kvp.Key, obj);
                        }
                    }
                }

                if (formXObjects.Count <= 0) {
                    break;
                }

                var injects = new Dictionary<string, ArrayAtom>();
                var injectOrder = new List<string>();

                foreach (KeyValuePair<string, FormXObject> kvp in formXObjects) {
                    FormXObject form = kvp.Value;
                    // The form's data must be decompressed so it can be copied verbatim into the
                    // wrapped snippet.
                    if (!form.Decompress()) {
                        if (failOnError) {
                            throw new Exception("Page resources decompression failed");
                        }
                        continue;
                    }

                    XRect r = form.BBox;
                    XTransform x = form.Matrix;

                    // The header saves graphics state, clips to the form's BBox and, when the form
                    // has a matrix, appends it. The footer closes both saved states, so the
                    // inlined content cannot affect the drawing after it.
                    string header = String.Format(x == null ? "q\rq({0},{1},{2}*,{3}*,re)W n*" : "q\rq({0},{1},{2}*,{3}*,re)W n*\rq({4})*cm*",
                        NumAtom.Encode(r.Left), NumAtom.Encode(r.Bottom), NumAtom.Encode(r.Width), NumAtom.Encode(r.Height),
                        x == null ? String.Empty : x.ToString());

                    string footer = "\rQ Q";

                    int midOffset = form.Length;

                    // The buffer is sized from the string lengths, which are used directly as byte
                    // counts for the header and footer.
                    byte[] middle = new byte[header.Length + midOffset + footer.Length];
                    // utf-8 is legal in a content stream, even if PDF 1.7 specification states otherwise.
                    ObjectUtils.CopyContentStreamToBytes(header, 0, middle, 0, header.Length);
                    form.CopyDataTo(0, middle, header.Length, midOffset);
                    ObjectUtils.CopyContentStreamToBytes(footer, 0, middle, header.Length + midOffset, footer.Length);

                    // The form is recompressed once its bytes are copied, so it is not left
                    // decompressed.
                    form.CompressFlate();

                    // The wrapped content is parsed into atoms so resource names inside it can be
                    // rewritten before it is spliced into the page.
                    ArrayAtom atom = ArrayAtom.FromContentStream(middle);
                    foreach (string resType in new[] { Key.ExtGState, Key.ColorSpace, Key.Pattern, Key.Shading, Key.XObject, Key.Font }) {
                        IDictionary<string, Atom> resMap = form.GetResourceMap(resType);
                        foreach (KeyValuePair<string, Atom> kvpr in resMap) {
                            string infoKey = "Page." + resType + ".";
                            string resName = kvpr.Key;
                            string invariantName = null;

                            // Finds a page-level name for each form resource. The original name is
                            // tried first, then the name stripped of trailing digits plus an
                            // index. For "Fm12" the tries are "Fm12", "Fm1", "Fm2" and so on. A
                            // name is accepted when the page already maps it to this same
                            // resource, or when it is unused on the page and is either the
                            // original name or absent from the form's own map.
                            for (int resIdx = 0; ; resIdx++) {
                                string resNameExRadix = resName.TrimEnd('1', '2', '3', '4', '5', '6', '7', '8', '9', '0');
                                invariantName = (resIdx == 0 ? resName : resNameExRadix + resIdx.ToString());
                                string resMapInfo = doc.GetInfo(page.ID, infoKey + invariantName);
                                if (resMapInfo == kvpr.Value.ToString()) {
                                    break;
                                }
                                if (resMapInfo == String.Empty &&
                                    (invariantName == resName || !resMap.ContainsKey(invariantName))) {
                                    // Registering the free name on the page makes the resource
                                    // reachable after inlining and visible to the next pass.
                                    doc.SetInfo(page.ID, infoKey + invariantName, kvpr.Value.ToString());
                                    break;
                                }
                            }

                            // Only renamed resources need their uses rewritten in the parsed
                            // content; the operator set depends on the resource type.
                            if (invariantName != resName) {
                                var list = default(IList<Tuple<string, int>>);
                                int cIdx = -1;

                                if (resType == Key.ColorSpace) { list = OpAtom.Find(atom, new[] { Key.Cs_, Key.CS }); }
                                else if (resType == Key.XObject) { list = OpAtom.Find(atom, new[] { Key.Do }); }
                                else if (resType == Key.ExtGState) { list = OpAtom.Find(atom, new[] { Key.gs }); }
                                else if (resType == Key.Shading) { list = OpAtom.Find(atom, new[] { Key.sh }); }
                                else if (resType == Key.Font) { list = OpAtom.Find(atom, new[] { Key.Tf }); cIdx = -2; }
                                else if (resType == Key.Pattern) { list = OpAtom.Find(atom, new[] { "scn", "SCN" }); }

                                foreach (Tuple<string, int> oA in list) {
                                    int cAni = oA.Item2 + cIdx;
                                    var nA = (cAni < 0 ? null : atom[cAni] as NameAtom);

                                    // Only operands that still carry the form's original name are
                                    // renamed, so other names at those positions are left
                                    // untouched.
                                    if (nA != null && nA.Text == resName) {
                                        nA.Text = invariantName;
                                    }
                                }
                            }
                        }
                    }

                    injectOrder.Add(kvp.Key);
                    injects[kvp.Key] = atom;
                }

                // The page content is prepared once, on the first pass that has forms. It is
                // flattened without compression, must consist of one stream and is parsed into
                // atoms. Later passes keep editing the same parsed stream.
                if (stream == null) {
                    if (!page.Flatten(true, false)) {
                        if (failOnError) {
                            throw new Exception("Page flatten failed");
                        }
                        return idsRemoved;
                    }

                    StreamObject[] contentStreams = page.GetLayers();
                    if (contentStreams.Length > 1) {
                        if (failOnError) {
                            throw new Exception("Multiple content streams not supported");
                        }
                        return idsRemoved;
                    }

                    pageContent = contentStreams.Length > 0 ? contentStreams[0] : null;

                    if (pageContent != null && !pageContent.Decompress()) {
                        if (failOnError) {
                            throw new Exception("Page content decompression failed");
                        }
                        return idsRemoved;
                    }

                    stream = pageContent != null ? 
                        ArrayAtom.FromContentStream(pageContent.GetData()) : 
                        new ArrayAtom();
                }

                bool modified = false;
                const string stampKey = "Transform";
                IList<Tuple<string, int>> opan = OpAtom.Find(stream, new[] { Key.Do });
                // Do operators are replaced from last to first, so each removal and insertion does
                // not shift the positions of those not yet handled.
                for (int cpi = opan.Count - 1; cpi >= 0; cpi--) {
                    int ani = opan[cpi].Item2 - 1;
                    NameAtom nm = (ani >= 0 ? stream[ani] as NameAtom : null);
                    if (nm == null) {
                        // No name or no argument.
                        continue;
                    }

                    ArrayAtom sparam = null;
                    if (injects.TryGetValue(nm.Text, out sparam)) {
                        // Removes the XObject name and its Do operator, two atoms, and puts the
                        // parsed form content in their place.
                        stream.RemoveRange(ani, 2);
                        stream.InsertRange(ani, sparam);
                        modified = true;
                    }
                }
                
                if (modified) {
                    byte[] newData = stream.GetData();
                    pageContent.ClearData();
                    // The serialized atoms are written back without their first and last byte.
                    pageContent.SetData(newData, 1, newData.Length - 2);
                }
                pageContent.CompressFlate();

                foreach (string id in injectOrder) {
                    // Each stamped name gets a Transform…Remove info call with an empty value.
                    doc.SetInfo(page.ID, stampKey + id + ".Remove", String.Empty);
                }

                idsRemoved += injectOrder.Count;
                // The parsed snippets are disposed once spliced, and the count adds the number of
                // distinct names inlined in this pass.
                foreach (KeyValuePair<string, ArrayAtom> kvp in injects) {
                    kvp.Value.Dispose();
                }
                injects = null;
            }

            // The parsed page stream lives across all passes and is disposed only after the loop
            // ends.
            if (stream != null) {
                stream.Dispose();
                stream = null;
            }

            return idsRemoved;

        }

    #endregion  // FormXObjects

        /// <summary>
        ///     Add a particular type of resource.
        /// </summary>
        [Category("Operation")]
        [Description("Add a particular type of resource.")]
        public string AddResource(IndirectObject resource, string type, string name) {
            // Adds the resource under this page's Resources dictionary and returns whatever name
            // AddResourceInternal reports.
            return AddResourceInternal(this, resource, Key.Resources, type, name);
        }

        /// <summary>
        ///     Add a content layer to the top of the page.
        /// </summary>
        [Category("Operation")]
        [Description("Add a content layer to the top of the page.")]
        public void AddLayer(StreamObject layer) {
            Doc d = this.Doc;

            // When the page already has a flat stream, it is listed in Content.NewLayers before
            // the new layer, so the new layer comes after the existing content.
            int si = d.GetInfoInt(ID, "Content.FlatStream");
            var flat = si != 0 ? d.ObjectSoup[si] as StreamObject : null;
            if (flat != null) {
                d.SetInfo(ID, "Content.NewLayers", flat.ID.ToString());
            }
            d.SetInfo(ID, "Content.NewLayers", layer.ID.ToString());
        }

        /// <summary>
        ///     Gets a bitmap of the parts of the document page indicated by the array of layers.
        /// </summary>
        public System.Drawing.Bitmap GetBitmap(Layer[] layers) {
            Doc dc = this.Doc;
            if (dc == null) {
                throw new NullReferenceException("You can't get the bitmap from a non-editable page item");
            }

            // An empty or null layer list renders nothing and returns null; nothing is changed or
            // restored on that path.
            if (layers == null || layers.Length == 0) {
                return null;
            }

            // The Doc's Rect, AutoRotate and the page's Content.Layers are captured before the
            // try, so finally can put all three back after rendering.
            string dcRect = dc.Rect.String;
            bool dcAutoRotate = dc.Rendering.AutoRotate;
            string oldContents = dc.GetInfo(ID, "Content.Layers");
            try {
                XRect rect = null;
                ArrayAtom layerArray = new ArrayAtom();

                // The render area is the union of all chosen layers' rectangles, and the layers
                // are referenced in the given order.
                foreach (Layer layer in layers) {
                    if (rect == null) {
                        rect = layer.Rect;
                    } else {
                        rect.Union(layer.Rect);
                    }

                    layerArray.Add(new RefAtom(layer));
                }

                // Converts the union from points to pixels at the rendering resolution. Example:
                // 144 points wide at 150 dpi gives 300 pixels. A zero or negative size returns
                // null.
                var rectWidth = rect.Width * dc.Rendering.DotsPerInchX / 72d;
                var rectHeight = rect.Height * dc.Rendering.DotsPerInchY / 72d;

                if (rectWidth <= 0 || rectHeight <= 0) {
                    return null;
                }

                // Rendering uses the Doc's Rect and the page's content list, so both are pointed
                // at the union and the selected layers for this call only.
                dc.Rect.String = rect.String;
                dc.SetInfo(ID, "Content.Layers", layerArray.ToString());

                return dc.Rendering.GetBitmap();
            } finally {
                dc.SetInfo(ID, "Content.Layers", oldContents);
                dc.Rect.String = dcRect;
                dc.Rendering.AutoRotate = dcAutoRotate;
            }
        }

        internal NColorPipe GetColorPipe(NColorPipeMap pipeMap, string inParams, Atom srcColorSpace, Atom destColorSpace) {
            // The native call receives raw handles, so the page and both color space atoms are
            // kept alive until it has returned.
            var _ret = pipeMap.GetColorPipe(mIndirectObject, inParams, srcColorSpace.mAtom, destColorSpace.mAtom);
            GC.KeepAlive(this);
            GC.KeepAlive(srcColorSpace);
            GC.KeepAlive(destColorSpace);
            return _ret;
        }

        // Properties

		/// <include file='DocCore.xml' path='docs/propget[@name="MediaBox"]/*' />
		[
			Category("Settings"),
			Description("The MediaBox for the page.")
		]
		public XRect MediaBox {
			get {
				// Without a Doc the box is read directly from the native object into the cached
				// rectangle, and a missing box gives null.
				if (this.Doc == null) {
					if (mMediaBox == null) {
						mMediaBox = new XRect();
					}
					if (!mIndirectObject.get_MediaBox(mMediaBox.mRect)) {
						return null;
					}
					GC.KeepAlive(this);
					return mMediaBox;
				} else {
					if (mMediaBox == null) {
						// With a Doc the cached rectangle is bound to the Doc's MediaBox setting
						// through a synchronizer and refreshed from the Doc on each read.
						mMediaBox = new XRect(new DocToXRectSynchonizer(this, "MediaBox", "Rect"));
					}
					return mMediaBox.UpdateXRectFromDoc();
				}
			}set {
				if (value == null) {
					throw new NullReferenceException();
				}
				// Reading the getter first makes sure the cached, bound rectangle exists before
				// the new value is pushed through it.
				var _ = this.MediaBox;
				mMediaBox.UpdateDocFromXRect(value);
			}
		}
		/// <include file='DocCore.xml' path='docs/propget[@name="CropBox"]/*' />
		[
			Category("Settings"),
			Description("The CropBox for the page.")
		]
		public XRect CropBox {
			get {
				if (this.Doc == null) {
					if (mCropBox == null) {
						mCropBox = new XRect();
					}
					if (!mIndirectObject.get_CropBox(mCropBox.mRect)) {
						return null;
					}
					GC.KeepAlive(this);
					return mCropBox;
				} else {
					if (mCropBox == null) {
						mCropBox = new XRect(new DocToXRectSynchonizer(this, "CropBox", "Rect"));
					}
					return mCropBox.UpdateXRectFromDoc();
				}
			}set {
				if (value == null) {
					throw new NullReferenceException();
				}
				var _ = this.CropBox;
				mCropBox.UpdateDocFromXRect(value);
			}
		}
		/// <include file='DocCore.xml' path='docs/propget[@name="TrimBox"]/*' />
		[
			Category("Settings"),
			Description("The TrimBox for the page.")
		]
		public XRect TrimBox {
			get {
				if (this.Doc == null) {
					if (mTrimBox == null) {
						mTrimBox = new XRect();
					}
					if (!mIndirectObject.get_TrimBox(mTrimBox.mRect)) {
						return null;
					}
					GC.KeepAlive(this);
					return mTrimBox;
				} else {
					if (mTrimBox == null) {
						mTrimBox = new XRect(new DocToXRectSynchonizer(this, "TrimBox", null));
					}
					return mTrimBox.UpdateXRectFromDoc();
				}
			}set {
				// As for MediaBox, the getter call ensures mTrimBox is created; here there is no
				// null check on value.
				_ = this.TrimBox;
				mTrimBox.UpdateDocFromXRect(value);
			}
		}
		/// <include file='DocCore.xml' path='docs/propget[@name="ArtBox"]/*' />
		[
			Category("Settings"),
			Description("The ArtBox for the page.")
		]
		public XRect ArtBox {
			get {
				if (this.Doc == null) {
					if (mArtBox == null) {
						mArtBox = new XRect();
					}
					if (!mIndirectObject.get_ArtBox(mArtBox.mRect)) {
						return null;
					}
					GC.KeepAlive(this);
					return mArtBox;
				} else {
					if (mArtBox == null) {
						mArtBox = new XRect(new DocToXRectSynchonizer(this, "ArtBox", null));
					}
					return mArtBox.UpdateXRectFromDoc();
				}
			}set {
				_ = this.ArtBox;
				mArtBox.UpdateDocFromXRect(value);
			}
		}
		/// <include file='DocCore.xml' path='docs/propget[@name="BleedBox"]/*' />
		[
			Category("Settings"),
			Description("The BleedBox for the page.")
		]
        public XRect BleedBox {
			get {
				if (this.Doc == null) {
					if (mBleedBox == null) {
						mBleedBox = new XRect();
					}
					if (!mIndirectObject.get_BleedBox(mBleedBox.mRect)) {
						return null;
					}
					GC.KeepAlive(this);
					return mBleedBox;
				} else {
					if (mBleedBox == null) {
						mBleedBox = new XRect(new DocToXRectSynchonizer(this, "BleedBox", null));
					}
					return mBleedBox.UpdateXRectFromDoc();
				}
			}set {
				_ = this.BleedBox;
				mBleedBox.UpdateDocFromXRect(value);
			}
		}
		/// <include file='DocCore.xml' path='docs/propget[@name="Thumbnail"]/*' />
		[
			Category("Settings"),
			Description("The Thumbnail for the page.")
		]
        public PixMap Thumbnail {
			get {
				// The thumbnail is the indirect object under the Thumb key, or null when that
				// entry is not a PixMap.
				return GetIndirectObject("Thumb") as PixMap;
			}set {
				SetIndirectObject("Thumb",value);
			}
		}

        public double UserUnit {
            get {
                return XUtils.KeepAlive(this, mIndirectObject.UserUnit);
            }
        }

		/// <include file='DocTransforms.xml' path='docs/method[@name="Rotate"]/*'/>
		[Category("Operation")]
		[Description("Rotate the page by a multiple of ninety degrees.")]
        public void Rotate(int angle) {
            Doc doc = this.Doc;

            string transform = string.Empty;
            // Normalizes the angle into 0 to 359, so -90 becomes 270. Anything that is not a
            // multiple of 90 throws, and 0 does nothing.
            angle %= 360;
            if (angle < 0) angle = 360 + angle;
            switch (angle) {
                case 0: return;
                // The 90 case maps (x, y) to (y, h − x), using the Doc's MediaBox height h, so the
                // content stays inside the box after turning.
                case 90: transform = "0 -1 1 0 0 " + doc.MediaBox.Height; break;
                case 180: transform = "-1 0 0 -1 " + doc.MediaBox.Width + " " + doc.MediaBox.Height; break;
                case 270: transform = "0 1 -1 0 " + doc.MediaBox.Width + " 0"; break;
                default: throw new ArgumentException("The angle parameter is not a multiple of 90");
            }
            Transform(new XTransform(transform));

            // The page's Rotate value is reduced by the same angle. For example, Rotation 0 and
            // angle 90 give −90, stored as 270.
            int newRotation = (this.Rotation - angle) % 360;
            if (newRotation < 0) newRotation = 360 + newRotation;

            this.Rotation = newRotation;

        }
		/// <include file='DocTransforms.xml' path='docs/method[@name="Transform"]/*'/>
		[Category("Operation")]
		[Description("Transform the page contents and page bounding boxes.")]
        public void Transform(XTransform transform) {
            Doc doc = this.Doc;

            // Adds a layer above the current count holding "q matrix cm" and a layer at position 1
            // holding the matching "Q", so the matrix is bracketed by a save and restore.
            doc.Layer = doc.LayerCount + 1;
            doc.SetInfo(doc.FillRect(), "Transform", "q " + transform.ToString() + " cm");
            doc.Layer = 1;
            doc.SetInfo(doc.FillRect(), "Transform", "Q");

            string[] keys = { "MediaBox", "CropBox", "TrimBox", "ArtBox", "BleedBox" };
            // The boxes are updated on the Doc's current page, which is the page the layer edits
            // above applied to.
            int thisPage = doc.Page;

            foreach (string key in keys) {
                string thisRect = Page.GetPageInfoString(doc, thisPage, key);
                if (string.IsNullOrEmpty(thisRect)) {
                    continue;
                }
                // Each box is replaced by the axis-aligned bounding box of its four transformed
                // corners; boxes absent on the page and all its ancestors are skipped.
                XRect resRect = XRect.FromPoints(transform.TransformPoints(new XRect(thisRect).GetCorners()));
                doc.SetInfo(thisPage, key, resRect.String);
            }
        }

        /// <summary>
        /// Looks for a box value on the page, then on each Parent in turn, for at most 99 lookups.
        /// It stops at the first non-empty value or when the parent ID is 0, and returns empty if
        /// nothing is found.
        /// </summary>
        private static string GetPageInfoString(Doc doc, int thisPage, string key) {
            string value = string.Empty;

            for (int i = 1; i < 100; i++) {
                value = doc.GetInfo(thisPage, key);
                if (value.Length > 0) break;

                thisPage = doc.GetInfoInt(thisPage, "Parent");
                if (thisPage == 0) break;
            }

            return value;
        }
        #region IDisposable

		/**
		* Dispose of the Page.
		*/
		[
		Category("Settings"),
		Description("Dispose of the Page.")
		]
        protected override void Dispose(bool disposing) {
			// Cached box rectangles are disposed and cleared before base disposal, so a later
			// property read would create fresh ones.
			if (mMediaBox != null) {
				mMediaBox.Dispose();
				mMediaBox = null;
			}
			if (mCropBox != null) {
				mCropBox.Dispose();
				mCropBox = null;
			}
			if (mTrimBox != null) {
				mTrimBox.Dispose();
				mTrimBox = null;
			}
			if (mArtBox != null) {
				mArtBox.Dispose();
				mArtBox = null;
			}
			if (mBleedBox != null) {
				mBleedBox.Dispose();
				mBleedBox = null;
			}
			base.Dispose(disposing);
		}
        #endregion
    }
}
