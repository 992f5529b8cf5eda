/*
 * Represents a SWF action value by its type code alone, and exposes shared Undefined and Null
 * instances that are created once when the type initialises.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Handlers;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf9.Operations
{
  /// <summary>Represents a SWF action value.</summary>
  [Category("Settings")]
  [Description("SWF action value.")]
  public sealed class SwfActionValue
  {
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private SwfActionDataTypeCode mTypeCode;

    /// <summary>
    /// The constructor is private, and within this class only the two static fields call it, so
    /// comparing a reference with Undefined or Null identifies the value.
    /// </summary>
    private SwfActionValue(SwfActionDataTypeCode code)
    {
      mTypeCode = code;
    }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private static readonly SwfActionValue mUndefined = new SwfActionValue(SwfActionDataTypeCode.Undefined);
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private static readonly SwfActionValue mNull = new SwfActionValue(SwfActionDataTypeCode.Null);

    /// <summary>The undefined value.</summary>
    [Category("Settings")]
    [Description("The undefined value.")]
    public static SwfActionValue Undefined
    {
      get { return mUndefined; }
    }

    /// <summary>The null value.</summary>
    [Category("Settings")]
    [Description("The null value.")]
    public static SwfActionValue Null
    {
      get { return mNull; }
    }
    /// <summary>The type code.</summary>
    [Category("Settings")]
    [Description("The type code.")]
    public SwfActionDataTypeCode TypeCode
    {
      // Fixed at construction; there is no setter.
      get { return mTypeCode; }
    }
  }
}
