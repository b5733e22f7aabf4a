using GPSHandler;
using SelvoRix;

// Placeholders until the pages of the later steps join: the smallest classes with the members the
// nodes call. Each page says which step brings it; it edits nothing.
namespace SettingsEditor.UserControls
{
    public class GeoFenceRouteEditorControl : EmptySettingsControl, ISettingsControl<GeoFenceRouteData>
    {
        public GeoFenceRouteEditorControl(GPSFileSettings settings, RouteRequestManager routeRequestManager, GeoFenceRouteData data) : base(LaterPages.GPS) { }
        public void SetFenceName(string name) { }
        public void SettingsToForm(GeoFenceRouteData settings) { }
        public void FormToSettings(GeoFenceRouteData settings) { }
    }

    internal static class LaterPages
    {
        public const string GPS = "The GPS pages join with issue 19.";
    }

}
