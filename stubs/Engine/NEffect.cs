// Stand-in for the native engine (see README, "Stand-ins"): NEffect, the engine's image effects.
// Image effects are not rebuilt: the stand-in offers no effect names (so EffectOperation refuses
// every effect as not available), and an effect handle made anyway has no parameters and leaves
// the image it is applied to unchanged.
namespace WebAlvetor.ABCpdf14.Internal
{
	/// <summary>
	/// The engine's handle of an image effect.
	/// </summary>
	internal struct NEffect
	{
		private string mName;

		/// <summary>The names of the effects, separated by tabs: none.</summary>
		public static string GetNames() { return string.Empty; }

		/// <summary>An effect handle by name.</summary>
		public static NEffect NewFromString(string name)
		{
			NEffect effect = new NEffect();
			effect.mName = name ?? string.Empty;
			return effect;
		}

		public bool IsNull { get { return mName == null; } }

		public string Description { get { return mName ?? string.Empty; } }

		/// <summary>The effect's parameters: none.</summary>
		public string Parameters { get { return string.Empty; } }

		/// <summary>Set a parameter; returns an error text or null.</summary>
		public string ApplyParameter(string name, string value) { return null; }

		/// <summary>Apply the effect to an image object: it is left unchanged. Returns null (no error).</summary>
		public string Apply(NIndirectObject pixMap) { return null; }

		public void Delete() { mName = null; }
	}
}
