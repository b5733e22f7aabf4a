using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using GPSHandler;
using SelvoRix;

namespace GPSDisplay.MapGUI
{
    /*********************************************************
     * GpsUserDisplayStyle:
     *   This class defines the drawing "style" that is used to
     *   draw a GpsUserMarker to the Map.
     *********************************************************/
    public class GpsUserDisplayStyle
    {
        /// <summary>
        /// Stored without extension so the caller can choose among .wmf, .png and .jpg files.
        /// </summary>
        public String ImageFileNameBase = ""; //Name only, no extension (.wmf/.png/.jpg).
        public Color UnderlayColor = Color.Transparent;
        public Color HighlightColor = Color.Transparent;
        public float ResizePercent = 1.0f;
        public UserDisplayVehicleType VehicleType;
        public bool ShowBearingArrow = false;

        /// <summary>
        /// Creates a display style with default values.
        /// </summary>
        public GpsUserDisplayStyle()
        {
        }

        /// <summary>
        /// Create a new display style based on the settings contained in a (probably unique) SubscriberRangeSettings
        /// </summary>
        /// <param name="subscriberRangeSettings">containing display style settings</param>
        public GpsUserDisplayStyle(SubscriberRangeSettings subscriberRangeSettings)
        {
            // A null settings object throws NullReferenceException here. Every field is copied, so
            // two styles built from matching settings compare equal.
            this.VehicleType = subscriberRangeSettings.VehicleType;
            this.ImageFileNameBase = subscriberRangeSettings.ImageFileName;
            this.UnderlayColor = subscriberRangeSettings.UnderlayColor;
            this.HighlightColor = subscriberRangeSettings.HighlightColor;
            this.ResizePercent = subscriberRangeSettings.ResizePercent;
            this.ShowBearingArrow = subscriberRangeSettings.ShowBearingArrow;
        }

        /// <summary>
        /// Hashcode based on this display style's values
        /// </summary>
        /// <returns>Hashcode of the display style</returns>
        public override int GetHashCode()
        {
            // ResizePercent is left out of the hash but is checked by Equals. Equal styles still
            // share a hash, and styles differing only in size collide.
            int hashcode = 17 + ShowBearingArrow.GetHashCode();
            hashcode = (hashcode * 23) + VehicleType.GetHashCode();
            // A null name adds nothing, so null and a skipped step hash the same. Equals still
            // tells null apart from an empty string.
            if (ImageFileNameBase != null)
                hashcode = (hashcode * 23) + ImageFileNameBase.GetHashCode();
            // Colours are hashed by ARGB value, so Color.Red and Color.FromArgb(255,255,0,0) hash
            // alike, matching Equals.
            hashcode = (hashcode * 23) + UnderlayColor.ToArgb().GetHashCode();
            hashcode = (hashcode * 23) + HighlightColor.ToArgb().GetHashCode();
            return hashcode;
        }
        /// <summary>
        /// Comparison of all relevant values for equality;
        /// </summary>
        /// <param name="obj">GpsUserDisplayStyle object to compare against this</param>
        /// <returns>true if all values match, false otherwise</returns>
        public override bool Equals(object obj)
        {
            GpsUserDisplayStyle other = obj as GpsUserDisplayStyle;
            if (other == null)
                return false;
            // Colours are compared by ARGB rather than Color equality, which would count a named
            // colour and an unnamed one with the same value as different.
            return (
                (other.VehicleType == this.VehicleType) &&
                (other.ImageFileNameBase == this.ImageFileNameBase) &&
                (other.UnderlayColor.ToArgb() == this.UnderlayColor.ToArgb()) &&
                (other.HighlightColor.ToArgb() == this.HighlightColor.ToArgb()) &&
                (other.ResizePercent == this.ResizePercent) &&
                (other.ShowBearingArrow == this.ShowBearingArrow)
                );
        }
    }
}
