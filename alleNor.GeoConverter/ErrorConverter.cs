/*
 * Stands in for a coordinate converter or datum that could not be loaded or found, so it can still
 * be listed and saved by its class name. It stores coordinates and hands them back unchanged,
 * parses nothing, and serves as its own default datum.
 */
using System;
using System.Collections.Generic;
using System.Resources;
using alleNor.Common;
using alleNor.GeoConv;
using alleNor.GeoConv.Datums;

namespace alleNor.GeoConverter;

internal class ErrorConverter : ICoordinateSystemConverter, IDatumConverter
{
    private GeoCoordinates _gc;
    private readonly string _msg;

    /// <summary>
    /// Converter placeholder: Name is the given name followed by CoreResources.Error in
    /// parentheses, and ToString returns the message.
    /// </summary>
    public ErrorConverter(string className, string name, string errorMessage)
    {
        ClassName = className;
        Name = $"{name} ({CoreResources.Error})";
        _msg = errorMessage;
    }

    /// <summary>
    /// Datum placeholder: the message becomes Name, and ToString returns an empty string.
    /// </summary>
    public ErrorConverter(string className, string datumErrorMessage)
    {
        ClassName = className;
        Name = datumErrorMessage;
        _msg = "";
    }

    public string Name { get; }
    public string ClassName { get; }
    public string ConversationWarnings => null;
    public IList<string> SettingsKeys => null;
    public Type SettingsKeyType => null;
    public ResourceManager SettingsKeyResourceManager => null;

    public IDatumConverter DefaultDatum => this;
    public bool SupportsHyperlink => false;
    public string HyperlinkTooltip => null;

    public void ActivateHyperlink(IDatumConverter datumConverter)
    {
    }

    public void FromGeoCoordinates(GeoCoordinates src)
    {
        _gc = src;
    }

    public GeoCoordinates ToGeoCoordinates()
    {
        return _gc;
    }

    public bool TryParse(string value)
    {
        return false;
    }

    public GeoCoordinates FromWGS84(GeoCoordinates src)
    {
        return src;
    }

    public GeoCoordinates ToWGS84(GeoCoordinates src)
    {
        return src;
    }

    public override string ToString()
    {
        return _msg;
    }
}
