using System.Collections.Generic;

namespace WebAlvetor.ABCpdf14.Internal.SVG.Elements
{
	/// <summary>
	/// The attribute values in force while an element is drawn: one set for each element from
	/// the root (0) down to the current element, so lookups need not walk the element tree.
	/// </summary>
	internal sealed class InheritedAttributes
	{
		private readonly List<IDictionary<string, string>> mLevels = new List<IDictionary<string, string>>();

		/// <summary>
		/// The attributes of element and of each of its ancestors.
		/// </summary>
		public InheritedAttributes(IEnumerable<IDictionary<string, string>> levelsFromRoot)
		{
			mLevels.AddRange(levelsFromRoot);
		}

		/// <summary>
		/// Looks for the attribute from level from up towards the root; a negative from starts at
		/// the level above the current element. pos gets the level where it was found. Null when
		/// no level sets it.
		/// </summary>
		public string FindAttribute(string name, int from, ref int pos)
		{
			int start = from < 0 ? mLevels.Count - 2 : System.Math.Min(from, mLevels.Count - 1);
			for (int i = start; i >= 0; i--)
			{
				string value;
				if (mLevels[i].TryGetValue(name, out value))
				{
					pos = i;
					return value;
				}
			}
			return null;
		}

		/// <summary>
		/// The value in force for the current element: its own, or when the attribute is one of
		/// flags the nearest level above that sets it. False (and null) when there is none.
		/// </summary>
		public bool RefindAttribute(string name, InheritableAttributes flags, out string value)
		{
			for (int i = mLevels.Count - 1; i >= 0; i--)
			{
				if (mLevels[i].TryGetValue(name, out value))
					return true;
				if (flags == InheritableAttributes.None)
					break;
			}
			value = null;
			return false;
		}
	}
}
