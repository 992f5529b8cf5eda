/*
 * Gathers the failure of each attempt of a retried call, in the order Add received them.
 * Exceptions gives a read-only view, and Message lists the failures numbered under a fixed
 * heading. The list is carried through serialization under the key "Exceptions".
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Runtime.Serialization;
using System.Text;

namespace WebAlvetor.TaskGarden
{
	/// <summary>
	/// The failures of all the attempts of a retried call, in the order they happened.
	/// </summary>
	[Serializable]
	internal sealed class CollectiveException : Exception
	{
		private readonly List<Exception> _exceptions = new List<Exception>();

		public CollectiveException() : base("The call failed on every attempt.") { }

		private CollectiveException(SerializationInfo info, StreamingContext context) : base(info, context)
		{
			// Reads back the list that GetObjectData stored under the same key.
			_exceptions = (List<Exception>) info.GetValue("Exceptions", typeof(List<Exception>));
		}

		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			base.GetObjectData(info, context);
			info.AddValue("Exceptions", _exceptions);
		}

		public void Add(Exception ex)
		{
			_exceptions.Add(ex);
		}

		/// <summary>The failure of each attempt.</summary>
		public ReadOnlyCollection<Exception> Exceptions
		{
			get { return _exceptions.AsReadOnly(); }
		}

		public override string Message
		{
			get
			{
				StringBuilder sb = new StringBuilder(base.Message);
				for (int i = 0; i < _exceptions.Count; i++)
				{
					// Two failures with messages "a" and "b" give the heading, then "1: a" and "2:
					// b", each on its own line.
					sb.Append(Environment.NewLine).Append(i + 1).Append(": ").Append(_exceptions[i].Message);
				}
				return sb.ToString();
			}
		}
	}
}
