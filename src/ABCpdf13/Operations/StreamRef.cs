/*
 * Pairs an object ID with an offset as a plain value.
 */
namespace WebAlvetor.ABCpdf13.Operations {
    internal struct StreamRef {
        public StreamRef(int id, int offset) {
            ID = id;
            Offset = offset;
        }

        public int ID;
        public int Offset;
    }
}
