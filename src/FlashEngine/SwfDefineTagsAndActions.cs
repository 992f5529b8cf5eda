using System;
using System.Collections.Generic;
using WebAlvetor.FlashEngine.Execution;

namespace WebAlvetor.FlashEngine {
    internal struct SwfDefineFunction2ActionFlags {
        [Flags]
        private enum SwfDefineFunctionActionFlagsType : ushort {
            PreloadThis = 0x0001,
            SuppressThis = 0x0002,
            PreloadArguments = 0x0004,
            SuppressArguments = 0x0008,
            PreloadSuper = 0x0010,
            SuppressSuper = 0x0020,
            PreloadRoot = 0x0040,
            PreloadParent = 0x0080,
            PreloadGlobal = 0x0100
        }

        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        private SwfDefineFunctionActionFlagsType _flags;

        private void SetFlag(SwfDefineFunctionActionFlagsType flag, bool on) {
            if (on) {
                _flags |= flag;
            } else {
                // Bits are cleared through ushort casts because the complement of a flag is
                // computed as an int and must be narrowed to 16 bits.
                _flags = (SwfDefineFunctionActionFlagsType)((ushort)_flags & (ushort)~(ushort)flag);
            }
        }

        public override string ToString() {
            return _flags.ToString();
        }

        public ushort RawUInt16 {
            get { return (ushort)_flags; }
            set { _flags = (SwfDefineFunctionActionFlagsType)value; }
        }

        public bool PreloadThis {
            get { return (_flags & SwfDefineFunctionActionFlagsType.PreloadThis) != 0; }
            set { SetFlag(SwfDefineFunctionActionFlagsType.PreloadThis, value); }
        }

        public bool SuppressThis {
            get { return (_flags & SwfDefineFunctionActionFlagsType.SuppressThis) != 0; }
            set { SetFlag(SwfDefineFunctionActionFlagsType.SuppressThis, value); }
        }

        public bool PreloadArguments {
            get { return (_flags & SwfDefineFunctionActionFlagsType.PreloadArguments) != 0; }
            set { SetFlag(SwfDefineFunctionActionFlagsType.PreloadArguments, value); }
        }

        public bool SuppressArguments {
            get { return (_flags & SwfDefineFunctionActionFlagsType.SuppressArguments) != 0; }
            set { SetFlag(SwfDefineFunctionActionFlagsType.SuppressArguments, value); }
        }

        public bool PreloadSuper {
            get { return (_flags & SwfDefineFunctionActionFlagsType.PreloadSuper) != 0; }
            set { SetFlag(SwfDefineFunctionActionFlagsType.PreloadSuper, value); }
        }

        public bool SuppressSuper {
            get { return (_flags & SwfDefineFunctionActionFlagsType.SuppressSuper) != 0; }
            set { SetFlag(SwfDefineFunctionActionFlagsType.SuppressSuper, value); }
        }

        public bool PreloadRoot {
            get { return (_flags & SwfDefineFunctionActionFlagsType.PreloadRoot) != 0; }
            set { SetFlag(SwfDefineFunctionActionFlagsType.PreloadRoot, value); }
        }

        public bool PreloadParent {
            get { return (_flags & SwfDefineFunctionActionFlagsType.PreloadParent) != 0; }
            set { SetFlag(SwfDefineFunctionActionFlagsType.PreloadParent, value); }
        }

        public bool PreloadGlobal {
            get { return (_flags & SwfDefineFunctionActionFlagsType.PreloadGlobal) != 0; }
            set { SetFlag(SwfDefineFunctionActionFlagsType.PreloadGlobal, value); }
        }
    }
}

namespace WebAlvetor.FlashEngine {
    internal sealed class SwfDefineFunctionAction : SwfAction {
        public string FunctionName;
        public string[] Parameters;
        public UInt16 ActionCount;

        public SwfDefineFunctionAction() { }

        public override string ToString() {
            System.Text.StringBuilder sb = new System.Text.StringBuilder("DefineFunction ");
            sb.Append(ActionCount).Append(" :: ").Append(FunctionName).Append('(');
            // An empty parameter list prints "()"; a null list would throw here.
            if (Parameters.Length > 0) {
                sb.Append(Parameters[0]);
                for (int i = 1; i < Parameters.Length; i++) {
                    sb.Append(", ").Append(Parameters[i]);
                }
            }
            sb.Append(')');
            return sb.ToString();
        }

