using WebAlvetor.FlashEngine.Execution;

namespace WebAlvetor.FlashEngine;

abstract partial class SwfData
{
	/// <summary>
	/// A value that is not an object (string, number, boolean, null, undefined). Its conversions
	/// cannot run script code, so each also has a form without a context.
	/// </summary>
	public abstract class Primitive : SwfData
	{
		/// <summary>The escape texts of a quoted string literal.</summary>
		protected const string String_Vm2_0 = "\\n";
		protected const string String_Vm2_1 = "\\v";
		protected const string String_Vm2_2 = "\\f";
		protected const string String_Vm2_3 = "\\r";
		protected const string String_Vm2_4 = "\\b";
		protected const string String_Vm2_5 = "\\t";
		protected const string String_Vm2_6 = "\\0";
		protected const string String_Vm2_7 = "\\a";

		public abstract SwfDataType DataType { get; }

		public abstract string _ToString(GlobalObject global);

		public abstract double ToDouble(GlobalObject global);

		public virtual int ToInt32()
		{
			return SwfContext.DoubleToInt32(ToDouble(null));
		}

		public virtual uint ToUInt32()
		{
			return (uint)ToInt32();
		}

		public virtual ushort ToUInt16()
		{
			return (ushort)ToInt32();
		}

		public virtual bool TryToInteger(out int outV)
		{
			return SwfContext.TryDoubleToInteger(ToDouble(null), out outV);
		}

		public virtual bool TryTruncateToInt32(out int outV)
		{
			return SwfContext.TryTruncateDoubleToInt32(ToDouble(null), out outV);
		}

		public override SwfData? _ToString(SwfContext context, out string outV)
		{
			outV = _ToString(context.GlobalObject);
			return null;
		}

		public override SwfData? ToDouble(SwfContext context, out double outV)
		{
			outV = ToDouble(context.GlobalObject);
			return null;
		}

		public override string ToString()
		{
			return _ToString(null);
		}
	}
}
