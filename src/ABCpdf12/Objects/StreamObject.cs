/*
 * Wraps a PDF stream object held by native code and exposes its raw and decompressed data, its
 * compression state and its encoders. Each member builds a fresh NStreamObject over
 * mIndirectObject and keeps this object alive until the native call returns, through GC.KeepAlive
 * or XUtils.KeepAlive. The internal constructors create a dictionary with a /Type entry. The
 * public ones create an empty dictionary and add the object to a soup if one is given.
 * Decompressed reads use a two-pass measure-then-copy through CopyDecompressedData.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf12.Objects
{
	/// <summary>
	/// A PDF data stream.
	/// </summary>
	[Category("Component")]
	[Description("A PDF data stream.")]
	public class StreamObject : IndirectObject, IEquatable<StreamObject>
	{
		[SuppressMessage("Microsoft.Design", "CA1061:DoNotHideBaseClassMethods")]
		internal StreamObject(NIndirectObject inIndirectObject, ObjectSoup objects)
			: base(inIndirectObject, objects)
		{

		}

		/// <summary>
		/// The type is spliced into the dictionary text; for example, "XObject" gives
		/// "&lt;&lt;/Type/XObject&gt;&gt;".
		/// </summary>
		internal StreamObject(string type)
			: base("<</Type/" + type + ">>")
		{
		}

		internal StreamObject(string path, string type)
			: base("<</Type/" + type + ">>")
		{
			SetFile(path);
		}

		internal StreamObject(byte[] data, string type)
			: base("<</Type/" + type + ">>")
		{
			SetData(data);
		}

		[Category("Settings")]
		[Description("StreamObject constructor.")]
		public StreamObject(ObjectSoup soup)
			: base("<<>>")
		{
			// With a null soup the object is created but not registered anywhere.
			if (soup != null) soup.Add(this);
		}

		[Category("Settings")]
		[Description("StreamObject constructor.")]
		public StreamObject(ObjectSoup soup, string path)
			: base("<<>>")
		{
			// The file is loaded before the object joins the soup, so if the read fails nothing is
			// added.
			SetFile(path);
			if (soup != null) soup.Add(this);
		}

		[Category("Settings")]
		[Description("StreamObject constructor.")]
		public StreamObject(ObjectSoup soup, byte[] data)
			: base("<<>>")
		{
			SetData(data);
			if (soup != null) soup.Add(this);
		}
		/// <summary>
		/// Test whether the two StreamObjects are the same.
		/// </summary>
		/// <param name="other">The StreamObject for comparison.</param>
		/// <returns>True if the StreamObjects are the same.</returns>
		[Category("Settings")]
		[Description("Test whether the two StreamObjects are the same.")]
		public bool Equals(StreamObject other)
		{
			return base.Equals(other);
		}

		#region public methods
		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
		internal NStreamObject mStreamObj
		{
			// A new wrapper is made on every access, so it carries no state between calls.
			get { return new NStreamObject(mIndirectObject); }
		}

		[Category("Settings")]
        [Description("The number of bytes of encoded stream data.")]
		public int Length
		{
			// The native value is computed as an argument before KeepAlive runs, so this object
			// stays reachable for the whole read.
			get { return XUtils.KeepAlive<int>(this, mStreamObj.Length); }
		}

		[Category("Settings")]
        [Description("Whether the stream data is compressed or otherwise encoded.")]
		public bool Compressed
		{
			get { return XUtils.KeepAlive<bool>(this, mStreamObj.Compressed); }
		}

		[Category("Settings")]
        [Description("The primary compression type.")]
		public CompressionType Compression
		{
			get
			{
				int value = mStreamObj.Compression;
				GC.KeepAlive(this);
				// Numbers outside the enum map to CompressionType.Unknown instead of an undefined
				// enum value.
				return Enum.IsDefined(typeof(CompressionType), value) ? (CompressionType)value : CompressionType.Unknown;
			}
		}

		[Category("Settings")]
        [Description("All compression types, ordered in terms of the complete decompression sequence required for the stream.")]
		public CompressionType[] Compressions
		{
			get
			{
				byte[] values = mStreamObj.Compressions;
				GC.KeepAlive(this);
				// The order of the native array is kept, which is the decompression sequence; an
				// empty array gives an empty result.
				var compressions = new CompressionType[values.Length];
				for (int i = 0; i < values.Length; i++)
					compressions[i] = (CompressionType)values[i];
				return compressions;
			}
		}

		[Category("Settings")]
		[Description("Get the raw binary content of the stream.")]
		public byte[] GetData()
		{
			return XUtils.KeepAlive<byte[]>(this, mStreamObj.GetData());
		}

		internal byte[] GetData(bool decompressed)
		{
			if (!decompressed)
				return GetData();

			// The first pass has no destination and only measures the length. The second pass
			// copies into a buffer of that size. The cache is then cleared so the decompressed
			// copy is not kept.
			int length = CopyDecompressedData(null, 0, Int32.MaxValue);
			byte[] data = new byte[length];
			CopyDecompressedData(data, 0, length);
			ClearCachedDecompressed();

			return data;
		}

		[Category("Settings")]
		[Description("Copy the decompressed binary content of the stream into a byte array.")]
		public int CopyDecompressedData(byte[] destination = null, int startIndex = 0, int maxLength = Int32.MaxValue)
        {
			// The raw-data handle is disposed when the copy ends; a null handle means the object
			// is not a stream or could not be decompressed.
			using (var stream = GetStreamRawData(false))
			{
				if (stream == null)
                    throw new ArgumentException("The object ID=" + ID + " is not a stream or could not be decompressed.");

				// A null data pointer counts as an empty stream.
				var decompressedSize = (stream.Data == IntPtr.Zero) ? 0 : stream.Size;
				// The size is cast to int below, so anything larger is rejected first.
				if (decompressedSize > Int32.MaxValue)
                    throw new ArgumentException("The decompressed stream for object ID=" + ID + " is unexpectedly large.");

				// For example, with 1000 decompressed bytes and maxLength 256, 256 bytes are
				// copied starting at destination[startIndex], and 256 is returned.
				var length = Math.Min((int)decompressedSize, maxLength);
				if (decompressedSize > 0 && destination != null)
					SafeUtils.Marshal_Copy(stream.Data, destination, startIndex, length);

				// The length is returned even without a destination, which is what lets callers
				// measure first.
				return length;
			}
		}

		[Category("Settings")]
		[Description("Set the raw binary content of the stream from data held in another StreamObject.")]
		public virtual void SetData(StreamObject value)
		{
			mStreamObj.CopyData(value.mStreamObj);
			GC.KeepAlive(this);
		}

		[Category("Settings")]
		[Description("Set the raw binary content of the stream.")]
		public virtual void SetData(byte[] value)
		{
			mStreamObj.SetData(value);
			GC.KeepAlive(this);
		}

		[Category("Settings")]
		[Description("Set the raw binary content of the stream.")]
		public virtual void SetData(byte[] buffer, int index, int count)
		{
			mStreamObj.SetData(buffer, index, count);
			GC.KeepAlive(this);
		}

		internal virtual void SetData(byte[] buffer, bool clearFirst)
		{
			// Clearing first drops the old data and compression settings before the new bytes are
			// written.
			if (clearFirst)
				ClearData();
			SetData(buffer);
		}

		internal virtual void SetData(byte[] buffer, int index, int count, bool clearFirst)
		{
			if (clearFirst)
				ClearData();
			SetData(buffer, index, count);
		}

		internal virtual void CopyDataTo(int dataIndex, byte[] value, int index, int count)
		{
			mStreamObj.CopyDataTo(dataIndex, value, index, count);
			GC.KeepAlive(this);
		}

		[Category("Settings")]
		[Description("Set the raw binary content of the stream from data embedded in a file.")]
		public void SetFile(string path)
		{
			byte[] data;
			try
			{
				// A PDFException is rethrown unchanged and any other failure goes through
				// PDFException.Transcode. The stream data is set only after a successful read.
				data = FileUtils.ReadDataFromFile(path);
			}
			catch (PDFException)
			{
				throw;
			}
			catch (Exception ex)
			{
				throw PDFException.Transcode(ex, false);
			}
			SetData(data);
		}

		[Category("Settings")]
		[Description("Get the raw content of the stream as a string.")]
		public string GetText()
		{
			return XUtils.KeepAlive<string>(this, mStreamObj.GetText());
		}

		[Category("Settings")]
		[Description("Set the raw content of the stream as a string.")]
		public void SetText(string value)
		{
			mStreamObj.SetText(value);
			GC.KeepAlive(this);
		}

		[Category("Settings")]
		[Description("Compress the data in the stream.")]
		public void Compress()
		{
			mStreamObj.Compress();
			GC.KeepAlive(this);
		}

		[Category("Settings")]
		[Description("Compress the data in the stream using Flate compression.")]
		public bool CompressFlate()
		{
			// The overloads without arguments pass force as false.
			return CompressFlate(false);
		}

		[Category("Settings")]
		[Description("Compress the data in the stream using Flate compression.")]
		public bool CompressFlate(bool force)
		{
			return XUtils.KeepAlive<bool>(this, mStreamObj.CompressFlate(force, -1));
		}

		[Category("Settings")]
		[Description("Compress the data in the stream using ASCII Hex compression.")]
		public bool CompressAsciiHex()
		{
			return CompressAsciiHex(false);
		}

		[Category("Settings")]
		[Description("Compress the data in the stream using ASCII Hex compression.")]
		public bool CompressAsciiHex(bool force)
		{
			return XUtils.KeepAlive<bool>(this, mStreamObj.CompressAsciiHex(force));
		}

		[Category("Settings")]
		[Description("Compress the data in the stream using ASCII85 (Base85) compression.")]
		public bool CompressAscii85()
		{
			return CompressAscii85(false);
		}

		[Category("Settings")]
		[Description("Compress the data in the stream using ASCII85 (Base85) compression.")]
		public bool CompressAscii85(bool force)
		{
			return XUtils.KeepAlive<bool>(this, mStreamObj.CompressAscii85(force));
		}

		[Category("Settings")]
		[Description("Compress the data in the stream using run length compression.")]
		public bool CompressRunLength()
		{
			return CompressRunLength(false);
		}

		[Category("Settings")]
		[Description("Compress the data in the stream using run length compression.")]
		public bool CompressRunLength(bool force)
		{
			return XUtils.KeepAlive<bool>(this, mStreamObj.CompressRunLength(force));
		}

		[Category("Settings")]
		[Description("Decompress the data in the stream.")]
		public bool Decompress()
		{
			return XUtils.KeepAlive<bool>(this, mStreamObj.Decompress());
		}

		[Category("Settings")]
		[Description("Clear the data and compression settings for the stream.")]
		public void ClearData()
		{
			mStreamObj.ClearData();
			GC.KeepAlive(this);
		}

		[Category("Settings")]
		[Description("Clear the cached, decompressed data for the stream.")]
		public void ClearCachedDecompressed()
		{
			// This clears the cache on the indirect object itself, not on the NStreamObject
			// wrapper.
			mIndirectObject.ClearStreamRawData();
			GC.KeepAlive(this);
		}

		internal static StreamObject[] MakeArray(int[] inIDs, ObjectSoup inObjects)
		{
			// Each ID is turned into a StreamObject from the given soup through the shared generic
			// helper.
			return IndirectObject.MakeArray<StreamObject>(inIDs, inObjects);
		}
		#endregion
	}
}
