/*
 * Wraps the single flag byte of a text record, exposing bits 0 to 3 and bit 7 as named booleans.
 * RawByte reads and writes all eight bits, including the unnamed bits 4 to 6, and the single-bit
 * setters leave those bits as they are.
 */
namespace WebAlvetor.FlashEngine;

using System;
using System.Diagnostics;


struct SwfTextRecordFlags
{
    [Flags]
    enum FlagBits : byte
    {
        HasX       = 1<<0,
        HasY       = 1<<1,
        HasColor   = 1<<2,
        HasFont    = 1<<3,
        IsRecord   = 1<<7,
    }
    
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    FlagBits bits;


    void
    SetFlag(FlagBits flag, bool setTo)
    {
        // Each setter changes only its own bit and leaves the rest of the byte intact.
        if (setTo) bits |= flag;
        else bits &= ~flag;
    }
    

    public override
    string ToString()
    {
        // Flags enum formatting: 0x09 prints as "HasX, HasFont", while a byte with any unnamed bit
        // set prints as a number.
        return bits.ToString();
    }

    public byte RawByte
    {
        get { return (byte)bits; }
        set { bits = (FlagBits)value; }
    }
    
    public bool HasX
    {
        get { return 0 != (bits & FlagBits.HasX); }
        set { SetFlag(FlagBits.HasX, value); }
    }
    
    public bool HasY
    {
        get { return 0 != (bits & FlagBits.HasY); }
        set { SetFlag(FlagBits.HasY, value); }
    }
    
    public bool HasColor
    {
        get { return 0 != (bits & FlagBits.HasColor); }
        set { SetFlag(FlagBits.HasColor, value); }
    }
    
    public bool HasFont
    {
        get { return 0 != (bits & FlagBits.HasFont); }
        set { SetFlag(FlagBits.HasFont, value); }
    }
    
    public bool IsRecord
    {
        get { return 0 != (bits & FlagBits.IsRecord); }
        set { SetFlag(FlagBits.IsRecord, value); }
    }
}
