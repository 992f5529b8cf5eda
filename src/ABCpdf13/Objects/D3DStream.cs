/*
 * D3DStream is a stream object holding 3D model data, whose format is recognised by a U3D or PRC
 * header. Its constructors create the stream and add it to a soup when one is given. Content can
 * come from raw bytes, from a file path, or from the native 3D loader through SetFile3D. Each
 * header check records the detected format as a name entry in the stream's dictionary.
 */
using System;
using System.ComponentModel;
using System.IO;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf13;

namespace WebAlvetor.ABCpdf13.Objects {
    [Category("Component")]
    [Description("A 3D stream.")]
    public class D3DStream : StreamObject, IEquatable<D3DStream> {

        internal D3DStream(NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects) {
        }

        [Category("Settings")]
        [Description("D3DStream constructor.")]
        public D3DStream(ObjectSoup soup) : base(Tokens.FART3) {
            // A null soup leaves the stream detached from any soup.
            if (soup != null) {
                soup.Add(this);
            }
        }

        [Category("Settings")]
        [Description("D3DStream constructor.")]
        public D3DStream(ObjectSoup soup, String path) : base(Tokens.FART3) {
            SetFile(path);
            if (soup != null) {
                soup.Add(this);
            }
        }
        
        [Category("Settings")]
        [Description("D3DStream constructor.")]
        public D3DStream(ObjectSoup soup, Byte[] data) : base(Tokens.FART3) {
            SetData(data);
            if (soup != null) {
                soup.Add(this);
            }
        }
        
        /// <summary>
        /// Test whether the two D3DStream objects are the same.
        /// </summary>
        [Category("Settings")]
        [Description("Test whether the two D3DStream objects are the same.")]
        public new bool Equals(D3DStream other) {
            return base.Equals(other);
        }

        [Category("Settings")]
        [Description("The 3D data in U3D or PRC format.")]
        internal virtual void SetData3D(Byte[] value) {
            // The header is validated before the existing content is cleared, so rejected data
            // leaves the current content in place.
            if (!TryInferDataType(value)) {
                throw PDFException.Create(Tokens.FART4);
            }
            ClearData();
            SetData(value);
        }

        [Category("Settings")]
        [Description("Set the 3D content of the stream from data embedded in a file.")]
        public void SetFile3D(String path) {
            // Opening the file first makes a missing or unreadable path throw an IO exception
            // before the native side sees it. The handle is released right after the path is
            // handed over.
            using (FileStream file = System.IO.File.OpenRead(path)) {
                mIndirectObject.set_PropString(ObjectMethod.D3DPath, 0, path);
            }
            // The native side reports failures through LastError, and any non-empty message
            // becomes a PDFException.
            String e = mIndirectObject.get_PropString(ObjectMethod.LastError, 0);
            if (e != null && e.Length > 0) {
                throw PDFException.Create(e);
            }
            GC.KeepAlive(this);
        }

        internal void InferDataType() {
            Byte[] b = new Byte[16];
            // Copies at most 16 decompressed bytes, and the rest of the buffer stays zero. Fewer
            // than 5 bytes is treated as too little data to classify.
            int len = CopyDecompressedData(b, 0, b.Length);
            if (len < 5) {
                throw PDFException.Create(Tokens.FART5);
            }
            if (!TryInferDataType(b)) {
                throw PDFException.Create(Tokens.FART4);
            }
        }

        internal bool TryInferDataType(byte[] head) {
            // Five bytes are required even though only the first three are compared. "U3D" and
            // "PRC" each set a different name under the same key.
            if (head.Length < 5) return false;
            if (head[0] == 'U' && head[1] == '3' && head[2] == 'D') {
                Atom.SetItem(Atom, Tokens.FASR, new NameAtom(Tokens.FAST));
                return true;
            }
            if (head[0] == 'P' && head[1] == 'R' && head[2] == 'C') {
                Atom.SetItem(Atom, Tokens.FASR, new NameAtom(Tokens.FASU));
                return true;
            }
            return false;
        }
    }
}
