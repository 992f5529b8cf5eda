using WebAlvetor.ABCpdf12.Atoms;

namespace WebAlvetor.ABCpdf12.Operations
{
    // A reference to a location of stream in an atom.
    struct StreamRef
    {
        /// <summary>
        /// ID is the object number of the stream, and Offset is a position within it.
        /// </summary>
        public int ID;
        public int Offset;

        public StreamRef(int id, int offset) { ID = id; Offset = offset; }


    }

}
