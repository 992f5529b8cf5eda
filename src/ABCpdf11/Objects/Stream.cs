using System;
using System.IO;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf11.Atoms;
namespace WebAlvetor.ABCpdf11.Objects {
	#region D3DStream
	/// <summary>A 3D stream.</summary>
	[System.ComponentModel.Category("Component")]
	[System.ComponentModel.Description("A 3D stream.")]
	public class D3DStream : StreamObject, IEquatable<D3DStream> {
		internal D3DStream(NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject,objects) {}
		/// <summary>D3DStream constructor.</summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("D3DStream constructor.")]
		public D3DStream(ObjectSoup soup) : base(NObject.QualifiedName(ObjectType.Stream,Const.Type3D)) {
			if (soup!=null) soup.Add(this); // add to soup if specified
		}
		/// <summary>D3DStream constructor.</summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("D3DStream constructor.")]
		public D3DStream(ObjectSoup soup,string path) : base(NObject.QualifiedName(ObjectType.Stream,Const.Type3D)) {
			// Unlike SetFile3D, this loads the file without checking for a U3D or PRC header, and
			// Subtype is not set.
			SetFile(path);
			if (soup!=null) soup.Add(this); // add to soup if specified
		}
		/// <summary>D3DStream constructor.</summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("D3DStream constructor.")]
		public D3DStream(ObjectSoup soup,byte[] data) : base(NObject.QualifiedName(ObjectType.Stream,Const.Type3D)) {
			// The data goes in as given, with no 3D type check; SetData3D is the checked route.
			SetData(data);
			if (soup!=null) soup.Add(this); // add to soup if specified
		}
		/// <summary>Test whether the two D3DStream objects are the same.</summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Test whether the two D3DStream objects are the same.")]
		public bool Equals(D3DStream other) {return base.Equals(other);}
		/// <summary>The 3D data in U3D or PRC format.</summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("The 3D data in U3D or PRC format.")]
		internal virtual void SetData3D(byte[] value) {
			// The type is checked before the old data is cleared, so on unrecognised input the
			// exception leaves the existing content and Subtype intact.
			if (!TryInferDataType(value)) throw PDFException.Create(Const.ErrorTypeNotRecognized);
			ClearData();
			SetData(value);
		}
		/// <summary>Set the 3D content of the stream from data embedded in a file.</summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Set the 3D content of the stream from data embedded in a file.")]
		public void SetFile3D(string path) {
			// The file is opened only for the duration of the native call, so a missing or
			// unreadable file throws here before the path is passed on.
			using (FileStream fs=File.OpenRead(path)) {
				mIndirectObject.set_PropString(ObjectMethod.D3DPath,0,path);	
			}
			// check the error
			string errmsg=mIndirectObject.get_PropString(ObjectMethod.LastError,0);
			// Failures from the native path setter are reported through LastError rather than
			// thrown, so the message has to be read back and raised here. A null or empty message
			// means success.
			if (errmsg!=null && errmsg.Length>0) throw PDFException.Create(errmsg);
			// This keeps the managed wrapper alive until the native calls on mIndirectObject have
			// finished.
			GC.KeepAlive(this);
		}
		// check that the stream data is of a recognized 3D type
		internal void InferDataType() {
			byte[] head=new byte[16];
			// Only the first 16 bytes of decompressed data are copied. Fewer than 5 bytes is
			// reported as insufficient data rather than as an unrecognised type, so the two
			// failures stay distinct for callers.
			if (CopyDecompressedData(head,0,head.Length)<5) throw PDFException.Create(Const.ErrorInsufficientData);
			if (!TryInferDataType(head)) throw PDFException.Create(Const.ErrorTypeNotRecognized);
		}
		internal bool TryInferDataType(byte[] head) {
			// Only the first three bytes are compared, but five are required, so a 4-byte buffer
			// starting "U3D" is still rejected. The same minimum applies to the full data passed
			// to SetData3D.
			if (head.Length<5) return false;
			// Recognising the header also writes the Subtype entry as a side effect, so a
			// successful check changes the stream dictionary even when called only to test.
			if (head[0]=='U' && head[1]=='3' && head[2]=='D') {
				// set the content type
				Atom.SetItem(Atom,Const.Subtype,new NameAtom(Const.U3D));
				return true;
			}
			if (head[0]=='P' && head[1]=='R' && head[2]=='C') {
				// set the content type
				Atom.SetItem(Atom,Const.Subtype,new NameAtom(Const.PRC));
				return true;
			}
			// Unrecognised data leaves any existing Subtype untouched.
			return false;
		}
	}
	#endregion
	#region EmbeddedFile
	/// <summary>An EmbeddedFile represents a file stream embedded inside a PDF document. However it is primarily related to file data.</summary>
	[System.ComponentModel.Category("Component")]
	[System.ComponentModel.Description("An EmbeddedFile represents a file stream embedded inside a PDF document. However it is primarily related to file data.")]
	public class EmbeddedFile : StreamObject, IEquatable<EmbeddedFile> {
		// constructor from an unmanaged pointer to an object and its container
		internal EmbeddedFile(NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject,objects) {
		}
		// constructor from an unmanaged pointer and container ObjectSoup
		internal EmbeddedFile(int id, ObjectSoup soup) : base(soup.GetObjectPtr(id),soup) {
		}
		/// <summary>StreamObject constructor.</summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("StreamObject constructor.")]
		public EmbeddedFile(ObjectSoup soup) : base(NObject.QualifiedName(ObjectType.Stream,Const.File)) {
			if (soup!=null) soup.Add(this); // add to soup if specified
		}
		/// <summary>EmbeddedFile constructor.</summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("EmbeddedFile constructor.")]
		public EmbeddedFile(ObjectSoup soup,string path) : base(path,NObject.QualifiedName(ObjectType.Stream,Const.File)) {
			// The object is added to the soup before the metadata is written. The UpdateMetadata
			// contract says it throws when the object is not in a soup, so passing a null soup
			// here can fail.
			if (soup!=null) soup.Add(this); // add to soup if specified
			// The metadata comes from the file on disk at this moment, not from the bytes already
			// loaded, so it can differ if the file changes in between.
			UpdateMetadata(path);
			// Compression runs after the metadata is set, so Size records the original file
			// length, not the compressed stream length.
			CompressFlate();
		}
		/// <summary>EmbeddedFile constructor.</summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("EmbeddedFile constructor.")]
		public EmbeddedFile(ObjectSoup soup,byte[] data) : base(data,NObject.QualifiedName(ObjectType.Stream,Const.File)) {
			if (soup!=null) soup.Add(this); // add to soup if specified
			// The byte-array form sets no Size or dates; call UpdateMetadata afterwards if they
			// are needed.
			CompressFlate();
		}
		/// <summary>Test whether the two EmbeddedFiles are the same.</summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Test whether the two EmbeddedFiles are the same.")]
		public bool Equals(EmbeddedFile other) {return base.Equals(other);}
		/// <summary>Update properties like the ModificationDate, CreationDate and Size to reflect the file values. The EmbeddedFile must be part of an ObjectSoup or an exception will be thrown.</summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Update properties like the ModificationDate, CreationDate and Size to reflect the file values. The EmbeddedFile must be part of an ObjectSoup or an exception will be thrown.")]
		public void UpdateMetadata(string path) {
			// A null path clears every metadata entry instead of throwing, which gives a way to
			// strip them.
			if (path==null) {
				// zero things
				Size=null;
				CreationDate=null;
				ModificationDate=null;
				Checksum=null;
				MacType=null;
				MacCreator=null;	
				MacResFork=null;
			} else {
				FileInfo fi=new FileInfo(path);
				// set the size
				Size=(int)fi.Length;
				// These are local times as reported by FileInfo. For a missing file they are the
				// fixed placeholder times FileInfo returns, while reading Length above would
				// already have thrown.
				CreationDate=fi.CreationTime;
				ModificationDate=fi.LastWriteTime;
				// don't have access to the checksum
				Checksum=null;
				// don't have the mac info
				MacType=null;
				MacCreator=null;
				MacResFork=null;
			}
		}
		/// <summary>The subtype of the embedded file.</summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("The subtype of the embedded file.")]
		public string Subtype {
			get {return GetNullableName(Const.Subtype);}
			set {SetNullableName(Const.Subtype,value);}
		}
		/// <summary>The size of the embedded file.</summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("The size of the embedded file.")]
		public int? Size {
			get {return GetNullableInt(Const.Size);}
			set {SetNullableInt(Const.Size,value);}
		}
		/// <summary>The creation date of the embedded file.</summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("The creation date of the embedded file.")]
		public DateTime? CreationDate {
			get {return GetNullableDateTime(Const.CreationDate);}
			set {SetNullableDateTime(Const.CreationDate,value);}
		}
		/// <summary>The modification date of the embedded file.</summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("The modification date of the embedded file.")]
		public DateTime? ModificationDate {
			get {return GetNullableDateTime(Const.ModificationDate);}
			set {SetNullableDateTime(Const.ModificationDate,value);}
		}
		/// <summary>The 16 byte checksum for the embedded file.</summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("The 16 byte checksum for the embedded file.")]
		public string Checksum {
			get {return GetNullableString(Const.CheckSum);}
			set {SetNullableString(Const.CheckSum,value);}
		}
		/// <summary>The Macintosh file type - a four char code represented as an integer.</summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("The Macintosh file type - a four char code represented as an integer.")]
		public int? MacType {
			get {return GetNullableInt(Const.MacType);}
			set {SetNullableInt(Const.MacType,value);}
		}
		/// <summary>The Macintosh file creator - a four char code represented as an integer.</summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("The Macintosh file creator - a four char code represented as an integer.")]
		public int? MacCreator {
			get {return GetNullableInt(Const.MacCreator);}
			set {SetNullableInt(Const.MacCreator,value);}
		}
		/// <summary>The Macintosh resource forks stream for this file.</summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("The Macintosh resource forks stream for this file.")]
		public StreamObject MacResFork {
			get {return GetIndirectObject(Const.ResourceFork) as StreamObject;}
			set {SetIndirectObject(Const.ResourceFork,value);}
		}
	}
	#endregion
}
