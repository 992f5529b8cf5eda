using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Collections;
using System.Collections.Generic;
using WebAlvetor.ABCpdf12;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Operations;
using WebAlvetor.ABCpdf12.Objects;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf14.Operations;

namespace WebAlvetor.ABCpdf12.Objects
{
	/// <summary>
		/// <para>Class representing a visible page within the document.</para>
		/// </summary>
		[Category("Component"),
		Description("A visible page within the document.")]
		public class Page : IndirectObject, IEquatable<Page>
	{
		/// <summary>
		/// <para>The type of content to extract from a page.</para>
		/// </summary>
		/// <seealso cref="Page.GetText(Page.TextType, bool)"/>
		public enum TextType
		{
			/// <summary>
			/// <para>The text content on a page as a string.</para>
			/// </summary>
			/// <seealso cref="Page.GetText(Page.TextType, bool)"/>
			/// <seealso cref="Page.GetText(Page.TextType, bool, bool, bool, bool, bool)"/>
			/// <seealso cref="Page.GetText(Page.TextType, bool, bool, bool, bool, bool, bool,  bool)"/>
			/// <seealso cref="Page.GetText(Page.TextType, bool, bool, bool, bool, bool, Layer[])"/>
			Text,
			/// <summary>
			/// <para>The raw text data from the page without trying to interpret the contents.</para>
			/// </summary>
			RawText,
			/// <summary>
			/// <para>The raw content stream on a page as an XML string.</para>
			/// </summary>
			Svg,
			/// <summary>
			/// <para>The optimized text on a page as an XML string.</para>
			/// </summary>
			SvgPlus,
			SvgPlus2,
		};

			/// <summary>
        /// Make a new Page.
        /// </summary>
        /// <param name="inIndirectObject">The internal backing object.</param>
        /// <param name="objects">The object that owns this.</param>
		internal Page(NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects) {}

	    /// <summary>
	    /// Test whether the two Pages are the same.
        /// </summary>
        /// <param name="other">The Page to test against.</param>
        /// <returns>True if they are the same.</returns>
		[Category("Settings"),
		Description("Test whether the two Pages are the same.")]
		public bool Equals(Page other)
		{
		    return base.Equals(other);
		}

        /// <summary>
        /// <para>The parent of this page.</para>
        /// <para>Use the <see cref="Pages"/> object to manipulate the hierarchy of pages within an <see cref="Doc"/> object.</para>
        /// </summary>
        /// <seealso cref="Pages"/>
        [Category("Settings"),
        Description("The parent of this page.")]
        public Pages Parent
		{
			get
			{
			    if (mObjects != null)
			    {
			        int pID = mIndirectObject.get_PropInt32(ObjectMethod.Parent, 0);
			        return mObjects[XUtils.KeepAlive(this, pID)] as Pages;
			    }
			    return null;
			}
		}

        /// <summary>
        /// <para>The number of degrees to rotate the page before display. Should be a multiple of 90.</para>
        /// </summary>
        /// <seealso cref="Rotate"/>
        [Category("Settings"),
        Description("The number of degrees to rotate the page before display. Should be a multiple of 90.")]
        public int Rotation
		{
			get { return XUtils.KeepAlive(this, mIndirectObject.get_PropInt32(ObjectMethod.Rotate, 0)); }
			set { mIndirectObject.set_PropInt32(ObjectMethod.Rotate, 0, value); GC.KeepAlive(this); }
		}

        /// <summary>
        /// <para>The page number (one is the first page).</para>
        /// </summary>
        [Category("Settings"),
        Description("The page number (one is the first page).")]
        public int PageNumber
		{
		    get
		    {
		        var doc = Doc;
		        if (doc == null) return 0;
		        return XUtils.KeepAlive(doc, doc.mDoc.GetPageNumberByID(ID));
		    }
		}

        /// <summary>
        /// <para>Detaches a content stream from the page.</para>
        /// </summary>
        [Category("Settings"),
        Description("Detaches a content stream from the page.")]
        public void Detach(StreamObject layer)
		{
			if (layer != null)
			{
				Doc.SetInfo(this.ID, "EXTRACT/RemoveLayer", layer.ID);
			}
		}

        /// <summary>
        /// Gets all the named separations referenced by the page.
        /// </summary>
        /// <returns>An array of names</returns>
        [Category("Settings"),
        Description("Gets all the named separations referenced by the page.")]
        public string[] GetNamedSeparations()
		{
			string seps = mIndirectObject.get_PropString(ObjectMethod.Separations, 0);
			GC.KeepAlive(this);
			return Utilities.UnescapeStringToStringArray(seps, "/Separations");
		}

		/// <summary>
		/// Gets all the content Layers for the page.
		/// </summary>
		/// <returns>An array of Layers.</returns>
        [Category("Settings"),
        Description("Gets all the content Layers for the page.")]
        public StreamObject[] GetLayers()
		{
			string layerIDs = mIndirectObject.get_PropString(ObjectMethod.Layers, 0);
			GC.KeepAlive(this);
			return StreamObject.MakeArray(Utilities.StringToIntArray(layerIDs), mObjects);
		}

        /// <summary>
        /// Gets all the Annotations on the page.
        /// </summary>
        /// <returns>An array of Annotations.</returns>
        [Category("Settings"),
        Description("Gets all the Annotations on the page.")]
        public Annotation[] GetAnnotations()
		{
			string annotIDs = mIndirectObject.get_PropString(ObjectMethod.Annotations, 0);
			GC.KeepAlive(this);
			return Annotation.MakeArray(Utilities.StringToIntArray(annotIDs), mObjects);
		}

        /// <summary>
        /// Gets the decompressed content data from the page.
        /// </summary>
        [Category("Settings"),
        Description("Gets the decompressed content data from the page.")]
        public byte[] GetContentData()
        {
            return GetContentData(null);
        }

        /// <summary>
        /// Joins the decompressed data of every layer into one buffer, with a single space (byte
        /// 32) between layers so tokens at the end of one layer and the start of the next do not
        /// run together. Three layers of 10, 20 and 5 bytes give 35 + 2 = 37 bytes. A null contents
        /// argument means all current layers of the page. No layers give an empty array, not null.
        /// Any null layer throws before anything is copied.
        /// </summary>
        internal byte[] GetContentData(StreamObject[] contents)
        {
            if (contents == null) contents = GetLayers();
            if (contents.Length == 0) return new byte[0];
            int i;
            int totalLength = 0;
            for (i = 0; i < contents.Length; i++)
            {
                var layer = contents[i];
                if (layer == null) throw new Exception("Null StreamObject found in GetContentData.");
                // A null target buffer makes CopyDecompressedData return the length only, so this
                // first pass sizes the buffer without copying.
                totalLength += layer.CopyDecompressedData(null, 0, int.MaxValue);
            }
            int contentPos = 0, j;
            // One separator byte goes between each pair of layers, never after the last one. That
            // is why the extra length is Length - 1, which the early return for zero layers keeps
            // from being negative.
            var data = new byte[totalLength + (contents.Length - 1)];
            for (j = 0; j < contents.Length; j++)
            {
                if (j > 0) data[contentPos++] = 32;
                contentPos += contents[j].CopyDecompressedData(data, contentPos, int.MaxValue);
            }
            return data;
        }

