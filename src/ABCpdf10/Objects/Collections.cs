using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Text;
using WebAlvetor.ABCpdf10;
using WebAlvetor.ABCpdf10.Atoms;
using WebAlvetor.ABCpdf10.Delegates;
using WebAlvetor.ABCpdf10.Hosting;
using WebAlvetor.ABCpdf10.Internal;
using WebAlvetor.ABCpdf10.Objects;
using System.Linq;
using WebAlvetor.ABCpdf10.Operations;
using WebAlvetor.ABCpdf10.Operations.Pdf;
using WebAlvetor.ABCpdf10.Operations.Pdf.Fonts;
using WebAlvetor.ABCpdf10.Queries;
using WebAlvetor.ABCpdf10.Resources;
using WebAlvetor.ABCpdf10.Serialize;

namespace WebAlvetor.ABCpdf10.Objects {
  /// <summary>
  /// A collection of Fields
  /// </summary>
	[Category("Component"), Description("A collection of Fields")]
  public class Fields: IList<Field>, IList {
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal Field[] mEntries;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal Dictionary<string, int> mNames;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal bool mReadOnly = true;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal bool mFixedSize = true;

		/// <summary>
		/// Names map to the index of the first entry that uses them. Null, empty and repeated names
		/// are skipped, so a lookup by a repeated name finds its first occurrence.
		/// </summary>
		internal Fields(Field[] fields, string[] names) {
    // Both arrays must be supplied. The names array is read by position against the fields array.
    if(fields==null || names==null) throw new NullReferenceException();
		mEntries = fields;
		mNames = new Dictionary<string, int>(fields.Length);
		for(int i=0; i<names.Length; i++) { if(!string.IsNullOrEmpty(names[i]) && !mNames.ContainsKey(names[i])) mNames.Add(names[i], i); }
		}

    /// <summary>
    /// The number of Fields in the collection.
    /// </summary>
    [Category("Settings"), Description("The number of Fields in the collection.")]
    public int Count { get { return mEntries.Length; } }

		internal ReadOnlyCollection<Field> Items { get { return new ReadOnlyCollection<Field>(this); } }

    /// <summary>
    /// Copies the Fields into an array.
    /// </summary>
    [Category("Settings"), Description("Copies the Fields into an array.")]
    public void CopyTo(Field[] array, int index) {
    // Elements are written one by one with SetValue, starting at index. The target array must have
    // room for Count items from that point.
    for(int i=Count, j=0; j<i; j++) { array.SetValue(mEntries[j], index); index++; }
    }

    /// <summary>
    /// Gets or sets the Field at the specified index.
    /// </summary>
    [Category("Settings"), Description("Gets or sets the Field at the specified index.")]
    public Field this[int index] {
      get { if(index<0 || index>=mEntries.Length) throw new ArgumentOutOfRangeException(nameof(index)); return mEntries[index]; }
			set { if(mReadOnly) throw new NotSupportedException(); if(index<0 || index>=mEntries.Length) throw new ArgumentOutOfRangeException(nameof(index)); Insert(index, value); }
    }

    /// <summary>
    /// Gets or sets the Field of the specified name.
    /// </summary>
    [Category("Settings"), Description("Gets or sets the Field of the specified name.")]
    public Field this[string name] {
      // A name that is not present gives null rather than throwing.
      get { int index; if(mNames.TryGetValue(name, out index)) return this[index]; return null; }
			set { throw new NotSupportedException(); }
    }

    /// <summary>
    /// Add a Field to the end of the list.
    /// </summary>
    [Category("Settings"), Description("Add a Field to the end of the list.")]
    public int Add(Field value) {
		// Instances built by the shown constructor are read-only and fixed-size, so Add, Clear,
		// Insert, Remove and RemoveAt all throw NotSupportedException.
		if(mReadOnly || mFixedSize) throw new NotSupportedException();
		Insert(mEntries.Length, value);
		return mEntries.Length-1;
    }

