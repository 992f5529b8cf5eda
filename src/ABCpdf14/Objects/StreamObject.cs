/*
 * Wraps a PDF stream object and exposes its data, compression state and encoding operations. Each
 * call is forwarded to an NStreamObject that is built around mIndirectObject on every access.
 * After each native call the wrapper passes itself to GC.KeepAlive or XUtils.KeepAlive, so it
 * stays reachable until that call has finished. The constructors set up a dictionary, either a
 * Type entry or a stored default. They can load bytes or a file, and the public ones add the
 * object to a given soup. Decompressed content is read through cached raw data, which
 * GetData(true) clears after copying.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf14.Objects
{
	[Serializable]
	[Description("A PDF data stream.")]
	[Category("Component")]
	public class StreamObject : IndirectObject, IEquatable<StreamObject>
	{
		internal StreamObject(NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects)
		{
		}

		/// <summary>
		/// Creates a stream whose dictionary holds only a Type entry. For example, type "XObject"
		/// gives &lt;&lt; /Type /XObject &gt;&gt;.
		/// </summary>
		internal StreamObject(string type) : base("<< /Type /" + type + " >>")
		{
		}

		internal StreamObject(string path, string type) : base("<< /Type /" + type + " >>")
		{
			this.SetFile(path);
		}

		internal StreamObject(byte[] data, string type) : base("<< /Type /" + type + " >>")
		{
			this.SetData(data);
		}

		[Category("Settings")]
		[Description("StreamObject constructor.")]
		public StreamObject(ObjectSoup soup) : base(am.bkh(-420762594))
		{
			if (soup != null)
			{
				soup.Add(this);
			}
		}

		[Category("Settings")]
		[Description("StreamObject constructor.")]
		public StreamObject(ObjectSoup soup, string path) : base(am.bkh(-420762594))
		{
			this.SetFile(path);
			if (soup != null)
			{
				soup.Add(this);
			}
		}

		[Category("Settings")]
		[Description("StreamObject constructor.")]
		public StreamObject(ObjectSoup soup, byte[] data) : base(am.bkh(-420762594))
		{
			this.SetData(data);
			if (soup != null)
			{
				soup.Add(this);
			}
		}

		[Category("Settings")]
		[Description("Test whether the two StreamObjects are the same.")]
		public bool Equals(StreamObject other)
		{
			return base.Equals(other);
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal NStreamObject mStreamObj
		{
			get
			{
				return new NStreamObject(this.mIndirectObject);
			}
		}

		[Description("The number of bytes of encoded stream data.")]
		[Category("Settings")]
		public int Length
		{
			get
			{
				return XUtils.KeepAlive<int>(this, this.mStreamObj.Length);
			}
		}

		[Description("Whether the stream data is compressed or otherwise encoded.")]
		[Category("Settings")]
		public bool Compressed
		{
			get
			{
				return XUtils.KeepAlive<bool>(this, this.mStreamObj.Compressed);
			}
		}

		[Category("Settings")]
		[Description("The primary compression type.")]
		public CompressionType Compression
		{
			get
			{
				int compression = this.mStreamObj.Compression;
				GC.KeepAlive(this);
				// A native code with no matching CompressionType member becomes
				// CompressionType.Unknown instead of an undefined enum value.
				if (!Enum.IsDefined(typeof(CompressionType), compression))
				{
					return CompressionType.Unknown;
				}
				return (CompressionType)compression;
			}
		}

		[Category("Settings")]
		[Description("All compression types, ordered in terms of the complete decompression sequence required for the stream.")]
		public CompressionType[] Compressions
		{
			get
			{
				byte[] compressions = this.mStreamObj.Compressions;
				GC.KeepAlive(this);
				// The bytes are cast directly with no IsDefined check, so a code without a
				// matching member stays as a raw enum value.
				CompressionType[] array = new CompressionType[compressions.Length];
				for (int i = 0; i < compressions.Length; i++)
				{
					array[i] = (CompressionType)compressions[i];
				}
				return array;
			}
		}

		[Description("Get the raw binary content of the stream.")]
		[Category("Settings")]
		public byte[] GetData()
		{
			return XUtils.KeepAlive<byte[]>(this, this.mStreamObj.GetData());
		}

		[Category("Settings")]
		[Description("Get the decompressed binary content of the stream as a byte array.")]
		public byte[] GetData(bool decompressed)
		{
			if (!decompressed)
			{
				return this.GetData();
			}
			// This works in two passes. A null destination only measures the decompressed size,
			// and the second call copies into an array of exactly that size. The cache is then
			// cleared, so this overload does not keep the decompressed data held.
			int length = this.CopyDecompressedData(null, 0, int.MaxValue);
			byte[] array = new byte[length];
			this.CopyDecompressedData(array, 0, length);
			this.ClearCachedDecompressed();
			return array;
		}

		[Description("Copy the decompressed binary content of the stream into a byte array.")]
		[Category("Settings")]
		public int CopyDecompressedData(byte[] destination = null, int startIndex = 0, int maxLength = int.MaxValue)
		{
			int result;
			using (DecompressedStream streamRawData = this.GetStreamRawData(false))
			{
				if (streamRawData == null)
				{
					throw new ArgumentException(am.bkh(-420762637) + this.ID.ToString() + am.bkh(-420767250));
				}
				// A null data pointer counts as size 0, so an empty stream returns 0 and copies
				// nothing.
				uint size = (streamRawData.Data == IntPtr.Zero) ? 0U : streamRawData.Size;
				// A size above int.MaxValue cannot be a byte array length, so it raises
				// ArgumentException before the cast to int.
				if (size > int.MaxValue)
				{
					throw new ArgumentException(am.bkh(-420762667) + this.ID.ToString() + am.bkh(-420762822));
				}
				// count does not take startIndex into account, so the destination needs room for
				// count bytes starting at startIndex.
				int count = Math.Min((int)size, maxLength);
				if (size > 0U && destination != null)
				{
					SafeUtils.Marshal_Copy(streamRawData.Data, destination, startIndex, count);
				}
				result = count;
			}
			return result;
		}

		[Category("Settings")]
		[Description("Set the raw binary content of the stream from data held in another StreamObject.")]
		public virtual void SetData(StreamObject value)
		{
			// value's mStreamObj is read directly, so a null value throws NullReferenceException.
			this.mStreamObj.CopyData(value.mStreamObj);
			GC.KeepAlive(this);
		}

		[Description("Set the raw binary content of the stream.")]
		[Category("Settings")]
		public virtual void SetData(byte[] value)
		{
			this.mStreamObj.SetData(value);
			GC.KeepAlive(this);
		}

		[Description("Set the raw binary content of the stream.")]
		[Category("Settings")]
		public virtual void SetData(byte[] buffer, int index, int count)
		{
			this.mStreamObj.SetData(buffer, index, count);
			GC.KeepAlive(this);
		}

		[Description("Set the raw binary content of the stream.")]
		[Category("Settings")]
		public virtual void SetData(byte[] buffer, bool clearFirst)
		{
			// With clearFirst, ClearData runs before the new bytes are set, so the old data and
			// compression settings are reset first.
			if (clearFirst)
			{
				this.ClearData();
			}
			this.SetData(buffer);
		}

		[Category("Settings")]
		[Description("Set the raw binary content of the stream.")]
		public virtual void SetData(byte[] buffer, int index, int count, bool clearFirst)
		{
			if (clearFirst)
			{
				this.ClearData();
			}
			this.SetData(buffer, index, count);
		}

		internal void SetData(ByteSpan buffer, bool clearFirst = false)
		{
			if (clearFirst)
			{
				this.ClearData();
			}
			// The span's pointer and length are passed straight to the native call.
			this.mStreamObj.SetData(buffer.Ptr, buffer.Len);
			GC.KeepAlive(this);
		}

		internal virtual void SetData(IntPtr value, int count)
		{
			this.mStreamObj.SetData(value, count);
			GC.KeepAlive(this);
		}

		internal virtual void AppendData(byte[] value)
		{
			this.mStreamObj.AppendData(value);
			GC.KeepAlive(this);
		}

		internal virtual void AppendData(byte[] value, int index, int count)
		{
			this.mStreamObj.AppendData(value, index, count);
			GC.KeepAlive(this);
		}

		internal virtual void AppendData(IntPtr value, int count)
		{
			this.mStreamObj.AppendData(value, count);
			GC.KeepAlive(this);
		}

		internal virtual void ResetData(int count)
		{
			this.mStreamObj.ResetData(count);
			GC.KeepAlive(this);
		}

		internal virtual void CopyData(int dataIndex, byte[] value)
		{
			this.mStreamObj.CopyData(dataIndex, value);
			GC.KeepAlive(this);
		}

		internal virtual void CopyData(int dataIndex, byte[] value, int index, int count)
		{
			this.mStreamObj.CopyData(dataIndex, value, index, count);
			GC.KeepAlive(this);
		}

		internal virtual void CopyData(int dataIndex, IntPtr value, int count)
		{
			this.mStreamObj.CopyData(dataIndex, value, count);
			GC.KeepAlive(this);
		}

		internal virtual void CopyDataTo(int dataIndex, byte[] value, int index, int count)
		{
			this.mStreamObj.CopyDataTo(dataIndex, value, index, count);
			GC.KeepAlive(this);
		}

		[Category("Settings")]
		[Description("Set the raw binary content of the stream from data embedded in a file.")]
		public void SetFile(string path)
		{
			byte[] value;
			// A PDFException is rethrown unchanged, and any other read failure is converted by
			// PDFException.Transcode, so a failed read shows up as a PDFException.
			try
			{
				value = FileUtils.ReadDataFromFile(path);
			}
			catch (PDFException)
			{
				throw;
			}
			catch (Exception inException)
			{
				throw PDFException.Transcode(inException, true);
			}
			this.SetData(value);
		}

		[Category("Settings")]
		[Description("Get the raw content of the stream as a string.")]
		public string GetText()
		{
			return XUtils.KeepAlive<string>(this, this.mStreamObj.GetText());
		}

		[Category("Settings")]
		[Description("Set the raw content of the stream as a string.")]
		public void SetText(string value)
		{
			this.mStreamObj.SetText(value);
			GC.KeepAlive(this);
		}

		[Description("Compress the data in the stream.")]
		[Category("Settings")]
		public void Compress()
		{
			this.mStreamObj.Compress();
			GC.KeepAlive(this);
		}

		[Description("Compress the data in the stream using Flate compression.")]
		[Category("Settings")]
		public bool CompressFlate()
		{
			// Passes force false and level -1, which the native call receives unchanged.
			return this.CompressFlate(false, -1);
		}

		[Category("Settings")]
		[Description("Compress the data in the stream using Flate compression.")]
		public bool CompressFlate(bool force)
		{
			return this.CompressFlate(force, -1);
		}

		[Category("Settings")]
		[Description("Compress the data in the stream using Flate compression.")]
		public bool CompressFlate(bool force, int compressionLevel)
		{
			return XUtils.KeepAlive<bool>(this, this.mStreamObj.CompressFlate(force, compressionLevel));
		}

		[Category("Settings")]
		[Description("Compress the data in the stream using Brotli compression.")]
		public bool CompressBrotli(int compressionLevel = 11)
		{
			// A native result of 0 gives true and any other code gives false. The default level is
			// 11.
			return XUtils.KeepAlive<int>(this, this.mStreamObj.CompressBrotli(compressionLevel)) == 0;
		}

		[Description("Compress the data in the stream using ASCII Hex compression.")]
		[Category("Settings")]
		public bool CompressAsciiHex()
		{
			return this.CompressAsciiHex(false);
		}

		[Description("Compress the data in the stream using ASCII Hex compression.")]
		[Category("Settings")]
		public bool CompressAsciiHex(bool force)
		{
			return XUtils.KeepAlive<bool>(this, this.mStreamObj.CompressAsciiHex(force));
		}

		[Category("Settings")]
		[Description("Compress the data in the stream using ASCII85 (Base85) compression.")]
		public bool CompressAscii85()
		{
			return this.CompressAscii85(false);
		}

		[Description("Compress the data in the stream using ASCII85 (Base85) compression.")]
		[Category("Settings")]
		public bool CompressAscii85(bool force)
		{
			return XUtils.KeepAlive<bool>(this, this.mStreamObj.CompressAscii85(force));
		}

		[Description("Compress the data in the stream using run length compression.")]
		[Category("Settings")]
		public bool CompressRunLength()
		{
			return this.CompressRunLength(false);
		}

		[Category("Settings")]
		[Description("Compress the data in the stream using run length compression.")]
		public bool CompressRunLength(bool force)
		{
			return XUtils.KeepAlive<bool>(this, this.mStreamObj.CompressRunLength(force));
		}

		[Category("Settings")]
		[Description("Decompress the data in the stream.")]
		public bool Decompress()
		{
			return XUtils.KeepAlive<bool>(this, this.mStreamObj.Decompress());
		}

		[Description("Clear the data and compression settings for the stream.")]
		[Category("Settings")]
		public void ClearData()
		{
			this.mStreamObj.ClearData();
			GC.KeepAlive(this);
		}

		[Category("Settings")]
		[Description("Clear the cached, decompressed data for the stream.")]
		public void ClearCachedDecompressed()
		{
			// Removes the cached decompressed data through ClearStreamRawData.
			// CopyDecompressedData fills and reads that cache through GetStreamRawData.
			this.ClearStreamRawData();
		}

		internal static StreamObject[] MakeArray(int[] inIDs, ObjectSoup inObjects)
		{
			// Builds a StreamObject for each ID in inIDs from inObjects, using the generic
			// IndirectObject helper.
			return IndirectObject.MakeArray<StreamObject>(inIDs, inObjects);
		}
	}
}
