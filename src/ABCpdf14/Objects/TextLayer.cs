using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.ComponentModel;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf14.Operations;
namespace WebAlvetor.ABCpdf14.Objects {
///
/// <summary>
///Represents an item of text, as returned by <see cref='Doc.AddHtml(String,Int32)'/>
///</summary>
[Category("Component")]
[Description("A multistyled text object appearing on a page.")]
public class TextLayer : Layer, IEquatable<TextLayer> {
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal int? mCharacters;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal string mFullText;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal int? mTextStart;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal int? mTextNext;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal TextOperation mTextOp;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal IList <TextFragment> mTextFragments;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Dictionary < string, TextInfo > mIDs;
    //functions
    internal TextLayer(NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects) { }
    ///
    /// <summary>
    ///Test whether the two TextLayers are the same.
    ///</summary>
    [Category("Settings")]
    [Description("Test whether the two TextLayers are the same.")]
    public bool Equals(TextLayer other) { return base.Equals(other); }

    ///
    /// <summary>
    ///How many characters the page layer contains.
    ///</summary>
    [Category("Settings")]
    [Description("The number of characters appearing on the page.")]
    public int Characters {
        // Read once from the native object and cached; later changes to the native object are not
        // seen by this property.
        get {
            if (!mCharacters.HasValue) {
                mCharacters = mIndirectObject.get_PropInt32(ObjectMethod.Characters, 0);
                // Keeps this wrapper alive until the native read returns, so finalization cannot
                // release the indirect object during the call.
                GC.KeepAlive(this);
            }
            return mCharacters.Value;
        }

    }
    ///
    /// <summary>
    ///How many lines appear in the content.
    ///</summary>
    [Category("Settings")]
    [Description("The number of lines appearing on the page.")]
    public int Lines {
        // Not cached, so every read goes to the native object; KeepAlive holds this wrapper for
        // the duration of that call.
        get { return XUtils.KeepAlive(this, mIndirectObject.get_PropInt32(ObjectMethod.Lines, 0)); }
    }
    ///
    /// <summary>
    ///Whether the content had to be truncated.
    ///</summary>
    [Category("Settings")]
    [Description("Whether the text had to be truncated.")]
    public bool Truncated {
        get { return XUtils.KeepAlive(this, mIndirectObject.get_PropBool(ObjectMethod.Truncated, 0)); }
    }
    ///
    /// <summary>
    ///The previous text layer in the chain.
    ///</summary>
    [Category("Settings")]
    [Description("The previous text object in the text chain.")]
    public TextLayer Previous {
        get {
            if (mObjects != null) {
                // An id with no matching object, or one that is not a TextLayer, makes the "as"
                // cast return null, as does the first item of a chain.
                int id = XUtils.KeepAlive(this, mIndirectObject.get_PropInt32(ObjectMethod.Previous, 0));
                return mObjects[id] as TextLayer;
            } else
                return null;
        }
    }
    ///
    /// <summary>
    ///Returns end position of text content within the internal buffer.
    ///</summary>
    [Category("Settings")]
    [Description("Whether the text had to be truncated.")]
    public XPoint EndPos {
        // The native property is a string, which XPoint parses into a point.
        get { return new XPoint(XUtils.KeepAlive(this, mIndirectObject.get_PropString(ObjectMethod.EndPos, 0))); }
    }
    ///
    /// <summary>
    ///Returns the complete source text.
    ///</summary>
    [Category("Settings")]
    [Description("The full text provided in the initial call to AddHtml or AddText. This text is shared between all the items in a chain.")]
    public string FullText {
        get {
            // A null field means not yet read; an empty string is cached like any other value.
            if (mFullText == null) {
                mFullText = mIndirectObject.get_PropString(ObjectMethod.FullText, 0);
                GC.KeepAlive(this);
            }
            return mFullText;
        }
    }
    ///
    /// <summary>
    ///Returns the offset of the first character on this layer.
    ///</summary>
    [Category("Settings")]
    [Description("The offset to the first character (in the full text) to be drawn onto this layer.")]
    public int TextStart {
        get {
            if (!mTextStart.HasValue) {
                mTextStart = mIndirectObject.get_PropInt32(ObjectMethod.TextStart, 0);
                GC.KeepAlive(this);
            }
            return mTextStart.Value;
        }
    }
    ///
    /// <summary>
    ///Returns the offset of the last character on this layer.
    ///</summary>
    [Category("Settings")]
    [Description("The offset to the last character (in the full text) to be drawn onto this layer.")]
    public int TextEnd {
        // One past the last character drawn: with TextStart 10 and Characters 5 this gives 15, so
        // the range is half open.
        get { return TextStart + Characters; }
    }
    ///
    /// <summary>
    ///Returns the offset of the character following the last character on this layer.
    ///</summary>
    [Category("Settings")]
    [Description("The offset to the character (in the full text) which will be drawn at the start of the next item in the chain.")]
    public int TextNext {
        get {
            if (!mTextNext.HasValue) {
                mTextNext = mIndirectObject.get_PropInt32(ObjectMethod.TextNext, 0);
                GC.KeepAlive(this);
            }
            return mTextNext.Value;
        }
        set {
            // Skips the native write when the cached value already matches; the first set always
            // writes because nothing is cached yet.
            if ((!mTextNext.HasValue) || (mTextNext.Value != value)) {
                mIndirectObject.set_PropInt32(ObjectMethod.TextNext, 0, value);
                GC.KeepAlive(this);
                // The cache is updated only after the native write, so a failing write leaves the
                // old cache in place.
                mTextNext = value;
            }
        }
    }
    /// <summary>
    /// Marked-content entry for one ID; MCID is null when the source value was missing or negative.
    /// </summary>
    internal class TextInfo {
        public readonly int? MCID;
        public readonly string Tag;
        public readonly long Pos;
        private TextInfo() {
        }
        //contructor
        internal TextInfo(int? mcid, string tag, long pos) {
            MCID = mcid; Tag = tag; Pos = pos;
        }
    }
    internal Dictionary < string, TextInfo > IDs {
        get {
            if (mIDs != null)
                return mIDs;
            // The string holds groups of four fields: id, mcid, tag, position.
            string data = mIndirectObject.get_PropString(ObjectMethod.Mcids, 0);
            GC.KeepAlive(this);
            int p = 0;
            string[] tagData = Utilities.UnescapeStringToStringArray(data, XUtils.Mask(XBrandNew.AltMask, 0xCB3CFAC8L));
            Dictionary < string, TextInfo > ret = new Dictionary < string, TextInfo>();
            // Integer division drops a trailing partial group, e.g. 10 fields give 2 entries and
            // the last 2 fields are ignored.
            for (int i = 0; i < tagData.Length / 4; i++) {
                p = i * 4;
                string id = tagData[p++], mcidText = tagData[p++], tag = tagData[p++], posText = tagData[p++];
                int mcid = 0;
                // Text that does not parse becomes -1, which the constructor call below turns into
                // a null MCID.
                if (!int.TryParse(mcidText, out mcid)) mcid = -1;
                long pos = 0;
                // A position that does not parse is stored as -1 rather than as null.
                if (!long.TryParse(posText, out pos)) pos = -1;
                // A repeated id overwrites the earlier entry, so the last one wins.
                ret[id] = new TextInfo((mcid >=0) ? mcid : new int? (), tag, pos);
            }
            // Cached after the first build; later reads return the same dictionary object.
            mIDs = ret;
            return mIDs;
        }
    }
    /// 
    ///<summary>
    ///Returns a TextOperation describing the layout of this text layer.
    /// </summary>
    [Category("Settings")]
    [Description("A TextOperation describing the precise layout of this text layer.")]
    public TextOperation TextOperation {
        get {
            //create the new text environment
            if (mTextOp == null) {
                // Built lazily and kept until ClearTextOperation, so layout changes after the
                // first read are not reflected.
                TextOperation to = new TextOperation(Doc);
                to.PageContents.AddLayers(Page, this);
                // An infinite affinity is assigned here for this layer's layout selection.
                to.WordAffinity = Double.PositiveInfinity;
                mTextOp = to;
            }
            return mTextOp;
        }
    }
    ///
    /// <summary>
    ///Returns the TextFragments describing the layout of this text layer.
    ///</summary>
    [Category("Settings")]
    [Description("The TextFragments describing the precise layout of this text layer.")]
    public IList < TextFragment > TextFragments {
        get {
            if (mTextFragments == null) {
                TextOperation to = TextOperation;
                if (to == null)
                    return null;
                string text = to.GetText();
                // Selects the whole extracted text from offset 0 to its length, so an empty text
                // gives an empty selection.
                mTextFragments = to.Select(0, text.Length);
            }
            return mTextFragments;
        }
    }
    ///
    /// <summary>
    ///Removes any cached TextOperation and TextFragments associated with this fragment.
    ///</summary>
    [Category("Settings")]
    [Description("Removes any cached TextOperation and TextFragments associated with this fragment.")]
    public void ClearTextOperation() {
        // Both caches are dropped together, because the fragments were taken from this
        // TextOperation.
        mTextOp = null;
        mTextFragments = null;
    }
    internal static TextLayer[] MakeArray(int[] inIDs, ObjectSoup inObjects) { return IndirectObject.MakeArray < TextLayer > (inIDs, inObjects); }
}
}
