using System.Configuration;
using System.Diagnostics;

namespace alleNor.GeoConv.Helpers
{
    public static class HyperlinkHelper
    {
        /// <summary>
        /// Replaces "%s" in the template with value and opens the URL in the browser saved as
        /// appSettings "BrowserPath", or with the system's default handler when none is saved.
        /// </summary>
        public static void OpenUrl(string urlTemplate, string value)
        {
            string url = urlTemplate.Replace("%s", value);
            string browser = ConfigurationManager.AppSettings["BrowserPath"];
            if (string.IsNullOrEmpty(browser))
                Process.Start(url);
            else
                // A command taken from the registry may be wrapped in quotes.
                Process.Start(browser.Trim('"'), url);
        }
    }
}
