/*
 * Reads and writes a file specification dictionary for a chosen platform key. mPlatform picks one
 * of five fixed keys, starting with the first. Uri, EmbeddedFile and EmbeddedFiles use it: when
 * the first key is current, reads fall back to the second key and writes are copied to it. Paths
 * are stored through SetInfo under a key built from the platform. Single embedded files sit in one
 * sub-dictionary keyed by platform, and name/file pair arrays sit in another. Rationalize gathers
 * the first value of each kind and keeps it under only the first two keys.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf12.Atoms;
using System.IO;
using System.Text;
using am = WebAlvetor.ABCpdf12.Atoms.AtomKeyCache;

namespace WebAlvetor.ABCpdf12.Objects
{
	/// <summary>
	/// A file specification represents the name and location of a file and optionally may also 
	/// include references to embedded data.
	/// </summary>
    [Category("Component")]
    [Description("A file specification represents the name and location of a file and optionally may also include references to embedded data.")]
	public class FileSpecification : IndirectObject, IEquatable<FileSpecification>
	{
		#region [Members]

		/// <summary>
		/// Decides which entries the accessor properties use. The Platform setter only ever assigns
		/// members of Platforms.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string mPlatform = am.bkh(-420757853);

		/// <summary>
		/// The order matters: Rationalize keeps the first non-null value found in this order.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private readonly List<string> Platforms = new List<string>(new string[] {am.bkh(-420757853), am.bkh(-420757864), am.bkh(-420757872), am.bkh(-420757874), am.bkh(-420757884)});

		#endregion

		#region [internal] Constructors

		internal FileSpecification(NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects)
		{
		}

		internal FileSpecification(int id, ObjectSoup soup) : base(soup.GetObjectPtr(id), soup)
		{
		}

		#endregion

		#region [public] Constructors

		[Category("Settings")]
		[Description("FileSpecification constructor.")]
		public FileSpecification(ObjectSoup soup) : base(am.bkh(-420757773))
		{
			if (soup != null) {
				soup.Add(this);
			}
		}

		[Category("Settings")]
		[Description("FileSpecification constructor.")]
		public FileSpecification(ObjectSoup soup, string path) : base(am.bkh(-420757773))
		{
			soup.Add(this);
			Uri = HttpUtils.UrlEncode(Path.GetFileName(path));
			EmbeddedFile = new EmbeddedFile(soup, path);
		}

		#endregion

		#region [public] Methods

        [Category("Settings")]
        [Description("Test whether the two FileSpecifications are the same.")]
		public bool Equals(FileSpecification other)
		{
			return base.Equals(other);
		}

		#endregion

		#region [public] Properties

        [Category("Settings")]
        [Description("A description of the file for use in a user interface.")]
		public string Description
		{
            get { return GetNullableString(am.bkh(-420757816)); }
            set { SetNullableString(am.bkh(-420757816), value); }
		}

        [Category("Settings")]
        [Description("The default platform being used for the file specification.")]
		public string Platform
		{
            get { return mPlatform; }
			set { 
				// Null or unknown values are ignored, so the current platform is unchanged.
				if (value == null || !Platforms.Contains(value)) { return; }
				mPlatform = value; 
			}
		}

        [Category("Settings")]
        [Description("The URL path to the file. To convert a standard Windows path to a URL use (new System.Uri(path)).AbsoluteUri. ")]
        public string Uri
		{
			get { 
				string path = GetPath(Platform);
				// For example, with the first key current and a path only under the second key,
				// the second key's path is returned.
				if (path == null && Platform == am.bkh(-420757853)) {
					path = GetPath(am.bkh(-420757864));
				}
				return path;
			}
			set { 
				if (value != null) {
					if (Platform == am.bkh(-420757853) || Platform == am.bkh(-420757864)) {
						// The Uri is built only to validate the value: a malformed value throws
						// UriFormatException before anything is written. Null clears the path.
						new System.Uri(value, UriKind.RelativeOrAbsolute);
					}
				}
				SetPath(Platform, value);
				if (Platform == am.bkh(-420757853)) {
					SetPath(am.bkh(-420757864), value);
				}
			}
		}

        [Category("Settings")]
        [Description("The embedded file if one has been embedded in the PDF.")]
		public EmbeddedFile EmbeddedFile
		{
			get { 
				EmbeddedFile embeddedFile = GetEmbeddedFile(Platform);
				if (embeddedFile == null && Platform == am.bkh(-420757853)) {
					embeddedFile = GetEmbeddedFile(am.bkh(-420757864));
				}
				return embeddedFile;
			}
			set { 
				// The arrays are cleared first because the EmbeddedFiles setter also writes the
				// single file. Clearing afterwards would wipe the new value.
				EmbeddedFiles = null;
				SetEmbeddedFile(Platform, value);
				if (Platform == am.bkh(-420757853)) {
					SetEmbeddedFile(am.bkh(-420757864), value);
				}
			}
		}

        [Category("Settings")]
        [Description("The embedded file if one has been embedded in the PDF.")]
        public Tuple<string, EmbeddedFile>[] EmbeddedFiles
        {
			get { 
				Tuple<string, EmbeddedFile>[] embeddedFiles = GetEmbeddedFiles(Platform);
				if (embeddedFiles == null && Platform == am.bkh(-420757853)) {
					embeddedFiles = GetEmbeddedFiles(am.bkh(-420757864));
				}
				return embeddedFiles;
			}
			set { 
				SetEmbeddedFiles(Platform, value);
				if (Platform == am.bkh(-420757853)) {
					SetEmbeddedFiles(am.bkh(-420757864), value);
				}
				// The single file follows the first pair: [("a",x),("b",y)] makes EmbeddedFile x,
				// and null or an empty array makes it null.
				EmbeddedFile ef = value != null && value.Length != 0 ? value[0].Item2 : null;
				SetEmbeddedFile(Platform, ef);
				if (Platform == am.bkh(-420757853)) {
					SetEmbeddedFile(am.bkh(-420757864), ef);
				}
			}
        }

        [Category("Settings")]
        [Description("Whether the file changes frequently and needs to be reloaded each time it is used, or if it is not and may be cached.")]
        public bool Volatile
		{
            // A missing entry reads as false.
            get { bool? ret = GetNullableBool(am.bkh(-420757820)); return (bool) (ret.HasValue ? ret : false); }
            set { SetNullableBool(am.bkh(-420757820), value); }
        }

        [Category("Settings")]
        [Description("Removes any obsolescent and redundant entries and converts this object to the PDF 1.7 standard.")]
        public void Rationalize()
		{
			string path = null;
			EmbeddedFile embeddedFile = null;
			Tuple<string, EmbeddedFile>[] embeddedFiles = null;
			// The first pass keeps, for each kind, the first non-null value in Platforms order.
			// The second pass removes the other three keys' entries. The last lines write the kept
			// values to the first two keys. For example, a path found only under the fourth key
			// ends up under the first two keys.
			foreach (string platform in Platforms) {
				if (path == null) { path = GetPath(platform); }
				if (embeddedFile == null) { embeddedFile = GetEmbeddedFile(platform); }
				if (embeddedFiles == null) { embeddedFiles = GetEmbeddedFiles(platform); }
			}
			foreach (string platform in Platforms) {
				if (platform == am.bkh(-420757853) || platform == am.bkh(-420757864)) {
					continue;
				}
				SetPath(platform, null);
				SetEmbeddedFile(platform, null);
				SetEmbeddedFiles(platform, null);
			}
			SetPath(am.bkh(-420757853), path);
			SetEmbeddedFile(am.bkh(-420757853), embeddedFile);
			SetEmbeddedFiles(am.bkh(-420757853), embeddedFiles);
			SetPath(am.bkh(-420757864), path);
			SetEmbeddedFile(am.bkh(-420757864), embeddedFile);
			SetEmbeddedFiles(am.bkh(-420757864), embeddedFiles);
		}

        #endregion

        #region Support

        [Category("Settings")]
        [Description("Get the path to the file for the specified platform. If there is no matching path then null will be returned.")]
        public string GetPath(string platform)
		{
			// Returns null when the entry is absent or is not a string.
			StringAtom text = Resolve(Atom.GetItem(Atom, platform)) as StringAtom;
			if (text == null) { return null; }
			return text.Text;
		}

        [Category("Settings")]
        [Description("Set the path to the file for the specified platform. Setting to null will remove the path.")]
        public string SetPath(string platform, string path)
		{
			if (path != null) {
                if (platform == am.bkh(-420757864)) {
					// An ASCII round trip replaces every non-ASCII character with '?', and the
					// converted path is what is stored and returned.
					path = Encoding.ASCII.GetString(Encoding.ASCII.GetBytes(path));
				}
				SetInfo(am.bkh(-420768582) + platform + am.bkh(-420757955), path);
			} else {
                // Null writes an empty string under a key with a different suffix.
                SetInfo(am.bkh(-420768582) + platform + am.bkh(-420773729), string.Empty);
			}
			return path;
		}

		internal EmbeddedFile GetEmbeddedFile(string platform)
		{
			DictAtom ef = Resolve(Atom.GetItem(Atom, am.bkh(-420757975))) as DictAtom;
			using (StreamObject fileObj = ResolveObj(Atom.GetItem(ef, platform)) as StreamObject) {
				// The stream wrapper is disposed, so a new EmbeddedFile is built from its ID and
				// the document's soup.
				return fileObj != null ? new EmbeddedFile(fileObj.ID, fileObj.Doc.ObjectSoup) : null;
			}
		}

		internal void SetEmbeddedFile(string platform, EmbeddedFile file)
		{
			DictAtom ef = Resolve(Atom.GetItem(Atom, am.bkh(-420757975))) as DictAtom;
			if (file != null) {
				if (ef == null) {
					// The dictionary is created only when a file is stored. Removing a file leaves
					// the dictionary even if it ends up empty.
					ef = Atom.SetItem(Atom, am.bkh(-420757975), new DictAtom()) as DictAtom;
				}
				ef[platform] = new RefAtom(AddIndirectObject(file));
			} else if (ef != null) {
				ef.Remove(platform);
			}
		}

        internal Tuple<string, EmbeddedFile>[] GetEmbeddedFiles(string platform)
        {
	        List<Tuple<string, EmbeddedFile>> ret = null;
			// The array is flat: name, file, name, file. Count/2 ignores a trailing odd element,
			// so 5 items give 2 pairs.
			DictAtom eff = Resolve(Atom.GetItem(Atom, am.bkh(-420757978))) as DictAtom;
			if (eff != null) {
				ArrayAtom array = Resolve(Atom.GetItem(eff, platform)) as ArrayAtom;
				// A dictionary without this platform gives null, not an empty array, so EmbeddedFiles
				// and Rationalize go on to the next key.
				ret = array != null ? new List<Tuple<string, EmbeddedFile>>() : null;
				int length = array != null ? array.Count / 2 : 0;
				for (int i = 0; i < length; ++i) {
					StringAtom name = Resolve(array[i*2]) as StringAtom;
					using (StreamObject fileObj = ResolveObj(array[i*2+1]) as StreamObject) {
						// A name that is not a string becomes empty, and an entry that does not
						// resolve to a stream becomes a null file in the tuple.
						string n = name != null ? name.Text : string.Empty;
						EmbeddedFile f = fileObj != null ? new EmbeddedFile(fileObj.ID, fileObj.Doc.ObjectSoup) : null;
						ret.Add(new Tuple<string, EmbeddedFile>(n, f));
					}
				}
			}
			return ret == null ? null : ret.ToArray();
        }

        internal void SetEmbeddedFiles(string platform, Tuple<string, EmbeddedFile>[] files)
        {
			DictAtom eff = Resolve(Atom.GetItem(Atom, am.bkh(-420757978))) as DictAtom;
			if (files != null) {
				if (eff == null) {
					eff = Atom.SetItem(Atom, am.bkh(-420757978), new DictAtom()) as DictAtom;
				}
				// Replaces the platform's array with a fresh one. An empty input stores an empty
				// array, while null removes the key.
				ArrayAtom array = Atom.SetItem(eff, platform, new ArrayAtom()) as ArrayAtom;
				foreach (var file in files) {
					array.Add(new StringAtom(file.Item1));
					array.Add(new RefAtom(AddIndirectObject(file.Item2)));
				}
			} else if (eff != null) {
				eff.Remove(platform);
			}
        }
		#endregion
	}
}
