/*
 * Decodes one packed gradient byte: the low four bits hold the record count, bits 4 and 5 the
 * color interpolation mode, and bits 6 and 7 the spread method. On read, each property masks out
 * its own field. On write, it keeps the other two fields and ORs in the new bits. For example,
 * 0x52 reads as 2 records, ScRgb linear interpolation and Reflect spread. RawByte gets or sets the
 * whole byte unchanged.
 */
using System;
using System.Diagnostics;

namespace WebAlvetor.FlashEngine {

    internal struct SwfGradientFlags {
        [Flags()]
        private enum SwfGradientFlagsMask : byte {

            /// <summary>
            /// Shifting 0xFF right by 8 - 4 = 4 gives 0x0F, the four record-count bits.
            /// </summary>
            RecordCountMask = byte.MaxValue >> ((sizeof(byte) << 3) - 4),
            SRgbLinearInterpolation = 0,
            ScRgbLinearInterpolation = 1 << 4,
            ColorInterpolationModeMask = 3 << 4,

            PadSpread = 0,
            ReflectSpread = 1 << 6,
            RepeatSpread = 1 << 7,
            /// <summary>
            /// Because Pad is 0, this mask is 0x40 | 0x80 = 0xC0.
            /// </summary>
            SpreadMethodMask = (PadSpread | ReflectSpread | RepeatSpread),
        }

        // fields 
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private SwfGradientFlagsMask _mask;

        // methods
        public override string ToString() {
            return _mask.ToString();
        }

        // properties
        public byte RawByte {
            get {
                return (byte)_mask;
            }
            set {
                _mask = (SwfGradientFlagsMask)value;
            }
        }

        public byte RecordCount {
            get {
                return (byte)(_mask & SwfGradientFlagsMask.RecordCountMask);
            }
            set {
                _mask = (SwfGradientFlagsMask)((byte)(
                    _mask & (SwfGradientFlagsMask.ColorInterpolationModeMask | SwfGradientFlagsMask.SpreadMethodMask)
                ) | value);
            }
        }

        public SwfGradientSpreadMethod SpreadMethod {
            get {
                // Both spread bits set (0xC0) matches neither case and reads as Pad, as does 0x00.
                switch (_mask & SwfGradientFlagsMask.SpreadMethodMask) {
                    case SwfGradientFlagsMask.ReflectSpread:
                        return SwfGradientSpreadMethod.Reflect;
                    case SwfGradientFlagsMask.RepeatSpread:
                        return SwfGradientSpreadMethod.Repeat;
                    default:
                        return SwfGradientSpreadMethod.Pad;
                }
            }
            set {
                SwfGradientFlagsMask mask;
                switch (value) {
                    case SwfGradientSpreadMethod.Pad:
                        // This zero value clears both spread bits, which is the Pad encoding.
                        mask = SwfGradientFlagsMask.SRgbLinearInterpolation;
                        break;
                    case SwfGradientSpreadMethod.Reflect:
                        mask = SwfGradientFlagsMask.ReflectSpread;
                        break;
                    case SwfGradientSpreadMethod.Repeat:
                        mask = SwfGradientFlagsMask.RepeatSpread;
                        break;
                    default:
                        // An enum value outside the three cases returns without touching the byte.
                        return;
                }
                // & binds tighter than |, so the kept bits are masked first and the new spread
                // bits are then ORed in.
                _mask = _mask & (SwfGradientFlagsMask.RecordCountMask | SwfGradientFlagsMask.ColorInterpolationModeMask) | mask;
            }
        }

        public SwfColorInterpolationMode ColorInterpolationMode {
            get {
                // Only the pattern 01 in bits 4 and 5 reads as ScRgb; 00, 10 and 11 all read as
                // SRgb.
                return ((_mask & SwfGradientFlagsMask.ColorInterpolationModeMask) == SwfGradientFlagsMask.ScRgbLinearInterpolation) ? SwfColorInterpolationMode.ScRgbLinearInterpolation : SwfColorInterpolationMode.SRgbLinearInterpolation;
            }
            set {
                SwfGradientFlagsMask mask;
                switch (value) {
                    case SwfColorInterpolationMode.SRgbLinearInterpolation:
                        mask = SwfGradientFlagsMask.SRgbLinearInterpolation;
                        break;
                    case SwfColorInterpolationMode.ScRgbLinearInterpolation:
                        mask = SwfGradientFlagsMask.ScRgbLinearInterpolation;
                        break;
                    default:
                        return;
                }
                // Count and spread bits are kept; for example, setting ScRgb on 0x42 gives 0x52.
                _mask = _mask & (SwfGradientFlagsMask.RecordCountMask | SwfGradientFlagsMask.SpreadMethodMask) | mask;
            }
        }

    }

}
