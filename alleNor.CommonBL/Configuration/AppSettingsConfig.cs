using System.Collections.Generic;
using System.Configuration;
using System.Linq;

namespace alleNor.CommonBL.Configuration
{
	/// <summary>
	/// A collection of configuration options which are available to general.
	/// </summary>
	public class AppSettingsConfig : ModuleConfig
	{
		/// <summary>
		/// Initializes a new instance of <see cref="AppSettingsConfig"/> using the standard .NET configuration system.
		/// </summary>
		public AppSettingsConfig()
		{
			var nvc = ConfigurationManager.AppSettings;
			// A value that loading changes, such as a secret given in plain text, is written back
			// in its new form at once.
			ValueChanged += (sender, pair) => Save(new Dictionary<string, string> { { pair.Key, pair.Value } });
			Init(nvc.AllKeys.ToDictionary(x => x, x => nvc[x]));
		}

		/// <inheritdoc/>
		protected override void Save(IDictionary<string, string> parameters)
		{
			var config = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
			KeyValueConfigurationCollection settings = config.AppSettings.Settings;

			foreach (var parameter in parameters)
			{
				var key = parameter.Key;
				var value = parameter.Value;
				var element = settings[key];

				// Add field, if not already present
				if (element == null && value != null)
				{
					settings.Add(key, value);
				}

				// Remove field, if present
				if (element != null && value == null)
				{
					settings.Remove(key);
				}

				// Update field, if neither element nor value are null
				if (element != null && value != null)
				{
					settings[key].Value = value;
				}
			}

			config.Save(ConfigurationSaveMode.Modified);
			ConfigurationManager.RefreshSection(config.AppSettings.SectionInformation.Name);
		}
	}
}
