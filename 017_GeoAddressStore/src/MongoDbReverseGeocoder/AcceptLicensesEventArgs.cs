/*
 * Carries license text and a settable accepted flag to event handlers.
 */
namespace MongoDbReverseGeocoder
{
    public class AcceptLicensesEventArgs
    {
        public string LicenseText { get; set; }
        public bool LicenseAccepted { get; set; }
    }
}
