namespace MaptitudeReverseGeocoder
{
	/// <summary>
	/// The address that MaptitudeReverseGeocode finds for a point; fields it does not find stay null.
	/// </summary>
	public class MaptitudeAddress
	{
		public string Address { get; set; }

		public string City { get; set; }

		public string State { get; set; }

		public string PostCode { get; set; }

		public string Country { get; set; }
	}
}
