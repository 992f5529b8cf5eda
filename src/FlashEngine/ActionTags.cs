/*
 * Executes one kind of stack-machine action per class. Each class reports its SwfActionType, gives
 * a bracketed label from ToString for debugging, and runs Execute against a SwfContext. Execute
 * returns null to let execution carry on; otherwise it returns the SwfData made by a context
 * helper, which is how stack errors and thrown values travel. The conversion actions read the top
 * of the stack in place with Peek and overwrite it with SetTop, while the others Pop operands and
 * Push results. Block actions hand their stored counts to context.Try, context.With or
 * context.Jump.
 */
namespace WebAlvetor.FlashEngine;

using System;
using System.Diagnostics;
using WebAlvetor.FlashEngine.Execution;

#pragma warning disable CS1591


#region SwfTargetPathAction

sealed class SwfTargetPathAction : SwfAction
{
    public SwfTargetPathAction() { }

    public override
    string ToString()
    {
        return "[TargetPath]";
    }

    public override sealed
    SwfActionType ActionType { get { return SwfActionType.TargetPath; } }

    public override
    SwfData Execute(SwfContext context)
    {
        return context.NewNotImplementedError(true, this);
    }
}
#endregion // SwfTargetPathAction


#region SwfThrowAction

sealed class SwfThrowAction : SwfAction
{
    public SwfThrowAction() { }

    public override
    string ToString()
    {
        return "[Throw]";
    }

    public override sealed
    SwfActionType ActionType { get { return SwfActionType.Throw; } }

    public override
    SwfData Execute(SwfContext context)
    {
        // Pop yields a non-null result only on failure, so ?? returns that result, and
        // context.Throw runs only when a value was popped.
        return context.Pop(out var value) ?? context.Throw(value);
    }
}
#endregion // SwfThrowAction


#region SwfToIntegerAction

sealed class SwfToIntegerAction : SwfAction
{
    public SwfToIntegerAction() { }

    public override
    string ToString()
    {
        return "[ToInteger]";
    }

    public override sealed
    SwfActionType ActionType { get { return SwfActionType.ToInteger; } }

    public override
    SwfData Execute(SwfContext context)
    {
        SwfData value;
        // Peek leaves the value on the stack, so a successful conversion can overwrite it in place
        // with SetTop.
        var error = context.Peek(out value);
        if (error != null)
            return context.SetTopToUndefinedIfSilent(error);
        // An Int32 is already an integer, so the stack is left as it is and null reports success.
        if (value is SwfData.Int32)
            return null;
        error = value.ToDouble(context, out var number);
        if (error != null)
            return context.SetTopToUndefinedIfSilent(error);
        // Math.Truncate rounds toward zero, so 3.9 becomes 3 and -2.7 becomes -2; the result is
        // stored back as a double.
        return context.SetTop(Math.Truncate(number));
    }
}
#endregion // SwfToIntegerAction


#region SwfToNumberAction

sealed class SwfToNumberAction : SwfAction
{
    public SwfToNumberAction() { }

    public override
    string ToString()
    {
        return "[ToNumber]";
    }

    public override sealed
    SwfActionType ActionType { get { return SwfActionType.ToNumber; } }

    public override
    SwfData Execute(SwfContext context)
    {
        SwfData value;
        var error = context.Peek(out value);
        if (error != null)
            return context.SetTopToUndefinedIfSilent(error);
        if (value is SwfData.Number)
            return null;
        error = value.ToDouble(context, out var number);
        if (error != null)
            return context.SetTopToUndefinedIfSilent(error);
        return context.SetTop(number);
    }
}
#endregion // SwfToNumberAction


#region SwfToStringAction

sealed class SwfToStringAction : SwfAction
{
    public SwfToStringAction() { }

    public override
    string ToString()
    {
        return "[ToString]";
    }

    public override sealed
    SwfActionType ActionType { get { return SwfActionType._ToString; } }

    public override
    SwfData Execute(SwfContext context)
    {
        SwfData value;
        var error = context.Peek(out value);
        if (error != null)
            return context.SetTopToUndefinedIfSilent(error);
        // Same pattern as ToNumber: a String stays put, other values go through _ToString, and
        // conversion errors go through SetTopToUndefinedIfSilent.
        if (value is SwfData.String)
            return null;
        error = value._ToString(context, out var s);
        if (error != null)
            return context.SetTopToUndefinedIfSilent(error);
        return context.SetTop(s);
    }
}
#endregion // SwfToStringAction


#region SwfToggleQualityAction

sealed class SwfToggleQualityAction : SwfAction
{
    public SwfToggleQualityAction() { }

    public override
    string ToString()
    {
        return "[ToggleQuality]";
    }

    public override sealed
    SwfActionType ActionType { get { return SwfActionType.ToggleQuality; } }

    public override
    SwfData Execute(SwfContext context)
    {
        // Makes no change to the context and reports success.
        return null;
    }
}
#endregion // SwfToggleQualityAction


#region SwfTraceAction

sealed class SwfTraceAction : SwfAction
{
    public SwfTraceAction() { }

