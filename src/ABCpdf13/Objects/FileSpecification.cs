/*
 * Wraps a file specification dictionary whose path and embedded-file entries are kept per platform
 * key. The key in use is held in mPlatform and limited to the five keys in mPlatforms. The Uri,
 * EmbeddedFile and EmbeddedFiles properties read the current key; when it is the default first
 * key, they fall back to the second key on read and write both keys on set. GetPath and SetPath
 * handle paths, GetEmbeddedFile and SetEmbeddedFile a single stream reference under one container
 * dictionary, and GetEmbeddedFiles and SetEmbeddedFiles a list of name and stream pairs under
 * another. Rationalize folds all keys down onto the first two.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Text;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf13.Objects;

namespace WebAlvetor.ABCpdf13.Objects
{
    /// <summary>
    /// A file specification represents the name and location of a file and optionally may also include references to embedded data.
    /// </summary>
    [Category("Component"), Description("A file specification represents the name and location of a file and optionally may also include references to embedded data.")]
    public class FileSpecification : IndirectObject, IEquatable<FileSpecification>
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        string mPlatform = am.bkh(-420757853);

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        readonly List<string> mPlatforms = new List<string>(new string[] { am.bkh(-420757853), am.bkh(-420757864), am.bkh(-420757872), am.bkh(-420757874), am.bkh(-420757884) });

        internal FileSpecification(NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects) { }
        internal FileSpecification(int id, ObjectSoup soup) : base(soup.GetObjectPtr(id), soup) { }

        /// <summary>
        /// FileSpecification constructor.
        /// </summary>
        [Category("Settings"), Description("FileSpecification constructor.")]
        public FileSpecification(ObjectSoup soup) : base(am.bkh(-420757773))
        {
            // A null soup leaves the object unregistered instead of throwing.
            if (soup != null)
            {
                soup.Add(this);
            }
        }

        /// <summary>
        /// FileSpecification constructor.
        /// </summary>
        [Category("Settings"), Description("FileSpecification constructor.")]
        public FileSpecification(ObjectSoup soup, string path) : base(am.bkh(-420757773))
        {
            // The soup is used without a null check, so it is required here; the object joins it
            // before Uri and EmbeddedFile write their entries.
            soup.Add(this);
            // Uri receives only the file name part of path, passed through HttpUtils.UrlEncode,
            // not the full path.
            Uri = HttpUtils.UrlEncode(System.IO.Path.GetFileName(path));
            // The EmbeddedFile setter clears EmbeddedFiles first, then stores the new stream under
            // the current key, and under the second key too when the current key is the default.
            EmbeddedFile = new EmbeddedFile(soup, path);
        }

        /// <summary>
        /// Test whether the two FileSpecifications are the same.
        /// </summary>
        [Category("Settings"), Description("Test whether the two FileSpecifications are the same.")]
        public bool Equals(FileSpecification other)
        {
            // Equality is whatever IndirectObject.Equals decides; nothing file-specific is
            // compared.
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
                return GetNullableString(am.bkh(-420757816));
            }
            set
            {
                SetNullableString(am.bkh(-420757816), value);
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
            set
            {
                // Null or unlisted keys are ignored without error, so mPlatform always stays one
                // of the five listed keys.
                if ((value != null) && mPlatforms.Contains(value))
                {
                    mPlatform = value;
                }
            }
        }

        /// <summary>
        /// The URL path to the file.  To convert a standard Windows path to a URL use (new System.Uri(path)).AbsoluteUri.
        /// </summary>
        [Category("Settings"), Description("The URL path to the file. To convert a standard Windows path to a URL use (new System.Uri(path)).AbsoluteUri. ")]
        public string Uri
        {
            get
            {
                string uri = GetPath(mPlatform);
                // Example: with mPlatform at the default key and only the second key holding a
                // path, the second key's path is returned.
                if ((uri == null) && (mPlatform == am.bkh(-420757853)))
                {
                    uri = GetPath(am.bkh(-420757864));
                }
                return uri;
            }
            set
            {
                if ((value != null) && ((mPlatform == am.bkh(-420757853)) || (mPlatform == am.bkh(-420757864))))
                {
                    // The Uri is built and discarded, so a string that fails to parse throws
                    // UriFormatException before anything is stored; only the first two keys are
                    // checked this way.
                    new System.Uri(value, System.UriKind.RelativeOrAbsolute);
                }
                SetPath(mPlatform, value);
                // Writing the default key mirrors the value to the second key so both read back
                // the same.
                if (mPlatform == am.bkh(-420757853))
                {
                    SetPath(am.bkh(-420757864), value);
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
                if ((file == null) && (mPlatform == am.bkh(-420757853)))
                {
                    file = GetEmbeddedFile(am.bkh(-420757864));
                }
                return file;
            }
            set
            {
                // Order matters: setting EmbeddedFiles to null also removes the single-file entry
                // for the current key, so it must run before the new file is stored or it would
                // erase it.
                EmbeddedFiles = null;
                SetEmbeddedFile(mPlatform, value);
                if (mPlatform == am.bkh(-420757853))
                {
                    SetEmbeddedFile(am.bkh(-420757864), value);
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
                if ((files == null) && (mPlatform == am.bkh(-420757853)))
                {
                    files = GetEmbeddedFiles(am.bkh(-420757864));
                }
                return files;
            }
            set
            {
                SetEmbeddedFiles(mPlatform, value);
                if (mPlatform == am.bkh(-420757853))
                {
                    SetEmbeddedFiles(am.bkh(-420757864), value);
                }
                // The single-file entry follows the first pair: for [(a, f1), (b, f2)] it becomes
                // f1, and a null or empty list removes it.
                EmbeddedFile file = ((value != null) && (value.Length > 0)) ? value[0].Item2 : null;
                SetEmbeddedFile(mPlatform, file);
                if (mPlatform == am.bkh(-420757853))
                {
                    SetEmbeddedFile(am.bkh(-420757864), file);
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
                bool? volatileFile = GetNullableBool(am.bkh(-420757820));
                // An absent entry reads as false.
                return (volatileFile != null) ? volatileFile.Value : false;
            }
            set
            {
                SetNullableBool(am.bkh(-420757820), value);
            }
        }

        /// <summary>
        /// Removes any obsolescent and redundant entries and converts this object to the PDF 1.7 standard.
        /// </summary>
        [Category("Settings"), Description("Removes any obsolescent and redundant entries and converts this object to the PDF 1.7 standard.")]
        public void Rationalize()
        {
            string path = null;
            EmbeddedFile file = null;
            Tuple<string, EmbeddedFile>[] files = null;

            // First pass: for the path, the single file and the file list, keep the first non-null
            // value in mPlatforms order, so a path under the first key beats one under the third.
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
                // Second pass clears every key except the first two.
                if ((platform != am.bkh(-420757853)) && (platform != am.bkh(-420757864)))
                {
                    SetPath(platform, null);
                    SetEmbeddedFile(platform, null);
                    SetEmbeddedFiles(platform, null);
                }
            }

            // The collected values are written to both remaining keys, so afterwards they hold the
            // same data; a value found under no key removes that entry from both.
            SetPath(am.bkh(-420757853), path);
            SetEmbeddedFile(am.bkh(-420757853), file);
            SetEmbeddedFiles(am.bkh(-420757853), files);

            SetPath(am.bkh(-420757864), path);
            SetEmbeddedFile(am.bkh(-420757864), file);
            SetEmbeddedFiles(am.bkh(-420757864), files);
        }

        /// <summary>
        /// Get the path to the file for the specified platform. If there is no matching path then null will be returned.
        /// </summary>
        [Category("Settings"), Description("Get the path to the file for the specified platform. If there is no matching path then null will be returned.")]
        public string GetPath(string platform)
        {
            // Returns null when the platform entry is absent or is not a string.
            StringAtom stringAtom = Resolve(Atom.GetItem(Atom, platform)) as StringAtom;
            if (stringAtom == null)
            {
                return null;
            }
            return stringAtom.Text;
        }

        /// <summary>
        /// Set the path to the file for the specified platform. Setting to null will remove the path.
        /// </summary>
        [Category("Settings"), Description("Set the path to the file for the specified platform. Setting to null will remove the path.")]
        public string SetPath(string platform, string path)
        {
            if (path != null)
            {
                if (platform == am.bkh(-420757864))
                {
                    // For the second key the text is round-tripped through ASCII, so any non-ASCII
                    // character becomes '?'; for example, café.pdf becomes caf?.pdf.
                    path = Encoding.ASCII.GetString(Encoding.ASCII.GetBytes(path));
                }
                // The path is written through SetInfo under a key built from the platform name;
                // null instead sends an empty string under a differently built key.
                SetInfo(am.bkh(-420768582) + platform + am.bkh(-420757955), path);
            }
            else
            {
                SetInfo(am.bkh(-420768582) + platform + am.bkh(-420773729), string.Empty);
            }
            // Returns the text as stored, which differs from the argument after ASCII conversion.
            return path;
        }

        internal EmbeddedFile GetEmbeddedFile(string platform)
        {
            DictAtom dictAtom = Resolve(Atom.GetItem(Atom, am.bkh(-420757975))) as DictAtom;
            // The stream is looked up by platform in the container dictionary and wrapped as a new
            // EmbeddedFile by its ID in the stream's document soup; a missing or non-stream entry
            // gives null.
            using (StreamObject streamObject = ResolveObj(Atom.GetItem(dictAtom, platform)) as StreamObject)
            {
                return (streamObject != null) ? new EmbeddedFile(streamObject.ID, streamObject.Doc.ObjectSoup) : null;
            }
        }

        internal void SetEmbeddedFile(string platform, EmbeddedFile file)
        {
            DictAtom dictAtom = Resolve(Atom.GetItem(Atom, am.bkh(-420757975))) as DictAtom;
            if (file != null)
            {
                if (dictAtom == null)
                {
                    // The container dictionary is created on first use, and removing a file leaves
                    // it in place even if it becomes empty.
                    dictAtom = Atom.SetItem(Atom, am.bkh(-420757975), new DictAtom()) as DictAtom;
                }
                // The file is registered through AddIndirectObject, and the dictionary holds a
                // reference to it rather than the stream itself.
                dictAtom[platform] = new RefAtom(AddIndirectObject(file));
            }
            else if (dictAtom != null)
            {
                dictAtom.Remove(platform);
            }
        }

        internal Tuple<string, EmbeddedFile>[] GetEmbeddedFiles(string platform)
        {
            List<Tuple<string, EmbeddedFile>> files = null;
            DictAtom dictAtom = Resolve(Atom.GetItem(Atom, am.bkh(-420757978))) as DictAtom;
            if (dictAtom != null)
            {
                ArrayAtom arrayAtoms = Resolve(Atom.GetItem(dictAtom, platform)) as ArrayAtom;
                files = (arrayAtoms != null) ? new List<Tuple<string, EmbeddedFile>>() : null;
                // The array is read as name and stream pairs: five items give two pairs and the
                // fifth is skipped. A name that is not a string becomes empty, and a stream that
                // does not resolve becomes a null file.
                int length = (arrayAtoms != null) ? (arrayAtoms.Count / 2) : 0;
                for (int i = 0; i < length; i++)
                {
                    StringAtom strAtom = Resolve(arrayAtoms[i * 2]) as StringAtom;
                    using (StreamObject streamObject = ResolveObj(arrayAtoms[(i * 2) + 1]) as StreamObject)
                    {
                        string name = (strAtom != null) ? strAtom.Text : string.Empty;
                        EmbeddedFile file = (streamObject != null) ? new EmbeddedFile(streamObject.ID, streamObject.Doc.ObjectSoup) : null;
                        files.Add(new Tuple<string, EmbeddedFile>(name, file));
                    }
                }
            }
            // Returns null when the container dictionary is absent or has no array for this
            // platform, so EmbeddedFiles and Rationalize go on to the next key.
            return (files != null) ? files.ToArray() : null;
        }

        internal void SetEmbeddedFiles(string platform, Tuple<string, EmbeddedFile>[] files)
        {
            DictAtom dictAtom = Resolve(Atom.GetItem(Atom, am.bkh(-420757978))) as DictAtom;
            if (files != null)
            {
                if (dictAtom == null)
                {
                    dictAtom = Atom.SetItem(Atom, am.bkh(-420757978), new DictAtom()) as DictAtom;
                }
                // Each call replaces the platform's array with a fresh one, so earlier pairs are
                // discarded, not merged.
                ArrayAtom arrayAtom = Atom.SetItem(dictAtom, platform, new ArrayAtom()) as ArrayAtom;
                foreach (Tuple<string, EmbeddedFile> file in files)
                {
                    arrayAtom.Add(new StringAtom(file.Item1));
                    // Each pair adds a name string and then a reference to the file registered
                    // with AddIndirectObject, the layout GetEmbeddedFiles reads back.
                    arrayAtom.Add(new RefAtom(AddIndirectObject(file.Item2)));
                }
            }
            else if (dictAtom != null)
            {
                // A null list removes the platform's array, while the container dictionary
                // remains.
                dictAtom.Remove(platform);
            }
        }
    }
}
