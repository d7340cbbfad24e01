/*
 * Typed view of the example's appSettings, filled by the AppSettingsConfig base class.
 */
using System.ComponentModel;
using System.Drawing;
using alleNor.CommonBL.Configuration;
using alleNor.CommonBL.Constants;

namespace alleNor.CommonBL.Example
{
	/// <summary>
	/// Typed view of the example's appSettings.
	/// </summary>
	public class ExampleConfig : AppSettingsConfig
	{
		/// <summary>
		/// Used when appSettings have no Title key, in the same way Count's DefaultValue(7) applies
		/// in the tests.
		/// </summary>
		[DefaultValue("Beispiel")]
		public string Title { get; set; }

		public int Count { get; set; }

		public bool Enabled { get; set; }

		public Language Language { get; set; }

		public Color Color { get; set; }

		public Point Position { get; set; }
	}
}
