// Stand-in for the native engine (see README, "Stand-ins"): the commands that exporter objects
// send to the engine through a ManagedCallback.
namespace WebAlvetor.ABCpdf14.Internal
{
	/// <summary>
	/// A command sent to the engine through a ManagedCallback.
	/// </summary>
	internal enum CallbackCmd
	{
		/// <summary>Write the components of the current color to the memory pool.</summary>
		Color_Components,
		/// <summary>Write the transparency of the current color to the memory pool.</summary>
		Color_Transparency,
	}
}