        public override SwfActionType ActionType {
            get { return SwfActionType.DefineFunction; }
        }

        public override SwfData Execute(WebAlvetor.FlashEngine.Execution.SwfContext context) {
            SwfData res;

            // The index is captured before Jump because the function body starts right after this
            // action; Jump moves past ActionCount actions so the body is not run inline at
            // definition time.
            uint firstActionIndex = context.ActionIndex;
            res = context.Jump(this.ActionCount);
            // A failed jump leaves a value on the stack only when the error is silent, so the
            // stack depth stays as callers expect.
            if (res != null) {
                return context.PushUndefinedIfSilent(res);
            }

            WebAlvetor.FlashEngine.Execution.SwfScopeChain.LocalScopeChain localChain = context.GetScopeChainForFunctionDefinition();
            // A function already built from this same action is reused only if it was built in the
            // same environment and scope chain; otherwise it would capture the wrong variables, so
            // a new closure is created.
            if (localChain != null) {
                SwfData.Function.ActionFunction actionFunc = localChain.FindFunction(this) as SwfData.Function.ActionFunction;
                if (actionFunc != null && actionFunc.Environment == context.Environment && actionFunc.ScopeChain == context.ScopeChain) {
                    return context.Push(actionFunc);
                }
            }

            // The function keeps the current scope chain and action list, so its body later runs
            // from firstActionIndex with the variables visible here.
            SwfData.Function.ActionFunction jsFunc = new SwfData.Function.ActionFunction(context.Environment, context.GlobalObject, this, context.ScopeChain, context.ActionList, firstActionIndex);
            if (localChain != null) {
                localChain.AddFunction(this, jsFunc);
            }

            // An empty name marks an anonymous function expression: it is only pushed, not bound
            // to a local variable.
            if (FunctionName != string.Empty) {
                res = context.DefineLocalVariable(FunctionName, jsFunc);
                if (res != null) {
                    // A silent error from the binding still pushes undefined in place of the
                    // function; if that push itself fails, the original error is returned.
                    if (!(res is SwfData.SwfSilentError)) {
                        return res;
                    } else {
                        return context.PushUndefined() ?? res;
                    }
                }
            }
            return context.Push(jsFunc);
        }
    }
}

namespace WebAlvetor.FlashEngine {
    internal sealed class SwfDefineLocal2Action : SwfAction {
        public SwfDefineLocal2Action() { }

        public override string ToString() {
            return "DefineLocal2";
        }

        public override SwfActionType ActionType {
            get { return SwfActionType.DefineLocal2; }
        }

        public override SwfData Execute(WebAlvetor.FlashEngine.Execution.SwfContext context) {
            SwfData res;
            string name;

            res = context.PopString(out name);
            // The variable is declared with a null value; a failed pop returns its error before
            // any declaration.
            return res ?? context.DefineLocalVariable(name, null);
        }
    }
}

namespace WebAlvetor.FlashEngine {
    internal sealed class SwfDefineLocalAction : SwfAction {
        public SwfDefineLocalAction() { }

        public override string ToString() {
            return "DefineLocal";
        }

        public override SwfActionType ActionType {
            get { return SwfActionType.DefineLocal; }
        }

        public override SwfData Execute(WebAlvetor.FlashEngine.Execution.SwfContext context) {
            SwfData res;
            SwfData nameData, value;

            // PopTwo returns the name first and the value second; the name is
            // converted to a string before the define.
            res = context.PopTwo(out nameData, out value);
            if (res != null) {
                return res;
            }

            string name;

            res = nameData._ToString(context, out name);
            if (res != null) {
                return res;
            }

            return context.DefineLocalVariable(name, value);
        }
    }
}

namespace WebAlvetor.FlashEngine {
    internal sealed class SwfDefineMorphShape2Tag : SwfDefineMorphShapeBaseTag {
        public RectI StartNonStrokeBounds;
        public RectI EndNonStrokeBounds;
        public SwfStrokeInfoFlags StrokeInfoFlags;

        public SwfDefineMorphShape2Tag() { }

        public override SwfTagType TagType { get { return SwfTagType.DefineMorphShape2; } }
    }

    internal abstract class SwfDefineMorphShapeBaseTag : SwfVisualTag {
        public RectI StartBounds;
        public RectI EndBounds;
        public List<SwfMorphPath> Paths;

        protected SwfDefineMorphShapeBaseTag() { }

