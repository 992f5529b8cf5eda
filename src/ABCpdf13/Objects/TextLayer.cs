/*
 * Exposes a text layer placed on a page, reading its counts, text offsets and chain links from the
 * underlying native object. Characters, FullText, TextStart and TextNext are read once and then
 * cached in nullable fields, while Lines, Truncated, EndPos and Previous are read again on every
 * access. TextOperation and TextFragments form a second, lazily built cache: the fragments are
 * selected from the operation, and ClearTextOperation drops both together. The IDs map is parsed
 * once from a flat escaped string of four-field records and kept for later calls.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Collections;
using System.Diagnostics;

using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf13.Atoms;
using num = WebAlvetor.ABCpdf14.Internal.NCore;
using WebAlvetor.ABCpdf14;
#pragma warning disable 1591 // ignore missing XML comment warning

namespace WebAlvetor.ABCpdf13.Objects {
    [Category("Component")]
    [Description("A multistyled text object appearing on a page.")]
    public class TextLayer : Layer, IEquatable<TextLayer> {
        /// <summary>
        /// Cached native values, where null means not yet read; ClearTextOperation does not reset
        /// them, so once a value is cached later reads return it without asking the native object
        /// again.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] internal int? mCharacters = null;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] internal String mFullText;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] internal int? mTextStart = null;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] internal int? mTextNext = null;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] internal Operations.TextOperation mTextOp = null;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] internal IList<Operations.TextFragment> mTextFragments = null;
        /// <summary>
        /// Built on the first access to IDs and returned as is after that.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private Dictionary<String, TextInfo> _IDs = null;
        internal TextLayer(WebAlvetor.ABCpdf14.Internal.NIndirectObject inIndirectObject, ObjectSoup objects) :
            base(inIndirectObject, objects) {
        }

        [Category("Settings")]
        [Description("Test whether the two TextLayers are the same.")]
        public bool Equals(TextLayer other) {
            // Equality is the base layer's; none of the cached fields take part in it.
            return base.Equals(other);
        }

        [Category("Settings")]
        [Description("The number of characters appearing on the page.")]
        public int Characters {
            get {
                if (!mCharacters.HasValue) {
                    mCharacters = mIndirectObject.get_PropInt32(ObjectMethod.Characters, PropFlags.None);
                    // GC.KeepAlive keeps this object reachable until the native read above has
                    // returned.
                    GC.KeepAlive(this);
                }
                return mCharacters.Value;
            }
        }

        [Category("Settings")]
        [Description("The number of lines appearing on the page.")]
        public int Lines {
            get {
                return XUtils.KeepAlive(this, mIndirectObject.get_PropInt32(ObjectMethod.Lines, PropFlags.None));
            }
        }

        [Category("Settings")]
        [Description("Whether the text had to be truncated.")]
        public bool Truncated {
            get {
                return XUtils.KeepAlive(this, mIndirectObject.get_PropBool(ObjectMethod.Truncated, PropFlags.None));
            }
        }

        [Category("Settings")]
        [Description("The previous text object in the text chain.")]
        public TextLayer Previous {
            get {
                // The native object gives an object id, which is looked up in the object soup; the
                // result is null when there is no soup or the id does not name a TextLayer.
                return
                    mObjects == null ? null :
                    mObjects[XUtils.KeepAlive(this, mIndirectObject.get_PropInt32(ObjectMethod.Previous, PropFlags.None))] as TextLayer;
            }
        }

        [Category("Settings")]
        [Description("Whether the text had to be truncated.")]
        public XPoint EndPos {
            get {
                return new XPoint(XUtils.KeepAlive(this, mIndirectObject.get_PropString(ObjectMethod.EndPos, PropFlags.None)));
            }
        }

        [Category("Settings")]
        [Description("The full text provided in the initial call to AddHtml or AddText. This text is shared between all the items in a chain.")]
        public string FullText {
            get {
                if (mFullText == null) {
                    mFullText = mIndirectObject.get_PropString(ObjectMethod.FullText, PropFlags.None);
                    GC.KeepAlive(this);
                }
                return mFullText;
            }
        }

        [Category("Settings")]
        [Description("The offset to the first character (in the full text) to be drawn onto this layer.")]
        public int TextStart {
            get {
                if (!mTextStart.HasValue) {
                    mTextStart = mIndirectObject.get_PropInt32(ObjectMethod.TextStart, PropFlags.None);
                    GC.KeepAlive(this);
                }
                return mTextStart.Value;
            }
        }

        [Category("Settings")]
        [Description("The offset to the last character (in the full text) to be drawn onto this layer.")]
        public int TextEnd {
            get {
                // Example: TextStart 10 and Characters 25 give 35; both parts are cached after
                // their first read.
                return TextStart + Characters;
            }
        }

        [Category("Settings")]
        [Description("The offset to the character (in the full text) which will be drawn at the start of the next item in the chain.")]
        public int TextNext {
            get {
                if (!mTextNext.HasValue) {
                    mTextNext = mIndirectObject.get_PropInt32(ObjectMethod.TextNext, PropFlags.None);
                    GC.KeepAlive(this);
                }
                return mTextNext.Value;
            } set {
                // Writes through to the native object only when the value is still unknown or
                // differs, then updates the cache so the getter does not read it back.
                if (!mTextNext.HasValue || mTextNext.Value != value) {
                    mIndirectObject.set_PropInt32(ObjectMethod.TextNext, PropFlags.None, value); GC.KeepAlive(this);
                    mTextNext = value;
                }
            }
        }

        /// <summary>
        /// Immutable record for one IDs entry: an optional MCID, a tag and a position, where a
        /// position of -1 marks a field that did not parse.
        /// </summary>
        internal class TextInfo {
           public readonly int? MCID;
           public readonly String Tag;
           public readonly long Pos;
           private TextInfo() { }
           internal TextInfo(int? mcid, string tag, long pos) {
              MCID = mcid;
              Tag = tag;
              Pos = pos;
           }
        }
        internal Dictionary<String, TextInfo> IDs {
           get {
              if (_IDs !=null) return _IDs;
              var getMcid = mIndirectObject.get_PropString(ObjectMethod.Mcids, PropFlags.None); GC.KeepAlive(this);
              var parts = Utilities.UnescapeStringToStringArray(getMcid, PropPrefix.WebAnnot);
              var ret = new Dictionary<String, TextInfo>();
              // Records are four fields long, and the integer division drops a trailing partial
              // record, so 9 parts yield 2 records.
              for (var ni = 0; ni < parts.Length/4; ni++) {
                 var i = ni * 4;
                 var key = parts[i++];
                 var val1 = parts[i++];
                 var tag = parts[i++];
                 var val2 = parts[i++];
                 int mcid;
                 // A field that does not parse becomes -1, and any negative MCID is then stored as
                 // null.
                 if (!Int32.TryParse(val1, out mcid)) {
                    mcid = -1;
                 }
                 long pos;
                 if (!Int64.TryParse(val2, out pos)) {
                    pos = -1;
                 }
                 // A repeated key overwrites the earlier record, so the last one wins.
                 ret[key] = new TextInfo(mcid >= 0 ? mcid : (int?) null, tag, pos);
              }
              _IDs = ret;
              return _IDs;
           }
        }

        [Category("Settings")]
        [Description("A TextOperation describing the precise layout of this text layer.")]
        public Operations.TextOperation TextOperation
        {
           get
            {
               if (mTextOp == null)
               {
                  // Built once, on first access, over this layer on its page, and cached with an
                  // infinite WordAffinity.
                  var to = new Operations.TextOperation(this.Doc);
                  to.PageContents.AddLayers(Page, this);
                  to.WordAffinity = double.PositiveInfinity;
                  mTextOp = to;
               }
               return mTextOp; 
            }
        }

        [Category("Settings")]
        [Description("The TextFragments describing the precise layout of this text layer.")]
        public IList<Operations.TextFragment> TextFragments
        {
           get {
              if (mTextFragments == null) { 
                  // Selecting from 0 to the length of the operation's text covers the whole layer;
                  // the list is kept until ClearTextOperation.
                  Operations.TextOperation to = TextOperation; if (to == null) return null;
                  var fulltext = to.GetText();
                  mTextFragments = to.Select(0,fulltext.Length); 
              }
              return mTextFragments; 
              }
        }
        
        [Category("Settings")]
        [Description("Removes any cached TextOperation and TextFragments associated with this fragment.")]
        public void ClearTextOperation() {
           // Only the operation caches are dropped; the cached counts, offsets and full text stay,
           // and the next access to either property rebuilds from a new operation.
           mTextOp = null;
           mTextFragments = null;
        }

      /// <summary>
      /// Turns native object ids into a TextLayer array through the shared IndirectObject helper,
      /// with inObjects supplying the objects.
      /// </summary>
      internal static TextLayer[] MakeArray(int[] inIDs, ObjectSoup inObjects) {
         return IndirectObject.MakeArray<TextLayer>(inIDs, inObjects);
      }
   }

}
