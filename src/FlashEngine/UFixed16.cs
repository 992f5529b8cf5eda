/*
 * Stores an unsigned 8.8 fixed-point value in RawUInt16, where the real value is the raw value
 * divided by 256, so 256 is 1.0 and 0xffff is about 255.996. Every conversion saturates: inputs of
 * 256 or more give 0xffff, and inputs at or below zero give 0. Comparison and equality operators
 * work directly on the raw value.
 */
namespace WebAlvetor.FlashEngine;

using System;

/// <summary> An unsigned binary fraction. </summary>
struct UFixed16
{
    public ushort RawUInt16;

    UFixed16(ushort raw) { RawUInt16 = raw; }
    
    public static UFixed16 One { get { return new UFixed16(256); } }
    
    public static UFixed16 NewFromUInt(ushort v)
    {
        return new UFixed16(ToRaw(v));
    }
    
    public static UFixed16 NewFromFloat(float v)
    {
        return new UFixed16(ToRaw(v));
    }
    
    public static UFixed16 NewFromFloat(double v)
    {
        return new UFixed16(ToRaw(v));
    }

    public static UFixed16 NewFromFloat(Decimal v)
    {
        return new UFixed16(ToRaw(v));
    }

    public bool IsZero { get { return RawUInt16 == 0; } }

    public bool IsOne { get { return RawUInt16 == 256; } }

    public void SetToZero() { RawUInt16 = 0; }

    public void SetToOne() { RawUInt16 = 256; }

    public float Float { get { return RawUInt16 / 256.0f; } }

    public float Single { get { return RawUInt16 / 256.0f; } }

    public decimal Decimal { get { return ((decimal)RawUInt16) / 256; } }

    public void FromUInt(ushort v) { RawUInt16 = ToRaw(v); }

    public void FromFloat(float v) { RawUInt16 = ToRaw(v); }

    public void FromFloat(double v) { RawUInt16 = ToRaw(v); }

    public void FromFloat(decimal v) { RawUInt16 = ToRaw(v); }

    static ushort ToRaw(ushort a)
    {
       if (a >= 256)
          return 0xffff;
       // a is below 256 here, so the product fits: 255 becomes 65280.
       return (ushort)(a * 256);
    }

    static ushort ToRaw(float a)
    {
      if (a >= 256)
         return 0xffff;
      // The negated test also maps NaN to 0, since every comparison with NaN is false.
      if (!(a > 0))
         return 0;
      // Adding 0.5 before the truncating cast rounds to nearest: 0.3 gives 76.8 + 0.5, truncated
      // to 77, which reads back as about 0.3008.
      return (ushort)(a * 256 + 0.5);
    }

    static ushort ToRaw(double a)
    {
        if (a >= 256)
            return 0xffff;
        if (!(a > 0))
            return 0;
        return (ushort)(a * 256 + 0.5);
    }

    static ushort ToRaw(Decimal a)
    {
        if (a >= 256)
            return 0xffff;
        if (a <= 0)
            return 0;
        // The decimal constructor here builds 0.5, so rounding matches the float and double
        // overloads.
        return (ushort)(a * 256 + new decimal(5, 0, 0, false, 1));
    }
    
    public override
    string ToString()
    {
        return Float.ToString();
    }

    public override bool Equals(object obj) { return base.Equals(obj); }

    public override int GetHashCode() { return base.GetHashCode(); }

    public static bool operator==(UFixed16 v0, UFixed16 v1) { return v0.RawUInt16 == v1.RawUInt16; }

    public static bool operator!=(UFixed16 v0, UFixed16 v1) { return v0.RawUInt16 != v1.RawUInt16; }

    public static bool operator<(UFixed16 v0, UFixed16 v1) { return v0.RawUInt16 < v1.RawUInt16; }

    public static bool operator>(UFixed16 v0, UFixed16 v1) { return v0.RawUInt16 > v1.RawUInt16; }

    public static bool operator<=(UFixed16 v0, UFixed16 v1) { return v0.RawUInt16 <= v1.RawUInt16; }

    public static bool operator>=(UFixed16 v0, UFixed16 v1) { return v0.RawUInt16 >= v1.RawUInt16; }
}
