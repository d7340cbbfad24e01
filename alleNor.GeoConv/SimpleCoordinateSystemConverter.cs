/*
 * Base for coordinate systems with no map link: WGS84 is the default datum, SupportsHyperlink is
 * false, the tooltip is null and ActivateHyperlink does nothing.
 */
using System;
using alleNor.GeoConv.Datums;

namespace alleNor.GeoConv
{
    public abstract class SimpleCoordinateSystemConverter : BaseCoordinateSystemConverter
    {
        public override IDatumConverter DefaultDatum
        {
            get { return new WGS84(); }
        }

        public override Boolean SupportsHyperlink
        {
            get { return false; }
        }

        public override String HyperlinkTooltip
        {
            get { return null; }
        }

        public override void ActivateHyperlink(IDatumConverter datumConverter)
        {
        }
    }
}
