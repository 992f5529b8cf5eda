using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

namespace WebAlvetor.TaskGarden.Core
{
	/// <summary>
	/// Sends objects over a pipe as messages: each message is a length and the object's binary
	/// serialization, so a message that cannot be read is still taken off the pipe whole and the
	/// next one starts where it should. One formatter serves one connection at a time.
	/// </summary>
	internal sealed class BasicFormatter
	{
		private readonly BasicFormatterCache _cache;
		private readonly BinaryFormatter _formatter;
		private readonly Dictionary<string, Type> _learned = new Dictionary<string, Type>(StringComparer.Ordinal);
		private MemoryStream _message;
		private Stream _destination;

		internal BasicFormatter(BasicFormatterCache cache)
		{
			_cache = cache;
			_formatter = new BinaryFormatter();
			_formatter.Binder = new CachingBinder(this);
		}

		/// <summary>
		/// Serializes the object into the pending message for the stream; nothing reaches the
		/// stream before EndSerializedMessage, so an object that cannot be serialized leaves it as it was.
		/// </summary>
		public void Serialize(Stream stream, object graph)
		{
			MemoryStream message = new MemoryStream();
			message.Write(new byte[4], 0, 4);
			_formatter.Serialize(message, graph);
			_message = message;
			_destination = stream;
		}

		/// <summary>Writes the pending message to its stream and flushes it.</summary>
		public void EndSerializedMessage()
		{
			if (_message == null)
			{
				throw new InvalidOperationException("No message was serialized.");
			}
			byte[] buffer = _message.GetBuffer();
			int length = (int) _message.Length;
			int payload = length - 4;
			buffer[0] = (byte) payload;
			buffer[1] = (byte) (payload >> 8);
			buffer[2] = (byte) (payload >> 16);
			buffer[3] = (byte) (payload >> 24);
			Stream destination = _destination;
			_message = null;
			_destination = null;
			destination.Write(buffer, 0, length);
			destination.Flush();
		}

		/// <summary>
		/// Reads the next message from the stream and returns its object. Throws EndOfStreamException
		/// when the stream ends before a whole message came.
		/// </summary>
		public object Deserialize(Stream stream)
		{
			_learned.Clear();
			byte[] header = ReadExactly(stream, 4);
			int payload = header[0] | (header[1] << 8) | (header[2] << 16) | (header[3] << 24);
			if (payload < 0)
			{
				throw new SerializationException("The message length is not valid.");
			}
			using (MemoryStream message = new MemoryStream(ReadExactly(stream, payload), false))
			{
				return _formatter.Deserialize(message);
			}
		}

		/// <summary>The types the message named are kept in the shared cache.</summary>
		public void DeserializationHasSucceeded()
		{
			if (_learned.Count > 0)
			{
				_cache.AddTypes(_learned);
				_learned.Clear();
			}
		}

		/// <summary>The types learned from a message that failed are not kept.</summary>
		public void DeserializationHasFailed()
		{
			_learned.Clear();
		}

		public void EndDeserializedMessage()
		{
			_learned.Clear();
		}

		private static byte[] ReadExactly(Stream stream, int count)
		{
			byte[] buffer = new byte[count];
			int read = 0;
			while (read < count)
			{
				int n = stream.Read(buffer, read, count - read);
				if (n <= 0)
				{
					throw new EndOfStreamException("The connection closed before the whole message came.");
				}
				read += n;
			}
			return buffer;
		}

		/// <summary>Resolves type names through the shared cache before loading them.</summary>
		private sealed class CachingBinder : SerializationBinder
		{
			private readonly BasicFormatter _owner;

			public CachingBinder(BasicFormatter owner)
			{
				_owner = owner;
			}

			public override Type BindToType(string assemblyName, string typeName)
			{
				string name = typeName + ", " + assemblyName;
				Type type;
				if (_owner._cache.TryGetType(name, out type) || _owner._learned.TryGetValue(name, out type))
				{
					return type;
				}
				type = Type.GetType(name, false);
				if (type != null)
				{
					_owner._learned[name] = type;
				}
				// Null lets the formatter look the type up its own way.
				return type;
			}
		}
	}
}
