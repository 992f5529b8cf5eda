using System;
using System.Collections.Generic;
using System.Threading;

namespace WebAlvetor.TaskGarden.Core
{
	/// <summary>
	/// Type lookups shared by the formatters of a pool or a launcher: a type name that one message
	/// resolved is found at once by every later message.
	/// </summary>
	internal sealed class BasicFormatterCache
	{
		private readonly Dictionary<string, Type> _types = new Dictionary<string, Type>(StringComparer.Ordinal);

		/// <summary>Puts a new, empty cache into the variable.</summary>
		public static void SetNewCache(ref BasicFormatterCache cache)
		{
			Interlocked.Exchange(ref cache, new BasicFormatterCache());
		}

		public BasicFormatter NewFormatter()
		{
			return new BasicFormatter(this);
		}

		internal bool TryGetType(string name, out Type type)
		{
			lock (_types)
			{
				return _types.TryGetValue(name, out type);
			}
		}

		internal void AddTypes(Dictionary<string, Type> types)
		{
			lock (_types)
			{
				foreach (KeyValuePair<string, Type> pair in types)
				{
					_types[pair.Key] = pair.Value;
				}
			}
		}
	}
}
