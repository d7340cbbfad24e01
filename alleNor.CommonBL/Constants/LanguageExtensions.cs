/*
 * Maps each listed Language value to a display name and a culture code through two fixed lookup
 * tables.
 */
using System.Collections.Generic;

namespace alleNor.CommonBL.Constants
{
	public static class LanguageExtensions
	{
		private static Dictionary<Language, string> _languageNames = new Dictionary<Language, string>()
		{
			{ Language.EN_US, "English" },
			{ Language.DE_DE, "Deutsch" }
		};
		private static Dictionary<Language, string> _languageCodes = new Dictionary<Language, string>()
		{
			{ Language.EN_US, "en-US" },
			{ Language.DE_DE, "de-DE" }
		};


		/// <summary>
		/// The dictionary indexer throws KeyNotFoundException for any value without an entry.
		/// </summary>
		public static string GetLanguageName(this Language language)
		{
			return _languageNames[language];
		}

		public static string GetLanguageCode(this Language language)
		{
			return _languageCodes[language];
		}
	}
}
