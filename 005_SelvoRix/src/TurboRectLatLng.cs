/*
 * Serializable latitude/longitude rectangle. FromLTRB has GMap.NET's RectLatLng turn left, top,
 * right and bottom edges into a corner plus a width and height, then copies those four numbers
 * into private fields.
 */
using GMap.NET;
using System;

namespace SelvoRix
{
    [Serializable]
    public class TurboRectLatLng
    {
        private double lng;       
        private double lat;
        private double widthLng;
        private double heightLat;

        public static TurboRectLatLng FromLTRB(double leftLng, double topLat, double rightLng, double bottomLat)
        {
            RectLatLng rect = RectLatLng.FromLTRB(leftLng, topLat, rightLng, bottomLat);

            return new TurboRectLatLng
            {
                lat = rect.Lat,
                lng = rect.Lng,
                widthLng = rect.WidthLng,
                heightLat = rect.HeightLat
            };
        }
    }
}
