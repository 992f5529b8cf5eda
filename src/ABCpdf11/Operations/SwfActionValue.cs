/*
 * Represents an SWF ActionScript value by its type code alone. The constructor is private, so the
 * only instances this code provides are the shared Undefined and Null values. These are created
 * once, when the type is first initialized, and every caller asking for Undefined or Null gets the
 * same object.
 */
using System.ComponentModel;
using System.Diagnostics;
using WebAlvetor.ABCpdf11.Atoms;

namespace WebAlvetor.ABCpdf11.Operations
{
    using System;

    /// <summary>An SWF ActionScript value.</summary>
    [Category("Settings")]
    [Description("SWF action value.")]
    public sealed class SwfActionValue
    {
        /// <summary>An empty value.</summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        static readonly SwfActionValue _undef = new SwfActionValue(SwfActionDataTypeCode.Undefined);

        /// <summary>A null value.</summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        static readonly SwfActionValue _null = new SwfActionValue(SwfActionDataTypeCode.Null);

        /// <summary>Type code.</summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        SwfActionDataTypeCode _typeCode;

        /// <summary>Creates a trivial action value.</summary>
        /// <param name="typeCode">Type code.</param>
        SwfActionValue(SwfActionDataTypeCode typeCode)
        {
            // No member changes the type code after construction, so the shared instances keep
            // their type for their whole lifetime.
            this._typeCode = typeCode;
        }

        /// <summary>An empty value.</summary>
        [Category("Settings")]
        [Description("The undefined value.")] 
        public static SwfActionValue Undefined { get { return _undef; } }

        /// <summary>A null value.</summary>
        [Category("Settings")]
        [Description("The null value.")]
        public static SwfActionValue Null { get { return _null; } }

        /// <summary>Type code.</summary>
        [Category("Settings")]
        [Description("The type code.")]
        public SwfActionDataTypeCode TypeCode { get { return this._typeCode; } }
    }
}
