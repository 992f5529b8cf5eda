/*
 * Represents a typed SWF action value; the only instances created here are the two shared
 * singletons, Undefined and Null. The constructor is private, so outside code gets values only
 * through these static properties, and each instance reports its kind through TypeCode. Because
 * each singleton is created once, comparing a reference against Undefined or Null identifies it.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using WebAlvetor.ABCpdf12.Atoms;

namespace WebAlvetor.ABCpdf12.Operations
{
    /// <summary>
    /// Custom | SWF action value.
    /// </summary>
    [Category("Settings")]
    [Description("SWF action value.")]
    public sealed class SwfActionValue
    {
        #region Constructors and static values

        /// <summary>
        /// Set at construction; no member changes it afterwards.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private SwfActionDataTypeCode m_typeCode;

        /// <summary>
        /// Created once when the type initializes, and returned by every read of Undefined.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        static readonly SwfActionValue m_undefined = new SwfActionValue(SwfActionDataTypeCode.Undefined);

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        static readonly SwfActionValue m_null = new SwfActionValue(SwfActionDataTypeCode.Null);

        /// <summary>
        /// Private, so only this class can create instances.
        /// </summary>
        private SwfActionValue(SwfActionDataTypeCode typeCode)
        {
            m_typeCode = typeCode;
        }

        #endregion

        #region Static properties

        /// <summary>
        /// Custom | The undefined value.
        /// </summary>
        [Category("Settings")]
        [Description("The undefined value.")]
        public static SwfActionValue Undefined
        {
            get { return m_undefined; }
        }

        /// <summary>
        /// Custom | The null value.
        /// </summary>
        [Category("Settings")]
        [Description("The null value.")]
        public static SwfActionValue Null
        {
            get { return m_null; }
        }

        #endregion

        #region Instance properties
        
        /// <summary>
        /// Custom | The type code.
        /// </summary>
        [Category("Settings")]
        [Description("The type code.")]
        public SwfActionDataTypeCode TypeCode
        {
            get { return m_typeCode; }
        }

        #endregion
    }
}