        /// <summary>
        /// Returns the decompressed length of each layer in the same order as GetLayers. No
        /// separators are counted, so these lengths sum to two fewer bytes than GetContentData
        /// returns when there are three layers.
        /// </summary>
        internal int[] GetContentDataLengths(StreamObject[] contents)
        {
            if (contents == null) contents = GetLayers();
            var result = new int[contents.Length];
            for (int j = 0; j < contents.Length; j++)
            {
                var layer = contents[j];
                if (layer == null) throw new Exception("Null StreamObject found in GetContentData.");
                result[j] = layer.CopyDecompressedData(null, 0, int.MaxValue);
            }
            return result;
        }

		internal StreamObject SetContentData(byte[] buffer, bool compress)
		{
            return SetContentData(buffer, 0, buffer.Length, compress);
        }

		/// <summary>
		/// Replaces the page content with one new stream and returns the stream the page now uses.
		/// If the page already has exactly one layer with the same length, the same compression
		/// state and identical bytes, the new stream is disposed and the existing one is returned.
		/// Callers must therefore use the return value rather than assume a new object was made.
		/// </summary>
		internal StreamObject SetContentData(byte[] buffer, int index, int count, bool compress)
		{
            var doc = Doc;
            if (doc == null) throw new NullReferenceException("The internal Doc is null.");
            StreamObject newContent = new StreamObject(null);
			newContent.SetData(buffer, index, count, true);
			if (compress) newContent.CompressFlate();
			// Check existing - avoid retracing when a user modifies and returns
			StreamObject[] currentContents = GetLayers();
			// Lengths are compared on the stored, possibly compressed form. The byte comparison
			// below runs only when the lengths and filter chains agree, so a user who reads the
			// content and writes it back unchanged causes no new object.
			if (currentContents.Length == 1 && currentContents[0].Length == newContent.Length)
			{
				StreamObject oldContent = currentContents[0];
				CompressionType[] cType = oldContent.Compressions;
				// A match needs the same filter chain: exactly one Flate filter when compressing,
				// or no filter when not. Otherwise equal stored lengths would say nothing about
				// equal content.
				bool match = (compress) ? cType.Length == 1 && cType[0] == CompressionType.Flate : cType.Length == 0;
				if (match)
				{
					byte[] oldBuffer = newContent.GetData(true);
					byte[] newBuffer = oldContent.GetData(true);
					if (ByteArrayComparer.StaticEquals(oldBuffer, newBuffer))
					{
						newContent.Dispose();
						return oldContent;
					}
				}
			}
            // Add the new content to the internal ObjectSoup.
            doc.ObjectSoup.Add(newContent);
			// Use 'Contents' array.  If the key doesn't exist, create and set it.
			var contentsArray = Atom.GetItem(Atom, "/Contents") as ArrayAtom;
			if (contentsArray == null)
			{
				contentsArray = (ArrayAtom) Atom.SetItem(Atom, "/Contents", new ArrayAtom());
			}
			// Clear the ArrayAtom content and add a new indirect reference to the new stream.
			contentsArray.Clear();
			contentsArray.Add(new RefAtom(newContent));
			return newContent;
		}

        /// <summary>
        /// <para>Converts the page from one color space to another.</para>
        /// </summary>
        /// <seealso cref="ColorSpace"/>
        [Category("Operation"),
        Description("Converts the page from one color space to another.")]
        public void Recolor(ColorSpace newSpace, bool convertAnnotations)
        {
            Recolor(newSpace, convertAnnotations, false, out _);
        }

        /// <summary>
        /// <para>Converts the page from one color space to another, returning the recolored content.</para>
        /// </summary>
        /// <seealso cref="ColorSpace"/>
        [Category("Operation"),
        Description("Converts the page from one color space to another.")]
        public void Recolor(ColorSpace newSpace, bool convertAnnotations, out PixMap[] recoloredPixMaps)
        {
            Recolor(newSpace, convertAnnotations, true, out var recoloredPixMapIDs);
            recoloredPixMaps = PixMap.MakeArray(recoloredPixMapIDs, mObjects);
        }

        /// <summary>
        /// Converts the page into the given color space, adding the space to the document first if
        /// it is not already there. IDs of recolored images are parsed only when requested;
        /// otherwise the out array is null. The public overload passes that null to
        /// PixMap.MakeArray.
        /// </summary>
        internal void Recolor(ColorSpace newSpace, bool convertAnnotations, bool getRecoloredPixMapIDs, out int[] recoloredPixMapIDs)
        {
            if (mObjects == null) throw PDFException.Create(RecolorOperation.NoCSMsg);
            int csID;
            if (!mObjects.Contains(newSpace))
            {
                csID = mObjects.Add(newSpace);
            }
            else
            {
                csID = newSpace.ID;
            }
            int flags = RecolorOperation.GetFlags(getRecoloredPixMapIDs);
            string parsString = RecolorOperation.EncodeParameters(null, null, null, null, 0, 0, null, 0, 0, convertAnnotations, false);
            string ids = mIndirectObject.InvokeMethod(ObjectMethod.Recolor, csID, flags, parsString);
            GC.KeepAlive(this);
            if (ids != null && getRecoloredPixMapIDs)
            {
                recoloredPixMapIDs = Utilities.StringToIntArray(ids);
            }
            else
            {
                recoloredPixMapIDs = null;
            }
        }

        /// <summary>
        /// <para>Makes any inline images into external images.</para>
        /// </summary>
        [Category("Operation"),
        Description("Makes any inline images into external images.")]
        public void DeInline(bool convertAnnotations)
        {
            DeInline(convertAnnotations, false, out _);
        }

        /// <summary>
        /// <para>Makes any inline images into external images.</para>
        /// </summary>
        [Category("Operation"),
        Description("Makes any inline images into external images. Return the extracted images.")]
        public void DeInline(bool convertAnnotations, out PixMap[] detachedPixMaps)
        {
            DeInline(convertAnnotations, true, out var detachedPixMapIDs);
            detachedPixMaps = PixMap.MakeArray(detachedPixMapIDs, mObjects);
        }

