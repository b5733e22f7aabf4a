/*
 * Holds an axis-aligned latitude/longitude box as four settable bounds. It tests whether a
 * coordinate or another box touches it, and unions two boxes into a new one. The corner properties
 * are rebuilt from the bounds on each read, and OverlapsRegion passes them to ContainsCoordinate,
 * so every test uses the same inclusive-edge rule.
 */
using System.Web.Script.Serialization;

namespace GeoAddressStore
{
    public class GeoEnvelope
    {
        /// <summary>
        /// Leaves all four bounds at 0, so a serializer or caller can create the box and fill in
        /// the properties afterwards.
        /// </summary>
        public GeoEnvelope()
        {

        }
        /// <summary>
        /// Arguments come as the latitude pair, then the longitude pair; nothing checks that each
        /// minimum is below its maximum.
        /// </summary>
        public GeoEnvelope(double minLatitude, double maxLatitude, double minLongitude, double maxLongitude)
        {
            MinLatitude = minLatitude;
            MaxLatitude = maxLatitude;
            MinLongitude = minLongitude;
            MaxLongitude = maxLongitude;
        }
        public double MinLatitude { get; set; }
        public double MaxLatitude { get; set; }
        public double MinLongitude { get; set; }
        public double MaxLongitude { get; set; }
        /// <summary>
        /// The corners are left out of JavaScriptSerializer output, so only the four bounds are
        /// serialized. Each corner passes longitude first because the GeoCoordinate constructor
        /// takes longitude before latitude.
        /// </summary>
        [ScriptIgnore]
        public GeoCoordinate NW { get { return new GeoCoordinate(MinLongitude, MaxLatitude); } }
        [ScriptIgnore]
        public GeoCoordinate NE { get { return new GeoCoordinate(MaxLongitude, MaxLatitude); } }
        [ScriptIgnore]
        public GeoCoordinate SW { get { return new GeoCoordinate(MinLongitude, MinLatitude); } }
        [ScriptIgnore]
        public GeoCoordinate SE { get { return new GeoCoordinate(MaxLongitude, MinLatitude); } }
        /// <summary>
        /// Inclusive on every edge, so a point lying exactly on MaxLatitude counts as inside.
        /// </summary>
        public bool ContainsCoordinate(GeoCoordinate coordinate)
        {
            return coordinate.Latitude <= this.MaxLatitude
                && coordinate.Latitude >= this.MinLatitude
                && coordinate.Longitude <= this.MaxLongitude
                && coordinate.Longitude >= this.MinLongitude;
        }

        public bool OverlapsRegion(GeoEnvelope otherEnvelope)
        {
            bool returnVal = false;
            // Bounds are compared per axis, inclusive on edges. For a cross shape, e.g.
            // lat 0–10/lng 4–6 against lat 4–6/lng 0–10, this returns true.
            if (this.MinLatitude <= otherEnvelope.MaxLatitude && otherEnvelope.MinLatitude <= this.MaxLatitude && this.MinLongitude <= otherEnvelope.MaxLongitude && otherEnvelope.MinLongitude <= this.MaxLongitude)
            {
                returnVal = true;
            }
            else if (otherEnvelope.ContainsCoordinate(this.NW) || otherEnvelope.ContainsCoordinate(this.NE) || otherEnvelope.ContainsCoordinate(this.SW) || otherEnvelope.ContainsCoordinate(this.SE))
            {
                returnVal = true;
            }
            return returnVal;
        }
        /// <summary>
        /// Returns a new box and leaves both inputs unchanged. Each bound takes the wider of the
        /// two values, e.g. lat 0–10 merged with lat 5–20 gives lat 0–20.
        /// </summary>
        public GeoEnvelope MergeWithEnvelope(GeoEnvelope otherEnvelope)
        {
            double newMinLatitude, newMaxLatitude, newMinLongitude, newMaxLongitude;
            newMinLatitude = this.MinLatitude;
            newMaxLatitude = this.MaxLatitude;
            newMinLongitude = this.MinLongitude;
            newMaxLongitude = this.MaxLongitude;

            if (otherEnvelope.MinLatitude < newMinLatitude)
                newMinLatitude = otherEnvelope.MinLatitude;
            if (otherEnvelope.MaxLatitude > newMaxLatitude)
                newMaxLatitude = otherEnvelope.MaxLatitude;
            if (otherEnvelope.MinLongitude < newMinLongitude)
                newMinLongitude = otherEnvelope.MinLongitude;
            if (otherEnvelope.MaxLongitude > newMaxLongitude)
                newMaxLongitude = otherEnvelope.MaxLongitude;

            return new GeoEnvelope(newMinLatitude, newMaxLatitude, newMinLongitude, newMaxLongitude);
        }
    }
}
