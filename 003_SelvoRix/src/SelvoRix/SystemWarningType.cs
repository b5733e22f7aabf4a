/*
 * Kinds of system warnings covering database, mail, GPS licensing, clock sync, gateway count and
 * MongoDB conditions.
 */
namespace SelvoRix
{
	public enum SystemWarningType
	{
		DBLocationNotAccessible,
		DBFullWithin30Days,
        FailedToSendAlertMail,
		NoSubscribersLicensedForGPS,
		GatewayTimesNotInSync,
		PCTimeNotInSync,
		TooManyGatewaysConfigured,
		MongoDbNotInstalled,
		NoMongoDbReverseGeocodingAddressesLoaded,
		ObleRoMappingLicense,
	}
}