        /// <summary>
        /// Bit 0 of the flags asks for annotations to be converted too; bit 0x1000000 asks the
        /// native call to return the IDs of the images it made. The out array is null unless those
        /// IDs were both requested and returned.
        /// </summary>
        internal void DeInline(bool convertAnnotations, bool getExternalizedPixMapIDs, out int[] externalizedPixMapIDs)
        {
            if (mObjects == null) throw PDFException.Create(RecolorOperation.NoCSMsg);
            int flags = (convertAnnotations ? 1 : 0x0) | (getExternalizedPixMapIDs ? 0x1000000 : 0x0);
            string ids = mIndirectObject.InvokeMethod(ObjectMethod.ExternalizeInlineImages, 0, flags, null);
            GC.KeepAlive(this);
            if (ids != null && getExternalizedPixMapIDs)
            {
                externalizedPixMapIDs = Utilities.StringToIntArray(ids);
            }
            else
            {
                externalizedPixMapIDs = null;
            }
        }

        /// <summary>
        /// <para>Replaces the content stream of a page containing text to one containing glyph outlines.</para>
        /// </summary>
        /// <seealso cref="Recolor(ColorSpace, Boolean)"/>
        [Category("Operation"),
        Description("Replaces the content stream of a page containing text to one containing glyph outlines.")]
        public void VectorizeText()
        {
            if (mObjects == null) throw PDFException.Create(RecolorOperation.NoCSMsg);
            mIndirectObject.InvokeMethod(ObjectMethod.VectorizeText, 0, 1, null);
            GC.KeepAlive(this);
        }

        internal static Page[] MakeArray(int[] inIDs, ObjectSoup inObjects)
        {
            return MakeArray<Page>(inIDs, inObjects);
        }
		/// <summary>
		/// <para>Extract content from the current page in a specified format.</para>
		/// </summary>
		/// <param name="type">The 'type' of text to produce.</param>
		/// <param name="includeAnnotations">Include text from annotations in the output.</param>
		/// <seealso cref="Page.GetText(Page.TextType, bool, bool, bool, bool, bool)"/>
		/// <seealso cref="Page.GetText(Page.TextType, bool, bool, bool, bool, bool, bool,  bool)"/>
		/// <seealso cref="Page.GetText(Page.TextType, bool, bool, bool, bool, bool, Layer[])"/>
		[Category("Operation"),
		Description("Extract content from the current page in a specified format.")]
		public string GetText(TextType type, bool includeAnnotations)
        {
            return GetText(type, new PageTextParams(includeAnnotations, true, true, true, true), null);
		}

		/// <summary>
		/// <para>Extract content from the current page in a specified format.</para>
		/// </summary>
		/// <param name="type">The 'type' of text to produce.</param>
		/// <param name="includeAnnotations">Include text from annotations in the output.</param>
		/// <param name="includePaths">Include paths in the output (for SVG types only)</param>
		/// <param name="includeText">Include text in the output (for SVG types only)</param>
		/// <param name="includeImages">Include images in the output (for SVG types only)</param>
		/// <param name="includeColors">Include the usage of paths, text and images in the output (for SVG types only)</param>
		/// <seealso cref="Page.GetText(Page.TextType, bool)"/>
		/// <seealso cref="Page.GetText(Page.TextType, bool, bool, bool, bool, bool, bool,  bool)"/>
		/// <seealso cref="Page.GetText(Page.TextType, bool, bool, bool, bool, bool, Layer[])"/>
		[Category("Operation"),
		Description("Extract content from the current page in a specified format.")]
		public string GetText(TextType type, bool includeAnnotations, bool includePaths, bool includeText, bool includeImages, bool includeColors)
        {
            return GetText(type, new PageTextParams(includeAnnotations, includePaths, includeText, includeImages, includeColors), null);
		}

		/// <summary>
		/// <para>Extract content from the current page in a specified format.</para>
		/// </summary>
		/// <param name="type">The 'type' of text to produce.</param>
		/// <param name="includeAnnotations">Include text from annotations in the output.</param>
		/// <param name="includePaths">Include paths in the output (for SVG types only)</param>
		/// <param name="includeText">Include text in the output (for SVG types only)</param>
		/// <param name="includeImages">Include images in the output (for SVG types only)</param>
		/// <param name="includeColors">Include the usage of paths, text and images in the output (for SVG types only)</param>
		/// <param name="useMinimumLineWidth">{Unsupported} Include the Doc.Rendering.MinimumLineWidth value in the output (for SVG types only)</param>
		/// <param name="autoRotate">{Unsupported} Include the Doc.Rendering.AutoRotate value in the output (for SVG types only)</param>
		/// <seealso cref="Page.GetText(Page.TextType, bool)"/>
		/// <seealso cref="Page.GetText(Page.TextType, bool, bool, bool, bool, bool, Layer[])"/>
		[Category("Operation"),
		Description("Extract content from the current page in a specified format.")]
		public string GetText(TextType type, bool includeAnnotations, bool includePaths, bool includeText, bool includeImages, bool includeColors, bool useMinimumLineWidth, bool autoRotate)
		{
            return GetText(type, new PageTextParams(includeAnnotations, includePaths, includeText, includeImages, includeColors, useMinimumLineWidth, autoRotate), null);
		}

		/// <summary>
		/// <para>Extract content from selected layers of the current page in a specified format.</para>
		/// </summary>
		/// <param name="type">The 'type' of text to produce.</param>
		/// <param name="includeAnnotations">Include text from annotations in the output.</param>
		/// <param name="includePaths">Include paths in the output (for SVG types only)</param>
		/// <param name="includeText">Include text in the output (for SVG types only)</param>
		/// <param name="includeImages">Include images in the output (for SVG types only)</param>
		/// <param name="includeColors">Include the usage of paths, text and images in the output (for SVG types only)</param>
		/// <param name="layers">The layers to include in the output.</param>
		/// <seealso cref="Page.GetText(Page.TextType, bool)"/>
		/// <seealso cref="Page.GetText(Page.TextType, bool, bool, bool, bool, bool)"/>
		/// <seealso cref="Page.GetText(Page.TextType, bool, bool, bool, bool, bool, bool, bool)"/>
		[Category("Operation"),
		Description("Extract content from selected layers of the current page in a specified format.")]
		public string GetText(TextType type, bool includeAnnotations, bool includePaths, bool includeText, bool includeImages, bool includeColors, Layer[] layers)
		{
            return GetText(type, new PageTextParams(includeAnnotations, includePaths, includeText, includeImages, includeColors), LayersToContents(layers));
		}

