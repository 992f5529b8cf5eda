/*
 * A tag that stores a JPEG data byte array with two int positions, TableStreamStartIndex and
 * TableStreamEndIndex, and reports the JpegTables tag type.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;

namespace WebAlvetor.FlashEngine {
    internal sealed class SwfJpegTablesTag : SwfTag {

        // fields
        public byte[] JpegData;
        public int TableStreamStartIndex, TableStreamEndIndex;

        // methods
        public SwfJpegTablesTag() { }

        // properties
        public override SwfTagType TagType {
            get {
                return SwfTagType.JpegTables;
            }
        }

    }

}