        public override RefRectD GetBounds(WebAlvetor.FlashEngine.Execution.SwfContext context, ushort ratio, MatrixD matrix) {
            // A matrix that is not safely invertible yields no bounds, so callers treat the shape
            // as having no extent.
            if (matrix != null && !matrix.IsVeryInvertible) {
                return null;
            }

            // Bounds are interpolated between start and end by the ratio, so hit tests follow the
            // morph at its current frame.
            RectD rect = RatioMath.Interpolate(ratio, StartBounds, EndBounds);
            RefRectD ret = new RefRectD(rect);
            if (matrix != null) {
                matrix.GetRectBounds(ret, out ret.X, out ret.Y, out ret.Width, out ret.Height);
            }
            return ret;
        }

        public override bool HitTest(WebAlvetor.FlashEngine.Execution.SwfContext context, ushort ratio, double x, double y) {
            RectD rect = RatioMath.Interpolate(ratio, StartBounds, EndBounds);
            RefRectD rRect = new RefRectD(rect);
            // The test is half-open: the left and top edges hit, the right and bottom edges do
            // not.
            return x >= rRect.X && x < rRect.X + rRect.Width && y >= rRect.Y && y < rRect.Y + rRect.Height;
        }

        public override bool HitTest(WebAlvetor.FlashEngine.Execution.SwfContext context, ushort ratio, RefRectD rect) {
            RectD rect2 = RatioMath.Interpolate(ratio, StartBounds, EndBounds);
            RefRectD rRect2 = new RefRectD(rect2);
            double x2 = rect.X + rect.Width;
            // A rectangle with negative width or height is normalised so x1 <= x2 and y1 <= y2
            // before the overlap test.
            double x1; if (rect.X <= x2) { x1 = rect.X; } else { x1 = x2; x2 = rect.X; }
            double y2 = rect.Y + rect.Height;
            double y1; if (rect.Y <= y2) { y1 = rect.Y; } else { y1 = y2; y2 = rect.Y; }
            // Strict comparisons mean rectangles that only touch along an edge do not overlap.
            return x1 < rRect2.X + rRect2.Width && x2 > rRect2.X && y1 < rRect2.Y + rRect2.Height && y2 > rRect2.Y;
        }
    }
}

namespace WebAlvetor.FlashEngine {
    internal sealed class SwfDefineMorphShapeTag : SwfDefineMorphShapeBaseTag {
        public SwfDefineMorphShapeTag() { }

        public override SwfTagType TagType { get { return SwfTagType.DefineMorphShape; } }
    }
}

namespace WebAlvetor.FlashEngine {
    internal sealed class SwfDefineShape2Tag : SwfDefineShapeBaseTag {
        public SwfDefineShape2Tag() { }

        public override SwfTagType TagType { get { return SwfTagType.DefineShape2; } }
    }
}

namespace WebAlvetor.FlashEngine {
    internal sealed class SwfDefineShape3Tag : SwfDefineShapeBaseTag {
        public SwfDefineShape3Tag() { }

        public override SwfTagType TagType { get { return SwfTagType.DefineShape3; } }
    }
}

namespace WebAlvetor.FlashEngine {
    internal sealed class SwfDefineShape4Tag : SwfDefineShapeBaseTag {
        public RectI NonStrokeBounds;
        public SwfStrokeInfoFlags StrokeInfoFlags;

        public SwfDefineShape4Tag() { }

        public override SwfTagType TagType { get { return SwfTagType.DefineShape4; } }
    }

    internal abstract class SwfDefineShapeBaseTag : SwfVisualTag {
        public RectI Bounds;
        public List<SwfPath> Paths;

        protected SwfDefineShapeBaseTag() { }

        public override RefRectD GetBounds(WebAlvetor.FlashEngine.Execution.SwfContext context, ushort ratio, MatrixD matrix) {
            return GetBounds(Bounds, matrix);
        }

        public override bool HitTest(WebAlvetor.FlashEngine.Execution.SwfContext context, ushort ratio, double x, double y) {
            return HitTest(Bounds, x, y);
        }

        public override bool HitTest(WebAlvetor.FlashEngine.Execution.SwfContext context, ushort ratio, RefRectD rect) {
            return HitTest(Bounds, rect);
        }
    }
}

namespace WebAlvetor.FlashEngine {
    internal sealed class SwfDefineShapeTag : SwfDefineShapeBaseTag {
        public SwfDefineShapeTag() { }