		/// <summary>
		/// Builds the PDF array text of references to the given layers, for example "[1 0 R 2 0
		/// R]", for use as a temporary content override. A null layers array gives an empty array
		/// string.
		/// </summary>
		internal static string LayersToContents(Layer[] layers)
		{
			var content = new ArrayAtom();
			try
			{
				if (layers != null) foreach (var layer in layers) content.Add(new RefAtom(layer));
				return content.ToString();
			}
			finally { content.Dispose(); }
		}

		/// <summary>
		/// When contents is given, the page content is temporarily swapped for it through
		/// EXTRACT/SetContents and the previous value is put back in finally. The swap is undone
		/// even if extraction throws.
		/// </summary>
		internal string GetText(TextType type, PageTextParams textParams, string contents)
		{
			var doc = Doc;
			if (doc == null) throw new NullReferenceException("The Doc is null.");
			string dContents = null;
			try
			{
				if (contents != null)
				{
					dContents = doc.GetInfo(ID, "EXTRACT/SetContents");
					doc.SetInfo(ID, "EXTRACT/SetContents", contents);
				}
                var flags = textParams.Flags;
				string text = string.Empty;
				switch (type)
				{
					case TextType.Text: 
						text = TextOperation.GetPageText(doc, textParams.IncludeAnnotations); 
						break;
					case TextType.RawText:
						text = mIndirectObject.get_PropString(ObjectMethod.ContentAsText, flags);
						break;
					case TextType.Svg:
						text = mIndirectObject.get_PropString(ObjectMethod.ContentAsSvg, flags);
						break;
					case TextType.SvgPlus:
						text = mIndirectObject.get_PropString(ObjectMethod.ContentAsSvgPlus, flags);
						break;
					case TextType.SvgPlus2:
						text = mIndirectObject.get_PropString(ObjectMethod.ContentAsSvgPlus2, flags);
						break;
				}
				GC.KeepAlive(this);
				return text;
			}
			finally
			{
				// The earlier contents value is saved only when an override was applied, so a call
				// without an override never writes to EXTRACT/SetContents.
				if (dContents != null)
				{
					doc.SetInfo(ID, "EXTRACT/SetContents", dContents);
				}
			}
		}

        /// <summary>
        /// An unknown type string leaves the Text default in place rather than failing.
        /// </summary>
        internal string GetText(string type)
		{
			TextType textType = TextType.Text;
			GetTextType(type, ref textType);
			return GetText(textType, true);
		}

		/// <summary>
		/// Strips "Rich" so names such as "RichText" map to the matching plain member. Null or
		/// empty input returns false and leaves textType as it was.
		/// </summary>
		internal static bool GetTextType(string type, ref TextType textType)
		{
			if (String.IsNullOrEmpty(type)) return false;
			type = type.Replace("Rich", "");
			return Utilities.TryParseEnum(type, null, ref textType);
		}

		/// <summary>
		/// <para>Flatten and compress the page content stream.</para>
		/// </summary>
        /// <seealso cref="Flatten(Boolean, Boolean)"/>
        [Category("Operation"),
        Description("Flatten and compress the page content stream.")]
		public bool Flatten(bool force)
        {
            return Flatten(force, true);
        }

		/// <summary>
		/// <para>Flatten and compress the page content stream.</para>
		/// </summary>
		[Category("Operation"),
		Description("Flatten and compress the page content stream.")]
		public bool Flatten(bool force, bool compress)
		{
			var doc = Doc;
			int oldPage = doc.Page;
			try
			{
				if (!force)
				{
					doc.Page = ID;
					doc.Flatten();
				}
				if (force)
				{
					EnsureSingleCompressedLayer(true, compress);
				}
			}
			catch (Exception e)
			{
				throw PDFException.Create(String.Format("Could not flatten page object: {0}", ID), e);
			}
			finally
			{
				// Restored in finally so a failed flatten does not leave the document on another
				// page.
				doc.Page = oldPage;
			}
			int errorCode = doc.GetInfoInt(ID, "EXTRACT/ErrorCode");
			return errorCode <= 1;
		}

		/// <summary>
		/// Merges all layers into one stream, optionally Flate compressed, and returns it. Without
		/// force and with more than one layer, null is returned as soon as a key in a layer
		/// dictionary is met that is not on the allowed list in the switch.
		/// </summary>
		private StreamObject EnsureSingleCompressedLayer(bool force, bool compress)
		{
			var doc = Doc;
			var layers = GetLayers();
			if (!force && layers.Length > 1)
			{
				foreach (var layer in layers)
				{
					var layerDict = (DictAtom) layer.Atom;
					foreach (var name in layerDict.Keys) {
						// Keys
						switch (name.Length) {
							case 3: break;
							case 4: break;
							case 5: break;
							case 6:
								switch (name[0])
								{
									case 'F':
										if (name == "/FDecodeParms") continue;
										break;
									case 'L':
										if (name == "/Length") continue;
										break;
								}
								break;
							case 11:
								if (name == "/DecodeParms") continue;
								break;
							case 1:
								if (name == "/F") continue;
								break;
							case 7:
								if (name == "/DecodeParms") continue;
								break;
							case 12:
								if (name == "/DecodeParms") continue;
								break;
							case 2:
								if (name == "/Length") continue;
								break;
							default:
								break;
						}
						// Reached for any key that the switch above did not skip with continue.
						return null;
					}
				}
			}
			StreamObject content = null;
			if (layers.Length == 1)
			{
				content = layers[0];
			}
			else
			{
				// Merge and compress all the contents to one layer.
				var data = GetContentData();
				// The merged data keeps the space separators from GetContentData, so operators at
				// layer boundaries stay apart.
				content = new StreamObject(doc.ObjectSoup, data);
				var array = new ArrayAtom();
				array.Add(new RefAtom(content));
				Atom.SetItem(Atom, "/Contents", array);
			}
			// A single layer that is already compressed is left as it is. With no layers at all, a
			// new stream is built from empty data.
			if (compress && content != null && !content.Compressed)
			{
				content.CompressFlate();
			}
			return content;
		}

        /// <summary>
        /// <para>Get all the resources of a named type, optionally including any used by referenced objects.</para>
        /// </summary>
        /// <param name="type">The name of the type of resource to obtain.</param>
        /// <param name="annotations">If true, all annotations are included.</param>
        /// <param name="xobjects">If true, all image mask resources are included.</param>
        /// <param name="patterns">If true, all pattern objects are included.</param>
        /// <param name="parents">If true, all parent (resource) objects are included.</param>
        /// <param name="skip">Do not include any objects with these IDs.</param>
        /// <returns>A set of all requested resources (as atoms).</returns>
        [Category("Operation"),
        Description("Get all the resources of a named type, optionally including any used by referenced objects.")]
        public ISet<Atom> GetResourcesByType(string type, bool annotations, bool xobjects, bool patterns, bool parents, ISet<int> skip)
        {
            // A null skip set is replaced by an empty one, so no object IDs are excluded.
            skip = skip ?? new SortedSet<int>();
            var resources = new HashSet<Atom>();
            GetResourcesByType(ID, type, annotations, xobjects, patterns, parents, skip, resources, null);
            return resources;
        }

