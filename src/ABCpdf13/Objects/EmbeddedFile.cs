using System;
using System.ComponentModel;
using System.IO;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf13.Objects {
    /// <summary>
    /// An EmbeddedFile represents a file stream embedded inside a PDF document. However it is primarily related to file data.
    /// </summary>
    [Category("Component")]
    [Description("An EmbeddedFile represents a file stream embedded inside a PDF document. However it is primarily related to file data.")]
    public class EmbeddedFile : StreamObject, IEquatable<EmbeddedFile> {

        internal EmbeddedFile(NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects) {
        }

        /// <summary>
        /// Wraps the object with this id already in the soup.
        /// </summary>
        internal EmbeddedFile(int id, ObjectSoup soup) : base(soup.GetObjectPtr(id), soup) {
        }

        /// <summary>
        /// StreamObject constructor.
        /// </summary>
        [Category("Settings")]
        [Description("StreamObject constructor.")]
        public EmbeddedFile(ObjectSoup soup) : base(Tokens.FAVK) {
            if (soup != null) {
                soup.Add(this);
            }
        }
        
        /// <summary>
        /// EmbeddedFile constructor.
        /// </summary>
        [Category("Settings")]
        [Description("EmbeddedFile constructor.")]
        public EmbeddedFile(ObjectSoup soup, String path) : base(path, Tokens.FAVK) {
            // Added to the soup before UpdateMetadata, which per its documentation throws when the
            // file is not in a soup.
            if (soup != null) {
                soup.Add(this);
            }
            UpdateMetadata(path);
            // Compression runs after metadata so Size is taken from the file on disk, not the
            // compressed stream.
            CompressFlate();
        }
        
        /// <summary>
        /// EmbeddedFile constructor.
        /// </summary>
        [Category("Settings")]
        [Description("EmbeddedFile constructor.")]
        public EmbeddedFile(ObjectSoup soup, Byte[] data) : base(data, Tokens.FAVK) {
            if (soup != null) {
                soup.Add(this);
            }
            // No path here, so no metadata is recorded; Size and the dates stay unset.
            CompressFlate();
        }
        
        /// <summary>
        /// Test whether the two EmbeddedFiles are the same.
        /// </summary>
        [Category("Settings")]
        [Description("Test whether the two EmbeddedFiles are the same.")]
        public new bool Equals(EmbeddedFile other) {
            return base.Equals(other);
        }

        /// <summary>
        /// Update properties like the ModificationDate, CreationDate and Size to reflect the file values. The EmbeddedFile must be part of an ObjectSoup or an exception will be thrown.
        /// </summary>
        [Category("Settings")]
        [Description("Update properties like the ModificationDate, CreationDate and Size to reflect the file values. The EmbeddedFile must be part of an ObjectSoup or an exception will be thrown.")]
        public void UpdateMetadata(string path) {
            // A null path clears every metadata entry rather than leaving stale values.
            if (path == null) {
                Size = null;
                CreationDate = null;
                ModificationDate = null;
                Checksum = null;
                MacType = null;
                MacCreator = null;
                MacResFork = null;
                return;
            }
            FileInfo fi = new System.IO.FileInfo(path);
            // Cast truncates files of 2 GiB or more, which overflow Int32.
            Size = (int)fi.Length;
            // Local times from the file system, not UTC.
            CreationDate = fi.CreationTime;
            ModificationDate = fi.LastWriteTime;
            // Checksum and Mac fields are cleared because they cannot be derived here and may no
            // longer match the new file.
            Checksum = null;
            MacType = null;
            MacCreator = null;
            MacResFork = null;
        }

        /// <summary>
        /// The subtype of the embedded file.
        /// </summary>
        [Category("Settings")]
        [Description("The subtype of the embedded file.")]
        public String Subtype {
            get {
                return GetNullableName(Tokens.FAVT);
            }
            set {
                SetNullableName(Tokens.FAVT, value);
            }
        }
        
        /// <summary>
        /// The size of the embedded file.
        /// </summary>
        [Category("Settings")]
        [Description("The size of the embedded file.")]
        public Int32? Size {
            get {
                // Null when the entry is absent; setting null removes it.
                return GetNullableInt(Tokens.FAVI);
            }
            set {
                SetNullableInt(Tokens.FAVI, value);
            }
        }

        /// <summary>
        /// The creation date of the embedded file.
        /// </summary>
        [Category("Settings")]
        [Description("The creation date of the embedded file.")]
        public DateTime? CreationDate {
            get {
                return GetNullableDateTime(Tokens.FAVP);
            }
            set {
                SetNullableDateTime(Tokens.FAVP, value);
            }
        }
        
        /// <summary>
        /// The modification date of the embedded file.
        /// </summary>
        [Category("Settings")]
        [Description("The modification date of the embedded file.")]
        public DateTime? ModificationDate {
            get {
                return GetNullableDateTime(Tokens.FAVY);
            }
            set {
                SetNullableDateTime(Tokens.FAVY, value);
            }
        }
        
        /// <summary>
        /// The 16 byte checksum for the embedded file.
        /// </summary>
        [Category("Settings")]
        [Description("The 16 byte checksum for the embedded file.")]
        public String Checksum {
            get {
                return GetNullableString(Tokens.FAVZ);
            }
            set {
                SetNullableString(Tokens.FAVZ, value);
            }
        }
        
        /// <summary>
        /// The Macintosh file type - a four char code represented as an integer.
        /// </summary>
        [Category("Settings")]
        [Description("The Macintosh file type - a four char code represented as an integer.")]
        public Int32? MacType {
            get {
                return GetNullableInt(Tokens.FAVW);
            }
            set {
                SetNullableInt(Tokens.FAVW, value);
            }
        }

        /// <summary>
        /// The Macintosh file creator - a four char code represented as an integer.
        /// </summary>
        [Category("Settings")]
        [Description("The Macintosh file creator - a four char code represented as an integer.")]
        public Int32? MacCreator {
            get {
                return GetNullableInt(Tokens.FAVX);
            }
            set {
                SetNullableInt(Tokens.FAVX, value);
            }
        }

        /// <summary>
        /// The Macintosh resource forks stream for this file.
        /// </summary>
        [Category("Settings")]
        [Description("The Macintosh resource forks stream for this file.")]
        public StreamObject MacResFork {
            get {
                return GetIndirectObject(Tokens.FAVX1) as StreamObject;
            }
            set {
                SetIndirectObject(Tokens.FAVX1, value);
            }
        }
    }
}
