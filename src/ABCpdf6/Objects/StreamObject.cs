using System;
using System.ComponentModel;
using System.Diagnostics;
using Debugger = System.Diagnostics.Debugger;
using System.IO;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;
using WebAlvetor.ABCpdf14.Operations;
using WebAlvetor.ABCpdf14.Text;
using WebAlvetor.ABCpdf14.Tags;
namespace WebAlvetor.ABCpdf6.Objects
{
	/// <summary>
	/// ABCpdf data streams.
	/// </summary>
	[Category("Component")]
	[Description("A PDF data stream.")]
	public class StreamObject : IndirectObject
	{
        /// <summary>
        /// Construct a PDF data stream.
        /// </summary>
        [Category("Settings"), Description("StreamObject constructor.")]
        public StreamObject(ObjectSoup soup)
            : base("<<>>stream\nendstream")
        {
            // A null soup leaves the stream detached, so it has no ID and methods needing a
            // document will throw.
            if (soup != null)
            {
                soup.Add(this);
            }
        }

        /// <summary>
        /// Construct a PDF data stream from the contents of a file.
        /// </summary>
        /// <param name="path">Path to the file.</param>
        [Category("Settings"), Description("StreamObject constructor.")]
        public StreamObject(ObjectSoup soup, String path)
            : base("<<>>stream\nendstream")
        {
            // Data is set before the object joins the soup, so a read failure throws before
            // anything is added.
            SetFile(path);
            if (soup != null)
            {
                soup.Add(this);
            }
        }

        /// <summary>
        /// Construct a PDF data stream from binary data.
        /// </summary>
        /// <param name="data">The binary data.</param>
        [Category("Settings"), Description("StreamObject constructor.")]
        public StreamObject(ObjectSoup soup, Byte[] data)
            : base("<<>>stream\nendstream")
        {
            SetData(data);
            if (soup != null)
            {
                soup.Add(this);
            }
        }

		internal StreamObject(
			NIndirectObject inIndirectObject,
			ObjectSoup objects)
			: base(inIndirectObject, objects) { }

		/// <summary>
		/// These internal forms build a typed dictionary and are never added to a soup here.
		/// </summary>
		internal StreamObject(string type)
			: base("<</Type/" + type + ">>stream\rendstream") { }

		internal StreamObject(String path, string type)
			: base("<</Type/" + type + ">>stream\rendstream")
		{
			SetFile(path);
		}

		internal StreamObject(Byte[] data, string type)
			: base("<</Type/" + type + ">>stream\rendstream")
		{
			SetData(data);
		}

		#region (internals)

        internal NStreamObject mStreamObj
        {
            get
            {
                // A new native wrapper is made on each access, so nothing is cached between calls.
                return new NStreamObject(mIndirectObject);
            }
        }

        /// <summary>
        /// Get the number of bytes of encoded data in this stream.
        /// </summary>
        [Category("Settings"), Description("The number of bytes of encoded stream data.")]
        public int Length
        {
            get
            {
                return XUtils.KeepAlive(this, mStreamObj.Length);
            }
        }

        /// <summary>
        /// Whether the stream data is compressed or otherwise encoded.
        /// </summary>
        [Category("Settings"), Description("Whether the stream data is compressed or otherwise encoded.")]
        public bool Compressed
        {
            get
            {
                return XUtils.KeepAlive(this, mStreamObj.Compressed);
            }
        }

        /// <summary>
        /// Get the primary stream compression type.
        /// </summary>
        [Category("Settings"), Description("The primary compression type.")]
        public CompressionType Compression
        {
            get
            {
                int compression = mStreamObj.Compression;
                GC.KeepAlive(this);
                // Compression codes the enum does not define are reported as Unknown instead of
                // being cast through.
                if (!Enum.IsDefined(typeof(CompressionType), compression))
                {
                    return CompressionType.Unknown;
                }
                return (CompressionType)compression;
            }
        }

		/// <summary>
		/// Get the raw content of this stream.
		/// </summary>
        [Category("Settings"), Description("Get the raw binary content of the stream.")]
		public Byte[] GetData()
		{
			return XUtils.KeepAlive(this, mStreamObj.GetData());
		}

		/// <summary>
		/// Set the raw contents of this stream.
		/// </summary>
		/// <param name="value">The stream contents.</param>
        [Category("Settings"), Description("Set the raw binary content of the stream.")]
        public virtual void SetData(Byte[] value)
		{
            mStreamObj.SetData(value);
            GC.KeepAlive(this);
		}
        
        /// <summary>
        /// Set the raw contents of this stream to data embedded in a file.
        /// </summary>
        [Category("Settings"), Description("Set the raw binary content of the stream from data embedded in a file.")]
        public void SetFile(string path)
        {
            byte[] buf;
            try
            {
                // File errors are converted to PDFException; the existing data changes only after
                // the read succeeds.
                buf = FileUtils.ReadDataFromFile(path);
            }
            catch (PDFException)
            {
                throw;
            }
            catch (Exception error)
            {
                throw PDFException.Transcode(error, false);
            }
            SetData(buf);
        }

		/// <summary>
		/// Get the raw content of this stream, converted to a string assuming ASCII encoding.
		/// </summary>
        [Category("Settings"), Description("Get the raw content of the stream as a string.")]
        public string GetText()
		{
			return XUtils.KeepAlive(this, mStreamObj.GetText());
		}

		/// <summary>
		/// Set the raw content of this stream from a string, converted to ASCII encoding.
		/// </summary>
		/// <param name="value">The stream contents.</param>
        [Category("Settings"), Description("Set the raw content of the stream as a string.")]
		public void SetText(string value)
		{
            mStreamObj.SetText(value);
            GC.KeepAlive(this);
        }

		/// <summary>
		/// Compress the stream while leaving any compression filters in place.
		/// </summary>
        [Category("Settings"), Description("Compress the data in the stream.")]
        public void Compress()
		{
            mStreamObj.Compress();
            GC.KeepAlive(this);
		}
		/// <summary>
		/// Decompress the stream data and remove all compression filters.
		/// </summary>
		/// <returns>Whether the stream was previously uncompressed.</returns>
        [Category("Settings"), Description("Decompress the data in the stream.")]
        public Boolean Decompress()
		{
			return XUtils.KeepAlive(this, mStreamObj.Decompress());
		}
		/// <summary>
		/// Clear all stream content and reset it to a length of 0.
		/// </summary>
        [Category("Settings"), Description("Clear the data and compression settings for the stream.")]
        public void ClearData()
		{
            mStreamObj.ClearData();
            GC.KeepAlive(this);
		}

		#region Internals

		internal static StreamObject[] MakeArray(int[] inIDs, ObjectSoup inObjects)
		{
			return (StreamObject[])MakeArray<StreamObject>(inIDs, inObjects);
		}

		#endregion

		#endregion
	}
}