        /// <summary>
        /// <para>Get all the resources of a named type, optionally including any used by referenced objects.</para>
        /// </summary>
        /// <param name="type">The name of the type of resource to obtain.</param>
        /// <param name="annotations">If true, all annotations are included.</param>
        /// <param name="xobjects">If true, all image mask resources are included.</param>
        /// <param name="patterns">If true, all pattern objects are included.</param>
        /// <param name="parents">If true, all parent (resource) objects are included.</param>
        /// <param name="skip">Do not include any objects with these IDs.</param>
        /// <returns>A set of all requested resources (as resource dictionaries).</returns>
        [Category("Operation"),
        Description("Get all the resources of a named type, optionally including any used by referenced objects.")]
        public IList<DictAtom> GetResourceDictsByType(string type, bool annotations, bool xobjects, bool patterns, bool parents, ISet<int> skip)
        {
            skip = skip ?? new SortedSet<int>();
            List<DictAtom> resources = new List<DictAtom>();
            GetResourcesByType(ID, type, annotations, xobjects, patterns, parents, skip, resources);
            return resources;
        }

        /// <summary>
        /// <para>Get a dictionary mapping the names of a particular type of resource to Atoms.</para>
        /// <para>Nested resource dictionaries are excluded.</para>
        /// </summary>
        /// <param name="id">The PDF ID of the object to get resources from.</param>
        /// <param name="type">The name of the resource type request.</param>
        /// <returns>The sub-dictionary within the Resource Dictionary.</returns>
        [Category("Operation"),
        Description("Get a dictionary mapping the names of a particular type of resource to Atoms.")]
        public IDictionary<string, Atom> GetResourceMap(int id, string type)
        {
            ISet<int> skip = new SortedSet<int>();
            IDictionary<string, Atom> resources = new Dictionary<string, Atom>();
            // Only the page and its parent resources are searched. Annotations, XObjects and
            // patterns are excluded, which yields the directly visible name map.
            GetResourcesByType(id, type, false, false, false, true, skip, null, resources);
            return resources;
        }

        /// <summary>
        /// <para>Get a dictionary mapping the names of a particular type of resource to Atoms.</para>
        /// <para>Optionally also obtain all resources from referenced objects.</para>
        /// </summary> 
        /// <param name="id">The PDF ID of the object to get resources from.</param>
        /// <param name="type">The name of the resource type request.</param>
        /// <param name="includeAnnots">If true, all annotations are included.</param>
        /// <param name="includeXObj">If true, all image mask resources are included.</param>
        /// <param name="includePatterns">If true, all pattern objects are included.</param>
        /// <param name="includeParents">If true, all parent (resource) objects are included.</param>
        /// <param name="skip">Do not include any objects with these IDs.</param>
        /// <param name="set">The set to add the resources to.</param>
        /// <returns>A dictionary mapping from resource names to Atoms (duplicates not necessarily removed).</returns>
        [Category("Operation"),
        Description("Get a dictionary mapping the names of a particular type of resource to Atoms.")]
        public IDictionary<string, Atom> GetResourceMap(int id, string type, bool includeAnnots, bool includeXObj, bool includePatterns, bool includeParents, ISet<int> skip, ISet<Atom> set)
        {
            skip = skip ?? new SortedSet<int>();
            IDictionary<string, Atom> resources = new Dictionary<string, Atom>();
            GetResourcesByType(id, type, includeAnnots, includeXObj, includePatterns, includeParents, skip, set, resources);
            return resources;
        }

        /// <summary>
        /// <para>Makes a FormXObject out of the page.</para>
        /// </summary> 
        /// <returns>The handle for the new form that was made.</returns> 
        [Category("Operation"),
        Description("Makes a FormXObject out of the page.")]
		public FormXObject MakeFormXObject()
		{
			byte[] content = GetContentData();
			var form = new FormXObject(Doc.ObjectSoup);
			form.BBox = CropBox;
			Atom resourceAtom = Atom.GetItem(this.Atom, "/Resources");
			if (resourceAtom != null) Atom.SetItem(form.Atom, "/Resources", resourceAtom.Clone());
			form.SetData(content);
			form.CompressFlate();
			return form;
		}

        /// <summary>
        /// <para>Removes all FormXObjects from the page by embedding them into the content.</para>
        /// <para>Returns a count of the number of FormXObjects that were embedded.</para>
        /// </summary> 
        [Category("Operation"),
        Description("Removes all FormXObjects from the page by embedding them into the content.")]
 		public int StampFormXObjects(bool force)
        {
            return StampFormXObjects(force, int.MaxValue);
        }

