/*
 * Holds the flag word read for a function-defining action, three actions that define functions and
 * locals in the running context, and the shape, morph-shape, text and sprite tags. Each action's
 * Execute returns null on success; any other result is passed straight back as an error or signal.
 * The shape and text tags pass one fixed Bounds to the helpers they inherit. Morph tags first
 * blend StartBounds and EndBounds by the ratio. Sprite tags report no bounds and never hit.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.FlashEngine.Execution;

namespace WebAlvetor.FlashEngine {
    /// <summary>
    /// Wraps one 16-bit flag word. Each bool property reads or writes a single bit of it, so
    /// changing one flag leaves the others as they were.
    /// </summary>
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

        /// <summary>
        /// Setting ORs the bit in. Clearing ANDs the word with the bit's complement, worked in
        /// ushort so the mask stays 16 bits wide.
        /// </summary>
        private void SetFlag(SwfDefineFunctionActionFlagsType flag, bool on) {
            if (on) {
                _flags |= flag;
            } else {
                // Example: the word is 0x0005 and PreloadThis (0x0001) is cleared. The mask is
                // 0xFFFE and the result is 0x0004.
                _flags = (SwfDefineFunctionActionFlagsType)((ushort)_flags & (ushort)~(ushort)flag);
            }
        }

        public override string ToString() {
            return _flags.ToString();
        }

        /// <summary>
        /// The setter replaces the whole word at once, including bits with no name in the enum.
        /// ToString then shows such a value as a number rather than as flag names.
        /// </summary>
        public ushort RawUInt16 {
            get { return (ushort)_flags; }
            set { _flags = (SwfDefineFunctionActionFlagsType)value; }
        }

        /// <summary>
        /// A flag is on when its bit is nonzero after masking. The other properties below follow
        /// the same pattern.
        /// </summary>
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
    /// <summary>
    /// Holds the name, parameter names and body length of a function. At run time it skips the body
    /// and turns it into a callable function value.
    /// </summary>
    internal sealed class SwfDefineFunctionAction : SwfAction {
        public string FunctionName;
        public string[] Parameters;
        public UInt16 ActionCount;

        public SwfDefineFunctionAction() { }

        public override string ToString() {
            System.Text.StringBuilder sb = new System.Text.StringBuilder("DefineFunction ");
            sb.Append(ActionCount).Append(" :: ").Append(FunctionName).Append('(');
            // Parameters must not be null; an empty array prints as "()". Example: ActionCount 3,
            // name "f" and parameters a and b give "DefineFunction 3 :: f(a, b)".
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

            // Reads the current action index before Jump moves it. The new function is built with
            // this position, so the value must come before the jump.
            uint firstActionIndex = context.ActionIndex;
            // Skips the ActionCount actions of the body so they do not run inline. A non-null
            // result goes through PushUndefinedIfSilent and is returned.
            res = context.Jump(this.ActionCount);
            if (res != null) {
                return context.PushUndefinedIfSilent(res);
            }

            // The chain may be null. In that case no cached function is looked up or stored, and a
            // new function is built on each run.
            WebAlvetor.FlashEngine.Execution.SwfScopeChain.LocalScopeChain localChain = context.GetScopeChainForFunctionDefinition();
            if (localChain != null) {
                // A cached function is reused only when its environment and scope chain are the
                // same objects as the current ones. If either differs, a fresh function is made so
                // it captures the current scope.
                SwfData.Function.ActionFunction actionFunc = localChain.FindFunction(this) as SwfData.Function.ActionFunction;
                if (actionFunc != null && actionFunc.Environment == context.Environment && actionFunc.ScopeChain == context.ScopeChain) {
                    return context.Push(actionFunc);
                }
            }

            SwfData.Function.ActionFunction jsFunc = new SwfData.Function.ActionFunction(context.Environment, context.GlobalObject, this, context.ScopeChain, context.ActionList, firstActionIndex);
            // Caches the new function under this action, so a later run in the same environment
            // and scope chain pushes the same object.
            if (localChain != null) {
                localChain.AddFunction(this, jsFunc);
            }

            // An empty name makes the function anonymous: it is only pushed, not defined as a
            // local.
            if (FunctionName != string.Empty) {
                res = context.DefineLocalVariable(FunctionName, jsFunc);
                // A non-silent error is returned as it is. For a silent error, undefined is pushed
                // and the silent error is then returned; if that push itself fails, the push's
                // result is returned instead.
                if (res != null) {
                    if (!(res is SwfData.SwfSilentError)) {
                        return res;
                    } else {
                        return context.PushUndefined() ?? res;
                    }
                }
            }
            // A named function is both defined as a local and pushed onto the stack.
            return context.Push(jsFunc);
        }
    }
}

namespace WebAlvetor.FlashEngine {
    /// <summary>
    /// Defines a local variable with no value, taking its name from the stack.
    /// </summary>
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
            // If popping the name fails, its result is returned and nothing is defined. Otherwise
            // the define runs with a null value.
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

            // Converting the name can go through the context and fail. That result is returned
            // before any variable is defined.
            res = nameData._ToString(context, out name);
            if (res != null) {
                return res;
            }

            return context.DefineLocalVariable(name, value);
        }
    }
}

namespace WebAlvetor.FlashEngine {
    /// <summary>
    /// Adds non-stroke bounds and stroke flags to the base morph tag. The bounds and hit tests here
    /// do not read these fields.
    /// </summary>
    internal sealed class SwfDefineMorphShape2Tag : SwfDefineMorphShapeBaseTag {
        public RectI StartNonStrokeBounds;
        public RectI EndNonStrokeBounds;
        public SwfStrokeInfoFlags StrokeInfoFlags;

        public SwfDefineMorphShape2Tag() { }

        public override SwfTagType TagType { get { return SwfTagType.DefineMorphShape2; } }
    }

    /// <summary>
    /// Works out bounds and hits from a rectangle blended between StartBounds and EndBounds by the
    /// ratio. Paths are not consulted.
    /// </summary>
    internal abstract class SwfDefineMorphShapeBaseTag : SwfVisualTag {
        public RectI StartBounds;
        public RectI EndBounds;
        public List<SwfMorphPath> Paths;

        protected SwfDefineMorphShapeBaseTag() { }

        public override RefRectD GetBounds(WebAlvetor.FlashEngine.Execution.SwfContext context, ushort ratio, MatrixD matrix) {
            // Returns null when a matrix is given but is not very invertible. A null matrix leaves
            // the blended rectangle untransformed.
            if (matrix != null && !matrix.IsVeryInvertible) {
                return null;
            }

            RectD rect = RatioMath.Interpolate(ratio, StartBounds, EndBounds);
            RefRectD ret = new RefRectD(rect);
            if (matrix != null) {
                // The matrix writes the transformed bounds back into the same RefRectD fields.
                matrix.GetRectBounds(ret, out ret.X, out ret.Y, out ret.Width, out ret.Height);
            }
            return ret;
        }

        public override bool HitTest(WebAlvetor.FlashEngine.Execution.SwfContext context, ushort ratio, double x, double y) {
            RectD rect = RatioMath.Interpolate(ratio, StartBounds, EndBounds);
            RefRectD rRect = new RefRectD(rect);
            // The test is half-open: left and top edges count as inside, right and bottom edges do
            // not. With X=0 and Width=10, x=0 hits and x=10 misses. No matrix is applied, so x and
            // y must already be in this rectangle's coordinates.
            return x >= rRect.X && x < rRect.X + rRect.Width && y >= rRect.Y && y < rRect.Y + rRect.Height;
        }

        public override bool HitTest(WebAlvetor.FlashEngine.Execution.SwfContext context, ushort ratio, RefRectD rect) {
            RectD rect2 = RatioMath.Interpolate(ratio, StartBounds, EndBounds);
            RefRectD rRect2 = new RefRectD(rect2);
            // Orders the corners of the query rectangle so a negative width or height still works.
            // Example: X=10 and Width=-4 give x1=6 and x2=10.
            double x2 = rect.X + rect.Width;
            double x1; if (rect.X <= x2) { x1 = rect.X; } else { x1 = x2; x2 = rect.X; }
            double y2 = rect.Y + rect.Height;
            double y1; if (rect.Y <= y2) { y1 = rect.Y; } else { y1 = y2; y2 = rect.Y; }
            // The comparisons are strict, so rectangles that only share an edge do not count as
            // overlapping.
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

    /// <summary>
    /// Ignores the ratio. Bounds and both hit tests pass the fixed Bounds to the inherited helpers.
    /// </summary>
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
    /// <summary>
    /// Carries a frame control list and a movie. It has no bounds of its own here: GetBounds
    /// returns null and both hit tests return false.
    /// </summary>
    internal sealed class SwfDefineSpriteTag : SwfVisualTag {
        public SwfFrameControlList FrameControlList;
        public SwfMovie Movie;

        public SwfDefineSpriteTag() { }

        public override SwfTagType TagType { get { return SwfTagType.DefineSprite; } }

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

    /// <summary>
    /// Bounds and hit tests use only Bounds and ignore the ratio. The Matrix and Records fields are
    /// not read by these methods.
    /// </summary>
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
    /// <summary>
    /// Base for tags that carry a 16-bit CharacterId.
    /// </summary>
    internal abstract class SwfDefinitionTag : SwfTag {
        public UInt16 CharacterId;

        protected SwfDefinitionTag() { }
    }
}