    /// <summary>
    /// Removes all Fields.
    /// </summary>
    [Category("Settings"), Description("Removes all Fields.")]
    public void Clear() {
		if(mReadOnly || mFixedSize) throw new NotSupportedException();
		// This removes from the front Count times, and each call reallocates the array.
		for(int i=mEntries.Length, j=0; j<i; j++) RemoveAt(0);
    }

    /// <summary>
		/// Determines whether the list contains a specific Field.
    /// </summary>
    [Category("Settings"), Description("Determines whether the list contains a specific Field.")]
    public bool Contains(Field value) {
		return IndexOf(value) >= 0;
    }

    /// <summary>
    /// Determines the index of a specific Field.
    /// </summary>
    [Category("Settings"), Description("Determines the index of a specific Field.")]
    public int IndexOf(Field value) {
    // A null value is never found. Equality uses Field.Equals on each entry in order, so the
    // lowest matching index is returned.
    if(value!=null) for(int i=Count, j=0; j<i; j++) if(this[j].Equals(value)) return j;
    return -1;
    }

    /// <summary>
    /// Inserts a Field into the list at the specified position.
    /// </summary>
    [Category("Settings"), Description("Inserts a Field into the list at the specified position.")]
    public void Insert(int index, Field value) {
			if(mReadOnly || mFixedSize) throw new NotSupportedException();
			// The index may equal Count, which appends at the end.
			if(index<0 || index>mEntries.Length) throw new ArgumentOutOfRangeException(nameof(index));
			// Each insert builds a new array one larger and copies the entries before and after
			// the index around the new item.
			Field[] vals = new Field[mEntries.Length+1];
			Array.Copy(mEntries, 0, vals, 0, index);
			vals[index] = value;
			Array.Copy(mEntries, index, vals, index+1, mEntries.Length-index);
			mEntries = vals;
    }

    /// <summary>
    /// Removes a Field.
    /// </summary>
    [Category("Settings"), Description("Removes a Field.")]
    public bool Remove(Field value) {
		if(mReadOnly || mFixedSize) throw new NotSupportedException();
		int index = IndexOf(value);
		if(index < 0) return false;
		RemoveAt(index);
		return true;
    }

    /// <summary>
    /// Removes a Field at a specified position.
    /// </summary>
    [Category("Settings"), Description("Removes a Field at a specified position.")]
    public void RemoveAt(int index) {
			if(mReadOnly || mFixedSize) throw new NotSupportedException();
			if(index < 0 || index >= mEntries.Length) throw new ArgumentOutOfRangeException(nameof(index));
			// This builds a new array one smaller and closes the gap left at index.
			Field[] vals = new Field[mEntries.Length-1];
			if(index > 0) Array.Copy(mEntries, 0, vals, 0, index);
			Array.Copy(mEntries, index+1, vals, index, mEntries.Length-index-1);
			mEntries = vals;
    }

    /// <summary>
    /// Gets an enumerator for the Collection.
    /// </summary>
    [Category("Settings"), Description("Gets an enumerator for the Collection.")]
    public IEnumerator<Field> GetEnumerator() {
			return new FieldEnumerator(this);
    }