        /// <summary>
        /// <para>Removes all FormXObjects from the page by embedding them into the content.</para>
        /// <para>Returns a count of the number of FormXObjects that were embedded.</para>
        /// </summary> 
        /// <returns>The number of resources that were stamped.</returns>
        [Category("Operation"),
        Description("Removes all FormXObjects from the page by embedding them into the content.")]
        public int StampFormXObjects(bool force, int levels)
        {
            ArrayAtom groupAtom = null;
            StreamObject groupStream = null;
            var doc = Doc;
            var page = this;
            bool safe = true;
            int resourcesStamped = 0;
            for (int v = 0; v < levels; v++)
            {
                // A hard stop against resource cycles. With safe set it throws rather than
                // returning a partial count.
                if (v > 1000)
                {
                    if (safe) throw new Exception("Maximum iterations exceeded.");
                    return resourcesStamped;
                }
                var pageXObjects = page.GetResourceMap(page.ID, "/XObject");
                IDictionary<string, FormXObject> formXObjTable = new Dictionary<string, FormXObject>();
                foreach (var pageEntry in pageXObjects)
                {
                    var item = page.ResolveObj(pageEntry.Value) as FormXObject;
                    if (item == null) continue;
                    // Check whether the item was originally not marked as FormXObject.
                    if (doc.GetInfo(item.ID, "EXTRACT/IsForm") == "FALSE" && !force) continue;
                    formXObjTable.Add(pageEntry.Key, item);
                }
                if (formXObjTable.Count == 0) break;
                // Make an array of the number of Atoms to insert for each XObject name instance.
                Dictionary<string, ArrayAtom> atomTable = new Dictionary<string, ArrayAtom>();
                List<string> formNames = new List<string>();
                // Create new references and remap new XObject names.
                foreach (var entry in formXObjTable)
                {
                    var form = entry.Value;
                    if (!form.Decompress())
                    {
                        if (safe) throw new Exception("Could not decompress a form's data.");
                        continue;
                    }
                    // Accumulate all the names in the setup from that FormXObject's resources.
                    var bbox = form.BBox;
                    string name = entry.Key;
                    var matrix = form.Matrix;
                    // Applies the form's matrix before clipping to its bounding box, so the clip is
                    // in the form's own coordinate space. For example, a bbox of 0 0 100 50 gives
                    // "q 0 0 100 50 re W n".
                    var setup = string.Format(matrix == null ? "q {0} {1} {2} {3} re W n\n" : "q {4} cm {0} {1} {2} {3} re W n\n",
                        NumAtom.Encode(bbox.Left), NumAtom.Encode(bbox.Bottom), NumAtom.Encode(bbox.Width), NumAtom.Encode(bbox.Height), matrix == null ? string.Empty : matrix.ToString());
                    var resetup = "\nQ\n";
                    int length = form.Length;
                    var buf = new byte[setup.Length+length+resetup.Length];
                    ObjectUtils.CopyContentStreamToBytes(setup, 0, buf, 0, setup.Length);
                    form.CopyDataTo(0, buf, setup.Length, length);
                    ObjectUtils.CopyContentStreamToBytes(resetup, 0, buf, setup.Length + length, resetup.Length);
                    // The form is recompressed now that its bytes have been copied into buf, so
                    // the stored object stays compressed.
                    form.CompressFlate();
                    var tok = ArrayAtom.FromContentStream(buf);
                    string[] afterTokenSubTypes = { "/Pattern", "/ColorSpace", "/Font", "/Other", "/XObject", "/Shading" };
                    foreach (string subType in afterTokenSubTypes)
                    {
                        IDictionary<string, Atom> nameTable = form.GetResourceMap(subType);
                        foreach (var nameEntry in nameTable)
                        {
                            var resourceName = FormObject.ResourceNamePrefix+subType+"_";
                            var name2 = nameEntry.Key;
                            string newName = null;
                            int dupeIndex = 0;
                            // Finds a page-level name for this resource. The original name is
                            // reused if it is free or already bound to the same object. Otherwise
                            // trailing digits are replaced by 1, 2, 3 and so on until a free name
                            // is found that does not clash with another name in this form. For
                            // example, "F1" becomes "F1", then "F2" if "F1" is taken.
                            while (true)
                            {
                                var baseName = name2.TrimEnd(new[] { '1', '2', '3', '4', '5', '6', '7', '8', '9', '0' });
                                newName = dupeIndex == 0 ? name2 : baseName+dupeIndex;
                                string testString = doc.GetInfo(page.ID, resourceName + newName);
                                if (testString == nameEntry.Value.ToString()) break;
                                if (testString == string.Empty && (newName == name2 || !nameTable.ContainsKey(newName)))
                                {
                                    doc.SetInfo(page.ID, resourceName + newName, nameEntry.Value.ToString());
                                    break;
                                }
                                dupeIndex++;
                            }
                            // When the name is unchanged, no operands need renaming.
                            if (newName == name2) continue;
                            IList<Tuple<string, int>> locations = null;
                            int opOffset = -1;
                            switch (subType)
                            {
                                case "/ColorSpace": locations = OpAtom.Find(tok, "CS", "cs"); break;
                                case "/XObject": locations = OpAtom.Find(tok, "Do"); break;
                                case "/Pattern": locations = OpAtom.Find(tok, "SCN"); break;
                                case "/Other": locations = OpAtom.Find(tok, "op1"); break;
                                // For Tf the name operand sits two tokens before the operator, not
                                // one.
                                case "/Shading": locations = OpAtom.Find(tok, "sh"); break;
                                case "/Font": locations = OpAtom.Find(tok, "Tf", "op2"); opOffset = -2; break;
                            }
                            foreach (var item in locations)
                            {
                                // The name operand is found by offset from the operator, and a
                                // negative index is guarded. Only exact name matches are renamed.
                                var index = item.Item2+opOffset;
                                var nameAtom = index < 0 ? null : tok[index] as NameAtom;
                                if (nameAtom != null && nameAtom.Text == name2)
                                {
                                    nameAtom.Text = newName;
                                }
                            }
                        }
                    }
                    formNames.Add(entry.Key);
                    atomTable[entry.Key] = tok;
                }
                // The page content is flattened into one uncompressed stream only on the first
                // pass. Later passes keep working on the same token array, so earlier replacements
                // carry forward.
                if (groupAtom == null)
                {
                    if (!page.Flatten(true, false))
                    {
                        if (safe) throw new Exception("Page could not be flattened.");
                        return resourcesStamped;
                    }
                    var layers = page.GetLayers();
                    if (layers.Length > 1)
                    {
                        if (safe) throw new Exception("Flattening the content stream did not result in one stream.");
                        return resourcesStamped;
                    }
                    groupStream = layers.Length != 0 ? layers[0] : null;
                    if (groupStream != null && !groupStream.Decompress())
                    {
                        if (safe) throw new Exception("Could not decompress stream data.");
                        return resourcesStamped;
                    }
                    groupAtom = groupStream != null ? ArrayAtom.FromContentStream(groupStream.GetData()) : new ArrayAtom();
                }
                bool matches = false;
                var doLocations = OpAtom.Find(groupAtom, "Do");
                // Replacement runs backwards so that inserting a form's tokens does not shift the
                // indices of "Do" locations still to be processed.
                for (int l = doLocations.Count - 1; l >= 0; l--)
                {
                    var index = doLocations[l].Item2-1;
                    var nameAtom = index < 0 ? null : groupAtom[index] as NameAtom;
                    if (nameAtom == null) continue;
                    ArrayAtom buffer = null;
                    atomTable.TryGetValue(nameAtom.Text, out buffer);
                    if (buffer == null) continue;
                    // Removes the name operand and the "Do" operator, then inserts the form's
                    // wrapped tokens in their place.
                    groupAtom.RemoveRange(index, 2);
                    groupAtom.InsertRange(index, buffer);
                    matches = true;
                }
                if (matches)
                {
                    var buf2 = groupAtom.GetData();
                    groupStream.ClearData();
                    // The serialized array includes its enclosing brackets, so the first and last
                    // bytes are dropped to leave bare content operators.
                    groupStream.SetData(buf2, 1, buf2.Length-2);
                }
                groupStream.CompressFlate();
                foreach (var formName in formNames)
                    doc.SetInfo(page.ID, "EXTRACT/IsForm/" + formName, string.Empty);
                resourcesStamped += formNames.Count;
                foreach (var formName in atomTable)
                    formName.Value.Dispose();
                atomTable = null;
            }
            groupAtom?.Dispose();
            return resourcesStamped;
        }

