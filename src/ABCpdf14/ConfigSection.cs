using System.Configuration;

namespace WebAlvetor.ABCpdf14
{
	/// <summary>
	/// An application configuration section holding the library's settings, given to
	/// XSettings.SetConfigSection.
	/// </summary>
	public class ConfigSection : ConfigurationSection
	{
	}
}