		[global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		bool ICollection<Field>.IsReadOnly { get { return mReadOnly; } }
		void ICollection<Field>.Add(Field value) { Add(value); }

		[global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		bool IList.IsFixedSize { get { return mFixedSize; } }
		[global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		bool IList.IsReadOnly { get { return mReadOnly; } }
		object IList.this[int index] { get { return this[index]; } set { this[index] = (Field)value; } }
		int IList.Add(object value) { return Add((Field)value); }
		/// <summary>
		/// A value of any other type is reported as absent instead of failing the cast. A null
		/// value falls through and gives false.
		/// </summary>
		bool IList.Contains(object value) { if(value != null && !(value is Field)) return false; return Contains((Field)value); }
		int IList.IndexOf(object value) { if(value != null && !(value is Field)) return (-1); return IndexOf((Field)value); }
		void IList.Insert(int index, object value) { Insert(index, (Field)value); }
		/// <summary>
		/// Values of other types are ignored instead of throwing.
		/// </summary>
		void IList.Remove(object value) { if(value == null || value is Field) Remove((Field)value); }

		[global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		bool ICollection.IsSynchronized { get { return false; } }
		[global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		object ICollection.SyncRoot { get { return this; } }
		/// <summary>
		/// Elements are stored through Array.SetValue, so the target array's element type must
		/// accept Field.
		/// </summary>
		void ICollection.CopyTo(Array array, int index) { for(int i=Count, j=0; j<i; j++) { array.SetValue((Object)this[j], index); index++; } }
		IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
  }

  /// <summary>
  /// A file specification represents the name and location of a file and optionally may also include references to embedded data.
  /// </summary>
	[Category("Component"), Description("A file specification represents the name and location of a file and optionally may also include references to embedded data.")]
  public class FileSpecification: IndirectObject, IEquatable<FileSpecification> {

    /// <summary>
    /// This wraps an existing indirect object that is already held in the soup.
    /// </summary>
    internal FileSpecification(WebAlvetor.ABCpdf14.Internal.NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects) { }
    internal FileSpecification(int id, ObjectSoup soup): base(soup.GetObjectPtr(id), soup) { }

    /// <summary>
    /// FileSpecification constructor.
    /// </summary>
    [Category("Settings"), Description("FileSpecification constructor.")]
    public FileSpecification(ObjectSoup soup) : base("Filespec") { if(soup != null) soup.Add(this); }

    /// <summary>
    /// FileSpecification constructor.
    /// </summary>
    [Category("Settings"), Description("FileSpecification constructor.")]
    public FileSpecification(ObjectSoup soup, string path) : base("Filespec") {
    // Unlike the single-argument constructor, soup must not be null here. The object must be in
    // the soup before the embedded file reference is set.
    soup.Add(this);
    // Only the file name part of the path is kept and URL-encoded. The full path is used only to
    // read the file data.
    Uri = WebAlvetor.ABCpdf14.Internal.HttpUtils.UrlEncode(Path.GetFileName(path));
    EmbeddedFile = new EmbeddedFile(soup, path);
    }

    /// <summary>
    /// Test whether the two FileSpecifications are the same.
    /// </summary>
    [Category("Settings"), Description("Test whether the two FileSpecifications are the same.")]
    public bool Equals(FileSpecification other) { return base.Equals(other); }

    /// <summary>
    /// A description of the file for use in a user interface.
    /// </summary>
    [Category("Settings"), Description("A description of the file for use in a user interface.")]
    public string Description { get { return GetNullableString("Desc"); } set { SetNullableString("Desc", value); } }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private string mPlatform = "UF";
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly List<string> mValidPlatforms = new List<string> { "UF", "F", "DOS", "Mac", "Unix" };

    /// <summary>
    /// The default platform being used for the file specification.
    /// </summary>
    [Category("Settings"), Description("The default platform being used for the file specification.")]
    public string Platform {
      get { return mPlatform; }
      // Values outside the five known platform keys, and null, are silently ignored, so Platform
      // always holds one of them.
      set { if(value != null && mValidPlatforms.Contains(value)) mPlatform = value; }
    }

    /// <summary>
    /// The URL path to the file. To convert a standard Windows path to a URL use (new System.Uri(path)).AbsoluteUri. 
    /// </summary>
    [Category("Settings"), Description("The URL path to the file. To convert a standard Windows path to a URL use (new System.Uri(path)).AbsoluteUri. ")]
    public string Uri {
      // When the platform is UF and no UF path exists, the F entry is returned instead, so files
      // that only carry the older F key still report a path.
      get { var ret = GetPath(mPlatform); if(ret == null && mPlatform == "UF") ret = GetPath("F"); return ret; }
      // For UF and F the value is parsed as a relative or absolute System.Uri first, so an
      // unparsable string throws before anything is written. Setting UF also writes the same value
      // to F, keeping both keys in step.
      set { if(value != null) { if(mPlatform=="UF" || mPlatform=="F") new System.Uri(value, UriKind.RelativeOrAbsolute); } SetPath(mPlatform, value); if(mPlatform == "UF") SetPath("F", value); }
    }

    /// <summary>
    /// The embedded file if one has been embedded in the PDF.
    /// </summary>
    [Category("Settings"), Description("The embedded file if one has been embedded in the PDF.")]
    public EmbeddedFile EmbeddedFile {
      get { var ret = GetEmbeddedFile(mPlatform); if(ret == null && mPlatform == "UF") ret = GetEmbeddedFile("F"); return ret; }
			// EmbeddedFiles is cleared first, so a single embedded file never sits beside a stale
			// list from an earlier assignment.
			set { EmbeddedFiles = null; SetEmbeddedFile(mPlatform, value); if(mPlatform == "UF") SetEmbeddedFile("F", value); }
    }

		/// <summary>
		/// The embedded file if one has been embedded in the PDF.
		/// </summary>
		[Category("Settings"), Description("The embedded file if one has been embedded in the PDF.")]
		public Tuple<string, EmbeddedFile>[] EmbeddedFiles {
			get { var ret = GetEmbeddedFiles(mPlatform); if(ret == null && mPlatform == "UF") ret = GetEmbeddedFiles("F"); return ret; }
			set { SetEmbeddedFiles(mPlatform, value); if(mPlatform == "UF") SetEmbeddedFiles("F", value);
						// The first pair's file also becomes the single EF entry, so EmbeddedFile
						// reads the head of the list. An empty or null list clears it.
						var first = value?.Length > 0 ? value[0].Item2 : null;
						SetEmbeddedFile(mPlatform, first); if(mPlatform == "UF") SetEmbeddedFile("F", first); }
		}

		/// <summary>
		/// Whether the file changes frequently and needs to be reloaded each time it is used, or if it is not and may be cached.
		/// </summary>
		[Category("Settings"), Description("Whether the file changes frequently and needs to be reloaded each time it is used, or if it is not and may be cached.")]
		public bool Volatile { get { return (bool)(GetNullableBool("V") ?? false); } set { SetNullableBool("V", value); } }

    /// <summary>
    /// Removes any obsolescent and redundant entries and converts this object to the PDF 1.7 standard.
    /// </summary>
    [Category("Settings"), Description("Removes any obsolescent and redundant entries and converts this object to the PDF 1.7 standard.")]
	internal void Rationalize() {
		string p = null;
		EmbeddedFile ef = null;
		Tuple<string, EmbeddedFile>[] efs = null;
		// Each value takes the first non-null entry in list order UF, F, DOS, Mac, Unix. For
		// example, if only Mac holds a path, that Mac path is the one kept.
		foreach(var platform in mValidPlatforms) {
			if(p == null) p = GetPath(platform);
			if(ef == null) ef = GetEmbeddedFile(platform);
			if(efs == null) efs = GetEmbeddedFiles(platform);
		}
		// Entries for DOS, Mac and Unix are cleared before the survivors are written back, so only
		// the UF and F keys remain afterwards.
		foreach(var platform in mValidPlatforms) { if(platform != "UF" && platform != "F") { SetPath(platform, null); SetEmbeddedFile(platform, null); SetEmbeddedFiles(platform, null); } }
		// UF and F are both written with the same collected values. If nothing was found, the null
		// values remove those entries too.
		SetPath("UF", p); SetEmbeddedFile("UF", ef); SetEmbeddedFiles("UF", efs);
		SetPath("F", p); SetEmbeddedFile("F", ef); SetEmbeddedFiles("F", efs);
	}

    /// <summary>
    /// Get the path to the file for the specified platform. If there is no matching path then null will be returned.
    /// </summary>
    [Category("Settings"), Description("Get the path to the file for the specified platform. If there is no matching path then null will be returned.")]
    public string GetPath(string platform) { return Resolve(Atom.GetItem(Atom, platform)) is StringAtom atom ? atom.Text : null; }

    /// <summary>
    /// Set the path to the file for the specified platform. Setting to null will remove the path.
    /// </summary>
    [Category("Settings"), Description("Set the path to the file for the specified platform. Setting to null will remove the path.")]
    public string SetPath(string platform, string path) {
      // A path for the F key goes through an ASCII round trip, so any character outside ASCII
      // becomes '?' before it is stored.
      if(path != null) { if(platform == "F") path = Encoding.ASCII.GetString(Encoding.ASCII.GetBytes(path)); SetInfo(Globalization.Mae + platform, path); } else { (Atom as DictAtom)?.Remove(platform); }
      return path;
    }

    internal EmbeddedFile GetEmbeddedFile(string platform) {
			var dictAtom = Resolve(Atom.GetItem(Atom, "EF")) as DictAtom;
			// The stream is only used to get its ID and soup, and it is disposed here. The
			// returned EmbeddedFile is a new object built from that ID.
			using(var stream = ResolveObj(Atom.GetItem(dictAtom, platform)) as StreamObject) return stream != null ? new EmbeddedFile(stream.ID, stream.Doc.ObjectSoup) : null;
    }

    internal void SetEmbeddedFile(string platform, EmbeddedFile file) {
			var dictAtom = Resolve(Atom.GetItem(Atom, "EF")) as DictAtom;
			// The EF dictionary is created on demand, so a file without embedded data carries no
			// empty EF entry.
			if(file != null) { if(dictAtom == null) { dictAtom = Atom.SetItem(Atom, "EF", new DictAtom()) as DictAtom; } dictAtom[platform] = new RefAtom(AddIndirectObject(file)); }
			else { dictAtom?.Remove(platform); }
    }

		internal Tuple<string, EmbeddedFile>[] GetEmbeddedFiles(string platform) {
			var embeddedFiles = default(List<Tuple<string, EmbeddedFile>>);
			if(Resolve(Atom.GetItem(Atom, "EFs")) is DictAtom dictAtom) {
				embeddedFiles = new List<Tuple<string, EmbeddedFile>>();
				if(Resolve(Atom.GetItem(dictAtom, platform)) is ArrayAtom arrayAtom) {
					// The array holds pairs of a name string followed by a stream reference. An
					// odd trailing element is ignored, so 5 items give 2 pairs.
					for(var i = 0; i < ((arrayAtom?.Count ?? 0) / 2); i++) {
						var keyAtom = Resolve(arrayAtom[i * 2]) as StringAtom;
						using(var stream = ResolveObj(arrayAtom[(i * 2) + 1]) as StreamObject) {
							// A missing or non-string name becomes an empty string. A reference
							// that does not resolve to a stream gives a null file, but the pair is
							// still added, so its position is kept.
							var key = keyAtom?.Text ?? string.Empty;
							var val = stream != null ? new EmbeddedFile(stream.ID, stream.Doc.ObjectSoup) : null;
							embeddedFiles.Add(new Tuple<string, EmbeddedFile>(key, val));
						}
					}
				}
			}
			// This returns null when there is no EFs dictionary. It returns an empty array when
			// the dictionary exists but has no array for this platform.
			return embeddedFiles?.ToArray();
		}

		internal void SetEmbeddedFiles(string platform, Tuple<string, EmbeddedFile>[] files) {
			var dictAtom = Resolve(Atom.GetItem(Atom, "EFs")) as DictAtom;
			if(files != null) {
				if(dictAtom == null) dictAtom = Atom.SetItem(Atom, "EFs", new DictAtom()) as DictAtom;
				// Any existing array for the platform is replaced, not appended to, so the result
				// holds exactly the given pairs in order.
				var arrayAtom = Atom.SetItem(dictAtom, platform, new ArrayAtom()) as ArrayAtom;
				foreach(var file in files) { arrayAtom.Add(new StringAtom(file.Item1)); arrayAtom.Add(new RefAtom(AddIndirectObject(file.Item2))); }
			}
			else { dictAtom?.Remove(platform); }
		}
	}
}
