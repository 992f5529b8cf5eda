/*
 * Wraps the flag byte of a try action, naming bits 0 to 2 as HasCatch, HasFinally and
 * CatchInRegister. RawByte round-trips the whole byte, so bits 3 to 7 survive reads, writes and
 * the single-bit setters.
 */
namespace WebAlvetor.FlashEngine;

using System;
using System.Diagnostics;


struct SwfTryActionFlags
{
    [Flags]
    enum FlagBits : byte
    {
        HasCatch        = 1<<0,
        HasFinally      = 1<<1,
        CatchInRegister = 1<<2,
    }
    
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    FlagBits bits;


    void
    SetFlag(FlagBits flag, bool setTo)
    {
        // Sets or clears just the given bit and leaves every other bit unchanged.
        if (setTo) bits |= flag;
        else bits &= ~flag;
    }
    

    public override
    string ToString()
    {
        return bits.ToString();
    }

    public byte RawByte
    {
        get { return (byte)bits; }
        set { bits = (FlagBits)value; }
    }
    
    public bool HasCatch
    {
        get { return 0 != (bits & FlagBits.HasCatch); }
        set { SetFlag(FlagBits.HasCatch, value); }
    }
    
    public bool HasFinally
    {
        get { return 0 != (bits & FlagBits.HasFinally); }
        set { SetFlag(FlagBits.HasFinally, value); }
    }
    
    public bool CatchInRegister
    {
        get { return 0 != (bits & FlagBits.CatchInRegister); }
        set { SetFlag(FlagBits.CatchInRegister, value); }
    }
}
