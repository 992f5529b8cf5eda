/*
 * Packs the two option bits of the stack-driven frame jump into one byte: bit 0 is Play and bit 1
 * is HasSceneBias. RawByte reads or writes the whole byte as is, while Play and HasSceneBias each
 * change only their own bit through Set.
 */
using System;
using System.Diagnostics;

namespace WebAlvetor.FlashEngine {

    internal struct SwfGoToFrame2ActionFlags {

        // types
        [Flags()]
        private enum SwfGoToFrame2ActionFlagsMask : byte {
            Play = 1 << 0,
            HasSceneBias = 1 << 1,
        }

        // fields 
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private SwfGoToFrame2ActionFlagsMask _mask;

        // methods
        private void Set(SwfGoToFrame2ActionFlagsMask mask, bool value) {
            if (value) {
                _mask |= mask;
            } else {
                // The byte casts are needed because ~ on a byte yields an int; for example,
                // clearing Play from 0x03 leaves 0x02.
                _mask = (SwfGoToFrame2ActionFlagsMask)(byte)((byte)_mask & ~(byte)mask);
            }
        }

        public override string ToString() {
            return _mask.ToString();
        }

        // properties
        public byte RawByte {
            get {
                return (byte)_mask;
            }
            set {
                _mask = (SwfGoToFrame2ActionFlagsMask)value;
            }
        }

        public bool Play {
            get {
                return (_mask & SwfGoToFrame2ActionFlagsMask.Play) != 0;
            }
            set {
                Set(SwfGoToFrame2ActionFlagsMask.Play, value);
            }
        }

        public bool HasSceneBias {
            get {
                return (_mask & SwfGoToFrame2ActionFlagsMask.HasSceneBias) != 0;
            }
            set {
                Set(SwfGoToFrame2ActionFlagsMask.HasSceneBias, value);
            }
        }

    }

}
