/*
 * An exception with a fixed base message; the overload with a string appends a second fixed string
 * and then the caller's message. The formatter serialization constructor and GetObjectData only
 * delegate to the base, since the class adds no fields.
 */
using System;
using System.Runtime.Serialization;
using System.Security;

#nullable disable
namespace WebAlvetor.TaskGarden
{
  [Serializable]
  internal class RemoteProcessTerminatedException : Exception
  {
    /// <summary>
    /// Chains with a null inner exception, so the message is the fixed text alone.
    /// </summary>
    public RemoteProcessTerminatedException()
      : this(null)
    {
    }

    public RemoteProcessTerminatedException(Exception inner)
      : base(am.bkh(-421370856), inner)
    {
    }

    internal RemoteProcessTerminatedException(string message, Exception inner)
      : base(am.bkh(-421370856) + am.bkh(-420750288) + message, inner)
    {
    }

    [Obsolete("This API supports obsolete formatter-based serialization. It should not be called or extended by application code.")]
    protected RemoteProcessTerminatedException(
      SerializationInfo info,
      StreamingContext context)
      : base(info, context)
    {
    }

    [SecurityCritical]
    [Obsolete("This API supports obsolete formatter-based serialization. It should not be called or extended by application code.")]
    public override void GetObjectData(SerializationInfo info, StreamingContext context)
    {
      base.GetObjectData(info, context);
    }
  }
}
