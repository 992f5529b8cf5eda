using System;
using System.ComponentModel;
using System.Diagnostics;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf10.Objects
{
	#region StreamObject

	[CategoryAttribute("Component"), DescriptionAttribute("A PDF data stream.")]
	public class StreamObject : IndirectObject, IEquatable<StreamObject>
	{
		#region constructors
		internal StreamObject(NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects) { }
		#endregion
		#region internal constructors
		/// <summary>
		/// type is appended straight after "/Type", so the caller must pass it with its leading
		/// slash, e.g. "/XObject".
		/// </summary>
		internal StreamObject(string type) : base("<</Type" + type + ">>") { }
		internal StreamObject(string path, string type) : base("<</Type" + type + ">>")
		{
			this.SetFile(path);
		}
		internal StreamObject(byte[] data, string type) : base("<</Type" + type + ">>")
		{
			this.SetData(data);
		}
		#endregion

		#region operators

		[CategoryAttribute("Settings"), DescriptionAttribute("StreamObject constructor.")]
		public StreamObject(ObjectSoup soup)
			: base("<<>>")
		{
			// A null soup leaves the object unattached, without an ID in any document.
			if (soup != null)
				soup.Add(this);
		}

		[CategoryAttribute("Settings"), DescriptionAttribute("StreamObject constructor.")]
		public StreamObject(ObjectSoup soup, string path)
			: base("<<>>")
		{
			// The data is set before the object is added to the soup, so a file read error throws
			// before the soup is changed.
			this.SetFile(path);
			if (soup != null)
				soup.Add(this);
		}

		[CategoryAttribute("Settings"), DescriptionAttribute("StreamObject constructor.")]
		public StreamObject(ObjectSoup soup, byte[] data)
			: base("<<>>")
		{
			this.SetData(data);
			if (soup != null)
				soup.Add(this);
		}
		#endregion

		[CategoryAttribute("Settings"), DescriptionAttribute("Test whether the two StreamObjects are the same.")]
		public bool Equals(StreamObject other)
		{
			return base.Equals(other);
		}

		#region properties
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal NStreamObject
		mStreamObj
		{
			// Each access makes a new native wrapper around the same indirect object; no state is
			// kept between calls.
			get { return new NStreamObject(mIndirectObject); }
		}
		[CategoryAttribute("Settings"), DescriptionAttribute("The number of bytes of encoded stream data.")]
		public int Length
		{
			// KeepAlive stops this object, and so its native object, from being collected while
			// the native read runs.
			get { return XUtils.KeepAlive(this, mStreamObj.Length); }
		}
		[CategoryAttribute("Settings"), DescriptionAttribute("Whether the stream data is compressed or otherwise encoded.")]
		public bool Compressed
		{
			get { return XUtils.KeepAlive(this, mStreamObj.Compressed); }
		}
		[CategoryAttribute("Settings"), DescriptionAttribute("The primary compression type.")]
		public CompressionType Compression
		{
			get
			{
				int type = mStreamObj.Compression;
				GC.KeepAlive(this);
                // Native codes with no CompressionType member are mapped to Unknown instead of
                // being cast to an undefined value.
                if (!Enum.IsDefined(typeof(CompressionType), type))
                    return CompressionType.Unknown;
                return (CompressionType)type;
			}
		}
		[CategoryAttribute("Settings"), DescriptionAttribute("All compression types, ordered in terms of the complete decompression sequence required for the stream.")]
		public CompressionType[] Compressions
		{
			get
			{
				// Unlike Compression, these bytes are cast without a check, so an unknown code
				// appears as an undefined enum value.
				byte[] types = mStreamObj.Compressions;
				GC.KeepAlive(this);
				CompressionType[] result = new CompressionType[types.Length];
				for (int i = 0; i < types.Length; i++)
					result[i] = (CompressionType)types[i];
				return result;
			}
		}
		[CategoryAttribute("Settings"), DescriptionAttribute("Get the raw binary content of the stream.")]
		public byte[]
		GetData()
		{
			return XUtils.KeepAlive(this, mStreamObj.GetData());
		}
		[CategoryAttribute("Settings"), DescriptionAttribute("Set the raw binary content of the stream from data held in another StreamObject.")]
		public virtual void
		SetData(StreamObject value)
		{
			// Throws if value is null; the copy is made at the native level from the other stream.
			mStreamObj.CopyData(value.mStreamObj);
			GC.KeepAlive(this);
		}
		[CategoryAttribute("Settings"), DescriptionAttribute("Set the raw binary content of the stream.")]
		public virtual void
		SetData(byte[] value)
		{
			mStreamObj.SetData(value);
			GC.KeepAlive(this);
		}
		[CategoryAttribute("Settings"), DescriptionAttribute("Set the raw binary content of the stream.")]
		public virtual void
		SetData(byte[] value, int index, int count)
		{
			mStreamObj.SetData(value, index, count);
			GC.KeepAlive(this);
		}
		internal virtual void
		CopyDataTo(int dataIndex, byte[] value, int index, int count)
		{
			mStreamObj.CopyDataTo(dataIndex, value, index, count);
			GC.KeepAlive(this);
		}
		[CategoryAttribute("Settings"), DescriptionAttribute("Set the raw binary content of the stream from data embedded in a file.")]
		public void
		SetFile(
			string path)
		{
			byte[] data;
			try
			{
				// File errors are turned into PDFException, and the stream data is left unchanged
				// when the read fails.
				data = FileUtils.ReadDataFromFile(path);
			}
			catch (PDFException) { throw; }
			catch (Exception x) { throw PDFException.Transcode(x, false); }
			SetData(data);
		}
		[CategoryAttribute("Settings"), DescriptionAttribute("Get the raw content of the stream as a string.")]
		public string GetText()
		{
			return XUtils.KeepAlive(this, mStreamObj.GetText());
		}
		[CategoryAttribute("Settings"), DescriptionAttribute("Set the raw content of the stream as a string.")]
		public void SetText(string value)
		{
			mStreamObj.SetText(value);
			GC.KeepAlive(this);
		}
		#endregion

		#region compression operators
		[CategoryAttribute("Settings"), DescriptionAttribute("Compress the data in the stream.")]
		public void
		Compress()
		{
			mStreamObj.Compress();
			GC.KeepAlive(this);
		}

		/// <summary>
		/// Compress the data in the stream using Flate compression.
		/// </summary>
		/// <returns>
		/// Whether the stream was compressed.
		/// </returns>
		[CategoryAttribute("Settings"), DescriptionAttribute("Compress the data in the stream using Flate compression.")]
		public bool CompressFlate()
		{
			return CompressFlate(false);
		}

		/// <summary>
		/// Compress the data in the stream using Flate compression.
		/// </summary>
		/// <param name="force">
		/// Whether the stream data should be stored compressed, even if the compressed version ends up bigger than it was uncompressed.
		/// </param>
		[CategoryAttribute("Settings"), DescriptionAttribute("Compress the data in the stream using Flate compression.")]
		public bool CompressFlate(bool force)
		{
			// -1 is passed through as the native method's second argument unchanged.
			return XUtils.KeepAlive(this, mStreamObj.CompressFlate(force, -1));
		}

		/// <summary>
		/// Compress the data in the stream using ASCII Hex compression.
		/// </summary>
		/// <returns>
		/// Whether the stream was compressed.
		/// </returns>
		[CategoryAttribute("Settings"), DescriptionAttribute("Compress the data in the stream using ASCII Hex compression.")]
		public bool CompressAsciiHex()
		{
			return CompressAsciiHex(false);
		}

		/// <summary>
		/// Compress the data in the stream using ASCII Hex compression.
		/// </summary>
		/// <param name="force">
		/// Whether the stream is stored compressed, even if the compressed version ends up larger.
		/// </param>
		[CategoryAttribute("Settings"), DescriptionAttribute("Compress the data in the stream using ASCII Hex compression.")]
		public bool CompressAsciiHex(bool force)
		{
			return XUtils.KeepAlive(this, mStreamObj.CompressAsciiHex(force));
		}

		/// <summary>
		/// Compress the data in the stream using ASCII85 (Base85) compression.
		/// </summary>
		/// <returns>
		/// Whether the stream was compressed.
		/// </returns>
		[CategoryAttribute("Settings"), DescriptionAttribute("Compress the data in the stream using ASCII85 (Base85) compression.")]
		public bool CompressAscii85()
		{
			return CompressAscii85(false);
		}

		/// <summary>
		/// Compress the data in the stream using ASCII85 (Base85) compression.
		/// </summary>
		/// <param name="force">
		/// Whether the stream is stored compressed, even if the compressed version ends up larger.
		/// </param>
		[CategoryAttribute("Settings"), DescriptionAttribute("Compress the data in the stream using ASCII85 (Base85) compression.")]
		public bool CompressAscii85(bool force)
		{
			return XUtils.KeepAlive(this, mStreamObj.CompressAscii85(force));
		}

		/// <summary>
		/// Compress the data in the stream using run length compression.
		/// </summary>
		/// <returns>
		/// Whether the stream was compressed.
		/// </returns>
		[CategoryAttribute("Settings"), DescriptionAttribute("Compress the data in the stream using run length compression.")]
		public bool CompressRunLength()
		{
			return CompressRunLength(false);
		}

		/// <summary>
		/// Compress the data in the stream using run length compression.
		/// </summary>
		/// <param name="force">
		/// Whether the stream is stored compressed, even if the compressed version ends up larger.
		/// </param>
		[CategoryAttribute("Settings"), DescriptionAttribute("Compress the data in the stream using run length compression.")]
		public bool CompressRunLength(bool force)
		{
			return XUtils.KeepAlive(this, mStreamObj.CompressRunLength(force));
		}

		/// <summary>
		/// Decompress the data in the stream.
		/// </summary>
		/// <returns>
		/// Whether then stream was compressed or not originally.
		/// </returns>
		[CategoryAttribute("Settings"), DescriptionAttribute("Decompress the data in the stream.")]
		public bool Decompress()
		{
			return XUtils.KeepAlive(this, mStreamObj.Decompress());
		}

		/// <summary>
		/// Clear the data and compression settings for the stream.
		/// </summary>
		[CategoryAttribute("Settings"), DescriptionAttribute("Clear the data and compression settings for the stream.")]
		public void ClearData()
		{
			mStreamObj.ClearData();
			GC.KeepAlive(this);
		}

		/// <summary>
		/// Clear the cached, decompressed data for the stream.
		/// </summary>
		[CategoryAttribute("Settings"), DescriptionAttribute("Clear the cached, decompressed data for the stream.")]
		public void ClearCachedDecompressed()
		{
			// Only the cached decoded copy is dropped; the stored stream data and its filters are
			// left as they are.
			mIndirectObject.ClearStreamRawData();
			GC.KeepAlive(this);
		}
		#endregion

		#region helpers
		internal static new StreamObject[]
		MakeArray(int[] inIDs, ObjectSoup inObjects)
		{
            // new hides the base MakeArray so that callers get a typed StreamObject array.
            return MakeArray<StreamObject>(inIDs, inObjects);
		}
		#endregion // helpers
	}
	#endregion // StreamObject
}
