/*
 * Wraps a PDF file specification dictionary and exposes its path, its EF embedded file and its RF
 * list of related files, each stored per platform key. A platform chosen in memory, mPlatform and
 * defaulting to F, drives Uri, EmbeddedFile and EmbeddedFiles. While F is selected, reads fall
 * back to DOS and writes are mirrored to DOS. Paths are written through SetInfo runtime keys,
 * whereas EF and RF are edited directly in the dictionary atoms. Rationalize gathers the first
 * value found across all platforms and rewrites it to F and DOS only.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Text;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Operations;

namespace WebAlvetor.ABCpdf11.Objects
{
    /// <summary>
    /// A file specification represents the name and location of a file and optionally may also include references to embedded data.
    /// </summary>
    [Category("Component"), Description("A file specification represents the name and location of a file and optionally may also include references to embedded data.")]
    public class FileSpecification : IndirectObject, IEquatable<FileSpecification>
    {
        /// <summary>
        /// Kept only in this wrapper and never written to the PDF, so each new wrapper starts at F.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string mPlatform = "F";
        /// <summary>
        /// The order matters to Rationalize, where the first platform in this list that has a value
        /// supplies it.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly List<string> mPlatforms = new List<string>(new string[] { "F", "DOS", "Mac", "UF", "Unix" });

        internal FileSpecification(WebAlvetor.ABCpdf14.Internal.NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects) { }

        /// <summary>
        /// Wraps an object already in the soup, looked up by its ID.
        /// </summary>
        internal FileSpecification(int id, ObjectSoup soup) : base(soup.GetObjectPtr(id), soup) { }

        /// <summary>
        /// FileSpecification constructor.
        /// </summary>
        [Category("Settings"), Description("FileSpecification constructor.")]
        public FileSpecification(ObjectSoup soup) : base("Filespec")
        {
            // The object is added to a soup only when one is given; otherwise it stays unattached.
            if (soup != null)
            {
                soup.Add(this);
            }
        }

        /// <summary>
        /// FileSpecification constructor.
        /// </summary>
        [Category("Settings"), Description("FileSpecification constructor.")]
        public FileSpecification(ObjectSoup soup, string path) : base("Filespec")
        {
            // Adding to the soup comes first, before any entries are set. Only the file name part
            // of path is URL-encoded into Uri, and the file contents go into an EmbeddedFile in
            // the same soup. Because the platform is still F, both values land under F and DOS.
            soup.Add(this);
            this.Uri = WebAlvetor.ABCpdf14.Internal.HttpUtils.UrlEncode(System.IO.Path.GetFileName(path));
            this.EmbeddedFile = new EmbeddedFile(soup, path);
        }

        /// <summary>
        /// Test whether the two FileSpecifications are the same.
        /// </summary>
        [Category("Settings"), Description("Test whether the two FileSpecifications are the same.")]
        public bool Equals(FileSpecification other)
        {
            return base.Equals(other);
        }

        /// <summary>
        /// A description of the file for use in a user interface.
        /// </summary>
        [Category("Settings"), Description("A description of the file for use in a user interface.")]
        public string Description
        {
            get
            {
                return GetNullableString("Desc");
            }
            set
            {
                SetNullableString("Desc", value);
            }
        }

        /// <summary>
        /// The default platform being used for the file specification.
        /// </summary>
        [Category("Settings"), Description("The default platform being used for the file specification.")]
        public string Platform
        {
            get
            {
                return mPlatform;
            }
            // Null and unknown names are ignored, and the comparison is case-sensitive, so "dos"
            // leaves the platform unchanged.
            set
            {
                if (value != null && mPlatforms.Contains(value))
                {
                    mPlatform = value;
                }
            }
        }

        /// <summary>
        /// The URL path to the file. To convert a standard Windows path to a URL use (new System.Uri(path)).AbsoluteUri. 
        /// </summary>
        [Category("Settings"), Description("The URL path to the file. To convert a standard Windows path to a URL use (new System.Uri(path)).AbsoluteUri. ")]
        public string Uri
        {
            get
            {
                string uri = GetPath(mPlatform);
                if (uri == null && mPlatform == "F")
                {
                    uri = GetPath("DOS");
                }
                return uri;
            }
            set
            {
                // For F and DOS, a System.Uri is constructed only to validate the value, so a
                // malformed string throws UriFormatException before anything is written. Null
                // deletes the path.
                if (value != null)
                {
                    if (mPlatform == "F" || mPlatform == "DOS")
                    {
                        new System.Uri(value, System.UriKind.RelativeOrAbsolute);
                    }
                }
                SetPath(mPlatform, value);
                if (mPlatform == "F")
                {
                    SetPath("DOS", value);
                }
            }
        }

        /// <summary>
        /// The embedded file if one has been embedded in the PDF.
        /// </summary>
        [Category("Settings"), Description("The embedded file if one has been embedded in the PDF.")]
        public EmbeddedFile EmbeddedFile
        {
            get
            {
                EmbeddedFile file = GetEmbeddedFile(mPlatform);
                if (file == null && mPlatform == "F")
                {
                    file = GetEmbeddedFile("DOS");
                }
                return file;
            }
            set
            {
                // The EmbeddedFiles setter with null removes both the RF list and the EF entry for
                // this platform (and DOS when F). This must come before the new file is set, or it
                // would remove the file again.
                EmbeddedFiles = null;
                SetEmbeddedFile(mPlatform, value);
                if (mPlatform == "F")
                {
                    SetEmbeddedFile("DOS", value);
                }
            }
        }

        /// <summary>
        /// The embedded file if one has been embedded in the PDF.
        /// </summary>
        [Category("Settings"), Description("The embedded file if one has been embedded in the PDF.")]
        public Tuple<string, EmbeddedFile>[] EmbeddedFiles
        {
            get
            {
                Tuple<string, EmbeddedFile>[] files = GetEmbeddedFiles(mPlatform);
                if (files == null && mPlatform == "F")
                {
                    files = GetEmbeddedFiles("DOS");
                }
                return files;
            }
            set
            {
                // RF is written first, then EF is set to the first pair's file so the two stay
                // consistent. An empty array writes an empty RF list and removes EF, and null
                // removes both.
                SetEmbeddedFiles(mPlatform, value);
                if (mPlatform == "F")
                {
                    SetEmbeddedFiles("DOS", value);
                }
                EmbeddedFile file = value != null && value.Length > 0 ? value[0].Item2 : null;
                SetEmbeddedFile(mPlatform, file);
                if (mPlatform == "F")
                {
                    SetEmbeddedFile("DOS", file);
                }
            }
        }

        /// <summary>
        /// Whether the file changes frequently and needs to be reloaded each time it is used, or if it is not and may be cached.
        /// </summary>
        [Category("Settings"), Description("Whether the file changes frequently and needs to be reloaded each time it is used, or if it is not and may be cached.")]
        public bool Volatile
        {
            get
            {
                // Reads the key V. A
                // missing or non-boolean value reads as false.
                bool? volatileFlag = GetNullableBool("V");
                // The existing value is kept as a nullable bool so that only an actual true reads
                // as true.
                return volatileFlag.HasValue ? volatileFlag.Value : false;
            }
            set
            {
                // A value is always written, so setting false stores an explicit false rather than
                // removing V.
                SetNullableBool("V", value);
            }
        }

        /// <summary>
        /// Removes any obsolescent and redundant entries and converts this object to the PDF 1.7 standard.
        /// </summary>
        [Category("Settings"), Description("Removes any obsolescent and redundant entries and converts this object to the PDF 1.7 standard.")]
        public void Rationalize()
        {
            // The first pass keeps the first non-null path, file and file list in mPlatforms
            // order. The second pass deletes Mac, UF and Unix, and the results are then written to
            // F and DOS. Example: only Unix holds "/x" gives F and DOS "/x" and no Unix entry. If
            // nothing is found, F and DOS are cleared as well. mPlatform is not changed, so a
            // wrapper set to Mac reads null afterwards.
            string path = null;
            EmbeddedFile file = null;
            Tuple<string, EmbeddedFile>[] files = null;
            foreach (string platform in mPlatforms)
            {
                if (path == null)
                {
                    path = GetPath(platform);
                }
                if (file == null)
                {
                    file = GetEmbeddedFile(platform);
                }
                if (files == null)
                {
                    files = GetEmbeddedFiles(platform);
                }
            }
            foreach (string platform in mPlatforms)
            {
                if (platform != "F" && platform != "DOS")
                {
                    SetPath(platform, null);
                    SetEmbeddedFile(platform, null);
                    SetEmbeddedFiles(platform, null);
                }
            }
            SetPath("F", path);
            SetEmbeddedFile("F", file);
            SetEmbeddedFiles("F", files);
            SetPath("DOS", path);
            SetEmbeddedFile("DOS", file);
            SetEmbeddedFiles("DOS", files);
        }

        /// <summary>
        /// Get the path to the file for the specified platform. If there is no matching path then null will be returned.
        /// </summary>
        [Category("Settings"), Description("Get the path to the file for the specified platform. If there is no matching path then null will be returned.")]
        public string GetPath(string platform)
        {
            // Indirect references are resolved; a value that is not a string, such as a
            // dictionary, reads as null.
            StringAtom file = Resolve(Atom.GetItem(Atom, platform)) as StringAtom;
            if (file == null)
            {
                return null;
            }
            return file.Text;
        }

        /// <summary>
        /// Set the path to the file for the specified platform. Setting to null will remove the path.
        /// </summary>
        [Category("Settings"), Description("Set the path to the file for the specified platform. Setting to null will remove the path.")]
        public string SetPath(string platform, string path)
        {
            // For DOS, the round trip through ASCII replaces each non-ASCII character with '?', so
            // "café.pdf" is stored and returned as "caf?.pdf". A null path writes the Delete key
            // with an empty string instead of a value.
            if (path != null)
            {
                if (platform == "DOS")
                {
                    path = System.Text.Encoding.ASCII.GetString(System.Text.Encoding.ASCII.GetBytes(path));
                }
                SetInfo("Runtime." + platform + ".Value", path);
            }
            else
            {
                SetInfo("Runtime." + platform + ".Delete", String.Empty);
            }
            return path;
        }

        internal EmbeddedFile GetEmbeddedFile(string platform)
        {
            // A new EmbeddedFile wrapper is built from the stream's ID and document soup, so the
            // StreamObject resolved here can be disposed on return.
            DictAtom em = Resolve(Atom.GetItem(Atom, "EF")) as DictAtom;
            using (StreamObject sob = ResolveObj(Atom.GetItem(em, platform)) as StreamObject)
            {
                return sob != null ? new EmbeddedFile(sob.ID, sob.Doc.ObjectSoup) : null;
            }
        }

        internal void SetEmbeddedFile(string platform, EmbeddedFile file)
        {
            // The EF dictionary is created on demand. Removing the last platform entry leaves an
            // empty EF dictionary in place.
            DictAtom em = Resolve(Atom.GetItem(Atom, "EF")) as DictAtom;
            if (file != null)
            {
                if (em == null)
                {
                    em = Atom.SetItem(Atom, "EF", new DictAtom()) as DictAtom;
                }
                em[platform] = new RefAtom(AddIndirectObject(file));
            }
            else if (em != null)
            {
                em.Remove(platform);
            }
        }

        /// <summary>
        /// The RF entry is a flat array of alternating name and stream pairs, so Count / 2 pairs
        /// are read and a trailing odd item is ignored; for example, 5 items give 2 pairs. A
        /// missing name reads as an empty string and a non-stream item as a null file.
        /// </summary>
        internal Tuple<string, EmbeddedFile>[] GetEmbeddedFiles(string platform)
        {
            List<Tuple<string, EmbeddedFile>> fileList = null;
            DictAtom rf = Resolve(Atom.GetItem(Atom, "RF")) as DictAtom;
            if (rf != null)
            {
                ArrayAtom array = Resolve(Atom.GetItem(rf, platform)) as ArrayAtom;
                fileList = array != null ? new List<Tuple<string, EmbeddedFile>>() : null;
                int count = array != null ? array.Count / 2 : 0;
                for (int i = 0; i < count; ++i)
                {
                    StringAtom sa = Resolve(array[i * 2]) as StringAtom;
                    using (StreamObject sob = ResolveObj(array[i * 2 + 1]) as StreamObject)
                    {
                        string name = sa != null ? sa.Text : String.Empty;
                        EmbeddedFile file = sob != null ? new EmbeddedFile(sob.ID, sob.Doc.ObjectSoup) : null;
                        fileList.Add(new Tuple<string, EmbeddedFile>(name, file));
                    }
                }
            }
            // An RF dictionary without this platform returns null, so the DOS
            // fallback in EmbeddedFiles applies.
            return fileList == null ? null : fileList.ToArray();
        }

        /// <summary>
        /// The platform's RF array is replaced with a new one rather than edited. Each tuple adds a
        /// name followed by a reference. An empty input leaves an empty array, while null removes
        /// only this platform's key and keeps the RF dictionary.
        /// </summary>
        internal void SetEmbeddedFiles(string platform, Tuple<string, EmbeddedFile>[] files)
        {
            DictAtom rf = Resolve(Atom.GetItem(Atom, "RF")) as DictAtom;
            if (files != null)
            {
                if (rf == null)
                {
                    rf = Atom.SetItem(Atom, "RF", new DictAtom()) as DictAtom;
                }
                ArrayAtom array = Atom.SetItem(rf, platform, new ArrayAtom()) as ArrayAtom;
                foreach (Tuple<string, EmbeddedFile> tuple in files)
                {
                    array.Add(new StringAtom(tuple.Item1));
                    array.Add(new RefAtom(AddIndirectObject(tuple.Item2)));
                }
            }
            else if (rf != null)
            {
                rf.Remove(platform);
            }
        }
    }
}
