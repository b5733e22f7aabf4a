/*
 * Implements the reverse geocoder interface with fixed demo answers and no real lookup.
 * Address-to-location returns a blank address and reports no change, and location-to-address
 * copies the given coordinates into one fixed Cincinnati address. Parcel queries return an empty
 * list, and address queries yield one fixed point.
 */
using System.Collections.Generic;


namespace SelvoRix
{
	public class DemoGeocoderAdapter : GPSHandler.IReverseGeocoder
	{
		/// <summary>
		/// Only created in the constructor and never filled, so parcel queries yield nothing.
		/// </summary>
		private List<GPSHandler.GeoPolygon> polys;

		public DemoGeocoderAdapter() {
			polys = new List<GPSHandler.GeoPolygon>();
		}
		
		#region IReverseGeocoder Members

		public GPSHandler.Address AddressToLocation(GPSHandler.Address address, ref bool addressHasChanged)
		{
			addressHasChanged = false;
			return new GPSHandler.Address();
		}

		public GPSHandler.Address LocationToAddress(GPSHandler.GeocodeAccuracyHint accuracyHint, GPSHandler.Location loc) {
			return new GPSHandler.Address {
				City = "Cincinnati",
				Country = "US",
				County = "Hamilton",
				DistanceFromLatLng = 1,
				Latitude = loc.Lat,
				Longitude = loc.Lon,
				PostalCode = "45202",
				State = "Ohio",
				StateAbbreviated = "OH",
				Street = "201 East 5th Street",
			};
		}

		public IEnumerable<GPSHandler.GeoPolygon> GetParcelsInRect(GMap.NET.RectLatLng rect, int limit) {
			return polys;
		}

		public IEnumerable<GPSHandler.GeoLocation> GetAddressesInRect(GMap.NET.RectLatLng rect, int limit)
		{
			// Ignores rect and limit and yields this single point on every call.
			var loc = new GPSHandler.GeoLocation {Lat = 39.107959, Lon = -84.510840};
			yield return loc;
		}

		#endregion
	}
}
