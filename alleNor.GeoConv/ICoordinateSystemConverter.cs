/*
 * Contract for one coordinate system. FromGeoCoordinates or TryParse sets its position;
 * ToGeoCoordinates takes no argument, so it reads that state. Settings keys, a default datum and
 * optional hyperlink support are also exposed.
 */
using System.Collections.Generic;
using System.Resources;

namespace alleNor.GeoConv {
	public interface ICoordinateSystemConverter {
		string Name { get; }

		string ConversationWarnings { get; }

		IList<string> SettingsKeys { get; }

		System.Type SettingsKeyType { get; }

		ResourceManager SettingsKeyResourceManager { get; }

		Datums.IDatumConverter DefaultDatum { get; }

		void FromGeoCoordinates(GeoCoordinates src);

		GeoCoordinates ToGeoCoordinates();

		bool TryParse(string value);

		bool SupportsHyperlink { get; }

		string HyperlinkTooltip { get; }

		void ActivateHyperlink(Datums.IDatumConverter datumConverter);
	}
}
