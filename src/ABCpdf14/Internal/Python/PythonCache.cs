using System;
using System.Collections.Generic;
using WebAlvetor.PythonNet.Runtime;

namespace WebAlvetor.ABCpdf14.Internal.Python
{
	/// <summary>
	/// Python objects kept for reuse by name (for example attribute name strings), each held by
	/// one reference until Dispose.
	/// </summary>
	internal sealed class PythonCache : IDisposable
	{
		private readonly Dictionary<string, NewReference> mObjects = new Dictionary<string, NewReference>(StringComparer.Ordinal);

		public void Dispose()
		{
			foreach (NewReference reference in mObjects.Values)
				reference.Dispose();
			mObjects.Clear();
		}
	}
}
