namespace WebAlvetor.ABCpdf14.Internal
{
	/// <summary>The kind of an indirect object together with whether it carries a stream.</summary>
	internal struct ObjectTypeEx
	{
		internal ObjectTypeEx(ObjectType type, bool isStreamObj)
		{
			Type = type;
			IsStreamObj = isStreamObj;
		}

		/// <summary>The kind of object.</summary>
		public ObjectType Type { get; }

		/// <summary>Whether the object carries a stream.</summary>
		public bool IsStreamObj { get; }
	}
}
