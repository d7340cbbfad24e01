using alleNor.GeoConv.Datums;
using System;
using System.Collections.Generic;
using System.Configuration;

namespace alleNor.GeoConv
{
    /// <summary>
    /// Base for all notations. A converter holds one position and moves it through GeoCoordinates,
    /// so any two notations convert via FromGeoCoordinates and ToGeoCoordinates.
    /// </summary>
    public abstract class BaseCoordinateSystemConverter : ICoordinateSystemConverter
    {
        // ******************************************************************
        /// <summary>
        /// Name of the coordinate system, e.g. "UTM"
        /// </summary>
        public abstract String Name { get; }

        /// <summary>
        /// Contains a warnings regarding conversation
        /// </summary>
        public virtual String ConversationWarnings { get; protected set; }

        // ******************************************************************
        /// <summary>
        /// Return the default datum converter for this coordinate system
        /// </summary>
        public abstract IDatumConverter DefaultDatum { get; }

        // ******************************************************************
        /// <summary>
        /// List of keys possibly read by this converter
        /// </summary>
        public virtual IList<String> SettingsKeys { get { return new String[] { }; } }

        /// <summary>
        /// Resource key of the settings
        /// </summary>
        public virtual Type SettingsKeyType { get { return null; } }

        /// <summary>
        /// Resource manager of the settings
        /// </summary>
        public virtual System.Resources.ResourceManager SettingsKeyResourceManager { get { return null; } }

        // ******************************************************************
        public String ReadSetting(String subKey)
        {
            // The app settings key is "<type full name>:<subKey>". SettingsKeyType lets several
            // subclasses share one key prefix. Returns null when the key is absent or saved empty.
            String value = ConfigurationManager.AppSettings[(SettingsKeyType ?? GetType()).FullName + ":" + subKey];
            return String.IsNullOrEmpty(value) ? null : value;
        }

        // ******************************************************************
        /// <summary>
        /// Returns True, if the CoordinateSystem supports a link for the
        /// result.
        /// </summary>
        public abstract bool SupportsHyperlink { get; }

        /// <summary>
        /// The tool tip text of the link.
        /// </summary>
        public abstract String HyperlinkTooltip { get; }

        /// <summary>
        /// Activate the link.
        /// </summary>
        public abstract void ActivateHyperlink(IDatumConverter datumConverter);

        // ******************************************************************
        public abstract void FromGeoCoordinates(GeoCoordinates src);

        /// <summary>
        /// Returns the held position in degrees. Call it only after FromGeoCoordinates or a
        /// successful TryParse.
        /// </summary>
        public abstract GeoCoordinates ToGeoCoordinates();

        /// <summary>
        /// On false, some fields may already hold parsed values, so the previous state is not kept.
        /// </summary>
        public abstract bool TryParse(String value);

    }
}
