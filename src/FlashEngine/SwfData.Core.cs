using WebAlvetor.FlashEngine.Execution;

namespace WebAlvetor.FlashEngine;

/// <summary>
/// A script value. Conversions that can run script code (an object's valueOf or toString) take the
/// context and return an error, or null, with the result in the out parameter.
/// </summary>
abstract partial class SwfData : SwfFreeData
{
	/// <summary>The text typeof gives for this value.</summary>
	public abstract String TypeName { get; }

	public abstract bool ToBoolean();

	public abstract SwfData? _ToString(SwfContext context, out string outV);

	public abstract SwfData? ToDouble(SwfContext context, out double outV);

	public virtual SwfData? ToInt32(SwfContext context, out int outV)
	{
		var error = ToDouble(context, out var d);
		outV = error == null ? SwfContext.DoubleToInt32(d) : 0;
		return error;
	}

	public virtual SwfData? TryToInteger(SwfContext context, out bool outSuccessful, out int outV)
	{
		var error = ToDouble(context, out var d);
		outV = 0;
		outSuccessful = error == null && SwfContext.TryDoubleToInteger(d, out outV);
		return error;
	}

	public virtual SwfData? TryTruncateToInt32(SwfContext context, out bool outSuccessful, out int outV)
	{
		var error = ToDouble(context, out var d);
		outV = 0;
		outSuccessful = error == null && SwfContext.TryTruncateDoubleToInt32(d, out outV);
		return error;
	}

	/// <summary>Boxes a primitive in its wrapper object; an object gives itself.</summary>
	public abstract SwfData? ToObject(GlobalObject global, out Object outV);

	/// <summary>
	/// The primitive form of this value: itself for a primitive; for an object, the result of its
	/// valueOf (or toString when the hint is String).
	/// </summary>
	public virtual SwfData? ToPrimitive(SwfContext context, SwfDataType hint, out Primitive outV)
	{
		outV = (Primitive)this;
		return null;
	}
}
