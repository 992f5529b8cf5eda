using System;
using System.ComponentModel;
using System.Diagnostics;

namespace WebAlvetor.ABCpdf13.Operations
{
    /// <summary>
    /// Class which represents a value of the Shockwave Flash action data.
    /// </summary>
    [Category("Settings"), Description("SWF action value.")]
    public sealed class SwfActionValue
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private SwfActionDataTypeCode _typeCode;

        /// <summary>
        /// The constructor is private, so only the shared Undefined and Null instances exist and
        /// they can be compared by reference.
        /// </summary>
        private SwfActionValue(SwfActionDataTypeCode typeCode)
        {
            _typeCode = typeCode;
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private static readonly SwfActionValue _undefined = new SwfActionValue(SwfActionDataTypeCode.Undefined);

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private static readonly SwfActionValue _null = new SwfActionValue(SwfActionDataTypeCode.Null);

        /// <summary>
        /// Object which represents the undefined value.
        /// </summary>
        [Category("Settings"), Description("The undefined value.")]
        public static SwfActionValue Undefined => _undefined;

        /// <summary>
        /// Object which represents the null value.
        /// </summary>
        [Category("Settings"), Description("The null value.")]
        public static SwfActionValue Null => _null;

        /// <summary>
        /// Action value type code.
        /// </summary>
        [Category("Settings"), Description("The type code.")]
        public SwfActionDataTypeCode TypeCode => _typeCode;
    }
}
