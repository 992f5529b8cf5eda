/*
 * Wraps one page object held in an ObjectSoup and exposes its settings and page-level operations
 * by calling into the underlying indirect object. Simple reads and writes go through get_/set_Prop
 * calls keyed by ObjectMethod values. Heavier work such as recoloring, externalizing inline images
 * and vectorizing text goes through InvokeMethod. List results come back as strings of object IDs,
 * which MakeArray turns into wrappers from the same soup. Flattening works with the owning Doc,
 * either running the document's flatten on this page or merging the content streams here, and
 * GC.KeepAlive after each underlying call keeps the wrapper reachable until that call returns.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using am = WebAlvetor.ABCpdf14.atom;
using WebAlvetor.ABCpdf9.Atoms;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf14.Operations;

namespace WebAlvetor.ABCpdf9.Objects
{
	[Category("Component")]
	[Description("A visible page within the document.")]
	public class Page : IndirectObject
	{
		/// <summary>
		/// Output formats for GetText. Text goes through the text extraction operation, and each
		/// other value reads a different ContentAs property of the page object.
		/// </summary>
		public enum TextType
		{
			Text,
			RawText,
			Svg,
			SvgPlus,
			SvgPlus2
		}

		internal Page(NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects) { }

		[Category("Settings")]
		[Description("The parent of this page.")]
		public Pages Parent
		{
			get	{
				// Looks up the Parent ID in the soup. The result is null when the page has no soup
				// or when that ID does not resolve to a Pages node.
				return (mObjects != null) ? mObjects[XUtils.KeepAlive(this, mIndirectObject.get_PropInt32(ObjectMethod.Parent, 0))] as Pages : null;
			}
		}

		[Category("Settings")]
		[Description("The number of degrees to rotate the page before display. Should be a multiple of 90.")]
		public int Rotation
		{
			get {
				return XUtils.KeepAlive(this, mIndirectObject.get_PropInt32(ObjectMethod.Rotate, 0));
			}
			set {
				mIndirectObject.set_PropInt32(ObjectMethod.Rotate, 0, value);
				GC.KeepAlive(this);
			}
		}

		[Category("Settings")]
		[Description("The page number (one is the first page).")]
		public int PageNumber
		{
			get {
				Doc doc = Doc;
				// A page with no owning Doc reports 0, which is outside the one-based range of
				// real page numbers.
				return doc == null ? 0 : XUtils.KeepAlive(doc, doc.mDoc.GetPageNumberByID(ID));
			}
		}

		[Category("Settings")]
		[Description("Detaches a content stream from the page.")]
		public void Detach(StreamObject layer)
		{
			// A null layer is ignored. Otherwise the stream's ID is passed to the Doc under the
			// ContentIndex setting for this page.
			if (layer != null) {
				Doc.SetInfo(ID, "ContentIndex", layer.ID);
			}
		}
	
		[Category("Settings")]
		[Description("Gets all the named separations referenced by the page.")]
		public string[] GetNamedSeparations()
		{
			var atom = mIndirectObject.get_PropString(ObjectMethod.Separations, 0);
			GC.KeepAlive(this);
			return Utilities.UnescapeStringToStringArray(atom, "Page.GetSeparations()");
		}
	
		[Category("Settings")]
		[Description("Gets all the content Layers for the page.")]
		public StreamObject[] GetLayers()
		{
			// The property returns a string of object IDs, which is parsed and turned into
			// StreamObject wrappers from this page's soup.
			var atom = mIndirectObject.get_PropString(ObjectMethod.Layers, 0);
			GC.KeepAlive(this);
			return StreamObject.MakeArray(Utilities.StringToIntArray(atom), mObjects);
		}
	
		[Category("Settings")]
		[Description("Gets all the Annotations on the page.")]
		public Annotation[] GetAnnotations()
		{
			var atom = mIndirectObject.get_PropString(ObjectMethod.Annotations, 0);
			GC.KeepAlive(this);
			return Annotation.MakeArray(Utilities.StringToIntArray(atom), mObjects);
		}
	
		[Category("Operation")]
		[Description("Converts the page from one color space to another.")]
		public void Recolor(ColorSpace newSpace, bool convertAnnotations)
		{
			int[] pixMapIDs;
			Recolor(newSpace, convertAnnotations, false, out pixMapIDs);
		}
	
		[Category("Operation")]
		[Description("Converts the page from one color space to another.")]
		public void Recolor(ColorSpace newSpace, bool convertAnnotations, out PixMap[] recoloredPixMaps)
		{
			int[] pixMapIDs;
			Recolor(newSpace, convertAnnotations, true, out pixMapIDs);
			recoloredPixMaps = PixMap.MakeArray(pixMapIDs, mObjects);
		}
	
		/// <summary>
		/// Shared body of both public Recolor overloads. The flag decides whether the IDs of
		/// recolored images are requested, and the out array is null when they were not requested
		/// or nothing came back.
		/// </summary>
		internal void Recolor(ColorSpace newSpace, bool convertAnnotations, bool getRecoloredPixMapIDs, out int[] recoloredPixMapIDs)
		{
			if (mObjects == null) {
				 throw PDFException.Create("PageNotOwnedByDocument");
			}

			int	newSpaceID = -1;

			// The target space must be in this page's soup so its ID can be passed on, so a space
			// not yet in the soup is added first.
			if (!mObjects.Contains(newSpace)) {
				newSpaceID = mObjects.Add(newSpace);
			} else {
				newSpaceID = newSpace.ID;
			}
			var flags = RecolorOperation.GetFlags(getRecoloredPixMapIDs);
			// Only convertAnnotations is given to the encoded options, and every other parameter
			// is null, zero or false.
			var option = RecolorOperation.EncodeParameters(null, null, null, null, 0, 0, null, 0, 0, convertAnnotations, false);
			var ret = mIndirectObject.InvokeMethod(ObjectMethod.Recolor, newSpaceID, flags, option);
			GC.KeepAlive(this);
			recoloredPixMapIDs = getRecoloredPixMapIDs && ret != null ? Utilities.StringToIntArray(ret) : null;
		}

		[Category("Operation")]
		[Description("Makes any inline images into external images.")]
		public void DeInline(bool convertAnnotations)
		{
			int[] pixMapIDs;
			DeInline(convertAnnotations, false, out pixMapIDs);
		}
	
		[Category("Operation")]
		[Description("Makes any inline images into external images. Return the extracted images.")]
		public void DeInline(bool convertAnnotations, out PixMap[] detachedPixMaps)
		{
			int[] pixMapIDs;
			DeInline(convertAnnotations, true, out pixMapIDs);
			detachedPixMaps = PixMap.MakeArray(pixMapIDs, mObjects);
		}
	
		internal void DeInline(bool convertAnnotations, bool getExternalizedPixMapIDs, out int[] externalizedPixMapIDs)
		{
			if (mObjects == null) {
				 throw PDFException.Create("PageNotOwnedByDocument");
			}
			// Bit 0 asks for annotations to be converted and bit 24 asks for the IDs of the new
			// images, so converting annotations and asking for IDs gives 0x01000001.
			var flags = (convertAnnotations ? 0x00000001 : 0) | (getExternalizedPixMapIDs ? 0x01000000 : 0);
			var ret = mIndirectObject.InvokeMethod(ObjectMethod.ExternalizeInlineImages, 0, flags, null);
			GC.KeepAlive(this);
			externalizedPixMapIDs = getExternalizedPixMapIDs && ret != null ? Utilities.StringToIntArray(ret) : null;
		}

		[Category("Operation")]
		[Description("Replaces the content stream of a page containing text to one containing glyph outlines.")]
		public void VectorizeText()
		{
			if (mObjects == null) {
				 throw PDFException.Create("PageNotOwnedByDocument");
			}
			mIndirectObject.InvokeMethod(ObjectMethod.VectorizeText, 0, 0x1, null);
			GC.KeepAlive(this);
		}

		internal static Page[] MakeArray(int[] inIDs, ObjectSoup inObjects)
		{
			return MakeArray<Page>(inIDs, inObjects);
		}
	
		[Category("Operation")]
		[Description("Extract content from the current page in a specified format.")]
		public string GetText(TextType type, bool includeAnnotations)
		{
			return GetText(type, new PageTextParams(includeAnnotations, true, true, true, true));
		}


		[Category("Operation")]
		[Description("Extract content from the current page in a specified format.")]
		public string GetText(TextType type, bool includeAnnotations, bool includePaths, bool includeText, bool includeImages, bool includeColors)
		{
			return GetText(type, new PageTextParams(includeAnnotations, includePaths, includeText, includeImages, includeColors));
		}

		/// <summary>
		/// Text uses only the annotations setting of textParams, while the other types pass the
		/// combined Flags to the page property. An enum value outside these cases returns an empty
		/// string.
		/// </summary>
		internal string GetText(TextType type, PageTextParams textParams)
		{
			var flags = textParams.Flags;
			var ret = string.Empty;
			switch (type)
			{
				case TextType.Text:
					ret = WebAlvetor.ABCpdf9.Operations.TextOperation.GetPageText(Doc, textParams.IncludeAnnotations);
					break;
				case TextType.RawText:
					ret = mIndirectObject.get_PropString(ObjectMethod.ContentAsText, flags);
					break;
				case TextType.Svg:
					ret = mIndirectObject.get_PropString(ObjectMethod.ContentAsSvg, flags);
					break;
				case TextType.SvgPlus:
					ret = mIndirectObject.get_PropString(ObjectMethod.ContentAsSvgPlus, flags);
					break;
				case TextType.SvgPlus2:
					ret = mIndirectObject.get_PropString(ObjectMethod.ContentAsSvgPlus2, flags);
					break;
			}
			GC.KeepAlive(this);
			return ret;
		}
	
		internal string GetText(string type)
		{
			// Text is the fallback because a null or empty name returns before anything is parsed.
			// Annotations are always included.
			TextType textType = TextType.Text;
			GetTextType(type, ref textType);
			return GetText(textType, true); // for include annotations
		}
	
		internal static bool GetTextType(string type, ref TextType textType)
		{
			if (string.IsNullOrEmpty(type)) {
				return false;
			}
			// A name such as WebExtractText is rewritten to RawText before being parsed as a
			// TextType.
			type = type.Replace("WebExtract", "Raw");
			return Utilities.TryParseEnum(type, null, ref textType);
		}

		[Category("Operation")]
		[Description("Flatten and compress the page content stream.")]
		public bool Flatten(bool force)
		{
			return Flatten(force, true);
		}
	
		[Category("Operation")]
		[Description("Flatten and compress the page content stream.")]
		public bool Flatten(bool force, bool compress)
		{
			// The Doc's current page is saved and restored in finally, because the non-forced path
			// switches it to this page. Any exception from either path is discarded, so the return
			// value is the only sign of the outcome: true when the page has at most one content
			// stream.
			var doc = Doc;
			var oldIndex = doc.Page;
			try 
			{
				// Without force, the Doc's own flatten runs on this page and the compress argument
				// is not used. With force, the streams are merged here.
				if (!force) {
					doc.Page = ID;   // don't do this if forcing to avoid unwanted updates
					doc.Flatten();
				} 
				if (force) {
					MergeContentStreams(compress);
				}
			}
			catch (Exception) { }
			finally {
				doc.Page = oldIndex;
			}
			return doc.GetInfoInt(ID, "NContents") <= 1;
		}
	
		/// <summary>
		/// Concatenates the decoded data of every content stream into one new stream, sets it as
		/// the page content and returns it. With one stream or none, it returns the existing stream
		/// instead.
		/// </summary>
		private StreamObject MergeContentStreams(bool compress)
		{
			StreamObject content = null;
			Doc doc = Doc;
			int streamCount = doc.GetInfoInt(ID, "NContents");
			if (streamCount > 1) {
				int totalLength = 0;
				var byteList = new List<byte[]>();
				byte[] spaceBytes = null; // don't create space byte array unless we have to          
				
				for (int i = 0; i < streamCount; i++) {
					var streamID = doc.GetInfoInt(ID, "Contents[" + i + "]");
					var stream = (StreamObject)doc.ObjectSoup[streamID];
					// Data must be decoded before it can be joined. A stream that cannot be
					// decompressed throws before any merged stream is created.
					if (!stream.Decompress()) {
						throw PDFException.Create("PageContentStreamDecompressionFailed");
					}
					var streamData = stream.GetData();
					// Empty streams add nothing and take no part in the whitespace check.
					if (streamData.Length > 0) {
						// Tokens at the end of one stream and the start of the next must not run
						// together. A single space is inserted only when the previous piece ends
						// and this piece starts with a non-whitespace byte, so joining BT and ET
						// gives BT ET, five bytes.
						if(byteList.Count > 0 && !Char.IsWhiteSpace((char)streamData[0])) {
							// last data needs to be white space terminated
							// the last character of any piece of data must be whitespace
							var potentialWhiteSpace = byteList[byteList.Count - 1];
							if(!Char.IsWhiteSpace((char)potentialWhiteSpace[potentialWhiteSpace.Length - 1]))
							{
								// One space array is created on first need and reused for every
								// insertion.
								if (spaceBytes == null) {
									spaceBytes = new byte[] {(byte)' '};
								}
								byteList.Add(spaceBytes);
								totalLength += spaceBytes.Length;
							}
						}
						byteList.Add(streamData);
						totalLength += streamData.Length;
					}
				}
				var data = new byte[totalLength];
				int dataAddress = 0;
				for (int i = 0; i < byteList.Count; i++) {
					byteList[i].CopyTo(data, dataAddress);
					dataAddress += byteList[i].Length;
				}
				// The new stream is set as the page content before it is compressed.
				content = new StreamObject(doc.ObjectSoup, data);
				doc.SetInfo(ID, "Content", content.ID);
				if (compress) {
					content.CompressFlate();
				}
			}
			if (content == null) {
				// Not merged
				int streamID = doc.GetInfoInt(ID, "Contents[0]");
				if (streamID == 0) {
					streamID = doc.GetInfoInt(ID, "Content");
				}
				content = doc.ObjectSoup[streamID] as StreamObject;
				if (content != null && compress && !content.Compressed) {
					content.CompressFlate();
				}
			}
			return content;
		}

		[Category("Operation")]
		[Description("Get all the resources of a named type, optionally including any used by referenced objects.")]
		public ISet<Atom> GetResourcesByType(string type, bool annotations, bool xobjects, bool patterns, bool parents, ISet<int> skip)
		{
			// A null skip set is replaced by a new empty one, so callers may pass null.
			if (skip == null) {
				skip = new SortedSet<int>();
			}
			// Results go into a hash set, so a resource reached by several routes appears once.
			// The map argument is null, so only the set is filled.
			var set = new HashSet<Atom>();
			GetResourcesByType(ID, type, annotations, xobjects, patterns, parents, skip, set, null);
			return set;
		}
	
		[Category("Operation")]
		[Description("Get a dictionary mapping the names of a particular type of resource to Atoms.")]
		public IDictionary<string, Atom> GetResourceMap(int id, string type)
		{
			// Uses the id argument rather than this page's ID and follows only parents. It fills
			// the map instead of a set, with a fresh skip set on each call.
			var skip = new SortedSet<int>();
			var map = new Dictionary<string, Atom>();
			GetResourcesByType(id, type, false, false, false, true, skip, null, map);
			return map;	
		}
}
}
