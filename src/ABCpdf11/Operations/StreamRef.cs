/*
 * Pairs an object ID with an integer offset; both fields are public and writable.
 */
using System;

namespace WebAlvetor.ABCpdf11.Operations
{
    internal struct StreamRef
    {
        public Int32 ID;
        public int Offset;

        public StreamRef(Int32 id, int offset)
        {
            this.ID = id;
            this.Offset = offset;
        }
    }
}