        /// <summary>
        /// <para>Add a particular type of resource.</para>
        /// </summary> 
        /// <param name="resource">The object to add as a resource.</param>
        /// <param name="type">The type of resource to associate the object with.</param>
        /// <param name="name">The name to give to the resource.</param>
        /// <returns>The name given to the resource.</returns>
        [Category("Operation"),
        Description("Add a particular type of resource.")]
		public string AddResource(IndirectObject resource, string type, string name)
		{
			return AddResourceInternal(this, resource, "/Resources", type, name);
		}

        /// <summary>
        /// Add a content layer to the top of the page.
        /// </summary>
        /// <param name="layer">The new content layer</param>
        [Category("Operation"),
        Description("Add a content layer to the top of the page.")]
        public void AddLayer(StreamObject layer)
        {
            int clIndex = Doc.GetInfoInt(ID, "EXTRACT/ContentLayer");
            var contentLayer = clIndex == 0 ? null : Doc.ObjectSoup[clIndex] as StreamObject;
            if (contentLayer != null)
			{
                Doc.SetInfo(ID, "EXTRACT/AddLayer", contentLayer.ID.ToString());
            }
			Doc.SetInfo(ID, "EXTRACT/AddLayer", layer.ID.ToString());
		}

		/// <summary>
		/// <para>Get a bitmap of the current page from a set of layers.</para>
		/// </summary>
		/// <param name="layers">The Layers to render.</param>
		/// <returns>The rendered Bitmap.</returns>
		/// <seealso cref="Doc.Rendering"/>
		public Bitmap GetBitmap(Layer[] layers)
		{
		    var doc = Doc;
		    if (doc == null) throw new NullReferenceException("The internal Doc is null.");
			// Renders only the union of the layers' rectangles. Null or empty layers, and a union
			// with zero width or height at the current resolution, return null instead of a
			// bitmap.
			if (layers == null || layers.Length == 0) return null;
			string oldRect = doc.Rect.String;
			bool oldAutoRotate = doc.Rendering.AutoRotate;
			var oldContentsStr = doc.GetInfo(ID, "EXTRACT/SetContents");
			try
			{
				XRect selectRect = null;
				var content = new ArrayAtom();
				foreach (var layer in layers)
				{
					if (selectRect == null) selectRect = layer.Rect;
					else selectRect.Union(layer.Rect);
					content.Add(new RefAtom(layer));
				}
				// Converts points to pixels at 72 points per inch. For example, 144 points at 150
				// dpi gives 300 pixels.
				double wi = selectRect.Width*doc.Rendering.DotsPerInchX/72.0;
				double hi = selectRect.Height*doc.Rendering.DotsPerInchY/72.0;
				if (wi <= 0 || hi <= 0) return null;
				doc.Rect.String = selectRect.String;
				doc.SetInfo(ID, "EXTRACT/SetContents", content.ToString());
				return doc.Rendering.GetBitmap();
			}
			finally
			{
				// The document rectangle, the content override and auto rotation are restored even
				// when rendering throws.
				doc.SetInfo(ID, "EXTRACT/SetContents", oldContentsStr);
				doc.Rect.String = oldRect;
				doc.Rendering.AutoRotate = oldAutoRotate;
			}
		}

        internal NColorPipe GetColorPipe(NColorPipeMap pipeMap, string inParams, Atom srcColorSpace, Atom destColorSpace)
        {
            var result = pipeMap.GetColorPipe(mIndirectObject, inParams, srcColorSpace.mAtom, destColorSpace.mAtom);
            GC.KeepAlive(this);
            GC.KeepAlive(srcColorSpace);
            GC.KeepAlive(destColorSpace);
            return result;
        }

        // These are declared as internal to be sure users don't access them.
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal XRect mMediaBox;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal XRect mCropBox;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal XRect mTrimBox;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal XRect mArtBox;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal XRect mBleedBox;

        /// <summary>
        /// The <i>inheritable</i> MediaBox for the page.
        /// </summary>
        /// <example>
        /// This example shows a how to enlarge the MediaBox for a page to match the CropBox:
        /// <code language="C#">
        /// <![CDATA[
        /// theDoc.Read("c:\\temp\\in.pdf");
        /// foreach (Page page in theDoc.Pages)
        /// {
        ///    page.MediaBox = page.CropBox;
        /// }
        /// theDoc.Save("c:\\temp\\out.pdf");
        /// theDoc.Clear();
        /// ]]>
        /// </code>
        /// </example>
        [Category("Settings"),
        Description("The MediaBox for the page.")]
        public XRect MediaBox
        {
            // Without a Doc, the box is read directly from the native object, and null is returned
            // when the page has no box. With a Doc, a synchronized rectangle is built once and
            // refreshed on every get.
            get
            {
                if (Doc == null)
                {
                    if (mMediaBox == null) mMediaBox = new XRect();
                    if (!mIndirectObject.get_MediaBox(mMediaBox.mRect)) return null;
                    GC.KeepAlive(this);
                    return mMediaBox;
                }
                else
                {
                    if (mMediaBox == null) mMediaBox = new XRect(new DocToXRectSynchonizer(this, "/MediaBox", "Resources_MediaBox"));
                    return mMediaBox.UpdateXRectFromDoc();
                }
            }
            set
            {
                // Null is rejected up front. The other box setters have no such check.
                if (value == null) throw new NullReferenceException();
                // Initialize (or update) the rect.
                var rect = MediaBox;
                mMediaBox.UpdateDocFromXRect(value);
            }
        }