        public override SwfTagType TagType { get { return SwfTagType.DefineShape; } }
    }
}

namespace WebAlvetor.FlashEngine {
    internal sealed class SwfDefineSpriteTag : SwfVisualTag {
        public SwfFrameControlList FrameControlList;
        public SwfMovie Movie;

        public SwfDefineSpriteTag() { }

        public override SwfTagType TagType { get { return SwfTagType.DefineSprite; } }

        /// <summary>
        /// A sprite definition has no bounds or hit area of its own; those come from its placed
        /// display object.
        /// </summary>
        public override RefRectD GetBounds(WebAlvetor.FlashEngine.Execution.SwfContext context, ushort ratio, MatrixD matrix) {
            return null;
        }

        public override bool HitTest(WebAlvetor.FlashEngine.Execution.SwfContext context, ushort ratio, double x, double y) {
            return false;
        }

        public override bool HitTest(WebAlvetor.FlashEngine.Execution.SwfContext context, ushort ratio, RefRectD rect) {
            return false;
        }
    }
}

namespace WebAlvetor.FlashEngine {
    internal sealed class SwfDefineText2Tag : SwfDefineTextBaseTag {
        public SwfDefineText2Tag() { }

        public override SwfTagType TagType { get { return SwfTagType.DefineText2; } }
    }

    internal abstract class SwfDefineTextBaseTag : SwfVisualTag {
        public RectI Bounds;
        public SwfMatrix Matrix;
        public List<SwfTextRecord> Records;

        protected SwfDefineTextBaseTag() { }

        public override RefRectD GetBounds(WebAlvetor.FlashEngine.Execution.SwfContext context, ushort ratio, MatrixD matrix) {
            return GetBounds(Bounds, matrix);
        }

        public override bool HitTest(WebAlvetor.FlashEngine.Execution.SwfContext context, ushort ratio, double x, double y) {
            return HitTest(Bounds, x, y);
        }

        public override bool HitTest(WebAlvetor.FlashEngine.Execution.SwfContext context, ushort ratio, RefRectD rect) {
            return HitTest(Bounds, rect);
        }
    }
}

namespace WebAlvetor.FlashEngine {
    internal sealed class SwfDefineTextTag : SwfDefineTextBaseTag {
        public SwfDefineTextTag() { }

        public override SwfTagType TagType { get { return SwfTagType.DefineText; } }
    }
}


namespace WebAlvetor.FlashEngine {
    internal abstract class SwfDefinitionTag : SwfTag {
        public UInt16 CharacterId;

        protected SwfDefinitionTag() { }
    }
}

namespace WebAlvetor.FlashEngine {
    internal sealed class SwfDelete2Action : SwfAction {
        public SwfDelete2Action() { }

        public override string ToString() {
            return "Delete2";
        }

        public override SwfActionType ActionType {
            get { return SwfActionType.Delete2; }
        }

        public override SwfData Execute(WebAlvetor.FlashEngine.Execution.SwfContext context) {
            SwfData res;
            string v;

            res = context.PopString(out v);
            if (res != null) {
                return context.PushUndefinedIfSilent(res);
            }

            // A colon marks a path form such as "a/b:c"; the property name is the text after the
            // last colon and the object is found from the part before it.
            int index = v.LastIndexOf(':');
            if (index < 0) {
                char ch;
                SwfData actionParent;
                res = context.GetDataParent(v, out actionParent, out ch);
                if (res != null) {
                    return context.PushUndefinedIfSilent(res);
                }

                // With no parent object the name is a plain variable and is removed from the scope
                // chain instead of from an object.
                if (actionParent == null) {
                    return context.Push(context.DeleteVariable(v));
                }

                SwfData.Object actionObj = actionParent as SwfData.Object;
                // When the parent is not an object, nothing can be deleted and true is pushed.
                if (actionObj == null) {
                    return context.Push(true);
                }
                // The property name is the text after the last occurrence of the separator
                // character reported by GetDataParent; if none occurs, LastIndexOf gives -1 and
                // the whole string is used.
                return context.Push(actionObj.Delete(v.Substring(v.LastIndexOf(ch) + 1)));
            } else {
                SwfData actionParent;
                res = context.GetData(v, index, out actionParent);
                if (res != null) {
                    return context.PushUndefinedIfSilent(res);
                }

                SwfData.Object actionObj = actionParent as SwfData.Object;
                if (actionObj == null) {
                    return context.Push(true);
                }
                return context.Push(actionObj.Delete(v.Substring(index + 1)));
            }
        }
    }
}