    public override
    string ToString()
    {
        return "[Trace]";
    }

    public override sealed
    SwfActionType ActionType { get { return SwfActionType.Trace; } }

    public override
    SwfData Execute(SwfContext context)
    {
        var error = context.PopString(out var text);
        // Unlike the conversion actions, a failed PopString returns its error unchanged, with no
        // SetTop or Push fallback.
        if (error != null)
            return error;
        context.Trace(text);
        return null;
    }
}
#endregion // SwfTraceAction


#region SwfTryAction

sealed class SwfTryAction : SwfAction
{
    /// <summary>
    /// ActionFlags holds the HasCatch, HasFinally and CatchInRegister bits, and the three counts
    /// give the number of actions in the try, catch and finally blocks; Execute passes the whole
    /// action to context.Try, and within this class the counts are used only by ToString.
    /// </summary>
    public SwfTryActionFlags ActionFlags;
    public byte CatchRegisterIndex;
    public string CatchParameter;
    public ushort TryActionCount;
    public ushort CatchActionCount;
    public ushort FinallyActionCount;


    public SwfTryAction() { }

    public override
    string ToString()
    {
        return string.Concat("[Try tryLen ", TryActionCount.ToString(), " catchLen ", CatchActionCount.ToString(), " finallyLen ", FinallyActionCount.ToString(), "]");
    }

    public override sealed
    SwfActionType ActionType { get { return SwfActionType.Try; } }

    public override
    SwfData Execute(SwfContext context)
    {
        return context.Try(this);
    }
}
#endregion // SwfTryAction


#region SwfTypeOfAction

sealed class SwfTypeOfAction : SwfAction
{
    public SwfTypeOfAction() { }

    public override
    string ToString()
    {
        return "[TypeOf]";
    }

    public override sealed
    SwfActionType ActionType { get { return SwfActionType.TypeOf; } }

    public override
    SwfData Execute(SwfContext context)
    {
        var error = context.Pop(out var value);
        // Pop failures go through PushUndefinedIfSilent; on success the value's TypeName is pushed
        // in place of the popped value.
        if (error != null)
            return context.PushUndefinedIfSilent(error);
        return context.Push(value.TypeName);
    }
}
#endregion // SwfTypeOfAction


#region SwfWaitForFrame2Action

sealed class SwfWaitForFrame2Action : SwfAction
{
    public byte SkippedActionCount;


    public SwfWaitForFrame2Action() { }

    public override
    string ToString()
    {
        return string.Concat("[WaitForFrame2 skipCount ", SkippedActionCount.ToString(), "]");
    }

    public override sealed
    SwfActionType ActionType { get { return SwfActionType.WaitForFrame2; } }

    public override
    SwfData Execute(SwfContext context)
    {
        // Reuses the frame lookup of SwfGoToFrame2Action to pop the target, which comes back as a
        // clip and a zero-based frame index.
        var error = SwfGoToFrame2Action.PopTargetFrameIndex(context, out var clip, out var frameZeroIndex);
        // An error is returned as it is; with no error and no clip found, null is returned and no
        // actions are skipped.
        if (error != null || clip == null)
            return error;
        // The index is zero-based and FrameCount is a count, so with FrameCount 10, index 9
        // continues and index 10 jumps over SkippedActionCount actions.
        if (frameZeroIndex >= context.Target.Movie.FrameCount)
            return context.Jump(SkippedActionCount);
        return null;
    }
}
#endregion // SwfWaitForFrame2Action


#region SwfWaitForFrameAction

sealed class SwfWaitForFrameAction : SwfAction
{
    public ushort FrameIndex;
    public byte SkippedActionCount;

    public SwfWaitForFrameAction() { }

    public override
    string ToString()
    {
        return string.Concat("[WaitForFrame frame ", FrameIndex.ToString(), " skipCount ", SkippedActionCount.ToString(), "]");
    }

    public override sealed
    SwfActionType ActionType { get { return SwfActionType.WaitForFrame; } }

    public override
    SwfData Execute(SwfContext context)
    {
        // Same test with a fixed FrameIndex: with FrameCount 5, a FrameIndex of 5 or more makes
        // context.Jump skip SkippedActionCount actions, and anything lower continues.
        if (FrameIndex >= context.Target.Movie.FrameCount)
            return context.Jump(SkippedActionCount);
        return null;
    }
}
#endregion // SwfWaitForFrameAction


#region SwfWithAction

sealed class SwfWithAction : SwfAction
{
    public ushort ActionCount;


    public SwfWithAction() { }

    public override
    string ToString()
    {
        return string.Concat("[With len ", ActionCount.ToString(), "]");
    }

    public override sealed
    SwfActionType ActionType { get { return SwfActionType.With; } }

    public override
    SwfData Execute(SwfContext context)
    {
        var error = context.Pop(out var value);
        if (error != null)
            return error;
        // The popped value is converted to an object with the global object supplied, and
        // context.With runs only if that conversion gave no error.
        error = value.ToObject(context.GlobalObject, out var obj);
        return error ?? context.With(obj, ActionCount);
    }
}
#endregion // SwfWithAction
