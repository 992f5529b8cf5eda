using System;
using System.IO;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf14.Operations;

namespace WebAlvetor.ABCpdf14.Objects
{
/// <summary>
/// <para>Page.</para>
/// <para>A visible page within the document.</para>
/// </summary>
[Category("Component"),Description("A visible page within the document.")]public class Page : IndirectObject, IEquatable<Page> {
/// <summary>
/// <para>PageTextType.</para>
/// <para>Defines the different types of text that can be extracted from a document.</para>
/// </summary>
public enum TextType { Text, RawText, Svg, SvgPlus, SvgPlus2 }

[DebuggerBrowsable(DebuggerBrowsableState.Never)] internal XRect mMediaBox;
[DebuggerBrowsable(DebuggerBrowsableState.Never)] internal XRect mCropBox;
[DebuggerBrowsable(DebuggerBrowsableState.Never)] internal XRect mTrimBox;
[DebuggerBrowsable(DebuggerBrowsableState.Never)] internal XRect mArtBox;
[DebuggerBrowsable(DebuggerBrowsableState.Never)] internal XRect mBleedBox;

internal Page(NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects) {}

/// <summary>
/// <para>Test whether the two Pages are the same.</para>
/// </summary>
[Category("Settings"),Description("Test whether the two Pages are the same.")]public bool Equals(Page other) { return base.Equals(other); }

/// <summary>
/// <para>The parent of this page.</para>
/// </summary>
[Category("Settings"),Description("The parent of this page.")] public Pages Parent { get { return mObjects == null ? (Pages) null : mObjects[XUtils.KeepAlive(this, mIndirectObject.get_PropInt32(ObjectMethod.Parent, 0))] as Pages; } }

/// <summary>
/// <para>The number of degrees to rotate the page before display. Should be a multiple of 90.</para>
/// </summary>
[Category("Settings"),Description("The number of degrees to rotate the page before display. Should be a multiple of 90.")]public int Rotation {
// KeepAlive holds the page until the native read returns, so the wrapper is not collected in the
// middle of the call.
get { return XUtils.KeepAlive(this, mIndirectObject.get_PropInt32(ObjectMethod.Rotate, 0)); }
set { mIndirectObject.set_PropInt32(ObjectMethod.Rotate, 0, value); GC.KeepAlive(this); }}

/// <summary>
/// <para>The page number (one is the first page).</para>
/// </summary>
[Category("Settings"),Description("The page number (one is the first page).")]
public int PageNumber {
get {
Doc doc = Doc;
// A page not attached to a document reports page number 0.
return doc == null ? 0 : XUtils.KeepAlive(doc, doc.mDoc.GetPageNumberByID(ID));
}}


/// <summary>
/// <para>Detaches a content stream from the page.</para>
/// </summary>
[Category("Settings"),Description("Detaches a content stream from the page.")]
public void Detach(StreamObject layer) { if(layer != null) Doc.SetInfo(ID,"DetachStream",layer.ID); }

/// <summary>
/// <para>Gets all the named separations referenced by the page.</para>
/// </summary>
[Category("Settings"),Description("Gets all the named separations referenced by the page.")]
public string[] GetNamedSeparations() { return Utilities.UnescapeStringToStringArray(XUtils.KeepAlive(this, mIndirectObject.get_PropString(ObjectMethod.Separations, 0)), "Separation"); }

/// <summary>
/// <para>Gets all the content Layers for the page.</para>
/// </summary>
[Category("Settings"),Description("Gets all the content Layers for the page.")]
public StreamObject[] GetLayers() { return StreamObject.MakeArray(Utilities.StringToIntArray(XUtils.KeepAlive(this, mIndirectObject.get_PropString(ObjectMethod.Layers, 0))), mObjects); }

/// <summary>
/// <para>Gets all the Annotations on the page.</para>
/// </summary>
[Category("Settings"),Description("Gets all the Annotations on the page.")]
public Annotation[] GetAnnotations() { return Annotation.MakeArray(Utilities.StringToIntArray(XUtils.KeepAlive(this, mIndirectObject.get_PropString(ObjectMethod.Annotations, 0))), mObjects); }

/// <summary>
/// <para>Gets the number of the next marked content identifier which is safe to allocate.</para>
/// </summary>
public int GetNextMcid() { return XUtils.KeepAlive(this, mIndirectObject.get_PropInt32(ObjectMethod.NextMcid, 0)); }

/// <summary>
/// <para>Gets the decompressed content data from the page.</para>
/// </summary>
[Category("Settings"),Description("Gets the decompressed content data from the page.")]
public byte[] GetContentData() { return GetContentData(null as StreamObject[]); }
public byte[] GetContentData(StreamObject[] contents) {
if(contents == null) contents = GetLayers();
// With no layers the page has no content, so an empty array is returned and the size arithmetic
// below never sees a count of zero.
if(contents.Length == 0) return new byte[0];
// With a null buffer, CopyDecompressedData only reports the decompressed length, so this first
// pass just sizes the buffer. A missing layer stops the whole read instead of producing a gap.
int sz = 0; for(int i = 0; i < contents.Length; i++) { var stream = contents[i]; if(stream == null) throw new Exception("Layer stream missing"); sz += stream.CopyDecompressedData(null,0,int.MaxValue); }
// The buffer holds every layer's bytes plus one space between neighbouring layers, so the streams
// cannot fuse into one token; layers of 10, 20 and 5 bytes give 35 + 2 = 37 bytes.
int p = 0; var buf = new byte[sz + contents.Length - 1];
for(int i = 0; i < contents.Length; i++) {
// A separator goes before every layer except the first, matching the Length - 1 extra bytes
// allocated above.
if(i > 0) buf[p++] = (byte) ' ';
p += contents[i].CopyDecompressedData(buf,p,int.MaxValue); }
return buf; }
internal int[] GetContentDataLengths(StreamObject[] contents) {
if(contents == null) contents = GetLayers();
var lens = new int[contents.Length];
for(int i = 0; i < contents.Length; i++) {
var stream = contents[i]; if(stream == null) throw new Exception("Layer stream missing");
lens[i] = stream.CopyDecompressedData(null,0,int.MaxValue); }
return lens;
}

/// <summary>
/// <para>Sets the content data for the page.</para>
/// </summary>
public StreamObject SetContentData(byte[] buffer, bool compress) { return SetContentData(buffer,0,buffer.Length,compress); }
public StreamObject SetContentData(byte[] buffer, int index, int count, bool compress) {
Doc doc = Doc; if(doc == null) throw new NullReferenceException("Doc object was null");
StreamObject stream = new StreamObject((ObjectSoup)null); stream.SetData(buffer,index,count,true); doc.ObjectSoup.Add(stream); if(compress) stream.CompressFlate();
StreamObject[] existingStreams = GetLayers();
// If the page already has one layer of the same length, the new stream may be an exact copy of it,
// so the existing stream is kept.
if(existingStreams.Length == 1 && existingStreams[0].Length == stream.Length) {
StreamObject existingStream = existingStreams[0];
CompressionType[] compressions = existingStream.Compressions;
// The old stream only matches if it went through the same compression: a single Flate filter when
// compressing, no filter otherwise.
if(compress ? compressions.Length == 1 && compressions[0] == CompressionType.Flate : compressions.Length == 0) {
byte[] buf1 = stream.GetData(true);
byte[] buf2 = existingStream.GetData(true);
if(ByteArrayComparer.StaticEquals(buf1,buf2)) {
// On a match the new stream is taken back out of the soup and disposed, so the page is left with
// its original object and no orphan.
doc.ObjectSoup.Remove(stream); stream.Dispose(); return existingStream;
}}}
// Contents is made an array if it is not one yet, then emptied, so the new stream becomes the only
// layer of the page.
ArrayAtom layers = Atom.GetItem(Atom,"Contents") as ArrayAtom; if(layers == null) layers = (ArrayAtom) Atom.SetItem(Atom,"Contents",new ArrayAtom());
layers.Clear();
layers.Add(new RefAtom(stream));
return stream;
}

/// <summary>
/// <para>Converts the page from one color space to another.</para>
/// </summary>
[Category("Operation"),Description("Converts the page from one color space to another.")]
public void Recolor(ColorSpace newSpace, bool convertAnnotations) { int[] recoloredPixMapIDs; Recolor(newSpace,convertAnnotations,false,out recoloredPixMapIDs); }

/// <summary>
/// <para>Converts the page from one color space to another, returning any PixMaps that were recolored.</para>
/// </summary>
[Category("Operation"),Description("Converts the page from one color space to another.")]
public void Recolor(ColorSpace newSpace, bool convertAnnotations, out PixMap[] recoloredPixMaps) {
int[] recoloredPixMapIDs; Recolor(newSpace,convertAnnotations,true,out recoloredPixMapIDs);
recoloredPixMaps = PixMap.MakeArray(recoloredPixMapIDs,mObjects); }

internal void Recolor(ColorSpace newSpace, bool convertAnnotations, bool getRecoloredPixMapIDs, out int[] recoloredPixMapIDs) {
if(mObjects == null) throw PDFException.Create("The page is not associated with an ObjectSoup");
int newSpaceID;
// The color space is added to the soup only when it is not already there, so repeated recolors
// reuse the same object.
if(mObjects.Contains(newSpace)) newSpaceID = newSpace.ID; else newSpaceID = mObjects.Add(newSpace);
int flags = RecolorOperation.GetFlags(getRecoloredPixMapIDs);
string otherParams = RecolorOperation.EncodeParameters(null,null,null,null,(int)ColorSpaceType.None,0,null,(int)ColorSpaceType.None,0,convertAnnotations,false);
string result = mIndirectObject.InvokeMethod(ObjectMethod.Recolor,newSpaceID,flags,otherParams);
GC.KeepAlive(this);
// IDs are only parsed when the caller asked for them and the native call returned a result.
// Otherwise the out value is null.
if(result != null && getRecoloredPixMapIDs) recoloredPixMapIDs = Utilities.StringToIntArray(result);
else recoloredPixMapIDs = null; }

/// <summary>
/// <para>Makes any inline images into external images.</para>
/// </summary>
[Category("Operation"),Description("Makes any inline images into external images.")]
public void DeInline(bool convertAnnotations) { int[] externalizedPixMapIDs; DeInline(convertAnnotations,false,out externalizedPixMapIDs); }

/// <summary>
/// <para>Makes any inline images into external images.</para>
/// </summary>
[Category("Operation"),Description("Makes any inline images into external images. Return the extracted images.")]
public void DeInline(bool convertAnnotations, out PixMap[] detachedPixMaps) {
int[] detachedPixMapIDs; DeInline(convertAnnotations,true,out detachedPixMapIDs); detachedPixMaps = PixMap.MakeArray(detachedPixMapIDs,mObjects); }

internal void DeInline(bool convertAnnotations, bool getExternalizedPixMapIDs, out int[] externalizedPixMapIDs) {
if(mObjects == null) throw PDFException.Create("The page is not associated with an ObjectSoup");
// Bit 0x01 converts annotations too. Bit 0x01000000 asks for the IDs of the externalized images to
// be returned.
int flags = (convertAnnotations ? 0x01 : 0x00) | (getExternalizedPixMapIDs ? 0x01000000 : 0x00);
string result = mIndirectObject.InvokeMethod(ObjectMethod.ExternalizeInlineImages,0,flags,null);
GC.KeepAlive(this);
if(result != null && getExternalizedPixMapIDs) externalizedPixMapIDs = Utilities.StringToIntArray(result);
else externalizedPixMapIDs = null; }

/// <summary>
/// <para>Replaces the content stream of a page containing text to one containing glyph outlines.</para>
/// </summary>
[Category("Operation"),Description("Replaces the content stream of a page containing text to one containing glyph outlines.")]
public void VectorizeText() {
if(mObjects == null) throw PDFException.Create("The page is not associated with an ObjectSoup");
mIndirectObject.InvokeMethod(ObjectMethod.VectorizeText,0,0x01,null);
GC.KeepAlive(this);
}

internal static Page[] MakeArray(int[] inIDs, ObjectSoup inObjects) { return MakeArray<Page>(inIDs,inObjects); }

/// <summary>
/// <para>Extract content from the current page in a specified format.</para>
/// </summary>
[Category("Operation"),Description("Extract content from the current page in a specified format.")]
public string GetText(TextType type, bool includeAnnotations) { return GetText(type,new PageTextParams(includeAnnotations,true,true,true,true),null); }

/// <summary>
/// <para>Extract content from the current page in a specified format.</para>
/// </summary>
[Category("Operation"),Description("Extract content from the current page in a specified format.")]
public string GetText(TextType type, bool includeAnnotations, bool includePaths, bool includeText, bool includeImages, bool includeColors) { return GetText(type,new PageTextParams(includeAnnotations,includePaths,includeText,includeImages,includeColors),null); }

/// <summary>
/// <para>Extract content from the current page in a specified format.</para>
/// </summary>
[Category("Operation"),Description("Extract content from the current page in a specified format.")]
public string GetText(TextType type, bool includeAnnotations, bool includePaths, bool includeText, bool includeImages, bool includeColors, bool useMinimumLineWidth, bool autoRotate) {
return GetText(type,new PageTextParams(includeAnnotations,includePaths,includeText,includeImages,includeColors,useMinimumLineWidth,autoRotate),null); }

/// <summary>
/// <para>Extract content from selected layers of the current page in a specified format.</para>
/// </summary>
[Category("Operation"),Description("Extract content from selected layers of the current page in a specified format.")]
public string GetText(TextType type, bool includeAnnotations, bool includePaths, bool includeText, bool includeImages, bool includeColors, Layer[] layers) {
return GetText(type,new PageTextParams(includeAnnotations,includePaths,includeText,includeImages,includeColors),LayersToContents(layers)); }

internal static string LayersToContents(Layer[] layers) {
// Null layers produce an empty array, which serializes as an empty filter.
using(var contentArray = new ArrayAtom()) {
if(layers != null)
foreach(Layer layer in layers)
contentArray.Add(new RefAtom(layer));
return contentArray.ToString(); }}

internal string GetText(TextType type, PageTextParams textParams, string contents) {
Doc doc = Doc; if(doc == null) throw new NullReferenceException("Doc object was null");
string oldContents = null;
try {
// A layer filter is set only for the duration of this call. The previous filter is saved so the
// finally block can put it back.
if(contents != null) { oldContents = doc.GetInfo(ID,"PageFilter"); doc.SetInfo(ID,"PageFilter",contents); }
int valueInt32 = textParams.Flags;
string valueString = string.Empty;
switch(type) {
// Plain text goes through the document-level text operation, while the other types read a native
// property with the flag bits from textParams.
case TextType.Text: valueString = Operations.TextOperation.GetPageText(doc,textParams.IncludeAnnotations); break;
case TextType.RawText: valueString = mIndirectObject.get_PropString(ObjectMethod.ContentAsText,valueInt32); break;
case TextType.Svg: valueString = mIndirectObject.get_PropString(ObjectMethod.ContentAsSvg,valueInt32); break;
case TextType.SvgPlus: valueString = mIndirectObject.get_PropString(ObjectMethod.ContentAsSvgPlus,valueInt32); break;
case TextType.SvgPlus2: valueString = mIndirectObject.get_PropString(ObjectMethod.ContentAsSvgPlus2,valueInt32); break;
}
GC.KeepAlive(this);
return valueString;
} finally { if(oldContents != null) doc.SetInfo(ID,"PageFilter",oldContents); }}

internal string GetText(string type) {
TextType textType = TextType.Text; GetTextType(type,ref textType); return GetText(textType,true); }

internal static bool GetTextType(string type, ref TextType textType) {
if(string.IsNullOrEmpty(type)) return false;
// Dashes are removed before parsing, so "Svg-Plus" maps to SvgPlus. Null or empty input leaves
// textType unchanged.
type = type.Replace("-",""); return Utilities.TryParseEnum<TextType>(type,null,ref textType); }

/// <summary>
/// <para>Flatten and compress the page content stream.</para>
/// </summary>
[Category("Operation"),Description("Flatten and compress the page content stream.")]
public bool Flatten(bool force) { return Flatten(force,true,-1); }
/// <summary>
/// <para>Flatten and compress the page content stream.</para>
/// </summary>
[Category("Operation"),Description("Flatten and compress the page content stream.")]
public bool Flatten(bool force, bool compress) { return Flatten(force,compress,-1); }
internal bool Flatten(bool force, bool compress, int compressionLevelPercentage) {
Doc doc = Doc; int pageSaved = doc.Page;
try {
// Without force, the document's own flatten is applied to this page, with doc.Page switched to it
// for the call.
if(!force) { doc.Page = ID; doc.Flatten(); }// try to use the core's optimization
if(force) ConsolidateAndCompressContent(true,compress);// consolidate and recompress even if we don't have to
} catch(Exception e) { throw PDFException.Create(string.Format("An error occurred while flattening the content stream of page {0}",ID),e); } finally { doc.Page = pageSaved; }
// Success means the document reports an Index of at most one for this page after flattening.
return doc.GetInfoInt(ID,"Index") <= 1; }
private StreamObject ConsolidateAndCompressContent(bool force, bool compress) {
Doc doc = Doc;
var layers = GetLayers();
// Without force, several layers are only merged when every key in their dictionaries is in the
// short list below. Any other key returns null and leaves the page as it is.
if(!force && layers.Length > 1)
foreach(StreamObject layer in layers) foreach(string key in ((DictAtom) layer.Atom).Keys) {
if(key != null) switch(key.Length) {
case 1: if(key == "W") continue; break;
case 2: if(key == "BT") continue; break;
case 6: switch(key[0]) { case 'F': if(key == "FormType") continue; break; case 'L': if(key == "Length1") continue; break; }break;
case 7: if(key == "GroupId") continue; break;
case 11: if(key == "Annotations") continue; break;
case 12: if(key == "PTEX.Fullbanner") continue; break; }
return null; }
StreamObject stream = null;
// A single layer is reused as it is. Several layers are joined, space-separated, into one new
// stream that replaces Contents.
if(layers.Length == 1) stream = layers[0];
else { stream = new StreamObject(doc.ObjectSoup,GetContentData()); var contentArray = new ArrayAtom(); contentArray.Add(new RefAtom(stream)); Atom.SetItem(Atom,"Contents",contentArray); }
// A stream that is already compressed is not compressed a second time.
if(compress && stream != null && !stream.Compressed) stream.CompressFlate();
return stream;
}

/// <summary>
/// <para>Get all the resources of a named type, optionally including any used by referenced objects.</para>
/// </summary>
[Category("Operation"),Description("Get all the resources of a named type, optionally including any used by referenced objects.")]
public ISet<Atom> GetResourcesByType(string type, bool annotations, bool xobjects, bool patterns, bool parents, ISet<int> skip) {
// The skip set collects the object IDs already visited, so shared or cyclic resources are walked
// only once.
if(skip == null) skip = new SortedSet<int>();
HashSet<Atom> set = new HashSet<Atom>();
GetResourcesByType(ID,type,annotations,xobjects,patterns,parents,skip,set,null);
return set; }

/// <summary>
/// <para>Get all the resources of a named type, optionally including any used by referenced objects.</para>
/// </summary>
[Category("Operation"),Description("Get all the resources of a named type, optionally including any used by referenced objects.")]
public IList<DictAtom> GetResourceDictsByType(string type, bool annotations, bool xobjects, bool patterns, bool parents, ISet<int> skip) {
if(skip == null) skip = new SortedSet<int>();
List<DictAtom> list = new List<DictAtom>();
GetResourcesByType(ID,type,annotations,xobjects,patterns,parents,skip,list);
return list; }

/// <summary>
/// <para>Get a dictionary mapping the names of a particular type of resource to Atoms.</para>
/// </summary>
[Category("Operation"),Description("Get a dictionary mapping the names of a particular type of resource to Atoms.")]
public IDictionary<string,Atom> GetResourceMap(int id, string type) {
ISet<int> skip = new SortedSet<int>();
var resourceMap = new Dictionary<string,Atom>();
GetResourcesByType(id,type,false,false,false,true,skip,null,resourceMap);
return resourceMap; }

/// <summary>
/// <para>Get a dictionary mapping the names of a particular type of resource to Atoms.</para>
/// </summary>
[Category("Operation"),Description("Get a dictionary mapping the names of a particular type of resource to Atoms.")]
public IDictionary<string,Atom> GetResourceMap(int id, string type, bool includeAnnots, bool includeXObj, bool includePatterns, bool includeParents, ISet<int> skip, ISet<Atom> set) {
if(skip == null) skip = new SortedSet<int>();
IDictionary<string,Atom> map = new Dictionary<string,Atom>();
GetResourcesByType(id,type,includeAnnots,includeXObj,includePatterns,includeParents,skip,set,map);
return map; }

/// <summary>
/// <para>Makes a FormXObject out of the page.</para>
/// </summary>
[Category("Operation"),Description("Makes a FormXObject out of the page.")]
public FormXObject MakeFormXObject() {
byte[] buf = GetContentData();
var formXObject = new FormXObject(Doc.ObjectSoup);
formXObject.BBox = CropBox;
// The page's Group entry is copied as a clone, so the form and the page never share the atom.
Atom attributes = Atom.GetItem(Atom,"Group"); if(attributes != null) Atom.SetItem(formXObject.Atom,"Group",attributes.Clone());
formXObject.SetData(buf);
formXObject.CompressFlate();
return formXObject; }

/// <summary>
/// <para>Removes all FormXObjects from the page by embedding them into the content.</para>
/// </summary>
[Category("Operation"),Description("Removes all FormXObjects from the page by embedding them into the content.")]
public int StampFormXObjects(bool force) { return StampFormXObjects(force,int.MaxValue); }

/// <summary>
/// <para>Removes all FormXObjects from the page by embedding them into the content.</para>
/// </summary>
[Category("Operation"),Description("Removes all FormXObjects from the page by embedding them into the content.")]
public int StampFormXObjects(bool force, int levels) {
bool throwOnErrors = true; int formsRemoved = 0; ArrayAtom content = null;
StreamObject outputStream = null; bool newStream = true;
for(int level = 0; level < levels; level++) {
// Nesting deeper than 1000 levels is treated as an error, which ends forms that contain
// themselves.
if(level > 1000) { if(throwOnErrors) throw new Exception("Too many levels"); return formsRemoved; }
// find all the formxobjects...
var resources = GetResourceMap(ID,"XObject");
var formResourcesByRef = new Dictionary<string,FormXObject>();
foreach(KeyValuePair<string,Atom> scan in resources) {
	var xobject = ResolveObj(scan.Value) as FormXObject;
	if(xobject != null)
		if(Doc.GetInfo(xobject.ID,"Index") != "PageDo" || force) // we only replace redundant page dos in non force mode
		{ formResourcesByRef.Add(scan.Key,xobject); } }
// Once no form XObjects are left in the resources, there is nothing more to inline.
if(formResourcesByRef.Count <= 0) break;
// flatten and parse the content stream into atoms...
if(content == null) {
// The page is forced to a single uncompressed stream once, before the first pass. Later passes
// keep working on the same parsed content array.
if(!Flatten(true,false)) { if(throwOnErrors) throw new Exception("Unable to flatten content"); return formsRemoved; }
var contents = GetLayers();
// Flattening should leave at most one layer. More than one means the single-stream rebuild below
// cannot be applied.
if(contents.Length > 1) { if(throwOnErrors) throw new Exception("Too many content streams"); return formsRemoved; } // this should not happen...
outputStream = contents.Length > 0 ? contents[0] : null;
if(outputStream != null && !outputStream.Decompress()) { if(throwOnErrors) throw new Exception("Unable to flatten content"); return formsRemoved; }
// A page with no content stream starts from an empty operator array.
content = outputStream != null ? ArrayAtom.FromContentStream(outputStream.GetData()) : new ArrayAtom(); }
var allOps = OpAtom.Find(content,"Do");
// find all the xobject names the page content references...
var set = new HashSet<string>();
// The parameter just before each Do operator names the XObject, so only NameAtom parameters count
// as references.
foreach(Tuple<string,int> opAndIndex in allOps) {
NameAtom xObjectName = OpAtom.GetParameter(content,opAndIndex.Item2) as NameAtom;
if(xObjectName != null) set.Add(xObjectName.Text); }
// When the content no longer calls any XObject, the loop ends.
if(set.Count <= 0) break; // nothing more to do
var contentsMap = new Dictionary<string,ArrayAtom>();
var formsRemovedThisPass = new List<string>();
foreach(KeyValuePair<string,FormXObject> scan in formResourcesByRef) {
// Forms listed in the resources but never called are still counted as removed, so their entries
// are dropped from the dictionary later.
if(!set.Contains(scan.Key)) { formsRemovedThisPass.Add(scan.Key); continue; }// the page doesn't actually reference this item so just ignore it...
FormXObject formXObject = scan.Value; // now go through and copy over the resources, renaming any clashes...
if(!formXObject.Decompress()) { if(throwOnErrors) throw new Exception("Unable to decompress content for FormXObject"); continue; }
XRect r = formXObject.BBox; XTransform t = formXObject.Matrix;
// Each inlined form is wrapped in q … Q and clipped to its BBox. When the form has a matrix, it is
// applied with cm before the clip, matching how a Do would place it.
string containerStart = string.Format(t == null ? "q {0} {1} {2} {3} re W n " : "q {4} cm {0} {1} {2} {3} re W n "
,NumAtom.Encode(r.Left),NumAtom.Encode(r.Bottom),NumAtom.Encode(r.Width),NumAtom.Encode(r.Height),t == null ? string.Empty : t.ToString());
string containerEnd = "Q ";
int formLength = formXObject.Length;
// The buffer layout is the wrapper prefix, then the form's decompressed data, then "Q ".
byte[] buffer = new byte[containerStart.Length + formLength + containerEnd.Length];
ObjectUtils.CopyContentStreamToBytes(containerStart,0,buffer,0,containerStart.Length);
formXObject.CopyDataTo(0,buffer,containerStart.Length,formLength);
ObjectUtils.CopyContentStreamToBytes(containerEnd,0,buffer,containerStart.Length + formLength,containerEnd.Length);
// The form is compressed again once its data has been copied out, since it was decompressed only
// for reading.
formXObject.CompressFlate();
ArrayAtom formContent = ArrayAtom.FromContentStream(buffer);
// check all the resources referenced, copying them over and remapping the names if they clash...
foreach(string resourceType in new string[]{"ColorSpace","XObject","Pattern","Shading","Font","ExtGState"}) {
var map = formXObject.GetResourceMap(resourceType);
foreach(KeyValuePair<string,Atom> scan1 in map) {
string key = string.Concat("Resource",resourceType,"_");
// first build a possible replacement name string...
string originalName = scan1.Key;
string newName = null; int counter = 0;
while(true) {
    // Trailing digits are stripped before a counter is added. Otherwise a clash on myfont5 would
    // try myfont51; with this, candidates run myfont1, myfont2 and so on.
    string originalNameNoNumbers = originalName.TrimEnd('1','2','3','4','5','6','7','8','9','0');
    newName = counter == 0 ? originalName : originalNameNoNumbers + counter.ToString(); // don't keep numbers... it would try to use myfont5 to replace myfont5 if adding 1 clashed...
    var registered = Doc.GetInfo(ID,key + newName);
    // A name already registered on this page for the very same resource can be shared as it is.
    if(registered == scan1.Value.ToString()) break;
    // A free name is claimed by registering it under key + name. A numbered candidate is not taken
    // if it would collide with another name in the form's own map.
    if(registered == string.Empty && (newName == originalName || !map.ContainsKey(newName))) { Doc.SetInfo(ID,key + newName,scan1.Value.ToString()); break; }
    counter++; }
if(newName != originalName) {
    ICollection<Tuple<string,int>> foundOps = null;
    int delta = -1;
    switch(resourceType) {
    case "ColorSpace": foundOps = OpAtom.Find(formContent,"CS","cs"); break;
    case "XObject": foundOps = OpAtom.Find(formContent,"Do"); break;
    case "Pattern": foundOps = OpAtom.Find(formContent,"scn"); break;
    case "Shading": foundOps = OpAtom.Find(formContent,"sh"); break;
    // "!Tf" is passed along with Tf, so the font search covers both forms that OpAtom.Find
    // matches. The Font operand is two positions before Tf. For the other operators it is the
    // one just before.
    case "Font": foundOps = OpAtom.Find(formContent,"Tf","!Tf"); delta = -2; break;
    case "ExtGState": foundOps = OpAtom.Find(formContent,"gs"); break; }
    foreach(Tuple<string,int> opAndIndex in foundOps) {
    int index = opAndIndex.Item2 + delta;
    NameAtom name = index < 0 ? null : formContent[index] as NameAtom;
    // Only operands still carrying the old name are rewritten, so names in the form that already
    // match are left alone.
    if(name != null && name.Text == originalName) name.Text = newName; } }}}
formsRemovedThisPass.Add(scan.Key);
contentsMap[scan.Key] = formContent; } // check if there is anything still to do...
if(formsRemovedThisPass.Count <= 0) break;
// The page resources are made self-contained before any entries are removed, so the removal below
// only affects this page.
IndirectObject.MakeResourcesSelfContained(this);
// ...and now rebuild the content
bool changed = false;
// Do calls are replaced from last to first. Each replacement changes the array length, and working
// backwards keeps the earlier recorded indices valid.
for(int i = allOps.Count - 1; i >= 0; i--) {
int parameterIndex = allOps[i].Item2 - 1; NameAtom xObjectName = parameterIndex >= 0 ? content[parameterIndex] as NameAtom : null;
if(xObjectName != null) {
	ArrayAtom formContent = null; contentsMap.TryGetValue(xObjectName.Text,out formContent);
	if(formContent != null) {
	// The name operand and the Do operator (two atoms) are swapped for the wrapped form content.
	content.RemoveRange(parameterIndex,2); content.InsertRange(parameterIndex,formContent); // replace the Do operation with actual page content
	changed = true; } }}
if(changed) {
byte[] newContentBuffer = content.GetData();
// The first and last bytes of the serialized array are dropped, so only the operators inside are
// written. The first change creates a new stream through SetContentData; later passes overwrite
// that same stream.
if(newStream) { outputStream = SetContentData(newContentBuffer,1,newContentBuffer.Length - 2,false); newStream = false; }
else { outputStream.ClearData(); outputStream.SetData(newContentBuffer,1,newContentBuffer.Length - 2); }}
outputStream.CompressFlate();
// now remove all of the removed forms from the resource dictionary
var resourceDict = Resolve(Atom.GetItem(Resolve(Atom.GetItem(Atom,"Resources")),"XObject")) as DictAtom;
// Forms that were inlined or never called are removed from the page's XObject dictionary.
foreach(string name in formsRemovedThisPass) resourceDict.Remove(name);
formsRemoved += formsRemovedThisPass.Count;
// The parsed form content is disposed once it has been spliced in, since the page content array
// now holds its own copy.
foreach(KeyValuePair<string,ArrayAtom> formContent in contentsMap) formContent.Value.Dispose();
// Another pass runs only if this one inlined something. Inlined forms can bring in nested
// XObjects, which the next pass picks up.
if(contentsMap.Count <= 0) break; }
if(content != null) { content.Dispose(); content = null; }
return formsRemoved; }

/// <summary>
/// <para>Add a particular type of resource.</para>
/// </summary>
[Category("Operation"),Description("Add a particular type of resource.")]
public string AddResource(IndirectObject resource, string type, string name) { return AddResourceInternal(this,resource,"Resources",type,name); }

/// <summary>
/// <para>Add a content layer to the top of the page.</para>
/// </summary>
[Category("Operation"),Description("Add a content layer to the top of the page.")]
public int AddLayer(string text) { return AddLayer(System.Text.Encoding.ASCII.GetBytes(text)); }

/// <summary>
/// <para>Add a content layer to the top of the page.</para>
/// </summary>
[Category("Operation"),Description("Add a content layer to the top of the page.")]
public int AddLayer(string text, int index) { return AddLayer(System.Text.Encoding.ASCII.GetBytes(text),index); }

/// <summary>
/// <para>Add a content layer to the top of the page.</para>
/// </summary>
[Category("Operation"),Description("Add a content layer to the top of the page.")]
public int AddLayer(byte[] data) { return AddLayer(new StreamObject(this.Soup,data)); }

/// <summary>
/// <para>Add a content layer to the top of the page.</para>
/// </summary>
[Category("Operation"),Description("Add a content layer to the top of the page.")]
public int AddLayer(byte[] data, int index) { return AddLayer(new StreamObject(this.Soup,data),index); }

/// <summary>
/// <para>Add a content layer to the top of the page.</para>
/// </summary>
[Category("Operation"),Description("Add a content layer to the top of the page.")]
public int AddLayer(StreamObject stream) { return AddLayer(stream,int.MaxValue); }

/// <summary>
/// <para>Add a content layer to the top of the page.</para>
/// </summary>
[Category("Operation"),Description("Add a content layer to the top of the page.")]
public int AddLayer(StreamObject stream, int index) {
Atom layerArrayAtom = Atom.GetItem(Atom,"Contents");
// A Contents entry that is not an array, such as a single stream reference, is wrapped into a new
// array as its first item, so existing content stays underneath.
ArrayAtom layers = stream.Resolve(layerArrayAtom) as ArrayAtom; if(layers == null) { layers = (ArrayAtom) Atom.SetItem(Atom,"Contents",new ArrayAtom()); if(layerArrayAtom != null) layers.Add(layerArrayAtom); }
// An index past the end is clamped, so int.MaxValue appends the layer on top.
if(index > layers.Count) index = layers.Count;
layers.Insert(index,new RefAtom(stream));
return stream.ID;
}

/// <summary>
/// <para>Gets the bitmap data from the current page.</para>
/// </summary>
public Bitmap GetBitmap(Layer[] layers) {
Doc doc = this.Doc; if(doc == null) throw new NullReferenceException("Doc object was null");
// With no layers to draw there is nothing to render, so no bitmap is returned.
if(layers == null || layers.Length == 0) return null;
// The rect, auto-rotate setting and page filter are saved here and always restored in the finally
// block, because rendering changes them for the whole document.
string oldRect = doc.Rect.String; bool oldAutoRotate = doc.Rendering.AutoRotate;
string oldContents = doc.GetInfo(ID,"PageFilter");
Bitmap bmp;
try {
XRect rect = null; var contentArray = new ArrayAtom();
foreach(Layer layer in layers) {
// The render area is the union of the bounds of all selected layers.
if(rect == null) rect = layer.Rect; else rect.Union(layer.Rect);
contentArray.Add(new RefAtom(layer));
}
// Points are converted to pixels at 72 per inch. A 612-point width at 144 dpi gives 1224 pixels.
double pixWidth = rect.Width * doc.Rendering.DotsPerInchX / 72.0;
double pixHeight = rect.Height * doc.Rendering.DotsPerInchY / 72.0;
// An empty or inverted area cannot be rendered, so null is returned. The saved state is still
// restored.
if(pixWidth <= 0 || pixHeight <= 0) return null;
doc.Rect.String = rect.String;
// The filter limits rendering to the selected layers only.
doc.SetInfo(ID,"PageFilter",contentArray.ToString());
bmp = doc.Rendering.GetBitmap(); // render the page to a bitmap
} finally { doc.SetInfo(ID,"PageFilter",oldContents); doc.Rect.String = oldRect; doc.Rendering.AutoRotate = oldAutoRotate; }
return bmp;
}

internal NColorPipe GetColorPipe(NColorPipeMap pipeMap, string inParams, Atom srcColorSpace, Atom destColorSpace) {
NColorPipe result = pipeMap.GetColorPipe(mIndirectObject,inParams,srcColorSpace.mAtom,destColorSpace.mAtom);
// The page and both color-space atoms are kept alive until the native call has returned, because
// only their native handles were passed in.
GC.KeepAlive(this);
GC.KeepAlive(srcColorSpace);
GC.KeepAlive(destColorSpace);
return result;
}

/// <summary>
/// <para>The MediaBox for the page.</para>
/// </summary>
[Category("Settings"),Description("The MediaBox for the page.")]
public XRect MediaBox {
get {
// With no Doc, the box is read straight from the native object. Null is returned when the page
// defines no such box.
if(Doc == null) {
if(mMediaBox == null) mMediaBox = new XRect();
if(!mIndirectObject.get_MediaBox(mMediaBox.mRect)) return null;
GC.KeepAlive(this);
return mMediaBox;
}
// With a Doc, the rect is tied to the document through a synchronizer, so reads and writes go
// through Get/Set calls. Trim, Art and Bleed boxes pass no setter name.
if(mMediaBox == null) mMediaBox = new XRect(new DocToXRectSynchonizer(this,"GetMediaBox","SetMediaBox"));
return mMediaBox.UpdateXRectFromDoc(); }
// Reading the property first makes sure mMediaBox exists and is current before the new value is
// pushed.
set { if(value == null) throw new NullReferenceException(); var current = MediaBox; mMediaBox.UpdateDocFromXRect(value); }}

/// <summary>
/// <para>The CropBox for the page.</para>
/// </summary>
[Category("Settings"),Description("The CropBox for the page.")]
public XRect CropBox {
get {
if(Doc == null) {
if(mCropBox == null) mCropBox = new XRect();
if(!mIndirectObject.get_CropBox(mCropBox.mRect)) return null;
GC.KeepAlive(this);
return mCropBox;
}
if(mCropBox == null) mCropBox = new XRect(new DocToXRectSynchonizer(this,"GetCropBox","SetCropBox"));
return mCropBox.UpdateXRectFromDoc(); }
set { if(value == null) throw new NullReferenceException(); var current = CropBox; mCropBox.UpdateDocFromXRect(value); }}

/// <summary>
/// <para>The TrimBox for the page.</para>
/// </summary>
[Category("Settings"),Description("The TrimBox for the page.")]
public XRect TrimBox {
get {
if(Doc == null) {
if(mTrimBox == null) mTrimBox = new XRect();
if(!mIndirectObject.get_TrimBox(mTrimBox.mRect)) return null;
GC.KeepAlive(this);
return mTrimBox;
}
if(mTrimBox == null) mTrimBox = new XRect(new DocToXRectSynchonizer(this,"GetTrimBox",null));
return mTrimBox.UpdateXRectFromDoc(); }
set { var current = TrimBox; mTrimBox.UpdateDocFromXRect(value);}}

/// <summary>
/// <para>The ArtBox for the page.</para>
/// </summary>
[Category("Settings"),Description("The ArtBox for the page.")]
public XRect ArtBox {
get {
if(Doc == null) {
if(mArtBox == null) mArtBox = new XRect();
if(!mIndirectObject.get_ArtBox(mArtBox.mRect)) return null;
GC.KeepAlive(this);
return mArtBox;
}
if(mArtBox == null) mArtBox = new XRect(new DocToXRectSynchonizer(this,"GetArtBox",null));
return mArtBox.UpdateXRectFromDoc(); }
set { var current = ArtBox; mArtBox.UpdateDocFromXRect(value);}}

/// <summary>
/// <para>The BleedBox for the page.</para>
/// </summary>
[Category("Settings"),Description("The BleedBox for the page.")]
public XRect BleedBox {
get {
if(Doc == null) {
if(mBleedBox == null) mBleedBox = new XRect();
if(!mIndirectObject.get_BleedBox(mBleedBox.mRect)) return null;
GC.KeepAlive(this);
return mBleedBox;
}
if(mBleedBox == null) mBleedBox = new XRect(new DocToXRectSynchonizer(this,"GetBleedBox",null));
return mBleedBox.UpdateXRectFromDoc(); }
set { var current = BleedBox; mBleedBox.UpdateDocFromXRect(value);}}

/// <summary>
/// <para>The Thumbnail for the page.</para>
/// </summary>
[Category("Settings"),Description("The Thumbnail for the page.")]
public PixMap Thumbnail { get { return GetIndirectObject("Thumb") as PixMap; } set { SetIndirectObject("Thumb",value); } }

/// <summary>
/// <para>The units in which MediaBox, CropBox, TrimBox, ArtBox and BleedBox are specfied, where one unit is defined as 1/72 inch. The default value is usually 1.</para>
/// </summary>
public double UserUnit { get { return XUtils.KeepAlive(this, mIndirectObject.UserUnit); } }

/// <summary>
/// <para>Rotate the page by a multiple of ninety degrees.</para>
/// </summary>
[Category("Operation"),Description("Rotate the page by a multiple of ninety degrees.")]
public void Rotate(int angle) {
Doc doc = Doc;
string transform = string.Empty;
// The angle is first reduced to the range 0–359, so -90 becomes 270.
angle %= 360; if(angle < 0) angle = 360 + angle;
switch(angle) {
	case 0: return;
	// Each matrix turns the content about the origin and shifts it back into the positive quadrant
	// using the media box size. For 90°, (x, y) maps to (-y + H, x).
	case 90: transform = string.Format("0 1 -1 0 {0} 0",doc.MediaBox.Height); break;
	case 180: transform = string.Format("-1 0 0 -1 {0} {1}",doc.MediaBox.Width,doc.MediaBox.Height); break;
	case 270: transform = string.Format("0 -1 1 0 0 {0}",doc.MediaBox.Width); break;
	// Angles that are not multiples of 90 are refused before anything on the page changes.
	default: throw new ArgumentException("The angle specified was not supported as a multiple of ninety degrees");
}
Transform(new XTransform(transform));
// The Rotate entry is reduced by the same angle and kept in the range 0–359. Rotation 90 rotated
// by 90 gives 0, and rotation 0 rotated by 90 gives 270.
int newRotate = (this.Rotation - angle) % 360;
if(newRotate < 0) newRotate = 360 + newRotate;
this.Rotation = newRotate;
}

/// <summary>
/// <para>Transform the page contents and page bounding boxes.</para>
/// </summary>
[Category("Operation"),Description("Transform the page contents and page bounding boxes.")]
public void Transform(XTransform transform) {
// The q … cm goes into a layer past the current count, and the matching Q into layer 1, so all
// existing content sits between them and picks up the transform.
Doc doc = this.Doc; doc.Layer = doc.LayerCount + 1;
doc.SetInfo(doc.FillRect(),"Stream","q " + transform.ToString() + " cm");
doc.Layer = 1; doc.SetInfo(doc.FillRect(),"Stream","Q ");
foreach(string type in new string[]{"MediaBox","CropBox","TrimBox","ArtBox","BleedBox"}) {
// A box may be inherited from an ancestor, so the value is looked up through the parents. Boxes
// not found anywhere are skipped.
string value = GetInheritedInfo(doc,doc.Page,type);
if(!string.IsNullOrEmpty(value)) {
// All four corners are transformed and their bounding rectangle is taken, so a rotated box stays
// axis-aligned.
XRect rect = XRect.FromPoints(transform.TransformPoints(new XRect(value).GetCorners()));
// The transformed box is always written on the page itself, even if it was inherited.
doc.SetInfo(doc.Page,type,rect.String); }}
}

private static string GetInheritedInfo(Doc doc, int pageID, string type) {
string value = string.Empty;
// The walk up through !Root stops at the first non-empty value, at a zero parent, or after 99
// steps, so a cyclic tree cannot loop forever.
for(int i = 1; i < 100; i++) {
value = doc.GetInfo(pageID,type); if(value.Length > 0) break;
pageID = doc.GetInfoInt(pageID,"!Root");
if(pageID == 0) break; }
return value; }

/// <summary>
/// <para>Dispose of the Page.</para>
/// </summary>
[Category("Settings"),Description("Dispose of the Page.")]
protected override void Dispose(bool disposing) {
// Each cached box rect is disposed and cleared, so a later access after disposal cannot reuse a
// stale synchronizer.
if(mMediaBox != null) { mMediaBox.Dispose(); mMediaBox = null; }
if(mCropBox != null) { mCropBox.Dispose(); mCropBox = null; }
if(mTrimBox != null) { mTrimBox.Dispose(); mTrimBox = null; }
if(mArtBox != null) { mArtBox.Dispose(); mArtBox = null; }
if(mBleedBox != null) { mBleedBox.Dispose(); mBleedBox = null; }
base.Dispose(disposing); }
}}