namespace WebAlvetor.FlashEngine {
    internal sealed class SwfDeleteAction : SwfAction {
        public SwfDeleteAction() { }

        public override string ToString() {
            return "Delete";
        }

        public override SwfActionType ActionType {
            get { return SwfActionType.Delete; }
        }

        public override SwfData Execute(WebAlvetor.FlashEngine.Execution.SwfContext context) {
            SwfData res;
            SwfData target, nameData;

            res = context.PopTwo(out target, out nameData);
            if (res != null) {
                return context.PushUndefinedIfSilent(res);
            }

            // An undefined target means the global object; any other non-object target reports
            // true without deleting.
            SwfData.Object actionObj = target as SwfData.Object;
            if (actionObj == null) {
                if (target != SwfData.Undefined.Instance) {
                    return context.Push(true);
                }
                actionObj = context.GlobalObject;
            }

            string name;

            // The target is resolved before the name is converted, so a non-object target pushes
            // true without converting the name.
            res = nameData._ToString(context, out name);
            if (res != null) {
                return context.PushUndefinedIfSilent(res);
            }

            return context.Push(actionObj.Delete(name));
        }
    }
}

namespace WebAlvetor.FlashEngine {
    internal abstract class SwfDisplayContainerObject : SwfDisplayObject {
        protected Dictionary<string, SwfDisplayObject> _childDict;

        public SwfDisplayContainerObject(SwfPlaceObjectBaseTag placeTag, SwfDisplayContainerObject parent, SwfData.Object actionObj)
            : base(placeTag, parent, actionObj) {
                // Child names are matched ordinally, so lookups are case-sensitive.
                this._childDict = new Dictionary<string, SwfDisplayObject>(StringComparer.Ordinal);
        }

        public abstract bool RemoveChildVisual(WebAlvetor.FlashEngine.Execution.SwfContext context, SwfPlaceObjectBaseTag placeTag);

        public abstract SwfDisplayList DisplayList { get; }

        public override bool HasProperty_FocusRect {
            get { return true; }
        }

        public override bool Property_FocusRect {
            get { return true; }
            set { } // no-op
        }

        public override bool HasProperty_SoundBufTime {
            get { return true; }
        }

        public override double Property_SoundBufTime {
            get { return 0.0; }
            set { } // no-op
        }

        public override bool HasProperty_BlendMode {
            get { return true; }
        }

