// Stand-in for the native engine (see README, "Stand-ins"): the map of color conversion pipes a
// recolor operation builds. ICC color management is not rebuilt: every pipe asked for is the null
// pipe (see NColorPipe).
using System;

namespace WebAlvetor.ABCpdf14.Internal
{
	/// <summary>A map of color conversion pipes (managed stand-in).</summary>
	internal struct NColorPipeMap
	{
		private object mMap;

		public static NColorPipeMap New()
		{
			NColorPipeMap map = new NColorPipeMap();
			map.mMap = new object();
			return map;
		}

		public bool IsNull { get { return mMap == null; } }

		public string AddressString { get { return mMap == null ? "0x0" : "0x" + mMap.GetHashCode().ToString("X"); } }

		public void Delete() { mMap = null; }

		/// <summary>The pipe between two color spaces for a page: the null pipe.</summary>
		public NColorPipe GetColorPipe(NIndirectObject page, string parameters, NAtom source, NAtom destination)
		{
			return new NColorPipe();
		}
	}
}
