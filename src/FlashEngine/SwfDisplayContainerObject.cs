/*
 * Provides what display objects that hold children share. Named children live in an ordinal
 * dictionary mirrored as properties of the container's script object, and GetChild also answers
 * _parent and _root. The New methods build a live sprite, button or edit-text instance, swap it
 * into the place tag's Character and register it by name. Blend mode and filters are kept on a
 * PlaceObject3 place tag, and bounds and hit tests run over the display list. The static Advance
 * methods gather placed children into the context's child list and advance them.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.FlashEngine.Execution;

namespace WebAlvetor.FlashEngine {
    internal abstract class SwfDisplayContainerObject : SwfDisplayObject {
        /// <summary>
        /// Children by instance name. SetChild and RemoveChild keep this map in step with the
        /// properties of _actionObj.
        /// </summary>
        protected Dictionary<string, SwfDisplayObject> _childDict;

        public SwfDisplayContainerObject(SwfPlaceObjectBaseTag placeTag, SwfDisplayContainerObject parent, SwfData.Object actionObj)
            : base(placeTag, parent, actionObj) {
                // Ordinal comparison matches exact characters and case, so "clip" and "Clip" are
                // two different children.
                this._childDict = new Dictionary<string, SwfDisplayObject>(StringComparer.Ordinal);
        }

        public abstract bool RemoveChildVisual(WebAlvetor.FlashEngine.Execution.SwfContext context, SwfPlaceObjectBaseTag placeTag);

        public abstract SwfDisplayList DisplayList { get; }

        public override bool HasProperty_FocusRect {
            get { return true; }
        }

        /// <summary>
        /// Always reads true; assignments are accepted and dropped.
        /// </summary>
        public override bool Property_FocusRect {
            get { return true; }
            set { } // no-op
        }

        public override bool HasProperty_SoundBufTime {
            get { return true; }
        }

        /// <summary>
        /// Always reads 0; assignments are dropped.
        /// </summary>
        public override double Property_SoundBufTime {
            get { return 0.0; }
            set { } // no-op
        }

        public override bool HasProperty_BlendMode {
            get { return true; }
        }

        /// <summary>
        /// Only a PlaceObject3 tag carries a blend mode. For any other place tag, and for an enum
        /// value with no case below, the name is "normal".
        /// </summary>
        public override string Property_BlendMode {
            get {
                SwfPlaceObject3Tag placeTag = _placeTag as SwfPlaceObject3Tag;
                if (placeTag == null) {
                    return "normal";
                }

                switch (placeTag.BlendMode) {
                    case SwfBlendMode.Layer: return "layer";
                    case SwfBlendMode.Multiply: return "multiply";
                    case SwfBlendMode.Screen: return "screen";
                    case SwfBlendMode.Lighten: return "lighten";
                    case SwfBlendMode.Darken: return "darken";
                    case SwfBlendMode.Difference: return "difference";
                    case SwfBlendMode.Add: return "add";
                    case SwfBlendMode.Subtract: return "subtract";
                    case SwfBlendMode.Invert: return "invert";
                    case SwfBlendMode.Alpha: return "alpha";
                    case SwfBlendMode.Erase: return "erase";
                    case SwfBlendMode.Overlay: return "overlay";
                    case SwfBlendMode.HardLight: return "hardlight";
                    default: return "normal";
                }
            }
            // A null value, or a write to an object not placed by a PlaceObject3 tag, changes
            // nothing. A name that matches no case also leaves BlendMode as it was.
            set {
                if (value == null) return;

                SwfPlaceObject3Tag placeTag = _placeTag as SwfPlaceObject3Tag;
                if (placeTag == null) {
                    return;
                }

                // The loop runs at most twice: first with the value as given, then once
                // lowercased. For example, "Multiply" misses every case, is lowered to "multiply"
                // and matches on the second pass.
                bool tryAgain = false;
                while (true) {
                    switch (value) {
                        case "normal":
                            placeTag.BlendMode = SwfBlendMode.Normal;
                            return;

                        case "layer":
                            placeTag.BlendMode = SwfBlendMode.Layer;
                            return;

                        case "multiply":
                            placeTag.BlendMode = SwfBlendMode.Multiply;
                            return;

                        case "screen":
                            placeTag.BlendMode = SwfBlendMode.Screen;
                            return;

                        case "lighten":
                            placeTag.BlendMode = SwfBlendMode.Lighten;
                            return;

                        case "darken":
                            placeTag.BlendMode = SwfBlendMode.Darken;
                            return;

                        case "difference":
                            placeTag.BlendMode = SwfBlendMode.Difference;
                            return;

                        case "add":
                            placeTag.BlendMode = SwfBlendMode.Add;
                            return;

                        case "subtract":
                            placeTag.BlendMode = SwfBlendMode.Subtract;
                            return;

                        case "invert":
                            placeTag.BlendMode = SwfBlendMode.Invert;
                            return;

                        case "alpha":
                            placeTag.BlendMode = SwfBlendMode.Alpha;
                            return;

                        case "erase":
                            placeTag.BlendMode = SwfBlendMode.Erase;
                            return;

                        case "overlay":
                            placeTag.BlendMode = SwfBlendMode.Overlay;
                            return;

                        case "hardlight":
                            placeTag.BlendMode = SwfBlendMode.HardLight;
                            return;
                    }

                    // No valid name is longer than ten characters ("difference"), so a longer
                    // value is dropped without the lowercase retry. After the retry, tryAgain ends
                    // the loop.
                    if (tryAgain || value.Length > 10) {
                        return;
                    }

                    tryAgain = true;
                    value = value.ToLowerInvariant();
                }
            }
        }

        public override bool HasProperty_Filters {
            get { return true; }
        }

        /// <summary>
        /// Filters can be stored only when the object was placed by a PlaceObject3 tag, although
        /// HasProperty_Filters reports true either way.
        /// </summary>
        public override bool SupportsProperty_Filters {
            get { return _placeTag is SwfPlaceObject3Tag; }
        }

        /// <summary>
        /// The getter returns the tag's own array and the setter stores the given array reference,
        /// so changes to elements show through both ways. A null value is ignored, as is any write
        /// without a PlaceObject3 tag.
        /// </summary>
        public override ISwfFilter[] Property_Filters {
            get {
                SwfPlaceObject3Tag placeTag = _placeTag as SwfPlaceObject3Tag;
                if (placeTag != null) {
                    return placeTag.Filters;
                }
                return null;
            }
            set {
                if (value == null) {
                    return;
                }

                SwfPlaceObject3Tag placeTag = _placeTag as SwfPlaceObject3Tag;
                if (placeTag == null) {
                    return;
                }

                placeTag.Filters = value;
            }
        }

        /// <summary>
        /// The new SpriteTag keeps the character id of the tag it replaces, so the id must be read
        /// before placeTag.Character is overwritten. From then on the place tag points to this live
        /// instance. A null name skips SetChild.
        /// </summary>
        internal SwfDisplayList.SpriteTag NewSprite(SwfPlaceObjectBaseTag placeTag, string name, SwfSpriteSymbol symbol, SwfData.Object actionObj) {
            SwfSprite sprite = new SwfSprite(placeTag, this, actionObj, symbol);
            SwfDisplayList.SpriteTag spriteTag = new SwfDisplayList.SpriteTag(placeTag.Character.CharacterId, sprite);
            placeTag.Character = spriteTag;
            if (name != null) {
                SetChild(name, sprite);
            }
            return spriteTag;
        }

        /// <summary>
        /// Same steps as NewSprite, for a button instance.
        /// </summary>
        internal SwfDisplayList.ButtonTag NewButton(SwfPlaceObjectBaseTag placeTag, string name, SwfButtonSymbol symbol, SwfData.Object actionObj) {
            SwfButton button = new SwfButton(placeTag, this, actionObj, symbol);
            SwfDisplayList.ButtonTag buttonTag = new SwfDisplayList.ButtonTag(placeTag.Character.CharacterId, button);
            placeTag.Character = buttonTag;
            if (name != null) {
                SetChild(name, button);
            }
            return buttonTag;
        }

        /// <summary>
        /// Same steps as NewSprite, for an edit-text instance. Then, if the field is bound to a
        /// variable and has initial text, it writes that text into the variable through
        /// context.Run. The write runs in the environment and scope chain of the instance's sprite,
        /// or in the current ones when Sprite is null. A non-silent error is logged, not returned,
        /// and the tag is handed back either way.
        /// </summary>
        internal SwfDisplayList.EditTextTag NewEditText(WebAlvetor.FlashEngine.Execution.SwfContext context, SwfPlaceObjectBaseTag placeTag, string name, SwfDefineEditTextTag tag, SwfData.Object actionObj) {
            SwfEditText editText = new SwfEditText(placeTag, this, actionObj, tag);
            SwfDisplayList.EditTextTag editTextTag = new SwfDisplayList.EditTextTag(placeTag.Character.CharacterId, editText);
            placeTag.Character = editTextTag;
            if (name != null) {
                SetChild(name, editText);
            }
            if (!string.IsNullOrEmpty(tag.VariableName) && tag.InitialText != null) {
                SwfSprite sprite = editTextTag.Object.Sprite;
                SwfData res = context.Run(sprite == null ? context.Environment : new SwfEnvironment(sprite), sprite == null ? context.ScopeChain : context.ScopeChain.NewSpriteScopeChain(sprite.ActionObject), null, 0, 0, delegate(out SwfData val) {
                    return context.SetData(tag.VariableName, tag.InitialText, out val);
                });
                if (!context.ErrorIsNullOrSilent(res)) {
                    context.LogUnhandledException(res);
                }
            }
            return editTextTag;
        }

        /// <summary>
        /// Removes the name only when it maps to this exact child; a call for a name now used by
        /// another child returns false and does nothing. The script property is deleted only while
        /// it still holds this child's action object.
        /// </summary>
        internal bool RemoveChild(string name, SwfDisplayObject child) {
            SwfDisplayObject v;
            if (!_childDict.TryGetValue(name, out v) || child != v) {
                return false;
            }

            if (_actionObj.GetProperty(name) == child.ActionObject) {
                _actionObj.DeleteProperty(name);
            }
            return _childDict.Remove(name);
        }

        /// <summary>
        /// Named children are looked up first, so a child registered as "_parent" or "_root" hides
        /// those meanings. "_root" climbs _parent links while they are containers and returns the
        /// topmost one, which is this object when it has no container parent. Any other unknown
        /// name gives null.
        /// </summary>
        internal SwfDisplayObject GetChild(string name) {
            SwfDisplayObject v;
            if (_childDict.TryGetValue(name, out v)) {
                return v;
            }
            if (name == "_parent") {
                return _parent;
            }
            if (name == "_root") {
                SwfDisplayContainerObject root = this;
                while (root._parent is SwfDisplayContainerObject) {
                    root = (SwfDisplayContainerObject)root._parent;
                }
                return root;
            }
            return null;
        }

        /// <summary>
        /// Replaces any child already under this name, in the dictionary and on the script object
        /// alike. The property is reset with DontDelete and ReadOnly attributes.
        /// </summary>
        internal void SetChild(string name, SwfDisplayObject v) {
            _childDict[name] = v;
            _actionObj.ResetProperty(name, v.ActionObject, SwfData.Object.PropertyAttributes.DontDelete | SwfData.Object.PropertyAttributes.ReadOnly);
        }

        /// <summary>
        /// The first non-null rectangle becomes the result and later ones are merged into it with
        /// Union. Tags that give null are skipped, so an empty list, or one where every tag gives
        /// null, returns null.
        /// </summary>
        public override RefRectD GetBounds(WebAlvetor.FlashEngine.Execution.SwfContext context, MatrixD matrix) {
            RefRectD ret = null;
            foreach (ISwfDisplayTag displayTag in DisplayList.DisplayTags) {
                RefRectD rect2 = displayTag.GetBounds(context, matrix);
                if (rect2 != null) {
                    if (ret == null) {
                        ret = rect2;
                    } else {
                        ret.Union(rect2);
                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// Stops at the first tag that reports a hit, in display-list order, and returns false when
        /// no tag does.
        /// </summary>
        public override bool HitTest(WebAlvetor.FlashEngine.Execution.SwfContext context, double x, double y) {
            foreach (ISwfDisplayTag displayTag in DisplayList.DisplayTags) {
                if (displayTag.HitTest(context, x, y)) {
                    return true;
                }
            }
            return false;
        }

        public override bool HitTest(WebAlvetor.FlashEngine.Execution.SwfContext context, RefRectD rect) {
            foreach (ISwfDisplayTag displayTag in DisplayList.DisplayTags) {
                if (displayTag.HitTest(context, rect)) {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Passes the current end of ChildList as childIndex. Only children this pass appends after
        /// that point are advanced, and entries already in the list are neither advanced nor
        /// removed.
        /// </summary>
        public static void AdvanceNewChildSprites(WebAlvetor.FlashEngine.Execution.SwfContext context, int index) {
            AdvanceChildSprites(context, false, index, context.ChildList.Count);
        }

        /// <summary>
        /// Walks the sprite actions from actionsIndex. A display action is skipped when
        /// SwfMovie.ToDisplayObjectTag gives null; otherwise, unless initial is set, the children
        /// it placed are appended to childList. Both loop counts are read once, so actions or
        /// children appended during a loop are not visited. With initial set, only the
        /// ToDisplayObjectTag calls happen.
        /// </summary>
        protected static void AdvanceChildSprites(WebAlvetor.FlashEngine.Execution.SwfContext context, bool initial, int actionsIndex, int childIndex) {
            List<SwfSpriteActions> actionsList = context.SpriteActionsList;
            KeyValueList<SwfDisplayObject, SwfClipEventActions> childList = context.ChildList;
            for (int actionsI = actionsIndex, actionsC = actionsList.Count; actionsI < actionsC; actionsI++) {
                SwfDisplaySpriteActions actions = actionsList[actionsI] as SwfDisplaySpriteActions;
                if (actions != null) {
                    if (SwfMovie.ToDisplayObjectTag(context, actions) == null) {
                        continue;
                    }
                    if (!initial) {
                        AddChildrenToEventList(actions.DisplayTag, childList);
                    }
                } else if (!initial) {
                    SwfDisplayRemovalSpriteActions actions2 = actionsList[actionsI] as SwfDisplayRemovalSpriteActions;
                    if (actions2 != null) {
                        // The search starts at childIndex, and only a match at or after it is
                        // removed, so entries before childIndex stay.
                        int indexOfKeyValue = childList.IndexOfKey(actions2.Sprite, childIndex);
                        if (indexOfKeyValue >= childIndex) {
                            childList.RemoveAt(indexOfKeyValue);
                        }
                    }
                }
            }

            if (initial) {
                return;
            }

            for (int chilrenI = childIndex, childrenC = childList.Count; chilrenI < childrenC; chilrenI++) {
                childList.GetKey(chilrenI).Advance(context);
            }
        }

        /// <summary>
        /// Appends the live instances placed by a display tag, each with its clip event actions. A
        /// PlaceObject2-style tag gives its own ClipActions. A PlaceMultiObjectTag gives its top
        /// PlaceObject2 with its ClipActions, then every plain PlaceObjectTag with Empty. Any other
        /// place tag gives Empty. Characters that are not DisplayObjectTag instances are skipped.
        /// </summary>
        protected static void AddChildrenToEventList(ISwfDisplayTag displayTag, KeyValueList<SwfDisplayObject, SwfClipEventActions> outChildList) {
            // This case is tested before the general place-tag case, so a tag that matches both
            // keeps its ClipActions instead of Empty.
            SwfPlaceObject2BaseTag placeObject2Tag = displayTag as SwfPlaceObject2BaseTag;
            if (placeObject2Tag != null) {
                SwfDisplayList.DisplayObjectTag displayTag2 = placeObject2Tag.Character as SwfDisplayList.DisplayObjectTag;
                if (displayTag2 != null) {
                    outChildList.Add(displayTag2.Object, placeObject2Tag.ClipActions);
                }
                return;
            }

            SwfDisplayList.PlaceMultiObjectTag placeMultiObjectTag = displayTag as SwfDisplayList.PlaceMultiObjectTag;
            if (placeMultiObjectTag != null) {
                if (placeMultiObjectTag.TopPlaceObject2 != null) {
                    SwfDisplayList.DisplayObjectTag displayTag2 = placeMultiObjectTag.TopPlaceObject2.Character as SwfDisplayList.DisplayObjectTag;
                    if (displayTag2 != null) {
                        outChildList.Add(displayTag2.Object, placeMultiObjectTag.TopPlaceObject2.ClipActions);
                    }
                }

                List<SwfPlaceObjectTag> placeObjectList = placeMultiObjectTag.PlaceObjectList;
                for (int i = 0, iC = placeObjectList.Count; i < iC; i++) {
                    SwfDisplayList.DisplayObjectTag displayTag2 = placeObjectList[i].Character as SwfDisplayList.DisplayObjectTag;
                    if (displayTag2 != null) {
                        outChildList.Add(displayTag2.Object, SwfClipEventActions.Empty);
                    }
                }

                return;
            }

            SwfPlaceObjectBaseTag placeObject2BaseTag = displayTag as SwfPlaceObjectBaseTag;
            if (placeObject2BaseTag != null) {
                SwfDisplayList.DisplayObjectTag displayTag2 = placeObject2BaseTag.Character as SwfDisplayList.DisplayObjectTag;
                if (displayTag2 != null) {
                    outChildList.Add(displayTag2.Object, SwfClipEventActions.Empty);
                }
                return;
            }
        }
    }
}