        public override string Property_BlendMode {
            get {
                // Placements other than PlaceObject3 have no blend mode and always report
                // "normal", as do unlisted enum values.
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
            set {
                // A null value, or a placement that is not a PlaceObject3 tag, leaves the blend
                // mode unchanged; only PlaceObject3 placements carry a blend mode.
                if (value == null) return;

                SwfPlaceObject3Tag placeTag = _placeTag as SwfPlaceObject3Tag;
                if (placeTag == null) {
                    return;
                }

                bool tryAgain = false;
                // Matching is case-sensitive first; only when that fails is the value lowered and
                // tried a second time, so "Multiply" still sets Multiply.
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

                    // The lowercase retry runs at most once, and never for values longer than 10
                    // characters; no accepted name is longer than 10, so a longer string can never
                    // match and is ignored without allocating a lowered copy.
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

        public override bool SupportsProperty_Filters {
            get { return _placeTag is SwfPlaceObject3Tag; }
        }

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
        /// The placement's character is replaced by the new sprite tag, keeping the original
        /// character id; a null name creates an unnamed child.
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

        internal SwfDisplayList.ButtonTag NewButton(SwfPlaceObjectBaseTag placeTag, string name, SwfButtonSymbol symbol, SwfData.Object actionObj) {
            SwfButton button = new SwfButton(placeTag, this, actionObj, symbol);
            SwfDisplayList.ButtonTag buttonTag = new SwfDisplayList.ButtonTag(placeTag.Character.CharacterId, button);
            placeTag.Character = buttonTag;
            if (name != null) {
                SetChild(name, button);
            }
            return buttonTag;
        }

        internal SwfDisplayList.EditTextTag NewEditText(WebAlvetor.FlashEngine.Execution.SwfContext context, SwfPlaceObjectBaseTag placeTag, string name, SwfDefineEditTextTag tag, SwfData.Object actionObj) {
            SwfEditText editText = new SwfEditText(placeTag, this, actionObj, tag);
            SwfDisplayList.EditTextTag editTextTag = new SwfDisplayList.EditTextTag(placeTag.Character.CharacterId, editText);
            placeTag.Character = editTextTag;
            if (name != null) {
                SetChild(name, editText);
            }
            // The initial text is written to the bound variable by running a SetData in the
            // sprite's environment and scope, or in the current ones when there is no sprite; a
            // failure that is not silent is logged rather than returned.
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

        internal bool RemoveChild(string name, SwfDisplayObject child) {
            SwfDisplayObject v;
            // Nothing is removed unless this exact object is still stored under the name, so a
            // newer child with the same name survives.
            if (!_childDict.TryGetValue(name, out v) || child != v) {
                return false;
            }

            // The script property is deleted only while it still points at this child, so a value
            // assigned later by script is kept.
            if (_actionObj.GetProperty(name) == child.ActionObject) {
                _actionObj.DeleteProperty(name);
            }
            return _childDict.Remove(name);
        }

        internal SwfDisplayObject GetChild(string name) {
            SwfDisplayObject v;
            if (_childDict.TryGetValue(name, out v)) {
                return v;
            }
            // Real children take precedence, so a child actually named "_parent" or "_root"
            // shadows these built-in names.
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

        internal void SetChild(string name, SwfDisplayObject v) {
            _childDict[name] = v;
            // The child is exposed on the script object as a read-only property that cannot be
            // deleted, replacing any earlier value.
            _actionObj.ResetProperty(name, v.ActionObject, SwfData.Object.PropertyAttributes.DontDelete | SwfData.Object.PropertyAttributes.ReadOnly);
        }

        public override RefRectD GetBounds(WebAlvetor.FlashEngine.Execution.SwfContext context, MatrixD matrix) {
            // Returns null when no child has bounds; the first rectangle found is reused and
            // widened in place by later unions.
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

        public static void AdvanceNewChildSprites(WebAlvetor.FlashEngine.Execution.SwfContext context, int index) {
            AdvanceChildSprites(context, false, index, context.ChildList.Count);
        }

        protected static void AdvanceChildSprites(WebAlvetor.FlashEngine.Execution.SwfContext context, bool initial, int actionsIndex, int childIndex) {
            List<SwfSpriteActions> actionsList = context.SpriteActionsList;
            KeyValueList<SwfDisplayObject, SwfClipEventActions> childList = context.ChildList;
            // Only actions from actionsIndex on are handled, so earlier entries are not processed
            // twice.
            for (int actionsI = actionsIndex, actionsC = actionsList.Count; actionsI < actionsC; actionsI++) {
                SwfDisplaySpriteActions actions = actionsList[actionsI] as SwfDisplaySpriteActions;
                if (actions != null) {
                    // Actions whose display tag no longer resolves to a display object are
                    // skipped.
                    if (SwfMovie.ToDisplayObjectTag(context, actions) == null) {
                        continue;
                    }
                    if (!initial) {
                        AddChildrenToEventList(actions.DisplayTag, childList);
                    }
                } else if (!initial) {
                    SwfDisplayRemovalSpriteActions actions2 = actionsList[actionsI] as SwfDisplayRemovalSpriteActions;
                    if (actions2 != null) {
                        // Removals are searched only from childIndex on, so children queued before
                        // this call stay in the list.
                        int indexOfKeyValue = childList.IndexOfKey(actions2.Sprite, childIndex);
                        if (indexOfKeyValue >= childIndex) {
                            childList.RemoveAt(indexOfKeyValue);
                        }
                    }
                }
            }

            // On the initial pass only the tags are resolved; no children are queued, removed or
            // advanced.
            if (initial) {
                return;
            }

            // The count is read once, so children added while advancing are not advanced in this
            // pass.
            for (int chilrenI = childIndex, childrenC = childList.Count; chilrenI < childrenC; chilrenI++) {
                childList.GetKey(chilrenI).Advance(context);
            }
        }

        /// <summary>
        /// Children are queued in placement order; only PlaceObject2-style placements carry clip
        /// actions, and the rest get empty actions.
        /// </summary>
        protected static void AddChildrenToEventList(ISwfDisplayTag displayTag, KeyValueList<SwfDisplayObject, SwfClipEventActions> outChildList) {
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

            // This test comes last because the earlier PlaceObject2 branch returns first for those
            // tags.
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
