namespace WebAlvetor.ABCpdf14.Internal
{
	/// <summary>
	/// The application configuration the library uses: the section set through
	/// XSettings.SetConfigSection.
	/// </summary>
	internal sealed class ConfigSettings
	{
		private static readonly ConfigSettings sInstance = new ConfigSettings();

		private ConfigSettings()
		{
		}

		/// <summary>The one instance.</summary>
		public static ConfigSettings Instance { get { return sInstance; } }

		/// <summary>The configuration section set last, or null.</summary>
		public ConfigSection Section { get; private set; }

		/// <summary>Use a configuration section.</summary>
		public void SetSection(ConfigSection section)
		{
			Section = section;
		}
	}
}