        /// <summary>
        /// The <i>inheritable</i> CropBox for the page.
        /// </summary>
        [Category("Settings"),
        Description("The CropBox for the page.")]
        public XRect CropBox
        {
            get
            {
                if (Doc == null)
                {
                    if (mCropBox == null) mCropBox = new XRect();
                    if (!mIndirectObject.get_CropBox(mCropBox.mRect)) return null;
                    GC.KeepAlive(this);
                    return mCropBox;
                }
                else
                {
                    // CropBox uses the same secondary key as MediaBox.
                    if (mCropBox == null) mCropBox = new XRect(new DocToXRectSynchonizer(this, "/CropBox", "Resources_MediaBox"));
                    return mCropBox.UpdateXRectFromDoc();
                }
            }
            set
            {
                if (value == null) throw new NullReferenceException();
                // Initialize (or update) the rect.
                var rect = CropBox;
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
			get
			{
				if (Doc == null)
				{
					if (mTrimBox == null) mTrimBox = new XRect();
					if (!mIndirectObject.get_TrimBox(mTrimBox.mRect)) return null;
                    GC.KeepAlive(this);
					return mTrimBox;
				}
				else
				{
					if (mTrimBox == null) mTrimBox = new XRect(new DocToXRectSynchonizer(this, "/TrimBox", null));
					return mTrimBox.UpdateXRectFromDoc();
				}
			}
			set
			{
				// Initialize (or update) the rect.
				var rect = TrimBox;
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
				if (Doc == null)
				{
					if (mArtBox == null) mArtBox = new XRect();
					if (!mIndirectObject.get_ArtBox(mArtBox.mRect)) return null;
                    GC.KeepAlive(this);
					return mArtBox;
				}
				else
				{
					if (mArtBox == null) mArtBox = new XRect(new DocToXRectSynchonizer(this, "/ArtBox", null));
					return mArtBox.UpdateXRectFromDoc();
				}
			}
			set
			{
                // Initialize (or update) the rect.
                var rect = ArtBox;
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
				if (Doc == null)
				{
					if (mBleedBox == null) mBleedBox = new XRect();
					if (!mIndirectObject.get_BleedBox(mBleedBox.mRect)) return null;
                    GC.KeepAlive(this);
					return mBleedBox;
				}
				else
				{
					if (mBleedBox == null) mBleedBox = new XRect(new DocToXRectSynchonizer(this, "/BleedBox", null));
					return mBleedBox.UpdateXRectFromDoc();
				}
			}
			set
			{
				// Initialize (or update) the rect.
				var rect = BleedBox;
				mBleedBox.UpdateDocFromXRect(value);
			}
		}

		/// <summary>
		/// The PixMap for the page thumbnail.
		/// </summary>
		[Category("Settings"),
		Description("The Thumbnail for the page.")]
        public PixMap Thumbnail
		{
			get { return GetIndirectObject("/Thumb") as PixMap; }
			set { SetIndirectObject("/Thumb", value); }
		}

		/// <summary>
		/// Gets the user space unit.
		/// </summary>
		public double UserUnit
		{
			get { return XUtils.KeepAlive(this, mIndirectObject.UserUnit); }
		}

		/// <summary>
		/// <para>Rotate the page by a multiple of ninety degrees.</para>
		/// </summary>
		/// <param name="angle">The clockwise angle to rotate the page by.  Negative numbers rotate counter clockwise.</param>
		[Category("Operation"),
		Description("Rotate the page by a multiple of ninety degrees.")]
		public void Rotate(int angle)
		{
			// Applies a content transform for the angle, then lowers the Rotate entry by the same
			// angle. For example, Rotation 90 with angle 90 gives 0. Rotation 0 with angle 90
			// gives -90, which becomes 270. Angles that are not multiples of 90 throw. Angle 0, or
			// a multiple of 360, changes nothing. The translation terms use the document's current
			// MediaBox.
			var doc = Doc;
			string rotateCommand = string.Empty;
			int m = angle%360;
			// C# % keeps the sign of the dividend, so -90 % 360 is -90. Adding 360 maps it to 270.
			if (m < 0) m = 360+m;
			switch (m)
			{
				case 0:
					return;
				case 90:
					rotateCommand = string.Format("0 1 -1 0 {0} 0", doc.MediaBox.Height);
					break;
				case 180:
					rotateCommand = string.Format("-1 0 0 -1 {0} {1}", doc.MediaBox.Width, doc.MediaBox.Height);
					break;
				case 270:
					rotateCommand = string.Format("0 -1 1 0 0 {0}", doc.MediaBox.Width);
					break;
				default:
					throw new ArgumentException("Angle must be a multiple of 90 degrees.");
			}
			Transform(new XTransform(rotateCommand));
			int rotation = (Rotation - angle%360) % 360;
			if (rotation < 0) rotation = 360 + rotation;
			Rotation = rotation;
		}
		
		/// <summary>
		/// <para>Transform the page contents and page bounding boxes.</para>
		/// </summary>
		/// <param name="transform">The transformation to apply to the page contents and bounding boxes.</param>
		[Category("Operation"),
		Description("Transform the page contents and page bounding boxes.")]
		public void Transform(XTransform transform)
		{
			var doc = Doc;
            doc.Layer = doc.LayerCount+1;
			doc.SetInfo(doc.FillRect(), "HULL/SetContents", "q " + transform.ToString() + " cm");
            doc.Layer = 1;
			doc.SetInfo(doc.FillRect(), "HULL/SetContents", "Q");
			string[] boxTypes = {"/MediaBox", "/CropBox", "/TrimBox", "/BleedBox", "/ArtBox"};
			foreach (string boxType in boxTypes)
			{
				string box = MapBox(doc, doc.Page, boxType);
				if (!string.IsNullOrEmpty(box))
				{
					XRect newRect = XRect.FromPoints(transform.TransformPoints(new XRect(box).GetCorners()));
					doc.SetInfo(doc.Page, boxType, newRect.String);
				}
			}
		}

		/// <summary>
		/// Walks up the parent chain until a node defines the box, stopping at 99 levels to guard
		/// against cycles. Returns an empty string when no node defines it.
		/// </summary>
		private static string MapBox(Doc doc, int page, string box)
		{
			string foundBox = string.Empty;
			for (int depth = 1; depth < 100; depth++)
			{
				foundBox = doc.GetInfo(page, box);
				if (foundBox.Length > 0) break;
				page = doc.GetInfoInt(page, "SET/Parent");
				if (page == 0) break;
			}
			return foundBox;
		}

		/// <summary>
		/// Dispose of the Page.
		/// </summary>
		/// <param name="disposing">True to dispose.</param>
        [Category("Settings"),
        Description("Dispose of the Page.")]
        protected override void Dispose(bool disposing)
		{
			if (mMediaBox != null)
			{
				mMediaBox.Dispose();
				mMediaBox = null;
			}
			if (mCropBox != null)
			{
				mCropBox.Dispose();
				mCropBox = null;
			}
			if (mTrimBox != null)
			{
				mTrimBox.Dispose();
				mTrimBox = null;
			}
			if (mArtBox != null)
			{
				mArtBox.Dispose();
				mArtBox = null;
			}
			if (mBleedBox != null)
			{
				mBleedBox.Dispose();
				mBleedBox = null;
			}
			base.Dispose(disposing);
		}
	}
}
